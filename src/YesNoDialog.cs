/// <summary>
/// Reusable confirmation dialog. Each ShowYesNoDialog call sets the texts and replaces both stored
/// handlers; an omitted No handler is stored as null. Each button runs its handler through
/// SafeInvoke, so only the handlers from the latest call ever run.
/// </summary>
public class YesNoDialog : DialogBase<YesNoDialog> {

	public	dfButton		YesButton;
	public	dfButton		NoButton;

	private	Notification	_yesHandler;
	private	Notification	_noHandler;

	public override void Initialize() {
		base.Initialize();
		YesButton.Click += YesClicked;
		NoButton.Click += NoClicked;
	}

	public void ShowYesNoDialog(string header, string message, Notification yesHandler) {
		ShowYesNoDialog(header, message, yesHandler, null);
	}

	public void ShowYesNoDialog(string header, string message, Notification yesHandler, Notification noHandler) {
		HeaderLabel.Text = header;
		MessageLabel.Text = message;
		_noHandler = noHandler;
		_yesHandler = yesHandler;
		SetVisible(true);
	}

	public void YesClicked(dfControl control, dfMouseEventArgs mouseEvent) {
		// The dialog hides before the handler runs, so a follow-up prompt that the handler opens
		// stays shown.
		SetVisible(false);
		DelegateUtility.SafeInvoke(_yesHandler);
	}

	public void NoClicked(dfControl control, dfMouseEventArgs mouseEvent) {
		SetVisible(false);
		DelegateUtility.SafeInvoke(_noHandler);
	}

}
