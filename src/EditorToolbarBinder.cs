/*
 * Handles the editor toolbar. Save overwrites the current track version remotely, pin archives it,
 * revert asks for confirmation first, and open switches to the tracks view. Revert is enabled only
 * when the loaded track has a non-empty version id or a derived-from id. This is rechecked after a
 * track loads, after a confirmed revert, on a pin click and after a successful save.
 */
using UnityEngine;

public class EditorToolbarBinder : BinderBase
{
	public dfButton SaveButton;
	public dfButton PinButton;
	public dfButton RevertButton;
	public dfButton OpenButton;
	
	private static TrackModel Track
	{
		get {
			return TrackPlayer.Instance.Track;
		}
	}

	public override void Initialize()
	{
		SaveButton.Click += SaveClicked;
		PinButton.Click += ArchiveVersionClicked;
		RevertButton.Click += RevertClicked;
		OpenButton.Click += OpenClicked;
		
		TrackPlayer.Instance.Loaded += TrackLoaded;
	}
	
	private void TrackLoaded(TrackModel value)
	{
		UpdateRevertEnabled();
	}
	
	private void UpdateRevertEnabled()
	{
		if (Track != null) { 
			TrackMetadata trackMetadata = Track.Metadata;
			RevertButton.IsEnabled = !string.IsNullOrEmpty(trackMetadata.GetTrackVersionId()) || trackMetadata.DerivedFromId != null;
		}
		else
		{
			RevertButton.IsEnabled = false;
		}
	}	
	
	private void OpenClicked(dfControl control, dfMouseEventArgs mouseevent)
	{
		ViewManager.ShowTracksView();
	}

	private void RevertClicked(dfControl control, dfMouseEventArgs mouseevent)
	{
		YesNoDialog.Instance.ShowYesNoDialog("Confirm Revert Changes", "Are you sure you want to revert to most recent saved version?", RevertConfirmed);
	}
	
	private void RevertConfirmed()
	{
		Commands.RevertChanges();
		UpdateRevertEnabled();
	}
	
	public void SaveClicked(dfControl control, dfMouseEventArgs mouseEvent)
	{ 
		RemoteTracksRepository.Instance.OverwriteTrackVersion(Track, SaveSuccessful, SaveFailed);
	}
	
	public void ArchiveVersionClicked(dfControl control, dfMouseEventArgs mouseEvent)
	{ 
		// Rechecked before the archive request as well as in its success callback.
		UpdateRevertEnabled();
		RemoteTracksRepository.Instance.ArchiveTrackVersion(Track, SaveSuccessful, SaveFailed);
	}
	
	private void SaveSuccessful()
	{ 
		UpdateRevertEnabled();
	}
	
	private void SaveFailed()
	{ 
		OkDialog.Instance.ShowSaveFailedDialog();
	}
	
	public void TracksButtonClicked()
	{ 
		ViewManager.ShowTracksView();
	}
}
