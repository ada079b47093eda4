/*
 * Drives the premium purchase button: Awake fills default labels, caches the Button and the Text
 * on its first child, and finds the DataController, so Start can call CheckPremium, which picks
 * one of three labels from the premium and tripleInfluence flags. The other handlers mirror the
 * menu actions, playing a sound before each scene change, reset, quit or external link.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

[Serializable]
public class PremiumButton : MonoBehaviour
{
	public DataController dataCtrl;

	public string loadLevel;

	public Button button;

	public Text bText;

	public string strPremium;

	public string strTripleInfluence;

	public string strAllPurchased;

	public virtual void Awake()
	{
		// Only an exactly empty inspector value is replaced by the default; any other text is
		// kept.
		strPremium = strPremium == string.Empty ? "Premium" : strPremium;
		strTripleInfluence = strTripleInfluence == string.Empty ? "Permanently triple\nyour Influence gain!" : strTripleInfluence;
		strAllPurchased = strAllPurchased == string.Empty ? "Thank you so much\nfor your support! =]" : strAllPurchased;
		button = GetComponent<Button>();
		// Requires the button's first child to carry a Text component.
		bText = button.transform.GetChild(0).GetComponent<Text>();
		findDataController();
	}

	public virtual void Start()
	{
		CheckPremium();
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
		dataCtrl.Clear();
		dataCtrl.Save();
		SceneManager.LoadScene("main_menu");
	}

	public virtual void WonGame()
	{
		dataCtrl.PlayDramaticSound();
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
		// The scene switch happens after this frame, so the save still runs.
		SceneManager.LoadScene(loadLevel);
		dataCtrl.Save();
	}

	public virtual void CheckPremium()
	{
		// Three states: not premium shows the large premium label and stays clickable; premium
		// without triple influence offers that upgrade; with both purchased it shows a thank-you
		// and disables the button.
		if (dataCtrl.premium)
		{
			if (dataCtrl.tripleInfluence)
			{
				bText.text = strAllPurchased;
				bText.fontSize = 18;
				button.interactable = false;
			}
			else
			{
				bText.text = strTripleInfluence;
				bText.fontSize = 18;
				button.interactable = true;
			}
		}
		else
		{
			bText.text = strPremium;
			bText.fontSize = 30;
			button.interactable = true;
		}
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
