/// <summary>
/// Updates or refreshes a current value, either at a beat position or at an index.
/// </summary>
public interface IRefreshable
{
    void UpdateCurrentValue(float beats);
    void UpdateCurrentValueAtIndex(int index);
    void RefreshCurrentValue(float beats);
    void RefreshCurrentValueAtIndex(int index);
}
