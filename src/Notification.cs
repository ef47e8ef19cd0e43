/// <summary>
/// Void delegates with no, one or two arguments, used as events and callbacks.
/// </summary>
public delegate void Notification();

public delegate void Notification<T>(T arg);

public delegate void Notification<T1, T2>(T1 arg1, T2 arg2);
