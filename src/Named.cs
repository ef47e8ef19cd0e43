/// <summary>
/// Base for named models that carry an Id. The name lives in an observable, and setting Name stores
/// the value and then raises Renamed with this object.
/// </summary>
public abstract class Named : JsonSerializable, INamed, INameable, IRenameable
{
    public readonly ObservableReference<string> NameObservable = new ObservableReference<string>();

    protected Named()
    {
    }

    public string Name { get { return GetName(); } set { NameObservable.Value = value; Renamed.SafeInvoke(this); } }
    public long Id { get; set; }

    public event Notification<IRenameable> Renamed;

    public string GetName()
    {
        return NameObservable.Value;
    }
}
