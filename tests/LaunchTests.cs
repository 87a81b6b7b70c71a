using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using UnityEngine;
using Xunit;

public class LaunchTests
{
	/// <summary>
	/// The exact splash text, including the line break and the leading space of the second line.
	/// </summary>
	const string Tip = "Tip: Game controllers are supported.\n Hold 'C' on main menu to reset all inputs.";

	// A platform that gives no status text.
	class SilentPlatform : LocalPlatform, IPlatform
	{
		/// <summary>
		/// IPlatform is listed again on this class, so this explicit implementation replaces
		/// LocalPlatform's GetStatusMessage for calls made through the interface. All other members
		/// still map to LocalPlatform's.
		/// </summary>
		string IPlatform.GetStatusMessage() { return ""; }
	}

	/// <summary>
	/// Points into the per-test temp copy, so it must only be read after TestGame.Start has set
	/// dataFolder.
	/// </summary>
	static string SaveFile() { return Path.Combine(LocalPlatform.dataFolder, LocalPlatform.SAVE_FILE); }

	[Fact]
	public void StartUpShowsSplashThenFadesToTheMenu()
	{
		// Start-up is not pre-run, so the splash can be caught: it shows within 1 s with the tip,
		// and input stays blocked until the fade ends within 2 s. The first mode button is then
		// selected, and the splash object is destroyed about 0.6 s later.
		Scene scene = TestGame.Start(false);
		Assert.True(Host.RunUntil(() => scene.launch.splashScreen.activeSelf, 1f));
		Assert.Equal(Tip, scene.launch.splashScreenLabel.text);
		Assert.True(UICamera.disableInput);
		Assert.True(Host.RunUntil(() => !UICamera.disableInput, 2f));
		Assert.Same(scene.launch.modeList.transform.GetChild(0).gameObject, UICamera.selectedObject);
		Assert.True(scene.launch.splashScreen != null);
		Host.Run(0.6f);
		// A destroyed object compares equal to null, which is how the splash's removal is
		// detected.
		Assert.True(scene.launch.splashScreen == null);
		string screen = scene.Screen();
		Assert.DoesNotContain(Tip, screen);
		// The menu labels must appear in this order, each on its own line.
		Assert.Contains("Play\nShip\nEditor\nUser Worlds\nOptions\nExit\n", screen);
		Assert.DoesNotContain("[Dialog]", screen);
	}

	[Theory]
	[InlineData("Play", WorldBrowseMode.BuiltIn)]
	[InlineData("Editor", WorldBrowseMode.LevelEditor)]
	[InlineData("User Worlds", WorldBrowseMode.UserWorlds)]
	public void WorldButtonsOpenTheWorldsScreenInTheirMode(string button, WorldBrowseMode mode)
	{
		Scene scene = TestGame.Start();
		Assert.True(scene.Click(button));
		Assert.True(scene.worlds.gameObject.activeSelf);
		Assert.False(scene.launch.gameObject.activeSelf);
		Assert.Equal(mode, scene.worlds.Mode);
	}

	[Fact]
	public void ShipOptionsProfileAndExitButtons()
	{
		Scene scene = TestGame.Start();
		Assert.True(scene.Click("Ship"));
		Assert.True(scene.ship.gameObject.activeSelf);
		scene.Click("Back");
		Assert.True(scene.Click("Options"));
		Assert.True(scene.options.gameObject.activeSelf);
		Assert.Equal(CurrentGameState.GS_Options, scene.game.mCurrentState);
		scene.Click("Back");
		scene.launch.LoginFinished();
		Assert.True(scene.Click("Profile"));
		// On the local platform, Profile opens the data folder itself as a file URI.
		Assert.Equal(new Uri(Path.GetFullPath(LocalPlatform.dataFolder)).AbsoluteUri, Assert.Single(Host.openedURLs));
		Assert.True(scene.Click("Exit"));
		// Exit quits after a delay: there is no quit request at 0.45 s, and there is one by 0.55
		// s.
		Host.Run(0.45f);
		Assert.False(Host.quitRequested);
		Host.Run(0.1f);
		Assert.True(Host.quitRequested);
	}

	[Fact]
	public void StatusLineShowsPlatformStatusThenVersion()
	{
		Scene scene = TestGame.Start();
		string version = " Version:" + GameState.VersionString;
		// While the local platform is signed in, the label is its sign-in text followed by the
		// version.
		Assert.Equal("Signed in as " + LocalPlatform.userName + ". " + version, scene.launch.statusLabel.text);
		Platform.instance = new SilentPlatform();
		Platform.instance.Init();
		// The silent platform's empty status leaves only the version.
		scene.launch.NotifyLoginChange();
		Host.Step();
		Assert.Equal(version, scene.launch.statusLabel.text);
		// Blanking the label proves that the next refresh rewrites it. The new LocalPlatform is
		// never Init'd, so the refresh logs a warning and shows only the version.
		scene.launch.statusLabel.text = "";
		Platform.instance = new LocalPlatform();
		scene.launch.NotifyLoginChange();
		Host.Step();
		Assert.Equal(version, scene.launch.statusLabel.text);
		Assert.Contains("Warning: UpdateStatusMsgDelayed called while platform not initialized.", Host.log);
	}

	[Fact]
	public void NewsShowsItemsAndAClickOpensAndTracksItsLink()
	{
		using (NewsServer server = new NewsServer())
		{
			Scene scene = TestGame.Start();
			// News arrives asynchronously, so the test polls for up to 20 s until the second
			// item's title appears.
			Assert.True(Host.RunUntil(() => scene.Screen().Contains("Build your own worlds"), 20f));
			string screen = scene.Screen();
			Assert.Contains("Version 1.0 is out\nThe first full release is here, with new worlds to race through.\n", screen);
			Assert.Contains("Build your own worlds\nThe world editor is open to everyone: make a world and share it.\n", screen);
			Assert.DoesNotContain("Loading News...", screen);
			scene.launch.LoginFinished();
			// A login after the news has loaded must leave the screen unchanged.
			Host.Run(0.1f);
			Assert.Equal(screen, scene.Screen());
			// Clicking a title opens its link and sends an analytics hit whose page is
			// LatestNewsItem/ plus the URL-encoded link. The server's hit log is checked only
			// after the send is logged.
			Assert.True(scene.Click("Build your own worlds"));
			Assert.Equal("http://www.studio.example/news/editor", Assert.Single(Host.openedURLs));
			Assert.True(Host.RunUntil(() => Host.log.Any(l => l.StartsWith("Analytics: sent ")), 20f));
			Assert.Contains("dp=LatestNewsItem%2Fhttp%3A%2F%2Fwww.studio.example%2Fnews%2Feditor", server.Hits());
		}
	}

	// Answers one HTTP request with the body.
	static void Answer(TcpListener listener, string body)
	{
		// Reads request lines up to the blank line that ends the headers and ignores any body.
		// Content-Length is body.Length, which equals the byte count only for ASCII bodies such as
		// the ones used here.
		using (TcpClient client = listener.AcceptTcpClient())
		using (NetworkStream stream = client.GetStream())
		{
			StreamReader reader = new StreamReader(stream);
			while (reader.ReadLine().Length > 0) { }
			byte[] reply = Encoding.UTF8.GetBytes("HTTP/1.1 200 OK\r\nContent-Length: " + body.Length + "\r\nConnection: close\r\n\r\n" + body);
			stream.Write(reply, 0, reply.Length);
		}
	}

	static string Listen(TcpListener listener)
	{
		// Port 0 lets the operating system pick a free port, which can be read from LocalEndpoint
		// only after Start.
		listener.Start();
		return "http://127.0.0.1:" + ((IPEndPoint)listener.LocalEndpoint).Port;
	}

	[Theory]
	[InlineData(null)]
	[InlineData("nothing listening")]
	[InlineData("not xml")]
	[InlineData("<other/>")]
	public void FailedNewsFetchShowsCouldntLoadNews(string reply)
	{
		// Four ways to fail: null leaves the setting unset, "nothing listening" stops the listener
		// so the connection is refused, and the other two strings are served as the reply body.
		// Every case must end in the failure text.
		TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
		string url = Listen(listener);
		if (reply == "nothing listening") listener.Stop();
		else if (reply != null) Task.Run(() => Answer(listener, reply));
		Environment.SetEnvironmentVariable(NewsFetcher.SERVER_URL_SETTING, reply == null ? null : url);
		try
		{
			Scene scene = TestGame.Start();
			Assert.True(Host.RunUntil(() => scene.Screen().Contains("Couldn't Load News."), 20f));
		}
		finally
		{
			// The setting is process-wide, so it is cleared even when the assertion fails.
			Environment.SetEnvironmentVariable(NewsFetcher.SERVER_URL_SETTING, null);
			listener.Stop();
		}
	}

	[Fact]
	public void NewsFetchGivesUpAfterItsTimeout()
	{
		// This listener is started but never accepts a connection, so a request to it gets no
		// answer.
		TcpListener silent = new TcpListener(IPAddress.Loopback, 0);
		Environment.SetEnvironmentVariable(NewsFetcher.SERVER_URL_SETTING, Listen(silent));
		try
		{
			Scene scene = TestGame.Start();
			Assert.Contains("Loading News...", scene.Screen());
			// The test issues its own fetch with a 0.2 s timeout and expects the failure text
			// within 30 s.
			NewsFetcher.Get("http://news.studio.example/LatestNews/News.php", "rts", "PC", 0.2f, scene.launch);
			Assert.True(Host.RunUntil(() => scene.Screen().Contains("Couldn't Load News."), 30f));
		}
		finally
		{
			Environment.SetEnvironmentVariable(NewsFetcher.SERVER_URL_SETTING, null);
			silent.Stop();
		}
	}

	[Fact]
	public void NewerVersionThenOlderSaveShowTheirDialogsInTurn()
	{
		Scene scene = TestGame.Start(true, d =>
		{
			// Before start-up, the data folder gets a server info file naming version 1.0.1 and a
			// save at version 1 with jump bound to J.
			File.WriteAllText(Path.Combine(d, LocalPlatform.SERVER_INFO_FILE), "<CurrentServerInfo><latestVersion>1.0.1</latestVersion></CurrentServerInfo>");
			File.WriteAllText(Path.Combine(d, LocalPlatform.SAVE_FILE), "<save><SaveKeyValue key=\"saveVersion\" type=\"Int\" value=\"1\" />" +
				"<SaveKeyValue key=\"input_jump\" type=\"Int\" value=\"" + (int)KeyCode.J + "\" /></save>");
		});
		Assert.EndsWith("[Dialog] Update Available | A new version of the game is available. Open your account page to download it? (OK) (Cancel)\n", scene.Screen());
		// OK opens the account page, and then the save-reset dialog follows. The old jump binding
		// is dropped back to Space, and the save is rewritten at SAVE_VERSION without that
		// binding.
		Assert.True(scene.Click("OK"));
		Assert.Equal("http://www.studio.example/my-account", Assert.Single(Host.openedURLs));
		Assert.True(Host.RunUntil(() => scene.ui.DialogIsActive(), 1f));
		Assert.EndsWith("[Dialog] Save File Reset | Your save file was made by an older version of the game and has been reset. (OK)\n", scene.Screen());
		Assert.Equal(KeyCode.Space, RTSInput.bindings["jump"]);
		string save = File.ReadAllText(SaveFile());
		Assert.Contains("value=\"" + SaveGame.SAVE_VERSION + "\"", save);
		Assert.DoesNotContain("input_jump", save);
	}

	[Fact]
	public void VersionIsCheckedOnlyOnTheFirstLogin()
	{
		Scene scene = TestGame.Start(false);
		// Without a pre-run start-up, the update-check dialog shows within 2 s and is gone 2 s
		// later. A later LoginFinished must not show it again.
		Assert.True(Host.RunUntil(() => scene.ui.DialogIsActive(), 2f));
		Assert.EndsWith("[Dialog] Checking for Updates | Please wait...\n", scene.Screen());
		Host.Run(2f);
		Assert.False(scene.ui.DialogIsActive());
		scene.launch.LoginFinished();
		Assert.False(scene.ui.DialogIsActive());
	}

	[Fact]
	public void HoldingCForThreeSecondsWithoutADialogResetsBindings()
	{
		Scene scene = TestGame.Start();
		RTSInput.bindings["jump"] = KeyCode.J;
		Host.HoldKey(KeyCode.C);
		Host.Run(2.5f);
		Host.ReleaseKey(KeyCode.C);
		// Releasing C restarts the count, so two separate holds of 2.5 s each reset nothing.
		Host.Step();
		Host.HoldKey(KeyCode.C);
		Host.Run(2.5f);
		Assert.Equal(KeyCode.J, RTSInput.bindings["jump"]);
		Assert.False(scene.ui.DialogIsActive());
		// The second hold reaches 3.1 s, so the bindings reset, are saved and a notice dialog
		// opens.
		Host.Run(0.6f);
		Assert.Equal(KeyCode.Space, RTSInput.bindings["jump"]);
		Assert.Contains("input_jump", File.ReadAllText(SaveFile()));
		Assert.EndsWith("[Dialog] Notice. | Input bindings have been reset. Bindings can be configured in Options screen. (OK)\n", scene.Screen());
		// C is still held, but while the notice dialog is open, 4 more seconds must not reset the
		// bindings again.
		RTSInput.bindings["jump"] = KeyCode.J;
		Host.Run(4f);
		Assert.Equal(KeyCode.J, RTSInput.bindings["jump"]);
	}

	[Fact]
	public void MissingStringKeyGivesTheKeyAndWarnsOnlyWhenAsked()
	{
		Host.Reset();
		// A missing key comes back as the key itself and logs nothing unless the second argument
		// is true.
		Assert.Equal("no_such_key", StringManager.GetString("no_such_key"));
		Assert.Empty(Host.log);
		Assert.Equal("no_such_key", StringManager.GetString("no_such_key", true));
		Assert.Equal("Warning: StringManager: no text for key no_such_key", Assert.Single(Host.log));
	}

	/// <summary>
	/// Each case gives a dialog type, its button labels in order and the callback each button must
	/// call. Yes uses the ok callback, No and View use the no callback, and a type with no buttons
	/// shows none.
	/// </summary>
	[Theory]
	[InlineData(DialogType.OK, "OK", "ok")]
	[InlineData(DialogType.OK_CANCEL, "OK Cancel", "ok cancel")]
	[InlineData(DialogType.YES_NO, "Yes No", "ok no")]
	[InlineData(DialogType.YES_NO_CANCEL, "Yes No Cancel", "ok no cancel")]
	[InlineData(DialogType.YES_VIEW_CANCEL, "Yes View Cancel", "ok no cancel")]
	[InlineData(DialogType.CANCEL, "Cancel", "cancel")]
	[InlineData(DialogType.NO_BUTTONS, "", "")]
	public void DialogShowsTheButtonsOfItsTypeAndEachClosesThenCallsItsCallback(DialogType type, string buttons, string callbacks)
	{
		Scene scene = TestGame.Start();
		string[] texts = buttons.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		string[] expected = callbacks.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		string called = null;
		// Records the callback's name with " while open" added if the dialog is still active. The
		// expected names carry no such mark, so each button must close the dialog before its
		// callback runs.
		GenericDialogMessage Callback(string name) { return () => called = name + (scene.ui.DialogIsActive() ? " while open" : ""); }
		scene.ui.Dialog("H", "M", type, Callback("ok"), Callback("no"), Callback("cancel"));
		Assert.EndsWith("[Dialog] H | M" + string.Concat(texts.Select(t => " (" + t + ")")) + "\n", scene.Screen());
		for (int i = 0; i < texts.Length; i++)
		{
			// The dialog is reopened each round because every click closes it.
			scene.ui.Dialog("H", "M", type, Callback("ok"), Callback("no"), Callback("cancel"));
			Assert.True(scene.Click(texts[i]));
			Assert.Equal(expected[i], called);
			Assert.False(scene.ui.DialogIsActive());
		}
	}
}
