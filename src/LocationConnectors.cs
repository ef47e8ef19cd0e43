/*
 * Groups the four connectors that place a view: center X and Y, magnification and angle. Material
 * models append them to their own connector lists and reuse the paired center edit target.
 */
using UnityEngine;

public class LocationConnectors {
	private const float MinZoom = 0.00000001f;

	private const float MaxZoom = 100000000f;

	private const float MaxAngleRange = 25.132742f;

	/// <summary>
	/// Static, so the Angle connectors of all LocationConnectors instances share this one
	/// transform.
	/// </summary>
	private static readonly ScaleTransform _angleTransform = new ScaleTransform(57.295776f);

	public PositionEditTarget CenterEditTarget { get; private set; }

	public readonly FloatConnector CenterX = new FloatConnector("Center X", 0, new FloatInterval(-10000, 10000), new FloatInterval(-2, 2), false, "_xLocation");

	public readonly FloatConnector CenterY = new FloatConnector("Center Y", 0, new FloatInterval(-10000, 10000), new FloatInterval(-2, 2), false, "_yLocation");

	public readonly FloatConnector Magnification = new FloatConnector("Magnification", 1, new FloatInterval(MinZoom, MaxZoom), new FloatInterval(0.1f, 10), true, "_magnification");

	public readonly FloatConnector Angle = new FloatConnector("Angle", 0, new FloatInterval(-MaxAngleRange, MaxAngleRange), new FloatInterval(-Mathf.PI, Mathf.PI), _angleTransform, "_angle");

	public LocationConnectors() {
		// Field initializers run before this body, so CenterX and CenterY already exist when the
		// target pairs them.
		CenterEditTarget = new PositionEditTarget(CenterX, CenterY, "Center");
	}

	public IConnector[] GetConnectors() {
		// Returns the same connector instances on every call, so the center target built above
		// always refers to connectors in this list.
		return new IConnector[] {
			CenterX,
			CenterY,
			Magnification,
			Angle
		};
	}
}
