/*
 * Switches both cameras between screen output and fixed 16:9 texture output. Each camera assigns
 * itself here, and both must be set before either call.
 */
using UnityEngine;

public class CameraController : SingletonDependency<CameraController>
{
	public IFeedbackCamera FeedbackCamera { get; set; }
    public IOutputCamera OutputCamera { get; set; }

    public const float TrackAspectRatio = 16.0f / 9.0f;
	
	public void BeginRenderOutputToTexture(Resolution resolution)
	{
		FeedbackCamera.SetAspectRatio(TrackAspectRatio);
		OutputCamera.BeginRenderOutputToTexture (resolution, TrackAspectRatio);
	}
	
	public void EndRenderOutputToTexture()
	{
		FeedbackCamera.SetScreenAspectRatio();
		OutputCamera.EndRenderOutputToTexture ();
	}
}
