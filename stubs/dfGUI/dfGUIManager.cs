// Stand-in for dfGUI (Daikon Forge GUI): dfGUIManager, the root of a GUI; one GUI pixel per screen pixel.
using UnityEngine;

public class dfGUIManager : MonoBehaviour
{
    public Vector2 GetScreenSize()
    {
        return new Vector2(Screen.width, Screen.height);
    }

    /// <summary>
    /// Screen y points up, GUI y points down.
    /// </summary>
    public Vector2 ScreenToGui(Vector2 position)
    {
        return new Vector2(position.x, Screen.height - position.y);
    }
}
