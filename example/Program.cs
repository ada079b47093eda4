// The example program: it does the engine's part for the scripts in src/. Its first argument is the
// save folder; it reads typed commands from standard input, as the README tells:
// click NAME, wait SECONDS, show, quit.
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Program
{
	/// <summary>Game time of one frame, in seconds.</summary>
	public const float FrameTime = 0.02f;

	public static int Main(string[] args)
	{
		if (args.Length != 1)
		{
			Console.Error.WriteLine("usage: Example SAVE_FOLDER < commands");
			return 2;
		}
		Start(args[0]);
		string line;
		while (!Loop.quitRequested && (line = Console.ReadLine()) != null)
			Execute(line, Console.Out);
		return 0;
	}

	/// <summary>Uses saveFolder as Application.persistentDataPath and shows the first frame of main_menu.</summary>
	public static void Start(string saveFolder)
	{
		Directory.CreateDirectory(saveFolder);
		Application.persistentDataPath = saveFolder;
		Loop.Start("main_menu", Scenes.Build);
		Loop.Frame(FrameTime);
	}

	public static void Execute(string line, TextWriter output)
	{
		string[] words = line.Trim().Split(' ', 2);
		switch (words[0])
		{
			case "click":
				Click(words[1], output);
				break;
			case "wait":
				for (int frames = (int)Math.Round(float.Parse(words[1], CultureInfo.InvariantCulture) / FrameTime); frames > 0 && !Loop.quitRequested; frames--)
					Loop.Frame(FrameTime);
				break;
			case "show":
				Show(output);
				break;
			case "quit":
				Application.Quit();
				break;
			case "":
				break;
			default:
				output.WriteLine("unknown command: " + line);
				break;
		}
	}

	/// <summary>
	/// Two frames run after the press: the scripts set a button's state one frame after they
	/// change what it shows, and the player sees the second.
	/// </summary>
	private static void Click(string name, TextWriter output)
	{
		Button button = Loop.sceneObjects.FirstOrDefault(o => o.name == name && o.GetComponent<Button>() != null)?.GetComponent<Button>();
		if (button != null && button.gameObject.activeInHierarchy && button.interactable)
		{
			try
			{
				button.onClick?.Invoke();
			}
			catch (Exception e)
			{
				UnityEngine.Debug.Log(e);
			}
		}
		else
			output.WriteLine(name + " can't be pressed");
		Loop.Frame(FrameTime);
		Loop.Frame(FrameTime);
	}

	private static void Show(TextWriter output)
	{
		output.WriteLine("scene: " + SceneManager.GetActiveScene().name);
		foreach (GameObject gameObject in Loop.sceneObjects)
		{
			Text text = gameObject.GetComponent<Text>();
			if (text != null && gameObject.activeInHierarchy)
				output.WriteLine(gameObject.name + ": " + text.text?.Replace("\n", "\n    "));
		}
		foreach (GameObject gameObject in Loop.sceneObjects)
		{
			Button button = gameObject.GetComponent<Button>();
			if (button != null && gameObject.activeInHierarchy)
				output.WriteLine(gameObject.name + (button.interactable ? " [can be pressed]" : " [can't be pressed]"));
		}
	}
}
