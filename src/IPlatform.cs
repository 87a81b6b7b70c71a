/*
 * Contract for platform services covering sign-in, leaderboards, stats, saves, cloud files,
 * user-made worlds and purchases, so game code can use one interface whichever platform implements
 * it. Slow operations return IEnumerator so they can run as coroutines over several frames, and
 * they report results through Action callbacks instead of return values. The Supports and Has
 * queries let callers check for a capability before they use it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Services a platform offers: sign-in, leaderboards, stats, saves, cloud files, user worlds and purchases
/// </summary>
public interface IPlatform
{
    void Init();
    bool IsInitialized();
    /// <summary>
    /// The nullable result gives three possible answers, so callers must treat null as distinct
    /// from false.
    /// </summary>
    bool? IsSignedIn();
    bool IsSignedInAndConnected();
    IEnumerator SignIn();
    void SignOut();
    void Shutdown();

    bool SupportsWorkshop();
    bool TestedLocalImport();
    bool SupportsLatestNews();
    bool SupportsRichPresence();
    IEnumerator SetPresence(string presence);

    int GetDailyLeaderboardHistoryCount();
    void SetLeaderboardDailyIndex(int index);
    /// <summary>
    /// Results come back through OnComplete as one Hashtable per entry, or as a message through
    /// OnFail; startIndex and endIndex bound the range requested.
    /// </summary>
    void DownloadScores(WorldInfo info, LeaderboardType type, int startIndex, int endIndex, LeaderboardFilter filter, Action<List<Hashtable>> OnComplete, Action<string> OnFail);
    void CancelScoreAndAvatarDownload();
    bool VisitUGCItemHomepage(WorldInfo info);
    /// <summary>
    /// The rank result arrives as an int and a long through OnComplete, not as a return value.
    /// </summary>
    IEnumerator GetRank(WorldInfo info, LeaderboardType type, Action<int, long> OnComplete);
    IEnumerator SubmitScore(WorldInfo forWorld, long score, Action OnCompleteSubmit, Action<int> OnCalculatedRank, Action<string> OnFail);
    string GetDailySuffix();
    string GetAllTimeSuffix();
    bool HasFriendsList();
    IEnumerator GetServerInfo(OnServerInfoFetched infoFetched, OnServerInfoFailedDelegate failed);

    /// <summary>
    /// The bool reports whether the read succeeded, so stat should be used only when it is true.
    /// </summary>
    bool GetStat(string statName, out int stat);
    bool SetStat(string statName, int stat, bool unlockAchievements);
    void StatsPostLoad(PlayerCurrentStats stats);
    bool StoreStats();
    void OnProfileClicked(GameObject gobj);

    IEnumerator DoSaveLocal(Dictionary<string, object> data, Action onComplete);
    IEnumerator DoSaveOnline(Dictionary<string, object> data, bool forceLocalVersion, Action onComplete, Action<string> onFailed);
    IEnumerator DoLoadLocal(Action<SaveGame.SaveKeyValue[]> onComplete);
    IEnumerator DoLoadOnline(Action<SaveGame.SaveKeyValue[]> onComplete, Action<string> onFailed);

    bool CloudFileExists(string fileName);
    /// <summary>
    /// Same pattern as GetStat: data is used only when the call returns true.
    /// </summary>
    bool DownloadFromCloud(string fileName, out object data);
    bool SupportsSaveToCloud();
    bool SaveToCloud(string fileName, object data);
    bool SaveBytesToCloud(string fileName, byte[] bytes);
    int GetLocalFilesNotOnCloudCount();
    void SaveLocalFilesNotOnCloud();
    IEnumerator PublishCloudFile(string fileName, params object[] details);
    bool DeleteCloudFile(string fileName);
    string GetCloudDirectory();

    IEnumerator SubmitUserVote(bool vote);
    IEnumerator SubmitUserRating(WorldInfo info, float rating);
    string[] GetTags();
    List<WorldInfo> GetLocaUserlUGCLevelInfo();
    IEnumerator UnsubscribeFromLevel(WorldInfo info, Action<WorldInfo> onComplete, Action onFail);
    IEnumerator DownloadAndPlayUGCLevel(WorldInfo info, Action onSuccess, Action onFail);
    IEnumerator DuplicateUGCLevel(WorldInfo world, string targetFileName, Action OnComplete, Action OnFail);
    void DownloadUGCWorldInfos(WorldBrowseMode mode, Action<WorldInfo> onWorldInfoFetched);
    /// <summary>
    /// onComplete defaults to null, so implementations must work when no callback is given.
    /// </summary>
    IEnumerator PrecacheWorldInfoDetails(WorldInfo info, Action<WorldInfo> onComplete = null);
    void UnloadWorldInfoDetails(WorldInfo info);
    Texture2D GetPreviewImageForWorld(WorldInfo info);
    IEnumerator DownloadPortalLevel();
    WorldInfo GetPortalLevelInfo();
    string GetStatusMessage();
    List<Hashtable> GetButtonDataForWorldInfo(WorldInfo worldInfo, WorldBrowseMode screenMode);

    int GetActiveControllerIndex();
    string GetUsername();
    string GetWorldPlayedSaveKey(WorldInfo info);

    string GetDLCHintFromFile(string fileName);
    IEnumerator QueryDLCInfo();
    ItemOwnershipState GetItemOwnershipStatus(string itemCommonID);
    void InitiateIAPPurchase(string itemID);
}
