/// <summary>
/// Field-less data form of the linear transform; each call builds a new transform.
/// </summary>
public class LinearProgressTransformDto : ProgressTransformDto {

	public override IProgressTransform ToTransform () {
		return new LinearProgressTransform();
	}

}
