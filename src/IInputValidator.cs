/// <summary>
/// Accepts or rejects one input value of type T.
/// </summary>
public interface IInputValidator<T> {
	bool Validate(T value);
}
