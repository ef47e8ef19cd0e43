/*
 * Holds the current Value and the Changed event for typed variables. Subclasses supply the value
 * at a beat position and at an index. The Update methods fire Changed only when the new value
 * differs by IEquatable.Equals, while the Refresh methods always fire. Subclasses raise
 * KeypointAdded through InvokeKeypointAdded.
 */
using System;

public abstract class VariableBase<DataType> where DataType : IEquatable<DataType>
{
   public event Notification<DataType> Changed;

   [Obsolete]
   public void RefreshCurrentValue(float beats)
   {
      InvokeValueChanged(GetValueAt(beats));
   }

   public void RefreshCurrentValueAtIndex(int index)
   {
      InvokeValueChanged(GetValueAtIndex(index));
   }

   public void UpdateCurrentValue(float beats)
   {
      DataType oldValue = Value;
      DataType newValue = GetValueAt(beats);
      if (!newValue.Equals(oldValue))
      {
         InvokeValueChanged(newValue);
      }
   }

   public void UpdateCurrentValueAtIndex(int index)
   {
      DataType oldValue = Value;
      DataType newValue = GetValueAtIndex(index);
      if (!newValue.Equals(oldValue))
      {
         InvokeValueChanged(newValue);
      }
   }

   public virtual void RefreshDefaultValue()
   {
      // The default value is the one at index 0.
      RefreshCurrentValueAtIndex(0);
   }

   public abstract DataType GetValueAt(float beats);
   public abstract DataType GetValueAtIndex(int index);

   protected virtual void InvokeValueChanged(DataType value)
   {
      // Value is set before the handlers run, so any handler that reads Value sees the new value.
      Value = value;
      DelegateUtility.SafeInvoke(Changed, value);
   }

   public DataType Value { get; protected set; }

   public virtual IConnector Connector { get; set; }

   protected VariableBase()
   {
   }

   public event Notification<int> KeypointAdded;

   protected void InvokeKeypointAdded(int index)
   {
      DelegateUtility.SafeInvoke(KeypointAdded, index);
   }
}
