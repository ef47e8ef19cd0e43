/// <summary>
/// A string variable that holds a texture name. It defaults to "White Noise" when built without a
/// name, and it serializes to a TextureVariableDto.
/// </summary>
public class TextureVariable : StringVariableBase<TextureVariable>
{
   public TextureVariable(string textureName)
      : base(textureName)
   {
   }

   public TextureVariable()
      : base("White Noise")
   {
   }

   public override VariableDto Serialize()
   {
      return new TextureVariableDto(this);
   }
}
