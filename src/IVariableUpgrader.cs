using System.Collections.Generic;

/// <summary>
/// Converts a variable saved under an old connector name into composites keyed by current
/// connector names.
/// </summary>
public interface IVariableUpgrader
{
    string GetConnectorName();
    Dictionary<string, IComposite> UpgradeVariable(IComposite variable);
}
