
/// <summary>
/// Shows the selected connector's name in the attached label, and empty text when nothing is
/// selected; the label starts empty.
/// </summary>
public class SelectedVariableBinder : EditorBinder
{
	private dfLabel _label;

	public override void Initialize()
	{
		base.Initialize();
		SelectionManager.Instance.SelectedConnector.Changed += SelectedConnectorChanged;

		_label = GetComponent<dfLabel>();
		_label.Text = string.Empty;
    }

	private void SelectedConnectorChanged(IConnector connector)
	{
		_label.Text = connector != null ? connector.GetName() : string.Empty;
	}
}
