/*
 * Stores values at integer indices as keypoints, keeping the list sorted with at most one keypoint
 * per index, since AddKeypoint replaces a duplicate in place and sorts otherwise. Lookups scan the
 * sorted list for the floor and ceiling keypoints around an index. Value reads hold the previous
 * keypoint's value unless a subclass overrides InterpolateValue. StringSampler and BoolSampler are
 * plain closed-type subclasses.
 */
using System;
using System.Collections.Generic;
using System.Linq;

public class StringSampler : Sampler<String> {
    public StringSampler() : base() { }
}

public class BoolSampler : Sampler<Boolean> {
    public BoolSampler() : base() { }
}


public class Sampler<DataType> {
	
	/// <summary>
	/// The list is public and is changed directly by callers; they must call SortSamples afterwards
	/// to restore the order.
	/// </summary>
	public List<Keypoint<DataType>> Keypoints = new List<Keypoint<DataType>>();

	public Sampler() {

    }

    public IEnumerable<DataType> GetValues() {
		return Keypoints.Select(keypoint => keypoint.Value);
	}

	/// <summary>
	/// Step behaviour: the earlier keypoint's value holds until the next keypoint.
	/// </summary>
	protected virtual DataType InterpolateValue(Keypoint<DataType> previous, Keypoint<DataType> next, float unitProgress) {
		return previous.Value;
    }

    public bool IsEmpty() {
        return Keypoints.Count == 0;
    }

    public void AddKeypoint(int index, DataType value) {
        AddKeypoint(new Keypoint<DataType>(index, value));
	}

	public void AddKeypoint(Keypoint<DataType> keypoint) {
        DebugUtility.Assert(keypoint.Index >= 0);
        // For an equal index, the floor lookup returns that very keypoint, so swapping it in place
        // keeps the order without sorting.
        if (Keypoints.Any(point => point.Index == keypoint.Index)) {
            Keypoint<DataType> previous, next;
            GetPreviousAndNextKeypoint(keypoint.Index, out previous, out next);
            int index = Keypoints.IndexOf(previous);
            Keypoints[index] = keypoint;
        }
        else {
            Keypoints.Add(keypoint);
            SortSamples();
        }
    }

    public IEnumerable<int> GetIndices() {
        return Keypoints.Select(keypoint => keypoint.Index);
    }

    public void SortSamples() {
        DebugUtility.Assert(GetIndices().Distinct().Count() == Keypoints.Count, "Keypoints with identical indices exist");
            
        // Builds a new list instance, so a reference held to the old Keypoints list stops seeing
        // later changes.
        Keypoints = Keypoints.OrderBy(point => point.Index).ToList();
    }

	public Keypoint<DataType> GetKeypointAt (int index) {
        DebugUtility.Assert(index >= 0);

	    Keypoint<DataType> floorKeypoint, ceilKeypoint;
        GetPreviousAndNextKeypoint(index, out floorKeypoint, out ceilKeypoint);
        // Before the first keypoint the first one is returned instead; with no keypoints the
        // result is null.
        return floorKeypoint ?? ceilKeypoint;
    }

	public DataType GetValueAt (int index) {

		Keypoint<DataType> lesserKeypoint, greaterKeypoint;
        GetPreviousAndNextKeypoint(index, out lesserKeypoint, out greaterKeypoint);
	    // Keypoints at 10 and 20 with index 15 give unitProgress 0.5. An index equal to a
	    // keypoint's index picks that keypoint as the lesser one.
	    if (lesserKeypoint != null && greaterKeypoint != null) {
	        var spaceBetweenKeypoints = (float)(greaterKeypoint.Index - lesserKeypoint.Index);
            var unitProgress = (index - lesserKeypoint.Index) / spaceBetweenKeypoints;
            return InterpolateValue(lesserKeypoint, greaterKeypoint, unitProgress);
	    }
	    if (lesserKeypoint != null) {
	        return lesserKeypoint.Value;
	    }
	    if (greaterKeypoint != null) {
	        return greaterKeypoint.Value;
	    }
	    return default(DataType);
    }

	/// <summary>
	/// Returns the closest keypoint same or before the given index, or null if there is no such keypoint.
	/// </summary>
	public Keypoint<DataType> GetKeypointBeforeOrAt(int index) {
		Keypoint<DataType> bestFit = null;

		// Sorted order lets the scan stop at the first keypoint past the index.
		foreach (Keypoint<DataType> keypoint in Keypoints) {
			if (keypoint.Index <= index) {
				bestFit = keypoint;
			}
			else {
			    break;
			}
		}
		
		return bestFit;
	}

	private void GetPreviousAndNextKeypoint(int index, out Keypoint<DataType> previous, out Keypoint<DataType> next) {
        previous = next = null;
        // Also relies on sorted order: the first keypoint after index becomes next and ends the
        // scan.
        foreach (var keypoint in Keypoints) {
            if (keypoint.Index <= index) {
                previous = keypoint;
            }
            else if (keypoint.Index >= index) {
                next = keypoint;
                break;
            }
        }
    }




    public void AddKeypoints(SampleArrayDto<DataType> array) {
        // A lone sample with a negative index is treated as a constant and moved to 0; other
        // negative indices are skipped in the loop.
        if (array.GetLength() == 1 && array.Indices[0] < 0) {
            DebugUtility.LogDebug("Updating index from " + array.Indices[0] + " to 0");
            array.Indices[0] = 0;
        }
        for (var i = 0; i < array.GetLength(); i++) {
            var index = array.Indices[i];
            if (index < 0) {
                if (array.GetLength() > 0) {
                    DebugUtility.LogDebug("Skipping sample at index " + index);
                    continue; // skip this sample
                }
                DebugUtility.LogError("Negative constant index found " + index);
            }
            var value = array.Values[i];
            AddKeypoint(index, value);
        }
    }

    public bool KeypointExistsAt(int index) {
        return Keypoints.Any(keypoint => keypoint.Index == index);
    }
}
