/// <summary>
/// Bool sample array holding keypoint indices and bool values as parallel arrays.
/// </summary>
public class BoolArrayDto : SampleArrayDto<bool> {

	public BoolArrayDto () {
	}

}
