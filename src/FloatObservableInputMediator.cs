/// <summary>
/// Converts float values to input text, optionally with a scale, and parses typed text back,
/// rejecting text that does not parse or values the validator refuses.
/// </summary>
public class FloatObservableInputMediator : ObservableInputMediator<float>
{
    public FloatObservableInputMediator() { }
    
    public float Scale
    {
        get
        {
            return _scale;
        }
        set
        {
            _scale = value;
        }
    }
    
    protected override string ValueToText(float input)
    {
        // Equals is used because NaN == NaN is false; a NaN scale, the default, selects plain
        // formatting.
        return _scale.Equals(float.NaN) ? GuiUtility.FormatFloat(input) : GuiUtility.FormatFloat(input, Scale, 2);
    }

    protected override bool TextToValue(string text, out float result)
    {
        if (float.TryParse(text, out result))
        {
            return Validator == null || Validator.Validate(result);
        }
        return false;
    }

    private float _scale = float.NaN;
}
