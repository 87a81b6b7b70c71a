// Stand-in for the platform service (store, sign-in, leaderboards, cloud): a local user, saves and server info from local files.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;
using UnityEngine;

public partial class LocalPlatform : IPlatform
{
	/// <summary>
	/// Holds MyWorlds/, UserWorlds/, the save file and the server info file.
	/// </summary>
	public static string dataFolder = Path.Combine(AppContext.BaseDirectory, "UserData");
	public const string SAVE_FILE = "Save.xml";
	public const string SERVER_INFO_FILE = "ServerInfo.xml";

	/// <summary>
	/// The local user that SignIn signs in.
	/// </summary>
	public static string userName = Environment.UserName;

	static readonly XmlSerializer saveSerializer = new XmlSerializer(typeof(SaveGame.SaveKeyValue[]), new XmlRootAttribute("save"));

	bool initialized = false;
	bool signedIn = false;

	public void Init()
	{
		initialized = true;
	}

	public bool IsInitialized()
	{
		return initialized;
	}

	public bool? IsSignedIn()
	{
		return signedIn;
	}

	public IEnumerator SignIn()
	{
		signedIn = true;
		yield break;
	}

	public string GetUsername()
	{
		return userName;
	}

	public string GetStatusMessage()
	{
		return signedIn ? "Signed in as " + userName : "Not signed in";
	}

	/// <summary>
	/// The local user's profile is their data folder.
	/// </summary>
	public void OnProfileClicked(GameObject gobj)
	{
		Application.OpenURL(new Uri(Path.GetFullPath(dataFolder)).AbsoluteUri);
	}

	public bool SupportsLatestNews()
	{
		return true;
	}

	/// <summary>
	/// Reads dataFolder/ServerInfo.xml; failed gets the reason when it can't be read.
	/// </summary>
	public IEnumerator GetServerInfo(OnServerInfoFetched infoFetched, OnServerInfoFailedDelegate failed)
	{
		CurrentServerInfo info = null;
		string error = null;
		try
		{
			using (FileStream file = File.OpenRead(Path.Combine(dataFolder, SERVER_INFO_FILE)))
				info = (CurrentServerInfo)new XmlSerializer(typeof(CurrentServerInfo)).Deserialize(file);
		}
		catch (Exception e)
		{
			error = e.Message;
		}
		if (info != null)
			infoFetched(info);
		else
			failed("Couldn't read the server info: " + error);
		yield break;
	}

	/// <summary>
	/// Reads dataFolder/Save.xml; no file gives no values.
	/// </summary>
	public IEnumerator DoLoadLocal(Action<SaveGame.SaveKeyValue[]> onComplete)
	{
		string path = Path.Combine(dataFolder, SAVE_FILE);
		SaveGame.SaveKeyValue[] values = new SaveGame.SaveKeyValue[0];
		if (File.Exists(path))
		{
			using (FileStream file = File.OpenRead(path))
				values = (SaveGame.SaveKeyValue[])saveSerializer.Deserialize(file);
		}
		onComplete(values);
		yield break;
	}

	public IEnumerator DoSaveLocal(Dictionary<string, object> data, Action onComplete)
	{
		List<SaveGame.SaveKeyValue> values = new List<SaveGame.SaveKeyValue>();
		foreach (KeyValuePair<string, object> entry in data)
			values.Add(new SaveGame.SaveKeyValue(entry.Key, entry.Value));
		Directory.CreateDirectory(dataFolder);
		using (FileStream file = File.Create(Path.Combine(dataFolder, SAVE_FILE)))
			saveSerializer.Serialize(file, values.ToArray());
		if (onComplete != null)
			onComplete();
		yield break;
	}

	/// <summary>
	/// Nothing is bought here.
	/// </summary>
	public ItemOwnershipState GetItemOwnershipStatus(string itemCommonID)
	{
		return ItemOwnershipState.NotOwned;
	}

	public void InitiateIAPPurchase(string itemID) { throw new NotSupportedException("No store here: nothing can be bought"); }

	public bool IsSignedInAndConnected() { throw new NotSupportedException(); }
	public void SignOut() { throw new NotSupportedException(); }
	public void Shutdown() { throw new NotSupportedException(); }
	public bool SupportsWorkshop() { throw new NotSupportedException(); }
	public bool TestedLocalImport() { throw new NotSupportedException(); }
	public bool SupportsRichPresence() { throw new NotSupportedException(); }
	public IEnumerator SetPresence(string presence) { throw new NotSupportedException(); }
	public int GetDailyLeaderboardHistoryCount() { throw new NotSupportedException(); }
	public void SetLeaderboardDailyIndex(int index) { throw new NotSupportedException(); }
	public void DownloadScores(WorldInfo info, LeaderboardType type, int startIndex, int endIndex, LeaderboardFilter filter, Action<List<Hashtable>> OnComplete, Action<string> OnFail) { throw new NotSupportedException(); }
	public void CancelScoreAndAvatarDownload() { throw new NotSupportedException(); }
	public IEnumerator GetRank(WorldInfo info, LeaderboardType type, Action<int, long> OnComplete) { throw new NotSupportedException(); }
	public IEnumerator SubmitScore(WorldInfo forWorld, long score, Action OnCompleteSubmit, Action<int> OnCalculatedRank, Action<string> OnFail) { throw new NotSupportedException(); }
	public string GetDailySuffix() { throw new NotSupportedException(); }
	public string GetAllTimeSuffix() { throw new NotSupportedException(); }
	public bool HasFriendsList() { throw new NotSupportedException(); }
	public bool GetStat(string statName, out int stat) { throw new NotSupportedException(); }
	public bool SetStat(string statName, int stat, bool unlockAchievements) { throw new NotSupportedException(); }
	public void StatsPostLoad(PlayerCurrentStats stats) { throw new NotSupportedException(); }
	public bool StoreStats() { throw new NotSupportedException(); }
	public IEnumerator DoSaveOnline(Dictionary<string, object> data, bool forceLocalVersion, Action onComplete, Action<string> onFailed) { throw new NotSupportedException(); }
	public IEnumerator DoLoadOnline(Action<SaveGame.SaveKeyValue[]> onComplete, Action<string> onFailed) { throw new NotSupportedException(); }
	public bool CloudFileExists(string fileName) { throw new NotSupportedException(); }
	public bool DownloadFromCloud(string fileName, out object data) { throw new NotSupportedException(); }
	public bool SupportsSaveToCloud() { throw new NotSupportedException(); }
	public bool SaveToCloud(string fileName, object data) { throw new NotSupportedException(); }
	public bool SaveBytesToCloud(string fileName, byte[] bytes) { throw new NotSupportedException(); }
	public int GetLocalFilesNotOnCloudCount() { throw new NotSupportedException(); }
	public void SaveLocalFilesNotOnCloud() { throw new NotSupportedException(); }
	public IEnumerator PublishCloudFile(string fileName, params object[] details) { throw new NotSupportedException(); }
	public bool DeleteCloudFile(string fileName) { throw new NotSupportedException(); }
	public string GetCloudDirectory() { throw new NotSupportedException(); }
	public int GetActiveControllerIndex() { throw new NotSupportedException(); }
	public string GetDLCHintFromFile(string fileName) { throw new NotSupportedException(); }
	public IEnumerator QueryDLCInfo() { throw new NotSupportedException(); }
}
