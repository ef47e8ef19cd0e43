using System;
using System.Globalization;

public class TrackListItem : ScrollListItem<TrackMetadata> {

	public TrackListItem(TrackMetadata metadata) : base(metadata) {
	}

	private	static readonly	long MaxTicks = new DateTime(2020, 1, 1).Ticks;

	public override string GetSortKey() {
		// Newer tracks give smaller differences, so an ascending string sort lists the most
		// recently modified first.
		long ticksToSubtract = MaxTicks - Item.DateModified.Value.Ticks;
		// Zero-padding to 14 digits makes string order match numeric order for non-negative
		// differences.
		return ticksToSubtract.ToString("D14", CultureInfo.InvariantCulture);
	}

}
