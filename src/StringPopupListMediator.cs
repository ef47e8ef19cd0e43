/*
 * Lets a dropdown pick the string held by a connector's composite. Connector value changes become
 * selection notifications, and a chosen name is written as a constant into the composite's
 * variable at the start of the playback interval.
 */
using System.Collections.Generic;

public class StringPopupListMediator<VariableType> : IDropdownListMediator
    where VariableType : StringVariableBase<VariableType>, new()
{
    public StringPopupListMediator() { }
    
    public event Notification<string> SelectionChanged;
    
    public event Notification ItemsChanged;

    public void SetTargetConnector(StringConnector connector)
    {
        if (_connector != null)
        {
            ResetTextureConnector();
        }
        _connector = connector;
        _connector.ValueChanged += ValueChanged;
        // Items are announced before the current value, so a list rebuilt on ItemsChanged already
        // holds the value when the selection is applied.
        DelegateUtility.SafeInvoke(ItemsChanged);
        var composite = (ITypedComposite<string>) _connector.Composite;
        ValueChanged(composite.Value);
    }

    public void ResetTextureConnector()
    {
        _connector.ValueChanged -= ValueChanged;
        _connector = null;
    }

    private void ValueChanged(string textureName)
    {
        DebugUtility.Assert(_connector != null);
        DelegateUtility.SafeInvoke(SelectionChanged, textureName);
    }

    public void SetCurrentSelection(string name)
    {
        // The selection is written to the variable found at the playback interval's begin time.
        var time = ProgressProvider.Instance.PlaybackInterval.GetBegin();
        ((VariableType) _connector.Composite.GetVariableAt(time)).SetConstant(name);
    }

    public IEnumerable<string> GetItemNames()
    {
        DebugUtility.Assert(_connector != null);
        return _connector.GetItems();
    }

    public bool AllowEmptySelection()
    {
        return false;
    }
    
    private StringConnector _connector;
}
