/// <summary>
/// Builds scroll-list rows for track metadata, one track list item each.
/// </summary>
public class TracksListMediator : ScrollListMediator<TrackMetadata>
{
    public TracksListMediator() { }

    protected override IScrollListItem CreateScrollListItem(TrackMetadata metadata)
    {
        return new TrackListItem(metadata);
    }
}
