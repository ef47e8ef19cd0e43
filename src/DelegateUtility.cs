/// <summary>
/// Invokes a notification only when it has subscribers.
/// </summary>
public static class DelegateUtility
{
	public static void SafeInvoke(this Notification handler)
	{
		if (handler != null)
		{
			handler();
		}
	}

	public static void SafeInvoke<T>(this Notification<T> handler, T arg)
	{
		if (handler != null)
		{
			handler(arg);
		}
	}

	public static void SafeInvoke<T1, T2>(this Notification<T1, T2> handler, T1 arg1, T2 arg2)
	{
		if (handler != null)
		{
			handler(arg1, arg2);
		}
	}
}
