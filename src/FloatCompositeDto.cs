/*
 * Concrete serializable snapshot of a float composite, holding float variable snapshots.
 */
using System;
using Array = System.Array;

[Serializable]
public class FloatCompositeDto : CompositeDtoBase<FloatComposite, FloatVariableDto>
{
    public FloatCompositeDto() { }

    public FloatCompositeDto(FloatComposite composite) : base(composite) { }
}
