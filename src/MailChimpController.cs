/*
 * Subscribes an email address to a mailing list through the MailChimp subscribe endpoint.
 * SubscribeToUpdates hands a coroutine to MainThreadQueue, which starts it. The coroutine posts a
 * JSON body holding the key, list id and address, then waits for the response. It only logs the
 * outcome, telling apart an already-subscribed error code, a 200 status line and anything else.
 */
using System.Collections;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

public class MailChimpController : SingletonDependency<MailChimpController> {

	public static string ApiUrlSubscribe = "https://us8.api.mailchimp.com/2.0/lists/subscribe";
	private const string ApiKey = "YOUR_MAILCHIMP_API_KEY";
	private const string ListId = "YOUR_MAILCHIMP_LIST_ID";
	
	public void SubscribeToUpdates(string email) {
		MainThreadQueue.Instance.Enqueue(BeginSubscribe(email));
	}

	private IEnumerator BeginSubscribe(string email) {
		string request = "{\"apikey\" :\"" + ApiKey + 
			"\", \"id\" : \"" + ListId + "\", \"email\" : {\"email\" : \"" + email + "\"}}";
		
		DebugUtility.LogDebug("Subscribe request for " + email);

		var header = new Dictionary<string, string> { { "Content-Type", "application/json" } };
		Encoding encoding = new UTF8Encoding();
		var connection = new WWW(ApiUrlSubscribe, encoding.GetBytes(request), header);
		
		// Yielding the WWW suspends the coroutine until the request completes, so the response
		// headers below are available.
		yield return connection;

		string errorCode;
		// The error code is checked before the status, and this code is logged as an address
		// already on the list.
		if (connection.responseHeaders.TryGetValue("X-MAILCHIMP-API-ERROR-CODE", out errorCode) && errorCode == "214") {
			DebugUtility.LogDebug(email + " has already been subscribed to notifications");
			yield break;
		}
		
		string status;
		if (connection.responseHeaders.TryGetValue("STATUS", out status) && status == "HTTP/1.1 200 OK") {
			DebugUtility.LogDebug("Subscription succeeded for " + email);
			yield break;
		}
		
		DebugUtility.LogDebug("Unknown error while trying to subscribe " + email + " to notifications.");
		JsonMapUtility.PrintParameters(connection.responseHeaders);
	}
}
