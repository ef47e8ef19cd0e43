// Stand-in for NGUI: UIGrid.
using UnityEngine;

public class UIGrid : MonoBehaviour
{
    public bool repositionNow;
}
