/// <summary>
/// Holds the user's sign-in details and preferences as plain properties. The validity checks apply
/// LoginValidationUtility's rules to the stored email, password and display name, so null or empty
/// values fail.
/// </summary>
public class UserInfo {

	public string Email { get; set; }
	public bool IsEmailValid() {
		return LoginValidationUtility.ValidateEmail(Email);
	}

	public string Password { get; set; }
	public bool IsPasswordValid() {
		return LoginValidationUtility.ValidatePassword(Password);
	}

	public string DisplayName { get; set; }
	public bool IsDisplayNameValid() { 
		return LoginValidationUtility.ValidateDisplayNameLength(DisplayName);
	}

	public string UserId { get; set; }

	public bool RememberMe { get; set; }
	public bool AutoLogin { get; set; }

	public bool HasLoggedIn { get; set; }
}
