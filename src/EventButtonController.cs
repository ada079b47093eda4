/*
 * Backs one button of an event dialog. Callers fill it through one of the SetupEventButton
 * overloads, and ParseButton forwards the event name, button name and trade values to
 * GameController.ReactedToEvent. Every overload first clears all numeric fields through
 * ResetButton, so values from an earlier event never carry over into the next one.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

 
 
 
    [global::System.Serializable]
public class EventButtonController : MonoBehaviour
{
    public DataController dataCtrl;
    public GameController gameController;
    public Text buttonText;
    public string buttonEvent;
    public string buttonName;
    /// <summary>
    /// Set only by the overloads that take metal, gold, ale, stone, wood and food values;
    /// ParseButton does not pass them on.
    /// </summary>
    public int buttonIron;
    public int buttonGold;
    public int buttonAle;
    public int buttonWood;
    public int buttonStone;
    public int buttonFood;
    /// <summary>
    /// The resource identifier and amount taken and given that ReactedToEvent receives; all zero
    /// unless the trade overload set them.
    /// </summary>
    public int takenAmount;
    public int takenRes;
    public int givenAmount;
    public int givenRes;
    
    public virtual void  Awake()
    {
    }
    
    public virtual void  Start()
    {
        findDataController();
    }
    
    public virtual void  ResetButton()
    {
        buttonGold = 0;
        buttonWood = 0;
        buttonStone = 0;
        buttonIron = 0;
        buttonFood = 0;
        buttonAle = 0;
        takenAmount = 0;
        takenRes = 0;
        givenAmount = 0;
        givenRes = 0;
    }
    
    public virtual void  Update()
    {
    }
    
    /// <summary>
    /// Plain button with no label line and no amounts.
    /// </summary>
    public virtual void  SetupEventButton(string @event, string name)
    {
        ResetButton();
        
        buttonEvent = @event;
        buttonText.text = name;
        buttonName = name;
    }
    
    /// <summary>
    /// The label goes on a second line of the visible text, but buttonName keeps only the name,
    /// which is what ReactedToEvent receives.
    /// </summary>
    public virtual void  SetupEventButton(string @event, string name, string label)
    {
        ResetButton();
        
        buttonEvent = @event;
        buttonText.text = name + "\n" + label;
        buttonName = name;
    }
    
    /// <summary>
    /// The parameters share the field names, which is why the assignments below need the this
    /// qualifier.
    /// </summary>
    public virtual void  SetupEventButton(string @event, string name, string label, int takenRes, int takenAmount, int givenRes, int givenAmount)
    {
        ResetButton();
        
        buttonEvent = @event;
        buttonText.text = name + "\n" + label;
        buttonName = name;
        
        this.takenAmount = takenAmount;
        this.takenRes = takenRes;
        this.givenAmount = givenAmount;
        this.givenRes = givenRes;
    }
    
    
    /// <summary>
    /// The metal argument is stored in buttonIron.
    /// </summary>
    public virtual void  SetupEventButton(string @event, string name, int metal, int gold, int ale, int stone, int wood, int food)
    {
        ResetButton();
        
        buttonEvent = @event;
        buttonText.text = name;
        buttonName = name;
        
        buttonGold = gold;
        buttonWood = wood;
        buttonStone = stone;
        buttonIron = metal;
        buttonAle = ale;
        buttonFood = food;
    }
    
    public virtual void  SetupEventButton(string @event, string name, int metal, int gold, int ale, int stone, int wood, int food, string label)
    {
        ResetButton();
        
        buttonEvent = @event;
        buttonText.text = name + "\n" + label;
        buttonName = name;
        
        buttonGold = gold;
        buttonWood = wood;
        buttonStone = stone;
        buttonIron = metal;
        buttonAle = ale;
        buttonFood = food;
    }
    
    /// <summary>
    /// Needs SetGameControllerReference to have run first; the per-resource amounts are not part of
    /// this call.
    /// </summary>
    public virtual void  ParseButton()
    {
        gameController.ReactedToEvent(buttonEvent, buttonName, takenRes, takenAmount, givenRes, givenAmount);
    }
    
    public virtual void  SetGameControllerReference(GameController controller)
    {
        gameController = controller;
    }
    
    /// <summary>
    /// Logs instead of throwing when no tagged object or component is found, leaving dataCtrl as it
    /// was.
    /// </summary>
    public virtual void  findDataController()
    {
        var dataControllerObject = GameObject.FindWithTag("Data Controller");
        if (dataControllerObject != null)
        {
            dataCtrl =
                ((DataController) (dataControllerObject.GetComponent(typeof(DataController))));
        }
        
        if (dataCtrl == null)
        {
            Debug.Log("Cannot find 'DataController' script");
        }
    }
    
    public virtual void  Main()
    {
    }
}
