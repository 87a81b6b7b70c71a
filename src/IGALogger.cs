using System;

/// <summary>
/// Logger used by the analytics requests
/// </summary>
internal interface IGALogger
{
	/// <summary>
	/// The interface is internal, so only code in this assembly can implement or call it.
	/// </summary>
	void log(string data);

	void logStartRequest(String url);

	void logSuccessfulRequest(String url);

	void logFailedRequest(String url, String error);
}
