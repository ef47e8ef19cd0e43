/// <summary>
/// Base class for groups whose connectors are fixed. Its constructor asks the subclass for the
/// connectors, the group name and any custom targets, calls Initialize, and then builds
/// EditTargets. The abstract methods run before the subclass constructor body, so they can rely
/// only on field initializers.
/// </summary>
public abstract class StaticVariableGroup : VariableGroup
{
   protected StaticVariableGroup(TrackModel owner)
      : base(owner)
   {
      IConnector[] connectors = GetConnectors();
      Initialize(GetGroupName(), connectors);
      EditTargets = CreateEditTargets(connectors, GetCustomEditingTargets());
   }

   protected abstract IConnector[] GetConnectors();
   protected abstract InputEditTarget[] GetCustomEditingTargets();
   protected abstract string GetGroupName();
}
