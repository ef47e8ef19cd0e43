/*
 * Adds timing to VariableBase. Each variable has a progress transform, which is linear by default
 * or repeat or ping-pong with a loop length. A variable may belong to a composite, and the
 * composite's begin position offsets it. Setting a non-null Connector calls SetChannelDefaults for
 * subclasses. Writes go through the abstract SetValueWithoutValueUpdate and then always fire
 * Changed. The explicit IRefreshable members forward to the methods of VariableBase.
 */
using System;

public abstract class Variable<DataType> : VariableBase<DataType>, IRefreshable, IVariable, ITypedVariable<DataType>
      where DataType : IEquatable<DataType>
{
   public const float DefaultLoopLength = 4;

   private IConnector _connector;

   public abstract bool IsConstant();
   public abstract bool IsSampled();
   public abstract IVariable Duplicate();

   protected Variable()
      : this(new LinearProgressTransform())
   {
   }

   protected Variable(IProgressTransform transform)
   {
      ProgressTransform = transform;
   }

   public override IConnector Connector
   {
      get { return _connector; }
      set
      {
         _connector = value;
         // Only a non-null connector triggers the defaults; setting null just clears the field.
         if (_connector != null)
         {
            SetChannelDefaults();
         }
      }
   }

   protected virtual void SetChannelDefaults()
   {
   }

   public IProgressTransform ProgressTransform { get; set; }

   public void SetTransformType(ProgressTransformType transformType)
   {
      // Asking for the current type returns early, so the current loop length and transform object
      // are kept.
      if (ProgressTransform.TransformType == transformType)
      {
         return;
      }
      if (transformType == ProgressTransformType.PingPong)
      {
         // A switch between the looping types keeps the current loop length, while a switch to
         // Linear drops it. Any other type value leaves the transform unchanged.
         ProgressTransform = new PingPongProgressTransform(ProgressTransform.GetLoopLength());
      }
      else if (transformType == ProgressTransformType.Repeat)
      {
         ProgressTransform = new RepeatProgressTransform(ProgressTransform.GetLoopLength());
      }
      else if (transformType == ProgressTransformType.Linear)
      {
         ProgressTransform = new LinearProgressTransform();
      }
   }

   public float GetLoopLength()
   {
      // A linear transform reports the default loop length.
      return ProgressTransform.GetLoopLength();
   }

   public virtual void SetLoopLength(float loopLength)
   {
      DebugUtility.Assert(loopLength > 0);
      // A non-looping transform is replaced by Repeat with the given length. A looping transform
      // keeps its kind and only changes its length; for example, a ping-pong of 4 set to 8 stays
      // ping-pong with length 8.
      LoopingProgressTransformBase transform = ProgressTransform as LoopingProgressTransformBase;
      if (transform == null)
      {
         ProgressTransform = new RepeatProgressTransform(loopLength);
      }
      else
      {
         transform.LoopLength = loopLength;
      }
   }

   public IComposite OwnerComposite { get; set; }

   /// <summary>
   /// Changed fires only when the value at the given beats differs from Value.
   /// </summary>
   protected virtual void UpdateTransformedValue(float wrappedProgressBeats)
   {
      DataType oldValue = Value;
      DataType newValue = GetValueAt(wrappedProgressBeats);
      if (!newValue.Equals(oldValue))
      {
         InvokeValueChanged(newValue);
      }
   }

   protected abstract void SetValueWithoutValueUpdate(int index, DataType value);

   public virtual void SetValueAtIndex(int index, DataType value)
   {
      SetValueWithoutValueUpdate(index, value);
      // Changed fires even when the new value equals the old one.
      InvokeValueChanged(value);
   }

   public virtual void SetValueAt(float beats, DataType value)
   {
      SetValueAtIndex(TimeConverter.BeatsToIndex(beats), value);
   }

   public abstract void SetConstant(DataType value);
   public abstract DataType GetConstant();

   /// <summary>
   /// A variable without an owning composite has an offset of zero, both in beats and as an index.
   /// </summary>
   public float GetCompositeOffset()
   {
      return OwnerComposite != null ? OwnerComposite.GetVariableBeginPosition(this) : 0;
   }

   public int GetCompositeOffsetIndex()
   {
      return OwnerComposite != null ? OwnerComposite.GetVariableBeginIndex(this) : 0;
   }

   public abstract VariableDto Serialize();

   /// <summary>
   /// Exposes the KeypointAdded event of VariableBase through the IVariable interface.
   /// </summary>
   event Notification<int> IVariable.KeypointAdded
   {
      add { KeypointAdded += value; }
      remove { KeypointAdded -= value; }
   }

   void IRefreshable.UpdateCurrentValue(float beats)
   {
      UpdateCurrentValue(beats);
   }

   void IRefreshable.UpdateCurrentValueAtIndex(int index)
   {
      UpdateCurrentValueAtIndex(index);
   }

   void IRefreshable.RefreshCurrentValue(float beats)
   {
      RefreshCurrentValue(beats);
   }

   void IRefreshable.RefreshCurrentValueAtIndex(int index)
   {
      RefreshCurrentValueAtIndex(index);
   }
}
