/*
 * Lets the player trade most of a resource for a permanent influence boost once that resource
 * reaches a threshold. Overcharge cuts the chosen GameController resource to a tenth, bumps its
 * per-resource overcharge count and the shared influenceGainFactor in DataController, then saves.
 * UpdateOverchargeDisplays compares each resource with GetOverchargeLimit of its count to set the
 * label and the button state; it runs at start, after each overcharge, and once per second from
 * Update.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

[Serializable]
public class OverchargeDisplaysController : MonoBehaviour
{
	public DataController dataCtrl;

	public GameController gameController;

	public Text foodOverchargeDisplay;

	public Text woodOverchargeDisplay;

	public Text stoneOverchargeDisplay;

	public Text aleOverchargeDisplay;

	public Text goldOverchargeDisplay;

	public Text metalOverchargeDisplay;

	public Button foodOverchargeButton;

	public Button woodOverchargeButton;

	public Button stoneOverchargeButton;

	public Button aleOverchargeButton;

	public Button goldOverchargeButton;

	public Button metalOverchargeButton;

	/// <summary>
	/// Seconds until the next display refresh; reset to 1 after each refresh.
	/// </summary>
	public float timer = 1f;

	public virtual void Start()
	{
		findDataController();
		gameController = GameObject.FindGameObjectWithTag("GameController").GetComponent<GameController>();
		UpdateOverchargeDisplays();
	}

	public virtual void Update()
	{
		timer -= Time.deltaTime;
		// Refreshing once per second means a resource crossing its limit enables its button within
		// about a second.
		if (timer <= 0)
		{
			timer = 1f;
			UpdateOverchargeDisplays();
		}
	}

	/// <summary>
	/// resource must match one of the six names exactly, case included; any other string changes
	/// nothing but still refreshes the displays and saves.
	/// </summary>
	public virtual void Overcharge(string resource)
	{
		dataCtrl.PlayButtonSound();
		if (resource == "Food")
		{
			// Integer truncation: food 1234 becomes 123, and anything below 10 becomes 0.
			gameController.food = (int)(gameController.food * 0.1f);
			dataCtrl.foodOvercharge++;
			dataCtrl.influenceGainFactor++;
		}
		else if (resource == "Wood")
		{
			gameController.wood = (int)(gameController.wood * 0.1f);
			dataCtrl.woodOvercharge++;
			dataCtrl.influenceGainFactor++;
		}
		else if (resource == "Stone")
		{
			gameController.stone = (int)(gameController.stone * 0.1f);
			dataCtrl.stoneOvercharge++;
			dataCtrl.influenceGainFactor++;
		}
		else if (resource == "Ale")
		{
			gameController.ale = (int)(gameController.ale * 0.1f);
			dataCtrl.aleOvercharge++;
			dataCtrl.influenceGainFactor++;
		}
		else if (resource == "Gold")
		{
			gameController.gold = (int)(gameController.gold * 0.1f);
			dataCtrl.goldOvercharge++;
			dataCtrl.influenceGainFactor++;
		}
		else if (resource == "Metal")
		{
			gameController.metal = (int)(gameController.metal * 0.1f);
			dataCtrl.metalOvercharge++;
			dataCtrl.influenceGainFactor++;
		}
		UpdateOverchargeDisplays();
		dataCtrl.Save();
	}

	public virtual void UpdateOverchargeDisplays()
	{
		// A resource equal to its limit already counts as ready; e.g. food 1000 at level 0 enables
		// the button.
		if (gameController.food < GetOverchargeLimit(dataCtrl.foodOvercharge))
		{
			foodOverchargeDisplay.text = "Food - next overcharge at: " + GetOverchargeLimit(dataCtrl.foodOvercharge);
			foodOverchargeButton.interactable = false;
		}
		else
		{
			foodOverchargeDisplay.text = "Food - overcharge READY!";
			foodOverchargeButton.interactable = true;
		}
		if (gameController.wood < GetOverchargeLimit(dataCtrl.woodOvercharge))
		{
			woodOverchargeDisplay.text = "Wood - next overcharge at: " + GetOverchargeLimit(dataCtrl.woodOvercharge);
			woodOverchargeButton.interactable = false;
		}
		else
		{
			woodOverchargeDisplay.text = "Wood - overcharge READY!";
			woodOverchargeButton.interactable = true;
		}
		if (gameController.stone < GetOverchargeLimit(dataCtrl.stoneOvercharge))
		{
			stoneOverchargeDisplay.text = "Stone - next overcharge at: " + GetOverchargeLimit(dataCtrl.stoneOvercharge);
			stoneOverchargeButton.interactable = false;
		}
		else
		{
			stoneOverchargeDisplay.text = "Stone - overcharge READY!";
			stoneOverchargeButton.interactable = true;
		}
		if (gameController.ale < GetOverchargeLimit(dataCtrl.aleOvercharge))
		{
			aleOverchargeDisplay.text = "Ale - next overcharge at: " + GetOverchargeLimit(dataCtrl.aleOvercharge);
			aleOverchargeButton.interactable = false;
		}
		else
		{
			aleOverchargeDisplay.text = "Ale - overcharge READY!";
			aleOverchargeButton.interactable = true;
		}
		if (gameController.gold < GetOverchargeLimit(dataCtrl.goldOvercharge))
		{
			goldOverchargeDisplay.text = "Gold - next overcharge at: " + GetOverchargeLimit(dataCtrl.goldOvercharge);
			goldOverchargeButton.interactable = false;
		}
		else
		{
			goldOverchargeDisplay.text = "Gold - overcharge READY!";
			goldOverchargeButton.interactable = true;
		}
		if (gameController.metal < GetOverchargeLimit(dataCtrl.metalOvercharge))
		{
			metalOverchargeDisplay.text = "Metal - next overcharge at: " + GetOverchargeLimit(dataCtrl.metalOvercharge);
			metalOverchargeButton.interactable = false;
		}
		else
		{
			metalOverchargeDisplay.text = "Metal - overcharge READY!";
			metalOverchargeButton.interactable = true;
		}
	}

	public virtual int GetOverchargeLimit(int overchargeLevel)
	{
		// The limit grows tenfold per level from 1000 at level 0 (level 2 gives 100000) and is
		// capped at 10^7, which is reached at level 4 and kept for level 5 and above.
		return (int)(overchargeLevel >= 5 ? Mathf.Pow(10, 7) : Mathf.Pow(10, 3 + overchargeLevel));
	}

	public virtual void findDataController()
	{
		// A missing tagged object leaves dataCtrl as set in the inspector and logs a message.
		GameObject gameObject = GameObject.FindWithTag("Data Controller");
		if (gameObject != null)
		{
			dataCtrl = (DataController)gameObject.GetComponent(typeof(DataController));
		}
		if (dataCtrl == null)
		{
			Debug.Log("Cannot find 'DataController' script");
		}
	}

	public virtual void Main()
	{
	}
}
