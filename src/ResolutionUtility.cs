/*
 * Reads the screen size and derives its aspect ratio and a render texture size rounded to the
 * nearest powers of two, so a 1920 by 1080 screen gives 2048 by 1024.
 */
using UnityEngine;

public class ResolutionUtility : SingletonDependency<ResolutionUtility>
{
	public readonly Observable<float> OutputAspectRatio = new ObservableValue<float>(1);

	public float GetScreenAspectRatio ()
	{
		var resolution = GetScreenResolution ();
		return MathUtility.GetAspectRatio (resolution.Width, resolution.Height);
	}

	public Resolution GetScreenResolution ()
	{
		return new Resolution (Screen.width, Screen.height);
	}

	public Resolution GetRenderTextureResolution ()
	{
		Resolution screen = GetScreenResolution ();
		return new Resolution (Mathf.ClosestPowerOfTwo (screen.Width), Mathf.ClosestPowerOfTwo (screen.Height));
	}
}
