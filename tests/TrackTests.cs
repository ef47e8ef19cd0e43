/*
 * Drives the whole program through its dfGUI controls, as a user would, and checks the track
 * lists, saving and reloading, public copies, archived versions, deletion, sharing with friends,
 * view navigation and error dialogs. Each test starts a fresh scene with TestScene.Start, signs up
 * or logs in, and uses TestScene.Restart followed by LogIn to see what a later session gets back
 * from the server state kept in the same folder. Click runs three frames after every press so what
 * it starts has run before the next assertion. Most tests end by checking that nothing reached the
 * error writer.
 */
using System.Linq;
using GameSparks;
using Xunit;

/// <summary>
/// The track lists, the editor's whole-track jobs and the friends panel, against the backend stand-in.
/// </summary>
public class TrackTests
{
	private static RemoteTracksRepository Repository
	{
		get { return RemoteTracksRepository.Instance; }
	}

	/// <summary>
	/// Becomes null once the open track is deleted, as the delete tests assert.
	/// </summary>
	private static TrackModel Track
	{
		get { return TrackPlayer.Instance.Track; }
	}

	[Fact]
	public void SavedTrackComesBackFromTheServerWithItsNameBrushesAndValues()
	{
		TestScene.Start();
		TestScene.SignUp("ann@mail.example", "Annie");
		var track = NewTrack("Waves");
		var properties = UiScene.Find<TrackPropertiesBinder>();
		// Unloaded unsaved, the track leaves the list; its row is destroyed and a new one shows it.
		var oldRow = Rows<MyTracksListBinder>().Single();
		Click(properties.UpdateSoundtrackButton);
		Save();
		// The version id from the first save; the second save below must keep it rather than start
		// a new version.
		var id = track.Metadata.GetTrackVersionId();
		Type(properties.NameInput, "Calm Waves");
		Type(properties.CommentsInput, "slow");
		// Sets the first brush's size to 1.5 at time 2, so the reload can show that variable
		// values go to the server and come back.
		Size(track).SetValueAt(2f, 1.5f);
		Click(properties.SaveButton);
		Assert.Equal(id, track.Metadata.GetTrackVersionId());
		Assert.Equal("Waves", oldRow.NameLabel.Text);

		// Restart keeps the folder, so this login reads back what the first session saved.
		TestScene.Restart();
		TestScene.LogIn("ann@mail.example");
		Assert.True(UiScene.Find<TracksToolbarBinder>().DisplayNameLabel.IsVisible);
		Assert.Equal("Annie", UiScene.Find<TracksToolbarBinder>().DisplayNameLabel.Text);
		var row = Rows<MyTracksListBinder>().Single();
		// Name, comments, version 1 because the track was saved twice without archiving, and the
		// creator's display name.
		Assert.Equal(new[] { "Calm Waves", "slow", "1", "Annie" },
			new[] { row.NameLabel.Text, row.CommentsLabel.Text, row.VersionLabel.Text, row.CreatorLabel.Text });
		Click(row.EditButton);
		Assert.Equal("Loading Calm Waves", UiScene.Find<TrackLoadingDialog>().MessageLabel.Text);
		Assert.Equal("Calm Waves", Track.Metadata.Name.Value);
		Assert.Equal(track.Brushes.Select(brush => brush.Name), Track.Brushes.Select(brush => brush.Name));
		Assert.Equal(1.5f, Size(Track).GetValueAt(2f));
		// The row of the track that is open hides its edit button but still offers delete.
		Assert.False(row.EditButton.IsVisible);
		Assert.True(row.DeleteButton.IsVisible);
		Assert.Equal(track.Metadata.DateModified.Value, Track.Metadata.DateModified.Value);
		// The reloaded modified date equals the saved one and comes back with Local kind.
		Assert.Equal(System.DateTimeKind.Local, Track.Metadata.DateModified.Value.Kind);
		Assert.Equal("", TestScene.Errors.ToString());
	}

	[Fact]
	public void ListsShowTheNewestTrackFirstAndTabsSwitchPages()
	{
		TestScene.Start();
		TestScene.SignUp("ann@mail.example", "Annie");
		// Metadata goes straight into the repository collections, out of date order and without
		// the server, so the list has to do the sorting.
		foreach (var year in new[] { 2019, 2026, 2025 })
		{
			var metadata = new TrackMetadata(UserInfo.UserId, "Track " + year);
			metadata.DateModified.Value = new System.DateTime(year, 6, 1);
			Repository.TrackMetadata.Add(metadata);
			Repository.MyTracks.Add(metadata);
		}
		// Newest modified date first, whatever order the entries were added in.
		Assert.Equal(new[] { "Track 2026", "Track 2025", "Track 2019" }, Rows<MyTracksListBinder>().Select(row => row.NameLabel.Text));

		var tabs = UiScene.Find<VerticalTabsBinder>();
		// The third tab button shows only the third page.
		Click(tabs.SelectButtons[2]);
		Assert.Equal(new[] { false, false, true }, tabs.TabPages.Select(page => page.IsVisible));
	}

	[Fact]
	public void PublicTrackOpensAsMyOwnUnsavedCopy()
	{
		TestScene.Start();
		TestScene.SignUp("ann@mail.example", "Annie");
		var track = NewTrack("Solo");
		// Sharing with Everyone is what puts the track in other users' public lists.
		ShareWith("Everyone");
		Save();
		var sourceId = track.Metadata.GetTrackVersionId();
		TestScene.Restart();
		TestScene.LogIn("ann@mail.example");
		// Its creator sees it only under My Tracks; the public list leaves out the user's own
		// tracks.
		Assert.Single(Rows<MyTracksListBinder>());
		Assert.Empty(Rows<PublicTracksListBinder>());
		TestScene.Restart();
		TestScene.SignUp("bob@mail.example", "Bobby");
		TestScene.Frames(3);

		var row = Rows<PublicTracksListBinder>().Single();
		Assert.Equal("Annie", row.CreatorLabel.Text);
		// Another user's public track offers no delete.
		Assert.False(row.DeleteButton.IsVisible);
		Click(row.EditButton);
		var copy = Track.Metadata;
		// Opening it makes a copy that is derived from the source version, has an empty version id
		// until saved, and belongs to the current user.
		Assert.Equal(new[] { sourceId, "", UserInfo.UserId }, new[] { copy.DerivedFromId, copy.GetTrackVersionId(), copy.CreatorId });
		// The copy starts shared with nobody, although the source was shared with everyone.
		Assert.Empty(copy.SharedTo);
		Assert.Contains(copy, Repository.MyTracks);
		// The unsaved copy already has its row in My Tracks.
		Assert.Equal("Solo", Rows<MyTracksListBinder>().Single().NameLabel.Text);
		Assert.Equal("", TestScene.Errors.ToString());
	}

	[Fact]
	public void DeleteFromTheListRemovesTheTrackOnTheServer()
	{
		TestScene.Start();
		TestScene.SignUp("ann@mail.example", "Annie");
		NewTrack("Gone");
		Save();
		var row = Rows<MyTracksListBinder>().Single();
		Click(row.DeleteButton);
		Assert.Equal("Delete track Gone?", UiScene.Find<YesNoDialog>().MessageLabel.Text);
		Yes();
		// Deleting the open track closes it.
		Assert.Null(Track);
		Assert.Empty(Rows<MyTracksListBinder>());
		TestScene.Restart();
		TestScene.LogIn("ann@mail.example");
		// After a fresh login the server returns no metadata, so the delete reached the server and
		// not only the local list.
		Assert.Empty(Repository.TrackMetadata);
	}

	[Fact]
	public void CreateThenMoveBetweenTheViewsAndQuit()
	{
		TestScene.Start();
		TestScene.SignUp("ann@mail.example", "Annie");
		var navigation = UiScene.Find<ViewNavigationBinder>();
		// The editor button stays disabled while no track is open.
		Assert.False(navigation.EditorButton.IsEnabled);
		// A length typed before creating sets the new track's length in beats; the tempo keeps its
		// default of 60.
		Type(UiScene.Find<CreateNewTrackBinder>().LengthInput, "64");
		NewTrack("Short");
		Assert.Equal(64f, Track.Metadata.LengthBeats.Value);
		Assert.Equal(60f, Track.Metadata.BeatsPerMinute);
		Assert.True(UiScene.Find<EditorView>().IsVisible);
		Click(UiScene.Find<EditorToolbarBinder>().OpenButton);
		Assert.True(UiScene.Find<TracksView>().IsVisible);
		Click(navigation.EditorButton);
		Assert.True(UiScene.Find<EditorView>().IsVisible);
		Click(navigation.TracksButton);
		Assert.False(UiScene.Find<EditorView>().IsVisible);

		Click(UiScene.Find<TracksToolbarBinder>().ExitButton);
		Yes();
		// Confirming exit asks the engine host to quit, which it records in QuitRequested.
		Assert.True(UnityEngine.EngineHost.QuitRequested);
		Assert.Equal("", TestScene.Errors.ToString());
	}

	[Fact]
	public void ArchiveKeepsTheOldVersionAsARowAndDeleteVersionRemovesTheNewOne()
	{
		TestScene.Start();
		TestScene.SignUp("ann@mail.example", "Annie");
		var track = NewTrack("Song");
		Type(UiScene.Find<TrackPropertiesBinder>().CommentsInput, "first");
		ShareWith("Everyone");
		Save();
		var firstId = track.Metadata.GetTrackVersionId();
		// Archive keeps the saved version and goes on editing a new version derived from it, with
		// its sharing cleared.
		Click(UiScene.Find<TrackPropertiesBinder>().ArchiveButton);
		Assert.Equal(firstId, track.Metadata.DerivedFromId);
		Assert.NotEqual(firstId, track.Metadata.GetTrackVersionId());
		Assert.Empty(track.Metadata.SharedTo);
		// Both versions show as rows with the same comment; sorted because row order is not what
		// is checked.
		Assert.Equal(new[] { "1 first", "2 first" }, Rows<MyTracksListBinder>().Select(row => row.VersionLabel.Text + " " + row.CommentsLabel.Text).OrderBy(text => text));

		Click(UiScene.Find<TrackPropertiesBinder>().DeleteButton);
		// Deleting from the properties panel removes only the current version, and the question
		// names its number.
		Assert.Equal("Delete version 2 of track Song?", UiScene.Find<YesNoDialog>().MessageLabel.Text);
		Yes();
		Assert.Null(Track);
		Assert.Equal("1", Rows<MyTracksListBinder>().Single().VersionLabel.Text);
		// Only the first version is left in the repository's own list.
		Assert.Equal(firstId, Repository.MyTracks.Single().GetTrackVersionId());
		Assert.Equal("", TestScene.Errors.ToString());
	}

	[Fact]
	public void TrackSharedWithAFriendIsInTheirInbox()
	{
		TestScene.Start();
		TestScene.SignUp("ann@mail.example", "Annie");
		TestScene.Restart();
		TestScene.SignUp("bob@mail.example", "Bobby");
		TestScene.Frames(3);
		var track = NewTrack("Duet");
		var friends = UiScene.Find<FriendSettingsBinder>();
		Type(friends.DisplayNameInput, "Annie");
		// The friend is looked up on the server by display name; Everyone is in the friends list
		// from the start.
		Click(friends.AddFriendButton);
		Assert.Equal(new[] { "Annie", "Everyone" }, Names(friends.FriendsList).OrderBy(name => name));
		ShareWith("Annie");
		ShareWith("Everyone");
		Assert.Equal(new[] { "Annie", "Everyone" }, Names(friends.SharedToList).OrderBy(name => name));
		// Removing Everyone from the shared-to list leaves a single entry in the metadata's
		// SharedTo.
		Click(friends.SharedToList.Panel.GetComponentsInChildren<UserListItemBinder>().First(row => row.NameLabel.Text == "Everyone").RemoveButton);
		Assert.Equal(new[] { "Annie" }, Names(friends.SharedToList));
		Assert.Equal(1, track.Metadata.SharedTo.Count);
		Save();

		TestScene.Restart();
		TestScene.LogIn("ann@mail.example");
		// The other user finds the shared track in the inbox, with the sender as creator, and not
		// in the public list since Everyone was removed.
		var row = Rows<InboxTracksListBinder>().Single();
		Assert.Equal(new[] { "Duet", "Bobby" }, new[] { row.NameLabel.Text, row.CreatorLabel.Text });
		Assert.Empty(Rows<PublicTracksListBinder>());
		Assert.Equal("", TestScene.Errors.ToString());
	}

	[Fact]
	public void ErrorPathsShowTheirDialogs()
	{
		TestScene.Start();
		TestScene.SignUp("ann@mail.example", "Annie");
		var friends = UiScene.Find<FriendSettingsBinder>();
		var dialog = UiScene.Find<OkDialog>();
		var track = NewTrack("Lost");
		Type(friends.DisplayNameInput, "Nobody");
		Click(friends.AddFriendButton);
		// An unknown display name opens the Ok dialog with this header and message.
		Assert.Equal(new[] { "User Not Found", "Failed to find user Nobody." }, new[] { dialog.HeaderLabel.Text, dialog.MessageLabel.Text });
		Click(dialog.OkButton);

		Save();
		// Deletes the saved version on the server without going through the program, with no
		// callback, so the next save of that version id fails.
		GameSparksApi.logEventRequest("DeleteTrack").addParameter("TrackId", track.Metadata.GetTrackVersionId()).sendAsync(null);
		Save();
		Assert.True(dialog.OverlayPanel.IsVisible);
		Assert.Equal("Saving Failed", dialog.HeaderLabel.Text);

		NewTrack("Never Saved");
		// A track that was never saved has no delete button and nothing to revert to.
		Assert.False(UiScene.Find<TrackPropertiesBinder>().DeleteButton.IsVisible);
		Assert.False(UiScene.Find<EditorToolbarBinder>().RevertButton.IsEnabled);

		Click(UiScene.Find<ViewNavigationBinder>().TracksButton);
		// Choosing another track while an unsaved one is open loads nothing: the open track stays,
		// no loading dialog shows and the tracks view stays in front.
		Click(Rows<MyTracksListBinder>().Single(row => row.NameLabel.Text == "Lost").EditButton);
		Assert.Equal("Never Saved", Track.Metadata.Name.Value);
		Assert.False(UiScene.Find<TrackLoadingDialog>().OverlayPanel.IsVisible);
		Assert.True(UiScene.Find<TracksView>().IsVisible);
		Assert.Equal("", TestScene.Errors.ToString());
	}

	private static UserInfo UserInfo
	{
		get { return LoginController.Instance.UserInfo; }
	}

	/// <summary>
	/// The casts expect the first brush's size composite to be a FloatComposite whose first
	/// variable is a FloatVariable; anything else throws InvalidCastException.
	/// </summary>
	private static FloatVariable Size(TrackModel track)
	{
		return (FloatVariable)((FloatComposite)track.Brushes.First().Size.Composite).GetFirstVariable();
	}

	/// <summary>
	/// Inactive rows are included and the array is sorted by ZOrder, so tests read rows in the
	/// list's own order.
	/// </summary>
	private static TrackItemBinder[] Rows<T>() where T : TrackIdsListBinder
	{
		return UiScene.Find<T>().TracksList.Panel.GetComponentsInChildren<TrackItemBinder>(true)
			.OrderBy(row => row.Control.ZOrder).ToArray();
	}

	/// <summary>
	/// Unlike Rows, this keeps the children's hierarchy order; callers sort where order does not
	/// matter.
	/// </summary>
	private static string[] Names(ListControl list)
	{
		return list.Panel.GetComponentsInChildren<FriendListItemBinder>(true).Select(row => row.NameLabel.Text).ToArray();
	}

	private static void ShareWith(string displayName)
	{
		var friends = UiScene.Find<FriendSettingsBinder>();
		// Selecting the friend's row and then pressing Share adds that friend to the open track's
		// shared-to list; First throws if no row has the name.
		Click(friends.FriendsList.Panel.GetComponentsInChildren<FriendListItemBinder>().First(row => row.NameLabel.Text == displayName).Control);
		Click(friends.ShareButton);
	}

	private static TrackModel NewTrack(string name)
	{
		Click(UiScene.Find<ViewNavigationBinder>().TracksButton);
		Type(UiScene.Find<CreateNewTrackBinder>().NameInput, name);
		UiScene.Find<CreateNewTrackBinder>().CreateButtonClicked();
		// Two frames let the editor take up the new track before Track is read.
		TestScene.Frames(2);
		return Track;
	}

	private static void Save()
	{
		Click(UiScene.Find<EditorToolbarBinder>().SaveButton);
	}

	private static void Type(TextInputControl input, string text)
	{
		// Unlike Click, typing runs no frames.
		input.TextInput.TypeText(text);
		input.TextInput.Submit();
	}

	private static void Click(dfControl control)
	{
		control.PerformClick();
		TestScene.Frames(3);
	}

	private static void Yes()
	{
		Click(UiScene.Find<YesNoDialog>().YesButton);
	}
}
