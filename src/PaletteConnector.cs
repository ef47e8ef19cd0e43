/// <summary>
/// A texture-style connector for palettes. It registers with a material renderer through
/// SubscribePalette instead of SubscribeTexture, keeps its value in a PaletteComposite, and lists
/// its choices from PaletteRepository.Instance.
/// </summary>
public class PaletteConnector : TextureConnectorBase
{
   public PaletteConnector(string name, string defaultValue, string propertyName)
      : base(name, defaultValue, propertyName)
   {

   }

   public override void SubscribeMaterial(IMaterialRenderer renderer)
   {
      renderer.SubscribePalette(this);
   }

   protected override ITypedComposite<string> CreateVariable(string defaultValue)
   {
      return new PaletteComposite(defaultValue);
   }

   protected override IAssetRepository GetRepository()
   {
      return PaletteRepository.Instance;
   }
}
