/// <summary>
/// Switches the login screen between its states. On load it hides the error and progress labels. It
/// opens the login tab for a user who has logged in before and the sign-up tab otherwise.
/// BeginLogin hides the dialog behind a logging-in label, and LoginFailed brings the dialog back
/// with the error text. LoginProceed restores the dialog and shows the tracks view.
/// </summary>
public class LoginView : ViewBase {

	private const int LoginIndex = 1;
	private const int SignUpIndex = 0;

	public dfLabel LoggingInLabel;
	public dfLabel LoginErrorLabel;
	public dfPanel LoginDialogPanel;
	public dfTabstrip LoginTabStrip;

	private bool _connectedForFirstTime;
	
	protected override void Loaded() {
		SetErrorVisible(false);
		SetLoggingInLabelVisible(false);
		LoginTabStrip.SelectedIndex = UserInfo.HasLoggedIn ? LoginIndex : SignUpIndex;
	}
	
	public override void ViewShown() {
		SetLoggingInLabelVisible(false);
	}

	private void SetErrorVisible(bool visible) {
		LoginErrorLabel.IsVisible = visible;
	}

	private void SetLoggingInLabelVisible(bool isVisible) {
		LoggingInLabel.IsVisible = isVisible;
	}

	public void BeginLogin() {
		SetLoginDialogVisible(false);
		SetLoggingInLabelVisible(true);
		SetErrorVisible(false);
	}

	private void SetLoginDialogVisible(bool isVisible) {
		LoginDialogPanel.IsVisible = isVisible;
	}

	public void LoginFailed(string errorDetails) {
		SetLoginDialogVisible(true);
		SetLoggingInLabelVisible(false);
		SetErrorVisible(true);
		LoginErrorLabel.Text = errorDetails;
	}

	public void LoginProceed() {
		SetLoginDialogVisible(true);
		ViewManager.Instance.ShowTracksView();
	}
}
