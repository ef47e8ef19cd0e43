/*
 * Describes the Gnarlie feedback material as 21 float connectors: two component sets suffixed "1"
 * and "2" with eight connectors each, plus Speed and the four location connectors. GetConnectors
 * builds the component connectors by hand rather than as fields. GetEditTargets must therefore
 * find them again by name and pair each X with its Y into a two-axis edit target. Each set's
 * density defaults scale with its multiplier, and flavor densities default to twice the plain
 * ones.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class GnarlieMaterialModel : FeedbackMaterialModel {
	public const string Name = "Gnarlie";

	private const float WeightMax = 4f;

	/// <summary>
	/// A const may refer to one declared after it; worked: 16 × 50.265484 ≈ 804.25, so the wider
	/// density interval runs from about -804.25 to 804.25.
	/// </summary>
	private const float DensityMax = 16 * DensityDefault;

	private const float DensityDefault = 50.265484f;

	/// <summary>
	/// Each of these properties builds a new interval on every read, so every connector receives
	/// its own value.
	/// </summary>
	private static FloatInterval WeightInterval { get { return new FloatInterval(0, 1); } }

	private static FloatInterval WeightMaxInterval { get { return new FloatInterval(-WeightMax, WeightMax); } }

	private static FloatInterval DensityInterval { get { return new FloatInterval(-DensityDefault, DensityDefault); } }

	private static FloatInterval DensityMaxInterval { get { return new FloatInterval(-DensityMax, DensityMax); } }

	public readonly LocationConnectors Location = new LocationConnectors();

	public readonly FloatConnector Speed = new FloatConnector("Speed", 0.01f, new FloatInterval(-0.1f, 0.1f), new FloatInterval(-0.05f, 0.05f), false, "_speed");

	public override string GetName() {
		return Name;
	}

	protected override IConnector[] GetConnectors() {
		var connectors = new List<IConnector>();
		// Multipliers 2 and 4 set the density defaults: set 1 gets 2·π·2 ≈ 12.57 and set 2 gets ≈
		// 25.13, and each set's flavor densities double its own value.
		connectors.AddRange(CreateComponentConnectors("1", 2));
		connectors.AddRange(CreateComponentConnectors("2", 4));
		connectors.Add(Speed);
		connectors.AddRange(Location.GetConnectors());
		return connectors.ToArray();
	}

	/// <summary>
	/// The target names used here must match those given in CreateComponentConnectors; a renamed
	/// connector makes GetConnector throw.
	/// </summary>
	protected override InputEditTarget[] GetEditTargets(IConnector[] connectors) {
		var targets = new List<InputEditTarget>();
		targets.AddRange(CreateComponentEditTargets("1", connectors));
		targets.AddRange(CreateComponentEditTargets("2", connectors));
		targets.Add(Location.CenterEditTarget);
		return VariableGroup.CreateEditTargets(connectors, targets.ToArray());
	}

	private InputEditTarget[] CreateComponentEditTargets(string index, IConnector[] connectors) {
		return new InputEditTarget[] {
			new PositionEditTarget(GetConnector("Weight X" + index, connectors), GetConnector("Weight Y" + index, connectors), "Speed " + index),
			new PositionEditTarget(GetConnector("Density X" + index, connectors), GetConnector("Density Y" + index, connectors), "Density " + index),
			new PositionEditTarget(GetConnector("Flavor Weight X" + index, connectors), GetConnector("Flavor Weight Y" + index, connectors), "Flavor Speed " + index),
			new PositionEditTarget(GetConnector("Flavor Density X" + index, connectors), GetConnector("Flavor Density Y" + index, connectors), "Flavor Density " + index)
		};
	}

	private FloatConnector GetConnector(string name, IConnector[] connectors) {
		// Enumerable.First throws InvalidOperationException when no connector has the name, and
		// the cast throws if the match is not a FloatConnector.
		return (FloatConnector)connectors.First(connector => connector.GetName() == name);
	}

	/// <summary>
	/// The index suffix goes on both the display name and the shader property, so sets 1 and 2
	/// drive separate properties such as _weightX1 and _weightX2.
	/// </summary>
	private IEnumerable<IConnector> CreateComponentConnectors(string index, float defaultDensityMultiplier) {
		return new IConnector[] {
			new FloatConnector("Weight X" + index, 1, WeightMaxInterval, WeightInterval, false, "_weightX" + index),
			new FloatConnector("Weight Y" + index, 1, WeightMaxInterval, WeightInterval, false, "_weightY" + index),
			new FloatConnector("Density X" + index, defaultDensityMultiplier*Mathf.PI*2, DensityMaxInterval, DensityInterval,
				CreateAngleTransform(), "_frequencyX" + index),
			new FloatConnector("Density Y" + index, defaultDensityMultiplier*Mathf.PI*2, DensityMaxInterval, DensityInterval,
				CreateAngleTransform(), "_frequencyY" + index),
			new FloatConnector("Flavor Weight X" + index, 0, WeightMaxInterval, WeightInterval, false, "_flavorWeightX" + index),
			new FloatConnector("Flavor Weight Y" + index, 0, WeightMaxInterval, WeightInterval, false, "_flavorWeightY" + index),
			new FloatConnector("Flavor Density X" + index, 2*defaultDensityMultiplier*Mathf.PI*2, DensityMaxInterval, DensityInterval,
				CreateAngleTransform(), "_flavorFrequencyX" + index),
			new FloatConnector("Flavor Density Y" + index, 2*defaultDensityMultiplier*Mathf.PI*2, DensityMaxInterval, DensityInterval,
				CreateAngleTransform(), "_flavorFrequencyY" + index)
		};
	}

	/// <summary>
	/// Called once per density connector, so each gets its own ScaleTransform instance rather than
	/// a shared one.
	/// </summary>
	private static ScaleTransform CreateAngleTransform() {
		return new ScaleTransform(0.15915494f);
	}
}
