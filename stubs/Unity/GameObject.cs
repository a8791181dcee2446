// Stand-in for UnityEngine.GameObject: a named, tagged node of the scene tree holding components.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		bool activeFlag = true;

		public string tag = "Untagged";

		public GameObject() : this("New Game Object")
		{
		}

		public GameObject(string name)
		{
			this.name = name;
			Attach(new Transform());
			EngineHost.objects.Add(this);
		}

		// For clones: the components come from the original.
		GameObject(bool unused)
		{
			EngineHost.objects.Add(this);
		}

		public Transform transform
		{
			get { return (Transform)components[0]; }
		}

		public GameObject gameObject
		{
			get { return this; }
		}

		public bool activeSelf
		{
			get { return activeFlag; }
		}

		// Unity's old name for activeSelf and SetActive.
		public bool active
		{
			get { return activeFlag; }
			set { SetActive(value); }
		}

		internal bool activeInHierarchy
		{
			get { return !destroyed && activeFlag && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}

		public void SetActive(bool value)
		{
			activeFlag = value;
			if (activeInHierarchy)
				EngineHost.AwakeTree(this);
		}

		void Attach(Component c)
		{
			c.go = this;
			components.Add(c);
		}

		public T AddComponent<T>() where T : Component
		{
			T c = (T)Activator.CreateInstance(typeof(T), true);
			Attach(c);
			if (activeInHierarchy && c is MonoBehaviour mb)
				EngineHost.Awake(mb);
			return c;
		}

		public T GetComponent<T>()
		{
			foreach (Component c in components)
				if (c is T t)
					return t;
			return default(T);
		}

		public T[] GetComponents<T>()
		{
			List<T> found = new List<T>();
			foreach (Component c in components)
				if (c is T t)
					found.Add(t);
			return found.ToArray();
		}

		// Like Unity, skips inactive objects.
		public T[] GetComponentsInChildren<T>()
		{
			List<T> found = new List<T>();
			CollectInChildren(transform, found);
			return found.ToArray();
		}

		static void CollectInChildren<T>(Transform t, List<T> found)
		{
			if (!t.gameObject.activeInHierarchy)
				return;
			found.AddRange(t.gameObject.GetComponents<T>());
			foreach (Transform child in t.children)
				CollectInChildren(child, found);
		}

		// Calls the method on every MonoBehaviour of this object, as Unity's SendMessage does.
		public void SendMessage(string methodName, object value = null)
		{
			SendMessage(methodName, value, true);
		}

		internal void SendMessage(string methodName, object value, bool requireReceiver)
		{
			if (!activeInHierarchy)
				return;
			bool received = false;
			foreach (Component c in components.ToArray())
				if (c is MonoBehaviour mb && EngineHost.CallMessage(mb, methodName, value))
					received = true;
			if (!received && requireReceiver)
				Debug.LogError("SendMessage " + methodName + " has no receiver!");
		}

		public static GameObject Find(string name)
		{
			foreach (GameObject go in EngineHost.objects.ToArray())
			{
				if (!go.activeInHierarchy)
					continue;
				if (name.Contains("/"))
				{
					if (go.transform.parent != null)
						continue;
					string path = name.TrimStart('/');
					int slash = path.IndexOf('/');
					if (go.name != path.Substring(0, slash))
						continue;
					Transform t = go.transform.Find(path.Substring(slash + 1));
					if (t != null && t.gameObject.activeInHierarchy)
						return t.gameObject;
				}
				else if (go.name == name)
					return go;
			}
			return null;
		}

		/// <summary>
		/// A tag that no object carries gives null here, whether or not the tag is defined, while
		/// Unity throws a UnityException when the tag is not defined in its tag list.
		/// </summary>
		public static GameObject FindGameObjectWithTag(string tag)
		{
			foreach (GameObject go in EngineHost.objects)
				if (go.tag == tag && go.activeInHierarchy)
					return go;
			return null;
		}

		internal static GameObject CloneTree(GameObject original)
		{
			Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
			GameObject copy = CopyTree(original, map);
			copy.name = original.name + "(Clone)";
			foreach (Object clone in map.Values)
				if (clone is Component c && !(c is Transform))
					CopyFields(c, map);
			if (copy.activeInHierarchy)
				EngineHost.AwakeTree(copy);
			return copy;
		}

		static GameObject CopyTree(GameObject original, Dictionary<Object, Object> map)
		{
			GameObject copy = new GameObject(true);
			copy.name = original.name;
			copy.tag = original.tag;
			copy.activeFlag = original.activeFlag;
			map[original] = copy;
			foreach (Component c in original.components)
			{
				Component cc = c.CloneFor(copy);
				copy.components.Add(cc);
				map[c] = cc;
			}
			foreach (Transform child in original.transform.children)
			{
				GameObject childCopy = CopyTree(child.gameObject, map);
				childCopy.transform.parentTransform = copy.transform;
				copy.transform.children.Add(childCopy.transform);
			}
			return copy;
		}
	}
}
