using System.Text.RegularExpressions;

public static class IconsUtility
{
	/// <summary>
	/// Sets the text of the button to the provided icon.
	/// To set an icon, get the 4 digit hex code and pass it along in the format "Exxx".
	/// For example, "E032".
	/// </summary>
	/// <param name="code">Icon hex code from font asset</param>
	public static void SetIcon(this dfButton button, string code)
	{
		// Codes that are not exactly four characters leave the text unchanged. A null code throws
		// here.
		if (code.Length != 4) {
			return;
		}

		string hexString = "\\u" + code;
		string unicode = System.Text.RegularExpressions.Regex.Unescape(hexString);
		button.Text = unicode;
	}
}
