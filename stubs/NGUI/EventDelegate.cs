// Stand-in for NGUI: EventDelegate, a callback held in a widget's notification list.
using System.Collections.Generic;

public class EventDelegate
{
    public delegate void Callback();

    private readonly Callback _callback;

    public EventDelegate(Callback callback)
    {
        _callback = callback;
    }

    /// <summary>
    /// This adds duplicates, where NGUI returns the entry already holding the callback.
    /// </summary>
    public static EventDelegate Add(List<EventDelegate> list, Callback callback)
    {
        var eventDelegate = new EventDelegate(callback);
        list.Add(eventDelegate);
        return eventDelegate;
    }

    public static void Execute(List<EventDelegate> list)
    {
        for (var i = 0; i < list.Count; i++)
        {
            list[i]._callback();
        }
    }
}
