/// <summary>
/// Loads an array of T, then calls either the success handler or the failed handler.
/// </summary>
public interface IAssetSerializer<T> {
	void LoadAssets(Notification<T[]> successHandler, Notification failedHandler);
}
