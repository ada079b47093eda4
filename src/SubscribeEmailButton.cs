/*
 * Opens the device's mail client with a prefilled subscription message by building a mailto URI
 * from a fixed address plus a URL-escaped subject and body.
 */
using System;
using UnityEngine;

[Serializable]
public class SubscribeEmailButton : MonoBehaviour
{
	public DataController dataCtrl;

	public virtual void Awake()
	{
		FindDataController();
	}

	public virtual void OnClick()
	{
		dataCtrl.PlayButtonSound();
		SendEmail();
	}

	public virtual void SendEmail()
	{
		string address = "news@samplestudio.example";
		string subject = MyEscapeURL("Subscription to news from SampleStudio");
		string body = MyEscapeURL("I want to get:\n\n- news about Noble Trouble!\n- news about other games from developer SampleStudio!\n\nI want to know about your future products!");
		Application.OpenURL("mailto:" + address + "?subject=" + subject + "&body=" + body);
		Debug.Log("mailto:" + address + "?subject=" + subject + "&body=" + body);
	}

	public virtual string MyEscapeURL(string url)
	{
		// EscapeURL turns spaces into "+", which mail clients would show literally; literal plus
		// signs are already encoded as %2B, so this Replace only converts the spaces to %20.
		return WWW.EscapeURL(url).Replace("+", "%20");
	}

	public virtual void FindDataController()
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
