/*
 * A string connector with the default value "Basic": its variable is a plain StringComposite, and
 * its item names come from FeedbackMaterialRepository.Instance.
 */
using System;

public class FeedbackMaterialConnector : StringConnector
{
   public FeedbackMaterialConnector(string name)
      : base(name, "Basic")
   {
   }

   protected override ITypedComposite<string> CreateVariable(string defaultValue)
   {
      return new StringComposite(defaultValue);
   }

   protected override IAssetRepository GetRepository()
   {
      return FeedbackMaterialRepository.Instance;
   }

   /// <summary>
   /// It reports StringConnector as its editor key, so it uses that type's editor.
   /// </summary>
   public override Type GetEditorKey()
   {
      return typeof(StringConnector);
   }
}
