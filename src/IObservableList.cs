/*
 * An enumerable collection that raises events when items are added or removed.
 */
using System.Collections.Generic;

public interface IObservableList<T> : IEnumerable<T>
{
	event Notification<T> ItemAdded;
	event Notification<T> ItemRemoved;
}
