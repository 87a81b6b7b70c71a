/*
 * Callbacks for a news fetch: items retrieved, an item's image loaded by index, or a failure code.
 */
using UnityEngine;
using System.Collections.Generic;

public interface LatestNewsListener
{
	void OnNewsRetrieved(List<NewsItem> newsItems);
    void OnNewsLoadedImage(int newsItemIndex, Texture2D image);
    void OnNewsFailed(string errorCode);
}
