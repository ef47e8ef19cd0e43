/*
 * Shows the coloring plane on screen or, between Begin and End calls, renders it each frame into a
 * render texture at a given resolution. Beginning stores the aspect ratio, creates the texture,
 * points the camera at it and fits the plane. Resizing destroys the texture and begins again with
 * the stored ratio.
 */
using UnityEngine;

[RequireComponent(typeof(Camera))]
public class OutputCamera : CameraBase<OutputCamera>, IOutputCamera
{
	private float _aspectRatio;

	public RenderTexture RenderTexture { get; set; }

	public void UpdateColoringMaterial(Material material)
	{
		TargetPlane.renderer.sharedMaterial = material;
	}

	public void Start()
	{
		// The screen aspect is applied only if texture output has not already set a ratio before
		// Start.
		if (_aspectRatio == 0)
		{
			float aspectRatio = ResolutionUtility.Instance.GetScreenAspectRatio();
			GetCamera().aspect = aspectRatio;
			SetTargetPlaneAspectRatio (aspectRatio);
		}
	}

	public void Update()
	{
		// Renders explicitly each frame only while a texture is assigned.
		if (RenderTexture != null) 
		{
			Render();
		}
	}

	public void Render()
	{
		GetCamera ().Render ();
	}

	public void BeginRenderOutputToTexture(Resolution resolution, float aspectRatio)
	{
		_aspectRatio = aspectRatio;
		
		RenderTexture = CreateRenderTexture(resolution, RenderTextureFormat.ARGB32, true);
		
		GetCamera ().targetTexture = RenderTexture; 
		GetCamera().aspect = aspectRatio;

		FitColoringPlane (resolution, aspectRatio);
	}

	private void FitColoringPlane(Resolution resolution, float aspectRatio)
	{
		DebugUtility.Assert (RenderTexture != null);

		float fittedWidth, fittedHeight;
		MathUtility.FitRectangle(resolution.GetAspectRatio(), 1, aspectRatio, out fittedWidth, out fittedHeight);
		
		SetTargetPlaneScale (fittedWidth, fittedHeight);
	}
	
	public void ResizeOutput(Resolution resolution)
	{
		DebugUtility.Assert (RenderTexture != null);
		
		DestroyRenderTexture ();
		
		BeginRenderOutputToTexture (resolution, _aspectRatio);
	}

	public void EndRenderOutputToTexture()
	{
		DestroyRenderTexture ();

		float aspectRatio = ResolutionUtility.Instance.GetScreenAspectRatio();

		GetCamera().aspect = aspectRatio;
		SetTargetPlaneAspectRatio (aspectRatio);
	}

	private void DestroyRenderTexture()
	{
		DebugUtility.Assert (RenderTexture != null);

		// Detaching first keeps the camera from targeting a destroyed texture.
		GetCamera().targetTexture = null;
		
		Destroy (RenderTexture);
		RenderTexture = null;
	}
	
	protected override void SetInstanceToCameraController ()
	{
		CameraController.Instance.OutputCamera = this; 
	}
}
