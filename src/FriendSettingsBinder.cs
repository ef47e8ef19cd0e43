/*
 * Runs the friends panel, which has a list of the user's friends, a list of users the loaded track
 * is shared with, a name field for adding friends and a share button. The model keeps a local list
 * of shared-to users in step with the loaded track's metadata. The list is filled from the
 * metadata ids on Loaded and cleared on Unloading, and each add or removal made by the panel is
 * written back to the metadata as a user id. The binder only connects controls to the model's
 * mediators and forwards button clicks.
 */
using System.Linq;
using UnityEngine;

public class FriendsListMediator : ScrollListMediator<UserModel>
{
    public FriendsListMediator() { }
    
    protected override IScrollListItem CreateScrollListItem(UserModel user)
    {
        return new FriendScrollListItem(user);
    }
}


public class FriendScrollListItem : ScrollListItem<UserModel>
{
    public FriendScrollListItem(UserModel user) : base(user) { }

    public override string GetSortKey()
    {
        return Item.DisplayName;
    }
}


public class FriendSettingsBinderModel
{
    public FriendSettingsBinderModel()
    {
        FriendsListMediator.SetSourceCollection(UsersController.Instance.Friends);
        FriendsListMediator.SetSelectionObservable(SelectedFriendObservable);
        
        SharedToListMediator.SetSourceCollection(_sharedToUsers);
        _sharedToUsers.ItemAdded += SharedToUserAdded;
        _sharedToUsers.ItemRemoved += SharedToUserRemoved;
        SharedToListMediator.SetSelectionObservable(_selectedSharedToObservable);
        
        FriendsListMediator.SetSelectionObservable(_selectedFriendObservable);
        DisplayNameInputMediator.SetObservable(DisplayNameInputObservable);
        
        TrackPlayer.Loaded += TrackLoaded;
        TrackPlayer.Unloading += TrackUnloading;
    }

    protected static TrackPlayer TrackPlayer
    {
        get { return TrackPlayer.Instance; }
    }

    protected static TrackModel Track
    {
        get { return TrackPlayer.Instance.Track; }
    }

    private void SharedToUserAdded(UserModel user)
    {
        // The Contains check keeps each id once, so users that came from the metadata's own ids on
        // load are not added a second time.
        if (Track != null && !Track.Metadata.SharedTo.Contains(user.Id))
        {
            Track.Metadata.SharedTo.Add(user.Id);
        }
    }
    
    private void SharedToUserRemoved(UserModel user)
    {
        if (Track != null)
        {
            Track.Metadata.SharedTo.Remove(user.Id);
        }
    }
    
    private void TrackLoaded(TrackModel track)
    {
        // Each stored id is looked up in the controller's user table, and the lookup expects every
        // id to be present there.
        var users = track.Metadata.SharedTo.Select(id => UsersController.Instance.Users[id]);
        
        _sharedToUsers.AddRange(users);
    }

    private void TrackUnloading(TrackModel track)
    {
        // The removal handler is detached while the list is cleared, so emptying the panel's list
        // does not also strip the user ids from the track being unloaded.
        _sharedToUsers.ItemRemoved -= SharedToUserRemoved;
        _sharedToUsers.Clear();
        _sharedToUsers.ItemRemoved += SharedToUserRemoved;
    }
    
    public void ShareTo()
    {
        var newShareUser = _selectedFriendObservable.Value;
        // Nothing happens without a selected friend or when that friend is already in the shared
        // list.
        if (newShareUser == null || _sharedToUsers.Contains(newShareUser))
        {
            return;
        }
        _sharedToUsers.Add(newShareUser);
    }

    public readonly StringObservableInputMediator DisplayNameInputMediator = new StringObservableInputMediator();

    public readonly Observable<string> DisplayNameInputObservable = new ObservableReference<string>();
    
    public readonly Observable<UserModel> SelectedFriendObservable = new ObservableReference<UserModel>();

    private readonly Observable<UserModel> _selectedSharedToObservable = new ObservableReference<UserModel>();
    private readonly Observable<UserModel> _selectedFriendObservable = new ObservableReference<UserModel>();
    
    private readonly OrderableList<UserModel> _sharedToUsers = new OrderableList<UserModel>();
    
    public readonly FriendsListMediator FriendsListMediator = new FriendsListMediator();
    public readonly FriendsListMediator SharedToListMediator = new FriendsListMediator();

    public void AddFriend(Notification failedHandler)
    {
        var friendName = DisplayNameInputObservable.Value;
        // An empty name, or one equal to an existing friend's display name, is ignored without
        // calling the failure handler.
        if (string.IsNullOrEmpty(friendName) || UsersController.Friends.Any(friend => friend.DisplayName == friendName))
        {
            return;
        }
        UsersController.SaveNewFriend(DisplayNameInputObservable.Value, failedHandler);
    }
    
    private static UsersController UsersController
    {
        get { return UsersController.Instance; }
    }
}

public class FriendSettingsBinder : EditorBinder
{
    public FriendSettingsBinder() { }

    public ListControl FriendsList;
    public ListControl SharedToList;
    public dfButton AddFriendButton;
    public TextInputControl DisplayNameInput;
    
    public dfButton ShareButton;
    
    /// <summary>
    /// The model is created in Initialize, so its list wiring and player event subscriptions start
    /// only when the binder is initialized.
    /// </summary>
    private FriendSettingsBinderModel _viewModel;

    public override void Initialize()
    {
        _viewModel = new FriendSettingsBinderModel();

        FriendsList.SetMediator(_viewModel.FriendsListMediator);
        SharedToList.SetMediator(_viewModel.SharedToListMediator);
        
        DisplayNameInput.Initialize(_viewModel.DisplayNameInputMediator);
        
        AddFriendButton.Click += AddFriendClicked;
        
        ShareButton.Click += ShareClicked;
    }
    
    private void ShareClicked(dfControl control, dfMouseEventArgs mouseevent)
    {
        _viewModel.ShareTo();
    }
    
    private void AddFriendClicked(dfControl control, dfMouseEventArgs mouseevent)
    {
        _viewModel.AddFriend(AddFriendFailed);
    }
    
    private void AddFriendFailed()
    {
        // The message repeats the name still in the input field.
        OkDialog.Instance.ShowOkDialog("User Not Found",
                                                                              "Failed to find user " +
                                                                              _viewModel.DisplayNameInputObservable.Value +
                                                                              ".");
    }
}
