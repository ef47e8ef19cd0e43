using UnityEngine;

/// <summary>
/// A camera singleton that renders onto a target plane; Awake registers it with the
/// CameraController.
/// </summary>
[RequireComponent(typeof(Camera))]
public abstract class CameraBase<T> : SingletonBehaviour<T>
{
	public GameObject TargetPlane;

	private const string AspectRatioPropertyName = "_aspectRatio";

	public override void Awake()
	{
		base.Awake();
		SetInstanceToCameraController();
	}

	protected abstract void SetInstanceToCameraController();

	public Camera GetCamera()
	{
		return camera;
	}

	/// <summary>
	/// A texture of the render texture resolution (each screen side rounded to a power of two).
	/// </summary>
	protected RenderTexture CreateRenderTexture()
	{
		var resolution = ResolutionUtility.Instance.GetRenderTextureResolution();
		return CreateRenderTexture(resolution, RenderTextureFormat.ARGB32, false);
	}

	protected RenderTexture CreateRenderTexture(Resolution resolution, RenderTextureFormat format, bool antialiasing)
	{
		var renderTexture = new RenderTexture(resolution.Width, resolution.Height, 24, format);
		renderTexture.antiAliasing = antialiasing ? 4 : 1;
		return renderTexture;
	}

	protected void SetRenderTextureToCamera(RenderTexture renderTexture)
	{
		GetCamera().targetTexture = renderTexture;
	}

	/// <summary>
	/// Gives the material the camera's current aspect ratio; a null material is skipped.
	/// </summary>
	protected void SetAspectRatio(Material material)
	{
		if (material != null)
		{
			material.SetFloat(AspectRatioPropertyName, GetCamera().aspect);
		}
	}

	/// <summary>
	/// Scales the unit-high plane so it fills a view of the given aspect ratio.
	/// </summary>
	protected void SetTargetPlaneAspectRatio(float aspectRatio)
	{
		SetTargetPlaneScale(aspectRatio, 1);
	}

	protected void SetTargetPlaneScale(float width, float height)
	{
		TargetPlane.transform.localScale = new Vector3(width, height, 1);
	}
}
