using System;
using System.Globalization;

public class TrackListItem : ScrollListItem<TrackMetadata> {

	public TrackListItem(TrackMetadata metadata) : base(metadata) {
	}

	private	static readonly	long MaxTicks = DateTime.MaxValue.Ticks;

	public override string GetSortKey() {
		// Newer tracks give smaller differences, so an ascending string sort lists the most
		// recently modified first.
		long ticksBeforeMax = MaxTicks - Item.DateModified.Value.Ticks;
		// Zero-padding to 19 digits makes string order match numeric order for non-negative
		// differences.
		return ticksBeforeMax.ToString("D19", CultureInfo.InvariantCulture);
	}

}
