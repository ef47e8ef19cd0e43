/// <summary>
/// Popup mediators whose items are the material names themselves, so names map to items unchanged;
/// the coloring variant lists the asset names held by the coloring material repository.
/// </summary>
public abstract class MaterialPopupListMediator : PopupListMediator<string>
{
    protected MaterialPopupListMediator() { }
    
    protected override string ItemToName(string materialName)
    {
        return materialName;
    }

    protected override string NameToItem(string name)
    {
        return name;
    }
}

public class ColoringMaterialPopupListMediator : MaterialPopupListMediator
{
    public ColoringMaterialPopupListMediator() { }
    
    public override System.Collections.Generic.IEnumerable<string> GetItemNames()
    {
        return ColoringMaterialRepository.Instance.GetAssetNames();
    }
}
