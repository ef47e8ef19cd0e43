/*
 * Build makes one inactive root, hangs every object under it through Add, then wires the
 * references between objects: the feedback camera into the initializer, target planes into both
 * cameras, edge and brush roots into the track renderer, and prefabs into each brush renderer.
 * Plane and Prefab give an object a Renderer whose shared material uses the shader found under the
 * object's name, and Materials and Texture fill the repositories. Add and Plane read the static
 * Root, so Build has to set it before they run.
 */
using GameSparks;
using UnityEngine;

/// <summary>
/// The objects that Unity's scene holds for the start, with blank placeholder assets. The scene is
/// built inactive and then activated, so Awake runs in the scene's execution order: the initializer
/// first, then the singleton behaviours, then the rest.
/// </summary>
public static class StartScene
{
	public static GameObject Root;

	public static GameObject Build()
	{
		Root = new GameObject("Scene");
		// Deactivated before any child exists, so no component wakes while fields such as the
		// initializer's FeedbackCamera are still unset.
		Root.SetActive(false);
		var initializer = Add<TrackEditorInitializer>("Initializer");
		var feedbackCamera = Add<FeedbackCamera>("Feedback Camera");
		feedbackCamera.TargetPlane = Plane("Feedback Plane");
		initializer.FeedbackCamera = feedbackCamera;
		Add<OutputCamera>("Output Camera").TargetPlane = Plane("Output Plane");
		Add<MainThreadQueue>("Main Thread Queue");
		Add<KeyCommandController>("Key Commands");
		Add<AudioPlayer>("Audio Player");
		Add<FeedbackMaterialRepository>("Feedback Materials").Assets = Materials("Basic", "Curly", "Gnarlie");
		Add<ColoringMaterialRepository>("Coloring Materials").Assets = Materials("Ducky", "2nd Order Nova", "Palette");
		Add<PaletteRepository>("Palettes").Assets = new Texture[] { Texture("Golden Scale"), Texture("Gold and Violet") };
		Add<TextureRepository>("Textures").Assets = new Texture[] { Texture("White Noise") };
		var trackRenderer = Add<TrackRenderer>("Track Renderer");
		trackRenderer.EdgesRoot = Plane("Edges");
		// This is the same material object the Edges plane renders with, not a copy.
		trackRenderer.FeedbackEdgeMaterial = trackRenderer.EdgesRoot.renderer.sharedMaterial;
		trackRenderer.BrushesRoot = new GameObject("Brushes").transform;
		trackRenderer.BrushesRoot.parent = Root.transform;
		Add<AirbrushTypeRenderer>("Airbrush").Prefab = Prefab("Airbrush");
		Add<SmoothAirbrushTypeRenderer>("Smooth Airbrush").Prefab = Prefab("Smooth Airbrush");
		Add<RingBrushTypeRenderer>("Ring").Prefab = Prefab("Ring");
		Add<ParticleBrushTypeRenderer>("Particle").Prefab = Prefab("Particle");
		var pen = Add<PenBrushTypeRenderer>("Pen");
		pen.Begin = Prefab("Pen Begin");
		pen.Middle = Prefab("Pen Middle");
		pen.End = Prefab("Pen End");
		Add<GameSparksUnity>("GameSparks");
		return Root;
	}

	public static T Add<T>(string name) where T : Component
	{
		var gameObject = new GameObject(name);
		gameObject.transform.parent = Root.transform;
		return gameObject.AddComponent<T>();
	}

	private static GameObject Plane(string name)
	{
		var plane = new GameObject(name);
		plane.transform.parent = Root.transform;
		plane.AddComponent<Renderer>().sharedMaterial = new Material(Shader.Find(name)) { name = name };
		return plane;
	}

	private static GameObject Prefab(string name)
	{
		// Unlike Plane, the prefab comes from EngineHost and is not parented to Root.
		var prefab = EngineHost.CreateAsset(name);
		prefab.AddComponent<Renderer>().sharedMaterial = new Material(Shader.Find(name)) { name = name };
		return prefab;
	}

	private static Material[] Materials(params string[] names)
	{
		var materials = new Material[names.Length];
		for (int i = 0; i < names.Length; i++)
		{
			materials[i] = new Material(Shader.Find(names[i])) { name = names[i] };
		}
		return materials;
	}

	private static Texture Texture(string name)
	{
		// Each placeholder is a 16 by 1 texture, and only the name tells them apart.
		return new Texture2D(16, 1) { name = name };
	}
}
