using UnityEngine;
using UnityEngine.UI;

// Controls a panel that contains three sub-panels: Event Log 2, Event Log 3 & Event Log 4
// UI button calls ToggleEventLogs()
// The text component of the button is changed to '-' or '+' depending on whether the child panels
// are shown or hidden
public class EventLogToggleController : MonoBehaviour {

	public DataController dataCtrl;
	public GameObject eventLogPanel2; // panel to toggle visibility of
	public GameObject eventLogPanel3; // panel to toggle visibility of
	public GameObject eventLogPanel4; // panel to toggle visibility of
	public Text toggleText;

	public virtual void Start () 
	{
		// If no object tagged "Data Controller" exists, dataCtrl keeps its Inspector value, and
		// ToggleEventLogs will fail on PlayButtonSound if that is also unset.
		findDataController();
		eventLogPanel2.SetActive (false);
		eventLogPanel3.SetActive (false);
		eventLogPanel4.SetActive (false);
		// Starts at '+' to match the hidden panels.
		toggleText.text = "+";
	}

	public virtual void Update () 
	{
	}

	// UI BUTTON - onClick()
	public virtual void ToggleEventLogs() 
	{
		dataCtrl.PlayButtonSound ();
		// Only panel 2's state decides the direction, so panels 3 and 4 always follow it; if one
		// is toggled elsewhere, the group is forced back into step.
		if (eventLogPanel2.activeSelf)
		{
			eventLogPanel2.SetActive (false);
			eventLogPanel3.SetActive (false);
			eventLogPanel4.SetActive (false);
			toggleText.text = "+";
		}
		else
		{
			eventLogPanel2.SetActive (true);
			eventLogPanel3.SetActive (true);
			eventLogPanel4.SetActive (true);
			toggleText.text = "-";
		}
	}

	public virtual void findDataController () 
	{
		var dataControllerObject = GameObject.FindWithTag ("Data Controller");
		if (dataControllerObject != null)
		{
			dataCtrl = (DataController) dataControllerObject.GetComponent (typeof(DataController));
		}
		if (dataCtrl == null)
		{
			Debug.Log ("Cannot find 'DataController' script");
		}
	}
}
