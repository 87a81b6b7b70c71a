// The host's part: builds what the game's scene would hold (GameState with its parts, NGUIManager
// with its screens, labels, lists, row prefabs and the world browser; blank placeholders for art),
// and reads the screen back. The tests build their scene with this same code.
using System.Collections.Generic;
using System.Reflection;
using System.Text;
using ThinksquirrelSoftware.Utilities;
using UnityEngine;

/// <summary>
/// Public handles on the built parts; Build sets every one of these fields, so Program and the
/// tests can reach any part directly.
/// </summary>
public class Scene
{
	public GameState game;
	public MusicGenerator music;
	public GameEventAssetLibrary assets;
	public Player player;
	public WorldSpawnManager spawnManager;
	public SunPivot sun;
	public GameObject mainCamera;
	public NGUIManager ui;
	public NGUIScreen_Launch launch;
	public NGUIScreen_Worlds worlds;
	public WorldBrowser browser;
	public NGUIScreen_Options options;
	public NGUIScreen_Player ship;

	// Builds the scene inactive, wires it, then activates it as a loaded scene would be.
	public static Scene Build()
	{
		Scene s = new Scene();
		GameObject root = new GameObject("GameState");
		// Components added while the root is inactive get no Awake, OnEnable or Start, so
		// GameState's start-up cannot run until every field below is wired and the root is
		// activated.
		root.SetActive(false);
		s.game = root.AddComponent<GameState>();
		s.game.persistentObjectRoot = Child(root, "Persistent").transform;
		s.game.mPlayerStartPoint = Child(root, "PlayerStart").transform;
		// At 1000 samples a second this 30 s clip is 30000 samples; see Clip.
		s.game.mAudio_GameOver = Clip("GameOver", 30f);
		s.game.worldDef = new WorldDefinition();

		s.music = Child(root, "Music").AddComponent<MusicGenerator>();
		s.music.IntroTrack = Clip("Intro", 60f);
		s.music.menuLoopSound = Clip("MenuLoop", 30f);
		s.music.PostStageTrack = Clip("PostStage", 2f);
		s.music.PreRoundTrack = Clip("PreRound", 4f);
		s.music.mSundownMusic = Clip("Sundown", 60f);
		s.music.mSunDownMusicSunAngle = 150f;
		s.music.ChunkSubdivisions = 4;
		// Three stages, each with a 20 s clip named Stage0, Stage1 or Stage2.
		s.music.allStageMelodyInfo = new StageMelodyInfo[3];
		for (int i = 0; i < 3; i++)
			s.music.allStageMelodyInfo[i] = new StageMelodyInfo { mMusicTrack = Clip("Stage" + i, 20f) };
		// With mMusic set, GameState.SetGameState passes each state change on to the music.
		s.game.mMusic = s.music;

		s.assets = Child(root, "AssetLibrary").AddComponent<GameEventAssetLibrary>();
		// Both prefabs are children of the library object: cube has a mesh, a renderer and a box
		// collider, while empty is a bare object.
		s.assets.mSpawnables = new SpawnableRef[]
		{
			new SpawnableRef { id = "cube", prefab = Cube(s.assets.gameObject) },
			new SpawnableRef { id = "empty", prefab = Child(s.assets.gameObject, "empty") }
		};
		s.assets.mAudioClips = new AudioRef[0];
		// One music clip, 90 s long, under the id override.
		s.assets.mMusicClips = new AudioRef[] { new AudioRef { id = "override", audioClip = Clip("OverrideSong", 90f) } };
		s.assets.mMaterials = new MaterialRefSerialized[]
		{
			new MaterialRefSerialized { id = "default", material = new Material { name = "default" } },
			new MaterialRefSerialized { id = "red", material = new Material { name = "red" } }
		};
		s.assets.mWaterMaterialReplacements = new MaterialReplacement[0];
		s.game.mAssetLibrary = s.assets;

		GameObject playerObj = Child(root, "Player");
		// Added before Player because GameEventBase.PredictPlayerPostion reads this controller's
		// velocity, and without it the prediction uses zero velocity.
		playerObj.AddComponent<CharacterController>();
		s.player = playerObj.AddComponent<Player>();
		s.game.mPlayer = s.player;
		s.spawnManager = Child(root, "SpawnManager").AddComponent<WorldSpawnManager>();
		s.game.spawnManager = s.spawnManager;
		GameObject sunObj = Child(root, "Sun");
		s.sun = sunObj.AddComponent<SunPivot>();
		s.sun.sun = sunObj.AddComponent<Light>();
		s.game.sunPivot = s.sun;
		s.mainCamera = Child(root, "Main Camera");
		// Camera.main finds the object by this tag, so FindObjectFromLink's MainCamera case
		// returns this object.
		s.mainCamera.tag = "MainCamera";
		s.mainCamera.AddComponent<Camera>();
		s.mainCamera.AddComponent<CameraShake>();

		// BuildUI leaves the UI root inactive; both roots are activated here, before any frame, so
		// when GameState's start-up runs it finds NGUIManager and its launch screen.
		BuildUI(s);
		root.SetActive(true);
		s.ui.gameObject.SetActive(true);
		return s;
	}

	static void BuildUI(Scene s)
	{
		GameObject uiRoot = new GameObject("UI");
		// Kept inactive until Build activates it, so no screen's OnEnable runs against half-wired
		// fields.
		uiRoot.SetActive(false);
		s.ui = uiRoot.AddComponent<NGUIManager>();
		GameObject templates = Child(uiRoot, "Templates");
		// GetComponentsInChildren skips inactive objects, so labels under these inactive templates
		// never show in Screen() and never match in Click().
		templates.SetActive(false);

		// Launch screen.
		GameObject launchObj = Child(uiRoot, "LaunchScreen");
		// Hidden like the other screens built here; its labels count for Screen() and Click() only
		// once it is activated.
		launchObj.SetActive(false);
		s.launch = launchObj.AddComponent<NGUIScreen_Launch>();
		s.launch.splashScreen = Child(launchObj, "Splash");
		s.launch.splashScreen.SetActive(false);
		s.launch.splashScreenLabel = Label(s.launch.splashScreen, "SplashLabel", "");
		s.launch.panelCenteringGrid = Child(launchObj, "Panels").AddComponent<UIGrid>();
		GameObject menu = Child(s.launch.panelCenteringGrid.gameObject, "Menu");
		// The one Menu object serves as both the mode list's container and its populator.
		s.launch.modeListContainerGrid = menu;
		s.launch.modeList = menu.AddComponent<NGUI_ListPopulator>();
		GameObject menuRow = Child(templates, "MenuButton");
		menuRow.AddComponent<UIButtonKeys>();
		Label(menuRow, "Label", "");
		s.launch.modeList.rowPrefab = menuRow;
		s.launch.modeList.lookup = Lookups("buttonName", "Label", "OnClick", "");
		s.launch.newsRootObj = Child(s.launch.panelCenteringGrid.gameObject, "News");
		s.launch.fetchingNewsLabel = Label(s.launch.newsRootObj, "FetchingNews", "");
		s.launch.fetchingNewsLabel.gameObject.SetActive(false);
		s.launch.latestNewsList = Child(s.launch.newsRootObj, "NewsList").AddComponent<NGUI_ListPopulator>();
		GameObject newsRow = Child(templates, "NewsRow");
		Label(newsRow, "Headline", "");
		Label(newsRow, "Text", "");
		// The click handler is set on the template itself, before any news row exists; Click()
		// reaches it by walking up from the Headline or Text label to the row.
		UIEventListener.Get(newsRow).onClick = s.launch.OnNewsItemClicked;
		s.launch.latestNewsList.rowPrefab = newsRow;
		s.launch.latestNewsList.lookup = Lookups("headline", "Headline", "text", "Text");
		GameObject gamerText = Child(launchObj, "GamerText");
		s.launch.gamerTextBtnKeys = gamerText.AddComponent<UIButtonKeys>();
		s.launch.gamerText = gamerText.AddComponent<UILabel>();
		s.launch.gamerText.text = "Profile";
		s.launch.statusLabel = Label(launchObj, "Status", "");

		// The other screens, each with a way back to the launch screen.
		s.ship = Screen<NGUIScreen_Player>(uiRoot, "PlayerScreen", "Ship", s);
		// Each of these screens gets a Title label and a Back button; see Screen<T>.
		s.options = Screen<NGUIScreen_Options>(uiRoot, "OptionsScreen", "Options", s);
		s.worlds = Screen<NGUIScreen_Worlds>(uiRoot, "WorldsScreen", "Worlds", s);
		GameObject browserObj = Child(s.worlds.gameObject, "Browser");
		// The browser sits under the worlds screen, so it is shown and hidden with it.
		s.browser = browserObj.AddComponent<WorldBrowser>();
		s.worlds.worldBrowser = s.browser;
		GameObject preview = Child(Child(browserObj, "Previews"), "Preview");
		Child(preview, "Texture").AddComponent<UITexture>();
		Label(preview, "Name", "");
		Label(preview, "Author", "");
		Label(preview, "Desc", "");
		// Lock, CreatedBy and Badge start inactive, so Screen() skips them while they stay that
		// way.
		Label(preview, "Lock", "[locked]").gameObject.SetActive(false);
		Label(preview, "CreatedBy", "created by:").gameObject.SetActive(false);
		Label(preview, "Badge", "NEW").gameObject.SetActive(false);
		s.browser.previewPrefab = preview;
		// Keys paired with the preview's child names, read two at a time as in Lookups.
		s.browser.itemLookup = Lookups("texture", "Texture", "name", "Name", "author", "Author", "description", "Desc",
			"lockicon", "Lock", "createdby", "CreatedBy", "showBadge", "Badge");
		s.browser.loadingPreviewPrefab = Label(templates, "LoadingPreview", "Loading world...").gameObject;
		s.browser.loadingLabel = Label(browserObj, "LoadingLabel", "Loading...");
		// With the shown texts < and >, the commands click < and click > reach OnWorld_Prev and
		// OnWorld_Next.
		s.browser.btn_Prev = Button(browserObj, "<", go => s.browser.OnWorld_Prev());
		s.browser.btn_Next = Button(browserObj, ">", go => s.browser.OnWorld_Next());
		// leftBadge and rightBadge are non-public WorldBrowser fields set through reflection; the
		// names must match the fields exactly, or GetField returns null and SetPrivate throws.
		SetPrivate(s.browser, "leftBadge", Label(browserObj, "LeftBadge", "< NEW").gameObject);
		SetPrivate(s.browser, "rightBadge", Label(browserObj, "RightBadge", "NEW >").gameObject);
		s.browser.worldLockedIcon = new Texture2D(1, 1);
		// NGUIManager.Screens() returns these four, and EnableScreen hides all but one through
		// that list, so each screen must be assigned here.
		s.ui.screen_Launch = s.launch;
		s.ui.screen_Player = s.ship;
		s.ui.screen_Options = s.options;
		s.ui.screen_Worlds = s.worlds;

		// The generic dialog.
		s.ui.dialogRoot = Child(uiRoot, "Dialog");
		// Inactive until NGUIManager.Dialog activates it; DialogIsActive reads this object's own
		// active flag.
		s.ui.dialogRoot.SetActive(false);
		s.ui.dialogHeader = Label(s.ui.dialogRoot, "Header", "");
		s.ui.dialogMessage = Label(s.ui.dialogRoot, "Message", "");
		// Three buttons, the most that any DialogType's text set needs (Yes, No, Cancel); each
		// button's UILabel is on the button object itself, and GetComponentInChildren finds it
		// there too.
		s.ui.dialogButtons = new GameObject[3];
		for (int i = 0; i < 3; i++)
			s.ui.dialogButtons[i] = Label(s.ui.dialogRoot, "Button" + i, "").gameObject;

		// The splash fade, as the scene hooks it up: it ends in OnSplashScreenDone.
		s.ui.codeEvents = new NGUIManager.CodeEvent[]
		{
			new NGUIManager.CodeEvent { name = "SplashScreen_Fade", target = launchObj, methodName = "OnSplashScreenDone", delay = 0.5f }
		};
	}

	// What is on screen: the shown labels, then any dialog.
	public string Screen()
	{
		StringBuilder sb = new StringBuilder();
		// Only active labels come back, in hierarchy order; blank labels and the dialog's own
		// labels are left out here, and the dialog gets its own line below.
		foreach (UILabel label in ui.GetComponentsInChildren<UILabel>())
			if (label.text.Length > 0 && !label.transform.IsChildOf(ui.dialogRoot.transform))
				sb.AppendLine(label.text);
		if (ui.DialogIsActive())
		{
			// For example, an OK/Cancel dialog headed Quit reads "[Dialog] Quit | Sure? (OK)
			// (Cancel)"; hidden buttons add nothing.
			sb.Append("[Dialog] ").Append(ui.dialogHeader.text).Append(" | ").Append(ui.dialogMessage.text);
			foreach (GameObject button in ui.dialogButtons)
				if (button.activeSelf) sb.Append(" (").Append(button.GetComponent<UILabel>().text).Append(")");
			sb.AppendLine();
		}
		return sb.ToString();
	}

	// Clicks the shown text: the nearest object at or above its label that listens for clicks.
	public bool Click(string text)
	{
		// Labels are searched in hierarchy order and matched on exact text; the first match that
		// has a listener on itself or on an ancestor wins.
		foreach (UILabel label in ui.GetComponentsInChildren<UILabel>())
		{
			if (label.text != text) continue;
			// The walk starts at the label: buttons from Button() carry the listener on the
			// label's own object, while a news row's listener is on the row above its labels. A
			// match with no listener falls through to the next match, and no match at all returns
			// false.
			for (Transform t = label.transform; t != null; t = t.parent)
				if (t.GetComponent<UIEventListener>()) return UICamera.Click(t.gameObject);
		}
		return false;
	}

	static T Screen<T>(GameObject uiRoot, string name, string title, Scene s) where T : NGUIScreen_Base, new()
	{
		GameObject obj = Child(uiRoot, name);
		// Made inactive before AddComponent, so the screen's OnEnable (which sets the selection,
		// and for options the game state) waits until the screen is shown.
		obj.SetActive(false);
		Label(obj, "Title", title);
		// The lambda reads s.launch when the button is clicked, not when it is built.
		Button(obj, "Back", go => s.launch.EnableScreen());
		// The component is added last, after its Title and Back children exist.
		return obj.AddComponent<T>();
	}

	static GameObject Child(GameObject parent, string name)
	{
		GameObject go = new GameObject(name);
		// Parented but left active itself, so it shows once all its ancestors are active.
		go.transform.parent = parent.transform;
		return go;
	}

	static UILabel Label(GameObject parent, string name, string text)
	{
		UILabel label = Child(parent, name).AddComponent<UILabel>();
		label.text = text;
		return label;
	}

	static GameObject Button(GameObject parent, string text, UIEventListener.VoidDelegate onClick)
	{
		// The listener sits on the label's own object, named Button_ plus the text, so Click finds
		// it at the first step.
		GameObject button = Label(parent, "Button_" + text, text).gameObject;
		UIEventListener.Get(button).onClick = onClick;
		return button;
	}

	static NGUI_ListPopulator.ListItemLookup[] Lookups(params string[] keyChildPairs)
	{
		List<NGUI_ListPopulator.ListItemLookup> list = new List<NGUI_ListPopulator.ListItemLookup>();
		// Reads key and child-name pairs: Lookups("headline", "Headline", "text", "Text") gives
		// two lookups, and an odd count makes keyChildPairs[i + 1] throw.
		for (int i = 0; i < keyChildPairs.Length; i += 2)
			list.Add(new NGUI_ListPopulator.ListItemLookup { key = keyChildPairs[i], childName = keyChildPairs[i + 1] });
		return list.ToArray();
	}

	static void SetPrivate(object target, string field, object value)
	{
		target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(target, value);
	}

	// Blank placeholder art: a silent clip of the given length, a unit cube mesh.
	static AudioClip Clip(string name, float seconds)
	{
		// Mono at 1000 samples a second, so the length is seconds * 1000 samples, truncated:
		// Clip(name, 2f) is 2000 samples, or two seconds.
		return AudioClip.Create(name, (int)(seconds * 1000), 1, 1000, false);
	}

	static GameObject Cube(GameObject parent)
	{
		GameObject cube = Child(parent, "cube");
		Mesh mesh = new Mesh { name = "cube" };
		List<Vector3> v = new List<Vector3>();
		for (int i = 0; i < 8; i++)
			v.Add(new Vector3((i & 1) - 0.5f, ((i >> 1) & 1) - 0.5f, ((i >> 2) & 1) - 0.5f));
		mesh.vertices = v.ToArray();
		cube.AddComponent<MeshFilter>().sharedMesh = mesh;
		// A new material named default, separate from the asset library's default Material
		// instance.
		cube.AddComponent<MeshRenderer>().sharedMaterial = new Material { name = "default" };
		cube.AddComponent<BoxCollider>();
		return cube;
	}
}
