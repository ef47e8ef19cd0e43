/*
 * Presents one sampled variable as an observable value that is read and written at the start of
 * the editor's playback interval. Subscribers are kept in a list, so they carry over when the
 * variable is swapped: assigning Variable moves every stored handler from the old variable's
 * Changed event to the new one, then refreshes the new variable's default value. With no variable,
 * reads return the default value and subscriptions wait until one is set.
 */
using System;
using System.Collections.Generic;

public class VariableObservable<DataType, VariableType> : IObservable<DataType> where DataType : IEquatable<DataType> where VariableType : class, ITypedSampledVariable<DataType>
{
    private VariableType _variable;
    private readonly List<Notification<DataType>> _subscribers = new List<Notification<DataType>>();

    public VariableObservable()
    {
    }

    public event Notification<DataType> Changed
    {
        add
        {
            // Stored even without a variable, so the handler is attached once one is assigned.
            _subscribers.Add(value);

            if (_variable != null)
            {
                _variable.Changed += value;
            }
        }
        
        remove
        {
            _subscribers.Remove(value);
            
            if (_variable != null)
            {
                _variable.Changed -= value;
            }
        }
    }
    
    /// <summary>
    /// Every read and write uses the beginning of the editor's playback interval; a begin of 2.5
    /// reads the value at 2.5.
    /// </summary>
    private static float InsertPosition { get { return EditorPlaybackManager.Instance.PlaybackInterval.GetBegin(); } }

    public VariableType Variable
    {
        get { return _variable; }
        
        set
        {
            if (_variable != null)
                Unsubscribe();
                
            _variable = value;
            
            if (_variable != null)
            {
                Subscribe();
                // Runs after the stored handlers have been attached to the new variable.
                _variable.RefreshDefaultValue();
            }
        }
    }

    private void Subscribe()
    {
        foreach (Notification<DataType> subscriber in _subscribers)
        {
            _variable.Changed += subscriber;
        }
    }

    private void Unsubscribe()
    {
        foreach (Notification<DataType> subscriber in _subscribers)
        {
            _variable.Changed -= subscriber;
        }
    }

    public DataType Value
    {
        get
        {
            // Gives default(DataType) when no variable is set.
            return Variable != null ? _variable.GetValueAt(InsertPosition) : default(DataType);
        }
        set
        {
            // Setting requires a variable, because unlike the getter it has no fallback.
            _variable.SetValueAt(InsertPosition, value);
        }
    }

    public bool AllowNull() { return false; }
}
