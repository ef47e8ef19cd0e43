/*
 * Holds a track's material models by name. Each material is created through MaterialModelMapper on
 * first request. On release, the material is removed along with its variable group from the track.
 * The ReleaseUnused methods take the full set of names still in use and release every feedback or
 * coloring material outside that set.
 */
using System.Collections.Generic;
using System.Linq;

public class TrackMaterialCollection
{
    private readonly TrackModel _track;
    private readonly Dictionary<string, MaterialModel> _materials = new Dictionary<string, MaterialModel>();

    public TrackMaterialCollection(TrackModel track)
    {
        _track = track;
    }

    private static MaterialModelMapper ModelMapper { get { return MaterialModelMapper.Instance; } }

    public MaterialModel GetOrCreateMaterial(string materialName)
    {
        if (!_materials.ContainsKey(materialName))
        {
            CreateMaterial(materialName);
        }

        return _materials[materialName];
    }

    public void CreateMaterial(string materialName)
    {
        // Creating a name that already exists trips this assertion; GetOrCreateMaterial checks
        // first so it never reaches it.
        DebugUtility.Assert(!_materials.ContainsKey(materialName));

        _materials[materialName] = ModelMapper.CreateModel(materialName, _track);
    }

    public void ReleaseMaterial(string materialName)
    {
        // The dictionary indexer throws KeyNotFoundException for an unknown name.
        ReleaseMaterial(_materials[materialName]);
    }

    public void ReleaseMaterial(MaterialModel material)
    {
        DebugUtility.Assert(_materials.ContainsKey(material.GetName()));

        _materials.Remove(material.GetName());
        _track.VariableGroups.Remove(material.Group);
    }

    public FeedbackMaterialModel GetOrCreateFeedbackMaterial(string materialName)
    {
        // The cast throws InvalidCastException if the name already maps to a material of the other
        // kind.
        return ((FeedbackMaterialModel)GetOrCreateMaterial(materialName));
    }

    public ColoringMaterialModel GetOrCreateOutputMaterial(string materialName)
    {
        return ((ColoringMaterialModel)GetOrCreateMaterial(materialName));
    }

    public bool Contains(string materialName)
    {
        return _materials.ContainsKey(materialName);
    }

    public void ReleaseUnusedFeedbackMaterials(IEnumerable<string> usedMaterialNames)
    {
        // The names are copied to an array before anything is released, because ReleaseMaterial
        // removes entries from the dictionary being filtered.
        var currentMaterials = _materials.Where(pair => pair.Value is FeedbackMaterialModel).Select(pair => pair.Key).ToArray();
        // For example, feedback materials A and B with used names {A, C} release only B; C is not
        // in the collection and is ignored.
        var materialsToRemove = currentMaterials.Except(usedMaterialNames).ToArray();
        ReleaseMaterials(materialsToRemove);
    }

    private void ReleaseMaterials(IEnumerable<string> materialNames)
    {
        foreach (var materialName in materialNames)
        {
            ReleaseMaterial(materialName);
        }
    }

    public void ReleaseUnusedOutputMaterials(IEnumerable<string> usedMaterialNames)
    {
        var currentMaterials = _materials.Where(pair => pair.Value is ColoringMaterialModel).Select(pair => pair.Key).ToArray();
        var materialsToRemove = currentMaterials.Except(usedMaterialNames).ToArray();
        ReleaseMaterials(materialsToRemove);
    }
}
