/// <summary>
/// Abstract binder that, on Initialize, shows a subclass-supplied list of track metadata in a
/// ListControl. It uses a TracksListMediator whose selection follows the repository's selected
/// track.
/// </summary>
public abstract class TrackIdsListBinder : BinderBase {

	public	ListControl	TracksList;

	protected	abstract ObservableList<TrackMetadata>		TrackIdList		{ get; }

	private		TracksListMediator							_mediator;

	public override void Initialize() {
		base.Initialize();
		_mediator = new TracksListMediator();
		_mediator.SetSourceCollection(TrackIdList);
		_mediator.SetSelectionObservable(RemoteTracksRepository.Instance.SelectedTrackMetadata);
		TracksList.SetMediator(_mediator);
	}

}
