/*
 * Builds a brush from a type code and keeps its inputs as connector fields, grouped into a
 * VariableGroup that also carries the brush's name. Create picks the concrete class from a type
 * table, sets Type, then builds the group and inserts the brush into the owning track's list, so a
 * brush is usable only after Create. The copy methods carry inputs over from another brush by
 * connector name, either sharing or duplicating their values.
 */
using System;
using System.Collections.Generic;

public class BrushModel : INamed, IRenameable
{
    private const string DefaultBrushName = "Brush";

	private TrackModel _owner;
	
    public readonly FloatConnector X = new FloatConnector("X", 0, -5, 5);
	public readonly FloatConnector Y = new FloatConnector("Y", 0, -5, 5);
    public readonly BoolConnector Visible = new BoolConnector("Visible", true);
    public readonly FloatConnector Size = new FloatConnector("Size", 0.5f, 0, 4);
    public readonly FloatConnector Sharpness = new FloatConnector("Sharpness", 0, 0, 1);

    public readonly FloatConnector ColorOffset = new FloatConnector("Color Offset", 0.3f, 0, 1);
    public readonly FloatConnector PaletteInterpolation = new FloatConnector("Palette", 1.0f, 0, 1);
    public readonly FloatConnector Iterations = new FloatConnector("Iterations", 1.0f, 0, 1);
    public readonly FloatConnector Opacity = new FloatConnector("Opacity", 1.0f, 0, 1);

    /// <summary>
    /// Airbrush and Pen map to the plain base class. Any type missing here fails the assert in
    /// Create and then throws on lookup.
    /// </summary>
    private static readonly Dictionary<BrushType, Type> BrushTypes = new Dictionary<BrushType, Type>
    {
        {BrushType.Airbrush, typeof (BrushModel)},
        {BrushType.SmoothAirbrush, typeof (SmoothAirbrushModel)},
        {BrushType.Pen, typeof (BrushModel)},
        {BrushType.Particle, typeof(ParticleBrushModel)},
        {BrushType.Ring, typeof (RingBrushModel)},
    };

    public event Notification<IRenameable> Renamed;

    /// <summary>
    /// Owner, connectors and group are set up before the insert at the end, so the brush is
    /// complete when it enters the track's list.
    /// </summary>
    protected virtual void CreateGroupAndAddToBrushes (TrackModel owner, string namePrefix, int brushIndex)
	{
		_owner = owner;
		
		var connectors = ConnectorBase.GetConnectorFields (this);
		Group = VariableGroup.Create(owner, namePrefix, GetEditTargets(connectors), connectors);

        Group.Renamed += InvokeRenamed;

        owner.Brushes.Insert (this, brushIndex);
	}

    /// <summary>
    /// Re-raises the group's rename with this brush as the sender.
    /// </summary>
    private void InvokeRenamed(IRenameable dummy)
    {
        DelegateUtility.SafeInvoke(Renamed, this);
    }

	public string Name
	{
		get { return Group.Name; }
		set { Group.Name = value; }
	}

    /// <summary>
    /// This is the brush's position in the owner's list. Renderers add it to a render queue base of
    /// 1001, so depth 2 draws at queue 1003.
    /// </summary>
    public int Depth
    {
        get
        {
            return _owner.Brushes.IndexOf (this);
        }
    }

    public BrushType Type { get; private set; }

    /// <summary>
    /// Sets StrokeEditTarget as a side effect and passes it to VariableGroup.CreateEditTargets
    /// along with the connectors.
    /// </summary>
    protected InputEditTarget[] GetEditTargets(IConnector[] connectors)
    {
        StrokeEditTarget = new StrokeEditTarget(this);
        return VariableGroup.CreateEditTargets(connectors, new InputEditTarget[] { StrokeEditTarget });
    }

    public VariableGroup Group { get; private set; }

    public string GetTypeName ()
    {
        return BrushTypeNameMapper.Instance.TypeToName (Type);
    }

    public override string ToString()
    {
        return Name;
    }

    public string GetName()
    {
        return Name;
    }

    public StrokeEditTarget StrokeEditTarget { get; private set; }

    public static BrushModel Create(TrackModel track, BrushType brushType)
    {
        return Create(track, brushType, DefaultBrushName);
    }

    public static BrushModel Create(TrackModel track, BrushType brushType, string baseName)
    {
        // The default index is the current count, so the brush is appended at the end.
        return Create(track, brushType, baseName, track.Brushes.Count);
    }

    public static BrushModel Create(TrackModel owner, BrushType brushType, int brushIndex)
    {
        return Create(owner, brushType, DefaultBrushName, brushIndex);
    }

    public static BrushModel Create(TrackModel owner, BrushType brushType, string baseName, int brushIndex)
    {
        DebugUtility.Assert (BrushTypes.ContainsKey (brushType));

        var type = BrushTypes [brushType];
        var brush = (BrushModel)Activator.CreateInstance (type);
        // Type is set before the brush is inserted, because the rendering controller picks a
        // renderer by this value when a brush is added.
        brush.Type = brushType;

		brush.CreateGroupAndAddToBrushes (owner, baseName, brushIndex);

        return brush;
    }

    /// <summary>
    /// Matches connectors by name and makes each match share the source's composite object, so
    /// later edits show in both brushes. Connectors with no match keep their own value.
    /// </summary>
    public void CopyVariableReferencesFrom(BrushModel sourceBrush)
    {
        foreach (var connector in Group.Connectors)
        {
            if (sourceBrush.Group.ConnectorExists (connector.GetName()))
            {
                var sourceConnector = sourceBrush.Group.GetConnectorByName (connector.GetName());
                connector.Composite = sourceConnector.Composite;
            }
        }
    }

    /// <summary>
    /// Uses the same name matching, but each matched composite is duplicated, so the two brushes
    /// can then change independently.
    /// </summary>
    public void CopyVariablesFrom(BrushModel sourceBrush)
    {
        foreach (var connector in Group.Connectors)
        {
            if (sourceBrush.Group.ConnectorExists (connector.GetName()))
            {
                var sourceConnector = sourceBrush.Group.GetConnectorByName (connector.GetName());
                connector.Composite = sourceConnector.Composite.Duplicate();
            }
        }
    }
}
