/*
 * Checks the game rules that the jobs rest on, through the Play base class, so each test starts
 * from main_menu on a fresh temporary save folder. A test either types commands such as click and
 * wait, or calls GameController and DataController members and sets their fields directly, then
 * asserts on fields, on-screen text and the error log captured by the last Run. Steps within a
 * test run in order, because each one builds on the state the one before it left.
 */
using System.Collections;
using System.IO;
using System.Linq;
using System.Runtime.Serialization.Formatters.Binary;
using UnityEngine;
using Xunit;

/// <summary>The rules, branches and error paths that the jobs rest on.</summary>
public class RuleTests : Play
{
	[Fact]
	public void ResourcesClampAtZeroAndHappinessAtItsCap()
	{
		NewGame();
		GameController game = Game;
		// Taking more than is held leaves the resource at 0 rather than negative, as the tuple
		// below checks for food and influence.
		game.ChangeResource(1, -100);
		game.ChangeResource(8, -5);
		game.ChangeHappiness(50);
		Assert.Equal((0, 0, 100), (game.food, game.influence, game.happiness));
		// With mindOverMatter at 5, the happiness cap reads 105 instead of 100.
		Data.mindOverMatter = 5;
		game.ChangeHappiness(50);
		Assert.Equal(105, game.happiness);
		// Dropping from 11 to 1 sets the thatWasClose achievement flag.
		game.happiness = 11;
		game.ChangeHappiness(-10);
		Assert.True(game.achievementsCtrl.thatWasClose);
		// goldSpent counts the full 20000 asked for, even though gold only falls to 0.
		game.ChangeGold(-20000);
		Assert.Equal((0, 20000, true), (game.gold, game.achievementsCtrl.goldSpent, game.achievementsCtrl.brokenPiggyBank));
		// With influence at 0, a comparison against 0 still returns false.
		Assert.False(game.CompareResource(8, 0));
	}

	[Fact]
	public void FeederBuildingsProduceOnlyWithTheirFeeder()
	{
		NewGame();
		// Enough stock that no build below is refused for cost.
		Game.gold = Game.wood = Game.stone = Game.metal = 5000;
		// The Brothel alone earns nothing and shows the inactive colours.
		Build(0, 2, 3);
		Run("wait 1.1", "click Statistics");
		TileController brothel = Find<TileController>("Tile 0");
		Assert.Equal(("Brothel", "Gold: +0/s"), (TextOf("Tile 0"), TextOf("Gold stat")));
		Assert.Equal(brothel.inactiveColors.colorBlock.normalColor, brothel.button.colors.normalColor);
		// Once the second building stands, the Brothel earns +20/s and turns to the occupied
		// colours.
		Build(1, 2, 2);
		Run("wait 1.1");
		Assert.Equal("Gold: +20/s", TextOf("Gold stat"));
		Assert.Equal(brothel.occupiedColors.colorBlock.normalColor, brothel.button.colors.normalColor);
	}

	[Fact]
	public void SeasonsMultiplyFoodAndTakeTheirUpkeep()
	{
		NewGame();
		Game.gold = Game.wood = Game.stone = Game.metal = 10000;
		Build(0, 3, 3);
		Run("click Statistics");
		// The same single building yields 7, 4 and 2 food per second in Summer, Autumn and Winter.
		foreach ((string season, string food) in new[] { ("Summer", "Food: +7/s"), ("Autumn", "Food: +4/s"), ("Winter", "Food: +2/s") })
		{
			Game.season = season;
			Run("wait 1.1");
			Assert.Equal(food, TextOf("Food stat"));
		}
		// A second food building lifts Summer's yield from 7 to 9.
		Build(1, 3, 9);
		Game.season = "Summer";
		Run("wait 1.1");
		Assert.Equal("Food: +9/s", TextOf("Food stat"));
		Game.happiness = 20;
		Game.ale = 5;
		Game.food = 100;
		Game.timer = 10;
		// A timer this short makes the next 0.02 s wait change the season, moving happiness from
		// 20 to 92, ale from 5 to 0 and food from 100 to 88.
		Game.seasonTimer = 0.01f;
		Run("wait 0.02");
		Assert.Equal(("Autumn", 92, 0, 88), (Game.season, Game.happiness, Game.ale, Game.food));
		Assert.Equal("0 years and 1 quarters have passed", TextOf("Time"));
	}

	[Fact]
	public void TileActionsTradeAdmireAndThreaten()
	{
		NewGame();
		Game.gold = Game.wood = Game.stone = Game.metal = 100000;
		Build(0, 1, 3);
		Build(1, 2, 6);
		Build(2, 1, 3);
		Run("click Tile 2", "click Purchase 3");
		Assert.Equal(69600, Game.wood);
		// Admiring stops the game until the next wait.
		Run("click Tile 1", "click Purchase 4");
		Assert.False(Game.gameRunning);
		Assert.True(Game.achievementsCtrl.statueAdmired);
		Run("wait 1");
		Assert.True(Game.gameRunning);
		// Threatening sets happiness to 10.
		Run("click Tile 0", "click Purchase 4");
		Assert.Equal(10, Game.happiness);
		Assert.True(Game.achievementsCtrl.threatenOwnSettlement);
	}

	[Fact]
	public void EventsNeverRepeatAndChoicesApplyTheirOutcome()
	{
		NewGame();
		GameController game = Game;
		// Forty draws in a row, checked pairwise, never give the same event twice running.
		int[] events = Enumerable.Range(0, 40).Select(_ => { game.SetupEvent(); return game.oldEvent; }).ToArray();
		Assert.All(events.Zip(events.Skip(1)), pair => Assert.NotEqual(pair.First, pair.Second));
		game.happiness = 50;
		game.ReactedToEvent("Caught Thief", "Hang him.", 0, 0, 0, 0);
		game.ReactedToEvent("Wandering Vendor", "Refuse the offers.", 0, 0, 0, 0);
		Assert.Equal((60, 1, 0), (game.happiness, game.achievementsCtrl.criminalsKilled, game.achievementsCtrl.dealtWithVendor));
		game.wood = 150;
		game.gold = 0;
		// Paying 100 of 150 wood leaves 50 and turns 0 gold into 40.
		game.ReactedToEvent("Wandering Vendor", "Pay 100 Wood", 2, 100, 5, 40);
		Assert.Equal((50, 40, 1), (game.wood, game.gold, game.achievementsCtrl.dealtWithVendor));
		Assert.True(game.gameRunning);
		Assert.Equal("You've just traded 100 Wood for 40 Gold, sire!", TextOf("Event log"));
	}

	[Fact]
	public void EventsLingerForTheHaltFactorAndMasterOfCircumstancesStopsThem()
	{
		// Set before NewGame so that it applies to this game.
		Data.haltFactor = 2;
		NewGame();
		// After 75 s the event is on screen, and 1.1 s later it is gone.
		Run("wait 46", "wait 29");
		Assert.True(Shown("Event"));
		Run("wait 1.1");
		Assert.False(Shown("Event"));
		Run("click Save and exit");
		Data.masterOfCircumstances = 1;
		// With both set before the next Play, no event shows within 60 s.
		Data.randomEvents = false;
		Run("click Play", "wait 60");
		Assert.False(Shown("Event"));
	}

	[Fact]
	public void EventLogShiftsOlderEntriesButOverwritesTheFiller()
	{
		NewGame();
		GameController game = Game;
		game.UpdateEventLogs("A");
		// The filler line does not push "A" down; "B" then replaces it, so the third slot still
		// shows the welcome.
		game.UpdateEventLogs("Nothing interesting has happened recently.");
		game.UpdateEventLogs("B");
		Assert.Equal(("B", "A", "Welcome home, sire."), (game.eventLogText.text, game.eventLog2Text.text, game.eventLog3Text.text));
	}

	[Fact]
	public void UpgradeCostsGrowWithTheSquareOfTheLevelAndOverchargeLimitsAreCapped()
	{
		NewGame();
		Game.influence = 1000;
		Data.foodOvercharge = 2;
		Data.woodOvercharge = 6;
		// Three clicks spend 400 of the 1000 influence, and the price then reads 500.
		Run("click Upgrades", "click Access adjacent forests", "click Access adjacent forests", "click Access adjacent forests");
		Assert.Equal(600, Game.influence);
		Assert.StartsWith("Access adjacent forests\nPrice: 500 Influence", TextOf("Access adjacent forests"));
		Assert.Equal("Food - next overcharge at: 100000", TextOf("Food overcharge"));
		// Wood at level 6 shows the same target as its capped value.
		Assert.Equal("Wood - next overcharge at: 10000000", TextOf("Wood overcharge"));
	}

	[Fact]
	public void PremiumOpensTheHigherDifficulties()
	{
		// Without this, Difficulty 3 does not start a game at level 3.
		Data.Got_Items();
		Run("click Play", "click Difficulty 3");
		Assert.Equal((3, 3), (Game.difficulty, Data.difficulty));
	}

	[Fact]
	public void SaveFilesHoldingAForeignTypeAreRefused()
	{
		foreach (string file in new[] { "playerInfo.dat", "achievementsInfo.dat" })
		{
			// Each save file now holds a Hashtable instead of the type its reader expects.
			using (FileStream stream = File.Create(Path.Combine(folder, file)))
				new BinaryFormatter().Serialize(stream, new Hashtable());
		}
		Restart();
		Assert.Contains("Unexpected type in save file: System.Collections.Hashtable", log);
		Assert.False(Data.gameInProgress);
		// Each Run replaces the log, so this message is the one written while the achievements
		// screen opens.
		Run("click Achievements");
		Assert.Contains("Unexpected type in achievements file: System.Collections.Hashtable", log);
		// Achievements stay locked, showing ??? as the requirement.
		Assert.Contains("Title: Neron\nRequirement: ???", Run("show"));
	}
}
