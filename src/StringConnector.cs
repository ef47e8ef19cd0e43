/*
 * A connector over string values whose selectable items are the asset names from the repository
 * that each subclass returns; GetRepository is called again on every GetItems call.
 */
using System.Collections.Generic;

public abstract class StringConnector : Connector<string>
{
   protected abstract IAssetRepository GetRepository();

   protected StringConnector(string name, string defaultValue)
      : base(name, defaultValue)
   {
   }

   public IEnumerable<string> GetItems()
   {
      return GetRepository().GetAssetNames();
   }
}
