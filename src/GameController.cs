/*
 * Runs the settlement game loop for a Unity scene. Each frame it recounts buildings from the
 * labels on the tile buttons and advances timers that pay out influence, resources and seasonal
 * happiness. Now and then it raises a random event that pauses play. Resources and the two long
 * timers are loaded from a DataController in Start and written back to it at the end of every
 * Update, so that object holds the current state whenever it is saved. The sidebarMode string
 * selects which sidebar builder runs each frame, while ParseButton and ReactedToEvent handle a
 * chosen purchase or event option. Pausing works by clearing gameRunning, after which Update only
 * counts down haltTimer until play resumes.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class GameController : MonoBehaviour {
	public AchievementsController achievementsCtrl;
	public DataController dataCtrl;
	/// <summary>
	/// While true, Update runs the whole simulation. While false (an open event, an admired statue
	/// or haltGame(false)), Update only counts down haltTimer.
	/// </summary>
	public bool gameRunning;
	/// <summary>
	/// Selects the stat readout in Update: true shows stored totals, false shows the last payouts.
	/// Start sets it to true.
	/// </summary>
	public bool showTotalResources;
	public GameObject eventPanel;

	/// <summary>
	/// Seconds until the next production tick. It is reset to 1/difficulty, so difficulty 2 gives
	/// two ticks per second.
	/// </summary>
	public float timer;
	/// <summary>
	/// Seconds until the next influence payout, reset to 10/difficulty.
	/// </summary>
	public float influenceTimer;
	/// <summary>
	/// Seconds until the next random event. It is reset to a random 20–50 seconds divided by
	/// difficulty and copied to the DataController every frame.
	/// </summary>
	public float eventTimer;
	/// <summary>
	/// Seconds until the season changes, reset to 30/difficulty. Three influence payouts therefore
	/// fit into one season at any difficulty.
	/// </summary>
	public float seasonTimer;
	/// <summary>
	/// Counts down to posting the filler log line. It is set to 1000 after posting and back to 8
	/// whenever an event or season change happens, so the filler appears 8 running seconds after
	/// the last of those.
	/// </summary>
	public float nothingTimer;
	/// <summary>
	/// Seconds of pause left while gameRunning is false. When it reaches 0 the event panel closes
	/// and play resumes.
	/// </summary>
	public float haltTimer;
	/// <summary>
	/// Set by haltGame. While true, the pause countdown does not run, so the game stays stopped
	/// until haltGame(true).
	/// </summary>
	public bool  halt;
	public bool overchargeHappened;

	/// <summary>
	/// Index of the previously chosen event, -1 after Awake. SetupEvent rerolls until a different
	/// index wins, so no event repeats twice in a row.
	/// </summary>
	public int        oldEvent;
	/// <summary>
	/// Resource ids 1–6 rolled for the vendor's two offers. Because they are floats, the exchange
	/// ratios are computed without integer truncation.
	/// </summary>
	public float      resA;
	public float      resB;
	public float      resC;
	public float      resD;
	/// <summary>
	/// Label for the back button, rebuilt each running frame. It carries a tip while no tile is
	/// chosen.
	/// </summary>
	public string     backString;
	public GameObject showTilePanel;

	public GameObject   sidebarPanel;
	public GameObject   sidebarPanel2;
	/// <summary>
	/// Background images of the stat readouts. CheckOvercharge uses index 2 for gold, 3 food, 4
	/// wood, 5 stone, 6 ale and 7 metal, and getSeasonColor repaints every entry.
	/// </summary>
	public GameObject[] StatDisplays;

	public Button   buildingsListButton;
	/// <summary>
	/// Sidebar buttons reused by every builder. Index 0 is the back button, and ShowTile uses 3 and
	/// 4 for tile actions and 5 for demolition. ShowFoodProduction can fill up to eleven slots.
	/// </summary>
	public Button[] purchaseButtons;
	/// <summary>
	/// Option buttons of the event panel. SetupEvent hides them all and then shows between one and
	/// three for the chosen event.
	/// </summary>
	public Button[] eventButtons;

	// Event Log Stuff
	public Text eventContainerText;
	/// <summary>
	/// eventLogText is the newest line and eventLog4Text the oldest. UpdateEventLogs shifts text
	/// down through them.
	/// </summary>
	public Text eventLog4Text;
	public Text eventLog3Text;
	public Text eventLog2Text;
	public Text eventLogText;
	public Text timeText;

	public Text showTileText;
	/// <summary>
	/// The map tiles. Start and the fire event index slots 0–24, so at least 25 entries are
	/// expected. Each tile's button text holds its building name, and Update counts buildings from
	/// that text.
	/// </summary>
	public GameObject[] tiles;
	public Text[] InfluenceText;
	public Text[] SeasonText;
	public Text[] HappinessText;
	public Text[] GoldText;
	public Text[] FoodText;
	public Text[] AleText;
	public Text[] StoneText;
	public Text[] WoodText;
	public Text[] IronText;

	public Color   greenColor;
	public Color   redColor;
	public Color   blackColor;
	public Color   goldColor;
	// Season Colors
	public Color   springColor;
	public Color   summerColor;
	public Color   autumnColor;
	public Color   winterColor;

	/// <summary>
	/// Unity builds MonoBehaviours through this constructor before Awake. The timer values set here
	/// are replaced: Awake resets timer and influenceTimer, and Start restores eventTimer and
	/// seasonTimer from the DataController.
	/// </summary>
	public GameController()
	{
		gameRunning   = true;
		timer         = 1f / difficulty;
		influenceTimer= 10f / difficulty;
		eventTimer    = 45f / difficulty;
		seasonTimer   = 30f / difficulty;
	}

	/// <summary>
	/// Index into tiles of the selected tile, or -1 for none. Update resets it to -1 on each frame
	/// the sidebar mode is "none".
	/// </summary>
	public int chosenTileID;
	/// <summary>
	/// Names the sidebar view that Update's switch draws each running frame: "none", "ShowTile",
	/// "ShowPurchaseList" or one of the five category names.
	/// </summary>
	public string sidebarMode;
	/// <summary>
	/// Divides every timer reset and the per-quarter happiness gains. It is copied from the
	/// DataController in both Awake and Start.
	/// </summary>
	public int difficulty;
	/// <summary>
	/// Influence divided by 600 with integer division, so 1250 influence gives 2. It scales event
	/// losses, rewards, tax income and the per-quarter upkeep.
	/// </summary>
	public int influenceFactor;

	public int influence;
	public string season;
	public int happiness;
	public int gold;
	public int food;
	public int ale;
	public int wood;
	public int stone;
	public int metal;

	/// <summary>
	/// The old fields hold the most recent payout amounts, shown when showTotalResources is false:
	/// influence per payout, happiness per quarter and resources per production tick.
	/// </summary>
	public int oldInfluence;
	public int oldHappiness;
	public int oldGold;
	public int oldFood;
	public int oldAle;
	public int oldWood;
	public int oldStone;
	public int oldMetal;

	/// <summary>
	/// Count of tiles whose label matches a known building, followed by one count per building
	/// type. All of them are zeroed and rebuilt from tile labels every running frame.
	/// </summary>
	public int occupiedTiles;
	public int manor;
	public int keep;
	public int palace;
	public int marketplace;
	public int warehouse;
	public int mint;
	public int vault;
	public int herbalistsHut;
	public int pillory;
	public int inn;
	public int brothel;
	public int shrine;
	public int temple;
	public int statueOfYourself;
	public int well;
	public int orchard;
	public int huntersHouse;
	public int wheatFarm;
	public int millAndBakery;
	public int hopsFarm;
	public int brewery;
	public int brewersGuild;
	public int granary;
	public int woodCamp;
	public int woodcuttersHut;
	public int carpenter;
	public int stoneQuarry;
	public int stonemason;
	public int ironMine;
	public int metallurgicalWorkshop;
	public int blacksmith;
	public int fletcher;
	public int stables;
	public int swordsmensBarracks;
	public int archerySchool;
	public int cavalryGarrison;
	public int knightsOrder;

	/// <summary>
	/// Prepares references before Start runs. It requires a DataController in the scene, marks a
	/// game as in progress, hides the achievement and event panels, and hands this controller to
	/// the achievements and to every purchase and event button.
	/// </summary>
	public virtual void Awake() {
		sidebarMode = "none";
		gameRunning = true;
		oldInfluence = 0;

		timer = 1.0f;
		influenceTimer = 10.0f;
		nothingTimer = 8.0f;
		// -1 matches no event index, so the first event of a session is never rerolled.
		oldEvent = -1;

		findDataController();

		dataCtrl.gameInProgress = true;

		difficulty = dataCtrl.difficulty;

		achievementsCtrl.HideAchievement();
		eventPanel.SetActive(false);

		achievementsCtrl.SetGameControllerReference(this);
		
		buildingsListButton.GetComponent<PurchaseButtonController>().SetGameControllerReference(this);
		foreach(Button t in purchaseButtons) {
			t.GetComponent<PurchaseButtonController>().SetGameControllerReference(this);
		}
		foreach(Button t in eventButtons) {
			t.GetComponent<EventButtonController>().SetGameControllerReference(this);
		}
	}

	/// <summary>
	/// Looks up the object tagged "Data Controller" and takes its DataController component. If the
	/// object is missing, dataCtrl keeps its previous value, and a message is logged whenever the
	/// result is null.
	/// </summary>
	public virtual void findDataController ()
	{
			GameObject dataControllerObject = GameObject.FindWithTag("Data Controller");

			if (dataControllerObject != null) 
			{
					dataCtrl = (DataController) dataControllerObject.GetComponent(typeof (DataController));
			}
			
			if (dataCtrl == null) {
					Debug.Log ("Cannot find 'DataController' script");
			}
	}

	// Use this for initialization
	public virtual void Start() {
		// Loads the saved game into this controller. Resources, season and the two long timers
		// come from the DataController, and the tiles are rebuilt in three passes: lock all,
		// unlock those the current influence affords, then apply saved building names.
		showTotalResources = true;

		// A haltFactor of 0 or below is raised to 1. With 0, the halt time would be 0 and every
		// pause would end on the next frame.
		if (dataCtrl.haltFactor <= 0)
			dataCtrl.haltFactor = 1;
		haltTimer = 15.0f * dataCtrl.haltFactor;

		HideSidebar();
		eventLogText.text = "Welcome home, sire.";

		// Quarters are seasons, so 9 seasons passed shows 2 years and 1 quarters.
		timeText.text = (dataCtrl.seasonsPassed/4) + " years and " + (dataCtrl.seasonsPassed % 4) + " quarters have passed";


		foreach (Text _t in HappinessText) _t.color = greenColor;

		influence  = dataCtrl.influence;
		difficulty  = dataCtrl.difficulty;
		season     = dataCtrl.season;
		happiness  = dataCtrl.happiness;
		gold       = dataCtrl.gold;
		food       = dataCtrl.food;
		ale        = dataCtrl.ale;
		stone      = dataCtrl.stone;
		wood       = dataCtrl.wood;
		metal      = dataCtrl.metal;
		// One second is added to each restored timer. A timer saved at 0.2 therefore resumes at
		// 1.2 instead of firing on the first frame.
		eventTimer = dataCtrl.eventTimer + 1;
		seasonTimer= dataCtrl.seasonTimer + 1;

		getSeasonColor();

		// First pass: every tile starts locked with its influence cost shown. occupied and
		// disabled are reset so the later passes decide the final state.
		foreach(GameObject t in tiles) {
			TileController currTile = t.GetComponent<TileController>();
			currTile.SetGameControllerReference(this);
			currTile.occupied = false;
			currTile.disabled = true;
			currTile.buttonText.text = "Influence\nrequired:\n\n" + currTile.tileCost;
			currTile.button.colors = currTile.purchaseColors.colorBlock; // Set as "locked"
		}

		// Second pass: tiles whose cost is at most the loaded influence become available, with an
		// empty tileName.
		foreach (GameObject t in tiles) {
			TileController currTile = t.GetComponent<TileController>();
			if (currTile.tileCost <= influence && currTile.disabled == true) {
				currTile.buttonText.text = "Available";
				currTile.tileName = string.Empty;
				currTile.occupied = false;
				currTile.disabled = false;
				currTile.button.colors = currTile.availableColors.colorBlock;
			}
		}


		// Third pass over slots 0–24 of savedTiles. A non-empty name marks the tile occupied with
		// that label, and the name "Available" is turned back into a free tile. A saved
		// "Available" on a tile that influence no longer affords is locked again by the first
		// Update.
		for (int i = 0; i <= 24; i++) {
			TileController currTile2 = tiles[i].GetComponent<TileController>();
			if (dataCtrl.savedTiles[i] != string.Empty && dataCtrl.savedTiles[i] != null) {
				currTile2.buttonText.text = dataCtrl.savedTiles[i];
				currTile2.occupied = true;
				currTile2.disabled = false;
				currTile2.button.colors = currTile2.occupiedColors.colorBlock;

				if (dataCtrl.savedTiles[i] == "Available") {
					currTile2.occupied = false;
					currTile2.disabled = false;
					currTile2.button.colors = currTile2.availableColors.colorBlock;
				}
			}
		}
	}

	/// <summary>
	/// Ends a lost game. It flags the loss for the achievement check, plays the sound, clears and
	/// saves the DataController, then loads the lost_game scene.
	/// </summary>
	public virtual void GameOver ()
	{
		achievementsCtrl.lostGame = true;
		achievementsCtrl.CheckAchievements();

		dataCtrl.PlayDramaticSound();
		dataCtrl.Clear();
		dataCtrl.Save();
		SceneManager.LoadScene("lost_game");
	}

	/// <summary>
	/// Zeroes the building counts before Update recounts them from the tiles. Without this, the
	/// counts would grow every frame.
	/// </summary>
	public virtual void clearTileVariables() {
		occupiedTiles = 0;
		manor = 0;
		keep = 0;
		palace = 0;
		marketplace = 0;
		warehouse = 0;
		mint = 0;
		vault = 0;
		herbalistsHut = 0;
		pillory = 0;
		inn = 0;
		brothel = 0;
		shrine = 0;
		temple = 0;
		statueOfYourself = 0;
		well = 0;
		orchard = 0;
		huntersHouse = 0;
		wheatFarm = 0;
		millAndBakery = 0;
		hopsFarm = 0;
		brewery = 0;
		brewersGuild = 0;
		granary = 0;
		woodCamp = 0;
		woodcuttersHut = 0;
		carpenter = 0;
		stoneQuarry = 0;
		stonemason = 0;
		ironMine = 0;
		metallurgicalWorkshop = 0;
		blacksmith = 0;
		swordsmensBarracks = 0;
		fletcher = 0;
		archerySchool = 0;
		stables = 0;
		cavalryGarrison = 0;
		knightsOrder = 0;
	}



	// Update is called once per frame
	public virtual void Update() {
		if (gameRunning == true) {
			////// VARIABLES ////////

			bool innMissing = false;

			// These prerequisite flags come from the previous frame's counts, because the recount
			// happens further down. A prerequisite built this frame lights up its dependent
			// building one frame later, and on the very first frame every dependent is drawn
			// inactive.
			if (inn >= 1) innMissing = false;
			else innMissing = true;

			bool wheatFarmMissing = false;
			if (wheatFarm >= 1) wheatFarmMissing = false;
			else wheatFarmMissing = true;

			bool stoneQuarryMissing = false;
			if (stoneQuarry >= 1) stoneQuarryMissing = false;
			else stoneQuarryMissing = true;

			bool woodcuttersHutMissing = false;
			if (woodcuttersHut >= 1) woodcuttersHutMissing = false;
			else woodcuttersHutMissing = true;

			bool hopsFarmMissing = false;
			if (hopsFarm >= 1) hopsFarmMissing = false;
			else hopsFarmMissing = true;

			bool breweryMissing = false;
			if (brewery >= 1) breweryMissing = false;
			else breweryMissing = true;

			bool ironMineMissing = false;
			if (ironMine >= 1) ironMineMissing = false;
			else ironMineMissing = true;

			////// VARIABLES ////////


			clearTileVariables();

			// Parse Resources
			foreach(GameObject t in tiles) {
				// Each tile is first locked or unlocked against the current influence and then
				// tallied by its exact label. A label matching none of the names below, such as
				// the lock text or "Available", counts toward nothing.
				TileController currTile = t.GetComponent<TileController>();

				// Unlocks a locked tile once influence reaches its cost. The else branch re-locks
				// any unlocked tile whose cost now exceeds influence and overwrites its label with
				// the cost text.
				if (currTile.tileCost <= influence && currTile.disabled == true) {
					currTile.buttonText.text = "Available";
					currTile.occupied = false;
					currTile.disabled = false;
					currTile.button.colors = currTile.availableColors.colorBlock;
				}
				else if (currTile.tileCost > influence && currTile.disabled != true) {
					currTile.occupied = false;
					currTile.disabled = true;
					currTile.buttonText.text = "Influence\nrequired:\n\n" + currTile.tileCost;
					currTile.button.colors = currTile.purchaseColors.colorBlock;
				}


				if (currTile.buttonText.text == "Manor") {
					manor++;
					occupiedTiles++;
				}
				if (currTile.buttonText.text == "Keep") {
					keep++;
					occupiedTiles++;
				}
				if (currTile.buttonText.text == "Palace") {
					palace++;
					occupiedTiles++;
				}
				if (currTile.buttonText.text == "Marketplace") {
					marketplace++;
					occupiedTiles++;
				}
				if (currTile.buttonText.text == "Warehouse") {
					warehouse++;
					occupiedTiles++;
				}
				if (currTile.buttonText.text == "Mint") {
					mint++;
					occupiedTiles++;
				}
				if (currTile.buttonText.text == "Vault") {
					vault++;
					occupiedTiles++;
				}
				if (currTile.buttonText.text == "Herbalist's Hut") {
					herbalistsHut++;
					occupiedTiles++;
				}
				if (currTile.buttonText.text == "Pillory") {
					pillory++;
					occupiedTiles++;
				}
				if (currTile.buttonText.text == "Inn") {
					inn++;
					occupiedTiles++;
				}
				// Dependent buildings get the inactive colour block while their prerequisite is
				// missing. The production tick checks the same prerequisites, so an
				// inactive-coloured building yields nothing.
				if (currTile.buttonText.text == "Brothel") {
					brothel++;
					occupiedTiles++;
					if (innMissing == true) {
						currTile.button.colors = currTile.inactiveColors.colorBlock;
					} else {
						currTile.button.colors = currTile.occupiedColors.colorBlock;
					}
				}
				if (currTile.buttonText.text == "Shrine") {
					shrine++;
					occupiedTiles++;
				}
				if (currTile.buttonText.text == "Temple") {
					temple++;
					occupiedTiles++;
				}
				if (currTile.buttonText.text == "Statue of yourself") {
					statueOfYourself++;
					occupiedTiles++;
				}
				if (currTile.buttonText.text == "Well") {
					well++;
					occupiedTiles++;
				}
				if (currTile.buttonText.text == "Orchard") {
					orchard++;
					occupiedTiles++;
				}
				if (currTile.buttonText.text == "Hunter's House") {
					huntersHouse++;
					occupiedTiles++;
				}
				if (currTile.buttonText.text == "Wheat Farm") {
					wheatFarm++;
					occupiedTiles++;
				}
				if (currTile.buttonText.text == "Mill and Bakery") {
					millAndBakery++;
					occupiedTiles++;
					if (wheatFarmMissing == true) {
						currTile.button.colors = currTile.inactiveColors.colorBlock;
					} else {
						currTile.button.colors = currTile.occupiedColors.colorBlock;
					}
				}
				if (currTile.buttonText.text == "Hops Farm") {
					hopsFarm++;
					occupiedTiles++;
				}
				if (currTile.buttonText.text == "Brewery") {
					brewery++;
					occupiedTiles++;
					if (hopsFarmMissing == true) {
						currTile.button.colors = currTile.inactiveColors.colorBlock;
					} else {
						currTile.button.colors = currTile.occupiedColors.colorBlock;
					}
				}
				if (currTile.buttonText.text == "Brewers' Guild") {
					brewersGuild++;
					occupiedTiles++;
					if (hopsFarmMissing == true || breweryMissing == true) {
						currTile.button.colors = currTile.inactiveColors.colorBlock;
					} else {
						currTile.button.colors = currTile.occupiedColors.colorBlock;
					}
				}
				if (currTile.buttonText.text == "Granary") {
					granary++;
					occupiedTiles++;
				}
				if (currTile.buttonText.text == "Wood Camp") {
					woodCamp++;
					occupiedTiles++;
				}
				if (currTile.buttonText.text == "Woodcutter's Hut") {
					woodcuttersHut++;
					occupiedTiles++;
				}
				if (currTile.buttonText.text == "Carpenter") {
					carpenter++;
					occupiedTiles++;
					if (woodcuttersHutMissing == true) {
						currTile.button.colors = currTile.inactiveColors.colorBlock;
					} else {
						currTile.button.colors = currTile.occupiedColors.colorBlock;
					}
				}
				if (currTile.buttonText.text == "Stone Quarry") {
					stoneQuarry++;
					occupiedTiles++;
				}
				if (currTile.buttonText.text == "Stonemason") {
					stonemason++;
					occupiedTiles++;
					if (stoneQuarryMissing == true) {
						currTile.button.colors = currTile.inactiveColors.colorBlock;
					} else {
						currTile.button.colors = currTile.occupiedColors.colorBlock;
					}
				}
				if (currTile.buttonText.text == "Iron Mine") {
					ironMine++;
					occupiedTiles++;
				}
				if (currTile.buttonText.text == "Metallurgical Workshop") {
					metallurgicalWorkshop++;
					occupiedTiles++;
					if (ironMineMissing == true) {
						currTile.button.colors = currTile.inactiveColors.colorBlock;
					} else {
						currTile.button.colors = currTile.occupiedColors.colorBlock;
					}
				}
				if (currTile.buttonText.text == "Blacksmith") {
					blacksmith++;
					occupiedTiles++;
				}
				if (currTile.buttonText.text == "Fletcher") {
					fletcher++;
					occupiedTiles++;
				}
				if (currTile.buttonText.text == "Stables") {
					stables++;
					occupiedTiles++;
				}
				if (currTile.buttonText.text == "Swordsmen's Barracks") {
					swordsmensBarracks++;
					occupiedTiles++;
				}
				if (currTile.buttonText.text == "Archery School") {
					archerySchool++;
					occupiedTiles++;
				}
				if (currTile.buttonText.text == "Cavalry Garrison") {
					cavalryGarrison++;
					occupiedTiles++;
				}
				if (currTile.buttonText.text == "Knights' Order") {
					knightsOrder++;
					occupiedTiles++;
				}
			}

			// Passes the current well count to the achievements controller on each running frame.
			achievementsCtrl.well = well;
			/////////////////////////////////////////////////
			if (happiness <= 0) {
				// Happiness at or below 0 loses the game. The return skips the rest of Update,
				// including UpdateDataCtrl, so the DataController that GameOver cleared is not
				// refilled with this game's values.
				GameOver();
				return;
			}

			//####################### TIMERS #########################
			timer -= Time.deltaTime;
			// All five timers count down only while the game runs. Time spent paused does not
			// advance production, seasons or events.
			influenceTimer -= Time.deltaTime;
			eventTimer -= Time.deltaTime;
			seasonTimer -= Time.deltaTime;
			nothingTimer -= Time.deltaTime;

			// Influence payout: 10 for having any recognised building, plus 2 per shrine, 4 per
			// temple, 3 per barracks, 6 per archery school, 12 per cavalry garrison and 21 per
			// knights' order. The sum is then scaled by the gain upgrade and optionally tripled.
			if (influenceTimer <= 0) {
				influenceTimer = 10.0f / difficulty;
				
				oldInfluence = 0;

				int newInfluence = 0;

				if (occupiedTiles > 0)
					newInfluence += 10;

				for(int i = 0; i < shrine; i++)
					newInfluence += 2;
				for(int i = 0; i < temple; i++)
					newInfluence += 4;
				for(int i = 0; i < swordsmensBarracks; i++)
					newInfluence += 3;
				for(int i = 0; i < archerySchool; i++)
					newInfluence += 6;
				for(int i = 0; i < cavalryGarrison; i++)
					newInfluence += 12;
				for(int i = 0; i < knightsOrder; i++)
					newInfluence += 21;

				// Example: 1 shrine and 1 temple give 10 + 2 + 4 = 16. influenceGainFactor 2
				// scales that by 1.2 to 19.2, truncated to 19, and tripleInfluence then makes 57.
				newInfluence = (int)(newInfluence * (1.0f + 0.1f * dataCtrl.influenceGainFactor));

				newInfluence *= dataCtrl.tripleInfluence ? 3 : 1;
				Debug.Log("newinfluence = " + newInfluence);

				oldInfluence = newInfluence;
				influence += newInfluence;
				// The factor is recomputed only here, so influence gained through ChangeResource
				// changes it at the next payout.
				influenceFactor = influence / 600;
			}

			// Posts the filler line once the countdown expires, then parks the countdown at 1000
			// seconds until an event or season change resets it to 8.
			if (nothingTimer <= 0) {
				nothingTimer = 1000.0f;
				UpdateEventLogs("Nothing interesting has happened recently.");
			}

			// The timer resets even when events are disabled. Events run if masterOfCircumstances
			// is 0, or if it is above 0 and randomEvents is on.
			if (eventTimer <= 0) {
				eventTimer = UnityEngine.Random.Range(20.0f, 50.0f) / difficulty;
				if (dataCtrl.masterOfCircumstances == 0 || (dataCtrl.randomEvents && dataCtrl.masterOfCircumstances > 0)) {
					nothingTimer = 8.0f;
					dataCtrl.PlayDramaticSound();
					// SetupEvent clears gameRunning, but the rest of this frame still runs. A
					// season change or production tick due in the same frame is therefore still
					// applied.
					SetupEvent();
				}
			}

			// Season change: advances Spring, Summer, Autumn, Winter and back to Spring. The food
			// percentages logged match the multipliers used in the production tick.
			if (seasonTimer <= 0) {
				seasonTimer = 30.0f / difficulty;
				nothingTimer = 8.0f;

				string foodString = "none";
				if (season == "Summer") {
					season = "Autumn";
					foodString = "\nFood production at 70% effectiveness.";
				}
				else if (season == "Autumn") {
					season = "Winter";
					foodString = "\nFood production at 40% effectiveness.";
				}
				else if (season == "Winter") {
					achievementsCtrl.winterPassed = true;
					season = "Spring";
					foodString = "\nFood production at 100% effectiveness.";
				}
				else if (season == "Spring") {
					season = "Summer";
					foodString = "\nFood production at 133% effectiveness.";
				}

				// The elapsed-time label is rebuilt from the incremented seasonsPassed, using the
				// same format as Start.
				dataCtrl.seasonsPassed += 1;
				timeText.text = (dataCtrl.seasonsPassed/4) + " years and " + (dataCtrl.seasonsPassed % 4) + " quarters have passed";

				UpdateEventLogs(season + " has begun, sire!" + foodString);

				// Repainting the stat displays with the season colour also clears any gold
				// overcharge highlight set by CheckOvercharge.
				getSeasonColor();

				// oldHappiness adds up this quarter's gains for the production view. With integer
				// division at difficulty 2, a pillory gives 3, a herbalist's hut 6, ale 30 and
				// food 6; at difficulty 7 a pillory gives 0.
				oldHappiness = 0;
				for(int i = 0; i < pillory; i++) {
					ChangeHappiness(6/difficulty);
					oldHappiness = oldHappiness + 6/difficulty;
				}
				for(int i = 0; i < herbalistsHut; i++) {
					ChangeHappiness(12/difficulty);
					oldHappiness = oldHappiness + 12/difficulty;
				}

				// Ale and food upkeep each grant happiness. The gain is counted into oldHappiness
				// whenever the threshold test passes, but it is applied, and the ale or food
				// consumed, only while happiness is below the cap of 100 plus mindOverMatter. At
				// influenceFactor 0 the thresholds are -20 and -12, and ChangeResource clamps the
				// stock at 0 after the deduction.
				if (ale > -20 + -20 * influenceFactor) {
					oldHappiness = oldHappiness + 60/difficulty;
					if (happiness < 100 + dataCtrl.mindOverMatter) {
						ChangeHappiness(60/difficulty);
						ChangeResource(4, -20 + -20 * influenceFactor);
					}
				}
				// The food deduction is truncated after scaling: influenceFactor 3 gives -12 - 7.2
				// = -19.2, cast to -19.
				if (food > -12 + -2.4f * influenceFactor) {
					oldHappiness = oldHappiness + 12/difficulty;
					if (happiness < 100 + dataCtrl.mindOverMatter) {
						ChangeHappiness(12/difficulty);
						ChangeResource(1, (int)(-12 + -2.4f * influenceFactor));
					}
				}
			}


			// Production tick: sums each building's output, applies prerequisites, the granary,
			// the season and the upgrade bonuses, then adds the result to the stocks and charges
			// one food per occupied tile.
			if (timer <= 0) {
				timer = 1.0f / difficulty;

				int rsc_food  = 0;
				int rsc_money = 0;
				int rsc_iron  = 0;
				int rsc_wood  = 0;
				int rsc_stone = 0;
				int rsc_ale   = 0;
				oldFood = 0;
				oldGold = 0;
				oldMetal = 0;
				oldWood = 0;
				oldStone = 0;
				oldAle = 0;

				// Manor, keep and palace pay per occupied tile. With 5 occupied tiles, one manor
				// and one keep give 5 + 25 = 30 gold per tick.
				for(int i = 0; i < manor; i++)
					rsc_money += (occupiedTiles * 1);
				for(int i = 0; i < keep; i++)
					rsc_money += (occupiedTiles * 5);
				for(int i = 0; i < palace; i++)
					rsc_money += (occupiedTiles * 20);
				for(int i = 0; i < mint; i++)
					rsc_money += 40;

				for(int i = 0; i < well; i++)
					rsc_food  += 2;
				for(int i = 0; i < orchard; i++)
					rsc_food  += 4;

				for(int i = 0; i < inn; i++)
					rsc_money += 6;
				// Dependent buildings pay only while their prerequisite count is above zero, using
				// this frame's fresh counts.
				if (inn > 0) {
					for(int i = 0; i < brothel; i++)
						rsc_money += 14;
				}

				for(int i = 0; i < woodCamp; i++)
					rsc_wood  += 1;

				for(int i = 0; i < woodcuttersHut; i++)
					rsc_wood  += 3;
				if (woodcuttersHut > 0) {
					for(int i = 0; i < carpenter; i++)
						rsc_wood  += 7;
				}

				for(int i = 0; i < stoneQuarry; i++)
					rsc_stone += 1;
				if (stoneQuarry > 0) {
					for(int i = 0; i < stonemason; i++)
						rsc_stone += 3;
				}

				for(int i = 0; i < ironMine; i++)
					rsc_iron  += 1;
				if (ironMine > 0) {
					for(int i = 0; i < metallurgicalWorkshop; i++)
						rsc_iron  += 2;
				}

				for(int i = 0; i < huntersHouse; i++)
					rsc_food  += 6;

				for(int i = 0; i < wheatFarm; i++)
					rsc_food  += 1;
				if (wheatFarm > 0) {
					for(int i = 0; i < millAndBakery; i++)
						rsc_food  += 9;
				} else if (millAndBakery > 0)
					achievementsCtrl.noWheat = true;

				// Hops farms add food. Breweries make ale only with a hops farm, and the guild
				// needs both a hops farm and a brewery.
				for(int i = 0; i < hopsFarm; i++)
					rsc_food  += 1;
				if (hopsFarm > 0) {
					for(int i = 0; i < brewery; i++)
						rsc_ale  += 1;
					if (brewery > 0) {
						for(int i = 0; i < brewersGuild; i++)
							rsc_ale += 4;
					}
				}

				// The vault adds 0.2% of current gold once, however many vaults exist: 10000 gold
				// adds 20.
				if (vault > 0) {
					rsc_money = (int)(rsc_money + gold * 0.002f);
				}

				// Granary and season multiply one after the other, each truncated. For example, 10
				// food with a granary becomes 13; in summer 13 × 1.33 = 17.29 becomes 17, and in
				// winter it would be 5.
				if (granary > 0) {
					rsc_food = (int)(rsc_food * 1.33f);
				}
				switch(season) {
					case "Summer":
						rsc_food = (int)(rsc_food * 1.33f);
						break;
					
					case "Autumn":
						rsc_food = (int)(rsc_food * 0.7f);
						break;

					case "Winter":
						rsc_food = (int)(rsc_food * 0.4f);
						break;

					case "Spring":
						rsc_food *= 1;
						break;

					default:
						break;
				}

				// Upgrade levels scale each resource by a fixed step per level. For example,
				// adjacentForests 2 multiplies wood by 1.6, so 10 wood becomes 16.
				rsc_wood = (int)(rsc_wood * (1.0f + 0.3f * dataCtrl.adjacentForests));
				rsc_stone = (int)(rsc_stone * (1.0f + 0.2f * dataCtrl.nearbyMountains));
				rsc_iron = (int)(rsc_iron * (1.0f + 0.1f * dataCtrl.deepTunnels));

				// These upgrades add a share of the current stock: royalAccountants 1 with 10000
				// gold adds 30 gold per tick.
				rsc_money = (int)(rsc_money + gold * (0.003f * dataCtrl.royalAccountants));
				rsc_ale = (int)(rsc_ale + ale * (0.002f * dataCtrl.brewingExperts));
				rsc_food = (int)(rsc_food + food * (0.001f * dataCtrl.fertileGrounds));

				// Keeps this tick's amounts for the production view before they are added.
				oldFood  = rsc_food;
				oldGold  = rsc_money;
				oldMetal = rsc_iron;
				oldWood  = rsc_wood;
				oldStone = rsc_stone;
				oldAle   = rsc_ale;

				food  = food  + rsc_food;
				// Gold goes through ChangeGold so it is clamped at 0; the other stocks are added
				// directly.
				ChangeGold(rsc_money);
				metal = metal + rsc_iron;
				wood  = wood  + rsc_wood;
				stone = stone + rsc_stone;
				ale   = ale   + rsc_ale;

				if (rsc_food > 150) achievementsCtrl.generatedFood150 = true;

				// Each occupied tile eats one food, and once food is below 1 each remaining tile
				// also costs 1 happiness. With 5 occupied tiles and 3 food, food reaches 0 after
				// three tiles and the last two cost 2 happiness.
				for (int i = 0; i < occupiedTiles; i++) {
					if (food < 1) {
						ChangeHappiness(-1);
					}
					ChangeResource(1, -1);
				}

				// Overcharge is checked only on production ticks, right after the stocks change.
				CheckOvercharge();
			}


			if (chosenTileID == -1) backString = "Back\n( Tip: click on a tile to choose it )";
			else backString = "Back";

			// With a tile chosen, each purchase button is enabled only if gold, wood, stone and
			// metal all cover its cost. With none chosen, only the button whose purchaseButtonID
			// is 0 is enabled, except on the main purchase list where all are. Build in
			// ParseButton acts on the chosen tile.
			foreach(Button t in purchaseButtons) {
				PurchaseButtonController purchaseCtrl = t.GetComponent<PurchaseButtonController>();
				if (chosenTileID > -1) {
					if (gold < purchaseCtrl.buttonGold ||
						wood < purchaseCtrl.buttonWood ||
						stone < purchaseCtrl.buttonStone ||
						metal < purchaseCtrl.buttonIron
						) {
						t.interactable = false;
					} else {
						t.interactable = true;
					}
				}
				else {
					if (sidebarMode != "ShowPurchaseList" && purchaseCtrl.purchaseButtonID != 0) t.interactable = false;
					else t.interactable = true;
				}
			}
			

			// Totals show the stored values, while the production view shows the last payouts.
			// Influence is shown as three times one payout because three 10/difficulty payouts fit
			// into one 30/difficulty season. The season label is not rewritten in the production
			// view.
			if (showTotalResources == true) {
				// Update total resources
				foreach (Text _t in InfluenceText) _t.text = "Influence: " + influence;
				foreach (Text _t in SeasonText)    _t.text = "Season: " + season;
				foreach (Text _t in GoldText)      _t.text = "Gold: " + gold;
				foreach (Text _t in HappinessText) _t.text = "Happiness: " + happiness + "%";
				foreach (Text _t in FoodText)      _t.text = "Food: " + food;
				foreach (Text _t in AleText)       _t.text = "Ale: " + ale;
				foreach (Text _t in StoneText)     _t.text = "Stone: " + stone;
				foreach (Text _t in WoodText)      _t.text = "Wood: " + wood;
				foreach (Text _t in IronText)      _t.text = "Metal: " + metal;
			} else {
				// Update total production
				foreach (Text _t in InfluenceText) _t.text = "Influence: +" + (oldInfluence * 3) + "/q";
				foreach (Text _t in GoldText)      _t.text = "Gold: +" + oldGold + "/s";
				foreach (Text _t in HappinessText) _t.text = "Happiness: +" + oldHappiness + "%/q";
				foreach (Text _t in FoodText)      _t.text = "Food: +" + oldFood + "/s";
				foreach (Text _t in AleText)       _t.text = "Ale: +" + oldAle + "/s";
				foreach (Text _t in StoneText)     _t.text = "Stone: +" + oldStone + "/s";
				foreach (Text _t in WoodText)      _t.text = "Wood: +" + oldWood + "/s";
				foreach (Text _t in IronText)      _t.text = "Metal: +" + oldMetal + "/s";
			}

			// This switch runs after the interactability loop, so ShowTile's own interactable
			// settings for buttons 3 and 4 override the cost check in the same frame.
			switch(sidebarMode) {
				case "none":
					// Leaving the sidebar always drops the tile selection.
					chosenTileID = -1;
					HideSidebar();
				break;

				case "ShowTile":
					ShowTile();
				break;

				case "ShowPurchaseList":
					ShowPurchaseList();
				break;

				case "Main Buildings":
					ShowMainBuildings();
				break;

				case "Cultural Buildings":
					ShowCulturalBuildings();
				break;

				case "Food Production":
					ShowFoodProduction();
				break;

				case "Resource Gathering":
					ShowResourceGathering();
				break;

				case "Military Infrastructure":
					ShowMilitaryInfrastructure();
				break;

				default:
				break;
			}
		} else { // gameRunning = false;
			// While paused, haltTimer counts down unless halt is set. On expiry the event panel
			// closes, play resumes and the timer is restored, so an unanswered event dismisses
			// itself after 15 × haltFactor seconds.
			if (!halt) {
				haltTimer -= Time.deltaTime;
				if (haltTimer <= 0) {
					eventPanel.SetActive(false);
					gameRunning = true;
					haltTimer = 15.0f * dataCtrl.haltFactor;
				}
			}
		}

		// Runs every frame, paused or not, so the DataController holds the latest values whenever
		// something saves it.
		UpdateDataCtrl();
	}

	/// <summary>
	/// Mirrors the values Start loaded back into the DataController, except difficulty, which is
	/// only read.
	/// </summary>
	public virtual void UpdateDataCtrl () {
		dataCtrl.influence  = influence;
		dataCtrl.season     = season;
		dataCtrl.happiness  = happiness;
		dataCtrl.gold       = gold;
		dataCtrl.food       = food;
		dataCtrl.ale        = ale;
		dataCtrl.wood       = wood;
		dataCtrl.stone      = stone;
		dataCtrl.metal      = metal;
		dataCtrl.eventTimer = eventTimer;
		dataCtrl.seasonTimer= seasonTimer;
	}

	/// <summary>
	/// Hides both panels, the tile panel and every purchase button. ParseButton calls this after
	/// each click, so the next frame's builder shows only the buttons it sets up.
	/// </summary>
	public virtual void HideSidebar() {
		sidebarPanel.SetActive(false);
		sidebarPanel2.SetActive(false);
		showTilePanel.SetActive(false);
		foreach(Button t in purchaseButtons) {
			t.gameObject.SetActive(false);
		}
	}

	public virtual void ShowSidebar() {
		sidebarPanel.SetActive(true);
		sidebarPanel2.SetActive(true);
		foreach(Button t in purchaseButtons) {
			t.gameObject.SetActive(true);
		}
	}

	// Main menu
	public virtual void ShowPurchaseList() {
		// The builders fill purchaseButtons from index 0 upward, with x as the next free slot, and
		// show the second panel only when more than six slots are used. This view uses exactly
		// six, so the second panel stays hidden.
		int x = 0;
		sidebarPanel.SetActive(true);

		purchaseButtons[x].GetComponent<PurchaseButtonController>().SetupButton("none", backString); // button 0
		purchaseButtons[x].gameObject.SetActive(true);

		x++;
		purchaseButtons[x].GetComponent<PurchaseButtonController>().SetupButton("Main Buildings", "Main buildings"); // button 1
		purchaseButtons[x].gameObject.SetActive(true);

		x++;
		purchaseButtons[x].GetComponent<PurchaseButtonController>().SetupButton("Cultural Buildings", "Cultural buildings"); // button 2
		purchaseButtons[x].gameObject.SetActive(true);

		x++;
		purchaseButtons[x].GetComponent<PurchaseButtonController>().SetupButton("Food Production", "Food production"); // button 3
		purchaseButtons[x].gameObject.SetActive(true);

		x++;
		purchaseButtons[x].GetComponent<PurchaseButtonController>().SetupButton("Resource Gathering", "Resource gathering"); // button 4
		purchaseButtons[x].gameObject.SetActive(true);

		x++;
		purchaseButtons[x].GetComponent<PurchaseButtonController>().SetupButton("Military Infrastructure", "Military infrastructure");
		purchaseButtons[x].gameObject.SetActive(true);

		x++;
		if (x > 6) sidebarPanel2.SetActive(true);
	}

	public virtual void ShowMainBuildings() {
		int x = 0;
		sidebarPanel.SetActive(true);

		purchaseButtons[x].GetComponent<PurchaseButtonController>().SetupButton("ShowPurchaseList", backString); // button 0
		purchaseButtons[x].gameObject.SetActive(true);

		x++;
		// One-per-settlement buildings are offered only while their count is 0, and the later
		// buttons shift up to fill the gap. The mint is always offered.
		if (manor < 1) {
			purchaseButtons[x].GetComponent<PurchaseButtonController>().SetupButton("Build",  		     "Manor",                0,    0,     0,     0, "Generates 1 gold per occupied tile");
			purchaseButtons[x].gameObject.SetActive(true);
			x++;
		}
		if (keep < 1) {
			purchaseButtons[x].GetComponent<PurchaseButtonController>().SetupButton("Build",  		     "Keep",              2000,   300,   750,   250, "Generates 5 gold per occupied tile");
			purchaseButtons[x].gameObject.SetActive(true);
			x++;
		}
		if (palace < 1) {
			purchaseButtons[x].GetComponent<PurchaseButtonController>().SetupButton("Build",  		      "Palace",             50000, 30000, 42500, 47500, "Generates 20 gold per occupied tile");
			purchaseButtons[x].gameObject.SetActive(true);
			x++;
		}
		if (marketplace < 1) {
			purchaseButtons[x].GetComponent<PurchaseButtonController>().SetupButton("Build",  		      "Marketplace",         500,   200,    50,    10, "Use it to sell wood and food");
			purchaseButtons[x].gameObject.SetActive(true);
			x++;
		}
		if (warehouse < 1) {
			purchaseButtons[x].GetComponent<PurchaseButtonController>().SetupButton("Build",  		      "Warehouse",           800,   150,   100,    50, "Use it to sell stone and metal");
			purchaseButtons[x].gameObject.SetActive(true);
			x++;
		}

		purchaseButtons[x].GetComponent<PurchaseButtonController>().SetupButton("Build",  		      			"Mint",        3250,  6000,  5000,  3500, "+40 gold/s");
		purchaseButtons[x].gameObject.SetActive(true);
		x++;
		if (vault < 1) {
			purchaseButtons[x].GetComponent<PurchaseButtonController>().SetupButton("Build",  		      "Vault",         10000, 15000, 12500, 10000, "0.2% of current gold added each second");
			purchaseButtons[x].gameObject.SetActive(true);
			x++;
		}
		// With every optional building unbuilt, slots 0–7 are used and the second panel opens.
		if (x > 6) sidebarPanel2.SetActive(true);
	}

	public virtual void ShowCulturalBuildings() {
		int x = 0;
		sidebarPanel.SetActive(true);

		purchaseButtons[x].GetComponent<PurchaseButtonController>().SetupButton("ShowPurchaseList", backString); // button 0
		purchaseButtons[x].gameObject.SetActive(true);

		x++;
		purchaseButtons[x].GetComponent<PurchaseButtonController>().SetupButton("Build",  		        "Pillory",     40,  100,   0,   25, "+6 happiness/quarter");
		purchaseButtons[x].gameObject.SetActive(true);

		x++;
		purchaseButtons[x].GetComponent<PurchaseButtonController>().SetupButton("Build",  		      		"Inn",        500,  500, 400,  200, "+6 gold/s, activates Brothel");
		purchaseButtons[x].gameObject.SetActive(true);

		x++;
		purchaseButtons[x].GetComponent<PurchaseButtonController>().SetupButton("Build",  		      		"Brothel",   1250,  200,  80,   60, "+14 gold/s");
		purchaseButtons[x].gameObject.SetActive(true);
		x++;

		// Pillory, inn and brothel are always offered; shrine, temple and statue only while none
		// exists.
		if (shrine < 1) {
			purchaseButtons[x].GetComponent<PurchaseButtonController>().SetupButton("Build",  		      "Shrine",         3500,  100,  100,  50, "+6 influence/quarter");
			purchaseButtons[x].gameObject.SetActive(true);
			x++;
		}
		if (temple < 1) {
			purchaseButtons[x].GetComponent<PurchaseButtonController>().SetupButton("Build",  		      "Temple",         8500, 3750, 4250, 1250, "+12 influence/quarter");
			purchaseButtons[x].gameObject.SetActive(true);
			x++;
		}
		if (statueOfYourself < 1) {
			purchaseButtons[x].GetComponent<PurchaseButtonController>().SetupButton("Build",  		      "Statue of yourself", 1000, 100, 200, 500);
			purchaseButtons[x].gameObject.SetActive(true);
			x++;
		}
		if (x > 6) sidebarPanel2.SetActive(true);
	}

	public virtual void ShowFoodProduction() {
		int x = 0;
		sidebarPanel.SetActive(true);

		purchaseButtons[x].GetComponent<PurchaseButtonController>().SetupButton("ShowPurchaseList", backString); // button 0
		purchaseButtons[x].gameObject.SetActive(true);

		x++;
		purchaseButtons[x].GetComponent<PurchaseButtonController>().SetupButton("Build",  		        "Well",             3,   0,   0,   0,  "+2 food/s");
		purchaseButtons[x].gameObject.SetActive(true);

		x++;
		purchaseButtons[x].GetComponent<PurchaseButtonController>().SetupButton("Build",  		      	"Orchard",         15,  20,   0,   0,  "+4 food/s");
		purchaseButtons[x].gameObject.SetActive(true);

		x++;
		purchaseButtons[x].GetComponent<PurchaseButtonController>().SetupButton("Build",  		       		"Hunter's House",  50, 100,   0,   0,  "+6 food/s");
		purchaseButtons[x].gameObject.SetActive(true);

		x++;
		purchaseButtons[x].GetComponent<PurchaseButtonController>().SetupButton("Build",  		      	"Wheat Farm",      15,  40,   0,   0,  "+1 food/s; activates Mill and Bakery");
		purchaseButtons[x].gameObject.SetActive(true);

		x++;
		purchaseButtons[x].GetComponent<PurchaseButtonController>().SetupButton("Build",  		       		"Mill and Bakery", 450, 200, 300,  0, "+9 food/s");
		purchaseButtons[x].gameObject.SetActive(true);

		x++;
		purchaseButtons[x].GetComponent<PurchaseButtonController>().SetupButton("Build",  		      	"Hops Farm",       40,  55,   0,   0,  "+1 food/s; activates Brewery");
		purchaseButtons[x].gameObject.SetActive(true);

		x++;
		purchaseButtons[x].GetComponent<PurchaseButtonController>().SetupButton("Build",  		      	"Brewery",        250, 120,  35,   5, "+1 ale/s, activates Brewers' Guild");
		purchaseButtons[x].gameObject.SetActive(true);

		x++;
		purchaseButtons[x].GetComponent<PurchaseButtonController>().SetupButton("Build",  		       		"Brewers' Guild",  6000, 3000, 3750, 2000, "+4 ale/s");
		purchaseButtons[x].gameObject.SetActive(true);
		x++;

		// The granary is offered only while none exists. The production tick multiplies food by
		// 1.33 once whenever at least one granary exists.
		if (granary < 1) {
			purchaseButtons[x].GetComponent<PurchaseButtonController>().SetupButton("Build",  		        "Granary",       7500, 2500,  2000,  500, "increases food production by 33%");
			purchaseButtons[x].gameObject.SetActive(true);
			x++;
		}

		purchaseButtons[x].GetComponent<PurchaseButtonController>().SetupButton("Build",  		        	"Herbalist's Hut", 600, 275,  150, 40, "+12 happiness/quarter");
		purchaseButtons[x].gameObject.SetActive(true);
		x++;
		// This builder can use up to eleven slots, the most of any view.
		if (x > 6) sidebarPanel2.SetActive(true);
	}

	public virtual void ShowResourceGathering() {
		int x = 0;
		sidebarPanel.SetActive(true);

		purchaseButtons[x].GetComponent<PurchaseButtonController>().SetupButton("ShowPurchaseList", backString); // button 0
		purchaseButtons[x].gameObject.SetActive(true);

		x++;
		purchaseButtons[x].GetComponent<PurchaseButtonController>().SetupButton("Build",  		        "Wood Camp",                 7,   0,   0,   0,  "+1 wood/s");
		purchaseButtons[x].gameObject.SetActive(true);

		x++;
		purchaseButtons[x].GetComponent<PurchaseButtonController>().SetupButton("Build",  		        "Woodcutter's Hut",         30,  50,  20,   0,  "+3 wood/s, activates Carpenter");
		purchaseButtons[x].gameObject.SetActive(true);

		x++;
		purchaseButtons[x].GetComponent<PurchaseButtonController>().SetupButton("Build",  		        "Carpenter",                   1750,   900,   550,   300,  "+7 wood/s");
		purchaseButtons[x].gameObject.SetActive(true);

		x++;
		purchaseButtons[x].GetComponent<PurchaseButtonController>().SetupButton("Build",  		        "Stone Quarry",                60,  25,   0,   0,  "+1 stone/s, activates Stonemason");
		purchaseButtons[x].gameObject.SetActive(true);

		x++;
		purchaseButtons[x].GetComponent<PurchaseButtonController>().SetupButton("Build",  		        "Stonemason",                 250,  350,  125,  75,  "+3 stone/s");
		purchaseButtons[x].gameObject.SetActive(true);

		x++;
		purchaseButtons[x].GetComponent<PurchaseButtonController>().SetupButton("Build",  		        "Iron Mine",                 150,  75,  100,   0,  "+1 metal/s, activates Metallurgical Workshop");
		purchaseButtons[x].gameObject.SetActive(true);

		x++;
		purchaseButtons[x].GetComponent<PurchaseButtonController>().SetupButton("Build",  		        "Metallurgical Workshop",   1000,  1500,  300,   150, "+2 metal/s");
		purchaseButtons[x].gameObject.SetActive(true);
		x++;
		if (x > 6) sidebarPanel2.SetActive(true);
	}

	public virtual void ShowMilitaryInfrastructure() {
		int x = 0;
		sidebarPanel.SetActive(true);

		purchaseButtons[x].GetComponent<PurchaseButtonController>().SetupButton("ShowPurchaseList", backString); // button 0
		purchaseButtons[x].gameObject.SetActive(true);

		x++;
		// Blacksmith, fletcher and stables are offered only while none exists; the four unit
		// buildings are always offered.
		if (blacksmith < 1) {
			purchaseButtons[x].GetComponent<PurchaseButtonController>().SetupButton("Build",  		        "Blacksmith",                    1500,   800,  2000,  2400,  "Activates Swordsmen and Knight's Order");
			purchaseButtons[x].gameObject.SetActive(true);
			x++;
		}

		purchaseButtons[x].GetComponent<PurchaseButtonController>().SetupButton("Build",  		        "Swordsmen's Barracks", 20000, 10000, 15000, 20000,  "+9 influence/quarter");
		purchaseButtons[x].gameObject.SetActive(true);
		x++;
		if (fletcher < 1) {
			purchaseButtons[x].GetComponent<PurchaseButtonController>().SetupButton("Build",  		        "Fletcher",                    1500,   3200,  800,  1600,  "Activates Archery School");
			purchaseButtons[x].gameObject.SetActive(true);
			x++;
		}

		purchaseButtons[x].GetComponent<PurchaseButtonController>().SetupButton("Build",  		        "Archery School",   20000, 30000, 5000, 12000,  "+18 influence/quarter");
		purchaseButtons[x].gameObject.SetActive(true);
		x++;
		if (stables < 1) {
			purchaseButtons[x].GetComponent<PurchaseButtonController>().SetupButton("Build",  		        "Stables",                    5000,   4500,  4000,  1000,  "Activates Cavalry and Knights' Order");
			purchaseButtons[x].gameObject.SetActive(true);
			x++;
		}

		purchaseButtons[x].GetComponent<PurchaseButtonController>().SetupButton("Build",  		        "Cavalry Garrison", 75000, 50000, 25000, 60000,  "+36 influence/quarter");
		purchaseButtons[x].gameObject.SetActive(true);
		x++;
		purchaseButtons[x].GetComponent<PurchaseButtonController>().SetupButton("Build",  		        "Knights' Order",    200000, 90000, 150000, 210000,  "+63 influence/quarter");
		purchaseButtons[x].gameObject.SetActive(true);
		x++;
		if (x > 6) sidebarPanel2.SetActive(true);

	}

	/// <summary>
	/// Sums only the manor, keep and palace part of the production tick, the figure shown in their
	/// tile descriptions. With 4 occupied tiles and one keep it returns 20.
	/// </summary>
	public virtual int CountGoldGenerated() {
		int workedGold = 0;
		for(int i = 0; i < manor; i++)
			workedGold += (occupiedTiles * 1);
		for(int i = 0; i < keep; i++)
			workedGold += (occupiedTiles * 5);
		for(int i = 0; i < palace; i++)
			workedGold += (occupiedTiles * 20);
		return workedGold;
	}

	/// <summary>
	/// Builds the selected tile's panel from its label: a description, optional actions on buttons
	/// 3 and 4, the back button at 0 and demolition at 5. Action buttons pass resource ids in the
	/// ChangeResource numbering (1 food to 8 influence) together with taken and given amounts.
	/// </summary>
	public virtual void ShowTile() {
		int x = 0;
		sidebarPanel.SetActive(true);
		showTilePanel.SetActive(true);
		string description = string.Empty;
		string currentTile = tiles[chosenTileID].GetComponent<TileController>().buttonText.text;

		if (currentTile == "Manor") { // manor
			description = "Generates 1 gold per occupied tile" + "\n\nTotal gold currently generated: " + CountGoldGenerated() + "/s !";
				
				// Entertaining takes 300 gold (id 5) and gives 1 influence (id 8). The button is
				// disabled below 300 gold.
				purchaseButtons[3].GetComponent<PurchaseButtonController>().SetupButton("ActivateTile",  		        "Entertain important guests", "Pay 300 Gold; get 1 Influence", 5, 300, 8, 1);
				if (gold < 300) purchaseButtons[3].interactable = false;
				else purchaseButtons[3].interactable = true;
				purchaseButtons[3].gameObject.SetActive(true);

				// Taxes take 1 happiness (id 7) and give 2 gold plus 2 per influenceFactor, so
				// influenceFactor 3 gives 8 gold.
				purchaseButtons[4].GetComponent<PurchaseButtonController>().SetupButton("ActivateTile",  		        "Collect taxes", "-1% Happiness; receive " + (2 + 2 * influenceFactor) + " Gold", 7, 1, 5, 2 + 2 * influenceFactor);
				purchaseButtons[4].interactable = true;
				purchaseButtons[4].gameObject.SetActive(true);
		}
		else if (currentTile == "Keep") { // keep
			description = "Generates 5 gold per occupied tile" + "\n\nTotal gold currently generated: " + CountGoldGenerated() + "/s !";

				purchaseButtons[3].GetComponent<PurchaseButtonController>().SetupButton("ActivateTile",  		        "Hold a banquet", "Pay 2500 Gold; get 10 Influence", 5, 2500, 8, 10);
				if (gold < 2500) purchaseButtons[3].interactable = false;
				else purchaseButtons[3].interactable = true;
				purchaseButtons[3].gameObject.SetActive(true);

				purchaseButtons[4].GetComponent<PurchaseButtonController>().SetupButton("ActivateTile",  		        "Oppress the taxpayers", "-4% Happiness; receive " + (12 + 12 * influenceFactor) + " Gold", 7, 4, 5, 12 + 12 * influenceFactor);
				purchaseButtons[4].interactable = true;
				purchaseButtons[4].gameObject.SetActive(true);
		}
		else if (currentTile == "Palace") { // palace
			description = "Generates 20 gold per occupied tile" + "\n\nTotal gold currently generated: " + CountGoldGenerated() + "/s !";
				
			// Given resource id 0 matches no case in ChangeResource, so this action only removes
			// 90 happiness, clamped by ChangeHappiness. A result of 0 ends the game on the next
			// running frame.
			purchaseButtons[4].GetComponent<PurchaseButtonController>().SetupButton("ActivateTile",  		        "Threaten to burn down your own settlement", "-90% Happiness",  7, 90, 0, 0);
			purchaseButtons[4].interactable = true;
			purchaseButtons[4].gameObject.SetActive(true);
		}
		else if (currentTile == "Marketplace") { // marketplace
			description = "Sell your wood and food at a fair price.";
				
			
			purchaseButtons[3].gameObject.SetActive(true);
			purchaseButtons[3].GetComponent<PurchaseButtonController>().SetupButton("ActivateTile",   "Sell 100 Wood",  "Receive 40 Gold",  2, 100, 5, 40);
			if (wood < 100) purchaseButtons[3].interactable = false;
			else purchaseButtons[3].interactable = true;

			purchaseButtons[4].gameObject.SetActive(true);
			purchaseButtons[4].GetComponent<PurchaseButtonController>().SetupButton("ActivateTile",   "Sell 100 Food",  "Receive 20 Gold",  1, 100, 5, 20);
			if (food < 100) purchaseButtons[4].interactable = false;
			else purchaseButtons[4].interactable = true;
		}
		else if (currentTile == "Warehouse") { // warehouse
			description = "Trade away your stone and metal in large quantities.";
				
			
			purchaseButtons[3].gameObject.SetActive(true);
			purchaseButtons[3].GetComponent<PurchaseButtonController>().SetupButton("ActivateTile",   "Sell 1000 Stone",  "Receive 600 Gold",  3, 1000, 5, 600);
			if (stone < 1000) purchaseButtons[3].interactable = false;
			else purchaseButtons[3].interactable = true;

			purchaseButtons[4].gameObject.SetActive(true);
			purchaseButtons[4].GetComponent<PurchaseButtonController>().SetupButton("ActivateTile",   "Sell 1000 Metal",  "Receive 1200 Gold", 6, 1000, 5, 1200);
			if (metal < 1000) purchaseButtons[4].interactable = false;
			else purchaseButtons[4].interactable = true;
		}
		else if (currentTile == "Mint") {
			description = "+40 gold/s";
		} else if (currentTile == "Vault") {
			// Mirrors the vault bonus of the production tick: 50000 gold shows +100 gold/s.
			int gainedGold = (int)(gold * 0.002f);
			description = "0.2% of current gold added each second:\n+" + gainedGold + " gold/s";
		}
		else if (currentTile == "Herbalist's Hut") {
			description = "+12 happiness/quarter";
		} else if (currentTile == "Pillory") {
			description = "+6 happiness/quarter";

		} else if (currentTile == "Inn") {
			description = "+6 gold/s\nActivates Brothel's income";
		} else if (currentTile == "Brothel") {
			description = "+14 gold/s";

		} else if (currentTile == "Shrine") {
			description = "+6 influence/quarter";
		} else if (currentTile == "Temple") {
			description = "+12 influence/quarter";
		} else if (currentTile == "Statue of yourself") {
			description = "Impressive piece of art!\nLooks exactly like you.";
			// In ParseButton, the Admire mode pauses the game briefly instead of moving resources.
			purchaseButtons[4].GetComponent<PurchaseButtonController>().SetupButton("Admire",  		   				  "Admire", "Spend some time with it", 0, 0, 0, 0);
			purchaseButtons[4].interactable = true;
			purchaseButtons[4].gameObject.SetActive(true);
		} else if (currentTile == "Well") {
			description = "+2 food/s";
			// Taken resource id 0 is ignored by ChangeResource, so this action gives 1 food at no
			// cost.
			purchaseButtons[4].GetComponent<PurchaseButtonController>().SetupButton("ActivateTile",   "Extract some water",  		   				  "Get 1 Food", 0, 0, 1, 1);
			purchaseButtons[4].interactable = true;
			purchaseButtons[4].gameObject.SetActive(true);
		} else if (currentTile == "Orchard") {
			description = "+4 food/s";
		} else if (currentTile == "Hunter's House") {
			description = "+6 food/s";
		} else if (currentTile == "Wheat Farm") {
			description = "+1 food/s; activates Mill and Bakery's production";
		} else if (currentTile == "Mill and Bakery") {
			description = "+9 food/s";
		} else if (currentTile == "Hops Farm") {
			description = "+1 food/s; activates Brewery's production";
		} else if (currentTile == "Brewery") {
			description = "+1 ale/s; \nAle adds 60 happiness every quarter.";
		} else if (currentTile == "Brewers' Guild") {
			description = "+4 ale/s; \nAle adds 60 happiness every quarter.";
		} else if (currentTile == "Granary") {
			description = "increases food production by 33%";
		}
		else if (currentTile == "Wood Camp") {
			description = "+1 wood/s";
		} else if (currentTile == "Woodcutter's Hut") {
			description = "+3 wood/s, activates Carpenter's production";
		} else if (currentTile == "Carpenter") {
			description = "+7 wood/s";
		} else if (currentTile == "Stone Quarry") {
			description = "+1 stone/s" + "\nActivates Stonemason's production";
		} else if (currentTile == "Stonemason") {
			description = "+3 stone/s";
		} else if (currentTile == "Iron Mine") {
			description = "+1 metal/s" + "\nActivates Metallurgical Workshop's production";
		} else if (currentTile == "Metallurgical Workshop") {
			description = "+2 metal/s";
		} else if (currentTile == "Blacksmith") {
			description = "Activates Swordsmen's Barracks and Knight's Order";
		} else if (currentTile == "Fletcher") {
			description = "Activates Archery School";
		} else if (currentTile == "Stables") {
			description = "Activates Cavalry Garrison and Knight's Order";
		} else if (currentTile == "Swordsmen's Barracks") {
			description = "+9 influence/quarter";
		} else if (currentTile == "Archery School") {
			description = "+18 influence/quarter";
		} else if (currentTile == "Cavalry Garrison") {
			description = "+36 influence/quarter";
		} else if (currentTile == "Knights' Order") {
			description = "+63 influence/quarter";

		}


		// The panel title is the label itself, the same string used above to pick the description.
		showTileText.text = tiles[chosenTileID].GetComponent<TileController>().buttonText.text + ":\n" + "\n" + description;

		purchaseButtons[x].GetComponent<PurchaseButtonController>().SetupButton("none", backString); // button 0
		purchaseButtons[x].gameObject.SetActive(true);

		x++;
		// Demolition is offered for any selected tile, whatever its label.
		purchaseButtons[5].gameObject.SetActive(true);
		purchaseButtons[5].GetComponent<PurchaseButtonController>().SetupButton("DemolishTile", "Demolish this tile",   "You will not get any resources back!");
	}





	/// <summary>
	/// Applies a sidebar button click. mode picks the action, and tile actions and purchases act on
	/// tiles[chosenTileID]. Every path except Admire ends by hiding the sidebar, so the next frame
	/// redraws it for the new sidebarMode.
	/// </summary>
	public virtual void ParseButton(string mode, int id, string name, int takenRes, int takenAmount, int givenRes, int givenAmount) {
		dataCtrl.PlayButtonSound();

		TileController currentTile = null;
		// currentTile stays null while no tile is chosen. The Build and DemolishTile cases use it
		// without a check, so those options need a selected tile.
		if (chosenTileID > -1) currentTile = tiles[chosenTileID].GetComponent<TileController>();

		switch (mode) {
			case "Admire":
				achievementsCtrl.statueAdmired = true;
				sidebarMode = "ShowTile";
				gameRunning = false;
				// A one-second pause: Update counts haltTimer down, restores gameRunning, then
				// resets haltTimer to the normal halt length. Returning early skips HideSidebar,
				// so the tile panel stays up.
				haltTimer = 1.0f;
				return;

			// Tile actions return to ShowTile after the trade and a save, so the panel reopens for
			// the same tile.
			case "ActivateTile":
				if (name == "Threaten to burn down your own settlement") achievementsCtrl.threatenOwnSettlement = true;
				if (name == "Oppress the taxpayers") achievementsCtrl.taxpayersOppressed++;
				// The coin sound plays for any given resource id above 0, not only gold.
				if (givenRes > 0) dataCtrl.PlayCoinsSound();
				ChangeResource(takenRes, takenAmount * -1);
				ChangeResource(givenRes, givenAmount);
				dataCtrl.Save();
				sidebarMode = "ShowTile";
			break;

			// Demolishing a temple sets its own achievement flag before the tile is cleared. The
			// sidebar then closes because the tile no longer has a building.
			case "DemolishTile":
				if (currentTile.buttonText.text == "Temple") achievementsCtrl.demolishedTemple = true;
				achievementsCtrl.tilesDemolished++;
				currentTile.DestroyTile();
				// Records the slot as "Available", the value Start turns back into a free tile on
				// the next load.
				dataCtrl.SaveTile(chosenTileID, "Available");
				sidebarMode = "none";
			break;

			case "ShowPurchaseList":
				sidebarMode = mode;
			break;

			/* Purchase List Stuff starts */
			case "Main Buildings":
				sidebarMode = mode;
			break;

			case "Cultural Buildings":
				sidebarMode = mode;
			break;

			case "Food Production":
				sidebarMode = mode;
			break;

			case "Resource Gathering":
				sidebarMode = mode;
			break;

			case "Military Infrastructure":
				sidebarMode = mode;
			break;
			/* Purchase List Stuff ends */

			case "none":
				sidebarMode = "none";
			break;

			// The building name is saved to the tile's slot, and Start restores that name as the
			// tile's label, which Update and ShowTile match by exact text.
			case "Build":
				achievementsCtrl.firstBuilding = true;
				currentTile.SetBuilding(name);
				dataCtrl.SaveTile(chosenTileID, name);

				sidebarMode = "none";
			break;
		}

		HideSidebar();
	}

	/// <summary>
	/// Pauses play, opens the event panel and picks one of twelve events by weighted roll. Each
	/// event either applies its effects at once and offers an acknowledgement, or shows choices
	/// carrying resource ids and amounts for ReactedToEvent. The DataController is saved
	/// afterwards.
	/// </summary>
	public virtual void SetupEvent() {
		gameRunning = false;
		eventPanel.SetActive(true);

		// Buttons are re-enabled first and then all hidden, so a button disabled by an earlier
		// event's affordability check does not stay disabled. Each case then shows only the
		// buttons it uses.
		foreach(Button t in eventButtons) {
			t.interactable = true;
		}

		foreach(Button t in eventButtons) {
			t.gameObject.SetActive(false);
		}

		int x = 0;

		// each event gets a random weight; the event with the highest weight is chosen
		UnityScript.Lang.Array chanceBase = new UnityScript.Lang.Array();
		// Zero-weight entries can never win, because the unconditional events below always roll at
		// least 1. Events 6, 7, 10 and 11 stay at 0 unless their condition holds.
		chanceBase[0] = 0;  // drought
		chanceBase[1] = 0;  // rabbit invasion
		chanceBase[2] = 0;  // caught a thief
		chanceBase[3] = 0;  // wandering vendor
		chanceBase[4] = 0;  // fire
		chanceBase[5] = 0;  // bandits
		chanceBase[6] = 0;  // leaking ale barrels
		chanceBase[7] = 0;  // public feast
		chanceBase[8] = 0;  // travelling circus
		chanceBase[9] = 0;  // caught a murderer
		chanceBase[10] = 0; // knights tournament
		chanceBase[11] = 0; // disease breakout

		// Integer Random.Range excludes the maximum, so Range(1, 8) rolls 1–7. In summer, fire
		// rolls 2–10 instead of 1–7.
		while(true) {
			chanceBase[0] = UnityEngine.Random.Range(1, 8);
			chanceBase[1] = UnityEngine.Random.Range(1, 8);
			chanceBase[2] = UnityEngine.Random.Range(1, 10);
			chanceBase[3] = UnityEngine.Random.Range(1, 15);
			if (season == "Summer")
				chanceBase[4] = UnityEngine.Random.Range(2, 11);
			else
				chanceBase[4] = UnityEngine.Random.Range(1, 8);
			chanceBase[5] = UnityEngine.Random.Range(1, 8);
			if (ale > 0)
				chanceBase[6] = UnityEngine.Random.Range(1, 10);
			if (food > 175 && happiness < 55)
				chanceBase[7] = UnityEngine.Random.Range(1, 14);
			chanceBase[8] = UnityEngine.Random.Range(1, 10);
			chanceBase[9] = UnityEngine.Random.Range(1, 10);
			if (gold > 2000)
				chanceBase[10] = UnityEngine.Random.Range(1, 9);
			if (happiness > 85)
				chanceBase[11] = UnityEngine.Random.Range(1, 11);

			// MaxPos returns the highest weight and IndexOf the first index holding it, so ties go
			// to the lower index: drought 7 and vendor 7 picks drought. The loop rolls again while
			// the winner equals the previous event.
			if (oldEvent != IndexOf(MaxPos(chanceBase),chanceBase))
				break;
		}

		int eventIndex = IndexOf(MaxPos(chanceBase),chanceBase);
 		oldEvent = eventIndex; // This is here to prevent the same event being generated 2x in a row

		switch(eventIndex) {
			case 0:
				// The loss is a random 17–27% of food, capped at 450 plus 450 per influenceFactor.
				// At influenceFactor 0, 1000 food at 20% loses 200, while 5000 food loses the cap
				// of 450.
				float decreasePhase1 = UnityEngine.Random.Range(0.17f, 0.27f);
				int  foodPhase1 = (int)(food * decreasePhase1 > 450 + 450 * influenceFactor ? 450 + 450 * influenceFactor : food * decreasePhase1);
				int happinessPhase2 = UnityEngine.Random.Range(10, 13);
				UpdateEventLogs("There was a drought recently.");
				eventContainerText.text = 
						"Drought came upon our settlement. Life can't thrive in such conditions." + 
						"\nWe need to refill our food supplies soon." +
						"\nPeople are slightly irritated." +
						"\n-" + foodPhase1 + " Food" +
						"\n-" + happinessPhase2 + "% Happiness";
				food -= foodPhase1;
				ChangeHappiness(-happinessPhase2);

				eventButtons[x].gameObject.SetActive(true);
				eventButtons[x].GetComponent<EventButtonController>().SetupEventButton("Drought", "Accept.");
				x++;
			break;

			case 1:
				// Same shape as the drought, with a 27–37% share and a cap of 850 plus 850 per
				// influenceFactor.
				float decreasePhase2 = UnityEngine.Random.Range(0.27f, 0.37f);
				int  foodPhase2 = (int)(food * decreasePhase2 > 850 + 850 * influenceFactor ? 850 + 850 * influenceFactor : food * decreasePhase2);
				int happinessPhase1 = UnityEngine.Random.Range(17, 25);
				UpdateEventLogs("There was a raise in rabbit population recently.");
				eventContainerText.text = "Rabbits population has grown rapidly in our settlement." + 
						"\nBefore we could deal with them, they have already caused damage." +
						"\nWe couldn't save our crops." +
						"\nPeople are rather unhappy." +
						"\n-" + foodPhase2 + " Food" +
						"\n-" + happinessPhase1 + "% Happiness";
				food -= foodPhase2;
				ChangeHappiness(-happinessPhase1);

				eventButtons[x].gameObject.SetActive(true);
				eventButtons[x].GetComponent<EventButtonController>().SetupEventButton("Rabbit Invasion", "Accept.");
				x++;
			break;

			case 2:
				// The fine grows with influenceFactor: 20 at 0, 60 at 2. The button passes taken
				// id 0 and given id 5 (gold).
				int goldMod2 = 20 + 20 * influenceFactor;
				UpdateEventLogs("A thief has been caught recently.");
				eventContainerText.text = "We've caught a thief, sire. What should we do with him?";

				eventButtons[x].gameObject.SetActive(true);
				eventButtons[x].GetComponent<EventButtonController>().SetupEventButton("Caught Thief", "Hang him.", "+10% Happiness");
				x++;

				eventButtons[x].gameObject.SetActive(true);
				eventButtons[x].GetComponent<EventButtonController>().SetupEventButton("Caught Thief", "Fine him.", "+" + goldMod2 + " Gold", 0, 0, 5, goldMod2);
				x++;
			break;

			case 3: // Wandering vendor
				UpdateEventLogs("A wandering vendor has visited us recently.");
				eventContainerText.text = "A huge cart enters your settlement. The driver demands to see you." + 
						"\nTurns out it's a wandering vendor. He has an offer." +
						"\nWhat's your response, sire?";

				// Integer Range(1, 7) picks ids 1–6, food through metal, so neither offer involves
				// happiness or influence. Each id differs from the one rolled just before it, so
				// no offer trades a resource for itself, though ids may repeat across the two
				// offers.
				resA = UnityEngine.Random.Range(1, 7);
				while(true) {
					resB = UnityEngine.Random.Range(1,7);
					if (resB != resA) break;
				}
				
				while(true) {
					resC = UnityEngine.Random.Range(1,7);
					if (resC != resB) break;
				}

				while(true) {
					resD = UnityEngine.Random.Range(1,7);
					if (resD != resC) break;
				}

				// Base amounts are multiplied by 1 + influenceFactor: a roll of 300 at
				// influenceFactor 2 becomes 900.
				int givenAmount1 = UnityEngine.Random.Range(100, 700); givenAmount1 += givenAmount1 * influenceFactor;
				int takenAmount2 = UnityEngine.Random.Range( 20,  70); takenAmount2 += takenAmount2 * influenceFactor;

				// These are float fields, so the ratio is not truncated. Example: resA 2, resB 4,
				// givenAmount1 300 gives a ratio of 0.5. The player pays 150 of resource 4 for 300
				// of resource 2.
				float component1 = resA / resB;
				// The second offer fixes what the player pays and derives what they get. resC 3,
				// resD 6 and takenAmount2 40 give a ratio of 0.5, so 40 of resource 3 buys 20 of
				// resource 6.
				float component2 = resC / resD;
				float offer1 = component1 * givenAmount1;
				float offer2 = component2 * takenAmount2;

				int takenAmount1 = (int)offer1;
				int givenAmount2 = (int)offer2;

				eventButtons[x].gameObject.SetActive(true);
				eventButtons[x].GetComponent<EventButtonController>().SetupEventButton("Wandering Vendor", "Pay " + takenAmount1 + " " + GetResourceString((int)resB), "for " + givenAmount1 + " " + GetResourceString((int)resA), (int)resB, takenAmount1, (int)resA, givenAmount1);
				// An offer is disabled while the matching stock is below its price.
				if (CompareResource((int)resB, takenAmount1)) eventButtons[x].interactable = true;
				else eventButtons[x].interactable = false;
				x++;

				eventButtons[x].gameObject.SetActive(true);
				eventButtons[x].GetComponent<EventButtonController>().SetupEventButton("Wandering Vendor", "Pay " + takenAmount2 + " " + GetResourceString((int)resC), "for " + givenAmount2 + " " + GetResourceString((int)resD), (int)resC, takenAmount2, (int)resD, givenAmount2);
				if (CompareResource((int)resC, takenAmount2)) eventButtons[x].interactable = true;
				else eventButtons[x].interactable = false;
				x++;

				eventButtons[x].gameObject.SetActive(true);
				eventButtons[x].GetComponent<EventButtonController>().SetupEventButton("Wandering Vendor", "Refuse the offers.");
				x++;
			break;

			case 4:
				// looking drops to 0 once a tile is hit, ending the search below.
				int looking = 1;
				string destroyedBuilding = "Nothing";
				TileController holder = null;

				// The search runs only when some tile is occupied; otherwise it would never find a
				// target, and the message reports "Nothing".
				bool anyOccupied = false;
				foreach (GameObject tile in tiles) {
					if (tile.GetComponent<TileController>().occupied) anyOccupied = true;
				}

				// Picks random tiles 0–24 until an occupied one turns up and destroys it. That
				// tile's slot is then saved as "Available".
				while(anyOccupied) {
					holder = tiles[UnityEngine.Random.Range(0,25)].GetComponent<TileController>();
					if (holder.occupied == true) {
						destroyedBuilding = holder.buttonText.text;
						holder.DestroyTile();
						looking = 0;
					}
					if (looking <= 0) break;
				}

				if (holder != null) dataCtrl.SaveTile(holder.tileID, "Available");
				UpdateEventLogs("A fire has broken out recently.");
				eventContainerText.text = "Sire, fire has broken out and consumed one of our buildings." + 
								"\nWe don't know how this happened." +
								"\nOne of your tiles has been destroyed:" +
								"\n- " + destroyedBuilding;

				eventButtons[x].gameObject.SetActive(true);
				eventButtons[x].GetComponent<EventButtonController>().SetupEventButton("Fire Broke Out", "Accept.");
				x++;

			break;

			case 5:
				// Bandits take 22–33% of gold, capped at 5000 plus 5000 per influenceFactor. At
				// influenceFactor 3 the cap reaches 20000, the smallest loss that sets
				// brokenPiggyBank in ChangeGold.
				float decreasePhase3 = UnityEngine.Random.Range(0.22f, 0.33f);
				int goldPhase3 = (int)(gold * decreasePhase3 > 5000 + 5000 * influenceFactor ? 5000 + 5000 * influenceFactor : gold * decreasePhase3);
				int happinessPhase4 = UnityEngine.Random.Range(23, 37);

				UpdateEventLogs("We have been attacked by bandits recently.");
				eventContainerText.text = "Group of armored people entered your settlement without permission, sire." + 
								"\nTheir steel was rusty, but swords aplenty..." +
								"\nThey demanded gold, so we gave in." +
								"\nWe wouldn't be able to put up much of a fight anyway." +
								"\nFortunately, they didn't hurt anyone, but people are scared." +
								"\n\n-" + goldPhase3 + " Gold" +
								"\n-" + happinessPhase4 + "% Happiness";
				ChangeGold(-goldPhase3);
				ChangeHappiness(-happinessPhase4);

				eventButtons[x].gameObject.SetActive(true);
				eventButtons[x].GetComponent<EventButtonController>().SetupEventButton("Bandits Attacked", "Accept.");
				x++;
			break;

			case 6:
				// The ale loss is 25–45% of ale, capped at 900 plus 900 per influenceFactor.
				float decreasePhase4 = UnityEngine.Random.Range(0.25f, 0.45f);
				int alePhase4 = (int)(ale * decreasePhase4 > 900 + 900 * influenceFactor ? 900 + 900 * influenceFactor : ale * decreasePhase4);

				UpdateEventLogs("Some of our Ale supplies were lost.");
				eventContainerText.text = "A couple barrels we use to store our ale were found leaking today. " +
							"\nI'm going to make sure the people responsible for this oversight are punished." +
							"\nWe have lost some of our beverage supplies." +
							"\n\n-" + alePhase4 + " Ale";
				ale -= alePhase4;

				eventButtons[x].gameObject.SetActive(true);
				eventButtons[x].GetComponent<EventButtonController>().SetupEventButton("Barrels Leaking", "Accept.");
				x++;
			break;

			case 7:
				float decreasePhase5 = UnityEngine.Random.Range(0.15f, 0.35f);
				// The feast costs 15–35% of food, capped at 3500 plus 3500 per influenceFactor. It
				// restores up to 50 happiness: at 40 happiness it offers 50, at 52 it offers 48.
				int  foodPhase5 = (int)(food * decreasePhase5 >= 3500 + 3500 * influenceFactor ? 3500 + 3500 * influenceFactor : food * decreasePhase5);
				int  happinessPhase7 = 100 - happiness >= 50 ? 50 : 100 - happiness;

				eventContainerText.text = "Excuse me, sire, but I think we have to uplift the spirits of our people. " +
						"\nMay I suggest something?" +
						"\nOrganising a public feast using our abundant food resources would be great idea." +
						"\nWhat is your decision, my liege?";

				eventButtons[x].gameObject.SetActive(true);
				// Only this choice carries amounts; ReactedToEvent treats a taken amount of 0 as
				// declining.
				eventButtons[x].GetComponent<EventButtonController>().SetupEventButton("Organise Feast", "Organise the feast!\nPay " + foodPhase5 + " Food", "for " + happinessPhase7 + "% Happiness", 1, foodPhase5, 7, happinessPhase7);
				if (CompareResource(1, foodPhase5)) eventButtons[x].interactable = true;
				else eventButtons[x].interactable = false;
				x++;

				eventButtons[x].gameObject.SetActive(true);
				eventButtons[x].GetComponent<EventButtonController>().SetupEventButton("Organise Feast", "Decide against it.");
				x++;
			break;

			case 8:
				int happinessPhase11 = UnityEngine.Random.Range(20, 35);
				UpdateEventLogs("Travelling circus held a performance recently.");
				eventContainerText.text = "Travelling circus has visited our settlement today." +
								"\nI saw them myself, my liege, and it was one hell of a performance!" +
								"\n\nThey even had a dancing bear, my lord, can you believe it?" +
								"\n+" + happinessPhase11 + "% Happiness";
				ChangeHappiness(happinessPhase11);

				eventButtons[x].gameObject.SetActive(true);
				eventButtons[x].GetComponent<EventButtonController>().SetupEventButton("Travelling Circus", "Accept.");
				x++;
			break;

			case 9:
				int goldMod3 = 150 + 150 * influenceFactor;
				UpdateEventLogs("A murderer has been caught recently.");
				eventContainerText.text = "Someone commited a murder couple days ago." +
								"\nGuards have captured that man today." +
								"\nHis victim was absolutely innocent, as far as we know it was a personal revenge." +
								"\nMurderer says he doesn't care for his own fate." +
								"\nWhat would you want us to do with him, my lord?";

				eventButtons[x].gameObject.SetActive(true);
				eventButtons[x].GetComponent<EventButtonController>().SetupEventButton("Caught Murderer", "Hang him.", "+30% Happiness");
				x++;

				eventButtons[x].gameObject.SetActive(true);
				eventButtons[x].GetComponent<EventButtonController>().SetupEventButton("Caught Murderer", "Close him.", "+20% Happiness");
				x++;

				eventButtons[x].gameObject.SetActive(true);
				eventButtons[x].GetComponent<EventButtonController>().SetupEventButton("Caught Murderer", "Fine him.", "+" + goldMod3 + " Gold", 0, 0, 5, goldMod3);
				x++;
			break;

			case 10:
				// The prize is 1000 plus 1000 per influenceFactor plus 15% of gold, so 4000 gold
				// at influenceFactor 0 costs 1600. The reward is 1–3% of current influence, so
				// 2000 influence at 2% gives 40.
				int takenGold5 = (int)(1000 + 1000 * influenceFactor + gold * 0.15f);
				int gainedInf5 = (int)(influence * UnityEngine.Random.Range(0.01f, 0.03f));

				eventContainerText.text = "My lord, it seems that organising a knights tournament is popular among other nobles this year." +
									"\nWe can afford to put a prize capable of luring the most famous knights of these lands." +
									"\nWith such a move, you could make a lot of powerful friends very quickly." +
									"\nWhat do you say, sire?";

				eventButtons[x].gameObject.SetActive(true);
				eventButtons[x].GetComponent<EventButtonController>().SetupEventButton("Knights Tournament", "Send out the messengers!\nPay " + takenGold5 + " Gold", "for " + gainedInf5 + " Influence", 5, takenGold5, 8, gainedInf5);
				if (CompareResource(5, takenGold5)) eventButtons[x].interactable = true;
				else eventButtons[x].interactable = false;
				x++;

				eventButtons[x].gameObject.SetActive(true);
				eventButtons[x].GetComponent<EventButtonController>().SetupEventButton("Knights Tournament", "It's not worth it.");
				x++;
			break;

			case 11:
				int happinessMod = UnityEngine.Random.Range(21, 29);
				UpdateEventLogs("A strange disease has harassed our people recently.");
				eventContainerText.text = "A new disease spreads very fast and is harming your people, sire." +
								"\nWe do not know how to prevent it." +
								"\nReportedly, it goes away after some time." +
								"\nNontheless, people are in a very bad mood right now." +
								"\n-" + happinessMod + "% Happiness";
				ChangeHappiness(-happinessMod);

				eventButtons[x].gameObject.SetActive(true);
				eventButtons[x].GetComponent<EventButtonController>().SetupEventButton("Disease", "Accept.");
				x++;
			break;

		}
		// Saves after the event's immediate effects have been applied.
		dataCtrl.Save();
	}

	/// <summary>
	/// Handles the player's answer to an event. It resumes play and restores the halt length first,
	/// then applies the choice by event and option name. Events not listed here, the ones offering
	/// only an acknowledgement, just resume the game.
	/// </summary>
	public virtual void ReactedToEvent(string @event, string name, int takenRes, int takenAmount, int givenRes, int givenAmount) {
		eventPanel.SetActive(false);
		gameRunning = true;
		haltTimer = 15.0f * dataCtrl.haltFactor;
		dataCtrl.PlayButtonSound();

		switch(@event) {
			case "Caught Thief":
				switch(name) {
					case "Hang him.":
						ChangeHappiness( 10);
						achievementsCtrl.criminalsKilled += 1;
					break;

					case "Fine him.":
						ChangeResource(takenRes, takenAmount * -1);
						ChangeResource(givenRes, givenAmount);
						Debug.Log("givenRes = " + givenRes + ", givenAmount = " + givenAmount);
					break;
				}
			break;

			case "Wandering Vendor":
			// A taken amount above 0 means an offer was accepted. ChangeResource ignores ids
			// outside 1–8, so the trade calls change nothing when a refusal carries id 0.
			if (takenAmount > 0) {
				achievementsCtrl.dealtWithVendor += 1;
				UpdateEventLogs("You've just traded " + takenAmount + " " + GetResourceString(takenRes) + " for " + givenAmount + " " + GetResourceString(givenRes) + ", sire!");
			}
			ChangeResource(takenRes, takenAmount * -1);
			ChangeResource(givenRes, givenAmount);
			break;

			case "Organise Feast":
				// Declining writes the filler line, which the next UpdateEventLogs call replaces
				// instead of pushing down.
				if (takenAmount > 0) {
					achievementsCtrl.feastOrganised += 1;
					UpdateEventLogs("We've organised a magnificent feast recently!");
					ChangeResource(takenRes, takenAmount * -1);
					ChangeResource(givenRes, givenAmount);
				} else UpdateEventLogs("Nothing interesting has happened recently.");
			break;

			case "Caught Murderer":
				switch(name) {
					case "Hang him.":
						ChangeHappiness(30);
						achievementsCtrl.criminalsKilled += 1;
					break;

					case "Close him.":
						ChangeHappiness(20);
					break;

					case "Fine him.":
						Debug.Log("givenRes = " + givenRes + ", givenAmount = " + givenAmount);
						ChangeResource(takenRes, takenAmount * -1);
						ChangeResource(givenRes, givenAmount);
						achievementsCtrl.murdererFined = true;
					break;
				}
			break;

			case "Knights Tournament":
				if (takenAmount > 0) {
					achievementsCtrl.organisedTournament = true;
					ChangeResource(takenRes, takenAmount * -1);
					ChangeResource(givenRes, givenAmount);
					UpdateEventLogs("Many famous knights participated in our tournament recently.");
				} else UpdateEventLogs("Nothing interesting has happened recently.");
			break;
		}
	}

	/// <summary>
	/// Colours the happiness readouts red for a loss and green otherwise, then clamps the result
	/// between 0 and 100 plus mindOverMatter.
	/// </summary>
	public virtual void ChangeHappiness(int value) {
		if (value < 0) {
			foreach (Text _t in HappinessText) _t.color = redColor;
		}
		else {
			foreach (Text _t in HappinessText) _t.color = greenColor;
		}

		// A sum strictly between 0 and the cap is kept; at or below 0 it becomes 0, and at or
		// above the cap it becomes the cap. With a cap of 100, 95 + 10 gives 100 and 5 - 7 gives
		// 0.
		happiness = happiness + value > 0 && happiness + value < 100 + dataCtrl.mindOverMatter ? happiness + value : (happiness + value < 100 + dataCtrl.mindOverMatter ? 0 : 100 + dataCtrl.mindOverMatter);

		// Sits after the clamp, so it catches landing on exactly 1 happiness.
		if (happiness == 1) achievementsCtrl.thatWasClose = true;
	}

	/// <summary>
	/// Clamps gold at 0.
	/// </summary>
	public virtual void ChangeGold(int value) {
		gold = (gold + value <= 0 ? 0 : gold + value);
		if (value < 0) {
			// Each deduction adds its requested amount to goldSpent, even when less gold was
			// there. A single deduction of 20000 or more sets brokenPiggyBank.
			achievementsCtrl.goldSpent -= value;
			if (value <= -20000) achievementsCtrl.brokenPiggyBank = true;
		}
	}

	/// <summary>
	/// Linear search comparing boxed values with object.Equals, so a boxed int matches an equal
	/// boxed int. Returns -1 when the value is absent.
	/// </summary>
	public virtual int IndexOf(object arg, UnityScript.Lang.Array array) {
		for(var i = 0; i < array.length; i++) {
			if (object.Equals(arg, array[i])) {
				return i;
			}
		}
		return -1;
	}

	/// <summary>
	/// Returns the largest value in the array, not its position, starting from 0, so an array of
	/// only non-positive values gives 0. SetupEvent pairs it with IndexOf to get the position.
	/// </summary>
	public virtual int MaxPos(UnityScript.Lang.Array intArray) {
		int _max = 0;
		foreach (int i in intArray) {
			if (i > _max)  {
				_max = i;
			}
		}
		return _max;
	}

	/// <summary>
	/// Paints every stat display with the current season's colour. An unrecognised season leaves
	/// new Color(), with all channels at 0.
	/// </summary>
	public virtual void getSeasonColor() {
		Color seasonColor = new Color();
		switch(season) {
			case "Spring":
				seasonColor = springColor;
			break;

			case "Summer":
				seasonColor = summerColor;
			break;

			case "Autumn":
				seasonColor = autumnColor;
			break;

			case "Winter":
				seasonColor = winterColor;
			break;
		}
		foreach(GameObject _t in StatDisplays) {
			_t.GetComponent<Image>().color = seasonColor;
		}
	}

	/// <summary>
	/// Maps resource ids 1–8 to display names, the same numbering ChangeResource and
	/// CompareResource use. Other ids give null.
	/// </summary>
	public virtual object GetResourceString(int id) {
		object res = null;
		switch(id) {
			case 1:
			res = "Food";
			break;

			case 2:
			res = "Wood";
			break;

			case 3:
			res = "Stone";
			break;

			case 4:
			res = "Ale";
			break;

			case 5:
			res = "Gold";
			break;

			case 6:
			res = "Metal";
			break;

			case 7:
			res = "Happiness";
			break;

			case 8:
			res = "Influence";
			break;
		}
		return res;
	}

	/// <summary>
	/// Applies a signed change to the resource with the given id, clamping stocks at 0. Gold and
	/// happiness go through ChangeGold and ChangeHappiness for their extra rules, and unknown ids,
	/// including 0, change nothing.
	/// </summary>
	public virtual void ChangeResource(int id, int value) {
		switch(id) {
			case 1:
			food = (food + value <= 0 ? 0 : food + value);
			break;

			case 2:
			wood = (wood + value <= 0 ? 0 : wood + value);
			break;

			case 3:
			stone = (stone + value <= 0 ? 0 : stone + value);
			break;

			case 4:
			ale = (ale + value <= 0 ? 0 : ale + value);
			break;

			case 5:
			ChangeGold(value);
			break;

			case 6:
			metal = (metal + value <= 0 ? 0 : metal + value);
			break;

			case 7:
			ChangeHappiness(value);
			break;

			case 8:
			influence = (influence + value <= 0 ? 0 : influence + value);
			break;
		}
	}

	/// <summary>
	/// Checks that a stock covers an amount. Happiness, influence and unknown ids always return
	/// false, so an offer priced in them would stay disabled.
	/// </summary>
	public virtual bool CompareResource(int id, int compareTo) {
		bool res = false;
		switch(id) {
			case 1:
			res = food >= compareTo;
			break;

			case 2:
			res = wood >= compareTo;
			break;

			case 3:
			res = stone >= compareTo;
			break;

			case 4:
			res = ale >= compareTo;
			break;

			case 5:
			res = gold >= compareTo;
			break;

			case 6:
			res = metal >= compareTo;
			break;
		}
		return res;
	}

	/// <summary>
	/// Pushes a new line onto the four-line log. Each older line moves down one place only if its
	/// source is non-empty and the current newest line is not the filler message. When the newest
	/// line is the filler, nothing shifts and the new text replaces it, so filler lines never enter
	/// the history.
	/// </summary>
	public virtual void UpdateEventLogs(string text) {
		eventLog4Text.text = eventLog3Text.text != string.Empty && eventLogText.text != "Nothing interesting has happened recently." ? eventLog3Text.text : eventLog4Text.text;
		eventLog3Text.text = eventLog2Text.text != string.Empty && eventLogText.text != "Nothing interesting has happened recently." ? eventLog2Text.text : eventLog3Text.text;
		eventLog2Text.text = eventLogText.text != string.Empty && eventLogText.text != "Nothing interesting has happened recently." ? eventLogText.text : eventLog2Text.text;
		eventLogText.text = text;
	}

	/// <summary>
	/// haltGame(false) stops play with halt set, so Update's pause countdown does not run;
	/// haltGame(true) resumes.
	/// </summary>
	public virtual void haltGame(bool running) {
		halt = !running;
		gameRunning = running;
	}

	/// <summary>
	/// Level 0 gives 1000 and each level multiplies by ten; level 4 and above give 10,000,000.
	/// </summary>
	public virtual int GetOverchargeLimit(int overchargeLevel) {
		return (int)(overchargeLevel >= 5 ? Mathf.Pow(10,7) : Mathf.Pow(10,3 + overchargeLevel));
	}

	/// <summary>
	/// Highlights a stat display in goldColor once its stock reaches the limit for its overcharge
	/// level. It never resets the colour; getSeasonColor does that on the next season change.
	/// </summary>
	public virtual void CheckOvercharge() {
		if (food >= GetOverchargeLimit(dataCtrl.foodOvercharge))
			StatDisplays[3].GetComponent<Image>().color = goldColor;
		if (wood >= GetOverchargeLimit(dataCtrl.woodOvercharge))
			StatDisplays[4].GetComponent<Image>().color = goldColor;
		if (stone >= GetOverchargeLimit(dataCtrl.stoneOvercharge))
			StatDisplays[5].GetComponent<Image>().color = goldColor;
		if (ale >= GetOverchargeLimit(dataCtrl.aleOvercharge))
			StatDisplays[6].GetComponent<Image>().color = goldColor;
		if (gold >= GetOverchargeLimit(dataCtrl.goldOvercharge))
			StatDisplays[2].GetComponent<Image>().color = goldColor;
		if (metal >= GetOverchargeLimit(dataCtrl.metalOvercharge))
			StatDisplays[7].GetComponent<Image>().color = goldColor;
	}
}
