/*
 * Shows the track's rendered output in a preview sprite and ties the play button to the player's
 * state. Toggling the button sets the player to Playing or Paused, and state changes flow back to
 * the button. Initialize starts render-to-texture once, sized to the sprite. Resizes re-render at
 * the new size only while the binder is visible. Track subscriptions exist only between Shown and
 * Hidden.
 */
using UnityEngine;

public class PreviewPlayerBinder : BinderBase 
{
	public dfPanel PreviewPanel;
	public dfTextureSprite PreviewSprite;
	public ToggleIconButtonControl PlayButton;
	
	private Observable<bool> _playButtonObservable;

	private bool _isRenderingToTexture;

	private static TrackPlayer TrackPlayer
	{
		get {
			return TrackPlayer.Instance;
		}
	}
	
	public override void Initialize()
	{		
		_playButtonObservable = new ObservableValue<bool>();
		_playButtonObservable.Changed += playActive => { TrackPlayer.State.Value = playActive ? PlaybackState.Playing : PlaybackState.Paused; };
		PlayButton.SetSourceObservable(_playButtonObservable);

		base.Initialize();
		
		PreviewPanel.SizeChanged += PreviewResized;
		
		TrackPlayer.State.Changed += PlaybackStateChanged;
		// Run once so the button starts out matching the player's current state.
		PlaybackStateChanged(TrackPlayer.State.Value);
		
		BeginRenderToTexture();
	}

	private void BeginRenderToTexture()
	{ 
		// The flag makes every call after the first successful start do nothing.
		if (_isRenderingToTexture) {
			return;
		}

		CameraController.Instance.BeginRenderOutputToTexture(GetResolution());
		PreviewSprite.Texture = OutputCamera.Instance.RenderTexture;
		
		DebugUtility.Assert(PreviewSprite.Texture != null);
		_isRenderingToTexture = true;
	}

	private void PlaybackStateChanged(PlaybackState state)
	{
		_playButtonObservable.Value = state == PlaybackState.Playing;
	}

	private void PreviewResized(dfControl control, Vector2 value)
	{
		if (!IsVisible) {
			return;
		}
		RenderAtPreviewSize();
	}

	/// <summary>
	/// Also called when an export ends, to take the output camera back from the renderer.
	/// </summary>
	public void RenderAtPreviewSize()
	{
		CameraController.Instance.OutputCamera.ResizeOutput(GetResolution());
		PreviewSprite.Texture = OutputCamera.Instance.RenderTexture;
	}
	
	protected override void Shown()
	{
		base.Shown();
		// Track events are handled only while the preview is shown and are detached again in
		// Hidden, together with the loaded track's material handler.
		TrackPlayer.Loading += TrackLoading;
		TrackPlayer.Unloading += TrackUnloading;
		if (TrackPlayer.Track != null) {
			TrackLoading(TrackPlayer.Track);
		}
	}
	
	private Resolution GetResolution()
	{
		// Sprite width and height are truncated to whole pixels, so 640.7 by 360.2 gives 640 by
		// 360.
		return new Resolution((int)PreviewSprite.Width, (int)PreviewSprite.Height);
	}
	
	protected override void Hidden()
	{
		base.Hidden();
		TrackPlayer.Loading -= TrackLoading;
		TrackPlayer.Unloading -= TrackUnloading;
		// Detaches the current track's material handler, mirroring Shown, which attached it.
		if (TrackPlayer.Track != null) {
			TrackUnloading(TrackPlayer.Track);
		}
	}
	
	private void TrackLoading(TrackModel track)
	{
		track.CurrentState.OutputMaterial.Changed += UpdateOutputMaterial;
		UpdateOutputMaterial(track.CurrentState.OutputMaterial.Value);
	}
	
	private void TrackUnloading(TrackModel track)
	{
		track.CurrentState.OutputMaterial.Changed -= UpdateOutputMaterial;
	}
	
	private void UpdateOutputMaterial(ColoringMaterialModel material)
	{
	}
}
