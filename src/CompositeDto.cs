/*
 * Serializable snapshots of composites. The constructor copies each keypoint's index and
 * serialized value into parallel arrays. ToComposite builds a new composite and adds each
 * deserialized variable back at its stored index.
 */
using System;
using System.Linq;

[Serializable]
public abstract class CompositeDto
{
	public abstract IComposite ToComposite();
}

[Serializable]
public class CompositeDtoBase<CompositeType, DtoType> : CompositeDto where CompositeType : IComposite, new() where DtoType : VariableDto
{
	public SampleArrayDto<DtoType> Keys;

	protected CompositeDtoBase() { }

	protected CompositeDtoBase(CompositeType composite)
	{
		Keys = new SampleArrayDto<DtoType>();
		var keypoints = composite.GetKeypoints();
		Keys.Indices = keypoints.Select(keypoint => keypoint.Index).ToArray();
		// The cast requires every keypoint value to serialize to DtoType; any other result throws
		// InvalidCastException.
		Keys.Values = keypoints.Select(keypoint => (DtoType)keypoint.Value.Serialize()).ToArray();
	}

	public override IComposite ToComposite()
	{
		CompositeType composite = new CompositeType();
		for (var i = 0; i < Keys.GetLength(); i++)
		{
			var index = Keys.Indices[i];
			var variableDto = Keys.Values[i];
			var variable = variableDto.ToVariable();
			composite.AddVariableToIndex(index, variable);
		}
		return composite;
	}
}
