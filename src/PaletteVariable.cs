/// <summary>
/// A string variable that holds a palette name. It defaults to "Golden Scale" when built without a
/// name, and it serializes to a PaletteVariableDto.
/// </summary>
public class PaletteVariable : StringVariableBase<PaletteVariable>
{
   public PaletteVariable(string textureName)
      : base(textureName)
   {
   }

   public PaletteVariable()
      : base("Golden Scale")
   {
   }

   public override VariableDto Serialize()
   {
      return new PaletteVariableDto(this);
   }
}
