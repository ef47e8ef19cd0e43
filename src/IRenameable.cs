/// <summary>
/// A named object that raises Renamed and passes itself along.
/// </summary>
public interface IRenameable : INamed {
	event Notification<IRenameable> Renamed;
}
