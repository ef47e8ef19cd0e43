/*
 * Builds in code the dfGUI hierarchy the program expects, under a UI Root child of the scene:
 * three dialogs, four views holding their binders as children, and offscreen renderers and
 * variable editors inside the editor view. Once these fixed parts are placed, Wire walks every
 * MonoBehaviour and fills each empty public control field, recursing into the controls it creates;
 * after that every ListControl gets a row prefab that is built and wired the same way. Find
 * returns the first component of a type anywhere under the root, inactive objects included.
 */
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;

/// <summary>
/// The dfGUI part of the scene as Unity's scene holds it: a ViewIndexer with the three dialogs and
/// the views, each a dfPanel with its binders. Every empty control field gets a child control named
/// after the field; fields that name a view, a binder or a singleton point at the one in the scene.
/// </summary>
public static class UiScene
{
	/// <summary>
	/// Set by Build and read by Find, so Find throws until Build has run.
	/// </summary>
	public static GameObject Root;

	public static void Build(GameObject scene)
	{
		Root = Child(scene, "UI Root");
		var indexer = Root.AddComponent<ViewIndexer>();
		Add(Root, "Yes No Dialog", typeof(YesNoDialog));
		Add(Root, "Track Loading Dialog", typeof(TrackLoadingDialog));
		Add(Root, "Ok Dialog", typeof(OkDialog));
		// View puts the first type and a dfPanel on the view object itself, and each further type
		// on its own child named after that type.
		View("Connecting View", typeof(ConnectingView));
		View("Login View", typeof(LoginView), typeof(LoginBinder), typeof(SignUpBinder));
		var tracks = View("Tracks View", typeof(TracksView), typeof(TracksToolbarBinder), typeof(VerticalTabsBinder),
			typeof(MyTracksListBinder), typeof(PublicTracksListBinder), typeof(InboxTracksListBinder),
			typeof(CreateNewTrackBinder), typeof(ViewNavigationBinder));
		var editor = View("Editor View", typeof(EditorView), typeof(EditorToolbarBinder), typeof(TrackPropertiesBinder),
			typeof(FriendSettingsBinder), typeof(BrushesListBinder), typeof(BrushPropertiesBinder),
			typeof(BackgroundPropertiesBinder), typeof(ColoringPropertiesBinder), typeof(EditorPropertyTabsBinder),
			typeof(RecordingSettingsBinder), typeof(LoopingSettingsBinder), typeof(TimelineBinder),
			typeof(PlaybackTimelineBinder), typeof(PreviewPlayerBinder), typeof(RenderingSettingsBinder),
			typeof(SelectedVariableBinder), typeof(VariableIntervalsControl), typeof(VolumeControl));
		Add(editor, "Video Renderer", typeof(OffscreenVideoRenderer));
		Add(editor, "Image Renderer", typeof(OffscreenImageRenderer));
		// Each variable editor binder sits on a child of the VariableEditorIndexer object.
		var editors = Add(editor, "Variable Editors", typeof(VariableEditorIndexer));
		foreach (var type in new[] { typeof(FloatEditorBinder), typeof(BooleanEditorBinder), typeof(PositionEditorBinder),
			typeof(StrokeEditorBinder), typeof(PaletteEditorBinder), typeof(StringEditorBinder), typeof(TextureEditorBinder) })
		{
			Add(editors, type.Name, type);
		}
		// Pages and buttons are paired by index and share their names, so button 2 shows page 2,
		// as the tab test checks.
		var tabs = Find<VerticalTabsBinder>();
		tabs.TabPages = new[] { Control<dfPanel>(tracks, "My Tracks"), Control<dfPanel>(tracks, "Public Tracks"), Control<dfPanel>(tracks, "Inbox") };
		tabs.SelectButtons = new[] { Control<dfButton>(tracks, "My Tracks"), Control<dfButton>(tracks, "Public Tracks"), Control<dfButton>(tracks, "Inbox") };
		tabs.DefaultTab = tabs.SelectButtons[0];
		var brushProperties = Find<BrushPropertiesBinder>();
		// One BrushPropertiesPanel per BrushType value, named after that value and targeting it.
		brushProperties.BrushProperties = Enum.GetValues(typeof(BrushType)).Cast<BrushType>().Select(type =>
		{
			var panel = Control<BrushPropertiesPanel>(brushProperties.gameObject, type.ToString());
			panel.TargetType = type;
			return panel;
		}).ToArray();
		// The brush rows show the brush names.
		var brushes = Find<BrushesListBinder>();
		// Set before Wire, which skips fields that already hold an object, so this field keeps a
		// NamedListControl instead of what Concrete would choose.
		brushes.BrushesScrollList = Control<NamedListControl>(brushes.gameObject, "BrushesScrollList");
		// Runs after every fixed part exists, so shared fields can find them; controls that Wire
		// adds are reached by its own recursion, not by this loop.
		foreach (var component in Root.GetComponentsInChildren<MonoBehaviour>(true))
		{
			Wire(component);
		}
		foreach (var list in Root.GetComponentsInChildren<ListControl>(true))
		{
			// Prefabs are made here because Wire skips every ListItemPrefab field.
			list.ListItemPrefab = Row(RowBinder(list));
		}
		indexer.DefaultView = Root.GetComponentsInChildren<ConnectingView>(true).First();
	}

	public static T Find<T>() where T : Component
	{
		// Includes inactive objects; with several matches it returns the first in hierarchy order,
		// and with none First throws InvalidOperationException.
		return Root.GetComponentsInChildren<T>(true).First();
	}

	private static GameObject View(string name, params Type[] types)
	{
		var view = Add(Root, name, types[0]);
		view.AddComponent<dfPanel>();
		foreach (var type in types.Skip(1))
		{
			Add(view, type.Name, type);
		}
		return view;
	}

	private static GameObject Child(GameObject parent, string name)
	{
		var child = new GameObject(name);
		child.transform.parent = parent.transform;
		return child;
	}

	private static GameObject Add(GameObject parent, string name, Type type)
	{
		var child = Child(parent, name);
		AddControl(child, type);
		return child;
	}

	private static T Control<T>(GameObject parent, string name) where T : Component
	{
		return Child(parent, name).AddComponent<T>();
	}

	/// <summary>
	/// Fills the empty public fields of a component with the controls that the scene would hold.
	/// </summary>
	private static void Wire(Component component)
	{
		foreach (var field in component.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
		{
			var type = field.FieldType;
			// Unity serializes an empty string or array, never null.
			if (!field.IsInitOnly && field.GetValue(component) == null && (type == typeof(string) || type.IsArray))
			{
				field.SetValue(component, type.IsArray ? Array.CreateInstance(type.GetElementType(), 0) : (object)"");
			}
			// Skips read-only fields, the row-prefab field, fields already holding an object, and
			// fields that are neither a GameObject nor a Component. A string or array field casts
			// to null here and is dropped by the type test.
			if (field.IsInitOnly || field.Name == "ListItemPrefab" || !(field.GetValue(component) as UnityEngine.Object == null)
				|| !(type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type)))
			{
				continue;
			}
			// Views, binders, frame renderers and any type with a public static Instance property
			// are not created; the field points at the first match under StartScene.Root, or stays
			// null if there is none.
			if (IsShared(type))
			{
				field.SetValue(component, StartScene.Root.GetComponentsInChildren(type, true).FirstOrDefault());
			}
			else if (type == typeof(GameObject))
			{
				// A GameObject field gets an empty child named after the field.
				field.SetValue(component, Child(component.gameObject, field.Name));
			}
			else
			{
				// Any other component gets a new child named after the field, carrying the
				// concrete type, and is wired in turn; the recursion stops at fields that are
				// already set or shared.
				var control = AddControl(Child(component.gameObject, field.Name), Concrete(type));
				field.SetValue(component, control);
				Wire(control);
			}
		}
	}

	/// <summary>
	/// Adds the component on top of the dfGUI control that it reads in its Awake.
	/// </summary>
	private static Component AddControl(GameObject gameObject, Type type)
	{
		// ColoredButtonControlBase subclasses and IconButton get a dfButton underneath,
		// CheckboxControl a dfCheckbox and SelectedVariableBinder a dfLabel; every other type is
		// added with no host control.
		var host = typeof(ColoredButtonControlBase).IsAssignableFrom(type) || type == typeof(IconButton) ? typeof(dfButton)
			: type == typeof(CheckboxControl) ? typeof(dfCheckbox) : type == typeof(SelectedVariableBinder) ? typeof(dfLabel) : null;
		if (host != null)
		{
			gameObject.AddComponent(host);
		}
		var control = gameObject.AddComponent(type);
		if (control is dfSlider)
		{
			((dfSlider)control).Thumb = Control<dfPanel>(gameObject, "Thumb");
		}
		return control;
	}

	private static Type Concrete(Type type)
	{
		// dfControl becomes dfPanel and a non-abstract type is kept as it is; otherwise the first
		// non-abstract type in the same assembly that is assignable to it is used, which depends
		// on GetTypes order, and First throws if there is none.
		return type == typeof(dfControl) ? typeof(dfPanel) : !type.IsAbstract ? type
			: type.Assembly.GetTypes().First(concrete => !concrete.IsAbstract && type.IsAssignableFrom(concrete));
	}

	private static bool IsShared(Type type)
	{
		return typeof(ViewBase).IsAssignableFrom(type) || typeof(BinderBase).IsAssignableFrom(type)
			|| typeof(FrameRenderer).IsAssignableFrom(type) || type.GetProperty("Instance", BindingFlags.Public | BindingFlags.Static | BindingFlags.FlattenHierarchy) != null;
	}

	private static Type RowBinder(ListControl list)
	{
		// The list's object name is the field name Wire gave it, so a field named TracksList gets
		// TrackItemBinder rows; any unknown name falls back to ListItemBinder.
		switch (list.name)
		{
			case "TracksList": return typeof(TrackItemBinder);
			case "FriendsList": return typeof(FriendListItemBinder);
			case "SharedToList": return typeof(UserListItemBinder);
			case "PalettesList": return typeof(PaletteListItemBinder);
			default: return typeof(ListItemBinder);
		}
	}

	/// <summary>
	/// A list row prefab: a dfPanel with the row's binder and a label.
	/// </summary>
	private static GameObject Row(Type binder)
	{
		// The prefab is made through EngineHost.CreateAsset rather than as a child of the scene,
		// and its binder is wired like scene components so its fields get child controls on the
		// prefab.
		var row = EngineHost.CreateAsset(binder.Name);
		row.AddComponent<dfPanel>();
		Wire(row.AddComponent(binder));
		Control<dfLabel>(row, "Label");
		return row;
	}
}
