/*
 * Navigation bar that switches between the tracks and editor views and highlights the button of
 * the view shown. The editor button is enabled only between TrackPlayer's Loaded and Unloading
 * events, and its label turns grey while disabled.
 */
using UnityEngine;

public class ViewNavigationBinder : BinderBase {

	public	dfButton		TracksButton;
	public	dfButton		EditorButton;
	public	dfLabel			EditorLabel;

	public	Color32			SelectedButtonColor;
	public	Color32			DeselectedButtonColor;

	public override void Initialize() {

		ViewManager.ViewChanged += ViewChanged;

		TracksButton.Click += TracksButtonClicked;
		EditorButton.Click += EditorButtonClicked;

		TrackPlayer.Instance.Loaded += TrackLoaded;
		TrackPlayer.Instance.Unloading += TrackUnloading;

		// Starts disabled until the first Loaded event.
		SetEditorButtonEnabled(false);
	}

	private void ViewChanged(string value) {
		// Any other view name leaves both button colors unchanged.
		if (value.Equals(ViewManager.TracksViewName)) {
			SetButtonColors(TracksButton, EditorButton);
		} else if (value.Equals(ViewManager.EditorViewName)) {
			SetButtonColors(EditorButton, TracksButton);
		}
	}

	private void SetButtonColors(dfButton selectedButton, dfButton deselectedButton) {
		selectedButton.NormalBackgroundColor = SelectedButtonColor;
		selectedButton.FocusBackgroundColor = SelectedButtonColor;
		deselectedButton.NormalBackgroundColor = DeselectedButtonColor;
		deselectedButton.FocusBackgroundColor = DeselectedButtonColor;
	}

	private void EditorButtonClicked(dfControl control, dfMouseEventArgs mouseevent) {
		ViewManager.ShowEditorView();
	}

	private void TracksButtonClicked(dfControl control, dfMouseEventArgs mouseevent) {
		ViewManager.ShowTracksView();
	}

	private void TrackLoaded(TrackModel track) {
		SetEditorButtonEnabled(true);
	}

	private void TrackUnloading(TrackModel track) {
		SetEditorButtonEnabled(false);
	}

	private void SetEditorButtonEnabled(bool isEnabled) {
		EditorButton.IsEnabled = isEnabled;
		// Opaque white when enabled and opaque mid grey, 127 per channel, when disabled.
		EditorLabel.Color = isEnabled ? new Color32(255, 255, 255, 255) : new Color32(127, 127, 127, 255);
	}
}
