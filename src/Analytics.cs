/*
 * Sends page views as hits without blocking a frame: TrackPageView escapes the page into a
 * pageview URL and passes it through NewsFetcher.ServerURL, and if that gives null it logs a
 * failure and stops. Otherwise SendHit runs as a coroutine on the GameState, polling the shared
 * HttpClient request once a frame and logging the start and the outcome through DebugGALogger.
 */
using UnityEngine;
using System.Collections;
using System.Net.Http;
using System.Threading.Tasks;

/// <summary>
/// Page views sent as hits to the analytics endpoint, without holding up the frame.
/// </summary>
public static class Analytics
{
	const string HIT_URL = "http://analytics.studio.example/collect";

	static readonly HttpClient client = new HttpClient();
	static readonly IGALogger logger = new DebugGALogger();

	public static void TrackPageView(string page)
	{
		// For example, a page of Launch Screen gives ...?t=pageview&dp=Launch%20Screen.
		string url = HIT_URL + "?t=pageview&dp=" + System.Uri.EscapeDataString(page);
		string serverURL = NewsFetcher.ServerURL(url);
		if (serverURL == null)
		{
			logger.logFailedRequest(url, "no analytics server: " + NewsFetcher.SERVER_URL_SETTING + " is not set");
			return;
		}
		GameState.Instance().StartCoroutine(SendHit(serverURL));
	}

	static IEnumerator SendHit(string url)
	{
		logger.logStartRequest(url);
		Task<HttpResponseMessage> request = client.GetAsync(url);
		while (!request.IsCompleted)
			yield return null;

		// Result is read only after fault and cancellation are ruled out, since reading it on a
		// faulted task throws.
		if (request.IsFaulted)
			logger.logFailedRequest(url, request.Exception.GetBaseException().Message);
		else if (request.IsCanceled)
			logger.logFailedRequest(url, "timed out");
		else if (!request.Result.IsSuccessStatusCode)
			logger.logFailedRequest(url, "status " + (int)request.Result.StatusCode);
		else
			logger.logSuccessfulRequest(url);
	}
}

/// <summary>
/// Writes the analytics requests to the log.
/// </summary>
class DebugGALogger : IGALogger
{
	public void log(string data)
	{
		Debug.Log("Analytics: " + data);
	}

	public void logStartRequest(string url)
	{
		log("sending " + url);
	}

	public void logSuccessfulRequest(string url)
	{
		log("sent " + url);
	}

	public void logFailedRequest(string url, string error)
	{
		log("failed " + url + ": " + error);
	}
}
