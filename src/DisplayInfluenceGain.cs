/*
 * Shows the influence gain bonus as text. It finds the persistent DataController in Start and
 * rereads influenceGainFactor every frame, so changes appear without reloading the scene.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

 
 
 
    [global::System.Serializable]
public class DisplayInfluenceGain : MonoBehaviour
{
    public DataController dataCtrl;
    
    public virtual void  Awake()
    {
    }
    
    public virtual void  Start()
    {
        findDataController();
    }
    
    public virtual void  Update()
    {
        // Multiplication binds before string concatenation, so a factor of 3 shows "+30%" rather
        // than "+310%".
        GetComponent<Text>().text = "Bonus influence gain: +" + dataCtrl.influenceGainFactor * 10 + "%";
    }
    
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
