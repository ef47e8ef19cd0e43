/// <summary>
/// Discrete first-order low-pass filter: each UpdateValue moves CurrentValue toward Input by
/// (1 - Attenuation) of the remaining distance. Attenuation 0 follows Input at once, values near 1
/// follow slowly.
/// </summary>
public class FirstOrderSystem {
	public float Attenuation { get; set; }

	public float Input { get; set; }

	public float CurrentValue { get; private set; }

	/// <summary>
	/// Jumps to the value with no transition.
	/// </summary>
	public void Reset(float value) {
		Input = value;
		CurrentValue = value;
	}

	public void UpdateValue() {
		CurrentValue = Attenuation * CurrentValue + (1 - Attenuation) * Input;
	}
}
