/// <summary>
/// Data form of the repeat progress transform, keeping only its loop length.
/// </summary>
public class RepeatProgressTransformDto : ProgressTransformDto {
    public float LoopLength;

	public override IProgressTransform ToTransform () {
		return new RepeatProgressTransform(LoopLength);
	}

}
