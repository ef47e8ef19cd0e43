/*
 * Drives the brush list and its buttons. The list mediator shares the selected-brush observable
 * and is fed the loaded track's brushes, which are cleared again on unload. The move buttons
 * reorder the selected brush within the track's brushes. Add and delete go through the editor
 * state manager, and duplicate makes the copy the new selection.
 */
using UnityEngine;

public class BrushesListBinder : EditorBinder
{
	public ListControl BrushesScrollList;
	public dfButton AddBrushButton;
	public dfButton DeleteBrushButton;
	public dfButton DuplicateBrushButton;
	public dfButton MoveBrushUpButton;
	public dfButton MoveBrushDownButton;
	
	private readonly BrushesListMediator _mediator = new BrushesListMediator();
	
	private static BrushModel SelectedBrush
	{
		get {
			return SelectionManager.SelectedBrush.Value;
		}
	}	
	
	public override void Initialize()
	{
		BrushesScrollList.SetMediator(_mediator);
		// This is the same selection observable that the properties model and the duplicate
		// handler read and write.
		_mediator.SetSelectionObservable(SelectionManager.Instance.SelectedBrush);
		TrackPlayer.Loading += TrackLoading;
		TrackPlayer.Unloading += TrackUnloading;
		
		AddBrushButton.Click += AddBrushClicked;
		DeleteBrushButton.Click += DeleteBrushClicked;
		DuplicateBrushButton.Click += DuplicateBrushClicked;
		MoveBrushUpButton.Click += MoveBrushUpClicked;
		MoveBrushDownButton.Click += MoveBrushDownClicked;
	}

	private void MoveBrushUpClicked(dfControl control, dfMouseEventArgs mouseevent)
	{
		// Does nothing when no track is loaded or no brush is selected.
		if (Track != null && SelectedBrush != null) {
			// Up maps to MoveBackward and Down to MoveForward on the track's brush list.
			Track.Brushes.MoveBackward(SelectedBrush);
		}
	}

	private void MoveBrushDownClicked(dfControl control, dfMouseEventArgs mouseevent)
	{
		if (Track != null && SelectedBrush != null) {
			Track.Brushes.MoveForward(SelectedBrush);
		}
	}

	private void TrackLoading(TrackModel track)
	{
		_mediator.SetSourceCollection(track.Brushes);
	}
	
	private void TrackUnloading(TrackModel track)
	{
		_mediator.ClearSourceCollection();
	}

	public void AddBrushClicked(dfControl control, dfMouseEventArgs mouseEvent)
	{
		EditorStateManager.Instance.AddBrush();
	}
	
	private void DeleteBrushClicked(dfControl control, dfMouseEventArgs mouseevent)
	{
		EditorStateManager.Instance.RemoveBrush();
	}

	private void DuplicateBrushClicked(dfControl control, dfMouseEventArgs mouseevent)
	{
		if (SelectedBrush != null) {
			var duplicateBrush = Track.Brushes.Duplicate(SelectedBrush);
			SelectionManager.SelectedBrush.Value = duplicateBrush;
			
			duplicateBrush.Group.RefreshCurrentValues();
		}
	}
}
