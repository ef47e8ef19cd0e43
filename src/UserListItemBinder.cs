/// <summary>
/// Friend list row with a Remove button that deletes its user from the mediator's source
/// collection. It assumes a FriendsListMediator backed by an ObservableList&lt;UserModel&gt;;
/// clicks elsewhere on the row do nothing.
/// </summary>
public class UserListItemBinder : FriendListItemBinder {

	public	dfButton	RemoveButton;

	public override void Initialize(IScrollListItem item, IScrollListMediator mediator) {
		base.Initialize(item, mediator);
		RemoveButton.Click += RemoveClicked;
	}

	private void RemoveClicked(dfControl control, dfMouseEventArgs mouseevent) {
		FriendScrollListItem userItem = (FriendScrollListItem) Item;
		ObservableList<UserModel> userObsList = (ObservableList<UserModel>) ((FriendsListMediator) Mediator).SourceCollection;
		userObsList.Remove(userItem.Item);
	}

	protected override void ControlClicked(dfControl control, dfMouseEventArgs mouseevent) {
		return;
	}
}
