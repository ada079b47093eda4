/// <summary>
/// A serializable record of a saved game and its settings: difficulty, sound and event options,
/// ownership flags, saved tiles as strings, season progress, resource stocks, timers, and integer
/// upgrade levels and factors.
/// </summary>
[System.Serializable]
public class PlayerData {
    public bool gameInProgress;
    public int difficulty;
    public bool premium;
    public bool tripleInfluence;
    public bool notMuted;
    public bool musicNotMuted;
    public bool randomEvents;
    public int haltFactor;
    public string[] savedTiles;
    public int seasonsPassed;
    public int influence;
    public string season;
    public int happiness;
    public int gold;
    public int food;
    public int ale;
    public int wood;
    public int stone;
    public int metal;
    public float eventTimer;
    public float seasonTimer;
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
    public int masterOfCircumstances;
    public int mindOverMatter;
    public int influenceGainFactor;
    public PlayerData() {
    }
}
