/*
 * Shows the GameController's influence value as text, rewriting the Text component on this
 * GameObject every frame from a controller found by tag in Start.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

[Serializable]
public class InfluenceDisplayController : MonoBehaviour
{
	public GameController gameController;

	public virtual void Awake()
	{
	}

	public virtual void Start()
	{
		gameController = GameObject.FindGameObjectWithTag("GameController").GetComponent<GameController>();
	}

	public virtual void Update()
	{
		GetComponent<Text>().text = "Influence: " + gameController.influence;
	}

	public virtual void Main()
	{
	}
}
