/*
 * Configures a reusable purchase button and applies its effect. A SetupButton overload resets all
 * costs and trade fields, stores the mode and name, and writes the label, optionally with a price
 * list or trade amounts. ParseButton then hands the mode, ID, name and trade values to
 * GameController and deducts the stored gold, wood, stone and metal. SetGameControllerReference
 * must be called before ParseButton, since this class never looks the controller up itself.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

[Serializable]
public class PurchaseButtonController : MonoBehaviour
{
	public DataController dataCtrl;

	public GameController gameController;

	public ButtonColorBlock normalColors;

	public ButtonColorBlock normalColorsEnhanced;

	public ButtonColorBlock backColors;

	public ButtonColorBlock forwardColors;

	public Button button;

	public Text buttonText;

	public int purchaseButtonID;

	public string buttonMode;

	public string buttonName;

	public int buttonGold;

	public int buttonWood;

	public int buttonStone;

	public int buttonIron;

	public int buttonFood;

	public int buttonAle;

	public int takenAmount;

	public int takenRes;

	public int givenAmount;

	public int givenRes;

	public virtual void Start()
	{
	}

	public virtual void Update()
	{
	}

	public virtual void ResetButton()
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

	public virtual void SetGameControllerReference(GameController controller)
	{
		gameController = controller;
	}

	public virtual void SetupButton(string mode, string name)
	{
		// Resetting first keeps costs or trade values from an earlier setup of this button from
		// being charged again.
		ResetButton();
		buttonMode = mode;
		buttonText.text = name;
		buttonName = name;
	}

	public virtual void SetupButton(string mode, string name, string label)
	{
		ResetButton();
		buttonMode = mode;
		buttonText.text = name + "\n" + label;
		buttonName = name;
	}

	public virtual void SetupButton(string mode, string name, string label, int takenRes, int takenAmount, int givenRes, int givenAmount)
	{
		ResetButton();
		buttonMode = mode;
		buttonText.text = name + "\n" + label;
		buttonName = name;
		this.takenAmount = takenAmount;
		this.takenRes = takenRes;
		this.givenAmount = givenAmount;
		this.givenRes = givenRes;
	}

	public virtual void SetupButton(string mode, string name, int gold, int wood, int stone, int metal)
	{
		ResetButton();
		buttonMode = mode;
		// Non-positive amounts are left out of the text; e.g. gold 50, stone 20 and zeros
		// elsewhere give "name, price: Gold: 50;" then " Stone: 20;" on the next line, and all
		// zeros give "nothing".
		buttonText.text = name + ", price:" + (gold <= 0 ? "\n" : " Gold: " + gold + ";\n") + (wood <= 0 ? string.Empty : " Wood: " + wood + ";") + (stone <= 0 ? string.Empty : " Stone: " + stone + ";") + (metal <= 0 ? string.Empty : " Metal: " + metal + ";") + ((gold != 0 || wood != 0 || stone != 0 || metal != 0) ? string.Empty : " nothing");
		buttonName = name;
		buttonGold = gold;
		buttonWood = wood;
		buttonStone = stone;
		// The metal price is kept in buttonIron, which ParseButton subtracts from metal.
		buttonIron = metal;
	}

	public virtual void SetupButton(string mode, string name, int gold, int wood, int stone, int metal, string label)
	{
		ResetButton();
		buttonMode = mode;
		buttonText.text = name + ", price:" + (gold <= 0 ? "\n" : " Gold: " + gold + ";\n") + (wood <= 0 ? string.Empty : " Wood: " + wood + ";") + (stone <= 0 ? string.Empty : " Stone: " + stone + ";") + (metal <= 0 ? string.Empty : " Metal: " + metal + ";") + ((gold != 0 || wood != 0 || stone != 0 || metal != 0) ? string.Empty : " nothing") + "\n" + label;
		buttonName = name;
		buttonGold = gold;
		buttonWood = wood;
		buttonStone = stone;
		buttonIron = metal;
	}

	public virtual void ParseButton()
	{
		gameController.ParseButton(buttonMode, purchaseButtonID, buttonName, takenRes, takenAmount, givenRes, givenAmount);
		// Gold goes through ChangeGold, while the other resources are subtracted directly from the
		// controller's fields.
		gameController.ChangeGold(-buttonGold);
		gameController.wood = gameController.wood - buttonWood;
		gameController.stone = gameController.stone - buttonStone;
		gameController.metal = gameController.metal - buttonIron;
	}

	public virtual void Main()
	{
	}
}
