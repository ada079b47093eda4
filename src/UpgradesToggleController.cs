/*
 * Shows or hides an upgrade panel on request, saving data and passing the panel's new state to a
 * game controller; Start must run first to find both controllers by tag.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

[System.Serializable]
public class UpgradesToggleController : UnityEngine.MonoBehaviour
{
	public DataController dataCtrl;
	public GameController gameController;
	public UnityEngine.GameObject upgradePanel;

	public UpgradesToggleController () {}
	public virtual void Start()
	{
		findDataController();
		gameController = UnityEngine.GameObject.FindGameObjectWithTag("GameController").GetComponent<GameController>();
	}
	public virtual void Update()
	{
	}
	public virtual void ToggleUpgradePanel()
	{
		dataCtrl.PlayButtonSound();
		dataCtrl.Save();
		upgradePanel.SetActive(!upgradePanel.activeSelf);
		// This reads the state after the flip, so opening the panel passes false and closing it
		// passes true.
		gameController.haltGame(!upgradePanel.activeSelf);
	}
	public virtual void findDataController()
	{
		UnityEngine.GameObject dataObject = UnityEngine.GameObject.FindWithTag("Data Controller");
		// When no tagged object exists, dataCtrl keeps any value set in the Inspector, and the log
		// fires only if it is still null.
		if (dataObject != null)
		{
			dataCtrl = dataObject.GetComponent<DataController>();
		}
		if (dataCtrl == null)
		{
			UnityEngine.Debug.Log("Cannot find 'DataController' script");
		}
	}
}
