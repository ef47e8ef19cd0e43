/*
 * Toggle icon button that also shows ActiveText or InactiveText on an optional label after the
 * base class switches state.
 */
using UnityEngine;

public class ToggleTextIconButtonControl : ToggleIconButtonControl
{
	public string InactiveText;
	public string ActiveText;
	
	public dfLabel TextLabel;

	protected override void SetButtonActive()
	{
		base.SetButtonActive();
		SetText(ActiveText);
	}

	private void SetText(string text)
	{
		if (TextLabel != null) {
			TextLabel.Text = text;
		}
	}

	protected override void SetButtonInactive()
	{
		base.SetButtonInactive();
		SetText(InactiveText);
	}
}
