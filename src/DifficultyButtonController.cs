/*
 * Drives one difficulty button. On Awake it finds the persistent DataController and disables the
 * button for levels above 1 unless premium is set. StartGame resets the run through Clear, records
 * the chosen level and loads the game scene.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

 
 
 
    [global::System.Serializable]
public class DifficultyButtonController : MonoBehaviour
{
    public DataController dataCtrl;
    public int difficulty;
    
    public virtual void  Awake()
    {
        findDataController();
        
        GetComponent<Button>().interactable = true;
        
        // Level 1 is always clickable. Premium is read only once, here, so a purchase made while
        // this scene is open does not enable the button.
        if(difficulty > 1)
            if (dataCtrl.premium)
                GetComponent<Button>().interactable = true;
            else
                GetComponent<Button>().interactable = false;
    }
    
    public virtual void  Start()
    {
    }
    
    public virtual void  Update()
    {
    }
    
    public virtual void  StartGame()
    {
        dataCtrl.PlayButtonSound();
        
        dataCtrl.Clear();
        dataCtrl.gameInProgress = true;
        dataCtrl.difficulty = difficulty;
        
        SceneManager.LoadScene("game_mode");
    }
    
    /// <summary>
    /// Logs instead of throwing when no tagged object or component is found, and leaves dataCtrl as
    /// it was.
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
