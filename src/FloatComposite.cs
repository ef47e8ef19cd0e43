/// <summary>
/// Composite of float variables; serialization goes through a float-specific composite DTO.
/// </summary>
public class FloatComposite : CompositeBase<FloatVariable, float, FloatComposite> {
	public FloatComposite(float constantValue) : base(constantValue) { }

    public FloatComposite() { }

    public override CompositeDto Serialize() {
        return new FloatCompositeDto(this);
    }
}
