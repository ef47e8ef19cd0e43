/*
 * Edit target pairing two float connectors as an x/y position under a caller-given name; its
 * composites are ordered X, then Y.
 */
using System.Collections.Generic;

public class PositionEditTarget : InputEditTarget
{
    private readonly string _name;

    public PositionEditTarget(FloatConnector x, FloatConnector y, string name)
    {
        Y = y;
        X = x;
        _name = name;
    }

    public FloatConnector X { get; private set; }
    public FloatConnector Y { get; private set; }
	
	public override IEnumerable<IComposite> GetComposites()
	{
		return new IComposite[] { X.Composite, Y.Composite };
	}
    
	public override string GetName()
    {
        return _name;
    }
}
