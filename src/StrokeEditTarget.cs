/*
 * Edit target for a brush stroke that groups the brush's X, Y and Visible connectors; its name is
 * the fixed text Position.
 */
using System.Collections.Generic;


public class StrokeEditTarget : InputEditTarget
{
    public StrokeEditTarget(BrushModel brush)
    {
        Brush = brush;
    }

    public BrushModel Brush { get; set; }

	public override IEnumerable<IComposite> GetComposites()
	{
		return new IComposite[] 
			{ Brush.X.Composite, Brush.Y.Composite, Brush.Visible.Composite };
	}
	
 	public override string GetName() { return "Position"; }

}
