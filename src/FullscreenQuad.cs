/*
 * Widens the quad to the target camera's aspect, e.g. an x scale of 1.78 at 16:9. Without a camera
 * the scale stays 1.
 */
using UnityEngine;

[ExecuteInEditMode]
public class FullscreenQuad : MonoBehaviour
{
	public Camera TargetCamera;
	public bool PositiveCoordinates;
	
	public void Start ()
	{
		if (TargetCamera != null) 
		{
			transform.localScale = new Vector3 (TargetCamera.aspect, 1, 1);
		} 
		else 
		{		
			transform.localScale = new Vector3 (1, 1, 1);
		}
	}
}
