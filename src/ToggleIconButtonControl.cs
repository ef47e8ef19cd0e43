using UnityEngine;

/// <summary>
/// ExecuteInEditMode lets Update run in the editor as well.
/// </summary>
[ExecuteInEditMode]
public class ToggleIconButtonControl : ToggleButtonControl
{
	/// <summary>
	/// Icon / code to display when button is in default (disabled) state
	/// </summary>
	public string InactiveIconCode;

	/// <summary>
	/// Icon / code to display when button in enabled state
	/// </summary>
	public string ActiveIconCode;

	/// <summary>
	/// Keep track of icon state for editor update function
	/// </summary>
	private string _currentIconCode;

	public override void Awake()
	{
		base.Awake();

		// Only the tracking field is set here; no icon is applied yet.
		_currentIconCode = InactiveIconCode;
	}

	protected override void SetButtonActive()
	{
		base.SetButtonActive();
		IconsUtility.SetIcon(_button, ActiveIconCode);
		_currentIconCode = ActiveIconCode;
	}

	protected override void SetButtonInactive()
	{
		base.SetButtonInactive();
		IconsUtility.SetIcon(_button, InactiveIconCode);
		_currentIconCode = InactiveIconCode;
	}

	// Auto update to edit in proper image when editing inactive code in editor
	public void Update()
	{
		// After an inspector edit leaves neither code matching, the inactive icon is applied
		// again.
		if (_currentIconCode != InactiveIconCode &&
		    _currentIconCode != ActiveIconCode)
		{
			SetButtonInactive();
		}
	}
}
