using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Plays the example's scenes from main_menu with typed commands, on a save folder of its own.
/// </summary>
public abstract class Play : IDisposable
{
	protected readonly string folder = Path.Combine(Path.GetTempPath(), "scripts-test-" + Guid.NewGuid().ToString("N"));
	protected string log = "";

	protected Play()
	{
		Program.Start(folder);
	}

	public void Dispose() => Directory.Delete(folder, true);

	/// <summary>Runs the commands; returns what they printed, and keeps the engine's log in log.</summary>
	protected string Run(params string[] commands) => Capture(output =>
	{
		foreach (string command in commands)
			Program.Execute(command, output);
	});

	/// <summary>Starts the program anew on the same save folder.</summary>
	protected void Restart() => Capture(output => Program.Start(folder));

	private string Capture(Action<TextWriter> action)
	{
		StringWriter output = new StringWriter(), error = new StringWriter();
		TextWriter stdout = Console.Out, stderr = Console.Error;
		Console.SetOut(output);
		Console.SetError(error);
		try
		{
			action(output);
		}
		finally
		{
			Console.SetOut(stdout);
			Console.SetError(stderr);
		}
		log = error.ToString();
		return output.ToString();
	}

	protected string Scene => Run("show").Split('\n')[0];

	protected string TextOf(string name) => Find<Text>(name).text;

	protected bool CanPress(string name) => Run("show").Contains("\n" + name + " [can be pressed]");

	protected bool Shown(string name) => Find<Text>(name).gameObject.activeInHierarchy;

	protected T Find<T>(string name) => Loop.sceneObjects.Where(o => o.name == name).Select(o => o.GetComponent<T>()).First(c => c != null);

	protected DataController Data => GameObject.FindWithTag("Data Controller").GetComponent<DataController>();

	protected GameController Game => GameObject.FindWithTag("GameController").GetComponent<GameController>();

	/// <summary>From main_menu to a new game at difficulty 1.</summary>
	protected void NewGame() => Run("click Play", "click Difficulty 1");

	/// <summary>Builds on a chosen free tile: category is the purchase button of its list, building that of the building.</summary>
	protected void Build(int tile, int category, int building) => Run("click Tile " + tile, "click Purchase " + category, "click Purchase " + building);
}
