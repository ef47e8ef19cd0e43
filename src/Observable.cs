using System.Collections.Generic;

/// <summary>
/// Holds a value and reports its changes. Setting an equal value raises nothing. Otherwise Changing
/// receives the old value, then the value is stored, then BeforeChanged and Changed receive the
/// new one.
/// </summary>
public abstract class Observable<T> : IObservable<T>
{
	private T _value;

	protected Observable(T initialValue)
	{
		_value = initialValue;
	}

	public event Notification<T> Changing;
	public event Notification<T> BeforeChanged;
	public event Notification<T> Changed;

	public T Value
	{
		get { return _value; }
		set
		{
			if (EqualityComparer<T>.Default.Equals(_value, value))
			{
				return;
			}
			Changing.SafeInvoke(_value);
			_value = value;
			BeforeChanged.SafeInvoke(value);
			Changed.SafeInvoke(value);
		}
	}

	public abstract bool AllowNull();
}
