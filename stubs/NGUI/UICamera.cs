// Stand-in for NGUI: UICamera's static input state; the host sets it.
using UnityEngine;

public class UICamera : MonoBehaviour
{
    public static int currentTouchID = -1;
    public static GameObject fallThrough;
}
