/*
 * Builds the achievements screen. Awake prepares a 25-slot list and replaces it from a binary
 * achievements file if one exists, and Start creates one panel per slot inside a scrolling content
 * object. A slot holding anything other than null or an empty string counts as unlocked and shows
 * its requirement text in the unlocked colours; other slots show the locked colours and question
 * marks. Titles and requirement texts come from two fixed lookup tables indexed 0 to 24.
 */
using System;
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityEngine.UI;
using UnityScript.Lang;
using Array = UnityScript.Lang.Array;
using Object = UnityEngine.Object;

 
 
    [global::System.Serializable]
public class DisplayAchievements : MonoBehaviour
{
    /// <summary>
    /// Parent of the panels; Start grows its height with each panel it adds.
    /// </summary>
    public GameObject content;
    public Transform achievementPanel;
    /// <summary>
    /// Colour pairs for the title image and the darker description image, chosen by lock state.
    /// </summary>
    public Color locked;
    public Color lockedDark;
    public Color unlocked;
    public Color unlockedDark;
    /// <summary>
    /// Each slot is compared with null and with an empty string to decide its lock state, so any
    /// other value marks that achievement unlocked.
    /// </summary>
    public Array achievementsArray;
    
    /// <summary>
    /// Accepts only the achievements container and the list and array types a UnityScript Array may
    /// be stored as; any other type name throws and aborts the load.
    /// </summary>
    private sealed class AchievementsDataBinder : SerializationBinder
    {
        public override Type BindToType(string assemblyName, string typeName)
        {
            if (typeName == typeof(AchievementsData).FullName)
                return typeof(AchievementsData);
            if (typeName == typeof(Array).FullName)
                return typeof(Array);
            if (typeName == typeof(System.Collections.ArrayList).FullName)
                return typeof(System.Collections.ArrayList);
            if (typeName == typeof(object[]).FullName)
                return typeof(object[]);
            if (typeName == typeof(string[]).FullName)
                return typeof(string[]);
            throw new SerializationException("Unexpected type in achievements file: " + typeName);
        }
    }
    
    public virtual void  Awake()
    {
        // Start makes one panel per slot, so this length sets the panel count when no file is
        // loaded.
        achievementsArray = new Array();
        achievementsArray.length = 25;
        LoadAchievements();
    }
    
    /// <summary>
    /// Panel i is placed at y = -15 - 100*i, and the content height is reset on each pass to 120 +
    /// 100*i, so after the last of 25 panels it is 120 + 2400 = 2520. The loop follows
    /// achievementsArray.length, and a loaded list may have a different length.
    /// </summary>
    public virtual void  Start()
    {
        for (int i = 0; i < achievementsArray.length; i++)
        {
            // Resetting the anchored position on each pass leaves the list scrolled to the top
            // once it is built.
            content.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, 0);
            content.GetComponent<RectTransform>().sizeDelta = new Vector2(700, 120 + (i * 100));
            
            Transform panel = Instantiate(achievementPanel, new Vector3(0, -15 + (-100 * i), 0), Quaternion.identity);
            
            
            // Child 0 holds the title text and child 1 the description text, and each has an Image
            // whose colour shows lock state.
            panel.GetChild(1).GetChild(0).GetComponent<Text>().fontSize = 20;   // Text
            panel.GetChild(0).GetChild(0).GetComponent<Text>().text = GetTitle(i);
            
            // Passing false keeps the instantiated position as the local position inside content.
            panel.transform.SetParent(content.transform, false);
            
            panel.GetChild(1).GetChild(0).GetComponent<Text>().fontSize = 18;   // Text
            
            
            // RuntimeServices.EqualityOperator compares by value, so a stored empty string counts
            // as locked just like null.
            if (!RuntimeServices.EqualityOperator(achievementsArray[i], string.Empty) && !RuntimeServices.EqualityOperator(achievementsArray[i], null))
            {
                panel.GetChild(0).GetComponent<Image>().color = this.unlocked;
                panel.GetChild(1).GetComponent<Image>().color = this.unlockedDark;
                panel.GetChild(1).GetChild(0).GetComponent<Text>().text = GetRequirements(i);
            }
            else
            {
                panel.GetChild(0).GetComponent<Image>().color = this.locked;
                panel.GetChild(1).GetComponent<Image>().color = this.lockedDark;
                panel.GetChild(1).GetChild(0).GetComponent<Text>().text = "???";
            }
            
        }
    }
    
    public virtual void  Update()
    {
    }
    
    /// <summary>
    /// Replaces achievementsArray only when the file exists. A stored value that is not already a
    /// UnityScript Array is converted through RuntimeServices.Coerce, so the list takes whatever
    /// length the file held.
    /// </summary>
    public virtual void  LoadAchievements()
    {
        if (System.IO.File.Exists(Application.persistentDataPath + "/achievementsInfo.dat"))
        {
            BinaryFormatter bf = new BinaryFormatter();
            bf.Binder = new AchievementsDataBinder();
            System.IO.FileStream file = System.IO.File.Open(Application.persistentDataPath + "/achievementsInfo.dat", System.IO.FileMode.Open);
            AchievementsData data;
            try
            {
                data = (AchievementsData)bf.Deserialize(file);
            }
            finally
            {
                file.Close();
            }
            
            object loaded = data.achievementsArray;
            if (!(loaded is Array))
                loaded = RuntimeServices.Coerce(loaded, typeof(Array));
            achievementsArray = (Array)loaded;
        }
    }
    
    /// <summary>
    /// The same index here and in GetRequirements describes one achievement, matching its slot in
    /// achievementsArray; any id outside 0 to 24 returns null.
    /// </summary>
    public virtual string GetTitle(int id)
    {
        string name = null;
        
        if (id == 0)
            name = "A fresh start";
        else if (id == 1)
            name = "Drowner wannabe";
        else if (id == 2)
            name = "There can only be one winner!";
        else if (id == 3)
            name = "Public executioner";
        else if (id == 4)
            name = "Full of compassion";
        else if (id == 5)
            name = "Medieval entrepreneur";
        else if (id == 6)
            name = "Party like Dionysus";
        else if (id == 7)
            name = "That was close!";
        else if (id == 8)
            name = "Should I call emergency?";
        else if (id == 9)
            name = "Cheers, Reddit!";
        else if (id == 10)
            name = "You're naughty!...\nI like you.";
        else if (id == 11)
            name = "This will NEVER work!";
        else if (id == 12)
            name = "Narcissus";
        else if (id == 13)
            name = "Greedy bastard!";
        else if (id == 14)
            name = "Townsmaker";
        else if (id == 15)
            name = "Opportunist";
        else if (id == 16)
            name = "Wrecking ball";
        else if (id == 17)
            name = "Horn of plenty";
        else if (id == 18)
            name = "Second helping";
        else if (id == 19)
            name = "Atheist";
        else if (id == 20)
            name = "Till death do us apart";
        else if (id == 21)
            name = "Broken piggy bank";
        else if (id == 22)
            name = "Hoarder";
        else if (id == 23)
            name = "Thousand cuts";
        else if (id == 24)
            name = "Neron";
        
        return name;
    }
    
    /// <summary>
    /// Parallel table to GetTitle, and it also returns null outside 0 to 24.
    /// </summary>
    public virtual string GetRequirements(int id)
    {
        string name = null;
        
        if (id == 0)
            name = "Construct your first building";
        else if (id == 1)
            name = "Own 7 wells simultaneously";
        else if (id == 2)
            name = "Organise a knights tournament";
        else if (id == 3)
            name = "Sentence three criminals to death";
        else if (id == 4)
            name = "Let a murderer walk away free";
        else if (id == 5)
            name = "Occupy all twenty five tiles simultaneously";
        else if (id == 6)
            name = "Be in possesion of 10,000 Ale";
        else if (id == 7)
            name = "Reach 1% Happiness";
        else if (id == 8)
            name = "Have 50,000 Influence points";
        else if (id == 9)
            name = "Experience all four seasons";
        else if (id == 10)
            name = "Own two brothels";
        else if (id == 11)
            name = "Build Mill and Bakery without Wheat Farm";
        else if (id == 12)
            name = "Admire statue of yourself";
        else if (id == 13)
            name = "Oppress the taxpayers 25 times";
        else if (id == 14)
            name = "Have 10,000 Influence points and spend 1,000,000 Gold";
        else if (id == 15)
            name = "Make a deal with wandering vendor 5 times";
        else if (id == 16)
            name = "Demolish 100 tiles";
        else if (id == 17)
            name = "Generate 150 food per second";
        else if (id == 18)
            name = "Organise feast twice";
        else if (id == 19)
            name = "Demolish a Temple";
        else if (id == 20)
            name = "Lose the game";
        else if (id == 21)
            name = "Spend 20,000 Gold at once";
        else if (id == 22)
            name = "Be in possession of 100,000 Gold";
        else if (id == 23)
            name = "Own three Swordsmen's Barracks";
        else if (id == 24)
            name = "Threaten to burn down your settlement";
        
        return name;
    }
    
    /// <summary>
    /// Linear search using the same value equality as Start; returns the first matching index, or
    /// -1 when arg is absent or the array is empty.
    /// </summary>
    public virtual int IndexOf(object arg, Array array)
    {
        for (int i = 0; i < array.length; i++)
        {
            if (RuntimeServices.EqualityOperator(arg, array[i]))
            {
                return i;
            }
        }
        
        return -1;
    }
    
    public virtual void  Main()
    {
    }
}
