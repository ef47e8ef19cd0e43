/*
 * Exercises the brush editor through the scene's binders: buttons are clicked with PerformClick,
 * dropdowns and textboxes are set, and the results are read from the track model, the selection
 * and edit-target managers, the list rows and the renderers under TrackRenderer's brushes root.
 * Each test starts a fresh scene with a signed-up user and a new track, which opens with one
 * airbrush named "Brush". The static properties find the binders again on every access, so they
 * always follow the current scene. Drawing order is checked through render queues, asserted as
 * 1001 upward in list order.
 */
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

/// <summary>
/// The brush list and properties, the brush renderers, the property tabs, the feedback and colouring
/// materials, textures and palettes, driven through the editor view's controls.
/// </summary>
public class BrushTests
{
	/// <summary>
	/// Each test passes its own email, so the sign-ups never collide on an existing account.
	/// </summary>
	private static TrackModel OpenNewTrack(string email)
	{
		TestScene.Start();
		return TestScene.SignUpWithNewTrack(email, "Painter");
	}

	private static BrushesListBinder List { get { return UiScene.Find<BrushesListBinder>(); } }

	private static BrushPropertiesBinder Properties { get { return UiScene.Find<BrushPropertiesBinder>(); } }

	/// <summary>
	/// Null when nothing is selected, as the selection tests rely on.
	/// </summary>
	private static BrushModel Selected { get { return SelectionManager.Instance.SelectedBrush.Value; } }

	private static InputEditTarget EditTarget { get { return EditTargetManager.Instance.EditTarget.Value; } }

	private static ListItemBinder[] Rows
	{
		// Passing true includes inactive rows as well.
		get { return List.BrushesScrollList.GetComponentsInChildren<ListItemBinder>(true); }
	}

	private static string Label(ListItemBinder row)
	{
		// The row's first dfLabel, inactive ones included, holds the brush name the tests compare
		// against.
		return row.GetComponentsInChildren<dfLabel>(true).First().Text;
	}

	private static Renderer[] Instances(string name)
	{
		// Matches by GameObject name: airbrush and ring instances carry the brush's name, while
		// pen and particle pieces carry "(Clone)" names.
		return TrackRenderer.Instance.BrushesRoot.GetComponentsInChildren<Renderer>(true).Where(r => r.name == name).ToArray();
	}

	/// <summary>
	/// Casts the connector's first variable to FloatVariable, which throws InvalidCastException for
	/// a connector whose first variable is some other type.
	/// </summary>
	private static void SetConstant(IConnector connector, float value)
	{
		((FloatVariable)connector.Composite.GetFirstVariable()).SetConstant(value);
	}

	private static void ChangeType(string typeName)
	{
		// Picks the type by its dropdown value, then steps one frame before the caller's asserts.
		Properties.BrushTypeDropdown.DropdownList.SelectedValue = typeName;
		TestScene.Frames(1);
	}

	/// <summary>
	/// Clicks a select button of the editor, as the scene's parameter buttons do.
	/// </summary>
	private static void SelectConnector(string groupName, string connectorName)
	{
		// Builds a throwaway button under the UI root. The group name is the brush's name for
		// brush parameters, such as "Brush 2" with "Size", or a named group such as the colors
		// group.
		var gameObject = new GameObject(connectorName);
		gameObject.transform.parent = UiScene.Root.transform;
		var button = gameObject.AddComponent<dfButton>();
		var select = gameObject.AddComponent<SelectConnectorButton>();
		select.GroupName = groupName;
		select.ConnectorName = connectorName;
		button.PerformClick();
	}

	[Fact]
	public void AddBrushCreatesAVisibleSelectedBrushWithItsRowAndInstance()
	{
		var track = OpenNewTrack("add@mail.example");
		List.AddBrushButton.PerformClick();
		TestScene.Frames(1);

		// The new brush is appended at index 1 and named "Brush 2", after the existing "Brush".
		var added = track.Brushes[1];
		Assert.Equal("Brush 2", added.Name);
		Assert.Same(added, Selected);
		Assert.Equal(new[] { "Brush", "Brush 2" }, Rows.Select(Label));
		Assert.True(added.Visible.CurrentValue);
		var instance = Instances("Brush 2").Single();
		Assert.True(instance.gameObject.activeSelf);
		// Second in the list, so its render queue is 1002; the first brush has 1001.
		Assert.Equal(1002, instance.sharedMaterial.renderQueue);
		Assert.Equal("", TestScene.Errors.ToString());
	}

	[Fact]
	public void DeleteBrushRemovesItAndSelectsTheNext()
	{
		var track = OpenNewTrack("delete@mail.example");
		// A second brush list mediator given its brushes before any list control, an order that
		// SetScrollList allows; the delete reaches it, and so does clearing it.
		var lazy = new BrushesListMediator();
		lazy.SetSourceCollection(track.Brushes);
		List.AddBrushButton.PerformClick();
		// Selects the first brush so that the delete removes it.
		Rows.First(row => Label(row) == "Brush").Control.PerformClick();
		List.DeleteBrushButton.PerformClick();
		TestScene.Frames(1);
		lazy.ClearSourceCollection();

		Assert.Equal("Brush 2", track.Brushes.Single().Name);
		// The remaining brush, now at index 0, is selected and its stroke target becomes the edit
		// target.
		Assert.Same(track.Brushes[0], Selected);
		Assert.Same(track.Brushes[0].StrokeEditTarget, EditTarget);
		Assert.Equal(new[] { "Brush 2" }, Rows.Select(Label));
		Assert.Empty(Instances("Brush"));
		// Deleting also removes the variable group named after the brush.
		Assert.False(track.GroupExists("Brush"));
		// Moving up to index 0 gives Brush 2 render queue 1001.
		Assert.Equal(1001, Instances("Brush 2").Single().sharedMaterial.renderQueue);

		// Smoothing on the middle of two smooth airbrushes and an airbrush: deleting the middle one
		// selects the airbrush, which has no Smoothing, and leaves no edit target on the first brush.
		ChangeType("Smooth Airbrush");
		List.AddBrushButton.PerformClick();
		ChangeType("Smooth Airbrush");
		var middle = Selected;
		List.AddBrushButton.PerformClick();
		Rows.First(row => Label(row) == middle.Name).Control.PerformClick();
		SelectConnector(middle.Name, "Smoothing");
		List.DeleteBrushButton.PerformClick();
		// Before the delete the list is Brush 2, middle, and the last added brush; with middle
		// gone, the last one moves to index 1 and is the one selected.
		Assert.Same(track.Brushes[1], Selected);
		Assert.Null(EditTarget);
		Assert.Equal("", TestScene.Errors.ToString());
	}

	[Fact]
	public void DuplicateBrushCopiesItsDataIndependently()
	{
		var track = OpenNewTrack("duplicate@mail.example");
		var original = track.Brushes[0];
		// Size is set to 2 before duplicating, so the copy starts at 2.
		SetConstant(original.Size, 2);
		List.DuplicateBrushButton.PerformClick();
		TestScene.Frames(1);

		var copy = Selected;
		Assert.NotSame(original, copy);
		Assert.Equal("Brush 2", copy.Name);
		Assert.Equal(2, copy.Size.CurrentValue);
		// Changing the copy to 3 must leave the original at 2, and each instance's x scale follows
		// its own brush's Size.
		SetConstant(copy.Size, 3);
		TestScene.Frames(1);
		Assert.Equal(2, original.Size.CurrentValue);
		Assert.Equal(2, Instances("Brush").Single().transform.localScale.x);
		Assert.Equal(3, Instances("Brush 2").Single().transform.localScale.x);
		Assert.Equal("", TestScene.Errors.ToString());
	}

	[Fact]
	public void MovingABrushChangesTheDrawingOrderAndTheRows()
	{
		var track = OpenNewTrack("reorder@mail.example");
		List.AddBrushButton.PerformClick();
		// The added brush starts at the bottom; after both presses the order is Brush 2 then
		// Brush.
		List.MoveBrushUpButton.PerformClick();
		List.MoveBrushUpButton.PerformClick();

		Assert.Equal(new[] { "Brush 2", "Brush" }, track.Brushes.Select(brush => brush.Name));
		Assert.Equal(1001, Instances("Brush 2").Single().sharedMaterial.renderQueue);
		Assert.Equal(1002, Instances("Brush").Single().sharedMaterial.renderQueue);
		// The top brush's row sits at ZOrder 0.
		Assert.Equal(0, Rows.First(row => Label(row) == "Brush 2").Control.ZOrder);
		List.MoveBrushDownButton.PerformClick();
		Assert.Equal(new[] { "Brush", "Brush 2" }, track.Brushes.Select(brush => brush.Name));
		Assert.Equal(1002, Instances("Brush 2").Single().sharedMaterial.renderQueue);
	}

	[Fact]
	public void SelectingARowShowsTheBrushAndKeepsTheEditedParameter()
	{
		var track = OpenNewTrack("select@mail.example");
		List.AddBrushButton.PerformClick();
		ChangeType("Ring");
		SelectConnector("Brush 2", "Size");
		Rows.First(row => Label(row) == "Brush").Control.PerformClick();

		var first = track.Brushes[0];
		Assert.Same(first, Selected);
		Assert.Equal("Brush", Properties.BrushNameInput.TextInput.Text);
		Assert.Equal("Airbrush", Properties.BrushTypeDropdown.DropdownList.SelectedValue);
		// The Size edit target follows the selection to the parameter of the same name in the
		// first brush's group, and only the airbrush panel is visible.
		Assert.Same(first.Group.GetEditTargetByName("Size"), EditTarget);
		Assert.Equal(new[] { BrushType.Airbrush }, Properties.BrushProperties.Where(panel => panel.GetComponent<dfPanel>().IsVisible).Select(panel => panel.TargetType));

		// The list's mediator steps the selection with wrap-around, also from no selection, and an
		// empty list selects nothing.
		var mediator = (BrushesListMediator)typeof(BrushesListBinder).GetField("_mediator", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(List);
		// With two brushes selected on the first, previous wraps to index 1; from no selection,
		// previous lands on the last brush and next on the first.
		mediator.SelectPrevious();
		Assert.Same(track.Brushes[1], Selected);
		SelectionManager.Instance.SelectedBrush.Value = null;
		mediator.SelectPrevious();
		Assert.Same(track.Brushes[1], Selected);
		SelectionManager.Instance.SelectedBrush.Value = null;
		mediator.SelectNext();
		Assert.Same(first, Selected);
		// This mediator has a selection but no brushes, so SelectNext leaves the selection null.
		var empty = new BrushesListMediator();
		var emptySelection = new ObservableReference<BrushModel>();
		empty.SetSelectionObservable(emptySelection);
		empty.SelectNext();
		Assert.Null(emptySelection.Value);
		Assert.Equal("", TestScene.Errors.ToString());
	}

	[Fact]
	public void RenamingABrushRenamesItsRow()
	{
		var track = OpenNewTrack("rename@mail.example");
		var input = Properties.BrushNameInput.TextInput;
		// Typing alone does not rename; Submit commits the name to the brush, its group and its
		// row.
		input.TypeText("Comet");
		input.Submit();

		Assert.Equal("Comet", track.Brushes[0].Name);
		Assert.True(track.GroupExists("Comet"));
		Assert.Equal(new[] { "Comet" }, Rows.Select(Label));
		Assert.Equal("", TestScene.Errors.ToString());
	}

	[Fact]
	public void ChangingTheTypeReplacesTheBrushInPlace()
	{
		var track = OpenNewTrack("type@mail.example");
		List.AddBrushButton.PerformClick();
		Rows.First(row => Label(row) == "Brush").Control.PerformClick();
		var old = Selected;
		// Clearing the dropdown's selection reports nothing back and changes no type.
		Properties.BrushTypeDropdown.ClearSelection();
		Assert.Same(old, Selected);
		ChangeType("Ring");

		var ring = (RingBrushModel)track.Brushes[0];
		Assert.Same(ring, Selected);
		Assert.Equal("Brush", ring.Name);
		// The ring takes the airbrush's index and name and shares the same Size composite, so the
		// parameter data carries over.
		Assert.Same(old.Size.Composite, ring.Size.Composite);
		Assert.Equal(new[] { BrushType.Ring }, Properties.BrushProperties.Where(panel => panel.GetComponent<dfPanel>().IsVisible).Select(panel => panel.TargetType));
		var instance = Instances("Brush").Single();
		// The new ring's material shows thickness 0.4 before any change, and queue 1001 as the
		// first brush.
		Assert.Equal(0.4f, instance.sharedMaterial.GetFloat("_thickness"));
		Assert.Equal(1001, instance.sharedMaterial.renderQueue);
		Assert.Equal("", TestScene.Errors.ToString());
	}

	[Fact]
	public void EveryBrushTypeIsDrawnEachFrameFromItsParameters()
	{
		var track = OpenNewTrack("draw@mail.example");
		var brush = track.Brushes[0];
		// Airbrush mapping: X sets local x, Size the scale, Sharpness the _sharpness float and
		// Opacity the alpha of _color, while z stays at -0.1.
		SetConstant(brush.X, 1);
		SetConstant(brush.Size, 2);
		SetConstant(brush.Sharpness, 0.3f);
		SetConstant(brush.Opacity, 0.5f);
		TestScene.Frames(1);
		var airbrush = Instances("Brush").Single();
		Assert.Equal(new Vector3(1, 0, -0.1f), airbrush.transform.localPosition);
		Assert.Equal(2, airbrush.transform.localScale.x);
		Assert.Equal(0.3f, airbrush.sharedMaterial.GetFloat("_sharpness"));
		Assert.Equal(0.5f, airbrush.sharedMaterial.GetColor("_color").a);

		ChangeType("Smooth Airbrush");
		// The smooth airbrush eases toward X: after 30 frames at 3 and one frame at 1 it is still
		// between 2.5 and 2.99, and after 60 more frames it is within 1 to 1.2.
		SetConstant(Selected.X, 3);
		TestScene.Frames(30);
		SetConstant(Selected.X, 1);
		TestScene.Frames(1);
		var smooth = Instances("Brush").Single().transform;
		Assert.InRange(smooth.localPosition.x, 2.5f, 2.99f);
		TestScene.Frames(60);
		Assert.InRange(smooth.localPosition.x, 1, 1.2f);

		ChangeType("Pen");
		// With X at 3 the pen's pieces are checked at begin 4, middle 2 with scale 1, and end 0.
		SetConstant(Selected.X, 3);
		TestScene.Frames(1);
		var middle = Instances("Pen Middle(Clone)").Single().transform;
		// The third argument makes xUnit compare both values rounded to three decimals.
		Assert.Equal(2, middle.localPosition.x, 3);
		Assert.Equal(1, middle.localScale.x, 3);
		Assert.Equal(4, Instances("Pen Begin(Clone)").Single().transform.localPosition.x, 3);
		Assert.Equal(0, Instances("Pen End(Clone)").Single().transform.localPosition.x, 3);

		ChangeType("Particle");
		// The particle array is found once and reused across frames, so the same objects are
		// compared before and after.
		var particles = Instances("Particle(Clone)");
		Assert.Equal(50, particles.Count(particle => particle.enabled));
		var before = particles.Select(particle => particle.transform.localPosition).ToArray();
		TestScene.Frames(1);
		Assert.NotEqual(before, particles.Select(particle => particle.transform.localPosition));
		// Lowering ParticleCount to 10 leaves only 10 of the 50 renderers enabled, checked without
		// stepping a frame.
		SetConstant(((ParticleBrushModel)Selected).ParticleCount, 10);
		Assert.Equal(10, particles.Count(particle => particle.enabled));

		ChangeType("Ring");
		SetConstant(((RingBrushModel)Selected).Thickness, 0.7f);
		Assert.Equal(0.7f, Instances("Brush").Single().sharedMaterial.GetFloat("_thickness"));
		// After the switch to Ring, no particle objects remain under the brushes root.
		Assert.Empty(Instances("Particle(Clone)"));
		Assert.Equal("", TestScene.Errors.ToString());
	}

	[Fact]
	public void ParticlesShrinkWithTheEdgeLikeOtherBrushes()
	{
		var track = OpenNewTrack("particle@mail.example");
		List.AddBrushButton.PerformClick();
		ChangeType("Particle");
		// Every brush goes to (1, 2) with Size 0; the asserts expect the brushes root at scale 0.9
		// and each particle at the airbrush's world position.
		foreach (var brush in track.Brushes)
		{
			SetConstant(brush.X, 1);
			SetConstant(brush.Y, 2);
			SetConstant(brush.Size, 0);
		}
		TestScene.Frames(1);

		Assert.Equal(0.9f, TrackRenderer.Instance.BrushesRoot.localScale.x, 3);
		var airbrush = Instances("Brush").Single().transform.position;
		Assert.All(Instances("Particle(Clone)"), particle => Assert.Equal(airbrush, particle.transform.position));
	}

	[Fact]
	public void DrawingOrderFollowsTheListForEveryBrushType()
	{
		var track = OpenNewTrack("order@mail.example");
		List.AddBrushButton.PerformClick();
		ChangeType("Pen");
		List.AddBrushButton.PerformClick();
		ChangeType("Particle");

		var pen = Instances("Pen Middle(Clone)").Single().sharedMaterial;
		var particles = Instances("Particle(Clone)").First().sharedMaterial;
		// List order Brush, pen, particle gives queues 1001, 1002 and 1003; only the first
		// particle's material is checked.
		Assert.Equal(new[] { 1001, 1002, 1003 }, new[] { Instances("Brush").Single().sharedMaterial.renderQueue, pen.renderQueue, particles.renderQueue });
		// Moving the particle brush up swaps it with the pen, which gives pen 1003 and particles
		// 1002.
		List.MoveBrushUpButton.PerformClick();
		Assert.Equal(new[] { 1003, 1002 }, new[] { pen.renderQueue, particles.renderQueue });
	}

	[Fact]
	public void BrushNamesStayUnique()
	{
		var track = OpenNewTrack("names@mail.example");
		// Two duplicates of "Brush" must produce three distinct names.
		List.DuplicateBrushButton.PerformClick();
		List.DuplicateBrushButton.PerformClick();
		Assert.Equal(3, track.Brushes.Select(brush => brush.Name).Distinct().Count());

		var input = Properties.BrushNameInput.TextInput;
		var name = Selected.Name;
		// A name equal to the colors group's is refused: the brush keeps its name and the textbox
		// shows that name again.
		input.TypeText(ColoringVariableGroup.ColorsGroupName);
		input.Submit();
		Assert.Equal(name, Selected.Name);
		Assert.Equal(name, input.Text);
		ChangeType("Pen");
		Assert.Equal(name, Selected.Name);
		// Group names across the whole track must stay distinct after the type change too.
		Assert.Equal(track.VariableGroups.Count, track.VariableGroups.Select(group => group.Name).Distinct().Count());
	}

	[Fact]
	public void TheTabsChooseWhatThePropertyAreaEdits()
	{
		var track = OpenNewTrack("tabs@mail.example");
		var tabs = UiScene.Find<EditorPropertyTabsBinder>().Tabstrip;
		// Tab 1 edits the feedback target with the string editor, tab 2 the output target with its
		// material choices, and tab 0 the selected brush's stroke.
		tabs.SelectedIndex = 1;
		Assert.Same(track.FeedbackEditTarget, EditTarget);
		Assert.Same(UiScene.Find<StringEditorBinder>(), VariableEditorManager.Instance.ActiveEditor.Value);
		tabs.SelectedIndex = 2;
		Assert.Same(track.OutputEditTarget, EditTarget);
		Assert.True(VariableEditorManager.Instance.EditorExists(track.OutputMaterial));
		Assert.Equal(new[] { "Ducky", "2nd Order Nova", "Palette" }, UiScene.Find<StringEditorBinder>().TextureSelection.DropdownList.Items);
		tabs.SelectedIndex = 0;
		Assert.Same(track.Brushes[0].StrokeEditTarget, EditTarget);
		Assert.Same(UiScene.Find<StrokeEditorBinder>(), VariableEditorManager.Instance.ActiveEditor.Value);
		Assert.Equal("", TestScene.Errors.ToString());
	}

	[Fact]
	public void ChoosingAFeedbackMaterialDrawsItAndShowsItsPanel()
	{
		var track = OpenNewTrack("feedback@mail.example");
		UiScene.Find<EditorPropertyTabsBinder>().Tabstrip.SelectedIndex = 1;
		// Setting SelectedValue picks Gnarlie in the same way the dropdown would.
		UiScene.Find<StringEditorBinder>().TextureSelection.DropdownList.SelectedValue = "Gnarlie";
		TestScene.Frames(1);

		Assert.Equal("Gnarlie", track.CurrentState.FeedbackMaterial.Value.GetName());
		Assert.Equal("Gnarlie", FeedbackCamera.Instance.TargetPlane.renderer.sharedMaterial.name);
		var panels = UiScene.Find<BackgroundPropertiesBinder>();
		Assert.True(panels.GnarliePropertiesPanel.IsVisible);
		Assert.False(panels.CurlyPropertiesPanel.IsVisible);
		Assert.Equal("", TestScene.Errors.ToString());
	}

	[Fact]
	public void ChoosingAColoringMaterialDrawsItAndShowsItsPanel()
	{
		var track = OpenNewTrack("coloring@mail.example");
		var panels = UiScene.Find<ColoringPropertiesBinder>();
		Assert.True(panels.DuckyPropertiesPanel.IsVisible);
		Assert.False(panels.NovaPropertiesPanel.IsVisible);
		// Visiting tab 1 and then tab 2 leaves the string editor's dropdown bound to the output
		// material.
		UiScene.Find<EditorPropertyTabsBinder>().Tabstrip.SelectedIndex = 1;
		UiScene.Find<EditorPropertyTabsBinder>().Tabstrip.SelectedIndex = 2;
		var dropdown = UiScene.Find<StringEditorBinder>().TextureSelection.DropdownList;
		dropdown.SelectedValue = "2nd Order Nova";
		// A feedback key at 0.1 is added after the output pick; five frames later the output
		// dropdown must still read Nova.
		track.FeedbackMaterialComposite.AddVariable(0.1f, new StringVariable("Curly"));
		TestScene.Frames(5);

		Assert.Equal("2nd Order Nova", dropdown.SelectedValue);

		Assert.Equal("2nd Order Nova", track.CurrentState.OutputMaterial.Value.GetName());
		Assert.Equal("2nd Order Nova", OutputCamera.Instance.TargetPlane.renderer.sharedMaterial.name);
		Assert.True(panels.NovaPropertiesPanel.IsVisible);
		Assert.False(panels.DuckyPropertiesPanel.IsVisible);
		Assert.Equal("", TestScene.Errors.ToString());
	}

	[Fact]
	public void ChoosingATextureSetsTheMaterialTexture()
	{
		var track = OpenNewTrack("texture@mail.example");
		var textures = new GameObject("Textures");
		textures.SetActive(false);
		// The assets are assigned while the object is inactive, so they are in place when
		// activation wakes the repository.
		textures.AddComponent<TextureRepository>().Assets = new Texture[] { new Texture2D(4, 4) { name = TextureRepository.NoiseTextureName }, new Texture2D(4, 4) { name = "Clouds" } };
		textures.SetActive(true);
		// Nothing in the program creates a texture parameter yet: the test makes a group with one.
		var connector = new TextureConnector("Noise", TextureRepository.DefaultTextureName, "_noise");
		// Registers the connector's group on the track and subscribes the material, so a chosen
		// texture reaches _noise.
		VariableGroup.Create(track, "Noise Group", new IConnector[] { connector });
		var material = new Material(Shader.Find("Noise"));
		connector.SubscribeMaterial(new MaterialRenderer(material));
		SelectConnector("Noise Group", "Noise");
		var editor = UiScene.Find<TextureEditorBinder>();
		Assert.Same(editor, VariableEditorManager.Instance.ActiveEditor.Value);
		// The editor opens with NoiseTextureName selected.
		Assert.Equal(TextureRepository.NoiseTextureName, editor.TextureSelection.DropdownList.SelectedValue);
		editor.TextureSelection.DropdownList.SelectedValue = "Clouds";
		TestScene.Frames(1);

		Assert.Equal("Clouds", connector.CurrentValue);
		Assert.Equal("Clouds", material.GetTexture("_noise").name);
		Assert.Equal("", TestScene.Errors.ToString());
	}

	[Fact]
	public void PickingAPaletteSetsTheColoringMaterial()
	{
		var track = OpenNewTrack("palette@mail.example");
		SelectConnector(ColoringVariableGroup.ColorsGroupName, "Secondary Palette");
		var editor = UiScene.Find<PaletteEditorBinder>();
		Assert.Same(editor, VariableEditorManager.Instance.ActiveEditor.Value);
		// Palette rows are read with inactive ones included.
		var rows = editor.PalettesList.GetComponentsInChildren<PaletteListItemBinder>(true);
		Assert.Equal(new[] { "Golden Scale", "Gold and Violet" }, rows.Select(row => row.TextureSprite.Texture.name));
		// Clicking the Golden Scale row sets both the secondary palette value and the output
		// material's _secondaryPalette texture.
		rows.First(row => row.TextureSprite.Texture.name == "Golden Scale").Control.PerformClick();
		TestScene.Frames(1);

		Assert.Equal("Golden Scale", track.ColoringGroup.SecondaryPaletteTexture.CurrentValue);
		Assert.Equal("Golden Scale", OutputCamera.Instance.TargetPlane.renderer.sharedMaterial.GetTexture("_secondaryPalette").name);
		Assert.Equal("", TestScene.Errors.ToString());
	}
}
