/// <summary>
/// Defines the "Colors" group of a track as two palette connectors and two float connectors.
/// Instance field initializers run before the StaticVariableGroup base constructor, so all four
/// connectors already exist when that constructor calls GetConnectors. The group has no custom edit
/// targets.
/// </summary>
public class ColoringVariableGroup : StaticVariableGroup
{
   public const string ColorsGroupName = "Colors";

   public readonly PaletteConnector PrimaryPaletteTexture =
      new PaletteConnector("Primary Palette", "Golden Scale", "_primaryPalette");

   public readonly PaletteConnector SecondaryPaletteTexture =
      new PaletteConnector("Secondary Palette", "Gold and Violet", "_secondaryPalette");

   public readonly FloatConnector PaletteScale =
      new FloatConnector("Palette Scale", 1, new FloatInterval(-50, 50), new FloatInterval(-4, 4), false, "_paletteScale");

   public readonly FloatConnector PaletteOffset =
      new FloatConnector("Palette Offset", 0, new FloatInterval(-10, 10), new FloatInterval(0, 1), false, "_paletteOffset");

   public ColoringVariableGroup(TrackModel owner)
      : base(owner)
   {
   }

   protected override InputEditTarget[] GetCustomEditingTargets()
   {
      // This null is passed on to CreateEditTargets as the list of custom targets.
      return null;
   }

   protected override string GetGroupName()
   {
      return ColorsGroupName;
   }

   protected override IConnector[] GetConnectors()
   {
      // Initialize and CreateEditTargets both receive the connectors in this order: scale, offset,
      // then the two palettes.
      return new IConnector[] { PaletteScale, PaletteOffset, PrimaryPaletteTexture, SecondaryPaletteTexture };
   }
}
