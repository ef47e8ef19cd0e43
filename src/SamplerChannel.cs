/*
 * Stores a variable's keyframes in a Sampler and maps beat positions onto them. For a read, the
 * beats are shifted back by the start of the owning composite, passed through the variable's
 * progress transform (which may loop), and converted to an integer index. A write by index applies
 * the composite offset but no transform. Value caches the last value that was pushed out, and
 * Changed fires whenever Value is set. FloatSamplerChannel replaces the sampler with a
 * FloatSampler, which can take a VariableTransform.
 */
using System;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// The base constructor calls CreateSampler, so the FloatSampler exists before SetTransform can
/// run.
/// </summary>
public class FloatSamplerChannel : SamplerChannel<float>
{
   protected override Sampler<float> CreateSampler()
   {
      return new FloatSampler();
   }

   public void SetTransform(VariableTransform transform)
   {
      ((FloatSampler)_sampler).SetTransform(transform);
   }
}

public class SamplerChannel<DataType> : ISamplerChannel
{
   /// <summary>
   /// Created once in the constructor through the virtual CreateSampler and never replaced.
   /// </summary>
   protected readonly Sampler<DataType> _sampler;

   public SamplerChannel()
   {
      _sampler = CreateSampler();
   }

   public event Notification<DataType> Changed;

   public IVariable Variable { get; set; }

   public DataType DefaultValue { get; set; }

   protected virtual Sampler<DataType> CreateSampler()
   {
      return new Sampler<DataType>();
   }

   public DataType Value { get; private set; }

   /// <summary>
   /// Asserts that the channel is not empty, because unlike GetValueAt there is no fallback to
   /// DefaultValue here. Changed fires only when the sampled value differs from Value.
   /// </summary>
   public void UpdateCurrentValue(float beats)
   {
      DebugUtility.Assert(!IsEmpty());
      int loopedIndexFromBeats = GetLoopedIndexFromBeats(beats);
      DataType valueAtTransformedIndex = _sampler.GetValueAt(loopedIndexFromBeats);
      if (!valueAtTransformedIndex.Equals(Value))
      {
         InvokeValueChanged(valueAtTransformedIndex);
      }
   }

   /// <summary>
   /// An empty channel yields DefaultValue instead of sampling.
   /// </summary>
   protected DataType GetValueAtTransformedIndex(int index)
   {
      if (IsEmpty())
      {
         return DefaultValue;
      }
      return _sampler.GetValueAt(index);
   }

   protected virtual void InvokeValueChanged(DataType value)
   {
      Value = value;
      DelegateUtility.SafeInvoke(Changed, value);
   }

   /// <summary>
   /// Refreshes at beat 0 through the same offset and transform path as any other beat.
   /// </summary>
   public virtual void RefreshDefaultValue()
   {
      RefreshCurrentValue(0.0f);
   }

   /// <summary>
   /// Changed always fires here, even when the value has not changed.
   /// </summary>
   public void RefreshCurrentValue(float beats)
   {
      RefreshTransformedValue(GetLoopedIndexFromBeats(beats));
   }

   protected void RefreshTransformedValue(int index)
   {
      InvokeValueChanged(GetValueAtTransformedIndex(index));
   }

   /// <summary>
   /// Makes an absolute index relative to the variable's start in its composite; for example, index
   /// 50 with offset 20 becomes 30.
   /// </summary>
   private int ApplyCompositeOffset(int index)
   {
      return index - Variable.GetCompositeOffsetIndex();
   }

   private bool IsLooping()
   {
      return Variable.ProgressTransform.IsLooping;
   }

   /// <summary>
   /// The composite offset is subtracted in beats before the transform is applied.
   /// </summary>
   private float GetLoopedBeats(float beats)
   {
      float offset = Variable.GetCompositeOffset();
      DebugUtility.Assert(Variable.ProgressTransform != null);
      return Variable.ProgressTransform.TransformProgress(beats - offset);
   }

   private int GetLoopedIndexFromBeats(float beats)
   {
      return BeatsToIndex(GetLoopedBeats(beats));
   }

   /// <summary>
   /// Only a positive relative index on a looping transform is wrapped. Zero, a negative index or a
   /// non-looping transform returns the offset index unchanged.
   /// </summary>
   private int GetLoopedIndexFromIndex(int index)
   {
      int offsettedIndex = ApplyCompositeOffset(index);
      if (offsettedIndex > 0 && IsLooping())
      {
         float beats = IndexToBeats(index);
         float loopedBeats = GetLoopedBeats(beats);
         // Rounding can land on the loop's length, which is the next loop's first frame.
         return BeatsToIndex(loopedBeats) % TimeConverter.BeatsToIndexRoundUp(Variable.ProgressTransform.GetLoopLength());
      }
      return offsettedIndex;
   }

   private static int BeatsToIndex(float beats)
   {
      return TimeConverter.BeatsToIndex(beats);
   }

   private static float IndexToBeats(int index)
   {
      return TimeConverter.IndexToBeats(index);
   }

   /// <summary>
   /// Unlike GetValueAt, this applies neither the composite offset nor the loop.
   /// </summary>
   public Keypoint<DataType> GetKeypointAt(float beats)
   {
      return _sampler.GetKeypointAt(BeatsToIndex(beats));
   }

   public DataType GetValueAtIndex(int index)
   {
      return GetValueAtTransformedIndex(GetLoopedIndexFromIndex(index));
   }

   public DataType GetValueAt(float beats)
   {
      return GetValueAtTransformedIndex(GetLoopedIndexFromBeats(beats));
   }

   public void SetValueAt(float beats, DataType value)
   {
      SetValueAtIndex(BeatsToIndex(beats), value);
   }

   /// <summary>
   /// The composite offset is applied but the loop transform is not, and Changed does not fire.
   /// </summary>
   public void SetValueAtIndex(int index, DataType value)
   {
      int calculatedIndex = ApplyCompositeOffset(index);
      _sampler.AddKeypoint(calculatedIndex, value);
   }

   /// <summary>
   /// The existing keypoints are not cleared first.
   /// </summary>
   public void Deserialize(SampleArrayDto<DataType> array)
   {
      _sampler.AddKeypoints(array);
   }

   public void Serialize(SampleArrayDto<DataType> array)
   {
      array.SerializeFrom(_sampler.Keypoints);
   }

   public void CopySamplesFrom(SamplerChannel<DataType> source)
   {
      _sampler.Keypoints.Clear();
      _sampler.Keypoints.AddRange(source.GetKeypoints());
   }

   public bool IsEmpty()
   {
      return _sampler.IsEmpty();
   }

   public bool IsConstant()
   {
      // Exactly one keyframe counts as constant. An empty channel is therefore not constant, and
      // IsSampled reports it as sampled.
      return _sampler.Keypoints.Count == 1;
   }

   public bool IsSampled()
   {
      return !IsConstant();
   }

   public int GetSampleCount()
   {
      return _sampler.Keypoints.Count;
   }

   public Keypoint<DataType>[] GetKeypoints()
   {
      return _sampler.Keypoints.ToArray();
   }

   /// <summary>
   /// These positions are relative to the variable's start; the composite offset is not added back.
   /// </summary>
   public IEnumerable<float> GetSamplePositions()
   {
      IEnumerable<int> indices = _sampler.GetIndices();
      return indices.Select(index => IndexToBeats(index));
   }

   public IEnumerable<DataType> GetValues()
   {
      return _sampler.GetValues();
   }

   public void ClearSamplesAfterBegin()
   {
      // Keeps only the keyframes at index zero or below.
      _sampler.Keypoints.RemoveAll(keypoint => keypoint.Index > 0);
   }

   public void ClearSamples()
   {
      _sampler.Keypoints.Clear();
   }

   /// <summary>
   /// Removes keyframes that lie strictly after the begin and up to and including the end, with
   /// both bounds taken as beats minus the composite offset. For example, an interval of 8..12 with
   /// offset 4 removes the indices after BeatsToIndex(4) up to BeatsToIndex(8).
   /// </summary>
   public void ClearSamplesAfterBegin(IFloatInterval interval)
   {
      float offset = Variable.GetCompositeOffset();
      int beginIndex = TimeConverter.BeatsToIndex(interval.GetBegin() - offset);
      int endIndex = TimeConverter.BeatsToIndex(interval.GetEnd() - offset);
      _sampler.Keypoints.RemoveAll(keypoint => beginIndex < keypoint.Index && keypoint.Index <= endIndex);
   }

   /// <summary>
   /// The index is absolute; a keyframe that sits exactly at the resulting relative index is kept.
   /// </summary>
   public void ClearSamplesAfter(int index)
   {
      int offsetIndex = ApplyCompositeOffset(index);
      _sampler.Keypoints.RemoveAll(keypoint => offsetIndex < keypoint.Index);
   }

   /// <summary>
   /// Each keyframe is turned back into absolute beats by adding the offset; index zero is always
   /// spared.
   /// </summary>
   public void ClearSamplesBeforeEnd(IFloatInterval interval)
   {
      float offset = Variable.GetCompositeOffset();
      _sampler.Keypoints.RemoveAll(keypoint => keypoint.Index > 0 && interval.ContainsBeforeEnd(IndexToBeats(keypoint.Index) + offset));
   }

   public void RemoveSampleBeforeOrAt(float position)
   {
      // The beats are converted without the composite offset.
      int index = BeatsToIndex(position);
      Keypoint<DataType> sample = _sampler.GetKeypointBeforeOrAt(index);
      // A found keypoint at index zero is kept, since it holds the starting value; none found
      // leaves the channel as it is.
      if (sample != null && sample.Index > 0)
      {
         _sampler.Keypoints.Remove(sample);
      }
   }

   /// <summary>
   /// Leaves exactly one keyframe, at index 0, so IsConstant becomes true.
   /// </summary>
   public void SetConstant(DataType value)
   {
      ClearSamples();
      _sampler.AddKeypoint(0, value);
   }

   public DataType GetConstant()
   {
      // First throws on an empty channel.
      DebugUtility.Assert(_sampler.Keypoints.Count == 1);
      return _sampler.Keypoints.First().Value;
   }

   public IEnumerable<int> GetNormalizedKeyIndices()
   {
      return _sampler.Keypoints.Select(keypoint => keypoint.Index);
   }

   public bool SampleExistsAt(int normalizedIndex)
   {
      return _sampler.KeypointExistsAt(normalizedIndex);
   }

   public void RemoveSampleAt(int normalizedIndex)
   {
      if (normalizedIndex <= 0)
      {
         throw new InvalidOperationException("Cannot remove first sample of a variable");
      }
      // First throws if no keyframe has this index.
      Keypoint<DataType> keypoint = _sampler.Keypoints.First(candidate => candidate.Index == normalizedIndex);
      _sampler.Keypoints.Remove(keypoint);
   }
}
