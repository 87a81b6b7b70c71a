/*
 * Drives the main launch menu. A startup call shows a splash screen with input blocked, and
 * FadeOutSplashScreen later unblocks it. After login, LoginFinished rebuilds the mode buttons and
 * then runs news, version and save-reset dialogs one after another. News results come back through
 * the LatestNewsListener callbacks, which fill the news list and keep click URLs at matching
 * indexes. A static UpdateStatusMessage rewrites the status label from outside this object, and
 * Update watches a held key that resets all input bindings.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;


public class NGUIScreen_Launch : NGUIScreen_Base, LatestNewsListener
{
    public GameObject modeButtonPrefabObject;
    public GameObject editorModeButton = null;
    public GameObject unityLogo = null;
    
    public NGUI_ListPopulator latestNewsList = null;
    public NGUI_ListPopulator modeList = null;
    public GameObject modeListContainerGrid = null;

    /// <summary>
    /// newsFetched and checkedVersion make the news request and the version check run at most once
    /// per instance, however many times login finishes.
    /// </summary>
    bool initialized = false, newsFetched = false, checkedVersion = false;
    public UILabel fetchingNewsLabel;
	/// <summary>
	/// Filled in step with the news list, so index i holds the click URL of the item built from
	/// newsItems[i]; OnNewsItemClicked reads it back by parsing the clicked object's name.
	/// </summary>
	public string[] newsClickURLs;
	public GameObject rightPanelMarker, leftAnchor , newsRootObj ;
	public UITexture introtextureGUI; 
	
	public GameObject splashScreen = null;
	public UILabel splashScreenLabel = null;
    
    public UILabel statusLabel = null;

    /// <summary>
    /// Seconds the reset key has been held in a row; cleared on any frame where the key is up or a
    /// dialog is open.
    /// </summary>
    float holdInputResetTime;
    public UIButtonKeys gamerTextBtnKeys;
    public UILabel gamerText;

    void Update()
    {
        // Super secret keyboard shortcut to reset all input bindings
        if (Input.GetKey(KeyCode.C) && !NGUIManager.Instance().DialogIsActive())
        {
            // Time accumulates frame by frame, so at 60 fps the reset needs roughly 181 frames of
            // holding before passing 3 seconds.
            holdInputResetTime += Time.deltaTime;
            if (holdInputResetTime > 3.0f)
            {
                RTSInput.ResetAllInputs(true);
                NGUIManager.Instance().Dialog("Notice.", "Input bindings have been reset. Bindings can be configured in Options screen.", DialogType.OK, null, null, null);
            }
        }
        else
        {
            holdInputResetTime = 0.0f;
        }
    }

    void NotifyResolutionChange()
    {
    }
    
    public void DoStartupInit()
    {
        // The object is activated first because Unity coroutines can only be started on an active
        // GameObject.
        gameObject.SetActive(true);
        StartCoroutine(DoSplashScreenSequence());
    }
    
    /// <summary>
    /// The control scheme is forced before base.OnEnable runs, so the base setup sees it already
    /// set; initialized is set only after the status refresh has been queued.
    /// </summary>
    public override void OnEnable()
    {
		// NGUI v2.7 bug - make sure to always default to controller, because if you set the currentScheme
		// incorrectly it will never work right in the future..
		UICamera.currentScheme = UICamera.ControlScheme.Controller;
		
		NotifyResolutionChange();
		UpdateStatusMessage();

        initialized = true;
        base.OnEnable();
    }

    /// <summary>
    /// Cycles the splash label through "Loading." to "Loading....." one dot per second, then starts
    /// over, giving a 5-second loop until stopped.
    /// </summary>
    IEnumerator AnimateLoadingLabel()
    {
        System.Text.StringBuilder sb = new System.Text.StringBuilder(10);
        while (true)
        {
            sb.Length = 0;
            sb.Append("Loading");
            for (int i = 0; i < 5; i++)
            {
                sb.Append(".");
                splashScreenLabel.text = sb.ToString();
                yield return new WaitForSeconds(1.0f);
            }
        }
    }
    
    /// <summary>
    /// Blocks UI input and waits one frame before showing the splash, so the splash appears with
    /// input already off; input comes back only in FadeOutSplashScreen.
    /// </summary>
    IEnumerator DoSplashScreenSequence()
    {
        if (unityLogo != null)
            unityLogo.SetActive(false);
        UICamera.disableInput = true;
        
        yield return null;
        
        if (splashScreen != null)
            splashScreen.SetActive(true);
        
        splashScreenLabel.text = "Tip: Game controllers are supported.\n Hold 'C' on main menu to reset all inputs.";
    }
    
    public void FadeOutSplashScreen()
    {
        UpdateStatusMessage();
        // A coroutine stops by name only if it was started by that same name.
        StopCoroutine("AnimateLoadingLabel");
        
        if (Debug.isDebugBuild)
            Debug.Log("Fading out splash screen..");
        // Input is re-enabled before auto-select so the selected button can receive controller and
        // keyboard events at once.
        UICamera.disableInput = false;
        NGUIManager.ActivateCodeEvent("SplashScreen_Fade");
        
        NGUIManager.Instance().DoAutoSelect();
    }
    
    public void OnSplashScreenDone()
    {
        Destroy(splashScreen);
        // showingLaunchScreen is static, so other code can read that the splash is gone without a
        // reference to this screen.
        showingLaunchScreen = false;
    }
    
    public void OnNewsRetrieved(List<NewsItem> newsItems)
    {
        fetchingNewsLabel.gameObject.SetActive(false);
        newsFetched = true;
        
        // Each item is turned into a Hashtable with the keys headline, text and image, which is
        // the shape SetListData consumes here and in PopulateNewsList.
        newsClickURLs = new string[newsItems.Count];
        List<Hashtable> allData = new List<Hashtable>();
        for (int i = 0; i < newsItems.Count; i++)
        {
            Hashtable newsItemData = new Hashtable();
            newsItemData["headline"] = newsItems[i].title;
            newsItemData["text"] = newsItems[i].description;
            newsItemData["image"] = newsItems[i].imageURL;
            newsClickURLs[i] = newsItems[i].clickURL;
            allData.Add(newsItemData);
        }
        
        latestNewsList.SetListData(allData);
        // With zero items the whole news panel is hidden and the centering grid repositioned, so
        // the remaining panels close the gap.
        if (newsItems.Count == 0)
        {
            newsRootObj.SetActive(false);	
            panelCenteringGrid.Reposition();
        }
    }
    
    public void OnNewsLoadedImage(int newsItemIndex, Texture2D image)
    {
    }
    
    public void OnNewsFailed(string errorCode)
    {
        // The fetching label doubles as the error message, re-shown here even if OnNewsRetrieved
        // hid it earlier.
        fetchingNewsLabel.gameObject.SetActive(true);
        fetchingNewsLabel.text = "Couldn't Load News.";
    }
    
    public void OnNewsItemClicked(GameObject obj)
    {
        // The clicked object's name must be its numeric index, since the name is parsed as one;
        // the bounds and null checks skip items with no URL.
        int newsIndex = int.Parse(obj.name);
        if (newsClickURLs != null && newsClickURLs.Length > newsIndex &&
            newsClickURLs[newsIndex] != null)
        {
            RaceTheSunHUD.DoOpenURL(newsClickURLs[newsIndex]);
            Analytics.TrackPageView("LatestNewsItem/" + newsClickURLs[newsIndex]);
        }
    }
    
    void PopulateNewsList()
    {
        GameState game = Game();
        List<Hashtable> allData = new List<Hashtable>();
        string gameType = "rts";
		string skuType = GameState.GetSkuCode(); 
        // A missing GameState means the menu is running on its own in the editor, so placeholder
        // news is shown instead of a network fetch.
        if (game)
        {
            fetchingNewsLabel.gameObject.SetActive(true);
            fetchingNewsLabel.text = "Loading News...";
            NewsFetcher.Get("http://news.studio.example/LatestNews/News.php", gameType, skuType, 10.0f, this);
            // The fetcher is moved under GameState's persistent root.
            NewsFetcher.Instance().gameObject.transform.parent = GameState.Instance().persistentObjectRoot;
        }
        else
        {
            // In editor, make up some news
            Hashtable bigExampleItem = new Hashtable();
            bigExampleItem["headline"] = "BIG NEWS ITEM!";
            bigExampleItem["text"] = "Hey, here's some really big news! Did you guys know Race The Sun is coming in August?!";
            bigExampleItem["image"] = "http://img715.imageshack.us/img715/556/racethesunscreenshot.png";
            allData.Add(bigExampleItem);
            latestNewsList.SetListData(allData);
        }
    }
    
    public void OnServerDateUpdated()
    {        
        UpdateStatusMessage();
    }
    
    /// <summary>
    /// Each entry carries a localized label under buttonName and its click handler under OnClick,
    /// the keys the mode list reads to build a button.
    /// </summary>
    void AddButtonData(List<Hashtable> allData, string buttonKey, UIEventListener.VoidDelegate callback)
    {
        Hashtable newData = new Hashtable();
        newData["buttonName"] = StringManager.GetString(buttonKey, true);
        newData["OnClick"] = callback;
        allData.Add(newData);
    }

    public void UpdateMenuButtons()
    {
        bool editorEnabled = false;
        // The editor entry is offered only outside the demo build and outside the web player.
        if (!RaceTheSunHUD.IsDemo() && !Application.isWebPlayer)
            editorEnabled = true;
        
        bool exitButtonEnabled = false;
        exitButtonEnabled = true;
        
        List<Hashtable> allData = new List<Hashtable>(8);       

        // Entries go in a fixed order: Play, Ship, optional Editor, User Worlds, Options, Exit,
        // giving five or six buttons.
        AddButtonData(allData, "menu_play", OnClickedPlayButton);
        AddButtonData(allData, "menu_ship", OnClickedPlayerShipButton);
        if (editorEnabled)
            AddButtonData(allData, "menu_editor", OnClickedEditorButton);
        AddButtonData(allData, "menuPlay_browseUserWorlds", OnClickedUserWorldsButton);
        AddButtonData(allData, "menu_options", OnClickedOptionsButton);
        if (exitButtonEnabled)
            AddButtonData(allData, "menu_exit", OnClickedQuitButton);

        modeList.SetListData(allData);
        
        if (gamerTextBtnKeys.gameObject.activeSelf)
        {
            // The last child of modeList is taken as the exit entry, added last above, and linked
            // to the gamer text button below it for up/down navigation.
            Transform quitButton = modeList.transform.GetChild(modeList.transform.childCount - 1);
            UIButtonKeys quitButtonKeys = quitButton.GetComponent<UIButtonKeys>();
            quitButtonKeys.onDown = gamerTextBtnKeys.gameObject;
            gamerTextBtnKeys.onUp = quitButtonKeys.gameObject;

            // Removed before it is added, so repeated calls leave a single profile handler.
            UIEventListener.Get(gamerTextBtnKeys.gameObject).onClick -= Platform.OnProfileClicked;
            UIEventListener.Get(gamerTextBtnKeys.gameObject).onClick += Platform.OnProfileClicked;
        }
    }

    void OnClickGameCenterButton(GameObject obj)
    {
    }

    public override GameObject GetDefaultSelectedButton()
    {
        // Falls back to null only when the grid has no buttons yet, for example before
        // UpdateMenuButtons has run.
        if (modeListContainerGrid.transform.childCount > 0)
            return modeListContainerGrid.transform.GetChild(0).gameObject;
        
        Debug.Log("NGUIScreen_Launch.GetDefaultSelectedButtion returning null!");
        return null;
    }
    
    void OnClickedPlayerShipButton(GameObject sourceObj)
    {
        NGUIManager.Instance().screen_Player.EnableScreen();
    }
    
    void ModWorldLaunched()
    {
        NGUIManager.Instance().DialogClose();
    }
    
    void ModWorldDownloadFailed(string failReason)
    {
        // A failed download reports its reason in an OK-only dialog under the localized failure
        // header.
        NGUIManager.Instance().Dialog(StringManager.GetString("promptHdr_Failed", true),
            failReason, DialogType.OK, null, null, null);
    }
    
    void OnClickedPlayButton(GameObject sourceObj)
    {
        NGUIManager.Instance().screen_Worlds.EnableScreenWithMode(WorldBrowseMode.BuiltIn);
    }
    
    void OnClickedEditorButton(GameObject sourceObj)
    {
        NGUIManager.Instance().screen_Worlds.EnableScreenWithMode(WorldBrowseMode.LevelEditor);
    }
    
    void OnClickedUserWorldsButton(GameObject sourceObj)
    {
        NGUIManager.Instance().screen_Worlds.EnableScreenWithMode(WorldBrowseMode.UserWorlds);
    }
    
    void OnClick_VisitWorkshop(GameObject obj)
    {

    }
    
    void OnClickedOptionsButton(GameObject sourceObj)
    {
        NGUIManager.Instance().screen_Options.EnableScreen();
    }
    
    void OnClickedQuitButton(GameObject sourceObj)
    {
        StartCoroutine(DoQuitSequence());
    }
    
    IEnumerator DoQuitSequence()
    {
        // The half-second wait lets the click register visibly before the application quits.
        yield return new WaitForSeconds(0.5f);
        Application.Quit();
    }

    public void NotifyLoginChange()
    {
        UpdateStatusMessage();
    }
    
    /// <summary>
    /// Any code can refresh the label through the manager's screen_Launch. The coroutine runs on
    /// GameState, so it does not depend on this screen's object being active.
    /// </summary>
    public static void UpdateStatusMessage(float delay = 0.0f)
    {
        NGUIScreen_Launch launchScreen = NGUIManager.Instance().screen_Launch;
        GameState.Instance().StartCoroutine(launchScreen.UpdateStatusMsgDelayed(delay));
    }

    IEnumerator UpdateStatusMsgDelayed(float delay)
    {
        yield return new WaitForSeconds(delay);
        // Builds "<status>. " plus " Version:<version>"; for a status of "Signed in" the label
        // reads "Signed in.  Version:" followed by the version, and an empty or unavailable status
        // leaves just " Version:" and the version.
        string loggedInState = "";
        if (GameState.Instance() != null && Platform.IsInitialized())
        {
            loggedInState = Platform.GetStatusMessage();
            if (loggedInState.Length > 0)
            {
                loggedInState += ". ";
            }
        }
        else
        {
            Debug.LogWarning("UpdateStatusMsgDelayed called while platform not initialized.");
        }
        string version = GameState.VersionString;
        string versionSuffix = "";
        statusLabel.text = loggedInState + " Version:" + version + versionSuffix;
    }
    
    public void LoginFinished()
    {
        // Buttons are rebuilt before the dialogs start, so the signed-in menu is in place behind
        // them.
        UpdateMenuButtons();
        StartCoroutine(PostLoginDialogs());
    }
    
    IEnumerator PostLoginDialogs()
    {
        bool newsDisabled = false;
        bool signInPass = (Platform.IsSignedIn() == true);
        
        // News is requested at most once. After a successful fetch, later logins leave the
        // panel as it is.
        if (!newsFetched && Platform.SupportsLatestNews() && signInPass && !newsDisabled)
        {
            // News is fetched only when the platform supports it and the user is signed in;
            // otherwise, if nothing was fetched before, the panel is hidden.
            PopulateNewsList();
        }
        else if (!newsFetched)
        {
            Debug.Log("No latest news");
            newsRootObj.SetActive(false);   
        }
        
        Debug.Log("Checking for new version...");
        // Each check is awaited in turn so its dialogs never overlap: news request, then version
        // check, then save-reset notice.
        yield return StartCoroutine(CheckForNewVersion());
        Debug.Log("Finished version check. Checking save file version...");
        yield return StartCoroutine(CheckFileSaveReset());
    }
    
    IEnumerator CheckFileSaveReset()
    {
        if (SaveGame.saveVersionWasReset)
        {
            NGUIManager.Instance().Dialog(StringManager.GetString("promptHdr_SaveFileReset", true),
                                          StringManager.GetString("promptMsg_SaveFileReset", true),
                                          DialogType.OK, null, null, null);
            while (NGUIManager.Instance().DialogIsActive()) yield return null;
        }   
    }
    
    IEnumerator CheckForNewVersion()
    {
        GameState game = Game();
        // Runs only once per screen instance when a GameState exists. checkedVersion is set once
        // the check has run, so repeat logins skip it.
        if (!game || checkedVersion) yield break;
        
        // A button-less dialog stays up as a wait message while GameState performs the update
        // check.
        NGUIManager.Instance().Dialog(StringManager.GetString("promptHdr_CheckUpdate", true), 
                                      StringManager.GetString("promptMsg_Wait", true),
                                      DialogType.NO_BUTTONS,
                                      null, null, null);
        
        game.StartCoroutine(game.CheckForGameUpdate());
        
        while (!game.bFinishedVersionCheck) yield return null;
        checkedVersion = true;
        
        NGUIManager.Instance().DialogClose();
        
        if (game.bNewVersionAvailable)
        {
            // Confirming opens the account page; cancelling just closes the dialog.
            NGUIManager.Instance().Dialog(StringManager.GetString("promptHdr_Update", true),
                                          StringManager.GetString("promptMsg_Update", true),
                                          DialogType.OK_CANCEL,
                                          delegate { RaceTheSunHUD.DoOpenURL("http://www.studio.example/my-account"); },
                                          null, null); // no listener for cancel
        }
        
        while (NGUIManager.DrawingDialog()) yield return null;
    }

	/// <summary>
	/// Repositioned when the news panel is hidden so the other panels re-center.
	/// </summary>
	public UIGrid panelCenteringGrid = null;
    /// <summary>
    /// Starts true and is cleared only in OnSplashScreenDone.
    /// </summary>
    public static bool showingLaunchScreen = true;
}
