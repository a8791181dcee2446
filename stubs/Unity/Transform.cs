// Stand-in for UnityEngine.Transform: place, turn and size of a GameObject, its parent and children.
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>
	/// Holds local values and a child list, and works out world position, rotation and scale up the
	/// parent chain; setting parent keeps the world values and wakes an active tree. Only these
	/// members exist, and lossyScale is internal here, where Unity's is public.
	/// </summary>
	public class Transform : Component
	{
		internal Transform parentTransform;
		internal readonly List<Transform> children = new List<Transform>();

		public Vector3 localPosition;
		public Quaternion localRotation = Quaternion.identity;
		public Vector3 localScale = Vector3.one;

		internal override Component CloneFor(GameObject owner)
		{
			Transform t = new Transform();
			t.go = owner;
			t.localPosition = localPosition;
			t.localRotation = localRotation;
			t.localScale = localScale;
			return t;
		}

		// Setting the parent keeps the world place, turn and size, as in Unity.
		public Transform parent
		{
			get { return parentTransform; }
			set
			{
				Vector3 pos = position;
				Quaternion rot = rotation;
				Vector3 scale = lossyScale;
				if (parentTransform != null)
					parentTransform.children.Remove(this);
				parentTransform = value;
				if (value != null)
					value.children.Add(this);
				position = pos;
				rotation = rot;
				localScale = value == null ? scale : Vector3.Divide(scale, value.lossyScale);
				if (gameObject.activeInHierarchy)
					EngineHost.AwakeTree(gameObject);
			}
		}

		internal Vector3 lossyScale
		{
			get { return parentTransform == null ? localScale : Vector3.Scale(parentTransform.lossyScale, localScale); }
		}

		public Vector3 position
		{
			get { return parentTransform == null ? localPosition : parentTransform.position + Quaternion.Mul(parentTransform.rotation, Vector3.Scale(parentTransform.lossyScale, localPosition)); }
			set { localPosition = parentTransform == null ? value : Vector3.Divide(Quaternion.Mul(Quaternion.Inverse(parentTransform.rotation), value - parentTransform.position), parentTransform.lossyScale); }
		}

		public Quaternion rotation
		{
			get { return parentTransform == null ? localRotation : Quaternion.Mul(parentTransform.rotation, localRotation); }
			set { localRotation = parentTransform == null ? value : Quaternion.Mul(Quaternion.Inverse(parentTransform.rotation), value); }
		}

		public Vector3 forward
		{
			get { return Quaternion.Mul(rotation, new Vector3(0f, 0f, 1f)); }
		}

		public Vector3 up
		{
			get { return Quaternion.Mul(rotation, new Vector3(0f, 1f, 0f)); }
		}

		// Turns by Euler angles in degrees about the object's own axes.
		public void Rotate(Vector3 eulerAngles)
		{
			localRotation = Quaternion.Mul(localRotation, Quaternion.Euler(eulerAngles.x, eulerAngles.y, eulerAngles.z));
		}

		public void Rotate(float xAngle, float yAngle, float zAngle)
		{
			Rotate(new Vector3(xAngle, yAngle, zAngle));
		}

		public int childCount
		{
			get { return children.Count; }
		}

		public Transform GetChild(int index)
		{
			return children[index];
		}

		// Finds a descendant by a path of child names, "a/b/c".
		public Transform Find(string path)
		{
			Transform t = this;
			foreach (string childName in path.Split('/'))
			{
				Transform next = null;
				foreach (Transform child in t.children)
					if (child.name == childName)
					{
						next = child;
						break;
					}
				if (next == null)
					return null;
				t = next;
			}
			return t;
		}

		public Transform FindChild(string path)
		{
			return Find(path);
		}
	}
}
