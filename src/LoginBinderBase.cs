/*
 * Holds the login steps shared by the sign-in and sign-up forms. ValidateAndBeginLogin shows each
 * field's error label as needed. Only when every check passes does it copy the email and password
 * into UserInfo, put the view into its logging-in state and call the subclass's BeginLogin.
 * LoginSuccess and LoginFailed are the callbacks subclasses hand on.
 */
using UnityEngine;

public abstract class LoginBinderBase : BinderBase {

	public LoginView LoginView;
	public GameObject EmailErrorLabel;
	public GameObject PasswordErrorLabel;

	public override void Initialize() {
		base.Initialize();
		HideValidationErrors();
	}

	protected virtual void HideValidationErrors() {
		EmailErrorLabel.SetActive(false);
		PasswordErrorLabel.SetActive(false);
	}

	public void ValidateAndBeginLogin() {
		bool emailValid = LoginValidationUtility.ValidateEmail(GetEmail());
		bool passwordValid = LoginValidationUtility.ValidatePassword(GetPassword());
		// Validate runs even when email or password already failed, so a subclass updates its own
		// error labels on every attempt.
		bool customValid = Validate();

		EmailErrorLabel.SetActive(!emailValid);
		PasswordErrorLabel.SetActive(!passwordValid);

		if (emailValid && passwordValid && customValid) {
			UserInfo.Email = GetEmail();
			UserInfo.Password = GetPassword();
			LoginView.BeginLogin();
			BeginLogin();
		}
	}

	protected abstract string GetEmail();

	protected abstract string GetPassword();

	protected abstract void BeginLogin();

	protected virtual void LoginSuccess() {
		UserInfo.HasLoggedIn = true;
		LoginView.LoginProceed();
	}

	protected void LoginFailed(string errorDetails) {
		LoginView.LoginFailed(errorDetails);
	}

	protected abstract bool Validate();
}
