using System.Collections.Generic;
using System.Linq;

/// <summary>
/// A named set of connectors (a brush, a material or a built-in group of the track) with the edit
/// targets that select them in the editor. Saved tracks key groups by name.
/// </summary>
public class VariableGroup : IRenameable
{
    private string _name;
    private InputEditTarget[] _editTargets;

    protected VariableGroup(TrackModel owner)
    {
    }

    public event Notification<IRenameable> Renamed;

    public string Name
    {
        get { return _name; }
        set
        {
            _name = value;
            DelegateUtility.SafeInvoke(Renamed, this);
        }
    }

    public IConnector[] Connectors { get; private set; }

    /// <summary>
    /// Setting the targets makes this group their owner.
    /// </summary>
    public InputEditTarget[] EditTargets
    {
        get { return _editTargets; }
        protected set
        {
            _editTargets = value;
            foreach (var editTarget in _editTargets)
            {
                editTarget.Owner = this;
            }
        }
    }

    private static ProgressProvider ProgressProvider
    {
        get { return ProgressProvider.Instance; }
    }

    protected void Initialize(string name, IConnector[] connectors)
    {
        _name = name;
        Connectors = connectors;
    }

    public static VariableGroup Create(TrackModel owner, string name, IConnector[] connectors)
    {
        return Create(owner, name, CreateEditTargets(connectors, null), connectors);
    }

    /// <summary>
    /// Adds the group to the owner's groups. A name already taken there gets a number appended
    /// ("Brush", "Brush 2", "Brush 3"...), so a free name is kept as given.
    /// </summary>
    public static VariableGroup Create(TrackModel owner, string name, InputEditTarget[] editTargets, IConnector[] connectors)
    {
        var group = new VariableGroup(owner);
        group.Initialize(GetFreeName(owner, name), connectors);
        group.EditTargets = editTargets;
        owner.VariableGroups.Add(group);
        return group;
    }

    private static string GetFreeName(TrackModel owner, string name)
    {
        string result = name;
        for (int number = 2; owner.GroupExists(result); number++)
        {
            result = name + " " + number;
        }
        return result;
    }

    /// <summary>
    /// The custom targets (may be null) plus one ConnectorEditTarget for every connector whose
    /// composite no custom target edits already.
    /// </summary>
    public static InputEditTarget[] CreateEditTargets(IConnector[] connectors, InputEditTarget[] customTargets)
    {
        var result = new List<InputEditTarget>(customTargets ?? new InputEditTarget[0]);
        var customComposites = result.SelectMany(target => target.GetComposites()).ToArray();
        foreach (var connector in connectors)
        {
            if (!customComposites.Contains(connector.Composite))
            {
                result.Add(new ConnectorEditTarget(connector));
            }
        }
        return result.ToArray();
    }

    public string GetName()
    {
        return Name;
    }

    public bool ConnectorExists(string name)
    {
        return Connectors.Any(connector => connector.GetName() == name);
    }

    public IConnector GetConnectorByName(string name)
    {
        DebugUtility.Assert(ConnectorExists(name), "Failed to find connector " + name + " in group " + Name);
        return Connectors.First(connector => connector.GetName() == name);
    }

    public bool EditTargetExists(string name)
    {
        return EditTargets.Any(editTarget => editTarget.GetName() == name);
    }

    public InputEditTarget GetEditTargetByName(string name)
    {
        DebugUtility.Assert(EditTargetExists(name), "Failed to find edit target " + name + " in group " + Name);
        return EditTargets.First(editTarget => editTarget.GetName() == name);
    }

    public void ClearSubscriptions()
    {
        foreach (var connector in Connectors)
        {
            ((ConnectorBase)connector).ClearSubscriptions();
        }
    }

    /// <summary>
    /// Connectors are matched by name; those the source lacks keep their values.
    /// </summary>
    public void CopyAsConstants(VariableGroup source, float progressBeats)
    {
        foreach (var connector in Connectors)
        {
            if (source.ConnectorExists(connector.GetName()))
            {
                ((ConnectorBase)connector).CopyConstantFrom(source.GetConnectorByName(connector.GetName()), progressBeats);
            }
        }
    }

    /// <summary>
    /// Sends every connector's value at the start of the track, changed or not.
    /// </summary>
    public void RefreshDefaults()
    {
        foreach (var connector in Connectors)
        {
            connector.Composite.RefreshCurrentValueAtIndex(0);
        }
    }

    /// <summary>
    /// Sends every connector's value at the active index, changed or not.
    /// </summary>
    public void RefreshCurrentValues()
    {
        int index = ProgressProvider.GetActiveIndex();
        foreach (var connector in Connectors)
        {
            connector.Composite.RefreshCurrentValueAtIndex(index);
        }
    }

    public void UpdateCurrentValues()
    {
        UpdateCurrentValues(ProgressProvider.GetActiveIndex());
    }

    /// <summary>
    /// Sends only the values that differ from each composite's current value.
    /// </summary>
    public void UpdateCurrentValues(int index)
    {
        foreach (var connector in Connectors)
        {
            connector.Composite.UpdateCurrentValueAtIndex(index);
        }
    }
}
