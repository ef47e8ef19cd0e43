/*
 * Static shortcuts from editor binders to the shared singletons. Track reads the player's current
 * track on every access.
 */
using UnityEngine;

public class EditorBinder : BinderBase
{
	protected static SelectionManager SelectionManager
	{
		get {
			return SelectionManager.Instance;
		}
	}
	
	protected static TrackPlayer TrackPlayer
	{
		get {
			return TrackPlayer.Instance;
		}
	}

	protected static TrackModel Track
	{
		get {
			return TrackPlayer.Instance.Track;
		}
	}

	protected static ProgressProvider ProgressProvider
	{
		get {
			return ProgressProvider.Instance;
		}
	}
}
