/*
 * Builds the NGUI panel hierarchy under one root object and tests the views that run on it. Build
 * creates everything while the root is inactive, then activates it, so the components wake only
 * after their control fields are filled. Wire finds each empty public control field of a view by
 * reflection. For each one, Control adds a child named after the field, carrying the NGUI widgets
 * that view looks up. The tests then drive the controls as a user would, by clicking, typing,
 * pressing keys or setting widget values, and check the resulting model state. Every test also
 * checks that TestScene.Errors stays empty, except the mouse test, which expects an assertion
 * failure.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

/// <summary>
/// The older NGUI screens. The panels are built as the scene holds them: a PanelManager
/// root with the keyed panels, the sub-panels on the default "play" panel, a VariableEditorInitializer
/// with a SliderView; each control a child object with the NGUI components its code looks up, and the
/// popup lists and text fields connected to their components as the inspector connects them.
/// </summary>
public class NguiTests
{
	/// <summary>
	/// The list's highlight colour. The list test checks that the clicked row takes it.
	/// </summary>
	private static readonly Color Red = new Color(1, 0, 0, 1);
	/// <summary>
	/// Set by Build and searched by Find. Tests that call TestScene.Start directly never set it.
	/// </summary>
	private static GameObject _root;

	/// <summary>
	/// A named item and a list of them: src holds neither a Named nor an ItemView subclass.
	/// </summary>
	public class Item : Named
	{
		/// <summary>
		/// Returns null, since these items are only used for their names.
		/// </summary>
		protected override object CreateDto() { return null; }
	}

	public class ItemList : ItemView<Item>
	{
		/// <summary>
		/// Records each item passed to ButtonClicked, in click order.
		/// </summary>
		public readonly List<Item> Clicked = new List<Item>();

		public void Show(params Item[] items) { CreateListItems(items); }

		public void Clear() { RemoveListItems(); }

		protected override void ButtonClicked(Item item) { Clicked.Add(item); }

		protected override Notification CreateButtonHandler(Item item) { return () => { }; }
	}

	private static T Find<T>() where T : Component
	{
		// Includes inactive objects. First throws if no component of type T exists under the root.
		return _root.GetComponentsInChildren<T>(true).First();
	}

	private static PanelView Panel(string key)
	{
		return PanelManager.Instance.GetView(key);
	}

	/// <summary>
	/// Starts the program and adds the NGUI panels, built inactive and then activated as the scene is.
	/// </summary>
	private static void Build(bool secondPlayPanel = false)
	{
		TestScene.Start();
		_root = Child(StartScene.Root, "UI Root (NGUI)");
		// Inactive so that no component added below wakes before its fields are wired. Activating
		// at the end runs them with everything in place.
		_root.SetActive(false);
		var manager = _root.AddComponent<PanelManager>();
		// The ItemList sits on the default play panel like the other sub-panels, so it is built
		// and wired the same way.
		manager.DefaultPanel = AddPanel("play", typeof(ToolbarView), typeof(DynamicTrackPropertiesView),
			typeof(TransformSettingsView), typeof(RecordingSettingsView), typeof(ItemList));
		// The optional second "play" panel is added after the first, which
		// KeyRegisteredTwiceShowsTheLaterPanel relies on.
		foreach (var key in new[] { "create", "trackedit", "recording", "countdown" }.Concat(secondPlayPanel ? new[] { "play" } : new string[0]))
		{
			AddPanel(key);
		}
		// The button is created by Control, so it has its collider, sprite and label. The
		// navigation component then gives it the "recording" key.
		var navigation = (UIButton)Control(manager.DefaultPanel.gameObject, "Recording Button", typeof(UIButton));
		navigation.gameObject.AddComponent<NavigationButtonComponent>().NavigationKey = "recording";
		var editors = Child(_root, "Variable Editors").AddComponent<VariableEditorInitializer>();
		Wire(editors);
		// The SliderView goes under the initializer's object, not under a panel, which
		// SliderViewUnderTheEditorInitializer checks.
		Wire(Sub(editors.gameObject, typeof(SliderView)));
		var list = Find<ItemList>();
		Control(list.gameObject, "Grid", typeof(UIGrid));
		Control(list.gameObject, "Scroll View", typeof(UIScrollView));
		// Each row made from this template carries a UIDragScrollView. The list test uses that to
		// find rows, and takes the UIButton in the child named "Button".
		list.ListItemTemplate = EngineHost.CreateAsset("Row");
		list.ListItemTemplate.AddComponent<UIDragScrollView>();
		Control(list.ListItemTemplate, "Button", typeof(UIButton));
		list.HighlightColor = Red;
		_root.SetActive(true);
		// One frame lets the newly activated components run before the test acts.
		TestScene.Frames(1);
	}

	private static GameObject Child(GameObject parent, string name)
	{
		var child = new GameObject(name);
		child.transform.parent = parent.transform;
		return child;
	}

	private static PanelView AddPanel(string key, params Type[] subPanels)
	{
		var panel = Child(_root, key).AddComponent<PanelView>();
		panel.Key = key;
		foreach (var type in subPanels)
		{
			Wire(Sub(panel.gameObject, type));
		}
		return panel;
	}

	/// <summary>
	/// SliderView also gets a UISlider on its own object, because the slider test reads it with
	/// view.GetComponent&lt;UISlider&gt;().
	/// </summary>
	private static Component Sub(GameObject parent, Type type)
	{
		var view = Child(parent, type.Name).AddComponent(type);
		if (type == typeof(SliderView))
		{
			view.gameObject.AddComponent<UISlider>();
		}
		return view;
	}

	/// <summary>
	/// Fills the empty control fields of a view with a child control named after the field.
	/// </summary>
	private static void Wire(Component view)
	{
		foreach (var field in view.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
		{
			// Fields that are readonly or already set are skipped, as are fields that are neither
			// a GameObject nor a Component. The new child takes the field's name, so a field such
			// as PlayButton gets a child "PlayButton".
			if (!field.IsInitOnly && field.GetValue(view) == null && (field.FieldType == typeof(GameObject) || typeof(Component).IsAssignableFrom(field.FieldType)))
			{
				field.SetValue(view, Control(view.gameObject, field.Name, field.FieldType));
			}
		}
	}

	/// <summary>
	/// A control with its collider, sprite and label, the NGUI widget its component wraps, connected.
	/// </summary>
	private static object Control(GameObject parent, string name, Type type)
	{
		var gameObject = Child(parent, name);
		if (type == typeof(GameObject))
		{
			// A GameObject field gets a bare child with no widgets, such as LoopLengthRoot, whose
			// activeSelf the looping test checks.
			return gameObject;
		}
		var control = gameObject.AddComponent(type);
		gameObject.AddComponent<BoxCollider>();
		gameObject.AddComponent<UISprite>();
		// A control that is itself a UILabel serves as its own label, so no second UILabel is
		// added.
		var label = control as UILabel ?? gameObject.AddComponent<UILabel>();
		if (control is ToggleButtonComponent)
		{
			gameObject.AddComponent<UIButton>();
			((ToggleButtonComponent)control).ActiveLabel = "Active";
		}
		if (control is PopupListComponent)
		{
			// Connects the popup's onChange to the component, so setting UIPopupList.value in a
			// test reaches the model.
			EventDelegate.Add(gameObject.AddComponent<UIPopupList>().onChange, ((PopupListComponent)control).ItemSelected);
		}
		if (control is TextInputComponent)
		{
			var input = gameObject.AddComponent<UIInput>();
			input.label = label;
			// The input shows its text in the control's label. Its onChange reaches TextChanged,
			// so setting UIInput.value acts as typing.
			EventDelegate.Add(input.onChange, ((TextInputComponent)control).TextChanged);
		}
		return control;
	}

	private static TrackModel CreateTrack()
	{
		return TestScene.SignUpWithNewTrack("ngui@mail.example", "Panels");
	}

	private static void Press(KeyCode key)
	{
		// The key is held for exactly one frame, and the release is not followed by another frame.
		Input.SetKey(key, true);
		TestScene.Frames(1);
		Input.SetKey(key, false);
	}

	[Fact]
	public void NavigationButtonSwitchesPanels()
	{
		Build();
		var play = Panel("play");
		Assert.Same(play, PanelManager.Instance.ActiveView);
		Assert.True(Find<ToolbarView>().gameObject.activeInHierarchy);
		// The only navigation button in the play panel is the "recording" one Build added.
		play.GetComponentsInChildren<NavigationButtonComponent>().Single().GetComponent<UIButton>().Click();
		Assert.Same(Panel("recording"), PanelManager.Instance.ActiveView);
		Assert.False(play.gameObject.activeSelf);
		Assert.True(Panel("recording").gameObject.activeSelf);
		PanelManager.Instance.ShowTracksView();
		Assert.Same(Panel("trackedit"), PanelManager.Instance.ActiveView);
		// Only one panel is active after each switch; false excludes inactive panels from the
		// search.
		Assert.Single(_root.GetComponentsInChildren<PanelView>(false));
		Assert.Equal("", TestScene.Errors.ToString());
	}

	[Fact]
	public void KeyRegisteredTwiceShowsTheLaterPanel()
	{
		Build(true);
		// panels[0] is the first "play" panel and is still the default. panels[1] was registered
		// later and is the one ShowPlaybackView brings up.
		var panels = _root.GetComponentsInChildren<PanelView>(true).Where(panel => panel.Key == "play").ToArray();
		Assert.Same(panels[0], PanelManager.Instance.ActiveView);
		PanelManager.Instance.ShowPlaybackView();
		Assert.Same(panels[1], PanelManager.Instance.ActiveView);
		Assert.False(panels[0].gameObject.activeSelf);
	}

	[Fact]
	public void ToolbarRunsTheCommands()
	{
		Build();
		var track = CreateTrack();
		var toolbar = Find<ToolbarView>();
		var label = toolbar.PlayButton.GetComponent<UILabel>();
		// The first click pauses playback, so the button label offers "Play". The second click
		// turns it back to "Pause".
		toolbar.PlayButton.Click();
		Assert.Equal(PlaybackState.Paused, TrackPlayer.Instance.State.Value);
		Assert.Equal("Play", label.text);
		toolbar.PlayButton.Click();
		Assert.Equal("Pause", label.text);
		toolbar.VolumeSlider.value = 0.25f;
		Assert.Equal(0.25f, AudioPlayer.Instance.Volume);
		ProgressProvider.Instance.PlaybackInterval.Update(8, 16);
		// The interval is narrowed to 8–16 first, so PlayAll has to widen its end back to the full
		// track length.
		toolbar.PlayAllButton.Click();
		Assert.Equal(track.GetLengthBeats(), ProgressProvider.Instance.PlaybackInterval.GetEnd());
		toolbar.SaveButton.Click();
		// Three frames let the save complete before its version id is read.
		TestScene.Frames(3);
		var version = track.Metadata.GetTrackVersionId();
		Assert.NotEqual("", version);
		toolbar.RevertButton.Click();
		TestScene.Frames(3);
		// Revert loads a new track object, which must carry the saved version id.
		Assert.NotSame(track, TrackPlayer.Instance.Track);
		Assert.Equal(version, TrackPlayer.Instance.Track.Metadata.GetTrackVersionId());
		toolbar.ExitButton.Click();
		// Clicking No in the dialog still ends with QuitRequested set.
		UiScene.Find<YesNoDialog>().NoButton.PerformClick();
		Assert.True(EngineHost.QuitRequested);
		Assert.Equal("", TestScene.Errors.ToString());
	}

	[Fact]
	public void MaterialPopupsAndTempoFollowTheTrack()
	{
		Build();
		var view = Find<DynamicTrackPropertiesView>();
		// With no track, the + button and the popups take no input.
		view.BpmIncrementButton.Click();
		Assert.False(view.FeedbackMaterialSelection.collider.enabled);
		var track = CreateTrack();
		Assert.True(view.OutputMaterialSelection.collider.enabled);
		var feedback = view.FeedbackMaterialSelection.GetComponent<UIPopupList>();
		Assert.Equal(new[] { "Basic", "Curly", "Gnarlie" }, feedback.items);
		Assert.Equal(track.FeedbackMaterialComposite.Value, feedback.value);
		feedback.value = "Curly";
		Assert.Equal("Curly", track.FeedbackMaterialComposite.Value);
		view.OutputMaterialSelection.GetComponent<UIPopupList>().value = "Palette";
		Assert.Equal("Palette", track.OutputMaterialComposite.Value);
		view.BpmIncrementButton.Click();
		view.BpmIncrementButton.Click();
		view.BpmDecrementButton.Click();
		// Two increments and one decrement must leave 61 on both the track and the
		// ProgressProvider.
		Assert.Equal(61f, track.Metadata.BeatsPerMinute);
		Assert.Equal(61f, ProgressProvider.Instance.GetBeatsPerMinute());
		Assert.Equal("", TestScene.Errors.ToString());
	}

	[Fact]
	public void EditingModeButtonsAndKeys()
	{
		Build();
		CreateTrack();
		var view = Find<RecordingSettingsView>();
		var state = RecordingStateManager.Instance;
		Assert.False(view.CancelButton.gameObject.activeSelf);
		// Sampled mode turns on and shows the Cancel button. Cancel turns the mode off and hides
		// the button.
		view.SampledButton.GetComponent<UIButton>().Click();
		Assert.True(state.IsEditingSampled.Value);
		Assert.True(view.CancelButton.gameObject.activeSelf);
		view.CancelButton.Click();
		Assert.False(state.IsEditingSampled.Value);
		Assert.False(view.CancelButton.gameObject.activeSelf);
		Press(KeyCode.S);
		Assert.True(state.IsEditingSampled.Value);
		// C switches to constant mode and clears sampled mode, so the two are exclusive.
		Press(KeyCode.C);
		Assert.True(state.IsEditingConstant.Value);
		Assert.False(state.IsEditingSampled.Value);
		Assert.Equal("Active", view.ConstantButton.GetComponent<UILabel>().text);
		// With the only brush deleted no editor is active; C still toggles the mode.
		UiScene.Find<BrushesListBinder>().DeleteBrushButton.PerformClick();
		Assert.Null(VariableEditorManager.Instance.ActiveEditor.Value);
		Press(KeyCode.C);
		Assert.True(state.IsEditingConstant.Value);
		// Once the create panel is shown, S no longer turns on sampled mode.
		PanelManager.Instance.ShowCreateView();
		Press(KeyCode.S);
		Assert.False(state.IsEditingSampled.Value);
		Assert.Equal("", TestScene.Errors.ToString());
	}

	[Fact]
	public void LoopingTogglesSetTheTransform()
	{
		Build();
		var track = CreateTrack();
		var view = Find<TransformSettingsView>();
		var size = track.Brushes.First().Size;
		// Makes the first brush's size the edit target, so the toggles act on its first variable.
		EditTargetManager.Instance.EditTarget.Value = new ConnectorEditTarget(size);
		view.LoopingRepeat.value = true;
		var variable = size.Composite.GetFirstVariable();
		Assert.Equal(ProgressTransformType.Repeat, variable.ProgressTransform.TransformType);
		Assert.False(view.LoopingDisabled.value);
		Assert.True(view.LoopLengthRoot.activeSelf);
		view.LoopLengthInput.GetComponent<UIInput>().value = "2";
		Assert.Equal(2f, variable.ProgressTransform.GetLoopLength());
		// Unchecking Repeat alone leaves the Repeat transform in place. Only another toggle
		// changes it.
		view.LoopingRepeat.value = false;
		Assert.Equal(ProgressTransformType.Repeat, variable.ProgressTransform.TransformType);
		view.LoopingPingPong.value = true;
		Assert.Equal(ProgressTransformType.PingPong, variable.ProgressTransform.TransformType);
		// Disabling sets Linear, unchecks PingPong and hides the loop length field.
		view.LoopingDisabled.value = true;
		Assert.Equal(ProgressTransformType.Linear, variable.ProgressTransform.TransformType);
		Assert.False(view.LoopingPingPong.value);
		Assert.False(view.LoopLengthRoot.activeSelf);
		Assert.Equal("", TestScene.Errors.ToString());
	}

	[Fact]
	public void SliderViewUnderTheEditorInitializer()
	{
		Build();
		var track = CreateTrack();
		var view = Find<SliderView>();
		Assert.True(view.gameObject.activeInHierarchy);
		var mediator = track.Brushes.First().Size.GetMediator();
		// A drag before the mediator is assigned is dropped.
		view.GetComponent<UISlider>().value = 0.5f;
		view.Mediator = mediator;
		var values = new List<float>();
		mediator.SliderRawValueChanged += values.Add;
		view.GetComponent<UISlider>().value = 0.25f;
		view.CurrentValueInput.GetComponent<UIInput>().value = "3";
		// Only the 0.25 drag and the typed 3 arrive, as 1 and 3, so the 0.5 drag made before the
		// mediator was set sent nothing.
		Assert.Equal(new[] { 1f, 3f }, values);
		view.DecrementScaleButton.Click();
		Assert.Equal("2.00", view.MaxValueLabel.text);
		Assert.Equal("", TestScene.Errors.ToString());
	}

	[Fact]
	public void ListRowsFollowNamesAndHighlightTheClickedOne()
	{
		Build();
		var list = Find<ItemList>();
		var first = new Item { Name = "First" };
		var second = new Item { Name = "Second" };
		list.Show(first, second);
		// Finds each row by its UIDragScrollView from the template, then takes the button inside
		// that row.
		var rows = list.GetComponentsInChildren<UIDragScrollView>().Select(row => row.GetComponentInChildren<UIButton>()).ToArray();
		first.Name = "Renamed";
		Assert.Equal("Renamed", rows[0].GetComponent<UILabel>().text);
		rows[1].Click();
		rows[0].Click();
		// The clicked items arrive in click order, second then first.
		Assert.Equal(new[] { second, first }, list.Clicked);
		// Only the last clicked row keeps the highlight. The other row goes back to the list's
		// default colour.
		Assert.Equal(Red, rows[0].defaultColor);
		Assert.Equal(list.DefaultColor, rows[1].defaultColor);
		// A destroyed row no longer follows its item's name.
		var label = rows[0].GetComponent<UILabel>();
		list.Clear();
		// Destroying in Unity takes effect at the end of a frame, so one frame runs before the
		// renamed item is checked.
		TestScene.Frames(1);
		first.Name = "Gone";
		Assert.Equal("Renamed", label.text);
	}

	[Fact]
	public void ClicksReachThePrinterThroughTheMouseSource()
	{
		TestScene.Start(typeof(MouseClickListener), typeof(MouseClickPrinter));
		var listener = UICamera.fallThrough.GetComponent<MouseClickListener>();
		var source = (MouseInputSource)MouseInputSource.Instance;
		var moves = new List<Vector2D>();
		source.MouseMoved += moves.Add;
		// Half the width and a quarter of the height, which the printer later reports as (0.50,
		// 0.25).
		Input.SetMousePosition(new Vector3(Screen.width / 2f, Screen.height / 4f, 0));
		TestScene.Frames(1);
		Assert.Single(moves);
		// NGUI uses touch id -1 for the left mouse button and -2 for the right.
		UICamera.currentTouchID = -1;
		listener.OnPress(true);
		Assert.True(source.IsButtonDown(MouseButton.Left));
		// A repeated down is reported again, trips the assert and is kept twice; an up with no down sends nothing.
		listener.OnPress(true);
		listener.OnPress(false);
		listener.OnPress(false);
		Assert.False(source.IsButtonDown(MouseButton.Left));
		UICamera.currentTouchID = -2;
		listener.OnPress(false);
		UICamera.currentTouchID = -1;
		var printer = StartScene.Root.GetComponentsInChildren<MouseClickPrinter>(true).First();
		// The printer's private _messages list is read by reflection to see exactly what it
		// printed.
		var messages = (List<string>)typeof(MouseClickPrinter).GetField("_messages", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(printer);
		Assert.Equal(new[] { "Down Left (0.50, 0.25)", "Down Left (0.50, 0.25)", "Up Left (0.50, 0.25)", "Up Left (0.50, 0.25)" }, messages);
		Assert.Contains("Assertion failed", TestScene.Errors.ToString());
	}

	[Fact]
	public void WithoutNGuiTheListenerReadsTheMouseButton()
	{
		TestScene.Start();
		var listener = Child(StartScene.Root, "Listener");
		// Built inactive so UseNGui is false before the listener wakes. The listener then reads
		// the mouse button directly.
		listener.SetActive(false);
		listener.AddComponent<MouseClickListener>().UseNGui = false;
		listener.SetActive(true);
		var ups = 0;
		MouseInputSource.Instance.MouseUp += data => ups++;
		Input.SetMouseButton(0, true);
		TestScene.Frames(1);
		Assert.True(MouseInputSource.Instance.IsButtonDown(MouseButton.Left));
		Input.SetMouseButton(0, false);
		TestScene.Frames(1);
		Assert.Equal(1, ups);
		Assert.Equal("", TestScene.Errors.ToString());
	}

	[Fact]
	public void TooltipShowsForTheHoveredControl()
	{
		TestScene.Start();
		var gui = Child(StartScene.Root, "GUI");
		gui.AddComponent<dfGUIManager>();
		var tooltip = Child(gui, "Tooltip");
		var label = tooltip.AddComponent<dfLabel>();
		// The label's height of 30 plus 25 gives the 55 in the expected position below.
		label.Height = 30;
		// A negative delay: the tooltip's clock is real time, which a test does not wait for.
		tooltip.AddComponent<DemoFloatingTooltip>().TooltipDelay = -1;
		var button = Child(StartScene.Root, "Button").AddComponent<dfButton>();
		button.Tooltip = "Save the track";
		TestScene.Frames(1);
		Assert.False(label.IsVisible);
		dfInputManager.ControlUnderMouse = button;
		TestScene.Frames(1);
		// Hovering the button sets the tooltip text, but the label stays hidden until the mouse
		// has moved.
		Assert.Equal("Save the track", label.Text);
		Assert.False(label.IsVisible);
		Input.SetMousePosition(new Vector3(100, 300, 0));
		TestScene.Frames(1);
		dfInputManager.ControlUnderMouse = null;
		Assert.True(label.IsVisible);
		// Above the mouse by the label's height plus 25, in GUI coordinates (y down).
		Assert.Equal(new Vector3(100, Screen.height - 300 - 55, 0), label.RelativePosition);
		// With no control under the mouse, the next frame hides the label.
		TestScene.Frames(1);
		Assert.False(label.IsVisible);
	}
}
