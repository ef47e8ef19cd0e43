/// <summary>
/// Variable of type T whose value can be set at a sample index.
/// </summary>
public interface ITypedVariable<T>
{
    void SetValueAtIndex(int index, T value);
}
