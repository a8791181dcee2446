// Stand-in for UnityEngine.Object: names, Instantiate, Destroy, and "a destroyed object equals null".
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		internal bool destroyed;
		string objectName = "";

		public virtual string name
		{
			get { return objectName; }
			set { objectName = value; }
		}

		static bool IsNull(Object o)
		{
			return ReferenceEquals(o, null) || o.destroyed;
		}

		public static implicit operator bool(Object o)
		{
			return !IsNull(o);
		}

		public static bool operator ==(Object a, Object b)
		{
			if (IsNull(a) || IsNull(b))
				return IsNull(a) && IsNull(b);
			return ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b)
		{
			return !(a == b);
		}

		public override bool Equals(object other)
		{
			return other is Object o ? ReferenceEquals(this, o) : other == null && destroyed;
		}

		public override int GetHashCode()
		{
			return base.GetHashCode();
		}

		public override string ToString()
		{
			return name + " (" + GetType().Name + ")";
		}

		// Removed at the end of the frame, after OnDestroy.
		public static void Destroy(Object obj)
		{
			EngineHost.Destroy(obj, false);
		}

		public static void DestroyImmediate(Object obj)
		{
			EngineHost.Destroy(obj, true);
		}

		// There is one scene only, so nothing is unloaded.
		public static void DontDestroyOnLoad(Object target)
		{
		}

		public static Object Instantiate(Object original)
		{
			if (original is GameObject go)
				return GameObject.CloneTree(go);
			if (original is Component c)
			{
				GameObject copy = GameObject.CloneTree(c.gameObject);
				return copy.components[c.gameObject.components.IndexOf(c)];
			}
			Object clone = (Object)original.MemberwiseClone();
			clone.name = original.name + "(Clone)";
			return clone;
		}

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			Object clone = Instantiate(original);
			Transform t = clone is GameObject go ? go.transform : ((Component)clone).transform;
			t.position = position;
			t.rotation = rotation;
			return clone;
		}

		// A clone's fields are copied as Unity's serializer copies them: references into the cloned
		// tree point at the copies, and lists and arrays are copied rather than shared.
		internal static void CopyFields(object clone, Dictionary<Object, Object> map)
		{
			for (Type t = clone.GetType(); t != null && t != typeof(Object); t = t.BaseType)
			{
				// Private fields are remapped as well, while Unity's serializer leaves out private
				// fields that lack SerializeField.
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					object v = f.GetValue(clone);
					if (v is Object o && map.TryGetValue(o, out Object mapped))
						f.SetValue(clone, mapped);
					else if (v is Array a)
						f.SetValue(clone, MapList((IList)a.Clone(), map));
					else if (v is IList list && v.GetType().IsGenericType && f.FieldType.IsAssignableFrom(v.GetType()))
						f.SetValue(clone, MapList((IList)Activator.CreateInstance(v.GetType(), list), map));
				}
			}
		}

		static IList MapList(IList list, Dictionary<Object, Object> map)
		{
			for (int i = 0; i < list.Count; i++)
				if (list[i] is Object o && map.TryGetValue(o, out Object mapped))
					list[i] = mapped;
			return list;
		}
	}

	[AttributeUsage(AttributeTargets.Class)]
	public sealed class AddComponentMenu : Attribute
	{
		public AddComponentMenu(string menuName)
		{
		}
	}

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class HideInInspector : Attribute
	{
	}
}
