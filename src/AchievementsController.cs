/*
 * Tracks achievement progress and once a second, while the "game_mode" scene is active, checks 25
 * unlock conditions against its own counters and flags and against values read from
 * GameController. Unlocked achievements are marked by index in a 25-slot array, and a popup with
 * the achievement name is shown on three panels for 3.5 seconds. The array and the integer
 * counters are saved to "achievementsInfo.dat" under persistentDataPath with BinaryFormatter after
 * every check, and reloaded in Awake through a binder that accepts only a fixed set of types.
 * SetGameControllerReference must be called before the first check, because CheckAchievements
 * reads gameController fields directly.
 */
using System.Runtime.Serialization.Formatters.Binary;
using System.Runtime.Serialization;
using System.IO;
using System.Collections;
using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityScript.Lang;
[System.Serializable]
public class AchievementsController : MonoBehaviour {
    public DataController dataCtrl;
    public GameController gameController;
    public GameObject achievementPanel;
    public GameObject achievementPanel2;
    public GameObject achievementPanel3;
    public Text achievementText;
    public Text achievementText2;
    public Text achievementText3;
    /// <summary>
    /// When set to true, the next check wipes all progress and saves the empty state, then clears
    /// this flag again.
    /// </summary>
    public bool clearArray;
    /// <summary>
    /// Seconds left until the next CheckAchievements call; Update counts it down and resets it to
    /// 1.
    /// </summary>
    public float timer;
    /// <summary>
    /// Seconds left before the current popup is hidden; it only counts down while showAchievement
    /// is true.
    /// </summary>
    public float showTimer;
    public bool showAchievement;
    /// <summary>
    /// One slot per achievement id from 0 to 24: null means locked, and the string "unlocked" means
    /// already earned.
    /// </summary>
    public UnityScript.Lang.Array achievementsArray;
    /// <summary>
    /// Boolean flags like this one are not written by SaveAchievements, so they start false in
    /// every session; only the integer counters carry over.
    /// </summary>
    public bool firstBuilding;
    public int well;
    public bool organisedTournament;
    public int criminalsKilled;
    public bool murdererFined;
    public bool thatWasClose;
    public bool winterPassed;
    public bool noWheat;
    public bool statueAdmired;
    public int taxpayersOppressed;
    public int goldSpent;
    public int dealtWithVendor;
    public int tilesDemolished;
    public bool generatedFood150;
    public int feastOrganised;
    public bool demolishedTemple;
    public bool lostGame;
    public bool brokenPiggyBank;
    public bool threatenOwnSettlement;
    /// <summary>
    /// Must run before the first CheckAchievements call, which comes about one second after
    /// entering "game_mode"; otherwise the gameController reads there fail.
    /// </summary>
    public virtual void SetGameControllerReference(GameController controller) {
        gameController = controller;
    }
    /// <summary>
    /// Finds the DataController by its "Data Controller" tag and only logs a message when it cannot
    /// be found.
    /// </summary>
    public virtual void findDataController() {
        GameObject controller = GameObject.FindWithTag("Data Controller");
        if (controller != null) {
            dataCtrl = ((DataController)(controller.GetComponent(typeof(DataController))));
        }
        if (dataCtrl == null) {
            Debug.Log("Cannot find \'DataController\' script");
        }
    }
    /// <summary>
    /// Sets every counter to its default first, so that LoadAchievements can then overwrite the
    /// saved counters while the flags stay false.
    /// </summary>
    public virtual void Awake() {
        timer = 1f;
        firstBuilding = false;
        well = 0;
        organisedTournament = false;
        criminalsKilled = 0;
        murdererFined = false;
        thatWasClose = false;
        winterPassed = false;
        noWheat = false;
        statueAdmired = false;
        taxpayersOppressed = 0;
        goldSpent = 0;
        dealtWithVendor = 0;
        tilesDemolished = 0;
        generatedFood150 = false;
        feastOrganised = 0;
        demolishedTemple = false;
        lostGame = false;
        threatenOwnSettlement = false;
        findDataController();
        showAchievement = false;
        showTimer = 3.5f;
        // Giving the array 25 null slots before loading covers the case where no save file exists.
        achievementsArray = new UnityScript.Lang.Array();
        achievementsArray.length = 25;
        LoadAchievements();
        // Load replaces the array with the deserialized one, so the length is set again to make
        // sure indices 0 to 24, which CheckAchievements reads, exist.
        achievementsArray.length = 25;
    }
    public virtual void Start() {
    }
    /// <summary>
    /// The check timer runs in every scene, but checks and popup countdowns happen only in
    /// "game_mode"; at 60 frames per second, a check runs about once every 60 frames.
    /// </summary>
    public virtual void Update() {
        timer -= Time.deltaTime;
        if (SceneManager.GetActiveScene().name == "game_mode") {
            if (timer <= 0) {
                timer = 1f;
                CheckAchievements();
            }
            if (showAchievement) {
                showTimer -= Time.deltaTime;
                if (showTimer <= 0) {
                    showTimer = 3.5f;
                    showAchievement = false;
                    HideAchievement();
                }
            }
        }
    }
    /// <summary>
    /// Clear followed by setting length to 25 leaves 25 null slots, so every achievement counts as
    /// locked again. The state is saved at once so the file matches the reset.
    /// </summary>
    public virtual void ClearAchievements() {
        achievementsArray.Clear();
        achievementsArray.length = 25;
        firstBuilding = false;
        well = 0;
        organisedTournament = false;
        criminalsKilled = 0;
        murdererFined = false;
        thatWasClose = false;
        winterPassed = false;
        noWheat = false;
        statueAdmired = false;
        taxpayersOppressed = 0;
        goldSpent = 0;
        dealtWithVendor = 0;
        tilesDemolished = 0;
        generatedFood150 = false;
        feastOrganised = 0;
        demolishedTemple = false;
        lostGame = false;
        brokenPiggyBank = false;
        threatenOwnSettlement = false;
        SaveAchievements();
    }
    /// <summary>
    /// Overwrites the file on each call with the array and the seven integer counters; the boolean
    /// flags are not part of AchievementsData.
    /// </summary>
    public virtual void SaveAchievements() {
        BinaryFormatter formatter = new BinaryFormatter();
        FileStream file = File.Create(Application.persistentDataPath + "/achievementsInfo.dat");
        AchievementsData data = new AchievementsData();
        data.achievementsArray = achievementsArray;
        data.well = well;
        data.criminalsKilled = criminalsKilled;
        data.taxpayersOppressed = taxpayersOppressed;
        data.goldSpent = goldSpent;
        data.dealtWithVendor = dealtWithVendor;
        data.tilesDemolished = tilesDemolished;
        data.feastOrganised = feastOrganised;
        try {
            formatter.Serialize(file, data);
        } finally {
            // The finally block closes the stream even when Serialize throws, so the file handle
            // is released either way.
            file.Close();
        }
        Debug.Log("Succesfully saved the achievements.");
    }
    /// <summary>
    /// Without a save file, nothing changes and the defaults set in Awake remain.
    /// </summary>
    public virtual void LoadAchievements() {
        if (File.Exists(Application.persistentDataPath + "/achievementsInfo.dat")) {
            BinaryFormatter formatter = new BinaryFormatter();
            // The binder makes Deserialize throw a SerializationException for any type outside its
            // list. The finally block still closes the file, and the exception leaves this method
            // before any field is assigned.
            formatter.Binder = new AchievementsBinder();
            FileStream file = File.Open(Application.persistentDataPath + "/achievementsInfo.dat", FileMode.Open);
            AchievementsData data;
            try {
                data = (AchievementsData)(formatter.Deserialize(file));
            } finally {
                file.Close();
            }
            // AchievementsData stores the array as object, so it is cast back here.
            achievementsArray = ((UnityScript.Lang.Array)(data.achievementsArray));
            well = data.well;
            criminalsKilled = data.criminalsKilled;
            taxpayersOppressed = data.taxpayersOppressed;
            goldSpent = data.goldSpent;
            dealtWithVendor = data.dealtWithVendor;
            tilesDemolished = data.tilesDemolished;
            feastOrganised = data.feastOrganised;
        }
    }
    /// <summary>
    /// Each condition also requires its slot to be null, so an achievement unlocks only once. If
    /// several unlock in the same pass, each ShowAchievement call overwrites the label, and only
    /// the last one stays visible.
    /// </summary>
    public virtual void CheckAchievements() {
        if (firstBuilding && achievementsArray[0] == null) {
            ParseAchievement(0, "A FRESH START");
        }
        if (well >= 7 && achievementsArray[1] == null) {
            ParseAchievement(1, "DROWNER WANNABE");
        }
        if (organisedTournament && achievementsArray[2] == null) {
            ParseAchievement(2, "THERE CAN ONLY BE ONE WINNER");
        }
        if (criminalsKilled >= 3 && achievementsArray[3] == null) {
            ParseAchievement(3, "PUBLIC EXECUTIONER");
        }
        if (murdererFined && achievementsArray[4] == null) {
            ParseAchievement(4, "FULL OF COMPASSION");
        }
        // Conditions such as this one read live GameController values instead of counters kept
        // here.
        if (gameController.occupiedTiles >= 25 && achievementsArray[5] == null) {
            ParseAchievement(5, "MEDIEVAL ENTREPRENEUR");
        }
        if (gameController.ale >= 10000 && achievementsArray[6] == null) {
            ParseAchievement(6, "PARTY LIKE DIONYSUS");
        }
        if (thatWasClose && achievementsArray[7] == null) {
            ParseAchievement(7, "THAT WAS CLOSE!");
        }
        if (gameController.influence >= 50000 && achievementsArray[8] == null) {
            ParseAchievement(8, "SHOULD I CALL EMERGENCY?");
        }
        if (winterPassed && achievementsArray[9] == null) {
            ParseAchievement(9, "CHEERS, REDDIT!");
        }
        if (gameController.brothel >= 2 && achievementsArray[10] == null) {
            ParseAchievement(10, "YOU\'RE NAUGHTY!... I LIKE YOU.");
        }
        if (noWheat && achievementsArray[11] == null) {
            ParseAchievement(11, "THIS WILL NEVER WORK!");
        }
        if (statueAdmired && achievementsArray[12] == null) {
            ParseAchievement(12, "NARCISSUS");
        }
        if (taxpayersOppressed >= 25 && achievementsArray[13] == null) {
            ParseAchievement(13, "GREEDY BASTARD!");
        }
        // Both thresholds must hold at the same time: influence of at least 10000 and at least
        // 1000000 gold spent in total.
        if ((gameController.influence >= 10000 && goldSpent >= 1000000) && achievementsArray[14] == null) {
            ParseAchievement(14, "TOWNSMAKER");
        }
        if (dealtWithVendor >= 5 && achievementsArray[15] == null) {
            ParseAchievement(15, "OPPORTUNIST");
        }
        if (tilesDemolished >= 100 && achievementsArray[16] == null) {
            ParseAchievement(16, "WRECKING BALL");
        }
        if (generatedFood150 && achievementsArray[17] == null) {
            ParseAchievement(17, "HORN OF PLENTY");
        }
        if (feastOrganised >= 2 && achievementsArray[18] == null) {
            ParseAchievement(18, "SECOND HELPING");
        }
        if (demolishedTemple && achievementsArray[19] == null) {
            ParseAchievement(19, "ATHEIST");
        }
        if (lostGame && achievementsArray[20] == null) {
            ParseAchievement(20, "TILL DEATH DO US APART");
        }
        if (brokenPiggyBank && achievementsArray[21] == null) {
            ParseAchievement(21, "BROKEN PIGGY BANK");
        }
        if (gameController.gold >= 100000 && achievementsArray[22] == null) {
            ParseAchievement(22, "HOARDER");
        }
        if (gameController.swordsmensBarracks >= 3 && achievementsArray[23] == null) {
            ParseAchievement(23, "THOUSAND CUTS");
        }
        if (threatenOwnSettlement && achievementsArray[24] == null) {
            ParseAchievement(24, "NERON");
        }
        // This runs after the unlocks of this pass, so a requested clear also wipes anything
        // unlocked just above.
        if (clearArray) {
            ClearAchievements();
            clearArray = false;
        }
        // Saves on every pass, even when nothing changed.
        SaveAchievements();
    }
    /// <summary>
    /// The id must be between 0 and 24. Writing "unlocked" into the slot makes later checks skip
    /// this achievement.
    /// </summary>
    public virtual void ParseAchievement(int id, string name) {
        achievementsArray[id] = "unlocked";
        ShowAchievement("Achievement unlocked:\n" + name);
    }
    /// <summary>
    /// Shows the same label on all three panels. Setting showAchievement lets Update start counting
    /// showTimer down; showTimer is not reset here, so a popup shown while another is still visible
    /// goes away when the earlier countdown ends.
    /// </summary>
    public virtual void ShowAchievement(string label) {
        achievementPanel.SetActive(true);
        achievementPanel2.SetActive(true);
        achievementPanel3.SetActive(true);
        achievementText.text = label;
        achievementText2.text = label;
        achievementText3.text = label;
        showAchievement = true;
    }
    /// <summary>
    /// Update resets showTimer to 3.5 and clears showAchievement before calling this.
    /// </summary>
    public virtual void HideAchievement() {
        achievementPanel.SetActive(false);
        achievementPanel2.SetActive(false);
        achievementPanel3.SetActive(false);
    }
    /// <summary>
    /// Maps only five type names to types and ignores the assembly name. These are the data class,
    /// the UnityScript array, ArrayList, object[] and string, the last being used for the slot
    /// markers. Any other name throws, so the formatter builds no other types from the file.
    /// </summary>
    private sealed class AchievementsBinder : SerializationBinder {
        public override Type BindToType(string assemblyName, string typeName) {
            if (typeName == typeof(AchievementsData).FullName) {
                return typeof(AchievementsData);
            }
            if (typeName == typeof(UnityScript.Lang.Array).FullName) {
                return typeof(UnityScript.Lang.Array);
            }
            if (typeName == typeof(ArrayList).FullName) {
                return typeof(ArrayList);
            }
            if (typeName == typeof(object[]).FullName) {
                return typeof(object[]);
            }
            if (typeName == typeof(string).FullName) {
                return typeof(string);
            }
            throw new SerializationException("Unexpected type in achievements file: " + typeName);
        }
    }
}
