/*
 * Shows and toggles the sound and music settings held in DataController; each toggle flips the
 * flag, stores it in PlayerPrefs as 1 or 0, plays the button sound and saves.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

[Serializable]
public class SettingsButtonController : MonoBehaviour
{
	public DataController dataCtrl;

	public Text currentSoundText;

	public Text currentMusicText;

	public virtual void Start()
	{
		findDataController();
		currentSoundText.text = (!dataCtrl.notMuted) ? "Sounds: OFF!" : "Sounds: ON!";
		currentMusicText.text = (!dataCtrl.musicNotMuted) ? "Music: OFF!" : "Music: ON!";
	}

	public virtual void Update()
	{
		// Rewritten every frame so the labels follow the flags right after a toggle.
		currentSoundText.text = (!dataCtrl.notMuted) ? "Sounds: OFF!" : "Sounds: ON!";
		currentMusicText.text = (!dataCtrl.musicNotMuted) ? "Music: OFF!" : "Music: ON!";
	}

	public virtual void SetGameSounds()
	{
		dataCtrl.notMuted = !dataCtrl.notMuted;
		PlayerPrefs.SetInt("notMuted", (!dataCtrl.notMuted) ? 0 : 1);
		dataCtrl.PlayButtonSound();
		dataCtrl.Save();
	}

	public virtual void SetGameMusic()
	{
		dataCtrl.musicNotMuted = !dataCtrl.musicNotMuted;
		PlayerPrefs.SetInt("musicNotMuted", (!dataCtrl.musicNotMuted) ? 0 : 1);
		dataCtrl.PlayButtonSound();
		dataCtrl.Save();
	}

	public virtual void findDataController()
	{
		// If the tagged object is missing, dataCtrl keeps its inspector value, and the text
		// updates in Start depend on it being set.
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
