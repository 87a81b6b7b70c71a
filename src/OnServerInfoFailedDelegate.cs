/// <summary>
/// What's called when you've failed to fetch an instance of CurrentServerInfo
/// </summary>
/// <param name="message">Failure message</param>
public delegate void OnServerInfoFailedDelegate(string message);
