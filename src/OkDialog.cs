/// <summary>
/// One-button message dialog with an optional callback when OK is clicked.
/// </summary>
public class OkDialog : DialogBase<OkDialog> {

	public dfButton OkButton;

	private Notification _okHandler;

	public override void Initialize() {
		base.Initialize();
		OkButton.Click += OkClicked;
	}

	public void ShowOkDialog(string header, string message) {
		ShowOkDialog(header, message, null);
	}

	public void ShowOkDialog(string header, string message, Notification okHandler) {
		HeaderLabel.Text = header;
		MessageLabel.Text = message;
		// Each call replaces the previous handler; a null handler just closes the dialog.
		_okHandler = okHandler;
		SetVisible(true);
	}

	public void OkClicked(dfControl control, dfMouseEventArgs mouseEvent) {
		// The dialog hides before the handler runs, so the handler may open a new dialog, this
		// one included.
		SetVisible(false);
		DelegateUtility.SafeInvoke(_okHandler);
	}

	public void ShowSaveFailedDialog() {
		ShowOkDialog("Saving Failed", "Failed to save track. Make sure your computer is online.");	
	}
}
