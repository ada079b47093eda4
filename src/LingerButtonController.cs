/*
 * Displays and adjusts the event lingering time held in DataController.haltFactor, shown as 15
 * seconds per step and kept between 1 and 10 steps; each change is saved immediately.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

[Serializable]
public class LingerButtonController : MonoBehaviour
{
	public DataController dataCtrl;

	public Text lingerText;

	public virtual void Start()
	{
		findDataController();
		lingerText.text = "Current event lingering time:\n" + (15 * dataCtrl.haltFactor) + " seconds";
	}

	public virtual void Update()
	{
		// Refreshed every frame so the text follows changes made by the buttons; e.g. haltFactor 3
		// shows 45 seconds.
		lingerText.text = "Current event lingering time:\n" + (15 * dataCtrl.haltFactor) + " seconds";
	}

	public virtual void IncreaseLinger()
	{
		// Caps at 10: a value of 10 stays 10, and any value above 10 drops to 10.
		dataCtrl.haltFactor = dataCtrl.haltFactor + 1 <= 10 ? dataCtrl.haltFactor + 1 : 10;
		dataCtrl.Save();
	}

	public virtual void DecreaseLinger()
	{
		// Floors at 1: a value of 1 stays 1, and 0 or negative values become 1.
		dataCtrl.haltFactor = dataCtrl.haltFactor - 1 <= 1 ? 1 : dataCtrl.haltFactor - 1;
		dataCtrl.Save();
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
