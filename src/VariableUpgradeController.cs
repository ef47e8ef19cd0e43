/*
 * Maps stored connector names to upgraders that turn one legacy variable into current ones.
 * TrackModelDto calls CheckUpgradeVariable first, and UpgradeVariable writes each returned
 * composite onto the group's connector of the same name. The upgrader array is empty, so no name
 * matches.
 */
using System.Linq;

public class VariableUpgradeController
{
    public VariableUpgradeController()
    {
    }

    private static readonly IVariableUpgrader[] _upgraders = new IVariableUpgrader[0];
    public static bool CheckUpgradeVariable(string connectorName)
    {
        return GetUpgrader(connectorName) != null;
    }

    public static void UpgradeVariable(VariableGroup targetGroup, IComposite variable, string connectorName)
    {
        DebugUtility.LogDebug("UpgradeVariable " + connectorName);
        var upgrader = GetUpgrader(connectorName);

        // The result maps new connector names to their composites; each name is looked up in the
        // target group.
        var upgradedVariables = upgrader.UpgradeVariable(variable);

        foreach (var upgradedVariableName in upgradedVariables.Keys)
        {
            targetGroup.GetConnectorByName(upgradedVariableName).Composite = upgradedVariables[upgradedVariableName];
        }
    }

    private static IVariableUpgrader GetUpgrader(string connectorName)
    {
        return _upgraders.FirstOrDefault(upgrader => upgrader.GetConnectorName() == connectorName);
    }
}
