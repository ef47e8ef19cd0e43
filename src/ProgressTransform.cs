/// <summary>
/// Maps a playback progress value onto the position used to read loop data: linear passes it
/// through, repeat wraps it into LoopLength, and ping-pong wraps it and then mirrors the second
/// half back down. Each concrete constructor sets TransformType, which IsLinear and IsLooping read.
/// Duplicate rebuilds a transform by serializing it to a DTO and converting back, so each Serialize
/// must carry all of its state.
/// </summary>
public abstract class ProgressTransformBase : IProgressTransform {

    protected ProgressTransformBase() { }

    public ProgressTransformType TransformType { get; protected set; }

    /// <summary>
    /// Both non-linear types, repeat and ping-pong, count as looping.
    /// </summary>
    public bool IsLooping { get { return !IsLinear; } }
    public bool IsLinear { get { return TransformType == ProgressTransformType.Linear; } }

    public abstract float TransformProgress(float progress);

    public abstract ProgressTransformDto Serialize();

    public abstract float GetLoopLength();
    public abstract float GetLoopDataLength();

    public IProgressTransform Duplicate() {
        var dto = Serialize();
        return dto.ToTransform();
    }

    public virtual bool IsDefault() {
        return false;
    }
}

public class LinearProgressTransform : ProgressTransformBase {

    public LinearProgressTransform() {
        TransformType = ProgressTransformType.Linear;
    }

    public override float TransformProgress(float progress) {
        return progress;
    }

    public override ProgressTransformDto Serialize() {
        return new LinearProgressTransformDto();
    }

    public override float GetLoopLength() {
        return Variable<float>.DefaultLoopLength;
    }

    public override float GetLoopDataLength() {
        return GetLoopLength();
    }

    /// <summary>
    /// Only the linear transform reports itself as default.
    /// </summary>
    public override bool IsDefault() {
        return true;
    }
}

public abstract class LoopingProgressTransformBase : ProgressTransformBase {

    protected LoopingProgressTransformBase(float period) {
        // The period is checked only here; the public LoopLength setter accepts any value.
        DebugUtility.Assert(period > 0);
        LoopLength = period;
    }

    public float LoopLength { get; set; }

    public override float TransformProgress(float progress) {
        return MathUtility.Wrap(progress, LoopLength);
    }

    public override float GetLoopLength() {
        return LoopLength;
    }
}

public class RepeatProgressTransform : LoopingProgressTransformBase {

    public RepeatProgressTransform(float period) : base(period) {
        TransformType = ProgressTransformType.Repeat;
    }

    public override ProgressTransformDto Serialize() {
        return new RepeatProgressTransformDto {
            LoopLength = LoopLength
        };
    }

    public override float GetLoopDataLength() {
        return GetLoopLength();
    }
}

public class PingPongProgressTransform : LoopingProgressTransformBase {

    public PingPongProgressTransform(float period) : base(period) {
        TransformType = ProgressTransformType.PingPong;
    }

    public override float TransformProgress(float progress) {
        float wrappedProgress = base.TransformProgress(progress);
        float halfLength = LoopLength / 2;

        // Reflects the second half: with LoopLength 4, a wrapped progress of 3 returns 1, so
        // outputs stay within 0 to half the length.
        if (wrappedProgress > halfLength) {
            return LoopLength - wrappedProgress;
        }

        return wrappedProgress;
    }

    public override ProgressTransformDto Serialize() {
        return new PingPongProgressTransformDto {
            LoopLength = LoopLength
        };
    }

    public override float GetLoopDataLength() {
        // Mirroring reads only the first half of the loop, so just half the length holds data.
        return GetLoopLength()/2f;
    }
}
