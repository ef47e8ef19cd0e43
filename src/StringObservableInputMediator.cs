/// <summary>
/// Passes string values to and from the text input unchanged, accepting text unless a validator
/// refuses it.
/// </summary>
public class StringObservableInputMediator : ObservableInputMediator<string>
{
    public StringObservableInputMediator() { }

    protected override string ValueToText(string input)
    {
        return input;
    }

    protected override bool TextToValue(string text, out string result)
    {
        result = text;
        return Validator == null || Validator.Validate(text);
    }
}
