/// <summary>
/// Binds the sign-in form to UserInfo. Initialize fills the fields from UserInfo after the base
/// hides the error labels, and checking auto sign-in also checks remember me. Validate adds no rule
/// beyond the shared email and password checks. BeginLogin saves both checkbox states to UserInfo,
/// then asks LoginController to log in.
/// </summary>
public class LoginBinder : LoginBinderBase {

	public dfCheckbox AutoSignInCheckbox;
	public dfCheckbox RememberMeCheckbox;
	public dfTextbox EmailTextbox;
	public dfTextbox PasswordTextbox;

	public override void Initialize() {
		base.Initialize();
		PopulateInitialValues();
	}

	private void PopulateInitialValues() {
		EmailTextbox.Text = UserInfo.Email;
		PasswordTextbox.Text = UserInfo.Password;
		RememberMeCheckbox.IsChecked = UserInfo.RememberMe;
		AutoSignInCheckbox.IsChecked = UserInfo.AutoLogin;
	}

	protected override string GetEmail() {
		return EmailTextbox.Text;
	}

	protected override string GetPassword() {
		return PasswordTextbox.Text;
	}

	public void AutoLoginCheckChanged() {
		if (AutoSignInCheckbox.IsChecked) {
			RememberMeCheckbox.IsChecked = true;
		}
	}

	protected override void BeginLogin() {
		UserInfo.RememberMe = RememberMeCheckbox.IsChecked;
		UserInfo.AutoLogin = AutoSignInCheckbox.IsChecked;
		LoginController.Instance.LogIn(LoginSuccess, LoginFailed);
	}

	protected override bool Validate() {
		return true;
	}
}
