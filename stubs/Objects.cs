// Stand-in for the game engine (not the engine itself): objects, components and the scene they
// live in, with only the members that the scripts in src/ and the example call.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Object
	{
		public string name;

		/// <summary>Clones the component's GameObject with its children and components.</summary>
		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Component
		{
			// The clone keeps the original's name and ignores position and rotation, unlike Unity,
			// which appends "(Clone)" to the name and places the copy at the given position and
			// rotation.
			return (T)original.gameObject.Clone(null).GetComponent(typeof(T));
		}

		public static void Destroy(Object target)
		{
			// Only a GameObject can be destroyed in this stub, and it leaves the scene at once.
			// Unity also destroys components, and it does so after the current Update loop.
			GameObject gameObject = (GameObject)target;
			gameObject.transform.SetParent(null, false);
			Loop.Remove(gameObject);
		}

		public static void DontDestroyOnLoad(Object target)
		{
			((GameObject)target).kept = true;
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }

		public Transform transform => gameObject.transform;

		public T GetComponent<T>() => gameObject.GetComponent<T>();

		internal Component CopyTo(GameObject owner)
		{
			Component copy = (Component)MemberwiseClone();
			copy.gameObject = owner;
			return copy;
		}
	}

	public class MonoBehaviour : Component
	{
	}

	public class Transform : Component
	{
		internal readonly List<Transform> children = new List<Transform>();

		public Transform parent { get; private set; }

		public Transform GetChild(int index) => children[index];

		public void SetParent(Transform newParent, bool worldPositionStays)
		{
			parent?.children.Remove(this);
			parent = newParent;
			newParent?.children.Add(this);
		}
	}

	public class RectTransform : Component
	{
		public Vector2 anchoredPosition;
		public Vector2 sizeDelta;
	}

	/// <summary>A new GameObject joins the scene that is being built or played.</summary>
	public sealed class GameObject : Object
	{
		public string tag = "Untagged";
		public readonly Transform transform;
		internal readonly List<Component> components = new List<Component>();
		internal bool kept;
		internal bool inScene = true;
		private bool active = true;

		public GameObject(string name)
		{
			this.name = name;
			transform = AddComponent<Transform>();
			Loop.objects.Add(this);
		}

		public bool activeSelf => active;

		public bool activeInHierarchy => active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

		public void SetActive(bool value) => active = value;

		public T AddComponent<T>() where T : Component, new()
		{
			T component = new T();
			component.gameObject = this;
			components.Add(component);
			return component;
		}

		public T GetComponent<T>() => (T)(object)GetComponent(typeof(T));

		public Component GetComponent(Type type) => components.Find(type.IsInstanceOfType);

		public static GameObject FindWithTag(string tag) => Loop.objects.Find(o => o.tag == tag && o.activeInHierarchy);

		public static GameObject FindGameObjectWithTag(string tag) => FindWithTag(tag);

		public static GameObject[] FindGameObjectsWithTag(string tag) => Loop.objects.FindAll(o => o.tag == tag && o.activeInHierarchy).ToArray();

		internal GameObject Clone(Transform parent)
		{
			GameObject copy = new GameObject(name) { tag = tag, active = active };
			foreach (Component component in components)
			{
				if (!(component is Transform))
					copy.components.Add(component.CopyTo(copy));
			}
			foreach (Transform child in transform.children)
				child.gameObject.Clone(copy.transform);
			copy.transform.SetParent(parent, false);
			return copy;
		}

		internal GameObject root => transform.parent == null ? this : transform.parent.gameObject.root;
	}
}
