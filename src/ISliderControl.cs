/// <summary>
/// Slider widget whose input can be turned on or off.
/// </summary>
public interface ISliderControl {
	void SetInputEnabled(bool inputEnabled);
}
