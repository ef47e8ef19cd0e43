public interface IFloatInterval
{
	float GetBegin();
	float GetEnd();
	float Length { get; }

	/// <summary>
	/// Begin is inside, End is not.
	/// </summary>
	bool ContainsBeforeEnd(float value);

	/// <summary>
	/// The overlap of both intervals; its length is negative when they do not overlap.
	/// </summary>
	IFloatInterval Intersect(IFloatInterval other);
}
