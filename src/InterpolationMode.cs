/// <summary>
/// Choice between discrete and linear interpolation of values between samples.
/// </summary>
public enum InterpolationMode
{
    Discrete,
    Linear
}
