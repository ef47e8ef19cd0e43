/*
 * String sample array holding keypoint indices and string values as parallel arrays.
 */
using Newtonsoft.Json;

public class StringArrayDto : SampleArrayDto<string> {

	public StringArrayDto () {
	}

}
