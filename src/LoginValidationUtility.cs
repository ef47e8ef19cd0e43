/*
 * Holds the format checks for login data, in which null or empty input always fails. Length bounds
 * are inclusive, so a 6-character password passes and a 21-character one fails.
 */
using System.Text.RegularExpressions;

public static class LoginValidationUtility {

	public static bool ValidateEmail(string email) {
		if (string.IsNullOrEmpty(email)) {
			return false;
		}
		// The match ignores case, and the part after the last dot must be 2 to 63 letters.
		var regex = new Regex(@"^[A-Z0-9._%+-]+@[A-Z0-9.-]+\.[A-Z]{2,63}$", RegexOptions.IgnoreCase);
		return regex.IsMatch(email);
	}
	
	public static bool ValidatePassword(string password) {
		return ValidateStringLength(password, 6, 20);
	}

	private static bool ValidateStringLength(string value, int min, int max) {
		return !string.IsNullOrEmpty(value) && min <= value.Length && value.Length <= max;
	}

	public static bool ValidateDisplayNameLength(string displayName) {
		return ValidateStringLength(displayName, 5, 20);
	}
}
