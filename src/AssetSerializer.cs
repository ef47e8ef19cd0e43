/*
 * Loads asset lists from GameSparks log-event requests. LoadAssets sends the subclass's event name
 * and reads the "AssetsList" array from a successful response. It passes that array to the
 * subclass's DeserializeAssetsPage and hands the resulting assets to the success handler.
 * Responses that JsonMapUtility flags as errors go to the failure handler instead.
 */
using GameSparks;
using SimpleJson;
using System.Collections.Generic;

/// <summary>
/// Turns one JSON array from a response into typed assets, so LoadAssetsPage needs no serializer
/// instance to deserialize.
/// </summary>
public delegate AssetType[] Deserializer<out AssetType>(JsonArray data);

public abstract class AssetSerializer<AssetType, SingletonType, IndexType> : IndexedSingletonDependency<SingletonType, IndexType>, IAssetSerializer<AssetType>
	where AssetType : class where SingletonType : IndexedSingletonDependency<SingletonType, IndexType>, IndexType {
	protected abstract AssetType[] DeserializeAssetsPage(JsonArray data);

	protected void InvokeSender(GameSparksSender sender, Notification<IDictionary<string, object>> responseHandler, Notification failedHandler) {
		sender.sendAsync(response => {
			if (JsonMapUtility.IsErrorSet(response)) {
				failedHandler();
				return;
			}
			responseHandler(response);
		});
	}

	protected abstract string GetEventName();

	public virtual void LoadAssets(Notification<AssetType[]> successHandler, Notification failedHandler) {
		AssetSerializerUtility.LoadAssetsPage(GetEventName(), "AssetsList", successHandler, failedHandler, DeserializeAssetsPage);
	}
}

public static class AssetSerializerUtility {
	/// <summary>
	/// Requests only page index 0 with a page size of 150; nothing here asks for later pages.
	/// </summary>
	public static void LoadAssetsPage<AssetType>(string eventName, string arrayName, Notification<AssetType[]> successHandler, Notification failedHandler, Deserializer<AssetType> deserializer) {
		var sender = GameSparks.GameSparksApi.logEventRequest(eventName);
		sender.addParameter("PageSize", 150);
		sender.addParameter("PageIndex", 0);
		// Inside this static class the call binds to the static InvokeSender below, not the
		// protected instance method of the same name.
		InvokeSender(sender, response => {
			var data = JsonMapUtility.GetResponseDataArray(response, arrayName);
			successHandler(deserializer(data));
		}, failedHandler);
	}

	public static void InvokeSender(GameSparks.GameSparksSender sender, Notification<IDictionary<string, object>> responseHandler, Notification failedHandler) {
		sender.sendAsync(response => {
			// An error response stops here, so the response handler and the deserializer never
			// receive it.
			if (JsonMapUtility.IsErrorSet(response)) {
				DelegateUtility.SafeInvoke(failedHandler);
				return;
			}
			DelegateUtility.SafeInvoke(responseHandler, response);
		});
	}
}
