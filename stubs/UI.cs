// Stand-in for the game engine's UI and scene types (not the engine itself), with only the members
// that the scripts in src/ and the example call.
using System;

namespace UnityEngine.UI
{
	public struct ColorBlock
	{
		public Color normalColor;
	}

	public class Text : Component
	{
		public string text = "";
		public int fontSize;
		public Color color;
	}

	public class Image : Component
	{
		public Color color;
	}

	/// <summary>onClick is what a press calls; the host presses a button.</summary>
	public class Button : Component
	{
		public bool interactable = true;
		public ColorBlock colors;
		public Action onClick;
	}
}

namespace UnityEngine.SceneManagement
{
	public struct Scene
	{
		public string name;
	}

	public static class SceneManager
	{
		/// <summary>Takes effect at the end of the frame.</summary>
		public static void LoadScene(string sceneName) => Loop.pendingScene = sceneName;

		public static Scene GetActiveScene() => new Scene { name = Loop.activeScene };
	}
}
