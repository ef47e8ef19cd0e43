/*
 * Creates material models by display name. The constructor builds one instance of each listed type
 * only to read its GetName and map that name to the type. CreateModel then makes a fresh instance,
 * builds its variable group for the owner and returns it. The typed wrappers cast the result to
 * the feedback or coloring base. The four constants take the default and alternate names from the
 * model classes' own Name constants.
 */
using System;
using System.Collections.Generic;

public class MaterialModelMapper : SingletonDependency<MaterialModelMapper> {
	public const string DefaultFeedbackMaterialName = BasicFeedbackMaterialModel.Name;
	public const string AlternateFeedbackMaterialName = CurlyMaterialModel.Name;
	public const string DefaultOutputMaterialName = DuckyMaterialModel.Name;
	public const string AlternateOutputMaterialName = PaletteMaterialModel.Name;

	private readonly Dictionary<string, Type> _modelTypesMap = new Dictionary<string, Type>();

	public MaterialModelMapper() {
		// The instances made here only supply names and never get a group; with equal names, the
		// later entry in ModelTypes wins.
		foreach (var type in ModelTypes) {
			var model = InstantiateModel(type);
			_modelTypesMap[model.GetName()] = type;
		}
	}

	/// <summary>
	/// Static initializers run before any instance constructor, so this array is filled when the
	/// constructor loops over it.
	/// </summary>
	private static readonly Type[] ModelTypes = {
		typeof(BasicFeedbackMaterialModel),
		typeof(GnarlieMaterialModel),
		typeof(CurlyMaterialModel),
		typeof(PaletteMaterialModel),
		typeof(DuckyMaterialModel),
		typeof(NovaMaterialModel)
	};

	private MaterialModel InstantiateModel(Type modelType) {
		// Each listed type needs a public parameterless constructor, or CreateInstance throws.
		return (MaterialModel)Activator.CreateInstance(modelType);
	}

	public ColoringMaterialModel CreateDefaultOutputModel(TrackModel owner) {
		return (ColoringMaterialModel)CreateModel(DefaultOutputMaterialName, owner);
	}

	public ColoringMaterialModel GetAlternateDefaultOutputModel(TrackModel owner) {
		return CreateOutputModel(AlternateOutputMaterialName, owner);
	}

	public FeedbackMaterialModel CreateDefaultFeedbackModel(TrackModel owner) {
		return CreateFeedbackModel(DefaultFeedbackMaterialName, owner);
	}

	public FeedbackMaterialModel GetAlternateDefaultFeedbackModel(TrackModel owner) {
		return CreateFeedbackModel(AlternateFeedbackMaterialName, owner);
	}

	public MaterialModel CreateModel(string materialName, TrackModel owner) {
		// If the assertion does not halt execution, the dictionary indexer throws
		// KeyNotFoundException for an unknown name.
		DebugUtility.Assert(_modelTypesMap.ContainsKey(materialName), "Failed to find material model named " + materialName);
		var model = InstantiateModel(_modelTypesMap[materialName]);
		model.CreateGroup(owner);
		return model;
	}

	/// <summary>
	/// The cast throws InvalidCastException when the name belongs to the other family, e.g.
	/// "Palette", because PaletteMaterialModel is a ColoringMaterialModel.
	/// </summary>
	public FeedbackMaterialModel CreateFeedbackModel(string materialName, TrackModel owner) {
		return (FeedbackMaterialModel)CreateModel(materialName, owner);
	}

	public ColoringMaterialModel CreateOutputModel(string materialName, TrackModel owner) {
		return (ColoringMaterialModel)CreateModel(materialName, owner);
	}
}
