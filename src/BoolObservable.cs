/// <summary>
/// An observable bool whose Toggle flips Value through its setter.
/// </summary>
public class BoolObservable : ObservableValue<bool>
{
	public void Toggle()
	{
		Value = !Value;
	}
}
