/*
 * Edit target wrapping a single connector: its only composite is that connector's composite, and
 * its name comes from the connector.
 */
using System.Collections.Generic;

using System.Linq;

public class ConnectorEditTarget : InputEditTarget
{
    public readonly IConnector Connector;

    public ConnectorEditTarget(IConnector connector)
    {
        Connector = connector;
    }

	public override IEnumerable<IComposite> GetComposites()
	{
		return new IComposite[] { Connector.Composite };
	}

    public override string GetName()
    {
        return Connector.GetName();
    }

	public int GetActiveBeginIndex()
	{
        // With one composite there is exactly one active variable, so First always finds it.
        return Connector.Composite.GetVariableBeginIndex(GetActiveVariables().First());
	}
}
