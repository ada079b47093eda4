// The engine's part that the scene files would do: builds each scene of shared/scenes.md in code,
// with the values the engine's inspector would hold, and wires each button to what it calls.
using System;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Scenes are built as trees of GameObjects. Each GameObject joins Loop.objects when it is made, so
/// the order of calls here is the order in which Show lists texts and buttons, and the order in
/// which Click finds the first button of a name.
/// </summary>
public static class Scenes
{
	/// <summary>
	/// Loop calls this on each scene load, after it removes the objects that are not kept across
	/// loads, and runs Awake right after. A scene name that no case matches builds nothing, so that
	/// scene would be empty.
	/// </summary>
	public static void Build(string scene)
	{
		switch (scene)
		{
			case "main_menu":
				MainMenu();
				break;
			case "difficulty_menu":
				// The difficulty is set after Control returns. The press lambda reads its control
				// only when the button is pressed, so Difficulty 1 to 3 each start the game with
				// their own value.
				for (int difficulty = 1; difficulty <= 3; difficulty++)
					Control<DifficultyButtonController>("Difficulty " + difficulty, null, c => c.StartGame()).difficulty = difficulty;
				Menu("Back", null, m => m.LoadLevel(), "main_menu");
				break;
			case "store":
				// The second argument is the purchase ID, and the third is the label text while
				// the item is not owned; StoreShowsWhatIsOwned expects these texts.
				Store("Buy Premium", "Premium", "Become a Premium Player");
				Store("Buy Triple Influence", "TripleInfluence", "Triple your Influence gain");
				Menu("Back", null, m => m.LoadLevel(), "main_menu");
				break;
			case "settings":
				Settings();
				break;
			case "achievements":
				Achievements();
				break;
			case "game_mode":
				GameMode();
				break;
			case "lost_game":
			case "won_game":
				Label("Message", scene == "lost_game" ? "Your settlement is lost, sire." : "Victory is yours, sire!", null);
				Menu("Main menu", null, m => m.LoadLevel(), "main_menu");
				break;
		}
	}

	private static void MainMenu()
	{
		// A new Data Controller is built on each load of main_menu.
		// PersistentDataHasDefaultsOneControllerAndChangingMusic asserts that, after leaving the
		// menu and coming back, only one active object carries this tag.
		GameObject data = Make("Data Controller", null);
		data.tag = "Data Controller";
		DataController dataCtrl = Add<DataController>(data);
		// These are two separate AudioSources, and the music test reads MusicManager.clip, so
		// music needs a component of its own.
		dataCtrl.SoundManager = Add<AudioSource>(data);
		dataCtrl.MusicManager = Add<AudioSource>(data);
		dataCtrl.rattle1Sound = new AudioClip("rattle 1", 1.2f);
		dataCtrl.rattle2Sound = new AudioClip("rattle 2", 1.1f);
		dataCtrl.coinsSound = new AudioClip("coins", 0.8f);
		dataCtrl.dramaticSound = new AudioClip("dramatic", 2.5f);
		dataCtrl.buttonSound = new AudioClip("button", 0.2f);
		// Clip lengths are in seconds. The music test waits (int)length + 1 seconds per track, for
		// example 185 s for this 184 s clip, so a longer clip makes that test run longer.
		dataCtrl.bgMusic1 = new AudioClip("music 1", 184f);
		dataCtrl.bgMusic2 = new AudioClip("music 2", 203f);
		dataCtrl.bgMusic3 = new AudioClip("music 3", 167f);
		dataCtrl.bgMusic4 = new AudioClip("music 4", 221f);
		dataCtrl.bgMusic5 = new AudioClip("music 5", 195f);
		dataCtrl.bgMusic6 = new AudioClip("music 6", 176f);
		// An empty loadLevel gives these buttons a blank scene name, because their press calls
		// another MenuButtonController method instead of LoadLevel.
		Menu("Play", null, m => m.LoadGame(), "");
		Menu("Achievements", null, m => m.LoadLevel(), "achievements");
		Menu("Settings", null, m => m.LoadLevel(), "settings");
		Menu("Delete save", null, m => m.DeleteSave(), "");
		Menu("Quit", null, m => m.QuitApp(), "");
		Menu("More games", null, m => m.MoreFromThisDev(), "");
		Menu("Rate", null, m => m.RateThisApp(), "");
		Control<SubscribeEmailButton>("Subscribe", null, s => s.OnClick());
		// Premium uses its own controller type, and that type has its own loadLevel, here the
		// store scene.
		Control<PremiumButton>("Premium", null, p => p.LoadLevel()).loadLevel = "store";
	}

	/// <summary>The billing plug-in is not part of this project: the buy button calls nothing.</summary>
	private static void Store(string name, string purchase, string standardText)
	{
		// A null press leaves onClick null, so a click on a buy button only runs the two frames.
		// bText is the child label that Button made, with the button's name as its first text.
		BlockPurchase block = Control<BlockPurchase>(name, null, null);
		block.purchase = purchase;
		block.bText = LabelOf(block);
		block.standardText = standardText;
	}

	private static void Settings()
	{
		// One GameObject holds both the sound and the linger controllers. It has no Button; the
		// buttons are its children and are wired straight to the controllers' methods.
		GameObject settings = Make("Settings", null);
		SettingsButtonController sound = Add<SettingsButtonController>(settings);
		// The state labels start empty, and the settings test reads whatever the controllers write
		// into them.
		sound.currentSoundText = Label("Sound state", "", settings.transform);
		sound.currentMusicText = Label("Music state", "", settings.transform);
		Button("Sounds", settings.transform, sound.SetGameSounds);
		Button("Music", settings.transform, sound.SetGameMusic);
		LingerButtonController linger = Add<LingerButtonController>(settings);
		linger.lingerText = Label("Linger time", "", settings.transform);
		Button("Linger +", settings.transform, linger.IncreaseLinger);
		Button("Linger -", settings.transform, linger.DecreaseLinger);
		Menu("Back", null, m => m.LoadLevel(), "main_menu");
	}

	private static void Achievements()
	{
		DisplayAchievements display = Add<DisplayAchievements>(Make("Achievements list", null));
		// content is a child of the list object and carries a RectTransform beside its Transform.
		display.content = Make("Content", display.transform);
		Add<RectTransform>(display.content);
		// This panel is a template. Its title and requirement labels each sit under a panel with
		// an Image, so a copy has Title and Requirement texts two levels down.
		GameObject panel = Make("Achievement panel", null);
		Label("Title", "", Add<Image>(Make("Title panel", panel.transform)).transform);
		Label("Requirement", "", Add<Image>(Make("Requirement panel", panel.transform)).transform);
		// Remove walks the children, so it must come after they are made. It takes the template
		// and its children out of sceneObjects, so Show and Click ignore them and Loop calls none
		// of their callbacks. Copies made by Instantiate join the scene, so the 25 Title lines
		// that the test counts all come from copies.
		Loop.Remove(panel);
		display.achievementPanel = panel.transform;
		display.locked = new Color(0.5f, 0.5f, 0.5f, 1f);
		display.lockedDark = new Color(0.3f, 0.3f, 0.3f, 1f);
		display.unlocked = new Color(0.9f, 0.75f, 0.3f, 1f);
		display.unlockedDark = new Color(0.6f, 0.45f, 0.1f, 1f);
		Menu("Back", null, m => m.LoadLevel(), "main_menu");
	}

	private static void GameMode()
	{
		GameObject controller = Make("Game Controller", null);
		// FindWithTag matches this exact string, and only while the object is active in the
		// hierarchy.
		controller.tag = "GameController";
		GameController game = Add<GameController>(controller);

		AchievementsController achievements = Add<AchievementsController>(Make("Achievements", null));
		// Each popup starts inactive with its text as a child, and the out argument stores that
		// Text straight into the matching field.
		achievements.achievementPanel = Popup("Achievement popup 1", out achievements.achievementText);
		achievements.achievementPanel2 = Popup("Achievement popup 2", out achievements.achievementText2);
		achievements.achievementPanel3 = Popup("Achievement popup 3", out achievements.achievementText3);
		game.achievementsCtrl = achievements;

		game.eventPanel = Make("Event panel", null);
		game.eventContainerText = Label("Event", "", game.eventPanel.transform);
		// eventButtons[i] is the Button on Event i, the same GameObject that carries that choice's
		// EventButtonController.
		game.eventButtons = new Button[3];
		for (int i = 0; i < 3; i++)
		{
			EventButtonController choice = Control<EventButtonController>("Event " + i, game.eventPanel.transform, c => c.ParseButton());
			choice.buttonText = LabelOf(choice);
			game.eventButtons[i] = choice.GetComponent<Button>();
		}

		game.sidebarPanel = Make("Sidebar", null);
		game.sidebarPanel2 = Make("Sidebar 2", null);
		game.purchaseButtons = new Button[12];
		// Purchases 0 to 5 go under the first sidebar and 6 to 11 under the second; for example,
		// Purchase 7 has sidebarPanel2 as its parent, so deactivating a sidebar hides its six
		// buttons.
		for (int i = 0; i < 12; i++)
		{
			PurchaseButtonController purchase = Purchase("Purchase " + i, (i < 6 ? game.sidebarPanel : game.sidebarPanel2).transform);
			purchase.purchaseButtonID = i;
			game.purchaseButtons[i] = purchase.button;
		}
		// Buildings gets a different buttonMode and no purchaseButtonID, so that field keeps its
		// default.
		PurchaseButtonController buildings = Purchase("Buildings", null);
		buildings.buttonMode = "ShowPurchaseList";
		game.buildingsListButton = buildings.button;

		game.showTilePanel = Make("Tile panel", null);
		game.showTileText = Label("Tile info", "", game.showTilePanel.transform);

		// There are eight slots, filled by index below. Index 7 is the Metal display, and its text
		// goes into IronText. Each Stat call returns a one-element array.
		game.StatDisplays = new GameObject[8];
		game.InfluenceText = Stat(game, 0, "Influence");
		game.HappinessText = Stat(game, 1, "Happiness");
		game.GoldText = Stat(game, 2, "Gold");
		game.FoodText = Stat(game, 3, "Food");
		game.WoodText = Stat(game, 4, "Wood");
		game.StoneText = Stat(game, 5, "Stone");
		game.AleText = Stat(game, 6, "Ale");
		game.IronText = Stat(game, 7, "Metal");
		// Season has a Text but no display object, so it takes no StatDisplays slot.
		game.SeasonText = new[] { Label("Season stat", "", null) };

		game.eventLogText = Label("Event log", "", null);
		// Logs 2 to 4 each sit under a panel of their own, so the toggle can hide each panel. Log
		// 1 has no parent, and the toggle gets no handle on it.
		game.eventLog2Text = Label("Event log 2", "", Make("Event log panel 2", null).transform);
		game.eventLog3Text = Label("Event log 3", "", Make("Event log panel 3", null).transform);
		game.eventLog4Text = Label("Event log 4", "", Make("Event log panel 4", null).transform);
		game.timeText = Label("Time", "", null);

		game.tiles = new GameObject[25];
		for (int i = 0; i < 25; i++)
		{
			TileController tile = Control<TileController>("Tile " + i, null, t => t.SetTile());
			tile.tileID = i;
			tile.button = tile.GetComponent<Button>();
			tile.buttonText = LabelOf(tile);
			// Each tile state gets its own color block, with only normalColor set.
			tile.availableColors = Colors(new Color(0.6f, 0.9f, 0.6f, 1f));
			tile.premiumColors = Colors(new Color(0.9f, 0.75f, 0.3f, 1f));
			tile.freeColors = Colors(new Color(1f, 1f, 1f, 1f));
			tile.occupiedColors = Colors(new Color(0.6f, 0.6f, 0.9f, 1f));
			tile.purchaseColors = Colors(new Color(0.4f, 0.4f, 0.4f, 1f));
			tile.inactiveColors = Colors(new Color(0.9f, 0.5f, 0.5f, 1f));
			// Tiles 0 to 4 cost nothing. From tile 5 on, tile i costs (i - 4) squared: tile 5 → 1,
			// tile 10 → 36, tile 24 → 400.
			tile.tileCostMinutes = i < 5 ? 0 : (i - 4) * (i - 4);
			game.tiles[i] = tile.gameObject;
		}

		game.greenColor = new Color(0.2f, 0.7f, 0.2f, 1f);
		game.redColor = new Color(0.8f, 0.2f, 0.2f, 1f);
		game.blackColor = new Color(0f, 0f, 0f, 1f);
		game.goldColor = new Color(1f, 0.84f, 0f, 1f);
		game.springColor = new Color(0.7f, 0.9f, 0.6f, 1f);
		game.summerColor = new Color(1f, 0.9f, 0.5f, 1f);
		game.autumnColor = new Color(0.9f, 0.6f, 0.3f, 1f);
		game.winterColor = new Color(0.8f, 0.9f, 1f, 1f);

		EventLogToggleController logs = Control<EventLogToggleController>("Event log toggle", null, c => c.ToggleEventLogs());
		// The panels are found again as the parents of the log texts, which works because Label
		// put each text directly under its panel.
		logs.eventLogPanel2 = game.eventLog2Text.transform.parent.gameObject;
		logs.eventLogPanel3 = game.eventLog3Text.transform.parent.gameObject;
		logs.eventLogPanel4 = game.eventLog4Text.transform.parent.gameObject;
		logs.toggleText = LabelOf(logs);

		Control<StatisticsToggleController>("Statistics", null, c => c.ToggleStatisticsPanel());

		UpgradesToggleController upgrades = Control<UpgradesToggleController>("Upgrades", null, c => c.ToggleUpgradePanel());
		upgrades.upgradePanel = Make("Upgrade panel", null);
		// Starting inactive hides every child: Show skips them and Click refuses them. Loop also
		// runs no Awake, Start or Update on the influence and overcharge controllers below until
		// the panel is shown.
		upgrades.upgradePanel.SetActive(false);
		Transform panel = upgrades.upgradePanel.transform;
		Button("Close upgrades", panel, upgrades.ToggleUpgradePanel);
		// names and baseCosts are read in parallel by index and must keep the same length; for
		// example, Master of circumstances is index 7 with a base cost of 1000.
		string[] names = { "Access adjacent forests", "Claim nearby mountains", "Drill deep tunnels", "Royal accountants", "Brewing experts", "Fertile grounds", "Mind over matter", "Master of circumstances" };
		int[] baseCosts = { 50, 50, 100, 150, 150, 150, 200, 1000 };
		for (int i = 0; i < names.Length; i++)
		{
			UpgradeButtonController upgrade = Control<UpgradeButtonController>(names[i], panel, c => c.BuyUpgrade());
			upgrade.upgradeName = names[i];
			upgrade.upgradeButton = upgrade.GetComponent<Button>();
			upgrade.upgradeText = LabelOf(upgrade);
			upgrade.baseCost = baseCosts[i];
			upgrade.maxUpgrade = names[i] == "Master of circumstances" ? 1 : 0;
		}
		Add<InfluenceDisplayController>(Label("Influence", "", panel).gameObject);
		Add<DisplayInfluenceGain>(Label("Influence gain", "", panel).gameObject);
		OverchargeDisplaysController overcharge = Add<OverchargeDisplaysController>(Make("Overcharge", panel));
		// Each resource gets a label and a button under the overcharge object. The lambda captures
		// the resource name, so a press calls Overcharge("Food") for the food button.
		overcharge.foodOverchargeButton = Overcharge(overcharge, "Food", out overcharge.foodOverchargeDisplay);
		overcharge.woodOverchargeButton = Overcharge(overcharge, "Wood", out overcharge.woodOverchargeDisplay);
		overcharge.stoneOverchargeButton = Overcharge(overcharge, "Stone", out overcharge.stoneOverchargeDisplay);
		overcharge.aleOverchargeButton = Overcharge(overcharge, "Ale", out overcharge.aleOverchargeDisplay);
		overcharge.goldOverchargeButton = Overcharge(overcharge, "Gold", out overcharge.goldOverchargeDisplay);
		overcharge.metalOverchargeButton = Overcharge(overcharge, "Metal", out overcharge.metalOverchargeDisplay);
		// Claim victory is inside the upgrade panel, so it can be pressed only while that panel is
		// open.
		Menu("Claim victory", panel, m => m.WonGame(), "");

		Menu("Save and exit", null, m => m.SaveAndLoadLevel(), "main_menu");
	}

	private static GameObject Make(string name, Transform parent)
	{
		// The constructor has already added the object to Loop.objects, and a null parent leaves
		// it at the root.
		GameObject gameObject = new GameObject(name);
		gameObject.transform.SetParent(parent, false);
		return gameObject;
	}

	/// <summary>Adds a component whose blank string fields hold "", as the inspector leaves them.</summary>
	private static T Add<T>(GameObject gameObject) where T : Component, new()
	{
		T component = gameObject.AddComponent<T>();
		// GetFields returns only public fields, and a string field that already holds a value
		// keeps it.
		foreach (FieldInfo field in typeof(T).GetFields())
		{
			if (field.FieldType == typeof(string) && field.GetValue(component) == null)
				field.SetValue(component, "");
		}
		return component;
	}

	private static Text Label(string name, string text, Transform parent)
	{
		Text label = Add<Text>(Make(name, parent));
		label.text = text;
		return label;
	}

	/// <summary>A button is a GameObject with a Button and, as child 0, a Text of the same name.</summary>
	private static Button Button(string name, Transform parent, Action press)
	{
		Button button = Add<Button>(Make(name, parent));
		// The label has the button's name but no Button, so Click skips it while Show lists it as
		// "name: text".
		Label(name, name, button.transform);
		button.onClick = press;
		return button;
	}

	private static T Control<T>(string name, Transform parent, Action<T> press) where T : Component, new()
	{
		// The button is made with no action and the control is added to the same object. When
		// press is null, onClick stays null and a click does nothing.
		Button button = Button(name, parent, null);
		T control = Add<T>(button.gameObject);
		if (press != null)
			button.onClick = () => press(control);
		return control;
	}

	private static void Menu(string name, Transform parent, Action<MenuButtonController> press, string loadLevel)
	{
		// The type argument is inferred from press, so the control is always a
		// MenuButtonController.
		Control(name, parent, press).loadLevel = loadLevel;
	}

	private static PurchaseButtonController Purchase(string name, Transform parent)
	{
		PurchaseButtonController purchase = Control<PurchaseButtonController>(name, parent, c => c.ParseButton());
		purchase.button = purchase.GetComponent<Button>();
		purchase.buttonText = LabelOf(purchase);
		return purchase;
	}

	/// <summary>
	/// This relies on child 0 being the label that Button made. Any child added before that label
	/// would break every caller of LabelOf.
	/// </summary>
	private static Text LabelOf(Component control) => control.transform.GetChild(0).GetComponent<Text>();

	private static GameObject Popup(string name, out Text text)
	{
		GameObject popup = Make(name, null);
		text = Label(name + " text", "", popup.transform);
		popup.SetActive(false);
		return popup;
	}

	private static Text[] Stat(GameController game, int display, string name)
	{
		game.StatDisplays[display] = Make(name + " display", null);
		Add<Image>(game.StatDisplays[display]);
		// The display object carries an Image, and its stat text is its only child.
		return new[] { Label(name + " stat", "", game.StatDisplays[display].transform) };
	}

	private static Button Overcharge(OverchargeDisplaysController overcharge, string resource, out Text display)
	{
		display = Label(resource + " overcharge", "", overcharge.transform);
		return Button("Overcharge " + resource, overcharge.transform, () => overcharge.Overcharge(resource));
	}

	private static ButtonColorBlock Colors(Color color) => new ButtonColorBlock { colorBlock = new ColorBlock { normalColor = color } };
}
