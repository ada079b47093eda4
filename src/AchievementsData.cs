/// <summary>
/// A serializable snapshot written to and read from the achievements file: the unlock array stored
/// as object, plus seven integer progress counters.
/// </summary>
[System.Serializable]
public class AchievementsData {
    public object achievementsArray;
    public int well;
    public int criminalsKilled;
    public int taxpayersOppressed;
    public int goldSpent;
    public int dealtWithVendor;
    public int tilesDemolished;
    public int feastOrganised;
    public AchievementsData() {
    }
}
