using System.Linq;
using UnityEngine;

/// <summary>
/// Wraps one list row: its label follows the item's observable name and its button colour marks
/// highlight.
/// </summary>
public class LabeledItem
{
    private readonly UILabel _label;
    private readonly UIButton _button;
    private readonly Named _named;
    public readonly GameObject Item;

    public LabeledItem(GameObject item, Named named)
    {
        Item = item;
        _label = item.GetComponentsInChildren<UILabel>(true).First();
        _button = item.GetComponentsInChildren<UIButton>(true).First();
        _named = named;

        // Subscribes for the row's lifetime, until Destroy, and then sets the current name at once,
        // so the label is right before any change arrives.
        named.NameObservable.Changed += UpdateLabel;
        UpdateLabel(named.NameObservable.Value);
    }

    public void UpdateLabel(string name)
    {
        _label.text = name;
    }

    public void Detach()
    {
        Item.transform.parent = null;
    }

    public void Attach(Transform transform)
    {
        Item.transform.parent = transform;
    }

    public void Destroy()
    {
        _named.NameObservable.Changed -= UpdateLabel;
        Object.Destroy(Item.gameObject);
    }

    public void SetColor(Color highlightColor)
    {
        NGuiUtility.SetButtonColor(_button, highlightColor);
    }
}
