/*
 * Renders a feedback loop with two render textures that trade roles every frame: the camera draws
 * into one while the feedback and coloring materials sample the other, which holds the previous
 * frame. Aspect ratio changes are pushed to the camera, the target plane and both materials.
 * Replacing a material rebinds the texture and aspect ratio onto it. A smoothed frame rate is kept
 * in a public field.
 */
using UnityEngine;

public class FeedbackCamera : CameraBase<FeedbackCamera>, IFeedbackCamera
{
	private Material _feedbackMaterial;
	private Material _coloringMaterial;
	private RenderTexture _cameraRenderTexture;
	private RenderTexture _feedbackRenderTexture;

	public float FrameRate;
	private float _previousFrameTime;

	public string TexturePropertyName = "_MainTex";

	public void Start ()
	{
		// Disabled so that Unity does not render it on its own; drawing happens only through
		// Render and Clear.
		GetCamera().enabled = false;
		CreateRenderTextures ();
		Clear ();
		AssignColoringMaterialAspectRatio();
		AssignFeedbackMaterialAspectRatio();
		Clear ();
	}

	private void SetCameraAspectRatio(float aspectRatio)
	{
		GetCamera ().aspect = aspectRatio;
	}

	private void AssignFeedbackMaterialAspectRatio()
	{
		SetAspectRatio(_feedbackMaterial);
	}

	private void AssignColoringMaterialAspectRatio()
	{
		SetAspectRatio(_coloringMaterial);
	}

	public void OnDestroy()
	{
		// Detaches the render texture before the camera goes away so the camera keeps no reference
		// to it, then destroys both textures made in Start so their memory is freed.
		GetCamera ().targetTexture = null;
		Destroy (_cameraRenderTexture);
		Destroy (_feedbackRenderTexture);
	}

	public static void GetRenderTextureSize(out int width, out int height)
	{
		var resolution = ResolutionUtility.Instance.GetRenderTextureResolution ();
		width = resolution.Width;
		height = resolution.Height;
		
		DebugUtility.Assert (width > 0);
		DebugUtility.Assert (height > 0);
	}

	private void CreateRenderTextures ()
	{
		_cameraRenderTexture = CreateRenderTexture ();
		_feedbackRenderTexture = CreateRenderTexture ();

		_cameraRenderTexture.wrapMode = TextureWrapMode.Clamp;
		_feedbackRenderTexture.wrapMode = TextureWrapMode.Clamp;

		_cameraRenderTexture.Create ();
		_feedbackRenderTexture.Create ();

		SetRenderTextureToCamera();

		AssignRenderTextures ();
	}

	public void Clear()
	{
		Clear(new RgbaColor(0, 0, 0, 0));
	}

	public void Clear(RgbaColor color)
	{
		bool wasEnabled = false;
		// The plane is hidden so the clear renders only the background color into both textures.
		if (TargetPlane != null && TargetPlane.activeSelf) 
		{
			TargetPlane.SetActive (false);
			wasEnabled = true;
		}
		
		var cam = GetCamera();
		cam.backgroundColor = UnityUtility.ToColor (color); 
		cam.clearFlags = CameraClearFlags.SolidColor ;
		cam.targetTexture = _cameraRenderTexture;
		cam.Render ();
		
		cam.targetTexture = _feedbackRenderTexture;
		cam.Render ();
		
		// Afterwards, renders clear only depth, which leaves the texture's existing color under
		// whatever is drawn.
		cam.clearFlags = CameraClearFlags.Depth;

		if (wasEnabled) 
		{
			TargetPlane.SetActive (true);
		}
	}

	/// <summary>
	/// Both materials sample the feedback texture, not the one the camera writes into.
	/// </summary>
	private	void AssignRenderTextures ()
	{
		SetOutputMaterialRenderTexture ();
		SetFeedbackMaterialRenderTexture ();
	}

	private void SetFeedbackMaterialRenderTexture ()
	{
		if (_feedbackMaterial != null) 
		{
			_feedbackMaterial.SetTexture (TexturePropertyName, _feedbackRenderTexture);
		}
	}

	private void SetOutputMaterialRenderTexture()
	{
		if (_coloringMaterial != null) 
		{
			_coloringMaterial.SetTexture (TexturePropertyName, _feedbackRenderTexture);
		}
	}

	private void SetRenderTextureToCamera()
	{
		SetRenderTextureToCamera (_cameraRenderTexture);
	}

	public void Render()
	{
		// Swapping first means this render reads the frame just drawn and writes into the other
		// texture.
		SwapRenderTextures ();

		const float partOfNewFrameRate = 0.1f;
		// An exponential average that gives the new sample a weight of 0.1: at 60 with a 0.02 s
		// gap, 0.9 * 60 + 0.1 / 0.02 = 59. The small constant keeps two renders at the same
		// Time.time from dividing by zero.
		FrameRate = (1.0f - partOfNewFrameRate) * FrameRate + partOfNewFrameRate / (0.00001f + Time.time - _previousFrameTime);
		_previousFrameTime = Time.time;

		GetCamera ().Render ();
	}

	private float GetUnitRandom()
	{
		return Random.value;
	}

	public void UpdateShaderRandom(int seed)
	{
		// Sets Unity's global generator, so the same seed gives the same four values, and other
		// users of Random continue from this seed afterwards.
		Random.seed = seed;

		Vector4 random = new Vector4(GetUnitRandom (), GetUnitRandom (), GetUnitRandom (), GetUnitRandom ());
		Shader.SetGlobalVector ("_random", random);
	}

	private void SwapRenderTextures()
	{
		RenderTexture temp = _feedbackRenderTexture;
		_feedbackRenderTexture = _cameraRenderTexture;
		_cameraRenderTexture = temp;
		
		SetRenderTextureToCamera();
		AssignRenderTextures ();
	}
	
	public void UpdateFeedbackMaterial (Material feedbackMaterial)
	{
		// The target plane draws with the feedback material itself.
		TargetPlane.renderer.sharedMaterial = feedbackMaterial;
		_feedbackMaterial = feedbackMaterial;
		AssignFeedbackMaterialAspectRatio();
		SetFeedbackMaterialRenderTexture ();
	}

	public void UpdateColoringMaterial(Material outputMaterial)
	{
		_coloringMaterial = outputMaterial;
		AssignColoringMaterialAspectRatio();
		SetOutputMaterialRenderTexture ();
	}

	public void SetAspectRatio(float aspectRatio)
	{
		SetTargetPlaneAspectRatio (aspectRatio);
		SetCameraAspectRatio (aspectRatio);
		AssignColoringMaterialAspectRatio ();
		AssignFeedbackMaterialAspectRatio();
	}

	public void SetScreenAspectRatio()
	{
		SetAspectRatio (ResolutionUtility.Instance.GetScreenAspectRatio ());
	}

	protected override void SetInstanceToCameraController ()
	{
		CameraController.Instance.FeedbackCamera = this;
	}
}
