/*
 * Holds a track's brushes in order and ties each one to the owning TrackModel. Every brush is
 * created through BrushModel.Create with that owner, and removing a brush also drops its variable
 * group from the track's VariableGroups. Name lookups compare brush names exactly.
 */
using System.Linq;

public class BrushesList : OrderableList<BrushModel>
{
    private readonly TrackModel _owner;

    public BrushesList(TrackModel owner)
    {
        _owner = owner;

        // Any removal that raises ItemRemoved, including the one inside ChangeBrushType, takes the
        // brush's group out of the owner's VariableGroups.
        ItemRemoved += RemoveBrushVariableGroup;
    }

    private void RemoveBrushVariableGroup(BrushModel brush)
    {
        _owner.VariableGroups.Remove(brush.Group);
    }

    public BrushModel CreateBrush()
    {
        return CreateBrush(BrushType.Airbrush);
    }

    public bool BrushExists(string name)
    {
        return _items.Any(brush => brush.GetName() == name);
    }

    public BrushModel GetBrushByName(string name)
    {
        return _items.FirstOrDefault(brush => brush.GetName() == name);
    }

    public BrushModel CreateBrush(BrushType brushType)
    {
        return BrushModel.Create(_owner, brushType);
    }

    public BrushModel CreateBrush(BrushType brushType, string brushName)
    {
        return BrushModel.Create(_owner, brushType, brushName);
    }

    public BrushModel ChangeBrushType(BrushModel brush, string brushTypeName)
    {
        return ChangeBrushType(brush, BrushTypeNameMapper.Instance.NameToType(brushTypeName));
    }

    public BrushModel ChangeBrushType(BrushModel brush, BrushType newBrushType)
    {
        DebugUtility.Assert(brush.Type != newBrushType);

        // The index is read before Remove and handed to BrushModel.Create with the new type, so
        // the replacement is tied to the old brush's position.
        var brushIndex = _items.IndexOf(brush);

        Remove(brush);

        var result = BrushModel.Create(_owner, newBrushType, brushIndex);
        // The old brush is already removed at this point, but its variable references and name are
        // still copied onto the replacement.
        result.CopyVariableReferencesFrom(brush);
        result.Name = brush.Name;

        return result;
    }

    public BrushModel Duplicate(BrushModel brush)
    {
        // Unlike ChangeBrushType, this copies variables rather than variable references, and it
        // leaves the original brush in place.
        BrushModel duplicate = BrushModel.Create(_owner, brush.Type, brush.Name);
        duplicate.CopyVariablesFrom(brush);
        return duplicate;
    }
}
