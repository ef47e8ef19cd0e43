/*
 * A string connector with the default value "Ducky": its variable is a plain StringComposite, and
 * its item names come from ColoringMaterialRepository.Instance.
 */
using System;

public class ColoringMaterialConnector : StringConnector
{
   public ColoringMaterialConnector(string name)
      : base(name, "Ducky")
   {
   }

   protected override ITypedComposite<string> CreateVariable(string defaultValue)
   {
      return new StringComposite(defaultValue);
   }

   protected override IAssetRepository GetRepository()
   {
      return ColoringMaterialRepository.Instance;
   }

   /// <summary>
   /// It reports StringConnector as its editor key, so it uses that type's editor.
   /// </summary>
   public override Type GetEditorKey()
   {
      return typeof(StringConnector);
   }
}
