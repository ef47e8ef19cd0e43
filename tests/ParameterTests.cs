/*
 * Drives the track editor through its UI binders and checks how parameter connectors take their
 * values. Selecting a connector picks its editor, sliders and typed inputs set values within
 * ranges, and segments (variables that begin at keypoint frame indices) are added, recorded,
 * split, deleted, looped and moved. Most tests begin with Open or OpenOnSize, act through helpers
 * that click buttons, type text or advance frames, and end with NoErrors. In these checks beats
 * map to frame indices at 30 per beat, so beat 8 is index 240. SaveAndReload saves with the
 * toolbar and restarts, to show that values are kept.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// Parameters, connectors and recording through the editor view's binders.
/// </summary>
public class ParameterTests
{
	/// <summary>
	/// Set as ActiveColor on every button that Click makes, so the background of a selected button
	/// can be told apart from one that was cleared.
	/// </summary>
	private static readonly Color32 Red = new Color32(255, 0, 0, 255);

	private static ProgressProvider Progress
	{
		get { return ProgressProvider.Instance; }
	}

	private static RecordingSettingsBinder Recording
	{
		get { return UiScene.Find<RecordingSettingsBinder>(); }
	}

	/// <summary>
	/// Values set on its inner Slider are a 0..1 fraction of the connector's current interval: 0.75
	/// on Size's 0..4 gives 3.
	/// </summary>
	private static VariableSliderControl Slider
	{
		get { return UiScene.Find<FloatEditorBinder>().Slider; }
	}

	/// <summary>
	/// Starts the scene, signs up a new user and clicks Create, then returns the track that the
	/// player now holds.
	/// </summary>
	private static TrackModel Open()
	{
		TestScene.Start();
		TestScene.SignUp("params@mail.example", "Params");
		UiScene.Find<CreateNewTrackBinder>().CreateButtonClicked();
		return TrackPlayer.Instance.Track;
	}

	// A new track with the first brush's Size (0 to 4) selected.
	private static FloatConnector OpenOnSize()
	{
		var track = Open();
		// A float connector makes the float editor the active one, so Slider refers to Size after
		// this call.
		Click<SelectBrushConnectorButton>(b => b.ConnectorName = "Size");
		return track.Brushes.First().Size;
	}

	// A Select*Button on a dfButton, as the scene holds them, clicked.
	private static T Click<T>(Action<T> set) where T : SelectEditorButton
	{
		var gameObject = new GameObject(typeof(T).Name);
		gameObject.transform.parent = UiScene.Root.transform;
		gameObject.AddComponent<dfButton>();
		var button = gameObject.AddComponent<T>();
		button.ActiveColor = Red;
		set(button);
		gameObject.GetComponent<dfButton>().PerformClick();
		return button;
	}

	private static Color32 ButtonColor(Component button)
	{
		return button.GetComponent<dfButton>().NormalBackgroundColor;
	}

	private static void NoErrors()
	{
		// Passes only when nothing has been collected in TestScene.Errors during the test.
		Assert.Equal("", TestScene.Errors.ToString());
	}

	private static void Type(TextInputControl input, string text)
	{
		// The field is cleared first so that only the given text is in it when Submit applies it.
		input.TextInput.Text = "";
		input.TextInput.TypeText(text);
		input.TextInput.Submit();
	}

	private static void Pause()
	{
		// The play button toggles; a new track is playing, so after Open one click pauses it.
		UiScene.Find<PreviewPlayerBinder>().PlayButton.GetComponent<dfButton>().PerformClick();
	}

	private static void Scrub(float beats)
	{
		// Sets the playhead in beats; the timeline snaps it to half beats.
		UiScene.Find<PlaybackTimelineBinder>().TimelineSlider.Slider.Value = beats;
	}

	// The Add button with the playback interval at begin..end.
	private static void Segment(float begin, float end)
	{
		Progress.PlaybackInterval.Update(begin, end);
		// Add snaps the interval begin to a frame: 8.01 becomes index 240, and the begin then
		// reads 8.
		Recording.AddVariableButton.PerformClick();
	}

	// The Edit button, then the slider at position(i) on frame i until the pass ends.
	private static void Record(Func<int, float> position)
	{
		Recording.EditButton.GetComponent<dfButton>().PerformClick();
		// The loop has no count and runs while IsEditingSampled holds. The pass clears that flag
		// itself at the end of the playback interval, so a 2-beat interval gives 60 frames, i =
		// 0..59.
		for (int i = 0; RecordingStateManager.Instance.IsEditingSampled.Value; i++)
		{
			Slider.Slider.Value = position(i);
			// One frame per sample, so position(i) is stored at index begin + i.
			TestScene.Frames(1);
		}
	}

	// The track format with the groups in name order: a loaded track makes its material groups first.
	private static string SortedText(TrackModel track)
	{
		var dto = new TrackModelDto(track);
		// Ordering by key lets two texts be compared whatever order their groups were made in.
		dto.Groups = dto.Groups.OrderBy(group => group.Key).ToDictionary(group => group.Key, group => group.Value);
		return JsonUtility.SerializeWithoutIndentation(dto);
	}

	private static float At(IConnector connector, float beats)
	{
		// The cast holds only for float connectors. Beats may be fractional: 9.5 is index 285.
		return ((FloatComposite)connector.Composite).GetValueAt(beats);
	}

	private static float[] Range(IFloatInterval interval)
	{
		return new[] { interval.GetBegin(), interval.GetEnd() };
	}

	private static int[] Begins(IConnector connector)
	{
		return connector.Composite.GetKeypoints().Select(keypoint => keypoint.Index).ToArray();
	}

	private static int[] KeyIndices(IConnector connector, float beats)
	{
		// Returns the frame indices of every sample stored in the segment that covers that beat,
		// not only the segment's begin.
		return ((FloatVariable)connector.Composite.GetVariableAt(beats)).GetKeyIndices().ToArray();
	}

	// Saves with the toolbar, starts the program again, logs in and opens the track from the list.
	private static TrackModel SaveAndReload()
	{
		UiScene.Find<EditorToolbarBinder>().SaveButton.PerformClick();
		TestScene.Frames(3);
		TestScene.Restart();
		TestScene.LogIn("params@mail.example");
		// Single fails unless the list holds exactly one track, the one just saved.
		UiScene.Find<MyTracksListBinder>().TracksList.Panel.GetComponentsInChildren<TrackItemBinder>(true).Single().EditButton.PerformClick();
		TestScene.Frames(3);
		return TrackPlayer.Instance.Track;
	}

	[Fact]
	public void PickParameterShowsItsEditor()
	{
		// Selecting a connector makes it the selection, shows the float editor with the
		// connector's name, and paints its button with Red.
		var track = Open();
		var palette = Click<SelectConnectorButton>(b => { b.GroupName = "Colors"; b.ConnectorName = "Palette Scale"; });
		Assert.Equal(track.ColoringGroup.PaletteScale, SelectionManager.Instance.SelectedConnector.Value);
		Assert.IsType<FloatEditorBinder>(VariableEditorManager.Instance.ActiveEditor.Value);
		Assert.True(UiScene.Find<FloatEditorBinder>().EditorPanel.IsVisible);
		Assert.Equal("Palette Scale", UiScene.Find<SelectedVariableBinder>().GetComponent<dfLabel>().Text);
		Assert.Equal(Red, ButtonColor(palette));

		var size = Click<SelectBrushConnectorButton>(b => b.ConnectorName = "Size");
		Assert.Equal(track.Brushes.First().Size, SelectionManager.Instance.SelectedConnector.Value);
		Assert.Equal(Red, ButtonColor(size));
		// Picking another connector clears the former button to a fully transparent color.
		Assert.Equal(new Color32(0, 0, 0, 0), ButtonColor(palette));
		Click<SelectPositionEditorButton>(b => { b.GroupName = "Ducky"; b.EditTargetName = "Seed"; });
		Assert.IsType<PositionEditorBinder>(VariableEditorManager.Instance.ActiveEditor.Value);
		// The position target is not one connector, and the label shows no name.
		Assert.Equal("", UiScene.Find<SelectedVariableBinder>().GetComponent<dfLabel>().Text);
		Click<SelectStrokeEditorButton>(b => { });
		Assert.IsType<StrokeEditorBinder>(VariableEditorManager.Instance.ActiveEditor.Value);
		NoErrors();
	}

	[Fact]
	public void EditNumberBySliderValueRangeAndZoom()
	{
		var size = OpenOnSize();
		// 0.75 of 0..4 is 3, and the input shows it with three decimals.
		Slider.Slider.Value = 0.75f;
		Assert.Equal(3f, size.CurrentValue);
		Assert.False(Slider.Mediator.IsValueOutsideCurrentRange());
		Assert.Equal("3.000", Slider.CurrentValueInput.TextInput.Text);
		// Typing 2 moves the slider to 2 / 4 = 0.5.
		Type(Slider.CurrentValueInput, "2");
		Assert.Equal(0.5f, Slider.Slider.Value);
		// Raising the minimum to 1 leaves the value at 2, which is (2 - 1) / (4 - 1) = 1/3 of the
		// new range.
		Type(Slider.MinValueInput, "1");
		Assert.Equal(1f / 3, Slider.Slider.Value, 4);
		// Decrement halves the width around the value: 1..4 (width 3, value 2) becomes 1.25..2.75.
		// After the maximum is typed as 3.25, 1.25..3.25 becomes 1.5..2.5.
		Slider.DecrementScaleClicked();
		Assert.Equal(new[] { 1.25f, 2.75f }, Range(size.CurrentInterval));
		Type(Slider.MaxValueInput, "3.25");
		Slider.DecrementScaleClicked();
		Assert.Equal(new[] { 1.5f, 2.5f }, Range(size.CurrentInterval));
		// Each increment doubles the width around 2: 1..3, then 0..4, which is the whole Size
		// range.
		Slider.IncrementScaleClicked();
		Slider.IncrementScaleClicked();
		Assert.Equal(new[] { 0f, 4f }, Range(size.CurrentInterval));
		// After ten frames the value is still 2, and a save and reload keeps it as the value at
		// beat 20.
		TestScene.Frames(10);
		Assert.Equal(2f, size.CurrentValue);
		Assert.Equal(2f, At(SaveAndReload().Brushes.First().Size, 20));
		NoErrors();
	}

	[Fact]
	public void EditPairBySlidersAndMouseOverPreview()
	{
		var track = Open();
		var ducky = (NovaMaterialModelBase)track.Materials.GetOrCreateOutputMaterial("Ducky");
		Click<SelectPositionEditorButton>(b => { b.GroupName = "Ducky"; b.EditTargetName = "Seed"; });
		var editor = UiScene.Find<PositionEditorBinder>();
		// 0.75 gives 3 and 0.25 gives -3, so here the seed sliders span -6..6.
		editor.SliderX.Slider.Value = 0.75f;
		editor.SliderY.Slider.Value = 0.25f;
		Assert.Equal(new[] { 3f, -3f }, new[] { ducky.SeedX.CurrentValue, ducky.SeedY.CurrentValue });
		var preview = editor.MouseInputSource.PreviewPanel;
		preview.Width = Screen.width;
		preview.Height = Screen.height;
		Input.SetMousePosition(new Vector3(Screen.width / 2f, Screen.height / 4f));
		// A press writes the pointer's fraction of the preview: half the width and a quarter of
		// the height give 0.5 and 0.25.
		preview.PerformMouseDown(new Vector2(0, 0));
		Assert.Equal(new[] { 0.5f, 0.25f }, new[] { ducky.SeedX.CurrentValue, ducky.SeedY.CurrentValue });
		Input.SetMousePosition(new Vector3(Screen.width / 4f, Screen.height / 2f));
		TestScene.Frames(1);
		// The position held for a frame before release, 0.25 and 0.5, is what both connectors read
		// at beat 30.
		preview.PerformMouseUp(new Vector2(0, 0));
		Input.SetMousePosition(Vector3.zero);
		TestScene.Frames(1);
		Assert.Equal(new[] { 0.25f, 0.5f }, new[] { At(ducky.SeedX, 30), At(ducky.SeedY, 30) });
		NoErrors();
	}

	[Fact]
	public void ToggleOnOff()
	{
		var visible = Open().Brushes.First().Visible;
		// No group has a target for an on/off connector alone; the editor is chosen by the connector type.
		EditTargetManager.Instance.EditTarget.Value = new ConnectorEditTarget(visible);
		var toggle = UiScene.Find<BooleanEditorBinder>().ToggleVisibleButton.GetComponent<dfButton>();
		// One click turns Visible off both now and in the stored composite at beat 20; a second
		// click turns it on again.
		toggle.PerformClick();
		TestScene.Frames(2);
		Assert.False(visible.CurrentValue);
		Assert.False(((BoolComposite)visible.Composite).GetValueAt(20));
		toggle.PerformClick();
		Assert.True(visible.CurrentValue);
		NoErrors();
	}

	[Fact]
	public void AddSegmentAndEditItAsConstant()
	{
		var size = OpenOnSize();
		// A fresh connector is edited as a constant.
		Assert.True(RecordingStateManager.Instance.IsEditingConstant.Value);
		Progress.PlaybackInterval.Update(8.01f, 10);
		Recording.AddVariableButton.PerformClick();
		// The default segment starts at 0; the new one starts at 240.
		Assert.Equal(new[] { 0, 240 }, Begins(size));
		Assert.Equal(8f, Progress.PlaybackInterval.GetBegin());
		Assert.True(Recording.DeleteVariableButton.IsVisible);
		Assert.True(RecordingStateManager.Instance.IsEditingConstant.Value);
		// 0.25 of 0..4 is 1, set only in the new segment: beat 7.9 keeps the earlier 0.5, and beat
		// 30, past the interval, still reads 1.
		Slider.Slider.Value = 0.25f;
		Assert.Equal(new[] { 0.5f, 1f, 1f }, new[] { At(size, 7.9f), At(size, 8), At(size, 30) });
		// Once the playhead is inside the segment, CurrentValue follows the stored value after one
		// frame.
		Scrub(9);
		TestScene.Frames(1);
		Assert.Equal(1f, size.CurrentValue);
		NoErrors();
	}

	[Fact]
	public void RecordOverTimePlaysBackAndIsSaved()
	{
		var size = OpenOnSize();
		Segment(8, 10);
		// i / 100 over beats 8..10 stores 60 samples at 240..299, and editing returns to the
		// interval it started with.
		Record(i => i / 100f);
		Assert.False(RecordingStateManager.Instance.IsEditingSampled.Value);
		Assert.False(Recording.RecordingOverlay.IsVisible);
		Assert.Equal(new[] { 8f, 10f }, Range(Progress.PlaybackInterval));
		Assert.Equal(Enumerable.Range(240, 60), KeyIndices(size, 8));
		Pause();
		Scrub(9);
		TestScene.Frames(1);
		// Beat 9 is index 270, sample i = 30, slider 0.30, so 0.30 × 4 = 1.2. Beat 7 lies in the
		// untouched first segment and reads 0.5.
		Assert.Equal(1.2f, size.CurrentValue, 4);
		Assert.Equal(0.5f, At(size, 7));
		var reloaded = SaveAndReload().Brushes.First().Size;
		Assert.Equal(Enumerable.Range(240, 60), KeyIndices(reloaded, 8));
		Assert.Equal(At(size, 9.5f), At(reloaded, 9.5f));
		NoErrors();
	}

	[Fact]
	public void ClearSegmentKeepsItsBeginValue()
	{
		var size = OpenOnSize();
		Segment(8, 10);
		// The first sample, at index 240, is slider 0.25, which is value 1.
		Record(i => 0.25f + i / 100f);
		UiScene.Find<LoopingSettingsBinder>().LoopingSelection.DropdownList.SelectedIndex = 1;
		// Clear keeps only the begin sample, so beat 9.5 reads 1. It also sets the transform back
		// to Linear, even though a loop mode was picked just before.
		Recording.ClearVariableButton.PerformClick();
		Assert.Equal(new[] { 240 }, KeyIndices(size, 8));
		Assert.Equal(1f, At(size, 9.5f));
		Assert.Equal(ProgressTransformType.Linear, size.Composite.GetVariableAt(8).ProgressTransform.TransformType);
		Assert.True(RecordingStateManager.Instance.IsEditingConstant.Value);
		NoErrors();
	}

	[Fact]
	public void DeleteSegmentMergesItWithThePreviousOne()
	{
		var size = OpenOnSize();
		Segment(8, 10);
		// Slider 1 sets the segment at beat 8 to 4, and the segment added at beat 12 starts with
		// that 4.
		Slider.Slider.Value = 1;
		Segment(12, 14);
		Assert.Equal(new[] { 0, 240, 360 }, Begins(size));
		// With the interval starting at beat 4, inside the first segment, Delete is hidden, since
		// the first segment cannot be removed.
		Progress.PlaybackInterval.Begin.Value = 4;
		Assert.False(Recording.DeleteVariableButton.IsVisible);
		Progress.PlaybackInterval.Update(8, 10);
		Scrub(9);
		// Deleting the segment at 240 hands beats 8..12 back to the first segment, so beat 9 reads
		// its 0.5; beat 12 keeps 4.
		Recording.DeleteVariableButton.PerformClick();
		Assert.Equal(new[] { 0, 360 }, Begins(size));
		Assert.Equal(0.5f, size.CurrentValue);
		Assert.Equal(new[] { 0.5f, 4f }, new[] { At(size, 9), At(size, 12) });
		Progress.PlaybackInterval.Update(0, 4);
		Assert.False(Recording.DeleteVariableButton.IsVisible);
		NoErrors();
	}

	[Fact]
	public void SplitSegmentAtThePlayhead()
	{
		var size = OpenOnSize();
		Segment(8, 10);
		Record(i => i / 100f);
		Scrub(9);
		// Splitting at beat 9 (index 270) moves samples 270..299 into a new segment.
		Recording.SplitVariableButton.PerformClick();
		Assert.Equal(new[] { 0, 240, 270 }, Begins(size));
		Assert.Equal(Enumerable.Range(270, 30), KeyIndices(size, 9));
		// 8.99 is index 269.7: the earlier segment holds its last sample, 0.29 × 4 = 1.16, rather
		// than blend toward 1.2. Beat 9.5 is i = 45, which gives 1.8.
		Assert.Equal(new[] { 1.16f, 1.2f, 1.8f }, new[] { At(size, 8.99f), At(size, 9), At(size, 9.5f) });
		// A second split at the same playhead adds no keypoint.
		Recording.SplitVariableButton.PerformClick();
		Assert.Equal(new[] { 0, 240, 270 }, Begins(size));
		NoErrors();
	}

	[Fact]
	public void StepBetweenKeysAndDeleteOne()
	{
		var size = OpenOnSize();
		Segment(8, 10);
		Record(i => i / 100f);
		var variable = (FloatVariable)size.Composite.GetVariableAt(8);
		Pause();
		Scrub(8);
		// From index 240, next key moves to 241.
		Recording.SelectNextKeyButton.PerformClick();
		Assert.Equal(241, Progress.GetFrameIndex());
		Recording.DeleteKeyButton.PerformClick();
		Assert.False(variable.SampleExistsAt(241));
		// With 241 gone, frame 241 blends 240 (0) and 242 (0.08) to 0.04.
		Assert.Equal(0.04f, size.CurrentValue, 4);
		Input.SetKey(KeyCode.RightArrow, true);
		TestScene.Frames(1);
		// The right arrow steps the playhead one frame, to 242.
		Input.SetKey(KeyCode.RightArrow, false);
		Assert.Equal(242, Progress.GetFrameIndex());
		// Previous key skips the deleted 241 and lands on 240; at 240, the first key, it stays
		// put.
		Recording.SelectPreviousKeyButton.PerformClick();
		Assert.Equal(240, Progress.GetFrameIndex());
		Recording.SelectPreviousKeyButton.PerformClick();
		Assert.Equal(240, Progress.GetFrameIndex());
		// With the stroke editor active, Delete key must log no error.
		Click<SelectStrokeEditorButton>(b => { });
		Recording.DeleteKeyButton.PerformClick();
		NoErrors();
	}

	[Fact]
	public void LoopRepeatAndPingPongWithLoopLength()
	{
		var size = OpenOnSize();
		Segment(7, 9);
		// Beats 7..9 record indices 210..269.
		Record(i => i / 100f);
		var looping = UiScene.Find<LoopingSettingsBinder>();
		Assert.True(looping.LoopingSettingsPanel.IsVisible);
		Assert.False(looping.LoopLengthInput.TextInput.IsVisible);
		// Index 1 shows the loop length input; index 2, below, plays each loop backward after
		// forward.
		looping.LoopingSelection.DropdownList.SelectedIndex = 1;
		Assert.True(looping.LoopLengthInput.TextInput.IsVisible);
		Type(looping.LoopLengthInput, "0.5");
		// Zero is not kept; the reload finds 0.5, which is one loop of 15 frames.
		Type(looping.LoopLengthInput, "0");
		// Frame 255 begins the fourth loop.
		Pause();
		Scrub(8.5f);
		TestScene.Frames(1);
		// Index 255 is 45 frames into the segment, so it plays sample 0.
		Assert.Equal(0f, size.CurrentValue);
		// Mid-frame beats: 6.5 frames into the segment and 15 frames (one loop) later.
		Assert.Equal(0.24f, At(size, 7 + 6.5f / 30), 4);
		Assert.Equal(0.24f, At(size, 7 + 21.5f / 30), 4);
		looping.LoopingSelection.DropdownList.SelectedIndex = 2;
		// Index 11 of the segment plays index 15 - 11.
		Assert.Equal(0.16f, At(size, 7 + 11.5f / 30), 4);
		// Without an edit target the loop inputs stay shown; what is entered there changes nothing.
		var target = EditTargetManager.Instance.EditTarget.Value;
		EditTargetManager.Instance.EditTarget.Value = null;
		Assert.True(looping.LoopLengthInput.TextInput.IsVisible);
		Type(looping.LoopLengthInput, "1");
		looping.LoopingSelection.DropdownList.SelectedIndex = 1;
		// Restoring the target shows that neither the loop length nor the mode entered above was
		// applied.
		EditTargetManager.Instance.EditTarget.Value = target;
		Assert.Equal(0.16f, At(size, 7 + 11.5f / 30), 4);
		var reloaded = SaveAndReload().Brushes.First().Size;
		// The loop length is stored per segment: the first segment keeps the default.
		Assert.Equal(0.5f, ((FloatVariable)reloaded.Composite.GetVariableAt(8)).GetLoopLength());
		Assert.Equal(Variable<float>.DefaultLoopLength, ((FloatVariable)reloaded.Composite.GetFirstVariable()).GetLoopLength());
		Assert.Equal(0.16f, At(reloaded, 7 + 11.5f / 30), 4);
		NoErrors();
	}

	[Fact]
	public void SeeAndMoveSegments()
	{
		var size = OpenOnSize();
		var control = UiScene.Find<VariableIntervalsControl>();
		// 320 px over 32 beats gives 10 px per beat.
		control.IntervalSlider.Background.Width = 320;
		control.IntervalsList.Panel.Width = 320;
		Segment(8, 10);
		Assert.True(control.IntervalsPanel.IsVisible);
		// Two rows, one for each segment.
		Assert.Equal(2, control.IntervalsList.Panel.GetComponentsInChildren<ListItemBinder>(true).Length);
		// Clicking the filler selects the segment at 8 through to the track end at 32.
		control.IntervalSlider.Filler.PerformClick();
		Assert.Equal(new[] { 8f, 32f }, Range(Progress.PlaybackInterval));
		var thumb = control.IntervalSlider.LeftThumb;
		// Dragging the left thumb from 80 to 120 px moves the segment begin from beat 8 to 12,
		// index 360.
		thumb.PerformMouseDown(new Vector2(80, 0));
		thumb.PerformMouseMove(new Vector2(120, 0));
		thumb.PerformMouseUp(new Vector2(120, 0));
		Assert.Equal(new[] { 0, 360 }, Begins(size));
		Assert.Equal(12f, Progress.PlaybackInterval.GetBegin(), 4);
		var blocks = control.IntervalsList.Panel.GetComponentsInChildren<ListItemBinder>(true).Select(row => row.Control);
		// Each row is placed at its begin and sized by its length: 0 + 120 px (12 beats), then 120
		// + 200 px (20 beats).
		Assert.Equal(new[] { 0f, 120f, 120f, 200f }, blocks.SelectMany(block => new[] { block.Position.x, block.Width }));
		thumb.PerformMouseDown(new Vector2(120, 0));
		// Dragged far past the left edge, the begin stops at index 30, one beat after the first
		// segment's begin.
		thumb.PerformMouseMove(new Vector2(-100, 0));
		Assert.Equal(new[] { 0, 30 }, Begins(size));
		NoErrors();
	}

	[Fact]
	public void AnimateClearsAndRecordsAgain()
	{
		var size = OpenOnSize();
		Segment(8, 10);
		Record(i => i / 100f);
		// Animate clears the segment to its begin sample and starts sampled editing.
		Recording.AnimateButton.GetComponent<dfButton>().PerformClick();
		Assert.True(RecordingStateManager.Instance.IsEditingSampled.Value);
		Assert.Equal(new[] { 240 }, KeyIndices(size, 8));
		for (int i = 0; i < 10; i++)
		{
			Slider.Slider.Value = i / 10f;
			TestScene.Frames(1);
		}
		Recording.StopAnimatingButton.PerformClick();
		Assert.False(RecordingStateManager.Instance.IsEditingSampled.Value);
		Assert.Equal(Enumerable.Range(240, 10), KeyIndices(size, 8));
		// Ten frames store keys 240..249, and beat 9.5 holds the last one, 0.9 × 4 = 3.6.
		Assert.Equal(3.6f, At(size, 9.5f), 4);
		NoErrors();
	}

	[Fact]
	public void DrawStrokeWithTheMouse()
	{
		var brush = Open().Brushes.First();
		var editor = UiScene.Find<StrokeEditorBinder>();
		// The stroke editor is the active one on a new track.
		Assert.Same(editor, VariableEditorManager.Instance.ActiveEditor.Value);
		var preview = editor.MouseInputSource.PreviewPanel;
		preview.Width = Screen.width;
		preview.Height = Screen.height;
		// A one-beat interval gives a pass of 30 frames.
		Progress.PlaybackInterval.Update(0, 1);
		Recording.EditButton.GetComponent<dfButton>().PerformClick();
		// Pointer at the top left: X is 0, and Y at full height is 1.
		Input.SetMousePosition(new Vector3(0, Screen.height));
		preview.PerformMouseDown(new Vector2(0, 0));
		for (int i = 1; i <= 10; i++)
		{
			// X moves a tenth of the width each frame, so frame 5 reads 0.5.
			Input.SetMousePosition(new Vector3(Screen.width * i / 10f, Screen.height));
			TestScene.Frames(1);
		}
		// Far off the left side, X at frame 11 stops at -5, and from that frame Visible is off.
		Input.SetMousePosition(new Vector3(-100 * Screen.width, Screen.height));
		TestScene.Frames(1);
		preview.PerformMouseUp(new Vector2(0, 0));
		TestScene.Frames(1);
		Assert.Equal(new[] { 0f, 1f }, new[] { At(brush.X, 0), At(brush.Y, 0) });
		Assert.Equal(0.5f, At(brush.X, 5 / 30f));
		Assert.Equal(-5f, At(brush.X, 11.5f / 30));
		var visible = (BoolComposite)brush.Visible.Composite;
		Assert.True(visible.GetValueAt(10.5f / 30));
		Assert.False(visible.GetValueAt(11.5f / 30));
		NoErrors();
	}

	[Fact]
	public void ConnectorsDriveShadersAndBrushes()
	{
		Open();
		Click<SelectConnectorButton>(b => { b.GroupName = "Colors"; b.ConnectorName = "Palette Offset"; });
		// 0.5 on Palette Offset reaches the material property unchanged.
		Slider.Slider.Value = 0.5f;
		Assert.Equal(0.5f, ColoringMaterialRepository.Instance.GetAsset("Ducky").GetFloat("_paletteOffset"));
		Click<SelectConnectorButton>(b => { b.GroupName = "Feedback"; b.ConnectorName = "Edge Distance"; });
		// Slider 1 gives 0.5 for Edge Distance, the top of its range.
		Slider.Slider.Value = 1;
		Assert.Equal(0.5f, FeedbackMaterialRepository.Instance.GetAsset("Basic").GetFloat("_edgeDistance"));
		Click<SelectBrushConnectorButton>(b => b.ConnectorName = "Size");
		// Size 0.5 × 4 = 2 reaches the brush's scale after one frame.
		Slider.Slider.Value = 0.5f;
		TestScene.Frames(1);
		Assert.Equal(2f, TrackRenderer.Instance.BrushesRoot.GetChild(0).localScale.x);
		NoErrors();
	}

	[Fact]
	public void CopyConstantAndExport()
	{
		var track = Open();
		var brush = track.Brushes.First();
		((Variable<float>)brush.X.Composite.GetFirstVariable()).SetValueAtIndex(30, 2);
		// Y takes X's value at beat 1.5 (index 45, past the 2 set at 30) as its constant.
		brush.Y.CopyConstantFrom(brush.X, 1.5f);
		Assert.Equal(new[] { 2f, 2f }, new[] { At(brush.Y, 0), At(brush.Y, 30) });
		// Export reads each connector at beat 0.5 as a constant: X's value there is what beat 20
		// reads.
		var export = track.Export(0.5f);
		Assert.Equal("Brush", export.Brushes.Single().Name);
		var exported = export.Brushes.Single().X;
		Assert.True(exported.Composite.GetFirstVariable().IsConstant());
		Assert.Equal(1f, At(exported, 20));
		Assert.Equal("Basic", export.FeedbackMaterialComposite.GetValueAt(0));
	}

	[Fact]
	public void SamplingInterpolatesInsideASegmentAndHoldsToItsEdges()
	{
		TestScene.Start();
		var composite = new FloatComposite(0);
		((FloatVariable)composite.GetFirstVariable()).SetValueAtIndex(30, 3);
		// The new segment at 60 starts with the 3 in effect there, blends to 5 at 90 (4 at 75) and
		// holds 5 beyond.
		composite.AddVariableToIndex(60);
		((FloatVariable)composite.GetVariableAtIndex(60)).SetValueAtIndex(90, 5);
		Assert.Equal(new[] { 0f, 1.5f, 3f, 3f, 3f, 4f, 5f }, new[] { 0, 15, 30, 59, 60, 75, 120 }.Select(index => composite.GetValueAtIndex(index)));
		var visible = new BoolComposite(true);
		((BoolVariable)visible.GetFirstVariable()).SetValueAtIndex(10, false);
		Assert.Equal(new[] { true, true, false }, new[] { 0, 9, 10 }.Select(index => visible.GetValueAtIndex(index)));
		// Discrete mode holds each keypoint until the next: 1 through 29, then 3.
		var discrete = new FloatSampler { Interpolation = InterpolationMode.Discrete };
		discrete.AddKeypoint(0, 1);
		discrete.AddKeypoint(30, 3);
		Assert.Equal(new[] { 1f, 1f, 3f }, new[] { 15, 29, 30 }.Select(index => discrete.GetValueAt(index)));
		var empty = new SamplerChannel<float>();
		// Removing from an empty channel leaves it empty and throws nothing.
		empty.RemoveSampleBeforeOrAt(1);
		Assert.True(empty.IsEmpty());
	}

	[Fact]
	public void SegmentsAreAddedSplitDeletedAndMovedWithinTheirLimits()
	{
		TestScene.Start();
		var composite = new FloatComposite(1);
		var second = composite.AddVariableToIndex(60);
		// Adding at an index that already begins a segment returns that segment.
		Assert.Same(second, composite.AddVariableToIndex(60));
		// The first segment cannot be removed.
		Assert.Throws<InvalidOperationException>(() => composite.RemoveVariable(composite.GetFirstVariable()));
		composite.AddVariableToIndex(90);
		// MoveVariable takes beats: 3 is index 90, which another segment already holds, so the
		// move is refused and logged.
		composite.MoveVariable(second, 3);
		Assert.Equal(new[] { 0, 60, 90 }, composite.GetKeypoints().Select(keypoint => keypoint.Index));
		Assert.Contains("Attempted to move variable to 3", TestScene.Errors.ToString());
		// 1 beat moves second to index 30; split at 45 adds 45, and removing at 95 removes the
		// segment that began at 90.
		composite.MoveVariable(second, 1);
		composite.SplitVariableAtIndex(45);
		composite.RemoveVariableAtIndex(95);
		Assert.Equal(new[] { 0, 30, 45 }, composite.GetKeypoints().Select(keypoint => keypoint.Index));
		Assert.Same(second, composite.GetVariableAtIndex(44));
	}

	[Fact]
	public void ValuesStayWithinTheConnectorsLimits()
	{
		var size = OpenOnSize();
		// None of these inputs takes effect: the checks below find the value still 0.5 and the
		// interval still 0..4, while 4, inside the limits, is applied.
		Type(Slider.CurrentValueInput, "4.5");
		Type(Slider.CurrentValueInput, "-1");
		Type(Slider.MinValueInput, "-1");
		Type(Slider.MinValueInput, "0.6");
		Type(Slider.MaxValueInput, "5");
		Type(Slider.MaxValueInput, "0.4");
		Assert.Equal(0.5f, size.CurrentValue);
		Assert.Equal(new[] { 0f, 4f }, Range(size.CurrentInterval));
		Type(Slider.CurrentValueInput, "4");
		Assert.Equal(4f, size.CurrentValue);
		NoErrors();
		((Variable<float>)size.Composite.GetFirstVariable()).SetConstant(7);
		Assert.Contains("Value is 7 but range is [0, 4] for Size", TestScene.Errors.ToString());
	}

	[Fact]
	public void TrackFormatRoundTripSkipsConnectorsThatNoLongerExist()
	{
		var track = Open();
		// Adds a Ring brush, a ping-pong segment at beat 8 on Size, a Visible step on the Ring and
		// a material chosen from beat 4.
		track.Brushes.CreateBrush(BrushType.Ring, "Ring");
		var looped = (FloatVariable)track.Brushes.First().Size.Composite.AddVariable(8);
		looped.SetValueAt(9, 2);
		looped.SetTransformType(ProgressTransformType.PingPong);
		((BoolVariable)track.Brushes.Last().Visible.Composite.GetFirstVariable()).SetValueAtIndex(3, false);
		track.Materials.CreateMaterial("Curly");
		track.FeedbackMaterialComposite.AddVariable(4, new StringVariable("Curly"));
		var dto = new TrackModelDto(track);
		Assert.Equal(new[] { "Size" }, dto.Groups["Brush"].Keys);
		// A connector name the track does not have; loading must skip it.
		dto.Groups["Brush"]["Gone"] = dto.Groups["Brush"]["Size"];
		var loaded = TrackModel.LoadFromText(JsonUtility.SerializeWithoutIndentation(dto));
		// Both texts are sorted, so only the content is compared.
		Assert.Equal(SortedText(track), SortedText(loaded));
		Assert.Equal(new[] { BrushType.Airbrush, BrushType.Ring }, loaded.Brushes.Select(brush => brush.Type));
		Assert.Equal(ProgressTransformType.PingPong, loaded.Brushes.First().Size.Composite.GetVariableAt(8).ProgressTransform.TransformType);
		Assert.Equal("Curly", loaded.FeedbackMaterialComposite.GetValueAt(5));
		NoErrors();
	}
}
