/// <summary>
/// A string connector that also carries a property name, set once at construction next to its name
/// and default value.
/// </summary>
public abstract class TextureConnectorBase : StringConnector
{
   public string PropertyName { get; private set; }

   protected TextureConnectorBase(string name, string defaultValue, string propertyName)
      : base(name, defaultValue)
   {
      PropertyName = propertyName;
   }
}
