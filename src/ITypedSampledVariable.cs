/// <summary>
/// Variable of type T that can be read and written at a position in beats.
/// </summary>
public interface ITypedSampledVariable<T>
{
    event Notification<T> Changed;

    T Value { get; }

    T GetValueAt(float beats);
    void SetValueAt(float beats, T value);
    void RefreshDefaultValue();
}
