// Stand-in for UnityEngine's Renderer, Material, Mesh, MeshFilter, Camera, ParticleSystem, Animation and colliders: they hold their values; nothing is drawn.
namespace UnityEngine
{
	public class Material : Object
	{
		public int renderQueue = 2000;

		// For the host, which has no asset files: a scene's material.
		public Material()
		{
		}

		public Material(Material source)
		{
			name = source.name;
			renderQueue = source.renderQueue;
		}
	}

	public class Renderer : Component
	{
		Material instance;

		public Material sharedMaterial;

		// Reading it makes the renderer its own copy of the shared material, once, as in Unity.
		public Material material
		{
			get
			{
				if (instance == null && sharedMaterial != null)
				{
					instance = new Material(sharedMaterial);
					instance.name = sharedMaterial.name + " (Instance)";
					sharedMaterial = instance;
				}
				return instance;
			}
			set
			{
				instance = value;
				sharedMaterial = value;
			}
		}
	}

	public class Mesh : Object
	{
		Vector3[] points = new Vector3[0];

		// Copies both ways, as in Unity.
		public Vector3[] vertices
		{
			get { return (Vector3[])points.Clone(); }
			set { points = (Vector3[])value.Clone(); }
		}
	}

	public class MeshFilter : Component
	{
		public Mesh mesh;
	}

	public class Camera : Behaviour
	{
	}

	public class ParticleSystem : Component
	{
		public float startSize = 1f;

		public void Play()
		{
		}
	}

	public class Animation : Behaviour
	{
		public void Stop()
		{
		}
	}

	public class Collider : Component
	{
		public bool enabled = true;
	}

	public class BoxCollider : Collider
	{
		public Vector3 size = Vector3.one;
	}
}
