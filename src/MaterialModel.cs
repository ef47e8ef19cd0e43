/// <summary>
/// Base for materials driven by connectors. CreateGroup collects the connectors, derives edit
/// targets from them and wraps both in a VariableGroup for the owning track.
/// </summary>
public abstract class MaterialModel {
	public VariableGroup Group { get; private set; }

	public abstract string GetName();

	public void CreateGroup(TrackModel owner) {
		// Asserts that the group is still unset, so each model builds its group only once.
		DebugUtility.Assert(Group == null);
		var connectors = GetConnectors();
		var targets = GetEditTargets(connectors);
		Group = VariableGroup.Create(owner, GetName(), targets, connectors);
	}

	protected virtual InputEditTarget[] GetEditTargets(IConnector[] connectors) {
		// The default passes no paired targets, leaving CreateEditTargets to work from the
		// connectors alone.
		return VariableGroup.CreateEditTargets(connectors, new InputEditTarget[0]);
	}


	protected virtual IConnector[] GetConnectors() {
		return ConnectorBase.GetConnectorFields(this);
	}
}
