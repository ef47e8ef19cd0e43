/// <summary>
/// Float sample array holding keypoint indices and float values as parallel arrays.
/// </summary>
public class FloatArrayDto : SampleArrayDto<float> {

	public FloatArrayDto () {
	}

}
