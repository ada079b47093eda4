/*
 * Toggles the statistics panel by flipping GameController.showTotalResources after a button sound;
 * both controllers are looked up by tag in Start.
 */
using System;
using UnityEngine;

[Serializable]
public class StatisticsToggleController : MonoBehaviour
{
	public DataController dataCtrl;

	public GameController gameController;

	public virtual void Start()
	{
		findDataController();
		// Throws if no object tagged GameController exists, since GetComponent is called on the
		// result directly.
		gameController = GameObject.FindWithTag("GameController").GetComponent<GameController>();
	}

	public virtual void Update()
	{
	}

	public virtual void ToggleStatisticsPanel()
	{
		dataCtrl.PlayButtonSound();
		gameController.showTotalResources = !gameController.showTotalResources;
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
