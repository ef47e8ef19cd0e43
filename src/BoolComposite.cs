/// <summary>
/// Composite of bool variables; serialization goes through a bool-specific composite DTO.
/// </summary>
public class BoolComposite : CompositeBase<BoolVariable, bool, BoolComposite> {
	public BoolComposite(bool constantValue) : base(constantValue) { }

    public BoolComposite() { }

    public override CompositeDto Serialize() {
        return new BoolCompositeDto(this);
    }
}
