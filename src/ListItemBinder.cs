using UnityEngine;

/// <summary>
/// Binds the logic of an item in an IListControl with the IListMediator and the gui representing (controlling?) the item.
/// </summary>
public class ListItemBinder : MonoBehaviour
{
	/// <summary>
	/// Component through which the control's behaviour is configured.
	/// </summary>
	public dfControl Control { get; private set; }

	/// <summary>
	/// Mediator mediating the IListControl (the control through which this item is accessed).
	/// </summary>
	protected IScrollListMediator Mediator { get; private set; }

	/// <summary>
	/// Item in IList (indexing through the IListControl).
	/// </summary>
	protected IScrollListItem Item{ get; private set; }

	/// <summary>
	/// DefaultColor is applied on Deselect and HighlightColor on Select.
	/// </summary>
	public Color32 DefaultColor;

	public Color32 HighlightColor;

	/// <summary>
	/// Sets the item and mediator of a list item.
	/// </summary>
	/// <param name="item">Item.</param>
	/// <param name="mediator">Mediator.</param>
	public virtual void Initialize(IScrollListItem item, IScrollListMediator mediator)
	{
		// Control is looked up here, so Select, Deselect and SetZOrder need Initialize first. Each
		// call adds another Click subscription.
		Item = item;
		Mediator = mediator;
		Control = GetComponent<dfControl>();
		Control.Click += ControlClicked;
	}

	/// <summary>
	/// Gets invoked when control is clicked. Selects corresponding item in mediator.
	/// </summary>
	protected virtual void ControlClicked(dfControl control, dfMouseEventArgs mouseevent)
	{
		// Tell the mediator that this item was selected.
		Mediator.ItemSelected(Item);
	}

	/// <summary>
	/// Update to show that this item has been selected.
	/// </summary>
	public void Select()
	{
		SetColor(HighlightColor);
	}

	/// <summary>
	/// Update to show that this item has been deselected.
	/// </summary>
	public void Deselect()
	{
		SetColor(DefaultColor);
	}

	/// <summary>
	/// Sets the color.
	/// </summary>
	protected virtual void SetColor(Color32 color)
	{
		// The base class only colours dfPanel controls. Other control types need an override.
		DebugUtility.Assert(Control is dfPanel, "Control must be panel");
		(Control as dfPanel).BackgroundColor = color;
	}

	public void SetZOrder(int zOrder)
	{
		Control.ZOrder = zOrder;
	}
}
