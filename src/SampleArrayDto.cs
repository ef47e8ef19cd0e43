/*
 * Stores keypoints as two parallel plain-field arrays, one of indices and one of values, for
 * serialization.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SimpleJson;
using UnityEngine;

public class SampleArrayDto<DataType> {
    public int[] Indices;
    public DataType[] Values;

	public SampleArrayDto () {}

    public int GetLength() {
        // Assumes both arrays were filled together and are not null.
        DebugUtility.Assert(Indices.Length == Values.Length);
        return Indices.Length;
    }

    /// <summary>
    /// Fills an empty instance once. Any negative index throws before either array is assigned, so
    /// a failure leaves both arrays null.
    /// </summary>
    public void SerializeFrom (List<Keypoint<DataType>> keypoints) {
        DebugUtility.Assert(Indices == null);
        DebugUtility.Assert(Values == null);
        foreach (var keypoint in keypoints) {
            if (keypoint.Index < 0) {
                throw new InvalidOperationException("Negative keypoint index " + keypoint.Index);
            }
        }
        Indices = keypoints.Select(keypoint => keypoint.Index).ToArray();
        Values = keypoints.Select(keypoint => keypoint.Value).ToArray();
    }

}
