/*
 * Maps the current mouse position to relative coordinates after subtracting a configurable offset,
 * scaled by the configured resolution.
 */
using UnityEngine;

public class MousePositionConverter {
    public float OffsetX { get; set; }

    public float OffsetY { get; set; }

    public Resolution ScreenResolution { get; set; }

	public Vector2D Convert(float x, float y) {
		return MathUtility.ScreenToRelativeCoordinates(
			Input.mousePosition.x - OffsetX,
			Input.mousePosition.y - OffsetY,
			ScreenResolution.Width,
			ScreenResolution.Height);
	}
}
