/*
 * Binds one always-visible textbox to a mediator in both directions. Gaining focus starts editing,
 * which turns off global key commands. Submit, cancel or lost focus end editing and unfocus the
 * box. Submitted text goes to the mediator, and mediator changes are written back into the box.
 */
using UnityEngine;

public class TextInputControl : MonoBehaviour
{
	public dfTextbox TextInput;
	public bool ApplyChangesImmediately;
	
	private ITextInputMediator _mediator;
	
	public void Awake()
	{
		SetIsEditing(false);
		
		TextInput.TextSubmitted += TextInputSubmitted;
		TextInput.TextCancelled += TextInputCancelled;
		TextInput.GotFocus += TextInputGotFocus;
		// ApplyChangesImmediately is read only here in Awake, so setting it later has no effect.
		// When true, every keystroke reaches the mediator.
		if (ApplyChangesImmediately)
		{
			TextInput.TextChanged += TextChanged;
		}
	}
	
	private void TextChanged(dfControl control, string value)
	{
		UpdateMediatorText(value);
	}

	private void TextInputGotFocus(dfControl control, dfFocusEventArgs args)
	{
		BeginEdit();
	}
	
	public void Initialize(ITextInputMediator mediator)
	{
		DebugUtility.Assert(_mediator == null);

		_mediator = mediator;
		_mediator.TextChanged += UpdateInputText;
		TextInput.Text = _mediator.CurrentText;
	}
	
	public void BeginEdit()
	{
		SetIsEditing(true);
		TextInput.LostFocus += TextInputLostFocus;
		TextInput.MoveCursorToEnd();
	}
	
	public void EndEdit()
	{
		SetIsEditing(false);
		TextInput.LostFocus -= TextInputLostFocus;
		TextInput.Unfocus();
	}
	
	private void TextInputSubmitted(dfControl control, string text)
	{
		EndEdit();
		UpdateMediatorText(text);
	}

	private void UpdateMediatorText(string text)
	{
		// Text entered before Initialize is not kept.
		if (_mediator != null)
		{
			_mediator.CurrentText = text;
		}
	}

	/// <summary>
	/// Cancel leaves the typed text in the box. Unless changes apply immediately, the mediator
	/// keeps its earlier text.
	/// </summary>
	private void TextInputCancelled(dfControl control, string value)
	{
		EndEdit();
	}
	
	private void TextInputLostFocus(dfControl control, dfFocusEventArgs args)
	{
		EndEdit();
	}

	private void UpdateInputText(string text)
	{
		TextInput.Text = text;
	}

	private void SetIsEditing(bool isEditing)
	{
		KeyCommandController.Instance.KeyCommandsEnabled = !isEditing;
	}

    public void SetInputEnabled(bool inputEnabled)
    {
        TextInput.IsEnabled = inputEnabled;
    }
}
