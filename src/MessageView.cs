/// <summary>
/// Asks the user a yes or no question through the confirmation dialog.
/// </summary>
public static class MessageView
{
    private const string Header = "Confirm";

    public static void ShowYesNo(string message, Notification yesHandler, Notification noHandler)
    {
        YesNoDialog.Instance.ShowYesNoDialog(Header, message, yesHandler, noHandler);
    }
}
