/// <summary>
/// Track browsing view with no behavior beyond ViewBase.
/// </summary>
public class TracksView : ViewBase {
}
