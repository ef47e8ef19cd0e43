/// <summary>
/// Observable of a reference type. allowNull tells views whether null (no value) may be chosen;
/// the value itself accepts null either way.
/// </summary>
public class ObservableReference<T> : Observable<T> where T : class
{
	private readonly bool _allowNull;

	public ObservableReference(bool allowNull = false)
		: this(allowNull, null)
	{
	}

	public ObservableReference(bool allowNull, T initialValue)
		: base(initialValue)
	{
		_allowNull = allowNull;
	}

	/// <summary>
	/// The handler is subscribed to Changed; it is not called for the initial value.
	/// </summary>
	public ObservableReference(bool allowNull, T initialValue, Notification<T> changedHandler)
		: this(allowNull, initialValue)
	{
		Changed += changedHandler;
	}

	public override bool AllowNull()
	{
		return _allowNull;
	}
}
