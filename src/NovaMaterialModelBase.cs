/*
 * Shared connector set for the nova coloring materials: nine float fields for relaxation, seed,
 * iteration limits and weights, plus the four location connectors. GetConnectors appends
 * Location's connectors after those the base collects. GetEditTargets pairs relaxation and seed X
 * and Y into two-axis targets beside the location center. Ducky and 2nd Order Nova differ only in
 * name.
 */
using System.Collections.Generic;

public abstract class NovaMaterialModelBase : ColoringMaterialModel {
	//nova variables
	public readonly LocationConnectors Location = new LocationConnectors();

	/// <summary>
	/// Each connector takes a display name, a default, a wider and a narrower interval, a flag and
	/// the shader property it drives.
	/// </summary>
	public readonly FloatConnector RelaxationX = new FloatConnector(
		"Relaxation X", 3.4f, new FloatInterval(-20, 20), new FloatInterval(-6, 6), false, "_xRelaxation");

	public readonly FloatConnector RelaxationY = new FloatConnector(
		"Relaxation Y", 1.55f, new FloatInterval(-20, 20), new FloatInterval(-6, 6), false, "_yRelaxation");

	public readonly FloatConnector SeedX = new FloatConnector(
		"Seed X", -2.21f, new FloatInterval(-20, 20), new FloatInterval(-6, 6), false, "_xSeed");

	public readonly FloatConnector SeedY = new FloatConnector(
		"Seed Y", 1.52f, new FloatInterval(-20, 20), new FloatInterval(-6, 6), false, "_ySeed");

	/// <summary>
	/// Min and Max Iterations default to 3 and 8 and share the wider interval 1 to 50.
	/// </summary>
	public readonly FloatConnector MinIterations = new FloatConnector(
		"Min Iterations", 3, new FloatInterval(1, 50), new FloatInterval(1, 20), false, "_minIterations");

	public readonly FloatConnector MaxIterations = new FloatConnector(
		"Max Iterations", 8, new FloatInterval(1, 50), new FloatInterval(1, 20), false, "_maxIterations");

	public readonly FloatConnector FractalWeight = new FloatConnector(
		"Fractal Weight", 1, new FloatInterval(-10, 10), new FloatInterval(0, 1), false, "_fractalWeight");

	public readonly FloatConnector IterationsWeight = new FloatConnector(
		"Iteration Scale", 0, new FloatInterval(-5, 5), new FloatInterval(0, 1), false, "_iterationsAverage");

	public readonly FloatConnector Periodicity = new FloatConnector(
		"Periodicity", 2, new FloatInterval(1, 10), new FloatInterval(1, 6), false, "_iterationPeriodicity");

	protected override IConnector[] GetConnectors() {
		var connectors = new List<IConnector>();
		// Location is a LocationConnectors object, not an IConnector, so its four connectors are
		// added explicitly after the base list.
		connectors.AddRange(base.GetConnectors());
		connectors.AddRange(Location.GetConnectors());
		return connectors.ToArray();
	}

	protected override InputEditTarget[] GetEditTargets(IConnector[] connectors) {
		// Location.CenterEditTarget was built in the LocationConnectors constructor and refers to
		// the same CenterX and CenterY instances added in GetConnectors.
		return VariableGroup.CreateEditTargets(connectors,
			new InputEditTarget[] {
				new PositionEditTarget(RelaxationX, RelaxationY, "Relaxation"),
				new PositionEditTarget(SeedX, SeedY, "Seed"),
				Location.CenterEditTarget
			});
	}
}
