/*
 * Connects an NGUI text input to a text mediator: mediator text changes are written into the
 * input, and edits are sent back through TextChanged. The float setup also adds a number keypad,
 * float validation and a label pivot.
 */
using System.Linq;
using UnityEngine;

public class TextInputComponent : RectangularComponent
{
    public TextInputComponent() {}
    
    public bool InputEnabled
    {
        get { return collider.enabled; }
        set { collider.enabled = value; }
    }

    public void OnSelect(bool selected)
    {
        // Key commands are turned off while the field is selected, so typing does not trigger
        // them.
        KeyCommandController.Instance.KeyCommandsEnabled = !selected;
    }
    
    public void InitializeFloat(ITextInputMediator mediator)
    {
        InitializeFloat(mediator, UIWidget.Pivot.Left);
    }
    
    public void InitializeFloat(ITextInputMediator mediator, UIWidget.Pivot pivot)
    {
        InitializeText(mediator);
        _textInput.keyboardType = UIInput.KeyboardType.NumberPad;
        _textInput.validation = UIInput.Validation.Float;
        var label = this.GetBehaviourInChildren<UILabel>();
        label.pivot = pivot;
    }

    public void InitializeText(ITextInputMediator mediator)
    {
        DebugUtility.Assert(_mediator == null);
        _mediator = mediator;
        
        _mediator.TextChanged += ChangeText;
        _textInput = GetComponentsInChildren<UIInput>(true).First();
        DebugUtility.Assert(_textInput != null);
        ChangeText(mediator.CurrentText);
    }

    private void ChangeText(string text)
    {
        _textInput.value = text;
    }

    public void TextChanged()
    {
        // If the mediator rejects the text, it raises TextChanged with the last valid value, which
        // ChangeText writes back here.
        _mediator.CurrentText = UIInput.current.value;
    }

    public void SetEnabled(bool isEnabled)
    {
        this.collider.enabled = isEnabled;
        // The label is grayed and refreshed right away to show the disabled state.
        _textInput.label.color = isEnabled ? Color.white : Color.gray;
        _textInput.label.Update();
    }

    private UIInput _textInput;
    private ITextInputMediator _mediator;
}
