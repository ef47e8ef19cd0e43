/*
 * Sign-up form built on the shared login flow. Its extra checks require matching passwords, a
 * display name of 5 to 20 characters and agreement to the terms, and each check has its own error
 * label. Starting the login stores the display name and remember-me choice in UserInfo and asks
 * LoginController to create the account. On success the base marks the user as logged in; then, if
 * chosen, the stored email is subscribed to the mailing list.
 */
using UnityEngine;

public class SignUpBinderModel {
	public readonly Observable<bool> RepeatPasswordErrorVisible = new BoolObservable();
}

public class SignUpBinder : LoginBinderBase {

	private const string TermsOfUseUrl = "http://www.app-site.example/terms-of-service/";
	private const string PrivacyPolicyUrl = "http://www.app-site.example/privacy-policy/";

	public GameObject RepeatPasswordErrorLabel;
	public GameObject DisplayNameErrorLabel;
	public GameObject AgreementErrorLabel;

	public string Email { get; set; }
	public string Password { get; set; }
	public string RepeatPassword { get; set; }
	public string DisplayName { get; set; }

	public bool RememberMe { get; set; }
	public bool AgreeTermsOfUse { get; set; }
	public bool SubscribeNotifications { get; set; }

	protected override void BeginLogin() {
		// Validate has already required this match before BeginLogin can be reached.
		DebugUtility.Assert(Password == RepeatPassword);
		UserInfo.DisplayName = DisplayName;
		UserInfo.RememberMe = RememberMe;
		LoginController.Instance.SignUpNewUser(Email, Password, DisplayName,
			LoginSuccess, LoginFailed);
	}

	protected override void HideValidationErrors() {
		base.HideValidationErrors();
		RepeatPasswordErrorLabel.SetActive(false);
		DisplayNameErrorLabel.SetActive(false);
		AgreementErrorLabel.SetActive(false);
	}

	protected override string GetEmail() {
		return Email;
	}

	protected override string GetPassword() {
		return Password;
	}

	protected override bool Validate() {
		// Shown first, but ValidateDisplayNameLength then sets it from the result, so it stays
		// visible only when the name fails.
		DisplayNameErrorLabel.SetActive(true);
		bool repeatPasswordValid = Password == RepeatPassword;
		bool displayNameValid = ValidateDisplayNameLength();

		RepeatPasswordErrorLabel.SetActive(!repeatPasswordValid);
		AgreementErrorLabel.SetActive(!AgreeTermsOfUse);

		return repeatPasswordValid && displayNameValid && AgreeTermsOfUse;
	}

	private bool ValidateDisplayNameLength() {
		bool displayNameValid = LoginValidationUtility.ValidateDisplayNameLength(DisplayName);
		DisplayNameErrorLabel.SetActive(!displayNameValid);
		return displayNameValid;
	}

	protected override void LoginSuccess() {
		base.LoginSuccess();
		if (SubscribeNotifications) {
			MailChimpController.Instance.SubscribeToUpdates(UserInfo.Email);
		}
	}

	public void OpenTermsOfService() {
		OpenUrl(TermsOfUseUrl);
	}

	public void OpenPrivacyPolicy() {
		OpenUrl(PrivacyPolicyUrl);
	}

	private void OpenUrl(string url) {
		Application.OpenURL(url);
	}
}
