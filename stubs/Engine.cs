// Stand-in for the game engine (not the engine itself): values, time, logging, preferences and the
// application, with only the members that the scripts in src/ and the example call.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;

namespace UnityEngine
{
	public struct Vector2
	{
		public float x, y;

		public Vector2(float x, float y)
		{
			this.x = x;
			this.y = y;
		}
	}

	public struct Vector3
	{
		public float x, y, z;

		public Vector3(float x, float y, float z)
		{
			this.x = x;
			this.y = y;
			this.z = z;
		}
	}

	public struct Quaternion
	{
		public static Quaternion identity => new Quaternion();
	}

	public struct Color
	{
		public float r, g, b, a;

		public Color(float r, float g, float b, float a)
		{
			this.r = r;
			this.g = g;
			this.b = b;
			this.a = a;
		}
	}

	public static class Mathf
	{
		public static float Pow(float f, float p) => (float)Math.Pow(f, p);
	}

	public static class Random
	{
		private static readonly System.Random generator = new System.Random();

		/// <summary>The upper bound is excluded.</summary>
		public static int Range(int min, int max) => min < max ? generator.Next(min, max) : min;

		public static float Range(float min, float max) => min + (float)generator.NextDouble() * (max - min);
	}

	public static class Time
	{
		public static float deltaTime { get; internal set; }
	}

	public static class Screen
	{
		public static int sleepTimeout;
	}

	public static class Debug
	{
		public static void Log(object message) => Console.Error.WriteLine(message);
	}

	public static class Application
	{
		/// <summary>The save folder, set by the host program.</summary>
		public static string persistentDataPath { get; set; }

		public static void Quit() => Loop.quitRequested = true;

		public static void OpenURL(string url) => Console.WriteLine("Opening " + url);
	}

	/// <summary>Keeps its values in a file in Application.persistentDataPath, so a restart keeps them.</summary>
	public static class PlayerPrefs
	{
		private static Dictionary<string, int> values;
		private static string loadedFrom;

		private static string path => Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt");

		private static Dictionary<string, int> Values
		{
			get
			{
				if (loadedFrom != path)
				{
					loadedFrom = path;
					values = !File.Exists(path) ? new Dictionary<string, int>()
						: File.ReadAllLines(path).Select(l => l.Split('=')).ToDictionary(p => p[0], p => int.Parse(p[1]));
				}
				return values;
			}
		}

		public static int GetInt(string key) => Values.TryGetValue(key, out int value) ? value : 0;

		public static bool HasKey(string key) => Values.ContainsKey(key);

		public static void SetInt(string key, int value)
		{
			Values[key] = value;
			File.WriteAllLines(path, values.Select(p => p.Key + "=" + p.Value));
		}
	}

	public class WWW
	{
		/// <summary>Form-style escaping: a space becomes '+'.</summary>
		public static string EscapeURL(string s) => WebUtility.UrlEncode(s);
	}

	public class AudioClip : Object
	{
		public float length;

		public AudioClip(string name, float length)
		{
			this.name = name;
			this.length = length;
		}
	}

	/// <summary>Plays nothing: it logs the clip it starts or stops.</summary>
	public class AudioSource : Component
	{
		public AudioClip clip;
		public float volume;
		private bool playing;

		public void Play()
		{
			playing = true;
			Debug.Log("Playing " + clip?.name);
		}

		public void Stop()
		{
			if (playing)
				Debug.Log("Stopped " + clip?.name);
			playing = false;
		}
	}
}
