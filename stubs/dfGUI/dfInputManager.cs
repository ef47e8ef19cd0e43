// Stand-in for dfGUI (Daikon Forge GUI): dfInputManager; the host sets ControlUnderMouse.
using UnityEngine;

public class dfInputManager : MonoBehaviour
{
    public static dfControl ControlUnderMouse { get; set; }
}
