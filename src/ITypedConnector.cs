/// <summary>
/// Connector that reports the default value of its type T.
/// </summary>
public interface ITypedConnector<T>
{
    T DefaultValue { get; }
}
