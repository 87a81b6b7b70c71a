using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using System.Xml;

/// <summary>
/// Fetches the latest news for a game and SKU from the news server.
/// </summary>
public class NewsFetcher : MonoBehaviour
{
	/// <summary>
	/// The base URL (e.g. http://127.0.0.1:8765) of the server that stands in for the studio's hosts.
	/// </summary>
	public const string SERVER_URL_SETTING = "STUDIO_SERVER_URL";

	static NewsFetcher instance;
	static readonly HttpClient client = new HttpClient();

	public static NewsFetcher Instance()
	{
		if (instance == null)
			instance = new GameObject("NewsFetcher").AddComponent<NewsFetcher>();
		return instance;
	}

	/// <summary>
	/// The studio URL with its scheme and host replaced by the server the setting names; null
	/// when the setting is not set, so nothing goes to the studio's own hosts.
	/// </summary>
	public static string ServerURL(string url)
	{
		string server = Environment.GetEnvironmentVariable(SERVER_URL_SETTING);
		if (string.IsNullOrEmpty(server))
			return null;
		return server.TrimEnd('/') + new Uri(url).PathAndQuery;
	}

	/// <summary>
	/// Calls listener.OnNewsRetrieved with the news, or OnNewsFailed with the reason; the request
	/// gives up after timeout seconds of real time.
	/// </summary>
	public static void Get(string url, string gameType, string skuType, float timeout, LatestNewsListener listener)
	{
		string newsURL = url + "?game=" + Uri.EscapeDataString(gameType) + "&sku=" + Uri.EscapeDataString(skuType);
		Instance().StartCoroutine(Instance().FetchNews(newsURL, timeout, listener));
	}

	IEnumerator FetchNews(string url, float timeout, LatestNewsListener listener)
	{
		string serverURL = ServerURL(url);
		if (serverURL == null)
		{
			listener.OnNewsFailed("No news server: " + SERVER_URL_SETTING + " is not set");
			yield break;
		}

		CancellationTokenSource timer = new CancellationTokenSource(TimeSpan.FromSeconds(timeout));
		Task<string> request = client.GetStringAsync(serverURL, timer.Token);
		while (!request.IsCompleted)
			yield return null;

		if (request.IsCanceled)
		{
			listener.OnNewsFailed("News request timed out after " + timeout + " seconds");
			yield break;
		}
		if (request.IsFaulted)
		{
			listener.OnNewsFailed("News request failed: " + request.Exception.GetBaseException().Message);
			yield break;
		}

		XMLNode reply;
		try
		{
			reply = XMLParser.Parse(request.Result);
		}
		catch (XmlException e)
		{
			listener.OnNewsFailed("Bad news reply: " + e.Message);
			yield break;
		}
		if (reply.GetNode("news>0") == null)
		{
			listener.OnNewsFailed("Bad news reply: no news element");
			yield break;
		}

		List<NewsItem> news = new List<NewsItem>();
		XMLNodeList items = reply.GetNodeList("news>0>item");
		if (items != null)
		{
			foreach (XMLNode item in items)
			{
				NewsItem newsItem = new NewsItem();
				newsItem.title = item.GetValue("title>0>_text");
				newsItem.description = item.GetValue("description>0>_text");
				newsItem.imageURL = item.GetValue("image>0>_text");
				newsItem.clickURL = item.GetValue("link>0>_text");
				news.Add(newsItem);
			}
		}
		listener.OnNewsRetrieved(news);
	}
}
