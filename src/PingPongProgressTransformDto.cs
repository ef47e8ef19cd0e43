/// <summary>
/// Data form of the ping-pong progress transform, keeping only its loop length.
/// </summary>
public class PingPongProgressTransformDto : ProgressTransformDto {
    public float LoopLength;

	public override IProgressTransform ToTransform () {
		return new PingPongProgressTransform(LoopLength);
	}

}
