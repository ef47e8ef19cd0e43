/*
 * Forwards left mouse presses and releases to the mouse input source. They come either from NGUI's
 * fall-through press events or, with UseNGui off, from polling Input. The pointer position is
 * pushed every frame in both modes.
 */
using UnityEngine;

public class MouseClickListener : MonoBehaviour
{
    public bool UseNGui = true;

    public void Awake()
    {
        if (UseNGui)
        {
            // Presses that hit no NGUI widget are sent to this object's OnPress.
            UICamera.fallThrough = gameObject;
        }
    }

    private static bool UiClicked
    {
        get { return dfInputManager.ControlUnderMouse != null; }
    }

    public void OnPress(bool isDown)
    {
        DebugUtility.Assert(UseNGui);
        
        // Only presses over a control are dropped; releases always pass through.
        bool shouldIgnoreNGuiEvent = UiClicked && isDown;
        if (shouldIgnoreNGuiEvent)
        {
            return;
        }
        Source.MouseClicked(isDown, MouseInputSource.GetButton());
    }

    private static MouseInputSource Source
    {
        get { return IndexedSingletonDependency<MouseInputSource, MouseInputSource>.Instance; }
    }
    
    public void Update()
    {
        Source.UpdateMousePosition();
    	if (!UseNGui)
        {
	        if (Input.GetMouseButtonDown(0) && !UiClicked)
	        {
	            Source.MouseClicked(true, MouseButton.Left);
	        }

	        if (Input.GetMouseButtonUp(0))
	        {
	            Source.MouseClicked(false, MouseButton.Left);
	        }
	    }
	}
}
