/*
 * Checks the keyboard shortcuts, the text-entry focus that switches them off, and the yes/no, OK
 * and loading dialogs, along with the save, load and revert paths they drive. Keys are faked
 * through Input.SetKey: Press holds keys for one frame, and CtrlPress wraps that in the left
 * Control key and then steps three frames. Tests open a new track, optionally with tester types
 * such as FrameRecorder, and read results from the track player, the recording state, the edit
 * target and the dialog panels.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class CommandTests
{
	/// <summary>
	/// Read again on every access, because loading and reverting replace the player's track.
	/// </summary>
	private static TrackModel Track
	{
		get { return TrackPlayer.Instance.Track; }
	}

	private static InputEditTarget EditTarget
	{
		get { return EditTargetManager.Instance.EditTarget.Value; }
	}

	/// <summary>
	/// Holds the keys down for one frame.
	/// </summary>
	private static void Press(params KeyCode[] keys)
	{
		// Keys are released after the frame, so each Press is exactly one frame with the keys
		// held.
		foreach (var key in keys) { Input.SetKey(key, true); }
		TestScene.Frames(1);
		foreach (var key in keys) { Input.SetKey(key, false); }
	}

	/// <summary>
	/// A new user with a new track open in the editor.
	/// </summary>
	private static void OpenNewTrack(params System.Type[] testers)
	{
		TestScene.Start(testers);
		TestScene.SignUpWithNewTrack("keys@mail.example", "Keyboard");
	}

	/// <summary>
	/// Picks the selected brush's Size with a button of the brush panel, as the user does.
	/// </summary>
	private static void SelectSize()
	{
		var button = new GameObject("Size");
		// Parented under the brush properties binder, like that panel's own buttons.
		button.transform.parent = UiScene.Find<BrushPropertiesBinder>().transform;
		button.AddComponent<dfButton>();
		button.AddComponent<SelectBrushConnectorButton>().ConnectorName = "Size";
		button.GetComponent<dfButton>().PerformClick();
	}

	/// <summary>
	/// E starts sampled editing, the Size slider is dragged twice while the track plays, E ends it.
	/// </summary>
	private static void RecordSize()
	{
		var slider = UiScene.Find<FloatEditorBinder>().Slider.Slider;
		// E surrounds two slider moves, to 0.2 and then 0.8, with frames between them;
		// KeysRunTheEditorCommands expects three keys from this.
		Press(KeyCode.E);
		TestScene.Frames(2);
		slider.Value = 0.2f;
		TestScene.Frames(3);
		slider.Value = 0.8f;
		TestScene.Frames(3);
		Press(KeyCode.E);
	}

	private static void CtrlPress(KeyCode key)
	{
		// Control stays held across the whole Press frame.
		Input.SetKey(KeyCode.LeftControl, true);
		Press(key);
		Input.SetKey(KeyCode.LeftControl, false);
		// Three frames follow before the caller asserts on a save or a load.
		TestScene.Frames(3);
	}

	[Fact]
	public void KeysRunTheEditorCommands()
	{
		OpenNewTrack(typeof(FrameRecorder));
		var recording = RecordingStateManager.Instance;
		// Space toggles between paused and playing.
		Press(KeyCode.Space);
		Assert.Equal(PlaybackState.Paused, TrackPlayer.Instance.State.Value);
		Press(KeyCode.Space);
		Assert.Equal(PlaybackState.Playing, TrackPlayer.Instance.State.Value);
		// A switches animating and sampled editing on together, and a second A switches both off.
		Press(KeyCode.A);
		Assert.True(recording.IsAnimating.Value && recording.IsEditingSampled.Value);
		Press(KeyCode.A);
		Assert.False(recording.IsAnimating.Value || recording.IsEditingSampled.Value);

		SelectSize();
		RecordSize();
		Assert.False(recording.IsEditingSampled.Value);
		// The recorded Size leaves three key indices on the first active variable.
		var keys = ((ISampledVariable)EditTarget.GetActiveVariables().First()).GetKeyIndices().ToArray();
		Assert.Equal(3, keys.Length);
		Press(KeyCode.Space);

		// Ctrl+F5 saves, which gives the track a version id.
		CtrlPress(KeyCode.F5);
		var saved = Track;
		Assert.NotEqual("", saved.Metadata.GetTrackVersionId());
		// Ctrl+F9 loads the saved track back as a new object carrying the same version id.
		CtrlPress(KeyCode.F9);
		Assert.NotSame(saved, Track);
		Assert.Equal(saved.Metadata.GetTrackVersionId(), Track.Metadata.GetTrackVersionId());

		// The current directory is moved to TestScene.Folder for the capture and restored before
		// the asserts.
		var folder = Directory.GetCurrentDirectory();
		Directory.SetCurrentDirectory(TestScene.Folder);
		Press(KeyCode.F1);
		var capturing = FrameRecorder.IsCapturing;
		Press(KeyCode.F1);
		Directory.SetCurrentDirectory(folder);
		Assert.True(capturing);
		Assert.False(FrameRecorder.IsCapturing);
		// One F1 press to start and one to stop must leave exactly one 0000.png somewhere below
		// the folder.
		Assert.Single(Directory.GetFiles(TestScene.Folder, "0000.png", SearchOption.AllDirectories));
		Assert.Equal("", TestScene.Errors.ToString());
	}

	[Fact]
	public void TypingInATextFieldSwitchesTheShortcutsOff()
	{
		OpenNewTrack();
		var textbox = UiScene.Find<BrushPropertiesBinder>().BrushNameInput.TextInput;
		textbox.TypeText("Brush A");
		// While the textbox has focus, Space and A change nothing.
		Assert.False(KeyCommandController.Instance.KeyCommandsEnabled);
		Press(KeyCode.Space);
		Press(KeyCode.A);
		Assert.Equal(PlaybackState.Playing, TrackPlayer.Instance.State.Value);
		Assert.False(RecordingStateManager.Instance.IsAnimating.Value);
		textbox.Submit();
		Assert.True(KeyCommandController.Instance.KeyCommandsEnabled);
		Press(KeyCode.Space);
		Assert.Equal(PlaybackState.Paused, TrackPlayer.Instance.State.Value);

		// Cancel brings the shortcuts back just as Submit does.
		textbox.TypeText("A");
		textbox.Cancel();
		Assert.True(KeyCommandController.Instance.KeyCommandsEnabled);
		// An NGUI field reports its selection through OnSelect.
		var field = new GameObject("Field");
		field.AddComponent<BoxCollider>();
		field.AddComponent<UISprite>();
		field.AddComponent<UILabel>();
		field.AddComponent<TextInputComponent>().OnSelect(true);
		Assert.False(KeyCommandController.Instance.KeyCommandsEnabled);
		field.GetComponent<TextInputComponent>().OnSelect(false);
		Assert.True(KeyCommandController.Instance.KeyCommandsEnabled);

		// A text edit control, a label with an edit button: the submitted text reaches its mediator
		// and label, and the shortcuts come back.
		var edit = new GameObject("Text Edit");
		edit.SetActive(false);
		var control = edit.AddComponent<TextEditControl>();
		control.TextLabel = new GameObject("Label").AddComponent<dfLabel>();
		control.EditButton = new GameObject("Edit").AddComponent<dfButton>();
		control.OkButton = new GameObject("Ok").AddComponent<dfButton>();
		control.TextInput = new GameObject("Input").AddComponent<dfTextbox>();
		edit.SetActive(true);
		// The mediator holds "Untitled" before the edit.
		var mediator = new StringObservableInputMediator();
		mediator.SetObservable(new ObservableReference<string>(false, "Untitled"));
		control.InitializeText(mediator);
		control.BeginEdit();
		Assert.False(KeyCommandController.Instance.KeyCommandsEnabled);
		control.TextInput.TypeText("Comet");
		// After Submit both the mediator and the label carry Comet, and the shortcuts are on
		// again.
		control.TextInput.Submit();
		Assert.Equal("Comet", mediator.CurrentText);
		Assert.Equal("Comet", control.TextLabel.Text);
		Assert.True(KeyCommandController.Instance.KeyCommandsEnabled);
		Assert.Equal("", TestScene.Errors.ToString());
	}

	[Fact]
	public void YesNoDialogRunsTheChosenHandlerAndHides()
	{
		TestScene.Start();
		var dialog = YesNoDialog.Instance;
		string chosen = null;
		dialog.ShowYesNoDialog("Header", "Question?", () => chosen = "yes", () => chosen = "no");
		Assert.True(dialog.OverlayPanel.IsVisible);
		Assert.Equal("Question?", dialog.MessageLabel.Text);
		dialog.NoButton.PerformClick();
		Assert.Equal("no", chosen);
		Assert.False(dialog.OverlayPanel.IsVisible);

		// A yes handler that asks a follow-up question leaves that question shown.
		dialog.ShowYesNoDialog("Delete", "Delete it?", () => dialog.ShowYesNoDialog("Sure", "Really?", () => chosen = "sure"));
		dialog.YesButton.PerformClick();
		Assert.True(dialog.OverlayPanel.IsVisible);
		Assert.Equal("Really?", dialog.MessageLabel.Text);
		dialog.YesButton.PerformClick();
		Assert.Equal("sure", chosen);
		Assert.False(dialog.OverlayPanel.IsVisible);
	}

	[Fact]
	public void OkDialogShowsTheSaveFailureAndCloses()
	{
		TestScene.Start();
		var dialog = OkDialog.Instance;
		dialog.ShowSaveFailedDialog();
		Assert.True(dialog.OverlayPanel.IsVisible);
		// ShowSaveFailedDialog fills in its own header.
		Assert.Equal("Saving Failed", dialog.HeaderLabel.Text);
		dialog.OkButton.PerformClick();
		Assert.False(dialog.OverlayPanel.IsVisible);

		// An OK handler that shows a further message leaves it shown.
		dialog.ShowOkDialog("Saved", "Track saved.", () => dialog.ShowOkDialog("Shared", "Track shared."));
		dialog.OkButton.PerformClick();
		Assert.True(dialog.OverlayPanel.IsVisible);
		Assert.Equal("Track shared.", dialog.MessageLabel.Text);
	}

	[Fact]
	public void LoadingDialogShowsWhileTheTrackLoads()
	{
		OpenNewTrack();
		CtrlPress(KeyCode.F5);
		var dialog = TrackLoadingDialog.Instance;
		var metadata = Track.Metadata;
		// The track is stopped before the dialog is shown; three frames later the dialog is hidden
		// and the loaded track has the same metadata.
		TrackPlayer.Instance.Stop();
		dialog.ShowLoadingTrack(metadata);
		Assert.True(dialog.OverlayPanel.IsVisible);
		Assert.Equal("Loading " + metadata.Name.Value, dialog.MessageLabel.Text);
		TestScene.Frames(3);
		Assert.False(dialog.OverlayPanel.IsVisible);
		Assert.Same(metadata, Track.Metadata);
		Assert.Equal("", TestScene.Errors.ToString());
	}

	[Fact]
	public void ToolbarExitAsksToSaveThenQuits()
	{
		OpenNewTrack();
		var toolbar = new GameObject("Toolbar").AddComponent<ToolbarView>();
		// Every public UIButton field of ToolbarView gets a new button before Initialize; the play
		// button also needs a UILabel and the volume slider a UISlider.
		foreach (var field in typeof(ToolbarView).GetFields().Where(field => field.FieldType == typeof(UIButton)))
		{
			field.SetValue(toolbar, new GameObject(field.Name).AddComponent<UIButton>());
		}
		// The play button gets a UILabel, which the asserts expect Initialize to use.
		toolbar.PlayButton.gameObject.AddComponent<UILabel>();
		toolbar.VolumeSlider = new GameObject("Volume").AddComponent<UISlider>();
		toolbar.Initialize();
		toolbar.ExitButton.Click();
		var dialog = YesNoDialog.Instance;
		Assert.Equal("Save changes?", dialog.MessageLabel.Text);
		dialog.YesButton.PerformClick();
		// Yes sets QuitRequested right away, and the save shows its version id after the following
		// frames.
		Assert.True(EngineHost.QuitRequested);
		TestScene.Frames(3);
		Assert.NotEqual("", Track.Metadata.GetTrackVersionId());
		Assert.Equal("", TestScene.Errors.ToString());
	}

	[Fact]
	public void RevertGoesBackToTheSavedTrackAndKeepsTheEditorState()
	{
		OpenNewTrack();
		UiScene.Find<BrushesListBinder>().AddBrushButton.PerformClick();
		SelectSize();
		var brush = SelectionManager.Instance.SelectedBrush.Value.GetName();
		// The playback interval of 2 to 6 is set before saving and must come back after the
		// revert.
		ProgressProvider.Instance.PlaybackInterval.Update(2f, 6f);
		UiScene.Find<EditorToolbarBinder>().SaveButton.PerformClick();
		TestScene.Frames(3);
		var saved = Track;
		RecordSize();
		Assert.False(EditTarget.IsConstant());

		// After confirming with Yes, the saved two-brush track returns with a constant Size, while
		// the selected brush, the Size edit target and the interval are kept.
		UiScene.Find<EditorToolbarBinder>().RevertButton.PerformClick();
		YesNoDialog.Instance.YesButton.PerformClick();
		TestScene.Frames(3);
		Assert.NotSame(saved, Track);
		Assert.Equal(2, Track.Brushes.Count);
		Assert.True(EditTarget.IsConstant());
		Assert.Equal(brush, SelectionManager.Instance.SelectedBrush.Value.GetName());
		Assert.Equal("Size", EditTarget.GetName());
		Assert.Same(SelectionManager.Instance.SelectedBrush.Value.Group, EditTarget.Owner);
		Assert.Equal(2f, ProgressProvider.Instance.PlaybackInterval.GetBegin());
		Assert.Equal(6f, ProgressProvider.Instance.PlaybackInterval.GetEnd());
		Assert.Equal("", TestScene.Errors.ToString());
	}

	[Fact]
	public void DisabledTriggersAndKeysWithoutCtrlRunNothing()
	{
		TestScene.Start();
		TestScene.SignUp("keys@mail.example", "Keyboard");
		// Before any track is open, A starts no animation.
		Press(KeyCode.A);
		Assert.False(RecordingStateManager.Instance.IsAnimating.Value);

		UiScene.Find<CreateNewTrackBinder>().CreateButtonClicked();
		var track = Track;
		// Without Control, F5 and F9 neither save nor load: the version id stays empty and the
		// track object stays the same.
		Press(KeyCode.F5);
		Press(KeyCode.F9);
		TestScene.Frames(3);
		Assert.Equal("", track.Metadata.GetTrackVersionId());
		Assert.Same(track, Track);
	}

	[Fact]
	public void DialogShownAgainReplacesThePendingHandlers()
	{
		TestScene.Start();
		string chosen = null;
		// Showing the dialog again drops the first handlers: No on the second dialog, which has no
		// no-handler, runs neither, and the OK dialog behaves the same way.
		YesNoDialog.Instance.ShowYesNoDialog("First", "?", () => chosen = "first yes", () => chosen = "first no");
		YesNoDialog.Instance.ShowYesNoDialog("Second", "?", () => chosen = "second yes");
		YesNoDialog.Instance.NoButton.PerformClick();
		Assert.Null(chosen);
		OkDialog.Instance.ShowOkDialog("First", "!", () => chosen = "first ok");
		OkDialog.Instance.ShowOkDialog("Second", "!");
		OkDialog.Instance.OkButton.PerformClick();
		Assert.Null(chosen);
	}

	[Fact]
	public void RevertOfATrackNeverSavedKeepsIt()
	{
		OpenNewTrack();
		var track = Track;
		// Reverting a track that was never saved, followed by Ctrl+F9, keeps the same track, with
		// no stored editor state and no loading dialog.
		UiScene.Find<EditorToolbarBinder>().RevertButton.PerformClick();
		YesNoDialog.Instance.YesButton.PerformClick();
		CtrlPress(KeyCode.F9);
		Assert.Same(track, Track);
		Assert.False(EditorStateManager.Instance.StateStored);
		Assert.False(TrackLoadingDialog.Instance.OverlayPanel.IsVisible);
	}
}
