using UnityEngine;

public class MouseClickListener : MonoBehaviour
{
    public bool UseNGui = true;

    public void Awake()
    {
        if (UseNGui)
        {
            // With NGUI, clicks that hit no NGUI widget are sent to this object, which receives
            // them through OnPress.
            UICamera.fallThrough = gameObject;
        }
    }

    private static bool UiClicked
    {
        // Daikon Forge reports a control under the mouse, meaning the click belongs to the UI.
        get { return dfInputManager.ControlUnderMouse != null; }
    }

    public void OnPress(bool isDown)
    {
        DebugUtility.Assert(UseNGui);
        
        bool shouldIgnoreNGuiEvent = UiClicked && isDown;
        if (shouldIgnoreNGuiEvent)
        {
            return;
        }
    }
    
    public void Update()
    {
    	if (!UseNGui)
        {
	        if (Input.GetMouseButtonDown(0) && !UiClicked)
	        {
	        }

	        if (Input.GetMouseButtonUp(0))
	        {
	        }
	    }
	}
}
