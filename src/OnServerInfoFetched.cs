/// <summary>
/// Callback that's executed when we await this callback in FetchServerInfo
/// </summary>
/// <param name="serverInfo"></param>
public delegate void OnServerInfoFetched(CurrentServerInfo serverInfo);
