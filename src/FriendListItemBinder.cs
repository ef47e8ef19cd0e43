/// <summary>
/// After the base binding, shows the friend's DisplayName in NameLabel. The item must be a
/// FriendScrollListItem.
/// </summary>
public class FriendListItemBinder : ListItemBinder
{
    public FriendListItemBinder() { }

    public override void Initialize(IScrollListItem item, IScrollListMediator mediator)
    {
        base.Initialize(item, mediator);
        
        var friendItem = (FriendScrollListItem) item;
        NameLabel.Text = friendItem.Item.DisplayName;
    }

    public dfLabel NameLabel;
}
