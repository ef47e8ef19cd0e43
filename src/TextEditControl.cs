/*
 * Shows text either as a label with an edit button or, while editing, as a textbox with an OK
 * button, and keeps the text in step with a mediator. InitializeText binds the mediator once and
 * then every change runs through UpdateText, which writes the textbox, the label and the mediator.
 * BeginEdit saves the current text and shows the input. Submitting applies the typed value,
 * cancelling restores the saved text, and losing focus just closes the input.
 */
using UnityEngine;

public class TextEditControl : MonoBehaviour
{
	public dfLabel TextLabel;
	public dfButton EditButton;
	public dfButton OkButton;
	public dfTextbox TextInput;

	private ITextInputMediator _mediator;

	/// <summary>
	/// Stores old text for reversion if control loses focus without a new value submitted
	/// </summary>
	private string _previousText;

	public void Awake()
	{
		SetIsEditing(false);

		TextInput.TextSubmitted += TextInputSubmitted;
		TextInput.TextCancelled += TextInputCancelled;
	}

	public void InitializeText(ITextInputMediator mediator)
	{
		// Only one mediator per control; a second InitializeText call fails this assert.
		DebugUtility.Assert(_mediator == null);

		_mediator = mediator;
		_mediator.TextChanged += UpdateText;
		Text = _mediator.CurrentText;
	}

	public void BeginEdit()
	{
		_previousText = Text;
		SetIsEditing(true);
		TextInput.Focus();
		TextInput.MoveCursorToEnd();
		// This handler is attached only while editing and removed in EndEdit. Losing focus ends
		// editing without applying the typed text.
		TextInput.LostFocus += TextInputLostFocus;
	}

	public void EndEdit()
	{
		SetIsEditing(false);
		TextInput.LostFocus -= TextInputLostFocus;
	}

	private void TextInputSubmitted(dfControl control, string value)
	{
		EndEdit();
		// Goes through UpdateText, so the label and the mediator take the submitted text.
		Text = value;
	}

	private void TextInputCancelled(dfControl control, string value)
	{
		// Restores the text saved in BeginEdit before the textbox is hidden.
		Text = _previousText;
		EndEdit();
	}

	private void TextInputLostFocus(dfControl control, dfFocusEventArgs args)
	{
		EndEdit();
	}

	public string Text
	{
		// Without a mediator, reads give an empty string and writes are ignored. A null value is
		// ignored as well.
		get { return _mediator != null ? _mediator.CurrentText : string.Empty; }
		set
		{
			if (_mediator != null && value != null)
			{
				UpdateText(value);
			}
		}
	}

	private void UpdateText(string text)
	{
		TextInput.Text = text;
		TextLabel.Text = text;
		_mediator.CurrentText = text;
	}

	private void SetIsEditing(bool isEditing)
	{
		OkButton.IsVisible = isEditing;
		TextInput.IsVisible = isEditing;
		EditButton.IsVisible = !isEditing;
		TextLabel.IsVisible = !isEditing;

		KeyCommandController.Instance.KeyCommandsEnabled = !isEditing;
	}
}
