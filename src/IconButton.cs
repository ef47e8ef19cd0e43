/*
 * Keeps a dfButton's icon in step with IconCode, in edit mode too. Update compares against the
 * last applied code, so the button text is set only after a change.
 */
using UnityEngine;

[ExecuteInEditMode]
public class IconButton : MonoBehaviour {

	public string IconCode;
	
	private string _currentIconCode;

	private void UpdateButtonText()
	{
		dfButton button = GetComponent<dfButton>();

		if (button != null)					
		{
			button.SetIcon(IconCode);
		} else
		{
			DebugUtility.LogError("Failed to find button on " + gameObject.name);
		}
	}
	
	public void Update()
	{
		if (_currentIconCode != IconCode)
		{
			_currentIconCode = IconCode;
			UpdateButtonText();
		}		
	}
}
