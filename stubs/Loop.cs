// Stand-in for the game engine's player loop (not the engine itself): the host program builds each
// scene through buildScene and runs the frames; a scene load takes effect when the frame is over.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public static class Loop
	{
		internal static readonly List<GameObject> objects = new List<GameObject>();
		private static readonly HashSet<Component> awoken = new HashSet<Component>();
		private static readonly HashSet<Component> started = new HashSet<Component>();
		internal static string activeScene;
		internal static string pendingScene;
		private static Action<string> buildScene;
		private static readonly Dictionary<(Type, string), MethodInfo> callbacks = new Dictionary<(Type, string), MethodInfo>();

		/// <summary>The objects of the scene, those kept across loads included, in the order they were made.</summary>
		public static IReadOnlyList<GameObject> sceneObjects => objects;

		/// <summary>Set by Application.Quit; the host ends the run.</summary>
		public static bool quitRequested { get; internal set; }

		/// <summary>Forgets every object and starts anew in the first scene.</summary>
		public static void Start(string firstScene, Action<string> sceneBuilder)
		{
			objects.Clear();
			awoken.Clear();
			started.Clear();
			quitRequested = false;
			buildScene = sceneBuilder;
			Load(firstScene);
		}

		/// <summary>A scene asked for in the last frame is built first.</summary>
		public static void Frame(float deltaTime)
		{
			if (pendingScene != null)
				Load(pendingScene);
			Time.deltaTime = deltaTime;
			Call("Awake");
			Call("Start");
			Call("Update");
		}

		/// <summary>Takes a GameObject and its children out of the scene, as a prefab is.</summary>
		public static void Remove(GameObject gameObject)
		{
			objects.Remove(gameObject);
			gameObject.inScene = false;
			foreach (Transform child in gameObject.transform.children)
				Remove(child.gameObject);
		}

		private static void Load(string scene)
		{
			pendingScene = null;
			foreach (GameObject gameObject in objects.FindAll(o => !o.root.kept))
				Remove(gameObject);
			activeScene = scene;
			buildScene(scene);
			Call("Awake");
		}

		private static void Call(string callback)
		{
			foreach (GameObject gameObject in objects.ToArray())
			{
				foreach (Component component in gameObject.components.ToArray())
				{
					if (!(component is MonoBehaviour) || !gameObject.inScene || !gameObject.activeInHierarchy)
						continue;
					bool due = callback == "Awake" ? awoken.Add(component)
						: callback == "Start" ? awoken.Contains(component) && started.Add(component)
						: started.Contains(component);
					if (due)
						Invoke(component, callback);
				}
			}
		}

		private static void Invoke(Component component, string callback)
		{
			(Type, string) key = (component.GetType(), callback);
			if (!callbacks.TryGetValue(key, out MethodInfo method))
				callbacks[key] = method = key.Item1.GetMethod(callback, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes);
			try
			{
				method?.Invoke(component, null);
			}
			catch (TargetInvocationException e)
			{
				Debug.Log(e.InnerException);
			}
		}
	}
}
