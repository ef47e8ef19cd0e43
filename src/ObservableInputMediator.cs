/// <summary>
/// Connects a text input to an observable value. The subclass turns each value change into text,
/// which is announced through TextChanged, and text typed by the user is parsed back into the
/// value.
/// </summary>
public abstract class ObservableInputMediator<InputType> : ITextInputMediator
{
    protected ObservableInputMediator() {}
    
    public event Notification<string> TextChanged;

    public InputType CurrentValue
    {
        get { return _observable.Value; }
        set { _observable.Value = value; }
    }

    /// <summary>
    /// Replaces any observable set before, then reports the current value's text.
    /// </summary>
    public void SetObservable(IObservable<InputType> observable)
    {
        ResetObservable();
        _observable = observable;
        _observable.Changed += InvokeValueChanged;
        InvokeValueChanged(CurrentValue);
    }

    /// <summary>
    /// Stops following the observable; CurrentText is null until the next SetObservable.
    /// </summary>
    public void ResetObservable()
    {
        if (_observable != null)
        {
            _observable.Changed -= InvokeValueChanged;
            _observable = null;
        }
    }

    private void InvokeValueChanged(InputType value)
    {
        DelegateUtility.SafeInvoke(TextChanged, CurrentText);
    }

    public string CurrentText
    {
        // Without an observable there is no text to show, so null is returned.
        get { return _observable != null ? ValueToText(CurrentValue) : null; }
        set
        {
            InputType result;
            // When parsing or validation fails, the value stays and TextChanged repeats its text,
            // so the input snaps back, e.g. typing abc into a float field showing 4 shows 4 again.
            if (TextToValue(value, out result))
            {
                CurrentValue = result;
            }
            else
            {
                InvokeValueChanged(CurrentValue);
            }
        }
    }
    
    protected abstract string ValueToText(InputType input);
    protected abstract bool TextToValue(string text, out InputType result);
    
    public IInputValidator<InputType> Validator { get; set; }
    
    private IObservable<InputType> _observable;
    private string _currentText;
}
