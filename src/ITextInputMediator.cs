/// <summary>
/// Holds the current text of an input and raises TextChanged when it changes.
/// </summary>
public interface ITextInputMediator {
	event Notification<string> TextChanged;

	string CurrentText { get; set; }
}
