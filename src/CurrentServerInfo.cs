/// <summary>
/// What the server tells of the current release.
/// </summary>
public class CurrentServerInfo
{
	public string latestVersion;
}
