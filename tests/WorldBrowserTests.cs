/*
 * Drives the world browser through the menu buttons and its public navigation methods, then checks
 * the selected world, the rendered screen text and the preview objects placed under the template's
 * parent. Open writes the save values for player level and Labyrinth play state before clicking,
 * so the browser reads them as it opens. The tests cover precaching, lock and NEW badges, clamped
 * navigation, keeping the selection across reopening, drag and easing of the preview row, adding,
 * removing and updating worlds, and the rating and author lines for user worlds. Host.Run(0.2f)
 * gives the metadata precache time to finish.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class WorldBrowserTests
{
	static Scene Open(string button, int level = 0, int playedLabyrinth = 0)
	{
		Scene s = TestGame.Start();
		SaveGame.SetInt("PlayerLevel", level);
		SaveGame.SetInt("HasPlayed_Labyrinth", playedLabyrinth);
		Assert.True(s.Click(button));
		return s;
	}

	static string[] Lines(Scene s) { return s.Screen().Split('\n'); }

	/// <summary>
	/// The previews and the template share one parent, and that parent is what slides when the
	/// selection changes.
	/// </summary>
	static Transform Root(Scene s) { return s.browser.previewPrefab.transform.parent; }

	// The previews (without the template), with the text of their Desc label.
	static List<Transform> Previews(Scene s)
	{
		List<Transform> list = new List<Transform>();
		for (int i = 0; i < Root(s).childCount; i++)
			if (Root(s).GetChild(i).gameObject != s.browser.previewPrefab) list.Add(Root(s).GetChild(i));
		return list;
	}

	static string Desc(Transform preview) { return preview.Find("Desc").GetComponent<UILabel>().text; }

	[Fact]
	public void PlayPrecachesAndListsBuiltInWorlds()
	{
		Scene s = Open("Play");
		Assert.Equal("Basic", s.worlds.selectedWorld.localFile.name);
		// Opening selects the first world and starts loading its metadata; until it is precached
		// the screen shows the loading text instead of the world's details.
		Assert.Equal(WorldInfo.PrecacheState.Loading, s.worlds.selectedWorld.precacheMetadataState);
		Assert.Contains("Loading world...", s.Screen());
		Host.Run(0.2f);
		Assert.Equal(WorldInfo.PrecacheState.Precached, s.worlds.selectedWorld.precacheMetadataState);
		string screen = s.Screen();
		Assert.Contains("Basic\n", screen);
		Assert.Contains("The first world: open ground and a few towers.", screen);
		Assert.DoesNotContain("Studio", screen);
		Assert.DoesNotContain("Loading world...", screen);
		// Labyrinth (level 15 item) is the locked neighbour; Credits is two away and hidden.
		Assert.Contains("Locked\n", screen);
		Assert.Contains("Reach level 15 to unlock this world.", screen);
		Assert.DoesNotContain("Fly through", screen);
		List<Transform> previews = Previews(s);
		Assert.Equal(3, previews.Count);
		// Previews are spaced 830 apart along x in list order: 0, 830 and 1660 for three worlds.
		Assert.Equal(new[] { 0f, 830f, 1660f }, previews.Select(p => p.localPosition.x).OrderBy(x => x));
		// Only the selected world and its direct neighbours are active, so with Basic selected the
		// third preview is hidden.
		Assert.Equal(2, previews.Count(p => p.gameObject.activeSelf));
	}

	[Theory]
	[InlineData(14, 0)]
	[InlineData(15, 0)]
	[InlineData(15, 1)]
	public void LockAndNewBadgesFollowLevelAndPlayedState(int level, int played)
	{
		Scene s = Open("Play", level, played);
		Host.Run(0.2f);
		// Level 15 unlocks Labyrinth; it is NEW only while unlocked and not yet played. For level
		// 15 with played 0 the badge reads NEW > from Basic, NEW on Labyrinth itself, and < NEW
		// from Credits.
		bool unlocked = level >= 15, isNew = unlocked && played == 0;
		Assert.Equal(isNew, Lines(s).Contains("NEW >"));
		Assert.DoesNotContain("< NEW", Lines(s));
		Assert.True(s.Click(">"));
		Assert.Equal(unlocked, s.Screen().Contains("Narrow walls that close in."));
		Assert.Equal(!unlocked, s.Screen().Contains("Reach level 15 to unlock this world."));
		Assert.Equal(isNew, Lines(s).Contains("NEW"));
		Assert.DoesNotContain("NEW >", Lines(s));
		Assert.True(s.Click(">"));
		Assert.Equal(isNew, Lines(s).Contains("< NEW"));
		Assert.DoesNotContain("NEW >", Lines(s));
	}

	[Fact]
	public void NavigationClampsAtTheEndsAndShowsArrowsWhereThereIsAWorld()
	{
		Scene s = Open("Play");
		Host.Run(0.2f);
		// An arrow line appears only on a side where a neighbouring world exists.
		Assert.DoesNotContain("<", Lines(s));
		Assert.Contains(">", Lines(s));
		// Going back from the first world leaves the selection unchanged instead of wrapping.
		s.browser.OnWorld_Prev();
		Assert.Equal("Basic", s.worlds.selectedWorld.localFile.name);
		Assert.True(s.Click(">"));
		Assert.Equal("Labyrinth", s.worlds.selectedWorld.localFile.name);
		Assert.Contains("<", Lines(s));
		Assert.True(s.Click(">"));
		Assert.Equal("Credits", s.worlds.selectedWorld.localFile.name);
		Assert.DoesNotContain(">", Lines(s));
		s.browser.OnWorld_Next();
		Assert.Equal(2, s.browser.SelectedWorldIndex);
		// Out-of-range indices clamp: -5 selects index 0 and 9 selects index 2.
		s.browser.TryUpdateSelection(-5);
		Assert.Equal("Basic", s.worlds.selectedWorld.localFile.name);
		s.browser.TryUpdateSelection(9);
		Assert.Equal("Credits", s.worlds.selectedWorld.localFile.name);
	}

	[Fact]
	public void ReopeningTheBrowserKeepsTheSelection()
	{
		Scene s = Open("Play");
		Host.Run(0.2f);
		Assert.True(s.Click(">"));
		Assert.True(s.Click(">"));
		Assert.True(s.Click("Back"));
		Assert.True(s.Click("Play"));
		// The selection index survives leaving with Back and opening Play again.
		Assert.Equal("Credits", s.worlds.selectedWorld.localFile.name);
		Assert.Equal(2, s.browser.SelectedWorldIndex);
	}

	[Fact]
	public void DraggingAndEasingRestOnTheSelection()
	{
		Scene s = Open("Play");
		Host.Run(0.2f);
		Assert.True(s.Click(">"));
		Host.Step();
		float x = Root(s).localPosition.x;
		// One step after selecting index 1 the row is only partway to its target of 1 × -830.
		Assert.True(x < 0f && x > -830f);
		Host.Run(2f);
		Assert.Equal(-830f, Root(s).localPosition.x);
		s.browser.UpdateOffset(new Vector3(100f, 0f, 0f));
		s.browser.UpdateOffset(new Vector3(200f, 0f, 0f));
		Host.Run(2f);
		// Offsets replace each other rather than adding up: the last offset of 200 gives -830 +
		// 200 = -630, not -530.
		Assert.Equal(-630f, Root(s).localPosition.x);
		s.browser.UpdateOffset(Vector3.zero);
		Host.Run(2f);
		// A zero offset lets the row ease back to the selection's own position.
		Assert.Equal(-830f, Root(s).localPosition.x);
	}

	[Fact]
	public void AddSelectUpdateAndRemoveWorlds()
	{
		Scene s = Open("Play");
		Host.Run(0.2f);
		WorldInfo basic = s.worlds.selectedWorld;
		s.Click(">");
		s.Click(">");
		WorldInfo credits = s.worlds.selectedWorld;
		// Removing a world keeps the current selection and re-lays out the rest: Credits moves to
		// index 1 at x 830, and the row rests at -830.
		s.browser.RemoveWorldInfo(basic);
		Host.Run(2f);
		Assert.Same(credits, s.worlds.selectedWorld);
		List<Transform> previews = Previews(s);
		Assert.Equal(2, previews.Count);
		Transform creditsPreview = previews.Single(p => Desc(p).StartsWith("Fly through"));
		Assert.Equal(830f, creditsPreview.localPosition.x);
		Assert.Equal(0f, previews.Single(p => p != creditsPreview).localPosition.x);
		Assert.True(creditsPreview.gameObject.activeSelf);
		Assert.Equal(-830f, Root(s).localPosition.x);

		TextAsset file = new TextAsset("<WorldDefinition world_name=\"Extra\" world_author=\"A\" world_description=\"Added late.\" />");
		file.name = "Extra";
		WorldInfo extra = new WorldInfo { localFile = file };
		// The first call adds Extra and selects it; the second, with the same WorldInfo, updates
		// it in place, so three previews remain, not four.
		s.browser.AddOrUpdateWorldInfo(extra, true);
		s.browser.AddOrUpdateWorldInfo(extra);
		Host.Run(0.2f);
		Assert.Same(extra, s.worlds.selectedWorld);
		Assert.Equal(3, Previews(s).Count);
		Assert.Contains("Added late.", s.Screen());
		// A world that has been removed can no longer be selected, so the selection stays on
		// Extra.
		s.browser.TrySelectWorldInfo(basic);
		Assert.Same(extra, s.worlds.selectedWorld);
		s.browser.TrySelectWorldInfo(credits);
		Assert.Same(credits, s.worlds.selectedWorld);

		credits.precacheMetadataState = WorldInfo.PrecacheState.Loading;
		// OnWorldInfoUpdated re-renders the selected world from its current state: the loading
		// text while Loading, and the new description once Precached.
		s.browser.OnWorldInfoUpdated(credits, null);
		Assert.Contains("Loading world...", s.Screen());
		credits.description = "Renamed.";
		credits.precacheMetadataState = WorldInfo.PrecacheState.Precached;
		s.browser.OnWorldInfoUpdated(credits, null);
		Assert.Contains("Renamed.", s.Screen());
	}

	[Theory]
	[InlineData("User Worlds", "rating: 4.50\nWeave between canyon walls.", "Pilot42")]
	[InlineData("Editor", "A world made in the level editor.", null)]
	public void UserWorldsShowRatingAndAuthorOutsideTheEditor(string button, string description, string author)
	{
		Scene s = Open(button);
		// The zeroed rating is overwritten when the metadata loads, so the screen shows 4.50 and
		// never 0.00.
		s.worlds.selectedWorld.rating = 0f;
		Host.Run(0.2f);
		Assert.Contains(description + "\n", s.Screen());
		Assert.DoesNotContain("rating: 0.00\n" + description, s.Screen());
		Assert.Equal(author != null, s.Screen().Contains("created by:"));
		if (author != null) Assert.Contains(author, Lines(s));
		// The user world list holds two worlds and the editor list holds one.
		Assert.Equal(button == "Editor" ? 1 : 2, Previews(s).Count);
	}
}
