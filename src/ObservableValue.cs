/// <summary>
/// Observable for value types; AllowNull is always false because a struct cannot be null.
/// </summary>
public class ObservableValue<T> : Observable<T> where T : struct
{
	public ObservableValue()
		: this(default(T))
	{
	}

	public ObservableValue(T initialValue)
		: base(initialValue)
	{
	}

	public override bool AllowNull()
	{
		return false;
	}
}
