/*
 * Builds the scroll-list rows for soundtracks, wrapping each soundtrack model in a named list
 * item.
 */
using UnityEngine;

using Object = UnityEngine.Object;

public class SoundtracksListMediator : ScrollListMediator<SoundtrackModel>
{
    public SoundtracksListMediator() {}

    protected override IScrollListItem CreateScrollListItem(SoundtrackModel item)
    {
        return new SoundtrackListItem(item);
    }    
}

public class SoundtrackListItem : NamedScrollListItem<SoundtrackModel>
{
    public SoundtrackListItem(SoundtrackModel item) : base(item)
    {
    }

    public override string GetSortKey()
    {
        return "placeholder";
    }
}
