/// <summary>
/// Abstract validators that decide whether a parsed float or string input value is accepted.
/// </summary>
public abstract class FloatInputValidator : IInputValidator<float>
{
    protected FloatInputValidator() { }
    
    public abstract bool Validate(float value);
}

public abstract class StringInputValidator: IInputValidator<string>
{
    protected StringInputValidator() { }
    
    public abstract bool Validate(string value);
}
