/// <summary>
/// Composite that exposes its current value as the concrete type T.
/// </summary>
public interface ITypedComposite<T> : IComposite
{
    T Value { get; }
}
