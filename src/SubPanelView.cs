/// <summary>
/// A part of a PanelView. The parent panel requires its components and initializes it, and tells it
/// when the panel is shown or hidden.
/// </summary>
public class SubPanelView : PanelViewBase
{
    /// <summary>
    /// Called after the parent panel became active.
    /// </summary>
    public virtual void ParentPanelShown()
    {
    }

    /// <summary>
    /// Called while the parent panel is still active, just before it is deactivated.
    /// </summary>
    public virtual void ParentPanelHidden()
    {
    }
}
