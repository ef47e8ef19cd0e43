/*
 * Serializable snapshot of a track, with conversion in both directions. From a track it records
 * the two material composites, one BrushDto per brush keyed by group name, and, for each variable
 * group, only the connectors that are off their defaults. ToTrackModel rebuilds the track from the
 * material composites and recreates the brushes before filling groups, because filling walks the
 * new track's own groups. Missing groups, unknown connectors and entries that fail to convert are
 * logged and left at their defaults; none of them stops the load.
 */
using System.Collections.Generic;

public class TrackModelDto
{
    public int FormatVersion;
    public float LengthBeats;
    public StringCompositeDto FeedbackMaterial;
    public StringCompositeDto OutputMaterial;
    public Dictionary<string, Dictionary<string, CompositeDto>> Groups;
    public Dictionary<string, BrushDto> Brushes;

    public TrackModelDto()
    {
    }

    public TrackModelDto(TrackModel track)
    {
        FeedbackMaterial = (StringCompositeDto)track.FeedbackMaterialComposite.Serialize();
        OutputMaterial = (StringCompositeDto)track.OutputMaterialComposite.Serialize();
        SerializeBrushes(track.Brushes);
        SerializeVariableGroups(track.VariableGroups);
    }

    public TrackModel ToTrackModel()
    {
        var trackModel = new TrackModel((StringComposite)FeedbackMaterial.ToComposite(), (StringComposite)OutputMaterial.ToComposite());
        DeserializeBrushes(trackModel);
        DeserializeVariableGroups(trackModel);

        return trackModel;
    }

    private void SerializeBrushes(IEnumerable<BrushModel> brushes)
    {
        Brushes = new Dictionary<string, BrushDto>();

        foreach (var brush in brushes)
        {
            // Keyed by group name; two brushes whose groups share a name would leave only the last
            // one.
            Brushes[brush.Group.Name] = new BrushDto(brush);
        }
    }

    private void DeserializeBrushes(TrackModel track)
    {
        foreach (var brush in Brushes.Values)
        {
            // Each BrushDto creates its own brush inside the given track.
            brush.CreateBrush(track);
        }
    }

    private void SerializeVariableGroups(IEnumerable<VariableGroup> groups)
    {
        Groups = new Dictionary<string, Dictionary<string, CompositeDto>>();

        foreach (var group in groups)
        {
            Groups[group.Name] = SerializeVariables(group.Connectors);
        }
    }

    public static Dictionary<string, CompositeDto> SerializeVariables(IConnector[] connectors)
    {
        Dictionary<string, CompositeDto> variables = new Dictionary<string, CompositeDto>();

        foreach (var connector in connectors)
        {
            // Connectors still on their defaults are skipped, so on load they keep whatever
            // default the new track gives them.
            if (!connector.UsesDefault)
            {
                variables[connector.GetName()] = connector.Composite.Serialize();
            }
        }

        return variables;
    }

    private void DeserializeVariableGroups(TrackModel track)
    {
        foreach (var group in track.VariableGroups)
        {
            DeserializeVariables(group);
        }
    }

    private void DeserializeVariables(VariableGroup targetGroup)
    {
        // A group in the track but absent from the data keeps its defaults and logs a warning. A
        // group in the data with no matching track group is never visited.
        if (!Groups.ContainsKey(targetGroup.Name))
        {
            DebugUtility.LogWarning("Variable group " + targetGroup.Name + " was not found - using defaults.");
            return;
        }

        Dictionary<string, CompositeDto> variables = Groups[targetGroup.Name];

        foreach (var variableName in variables.Keys)
        {
            // Each variable is converted and applied on its own, so one bad entry is logged and
            // skipped while the rest still load.
            try
            {
                var variable = variables[variableName].ToComposite();
                ApplyVariable(targetGroup, variable, variableName);
            }
            catch (System.Exception exception)
            {
                DebugUtility.LogException("Failed to deserialize variable for " + variableName + ", using defaults.", exception);
            }
        }
    }

    private void ApplyVariable(VariableGroup targetGroup, IComposite variable, string connectorName)
    {
        // Upgraders are checked first, so a name they handle is rewritten onto current connectors
        // even if no connector has that old name.
        if (VariableUpgradeController.CheckUpgradeVariable(connectorName))
        {
            VariableUpgradeController.UpgradeVariable(targetGroup, variable, connectorName);
        }
        else if (!targetGroup.ConnectorExists(connectorName))
        {
            DebugUtility.LogWarning("Found variable " + connectorName + " for group " + targetGroup.Name + " but no corresponding connector exists.");
        }
        else
        {
            targetGroup.GetConnectorByName(connectorName).Composite = variable;
        }
    }
}
