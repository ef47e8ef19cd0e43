// Stand-in for NGUI: UIScrollView.
using UnityEngine;

public class UIScrollView : MonoBehaviour
{
}
