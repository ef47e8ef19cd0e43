using UnityEngine;

[AddComponentMenu("Daikon Forge/Examples/Tooltip/Floating Tooltip")]
public class DemoFloatingTooltip : MonoBehaviour
{

	#region Private members

	private dfLabel _tooltipLabel;
	private dfControl _lastControl;
	private float _tooltipDelayStart;

	#endregion

	#region Public properties

	/// <summary>
	/// Sets the amount of time that the mouse cursor must remain over a control
	/// before the tooltip is displayed.
	/// </summary>
	public float TooltipDelay = 0.5f;

	#endregion

	#region Unity events

	public void Start()
	{

		// Requires a dfLabel on the same GameObject.
		_tooltipLabel = GetComponent<dfLabel>();

		// Make sure that the tooltip couldn't receive input
		_tooltipLabel.IsInteractive = false;

		// Make sure the tooltip is disabled because we only
		// want to show it after the delay
		_tooltipLabel.IsEnabled = false;

	}

	public void Update()
	{

		// Get the control that the mouse cursor is currently over.
		var control = dfInputManager.ControlUnderMouse;

		if (control == null)
		{
			_tooltipLabel.Hide();
		}
		else if (control != _lastControl)
		{

			// The delay restarts only when the hovered control changes. It uses real time, so a
			// paused or scaled Time.timeScale does not stretch it.
			_tooltipDelayStart = Time.realtimeSinceStartup;

			if (string.IsNullOrEmpty(control.Tooltip))
			{
				_tooltipLabel.Hide();
			}
			else
			{
				_tooltipLabel.Text = control.Tooltip;
			}

		}
		else if (_lastControl != null && !string.IsNullOrEmpty(_lastControl.Tooltip) &&
				 Time.realtimeSinceStartup - _tooltipDelayStart > TooltipDelay)
		{
			// The mouse has been hovering over the control long enough to show the tooltip. Show it.
			_tooltipLabel.Show();
			_tooltipLabel.BringToFront();
			_tooltipLabel.MakePixelPerfect();
		}

		// Follows the mouse while shown.
		if (_tooltipLabel.IsVisible)
		{
			setPosition(Input.mousePosition);
		}

		// Stored every frame, including null, so leaving a control and coming back restarts the
		// delay.
		_lastControl = control;

	}

	private void setPosition(Vector2 position)
	{

		// Lifts the tooltip above the point by its own height plus 25; a 30-high label sits 55
		// units up.
		var offset = new Vector2(0, _tooltipLabel.Height + 25);
		var view = _tooltipLabel.GetManager();

		position = view.ScreenToGui(position) - offset;

		if (position.y < 0)
		{
			// offscreen to top, clamp to the top edge
			position.y = 0;
		}

		// For a 200-wide label on a 1280-wide screen, x is capped at 1080.
		if (position.x + _tooltipLabel.Width > view.GetScreenSize().x)
		{
			// offscreen to right, move over
			position.x = view.GetScreenSize().x - _tooltipLabel.Width;
		}

		_tooltipLabel.RelativePosition = position;

		_tooltipLabel.MakePixelPerfect();
	}

	#endregion


}
