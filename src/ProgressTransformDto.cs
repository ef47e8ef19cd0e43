/// <summary>
/// Abstract data form of a progress transform, turned back into a live transform by ToTransform.
/// </summary>
public abstract class ProgressTransformDto {

	public abstract IProgressTransform ToTransform ();

}
