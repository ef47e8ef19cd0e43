/// <summary>
/// A value that notifies its changes. Declared in the global namespace so that it wins over
/// System.IObservable in files that import System.
/// </summary>
public interface IObservable<T>
{
	event Notification<T> Changed;

	T Value { get; set; }

	/// <summary>
	/// Whether null is a meaningful value here (e.g. "no selection").
	/// </summary>
	bool AllowNull();
}
