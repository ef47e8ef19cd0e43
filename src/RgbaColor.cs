/// <summary>
/// Immutable colour. Brushes also use it to pass four arbitrary values to a shader's colour
/// property.
/// </summary>
public class RgbaColor {
	public static readonly RgbaColor TransparentWhite = new RgbaColor(1, 1, 1, 0);

	public RgbaColor(float red, float green, float blue, float alpha) {
		Red = red;
		Green = green;
		Blue = blue;
		Alpha = alpha;
	}

	public float Red { get; private set; }

	public float Green { get; private set; }

	public float Blue { get; private set; }

	public float Alpha { get; private set; }

	public RgbaColor ChangeAlpha(float alpha) {
		return new RgbaColor(Red, Green, Blue, alpha);
	}
}
