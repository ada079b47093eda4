/*
 * Represents one map tile button that stays inert until AwakeTile enables it. Clicking calls
 * SetTile, which records the tile in GameController and picks a sidebar mode from the occupied and
 * disabled flags; SetBuilding and DestroyTile switch the label, colours and occupied flag and play
 * a sound.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

[Serializable]
public class TileController : MonoBehaviour
{
	public Button button;

	public Text buttonText;

	public string tileName;

	public ButtonColorBlock availableColors;

	public ButtonColorBlock premiumColors;

	public ButtonColorBlock freeColors;

	public ButtonColorBlock occupiedColors;

	public ButtonColorBlock purchaseColors;

	public ButtonColorBlock inactiveColors;

	public int tileID;

	public int tileCostMinutes;

	public int tileCost;

	public DataController dataCtrl;

	public GameController gameController;

	public Color chosenColor;

	public string buildingID;

	public bool occupied;

	public bool disabled;

	public bool chosen;

	public TileController()
	{
		// Tiles start occupied and disabled so clicks show no sidebar until AwakeTile runs.
		occupied = true;
		disabled = true;
	}

	public virtual void Awake()
	{
		// Converts the inspector minutes to seconds, e.g. 5 minutes gives 300.
		tileCost = tileCostMinutes * 60;
		findDataController();
	}

	public virtual void Start()
	{
		if (dataCtrl.premium)
		{
			// Swapping the colour set here makes every later SetBuilding use the premium colours.
			occupiedColors = premiumColors;
		}
	}

	public virtual void Update()
	{
	}

	public virtual void AwakeTile()
	{
		occupied = false;
		disabled = false;
		button.colors = availableColors.colorBlock;
		buttonText.text = "Available";
	}

	public virtual void SetTile()
	{
		dataCtrl.PlayButtonSound();
		// The sidebar is hidden before the new mode is set, and a disabled tile leaves
		// chosenTileID unchanged.
		gameController.HideSidebar();
		if (!disabled)
		{
			gameController.chosenTileID = tileID;
			if (occupied)
			{
				gameController.sidebarMode = "ShowTile";
			}
			if (!occupied)
			{
				gameController.sidebarMode = "ShowPurchaseList";
			}
		}
		else
		{
			gameController.sidebarMode = "none";
		}
	}

	public virtual void SetBuilding(string name)
	{
		buttonText.text = name;
		occupied = true;
		button.colors = occupiedColors.colorBlock;
		dataCtrl.PlayCoinsSound();
	}

	public virtual void DestroyTile()
	{
		occupied = false;
		// Only occupied is cleared; disabled is left as it was.
		button.colors = availableColors.colorBlock;
		buttonText.text = "Available";
		dataCtrl.PlayRattle1Sound();
	}

	public virtual void SetGameControllerReference(GameController controller)
	{
		gameController = controller;
	}

	public virtual void findDataController()
	{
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
