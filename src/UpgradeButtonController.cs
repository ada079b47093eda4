/*
 * Drives one upgrade button. On start it finds the shared DataController by tag and the
 * GameController, reads the level of the upgrade named in upgradeName from DataController, builds
 * its label and computes its cost. Each frame it sets whether the button can be clicked, based on
 * influence, and redraws the text. Buying spends the cost through GameController, bumps the
 * matching DataController counter, then reloads the level, label and cost in that order.
 * upgradeName must match a switch string exactly, or the level and label keep whatever values they
 * already had.
 */
using System;

using UnityEngine;
using UnityEngine.UI;

[System.Serializable]
public class UpgradeButtonController : MonoBehaviour
{
	public DataController dataCtrl;
	public GameController gameController;
	
	public string upgradeName;
	public int baseCost;
	public int upgradeLevel;
	public string upgradeLabel;
	public int maxUpgrade;
	
	public int upgradeCost;
	public Button upgradeButton;
	public Text upgradeText;
	public string priceString;
	
	public void Start ()
	{
		// This must run before GetUpgradeLevel, which reads fields of dataCtrl.
		findDataController();
		gameController = GameObject.FindGameObjectWithTag("GameController").GetComponent<GameController>();
		GetUpgradeLevel();
		CalculateUpgradeCost();
	}
	
	
	public void Update ()
	{
		// Once "Master of circumstances" reaches its cap, its button stays clickable so that
		// BuyUpgrade toggles random events instead of buying.
		if (upgradeName == "Master of circumstances" && upgradeLevel >= maxUpgrade) {
			upgradeButton.interactable = true;
		} else if (gameController.influence >= upgradeCost) {
			upgradeButton.interactable = true;
		} else {
			upgradeButton.interactable = false;
		}
		
		// A maxUpgrade of 0 means no cap, so the price line is hidden only for a capped upgrade
		// that has reached its cap.
		priceString = (upgradeLevel < maxUpgrade || maxUpgrade == 0) ? "\nPrice: " + upgradeCost + " Influence" : string.Empty;
		
		upgradeText.text = upgradeName + priceString + "\n" + upgradeLabel;
	}
	
	
	public void GetUpgradeLevel ()
	{
		switch (upgradeName)
		{
			case "Access adjacent forests":
			{
				upgradeLevel = dataCtrl.adjacentForests;
				upgradeLabel = "+30% Wood gain\nCurrent production: +" + (30 * upgradeLevel) + "%";
				
				break;
			}
			case "Claim nearby mountains":
			{
				upgradeLevel = dataCtrl.nearbyMountains;
				upgradeLabel = "+20% Stone gain\nCurrent production: +" + (20 * upgradeLevel) + "%";
				
				break;
			}
			
			case "Drill deep tunnels":
			{
				upgradeLevel = dataCtrl.deepTunnels;
				upgradeLabel = "+10% Metal gain\nCurrent production: +" + (10 * upgradeLevel) + "%";
				
				break;
			}
			
			case "Royal accountants":
			{
				upgradeLevel = dataCtrl.royalAccountants;
				upgradeLabel = "0.3% of total Gold/s\nCurrently: +" + (0.3f * upgradeLevel) + "% gold/second";
				break;
			}
			case "Brewing experts":
			{
				upgradeLevel = dataCtrl.brewingExperts;
				upgradeLabel = "+0.2% of total Ale/s\nCurrently: +" + (0.2f * upgradeLevel) + "% ale/second";
				break;
			}
			
			case "Fertile grounds":
			{
				upgradeLevel = dataCtrl.fertileGrounds;
				upgradeLabel = "+0.1% of total Food/s\nCurrently: +" + (0.1f * upgradeLevel) + "% food/second";
				break;
			}
			
			case "Mind over matter":
			{
				upgradeLevel = dataCtrl.mindOverMatter;
				upgradeLabel = "+1% to maximum Happiness limit\nCurrent limit: " + (100 + dataCtrl.mindOverMatter) + "%";
				break;
			}
			
			case "Master of circumstances":
			{
				upgradeLevel = dataCtrl.masterOfCircumstances;
				upgradeLabel = "Unlock ability to toggle random events on/off at will";
				if (upgradeLevel >= maxUpgrade) {
					// At the cap the label shows the current toggle state instead of the unlock
					// description.
					upgradeLabel = (dataCtrl.randomEvents) ? "Random events: ON!" : "Random events: OFF!";
				}
				break;
			}
		}
	}
	
	
	public void CalculateUpgradeCost ()
	{
		// Cost grows with the square of the level: with baseCost 100 at level 2, the cost is 100 +
		// 100*2*2 = 500.
		upgradeCost = baseCost + (baseCost * upgradeLevel * upgradeLevel);
	}
	
	
	public void BuyUpgrade ()
	{
		// This branch buys only below the cap or when there is no cap. The cost is recalculated
		// after the level rises, so the next purchase is priced at the new level.
		if (upgradeLevel < maxUpgrade || maxUpgrade == 0) {
			dataCtrl.PlayButtonSound();
			gameController.ChangeResource(8, -upgradeCost);
			IncreaseUpgradeLevel();
			CalculateUpgradeCost();
		} else if (upgradeName == "Master of circumstances") {
			dataCtrl.PlayButtonSound();
			dataCtrl.randomEvents = !dataCtrl.randomEvents;
			// This call refreshes the ON/OFF label after the toggle.
			GetUpgradeLevel();
		}
	}
	
	
	public void IncreaseUpgradeLevel ()
	{
		switch (upgradeName)
		{
			case "Access adjacent forests":
			{
				dataCtrl.adjacentForests += 1;
				break;
			}
			case "Claim nearby mountains":
			{
				dataCtrl.nearbyMountains += 1;
				break;
			}
			
			case "Drill deep tunnels":
			{
				dataCtrl.deepTunnels += 1;
				break;
			}
			
			case "Royal accountants":
			{
				dataCtrl.royalAccountants += 1;
				break;
			}
			case "Brewing experts":
			{
				dataCtrl.brewingExperts += 1;
				break;
			}
			
			case "Fertile grounds":
			{
				dataCtrl.fertileGrounds += 1;
				break;
			}
			
			case "Mind over matter":
			{
				dataCtrl.mindOverMatter += 1;
				break;
			}
			
			case "Master of circumstances":
			{
				dataCtrl.masterOfCircumstances += 1;
				break;
			}
		}
		// Reading the level back from DataController keeps upgradeLevel and the label in step with
		// the stored counter.
		GetUpgradeLevel();
	}
	
	
	public void findDataController ()
	{
		GameObject dataControllerObject = GameObject.FindWithTag ("Data Controller");
		if (dataControllerObject != null) {
			dataCtrl = (DataController) dataControllerObject.GetComponent (typeof(DataController));
			
		}
		// If the lookup fails, the method only logs a message and leaves dataCtrl null, so later
		// reads of dataCtrl will fail.
		if (dataCtrl == null) {
			Debug.Log ("Cannot find 'DataController' script");
		}
	}
}
