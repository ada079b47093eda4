/*
 * Plays each job through the example host's text commands and checks what the screen and the data
 * controllers show. The tests inherit Play and use its helpers, such as Run, TextOf, CanPress and
 * Restart. Each test moves between scenes by clicking and passes game time with wait. Some tests
 * write a field such as gold, influence or food straight into a controller, then wait so that the
 * next frames pick the change up. Tests that call Restart check what the save folder still holds
 * after the restart.
 */
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>One short test for each job of shared/jobs.md, played from main_menu.</summary>
public class JobTests : Play
{
	[Fact]
	public void PersistentDataHasDefaultsOneControllerAndChangingMusic()
	{
		DataController data = Data;
		Assert.Equal((100, 30, "Spring", 1, true, false), (data.happiness, data.food, data.season, data.haltFactor, data.notMuted, data.premium));
		Run("click Settings", "click Back");
		// Leaving main_menu and coming back must leave the very same DataController object in
		// place.
		Assert.Same(data, Data);
		Assert.Single(GameObject.FindGameObjectsWithTag("Data Controller"));
		int[] tracks = { 0, 0, data.currentMusic };
		for (int change = 0; change < 10; change++)
		{
			// Waits one second past the clip's length; for the 184 s clip that is 185 s, which the
			// host runs as 9250 frames of 0.02 s.
			Run("wait " + ((int)data.MusicManager.clip.length + 1));
			// Keeps the last three track numbers. The two starting zeros match no bgMusic field,
			// so the first check only needs the new track to differ from the starting one.
			tracks = new[] { tracks[1], tracks[2], data.currentMusic };
			Assert.Equal(3, tracks.Distinct().Count());
			// The track number picks the field, so track 3 must be playing the clip stored in
			// bgMusic3.
			Assert.Same(typeof(DataController).GetField("bgMusic" + tracks[2]).GetValue(data), data.MusicManager.clip);
		}
	}

	[Fact]
	public void RestartResumesTheSavedGame()
	{
		NewGame();
		Build(0, 1, 1);
		// At 31 s the first quarter is over, which is why Summer and an influence of 30 are
		// expected after the restart.
		Run("wait 31", "click Save and exit");
		int gold = Data.gold;
		Restart();
		Run("click Play");
		Assert.Equal("scene: game_mode", Scene);
		Assert.Equal("Manor", TextOf("Tile 0"));
		Assert.Equal("Gold: " + gold, TextOf("Gold stat"));
		Assert.Equal("Season: Summer", TextOf("Season stat"));
		Assert.Equal("Influence: 30", TextOf("Influence stat"));
	}

	[Fact]
	public void MainMenuOpensItsScreensLinksAndQuits()
	{
		foreach ((string button, string scene) in new[] { ("Play", "difficulty_menu"), ("Achievements", "achievements"), ("Settings", "settings"), ("Premium", "store") })
		{
			Run("click " + button);
			Assert.Equal("scene: " + scene, Scene);
			Run("click Back");
		}
		// Run returns the commands' output, where the stub's OpenURL prints each link after
		// "Opening".
		string links = Run("click More games", "click Rate", "click Subscribe");
		Assert.Contains("Opening https://play.google.com/store/apps/developer?id=", links);
		Assert.Contains("Opening market://details?id=", links);
		Assert.Contains("Opening mailto:news@", links);
		Assert.Contains("?subject=Subscription%20to%20news%20from%20", links);
		Assert.Contains("&body=I%20want%20to%20get%3A%0A%0A-%20news%20about%20", links);
		Run("click Quit");
		Assert.True(Loop.quitRequested);
	}

	[Fact]
	public void DeleteSaveEndsTheGameButKeepsInfluenceAndUpgrades()
	{
		NewGame();
		// 70 influence pays the 50 of Access adjacent forests, which leaves 20. Deleting the save
		// must keep that 20 and the upgrade.
		Game.influence = 70;
		Run("click Upgrades", "click Access adjacent forests", "click Close upgrades", "click Save and exit", "click Delete save");
		Assert.False(Data.gameInProgress);
		Assert.False(File.Exists(Path.Combine(folder, "playerInfo.dat")));
		Assert.Equal((20, 1), (Data.influence, Data.adjacentForests));
		Run("click Play");
		Assert.Equal("scene: difficulty_menu", Scene);
	}

	[Fact]
	public void DifficultyOneStartsAClearedGameAndTheOthersNeedPremium()
	{
		Run("click Play");
		// Each refused click prints one line, so both lines prove that neither button is
		// interactable.
		Assert.Equal("Difficulty 2 can't be pressed\nDifficulty 3 can't be pressed\n", Run("click Difficulty 2", "click Difficulty 3"));
		// Gold set before the start must not carry into the new game, which starts at 0.
		Data.gold = 500;
		Run("click Difficulty 1");
		Assert.Equal("scene: game_mode", Scene);
		Assert.True(Data.gameInProgress);
		Assert.Equal((1, 0, 30, 100, "Spring"), (Game.difficulty, Game.gold, Game.food, Game.happiness, Game.season));
	}

	[Fact]
	public void FreeTileTakesWhatThePlayerCanAfford()
	{
		NewGame();
		Run("click Tile 0");
		Assert.Equal("Main buildings", TextOf("Purchase 1"));
		Run("click Purchase 1");
		Assert.False(CanPress("Purchase 2"));
		Run("click Purchase 1", "wait 10");
		Assert.Equal("Manor", TextOf("Tile 0"));
		Assert.Equal("Manor", Data.savedTiles[0]);
		Build(1, 3, 1);
		Assert.Equal("Well", TextOf("Tile 1"));
		Assert.Equal(3, Game.achievementsCtrl.goldSpent);
		Run("click Buildings", "click Purchase 1");
		Assert.True(CanPress("Purchase 0"));
		Assert.False(CanPress("Purchase 1"));
		Assert.StartsWith("Influence\nrequired:", TextOf("Tile 5"));
		// Setting 60 influence and waiting 0.1 s (5 frames) lets Update relabel Tile 5 as
		// Available.
		Game.influence = 60;
		Run("wait 0.1");
		Assert.Equal("Available", TextOf("Tile 5"));
	}

	[Fact]
	public void BuiltTileShowsItsActionsAndDemolishFreesIt()
	{
		NewGame();
		Build(0, 1, 1);
		Run("click Tile 0");
		Assert.StartsWith("Manor:\n\nGenerates 1 gold per occupied tile", TextOf("Tile info"));
		Assert.StartsWith("Collect taxes\n-1% Happiness; receive 2 Gold", TextOf("Purchase 4"));
		Run("click Purchase 4");
		Assert.Equal(99, Game.happiness);
		Run("click Purchase 5");
		Assert.Equal("Available", TextOf("Tile 0"));
		Assert.Equal("Available", Data.savedTiles[0]);
	}

	[Fact]
	public void EconomyProducesOnItsTimersAndStatisticsShowIt()
	{
		NewGame();
		Build(0, 1, 1);
		Run("wait 4");
		Build(1, 3, 1);
		Run("wait 6", "click Statistics");
		Assert.Equal((10, "Gold: +2/s", "Food: +2/s", "Influence: +30/q"), (Game.influence, TextOf("Gold stat"), TextOf("Food stat"), TextOf("Influence stat")));
		// 4 + 6 + 21 = 31 s of waiting makes one quarter, so Summer has begun.
		Run("wait 21", "click Statistics");
		Assert.Equal("Season: Summer", TextOf("Season stat"));
		Assert.Equal("0 years and 1 quarters have passed", TextOf("Time"));
		Assert.Equal("Summer has begun, sire!\nFood production at 133% effectiveness.", TextOf("Event log"));
	}

	[Fact]
	public void AnEventPausesUntilAChoiceOrItsTimeRunsOut()
	{
		NewGame();
		Run("wait 46");
		Assert.True(Shown("Event"));
		float seasonTimer = Game.seasonTimer;
		Run("wait 5");
		// While the event waits for a choice, the game is stopped and the season timer does not
		// move over 5 s.
		Assert.Equal((false, seasonTimer), (Game.gameRunning, Game.seasonTimer));
		// Picks the highest-numbered choice that is still active, since an event may show fewer
		// than three.
		int last = Enumerable.Range(0, 3).Last(i => Find<Button>("Event " + i).gameObject.activeSelf);
		Run("click Event " + last);
		Assert.False(Shown("Event"));
		Assert.True(Game.gameRunning);
		for (int second = 0; second < 60 && !Shown("Event"); second++)
			Run("wait 1");
		// 15.1 s is 755 frames with no click; in that time the event must close by itself and the
		// game must run again.
		Run("wait 15.1");
		Assert.False(Shown("Event"));
		Assert.True(Game.gameRunning);
	}

	[Fact]
	public void HappinessAtZeroLosesTheGameAndCountsTheLoss()
	{
		NewGame();
		Build(0, 1, 1);
		Run("click Tile 0");
		// Each tax costs 1 happiness from 100, so 100 presses are enough, and the loop stops as
		// soon as the scene changes.
		for (int i = 0; i < 100 && Scene == "scene: game_mode"; i++)
			Run("click Purchase 4");
		Assert.Equal("scene: lost_game", Scene);
		Assert.False(Data.gameInProgress);
		Run("click Main menu", "click Achievements");
		Assert.Contains("Title: Till death do us apart\nRequirement: Lose the game", Run("show"));
	}

	[Fact]
	public void ClaimVictoryWinsAndEndsTheGame()
	{
		NewGame();
		// Upgrades must be opened first, because Claim victory sits in the inactive upgrade panel
		// and Click refuses inactive buttons.
		Run("click Upgrades", "click Claim victory");
		Assert.Equal("scene: won_game", Scene);
		Run("click Main menu");
		Assert.Equal("scene: main_menu", Scene);
		Restart();
		Run("click Play");
		Assert.Equal("scene: difficulty_menu", Scene);
	}

	[Fact]
	public void AchievementsUnlockShowAndStayListed()
	{
		Run("click Achievements");
		string screen = Run("show");
		// All 25 achievements are listed, and each locked one hides its requirement as ???.
		Assert.Equal(25, Regex.Matches(screen, "Title: ").Count);
		Assert.Equal(25, Regex.Matches(screen, "Requirement: \\?\\?\\?").Count);
		Run("click Back");
		NewGame();
		Build(0, 1, 1);
		Run("wait 1");
		Assert.Equal("Achievement unlocked:\nA FRESH START", TextOf("Achievement popup 2 text"));
		Assert.True(Shown("Achievement popup 3 text"));
		Run("wait 3.5");
		Assert.False(Shown("Achievement popup 1 text"));
		Run("click Save and exit", "click Achievements");
		screen = Run("show");
		Assert.Contains("Title: A fresh start\nRequirement: Construct your first building", screen);
		Assert.Equal(24, Regex.Matches(screen, "Requirement: \\?\\?\\?").Count);
	}

	[Fact]
	public void UpgradesPauseCostInfluenceAndRaiseTheirEffect()
	{
		NewGame();
		Run("click Upgrades");
		Assert.False(Game.gameRunning);
		Assert.Equal(("Influence: 0", "Bonus influence gain: +0%"), (TextOf("Influence"), TextOf("Influence gain")));
		Assert.False(CanPress("Access adjacent forests"));
		// 1200 pays 50 for the forests and 1000 for Master of circumstances, which leaves 150; the
		// next forests price then reads 100.
		Game.influence = 1200;
		Run("wait 0.1", "click Access adjacent forests", "click Master of circumstances");
		Assert.Equal((150, 1, 1), (Game.influence, Data.adjacentForests, Data.masterOfCircumstances));
		Assert.Equal("Access adjacent forests\nPrice: 100 Influence\n+30% Wood gain\nCurrent production: +30%", TextOf("Access adjacent forests"));
		Assert.Equal("Master of circumstances\nRandom events: ON!", TextOf("Master of circumstances"));
		Run("click Master of circumstances", "click Close upgrades");
		Assert.Equal("Master of circumstances\nRandom events: OFF!", TextOf("Master of circumstances"));
		Assert.True(Game.gameRunning);
		// The upgrade level also goes to PlayerPrefs, which the stub writes to PlayerPrefs.txt in
		// the save folder.
		Assert.Equal((1, 0), (PlayerPrefs.GetInt("adjacentForests"), Data.randomEvents ? 1 : 0));
	}

	[Fact]
	public void OverchargeKeepsATenthAndRaisesTheInfluenceGain()
	{
		NewGame();
		Run("click Upgrades");
		Assert.Equal("Food - next overcharge at: 1000", TextOf("Food overcharge"));
		Assert.False(CanPress("Overcharge Food"));
		Game.food = 1234;
		Run("wait 1");
		Assert.Equal("Food - overcharge READY!", TextOf("Food overcharge"));
		Run("click Overcharge Food");
		// A tenth of 1234, rounded down, is 123, and the next threshold rises from 1000 to 10000.
		Assert.Equal((123, 1, 1), (Game.food, Data.foodOvercharge, Data.influenceGainFactor));
		Assert.Equal("Food - next overcharge at: 10000", TextOf("Food overcharge"));
		Assert.Equal("Bonus influence gain: +10%", TextOf("Influence gain"));
		Assert.False(CanPress("Overcharge Food"));
	}

	[Fact]
	public void SettingsSwitchSoundMusicAndLingerAndKeepThem()
	{
		Run("click Settings");
		Assert.Equal(("Sounds: ON!", "Music: ON!"), (TextOf("Sound state"), TextOf("Music state")));
		Run("click Sounds", "click Music", "click Linger +");
		Assert.Equal(("Sounds: OFF!", "Music: OFF!"), (TextOf("Sound state"), TextOf("Music state")));
		// The stub AudioSource logs "Stopped" followed by the clip name, and the music clips are
		// named "music 1" to "music 6".
		Assert.Contains("Stopped music", log);
		Assert.Equal("Current event lingering time:\n30 seconds", TextOf("Linger time"));
		Run(Enumerable.Repeat("click Linger +", 11).ToArray());
		Assert.Equal("Current event lingering time:\n150 seconds", TextOf("Linger time"));
		// After Restart, the sound, music and linger settings must read as they were left.
		Restart();
		Run("click Settings");
		Assert.Equal(("Sounds: OFF!", "Music: OFF!"), (TextOf("Sound state"), TextOf("Music state")));
		Run(Enumerable.Repeat("click Linger -", 10).ToArray());
		Assert.Equal("Current event lingering time:\n15 seconds", TextOf("Linger time"));
	}

	[Fact]
	public void EventLogToggleShowsAndHidesTheOlderLogs()
	{
		NewGame();
		Assert.Equal(("+", false), (TextOf("Event log toggle"), Shown("Event log 2")));
		Run("click Event log toggle");
		Assert.Equal(("-", true, true, true), (TextOf("Event log toggle"), Shown("Event log 2"), Shown("Event log 3"), Shown("Event log 4")));
		Run("click Event log toggle");
		Assert.Equal(("+", false, false), (TextOf("Event log toggle"), Shown("Event log 2"), Shown("Event log 4")));
	}

	[Fact]
	public void StoreShowsWhatIsOwned()
	{
		Assert.Equal("Premium", TextOf("Premium"));
		// Scenes.Store gives the buy button no action, so this click buys nothing.
		Run("click Premium", "click Buy Premium");
		Assert.False(Data.premium);
		Assert.Equal("Become a Premium Player", TextOf("Buy Premium"));
		// Got_Items is called directly, so the test grants premium without any purchase.
		Data.Got_Items();
		Run("click Back");
		Assert.Equal("Permanently triple\nyour Influence gain!", TextOf("Premium"));
		Run("click Premium");
		Assert.Equal("You are a Premium Player!", TextOf("Buy Premium"));
		Assert.False(CanPress("Buy Premium"));
		Assert.True(CanPress("Buy Triple Influence"));
		Data.Got_TripleInfluence();
		Run("click Back");
		Assert.Equal("Thank you so much\nfor your support! =]", TextOf("Premium"));
		Assert.False(CanPress("Premium"));
	}

	[Fact]
	public void SaveAndExitReturnsToTheMenuAndPlayResumes()
	{
		NewGame();
		Build(0, 1, 1);
		Run("wait 5", "click Save and exit");
		Assert.Equal("scene: main_menu", Scene);
		int gold = Data.gold;
		Run("click Play");
		Assert.Equal("Manor", TextOf("Tile 0"));
		Assert.Equal("Gold: " + gold, TextOf("Gold stat"));
	}
}
