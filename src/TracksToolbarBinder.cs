/*
 * Toolbar that shows the user's display name while logged in and asks for confirmation before
 * quitting the application.
 */
using UnityEngine;

public class TracksToolbarBinder : BinderBase {

	public	dfLabel		DisplayNameLabel;
	public	dfButton	ExitButton;

	public override void Initialize() {
		LoginController.IsAuthenticatedChanged += IsAuthenticatedChanged;
		// The name label starts hidden until authentication is reported.
		IsAuthenticatedChanged(false);

		ExitButton.Click += ExitButtonClicked;
	}

	private void ExitButtonClicked(dfControl control, dfMouseEventArgs mouseevent) {
		YesNoDialog.Instance.ShowYesNoDialog("Exit Artificator", "Are you sure you want to exit? All unsaved changes will be lost.", ExitConfirmed);
		return;
	}

	private void ExitConfirmed() {
		Application.Quit();
	}

	private void IsAuthenticatedChanged(bool isAuthenticated) {
		DisplayNameLabel.IsVisible = isAuthenticated;
		// A null display name keeps whatever text the label already had.
		if (isAuthenticated && UserInfo.DisplayName != null) {
			DisplayNameLabel.Text = UserInfo.DisplayName;
		}
	}

	public void EditorButtonClicked() {
		ViewManager.ShowEditorView();
	}

}
