/*
 * Holds the game state that survives scene loads: settings, resources, timers, tile labels and
 * upgrade counters, plus sound effect and music playback. Awake sets defaults, then
 * checkDataController either removes this copy or makes it persistent and calls Load to overwrite
 * the defaults from a binary save file; FixLoad then merges the upgrade counters and influence
 * with PlayerPrefs. Save writes most fields back to the file and writes the upgrade counters and
 * influence to PlayerPrefs as well, so those values live in two stores. Update counts down
 * musicTimer and calls PlayMusic for a new random track once the current one has run out.
 */
using System;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using UnityEngine;
 
 
    [global::System.Serializable]
public class DataController : MonoBehaviour
{
    /// <summary>
    /// Set to this instance by checkDataController when this copy is the one kept.
    /// </summary>
    public DataController control;
    /// <summary>
    /// False after every reset; the difficulty buttons set it true when a run starts.
    /// </summary>
    public bool gameInProgress;
    /// <summary>
    /// Awake divides the starting timers by this value; it is reset to 1 in Awake, Initialize and
    /// Clear, and set to the chosen level by DifficultyButtonController.
    /// </summary>
    public int difficulty;
    /// <summary>
    /// Enables difficulty buttons above level 1; comes from the save file, from the PlayerPrefs key
    /// Items_All, or from Got_Items.
    /// </summary>
    public bool premium;
    public bool tripleInfluence;
    /// <summary>
    /// notMuted gates the short effects and musicNotMuted gates the music; PlayerPrefs keys of the
    /// same names override the save file in FixLoad.
    /// </summary>
    public bool notMuted;
    public bool musicNotMuted;
    public bool randomEvents;
    /// <summary>
    /// Starts at 1 in Awake and is only stored and restored by this class.
    /// </summary>
    public int haltFactor;
    /// <summary>
    /// Label text of each of the 25 board tiles, indexed 0 to 24; SaveTile, CycleThroughTiles and
    /// Load all rely on exactly 25 slots.
    /// </summary>
    public string[] savedTiles;
    public int seasonsPassed;
    /// <summary>
    /// The counters from here through mindOverMatter are written both to the save file and to
    /// PlayerPrefs; FixLoad and Save keep the two stores in step.
    /// </summary>
    public int adjacentForests;
    public int nearbyMountains;
    public int deepTunnels;
    public int royalAccountants;
    public int brewingExperts;
    public int fertileGrounds;
    public int foodOvercharge;
    public int woodOvercharge;
    public int stoneOvercharge;
    public int aleOvercharge;
    public int goldOvercharge;
    public int metalOvercharge;
    public int influenceGainFactor;
    public int masterOfCircumstances;
    public int mindOverMatter;
    /// <summary>
    /// Save writes this only to PlayerPrefs, not into the PlayerData on disk; Load prefers the
    /// PlayerPrefs value whenever that key exists.
    /// </summary>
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
    /// Countdowns in seconds, saved and restored unchanged; Awake starts them at 45 and 30 divided
    /// by difficulty.
    /// </summary>
    public float eventTimer;
    public float seasonTimer;
    /// <summary>
    /// One source shared by every effect; each Play method swaps in its own clip, so a new effect
    /// cuts off one that is still playing.
    /// </summary>
    public AudioSource SoundManager;
    public AudioClip rattle1Sound;
    public AudioClip rattle2Sound;
    public AudioClip coinsSound;
    public AudioClip dramaticSound;
    public AudioClip buttonSound;
    public AudioClip bgMusic1;
    public AudioClip bgMusic2;
    public AudioClip bgMusic3;
    public AudioClip bgMusic4;
    public AudioClip bgMusic5;
    public AudioClip bgMusic6;
    /// <summary>
    /// Track numbers 1 to 6 of the last two songs; 0 before any song has played, a value PlayMusic
    /// never picks, so the first pick is unrestricted.
    /// </summary>
    public int previousMusic;
    public int currentMusic;
    public AudioSource MusicManager;
    /// <summary>
    /// Seconds left in the current track; a negative value means a new track is due, and Update
    /// holds it at -1 while music is muted.
    /// </summary>
    public float musicTimer;
    
    /// <summary>
    /// Limits BinaryFormatter deserialisation of the save file to PlayerData and string arrays,
    /// matching on the full type name alone and ignoring the assembly name; any other type throws
    /// SerializationException, which propagates out of Load.
    /// </summary>
    private sealed class PlayerDataBinder : SerializationBinder
    {
        public override Type BindToType(string assemblyName, string typeName)
        {
            if (typeName == typeof(PlayerData).FullName)
                return typeof(PlayerData);
            if (typeName == typeof(string[]).FullName)
                return typeof(string[]);
            throw new SerializationException("Unexpected type in save file: " + typeName);
        }
    }
    
    /// <summary>
    /// Sets defaults for a new session, then runs checkDataController, which may load the save file
    /// over them, and then FixLoad, which merges in PlayerPrefs.
    /// </summary>
    public virtual void  Awake()
    {
        // -1 is Unity's SleepTimeout.NeverSleep, so the screen stays on.
        Screen.sleepTimeout = -1;
        randomEvents = true;
        premium = false;
        tripleInfluence = false;
        notMuted = true;
        musicNotMuted = true;
        haltFactor = 1;
        gameInProgress = false;
        difficulty = 1;
        seasonsPassed = 0;
        influence = 0;
        
        // Allocated before checkDataController runs, because Load copies tile text into this array
        // element by element instead of replacing it.
        savedTiles = new string[25];
        
        season = "Spring";
        happiness = 100;
        food = 30;
        
        // Difficulty is always 1 at this point, so these come out to 30 and 45 seconds until Load
        // replaces them.
        seasonTimer = 30.0f / difficulty;
        eventTimer = 45.0f / difficulty;
        
        checkDataController();
        FixLoad();
    }
    
    /// <summary>
    /// For each upgrade counter and for influence, a stored 0 (which GetInt also returns for a
    /// missing key) is first replaced by the current field, and a field below 1 then takes the
    /// stored value. Example: field 0 and stored 3 gives a field of 3; field 2 and stored 0 writes
    /// 2 to PlayerPrefs and keeps 2; field 2 and stored 5 keeps 2 and leaves PlayerPrefs at 5.
    /// </summary>
    public virtual void  FixLoad()
    {
        if (PlayerPrefs.GetInt("Influence") == 0)
            PlayerPrefs.SetInt("Influence", influence);
 
        if (influence < 1)
        {
            Debug.Log("loading influence from playerprefs");
            influence = PlayerPrefs.GetInt("Influence");
        }

        if (PlayerPrefs.GetInt("adjacentForests") == 0)
            PlayerPrefs.SetInt("adjacentForests", adjacentForests);
 
        if (adjacentForests < 1)
            adjacentForests = PlayerPrefs.GetInt("adjacentForests");

        if (PlayerPrefs.GetInt("nearbyMountains") == 0)
            PlayerPrefs.SetInt("nearbyMountains", nearbyMountains);
 
        if (nearbyMountains < 1)
            nearbyMountains = PlayerPrefs.GetInt("nearbyMountains");

        if (PlayerPrefs.GetInt("deepTunnels") == 0)
            PlayerPrefs.SetInt("deepTunnels", deepTunnels);
 
        if (deepTunnels < 1)
            deepTunnels = PlayerPrefs.GetInt("deepTunnels");

        if (PlayerPrefs.GetInt("royalAccountants") == 0)
            PlayerPrefs.SetInt("royalAccountants", royalAccountants);
 
        if (royalAccountants < 1)
            royalAccountants = PlayerPrefs.GetInt("royalAccountants");

        if (PlayerPrefs.GetInt("brewingExperts") == 0)
            PlayerPrefs.SetInt("brewingExperts", brewingExperts);
 
        if (brewingExperts < 1)
            brewingExperts = PlayerPrefs.GetInt("brewingExperts");

        if (PlayerPrefs.GetInt("fertileGrounds") == 0)
            PlayerPrefs.SetInt("fertileGrounds", fertileGrounds);
 
        if (fertileGrounds < 1)
            fertileGrounds = PlayerPrefs.GetInt("fertileGrounds");

        if (PlayerPrefs.GetInt("foodOvercharge") == 0)
            PlayerPrefs.SetInt("foodOvercharge", foodOvercharge);
 
        if (foodOvercharge < 1)
            foodOvercharge = PlayerPrefs.GetInt("foodOvercharge");

        if (PlayerPrefs.GetInt("woodOvercharge") == 0)
            PlayerPrefs.SetInt("woodOvercharge", woodOvercharge);
 
        if (woodOvercharge < 1)
            woodOvercharge = PlayerPrefs.GetInt("woodOvercharge");

        if (PlayerPrefs.GetInt("stoneOvercharge") == 0)
            PlayerPrefs.SetInt("stoneOvercharge", stoneOvercharge);
 
        if (stoneOvercharge < 1)
            stoneOvercharge = PlayerPrefs.GetInt("stoneOvercharge");

        if (PlayerPrefs.GetInt("aleOvercharge") == 0)
            PlayerPrefs.SetInt("aleOvercharge", aleOvercharge);
 
        if (aleOvercharge < 1)
            aleOvercharge = PlayerPrefs.GetInt("aleOvercharge");

        if (PlayerPrefs.GetInt("goldOvercharge") == 0)
            PlayerPrefs.SetInt("goldOvercharge", goldOvercharge);
 
        if (goldOvercharge < 1)
            goldOvercharge = PlayerPrefs.GetInt("goldOvercharge");

        if (PlayerPrefs.GetInt("metalOvercharge") == 0)
            PlayerPrefs.SetInt("metalOvercharge", metalOvercharge);
 
        if (metalOvercharge < 1)
            metalOvercharge = PlayerPrefs.GetInt("metalOvercharge");

        if (PlayerPrefs.GetInt("influenceGainFactor") == 0)
            PlayerPrefs.SetInt("influenceGainFactor", influenceGainFactor);
 
        if (influenceGainFactor < 1)
            influenceGainFactor = PlayerPrefs.GetInt("influenceGainFactor");

        if (PlayerPrefs.GetInt("masterOfCircumstances") == 0)
            PlayerPrefs.SetInt("masterOfCircumstances", masterOfCircumstances);
 
        if (masterOfCircumstances < 1)
            masterOfCircumstances = PlayerPrefs.GetInt("masterOfCircumstances");

        if (PlayerPrefs.GetInt("mindOverMatter") == 0)
            PlayerPrefs.SetInt("mindOverMatter", mindOverMatter);
 
        if (mindOverMatter < 1)
            mindOverMatter = PlayerPrefs.GetInt("mindOverMatter");


        
        // Purchase flags can only be switched on here: a stored 1 under an Items key enables the
        // flag, and any other value leaves the current flag as it is.
        if (!premium)
        {
            if (PlayerPrefs.GetInt("Items_All") == 1)
                premium = true;
        }

        if (!tripleInfluence)
        {
            if (PlayerPrefs.GetInt("Items_TripleInfluence") == 1)
                tripleInfluence = true;
        }

        // The mute keys override what Load read only when they exist; the else pairs with the
        // inner if, so a present key holding anything but 1 mutes.
        if (PlayerPrefs.HasKey("notMuted"))
            if (PlayerPrefs.GetInt("notMuted") == 1)
                notMuted = true;
            else
                notMuted = false;
            
        if (PlayerPrefs.HasKey("musicNotMuted"))
            if (PlayerPrefs.GetInt("musicNotMuted") == 1)
                musicNotMuted = true;
            else
                musicNotMuted = false;

    }
 
    
    /// <summary>
    /// Resets the current run to starting values, with the timers fixed at 45 and 30 seconds
    /// whatever the difficulty, and writes the result to disk. Upgrade counters, influence,
    /// purchase flags and mute settings are not reset and are saved as they are.
    /// </summary>
    public virtual void  Initialize()
    {
        savedTiles = new string[25];
        randomEvents = true;
        gameInProgress = false;
        difficulty = 1;
        seasonsPassed = 0;
        season = "Spring";
        happiness = 100;
        gold = 0;
        food = 30;
        ale = 0;
        stone = 0;
        wood = 0;
        metal = 0;
        
        eventTimer = 45.0f;
        seasonTimer = 30.0f;
        
        Save();
    }
    
    /// <summary>
    /// Runs after Awake has loaded the settings, so a muted music setting keeps this first track
    /// from starting.
    /// </summary>
    public virtual void  Start()
    {
        PlayMusic();
    }
    
    /// <summary>
    /// The flag is only set in memory and reaches disk on the next Save.
    /// </summary>
    public virtual void  Got_Items()
    {
        premium = true;
    }
 
    public virtual void  Got_TripleInfluence()
    {
        tripleInfluence = true;
    }
 
    public virtual void  Update()
    {
        if (musicNotMuted)
        {
            // The timer is only decreased while it is non-negative, so the frame in which it drops
            // below zero also starts the next track.
            if (musicTimer >= 0)
            {
                musicTimer -= Time.deltaTime;
            }
            
            if (musicTimer < 0)
            {
                PlayMusic();
            }
        }
        else
        {
            // Stopping on every muted frame keeps the music silent, and -1 makes the first unmuted
            // frame start a new track at once.
            MusicManager.Stop();
            musicTimer = -1;
        }
    }
    
    /// <summary>
    /// A negative id skips the tile write but still saves the whole state; an id above 24 throws
    /// IndexOutOfRangeException on the 25-slot array.
    /// </summary>
    public virtual void  SaveTile(int id, string name)
    {
        if (id > -1)
        {
            savedTiles[id] = name;
        }
        
        Save();
    }
    
    /// <summary>
    /// Copies the labels of the first 25 tiles into savedTiles without saving them; the array
    /// passed in needs at least 25 elements, each carrying a TileController.
    /// </summary>
    public virtual void  CycleThroughTiles(GameObject[] tiles)
    {
        for (int i = 0; i <= 24; i++)
        {
            savedTiles[i] = tiles[i].GetComponent<TileController>().buttonText.text;
        }
    }
    
    /// <summary>
    /// When more than one object carries the tag, this copy destroys its own GameObject, so the
    /// instance that already survived a scene load keeps its state; otherwise this copy becomes
    /// persistent and loads the save file. Destroy takes effect at the end of the frame, so the
    /// rest of Awake, FixLoad included, still runs on a copy being removed.
    /// </summary>
    public virtual void  checkDataController()
    {
        GameObject[] data = GameObject.FindGameObjectsWithTag("Data Controller");
        
        if (data.Length > 1)
            Destroy(gameObject);
        else
        {
            DontDestroyOnLoad(gameObject);
            control = this;
            Load();
        }
    }
    
    /// <summary>
    /// Removes only the file; fields in memory and PlayerPrefs values stay as they are, and the
    /// next Save creates the file again.
    /// </summary>
    public virtual void  Delete()
    {
       System.IO.File.Delete(Application.persistentDataPath + "/playerInfo.dat");
    }
    
    /// <summary>
    /// After the file is deleted, rerunning Awake restores the defaults and Load finds nothing to
    /// read, but FixLoad still pulls influence and any upgrade counter below 1 back from
    /// PlayerPrefs.
    /// </summary>
    public virtual void  HardReset()
    {
        Debug.Log("Hard reset called!");
        System.IO.File.Delete(Application.persistentDataPath + "/playerInfo.dat");
        Awake();
    }
    
    /// <summary>
    /// Builds a fresh PlayerData from the fields and replaces the save file with it.
    /// PlayerData.influence is never set here, which is why Load reads influence from PlayerPrefs
    /// when the key exists.
    /// </summary>
    public virtual void  Save()
    {
        BinaryFormatter bf = new BinaryFormatter();
        // File.Create replaces any existing file before anything is written to it.
        System.IO.FileStream file = System.IO.File.Create(Application.persistentDataPath + "/playerInfo.dat");
        
        PlayerData data = new PlayerData();
        data.gameInProgress = gameInProgress;
        data.difficulty = difficulty;
        data.premium = premium;
        data.tripleInfluence = tripleInfluence;
        data.notMuted = notMuted;
        data.musicNotMuted = musicNotMuted;
        data.haltFactor = haltFactor;
        
        data.randomEvents = randomEvents;
        data.savedTiles = savedTiles;
        data.seasonsPassed = seasonsPassed;
        
        PlayerPrefs.SetInt("Influence", influence);
        PlayerPrefs.SetInt("adjacentForests", adjacentForests);
        PlayerPrefs.SetInt("nearbyMountains", nearbyMountains);
        PlayerPrefs.SetInt("deepTunnels", deepTunnels);
        PlayerPrefs.SetInt("royalAccountants", royalAccountants);
        PlayerPrefs.SetInt("brewingExperts", brewingExperts);
        PlayerPrefs.SetInt("fertileGrounds", fertileGrounds);
        PlayerPrefs.SetInt("foodOvercharge", foodOvercharge);
        PlayerPrefs.SetInt("woodOvercharge", woodOvercharge);
        PlayerPrefs.SetInt("stoneOvercharge", stoneOvercharge);
        PlayerPrefs.SetInt("aleOvercharge", aleOvercharge);
        PlayerPrefs.SetInt("goldOvercharge", goldOvercharge);
        PlayerPrefs.SetInt("metalOvercharge", metalOvercharge);
        PlayerPrefs.SetInt("influenceGainFactor", influenceGainFactor);
        PlayerPrefs.SetInt("masterOfCircumstances", masterOfCircumstances);
        PlayerPrefs.SetInt("mindOverMatter", mindOverMatter);
        
        data.season = season;
        data.happiness = happiness;
        data.gold = gold;
        data.food = food;
        data.ale = ale;
        data.wood = wood;
        data.stone = stone;
        data.metal = metal;
        
        data.eventTimer = eventTimer;
        data.seasonTimer = seasonTimer;
        
        data.masterOfCircumstances = masterOfCircumstances;
        data.mindOverMatter = mindOverMatter;
        
        data.adjacentForests = adjacentForests;
        data.nearbyMountains = nearbyMountains;
        data.deepTunnels = deepTunnels;
        
        data.royalAccountants = royalAccountants;
        data.brewingExperts = brewingExperts;
        
        data.fertileGrounds = fertileGrounds;
        
        data.foodOvercharge = foodOvercharge;
        data.woodOvercharge = woodOvercharge;
        data.stoneOvercharge = stoneOvercharge;
        data.aleOvercharge = aleOvercharge;
        data.goldOvercharge = goldOvercharge;
        data.metalOvercharge = metalOvercharge;
        
        data.influenceGainFactor = influenceGainFactor;
        
        // The finally block closes the stream even if serialisation throws; the exception still
        // propagates and the success log line is skipped.
        try
        {
            bf.Serialize(file, data);
        }
        finally
        {
            file.Close();
        }
        Debug.Log("Succesfully saved the game");
    }
    
    /// <summary>
    /// Performs the same reset as Initialize. DifficultyButtonController calls it before changing
    /// difficulty and gameInProgress, so those new values are not on disk until the next Save.
    /// </summary>
    public virtual void  Clear()
    {
        savedTiles = new string[25];
        randomEvents = true;
        gameInProgress = false;
        difficulty = 1;
        seasonsPassed = 0;
        season = "Spring";
        happiness = 100;
        gold = 0;
        food = 30;
        ale = 0;
        stone = 0;
        wood = 0;
        metal = 0;
        
        eventTimer = 45.0f;
        seasonTimer = 30.0f;
        
        Save();
    }
 
    /// <summary>
    /// Does nothing when there is no save file. Otherwise it overwrites the fields with the stored
    /// values; if Deserialize throws on a damaged file or a rejected type, the exception leaves
    /// this method before any field has changed.
    /// </summary>
    public virtual void  Load()
    {
        if (System.IO.File.Exists(Application.persistentDataPath + "/playerInfo.dat"))
        {
            BinaryFormatter bf = new BinaryFormatter();
            bf.Binder = new PlayerDataBinder();
            System.IO.FileStream file = System.IO.File.Open(Application.persistentDataPath + "/playerInfo.dat", System.IO.FileMode.Open);
            PlayerData data;
            try
            {
                data = (PlayerData)bf.Deserialize(file);
            }
            finally
            {
                file.Close();
            }
            
            premium = data.premium;
            tripleInfluence = data.tripleInfluence;
            notMuted = data.notMuted;
            
            // Copies exactly 25 entries into the array allocated in Awake; a stored array shorter
            // than 25 throws here, after the fields above have already been set.
            for (int j = 0; j <= 24; j++)
            {
                savedTiles[j] = data.savedTiles[j];
            }
            
            gameInProgress = data.gameInProgress;
            difficulty = data.difficulty;
            seasonsPassed = data.seasonsPassed;
            // PlayerPrefs wins whenever the key exists, and data.influence is only a fallback.
            if (PlayerPrefs.HasKey("Influence"))
            {
                Debug.Log("loading influence from playerprefs");
                influence = PlayerPrefs.GetInt("Influence");
            }
            else
            {
                influence = data.influence;
            }
            season = data.season;
            happiness = data.happiness;
            gold = data.gold;
            food = data.food;
            ale = data.ale;
            wood = data.wood;
            stone = data.stone;
            metal = data.metal;
            
            seasonTimer = data.seasonTimer;
            eventTimer = data.eventTimer;
            
            musicNotMuted = data.musicNotMuted;
            haltFactor = data.haltFactor;
            randomEvents = data.randomEvents;
            masterOfCircumstances = data.masterOfCircumstances;
            mindOverMatter = data.mindOverMatter;
            
            adjacentForests = data.adjacentForests;
            nearbyMountains = data.nearbyMountains;
            deepTunnels = data.deepTunnels;
            
            royalAccountants = data.royalAccountants;
            brewingExperts = data.brewingExperts;
            
            fertileGrounds = data.fertileGrounds;
            
            foodOvercharge = data.foodOvercharge;
            woodOvercharge = data.woodOvercharge;
            stoneOvercharge = data.stoneOvercharge;
            aleOvercharge = data.aleOvercharge;
            goldOvercharge = data.goldOvercharge;
            metalOvercharge = data.metalOvercharge;
            
            influenceGainFactor = data.influenceGainFactor;
            
        }
    }
    
    /// <summary>
    /// Each effect sets its own fixed volume on the shared source before playing, and every effect
    /// is skipped while notMuted is false.
    /// </summary>
    public virtual void  PlayCoinsSound()
    {
        if (notMuted)
        {
            SoundManager.clip = coinsSound;
            SoundManager.volume = .05f;
            SoundManager.Play();
        }
    }
    
    public virtual void  PlayRattle1Sound()
    {
        if (notMuted)
        {
            SoundManager.clip = rattle1Sound;
            SoundManager.volume = .3f;
            SoundManager.Play();
        }
    }
    
    public virtual void  PlayRattle2Sound()
    {
        if (notMuted)
        {
            SoundManager.clip = rattle2Sound;
            SoundManager.volume = .3f;
            SoundManager.Play();
        }
    }
    
    public virtual void  PlayDramaticSound()
    {
        if (notMuted)
        {
            SoundManager.clip = dramaticSound;
            SoundManager.volume = .13f;
            SoundManager.Play();
        }
    }
    
    public virtual void  PlayButtonSound()
    {
        if (notMuted)
        {
            SoundManager.clip = buttonSound;
            SoundManager.volume = .1f;
            SoundManager.Play();
        }
    }
    
    /// <summary>
    /// Picks a track from 1 to 6 (Range with an int maximum excludes 7) that differs from both the
    /// current and the previous track, so no song repeats within two picks. At least four
    /// candidates always remain, so the retry loop ends. Example: current 3 and previous 5 leave 1,
    /// 2, 4 and 6.
    /// </summary>
    public virtual void  PlayMusic()
    {
        if (musicNotMuted)
        {
            int randomNumber = 0;
            
            while (true)
            {
                randomNumber = UnityEngine.Random.Range(1, 7);
                
                if (randomNumber != currentMusic && randomNumber != previousMusic)
                {
                    break;
                }
            }
            
            previousMusic = currentMusic;
            currentMusic = randomNumber;
            
            // Remains null only for numbers outside 1 to 6, which the loop above never produces.
            AudioClip selectedMusic = null;
            
            if (randomNumber == 1)
                selectedMusic = bgMusic1;
            else if (randomNumber == 2)
                selectedMusic = bgMusic2;
            else if (randomNumber == 3)
                selectedMusic = bgMusic3;
            else if (randomNumber == 4)
                selectedMusic = bgMusic4;
            else if (randomNumber == 5)
                selectedMusic = bgMusic5;
            else if (randomNumber == 6)
                selectedMusic = bgMusic6;
            
            
            MusicManager.clip = selectedMusic;
            MusicManager.volume = .28f;
            MusicManager.Play();
            
            // The clip length becomes the countdown that Update uses to start the next track.
            musicTimer = selectedMusic.length;
        }
    }
    
    public virtual void  Main()
    {
    }
}
