/// <summary>
/// Connectors shared by curly feedback materials: an X and Y density, paired into one "Density"
/// edit target, and a speed.
/// </summary>
public abstract class CurlyMaterialModelBase : FeedbackMaterialModel {
	public readonly FloatConnector DensityX = new FloatConnector("Density X", 6f, new FloatInterval(2, 64), new FloatInterval(4, 16), false, "_xDensity");

	public readonly FloatConnector DensityY = new FloatConnector("Density Y", 6f, new FloatInterval(2, 64), new FloatInterval(4, 16), false, "_yDensity");

	public readonly FloatConnector CurlySpeed = new FloatConnector("Speed", 0.01f, -0.2f, 0.2f, "_speed");

	protected override InputEditTarget[] GetEditTargets(IConnector[] connectors) {
		// DensityX and DensityY are passed as one two-axis target, so they are edited together
		// rather than as two sliders.
		return VariableGroup.CreateEditTargets(connectors, new InputEditTarget[] { new PositionEditTarget(DensityX, DensityY, "Density") });
	}
}
