using System.ComponentModel;

/// <summary>
/// Stored in saved tracks by value, so members keep their order. The descriptions are the names
/// shown in the brush type dropdown.
/// </summary>
public enum BrushType {
	[Description("Airbrush")]
	Airbrush,
	[Description("Smooth Airbrush")]
	SmoothAirbrush,
	[Description("Pen")]
	Pen,
	[Description("Particle")]
	Particle,
	[Description("Ring")]
	Ring
}
