/*
 * Handles menu button clicks: each action plays a DataController sound, then changes the scene,
 * resets or saves data, quits, or opens an external page. The DataController is looked up by tag
 * in Start, so the handlers rely on that object existing in the scene.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;

[Serializable]
public class MenuButtonController : MonoBehaviour
{
	public DataController dataCtrl;

	public string loadLevel;

	public virtual void Start()
	{
		findDataController();
	}

	public virtual void Update()
	{
	}

	public virtual void LoadLevel()
	{
		dataCtrl.PlayButtonSound();
		SceneManager.LoadScene(loadLevel);
	}

	public virtual void LoadGame()
	{
		dataCtrl.PlayButtonSound();
		// A game in progress resumes directly; otherwise the player goes through difficulty
		// selection first.
		if (dataCtrl.gameInProgress)
		{
			SceneManager.LoadScene("game_mode");
		}
		else
		{
			SceneManager.LoadScene("difficulty_menu");
		}
	}

	public virtual void DeleteSave()
	{
		dataCtrl.PlayDramaticSound();
		dataCtrl.HardReset();
		SceneManager.LoadScene("main_menu");
	}

	public virtual void WonGame()
	{
		dataCtrl.PlayDramaticSound();
		// Clearing and saving before the scene switch persists the reset state for the next
		// session.
		dataCtrl.Clear();
		dataCtrl.Save();
		SceneManager.LoadScene("won_game");
	}

	public virtual void QuitApp()
	{
		dataCtrl.PlayButtonSound();
		Application.Quit();
	}

	public virtual void MoreFromThisDev()
	{
		dataCtrl.PlayButtonSound();
		Application.OpenURL("https://play.google.com/store/apps/developer?id=SampleStudio");
	}

	public virtual void RateThisApp()
	{
		dataCtrl.PlayButtonSound();
		Application.OpenURL("market://details?id=samplestudio.nobletrouble");
	}

	public virtual void SaveAndLoadLevel()
	{
		dataCtrl.PlayButtonSound();
		// LoadScene takes effect after the current frame, so the Save below still runs.
		SceneManager.LoadScene(loadLevel);
		dataCtrl.Save();
	}

	public virtual void findDataController()
	{
		// If no tagged object exists, dataCtrl keeps its inspector value, possibly null, and only
		// a log message is written.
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
