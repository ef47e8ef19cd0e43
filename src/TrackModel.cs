/*
 * Models a track: tempo and length metadata, the feedback and coloring material connectors,
 * brushes, variable groups and materials, plus helpers to create, load and export tracks. The main
 * constructor wires these together in a fixed order. It adds the coloring and feedback groups,
 * creates a material for every distinct value of both material composites, and sets the current
 * state's materials from each composite's first variable. Loading goes from JSON text through
 * TrackModelDto. Export builds a new track whose materials and variables are the constant values
 * at a given beat.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class TrackModel : JsonSerializable
{
    public const float DefaultLength = 32f;
    public const float DefaultBeatsPerMinute = 60f;
    public const string Extension = ".track";

    public readonly ColoringVariableGroup ColoringGroup;
    public readonly FeedbackVariableGroup FeedbackGroup;
    public readonly BrushesList Brushes;
    public readonly TrackMaterialCollection Materials;

    /// <summary>
    /// The default tempo is passed as bpm; the main constructor then sets the length to
    /// DefaultLength.
    /// </summary>
    public TrackModel() : this(DefaultBeatsPerMinute, new StringComposite("Basic"), new StringComposite("Ducky"))
    {
    }

    public TrackModel(float length, float bpm) : this(bpm, new StringComposite("Basic"), new StringComposite("Ducky"))
    {
        // Runs after the main constructor has set DefaultLength, so the requested length replaces
        // it.
        Metadata.LengthBeats.Value = length;
    }

    public TrackModel(StringComposite feedback, StringComposite output) : this(DefaultBeatsPerMinute, feedback, output)
    {
    }

    /// <summary>
    /// Field initializers run before the main constructor's body, so these collections and
    /// connectors already exist when it uses them.
    /// </summary>
    public readonly ObservableList<VariableGroup> VariableGroups = new OrderableList<VariableGroup>();
    public readonly ObservableReference<string> SoundtrackName = new ObservableReference<string>(true);

    public readonly StringConnector FeedbackMaterial = new FeedbackMaterialConnector("Feedback");
    public readonly StringConnector OutputMaterial = new ColoringMaterialConnector("Coloring");

    public TrackModel(float bpm, StringComposite feedback, StringComposite output)
    {
        // Materials must exist before CreateMateirals and the GetOrCreate calls below, and
        // CurrentState before its materials are set.
        Brushes = new BrushesList(this);
        CurrentState = new TrackStateModel();
        Materials = new TrackMaterialCollection(this);
        Metadata = new TrackMetadata { BeatsPerMinute = bpm };
        Metadata.LengthBeats.Value = DefaultLength;

        FeedbackMaterial.Composite = feedback;
        OutputMaterial.Composite = output;
        FeedbackEditTarget = new ConnectorEditTarget(FeedbackMaterial);
        OutputEditTarget = new ConnectorEditTarget(OutputMaterial);

        ColoringGroup = new ColoringVariableGroup(this);
        FeedbackGroup = new FeedbackVariableGroup(this);

        // Export and TrackModelDto look up groups by name in freshly built tracks, so both of
        // these groups are present in every track.
        VariableGroups.Add(ColoringGroup);
        VariableGroups.Add(FeedbackGroup);

        CreateMateirals();

        // These casts throw if a composite's first variable is not a StringVariable. Its initial
        // value names the material selected at the start.
        var feedbackVariable = (StringVariable)feedback.GetFirstVariable();
        var outputVariable = (StringVariable)output.GetFirstVariable();
        // This finds the material CreateMateirals made for that initial value, or creates one if
        // the value is not among the composite's unique values.
        CurrentState.FeedbackMaterial.Value = Materials.GetOrCreateFeedbackMaterial(feedbackVariable.GetInitialValue());
        CurrentState.OutputMaterial.Value = Materials.GetOrCreateOutputMaterial(outputVariable.GetInitialValue());
    }

    public static TrackModel Create()
    {
        return new TrackModel(DefaultLength, DefaultBeatsPerMinute);
    }

    public static TrackModel CreateWithBrush(float length, float bpm, IConnector[] connectors)
    {
        var result = Create(length, bpm, connectors);
        result.Brushes.CreateBrush();
        return result;
    }

    public static TrackModel CreateWithBrush()
    {
        var result = Create();
        result.Brushes.CreateBrush();
        return result;
    }

    public static TrackModel Create(float length, float bpm, params IConnector[] connectors)
    {
        // The params array is empty rather than null when no connectors are passed. So Create(32,
        // 60) still adds a "test group", with no connectors.
        var result = new TrackModel(length, bpm);

        if (connectors != null)
        {
            result.CreateGroup("test group", connectors);
        }

        return result;
    }

    public TrackMetadata Metadata { get; set; }
    public SoundtrackModel Soundtrack { get; set; }

    public float GetLengthBeats()
    {
        return Metadata.LengthBeats.Value;
    }


    public ConnectorEditTarget OutputEditTarget { get; private set; }
    public ConnectorEditTarget FeedbackEditTarget { get; private set; }
    public StringComposite FeedbackMaterialComposite { get { return (StringComposite)FeedbackMaterial.Composite; } }
    public StringComposite OutputMaterialComposite { get { return (StringComposite)OutputMaterial.Composite; } }
    public TrackStateModel CurrentState { get; private set; }

    public VariableGroup GetGroupByName(string name)
    {
        // If no group matches, First throws InvalidOperationException.
        DebugUtility.Assert(GroupExists(name), "Failed to find group " + name);
        return VariableGroups.First(group => group.Name == name);
    }

    public bool GroupExists(string name)
    {
        return VariableGroups.Any(group => group.Name == name);
    }

    private void CreateGroup(string name, params IConnector[] connectors)
    {
        VariableGroup.Create(this, name, connectors);
    }

    protected override object CreateDto()
    {
        return new TrackModelDto(this);
    }

    public static TrackModel LoadFromText(string text)
    {
        var dto = JsonUtility.Deserialize<TrackModelDto>(text);
        // Text that deserializes to null yields null rather than a track.
        return dto != null ? dto.ToTrackModel() : null;
    }

    public static TrackModel LoadFromJsonMap(IDictionary<string, object> trackData)
    {
        // The map is turned back into JSON text so that both load paths share the same DTO
        // conversion.
        var text = JsonMapUtility.JsonMapToString(trackData);
        return LoadFromText(text);
    }

    private void CreateMateirals()
    {
        // GetUniqueValues keeps a name from being created twice within one composite.
        foreach (var materialName in FeedbackMaterialComposite.GetUniqueValues())
        {
            Materials.CreateMaterial(materialName);
        }

        foreach (var materialName in OutputMaterialComposite.GetUniqueValues())
        {
            Materials.CreateMaterial(materialName);
        }
    }

    public float BeatsToSeconds(float progressBeats)
    {
        // Uses the metadata's current tempo, so the result changes whenever BeatsPerMinute
        // changes.
        return MathUtility.BeatsToSeconds(progressBeats, Metadata.BeatsPerMinute);
    }

    public TrackModel Export(float progressBeats)
    {
        // the new track can only have constant values, not variables.
        var feedbackMaterial = new StringComposite(FeedbackMaterialComposite.GetValueAt(progressBeats));
        var outputMaterial = new StringComposite(OutputMaterialComposite.GetValueAt(progressBeats));
        // Building from single-value composites gives the export only the materials in use at
        // progressBeats, and its length stays at DefaultLength.
        var result = new TrackModel(Metadata.BeatsPerMinute, feedbackMaterial, outputMaterial);

        // The new track holds only the two standard groups here. Each is matched by name to this
        // track's group and filled with that group's values at progressBeats.
        foreach (VariableGroup group in result.VariableGroups)
        {
            VariableGroup originalGroup = GetGroupByName(group.Name);
            group.CopyAsConstants(originalGroup, progressBeats);
        }

        foreach (BrushModel originalBrush in Brushes)
        {
            // Each brush is recreated under the original brush's name and type, and its group is
            // then looked up by that same name.
            var groupName = originalBrush.Name;
            result.Brushes.CreateBrush(originalBrush.Type, groupName);
            VariableGroup group = result.GetGroupByName(groupName);
            group.CopyAsConstants(originalBrush.Group, progressBeats);
        }

        return result;
    }
}
