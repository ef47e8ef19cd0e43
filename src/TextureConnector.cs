/// <summary>
/// A connector that registers with a material renderer as a texture, keeps its value in a
/// TextureComposite, and lists its choices from TextureRepository.Instance.
/// </summary>
public class TextureConnector : TextureConnectorBase
{
   public TextureConnector(string name, string defaultValue, string propertyName)
      : base(name, defaultValue, propertyName)
   {
   }

   public override void SubscribeMaterial(IMaterialRenderer renderer)
   {
      renderer.SubscribeTexture(this);
   }

   protected override ITypedComposite<string> CreateVariable(string defaultValue)
   {
      return new TextureComposite(defaultValue);
   }

   protected override IAssetRepository GetRepository()
   {
      return TextureRepository.Instance;
   }
}
