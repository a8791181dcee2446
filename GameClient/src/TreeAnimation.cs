/*
 * Sways a sprite and its shadow by shifting the x of the first two vertices of each mesh through
 * one sine period per cycle. Each burst runs count cycles at a random speed and force, easing in
 * on the first cycle and out on the last. After a burst it waits a random pause before rolling new
 * values. Update writes vertices only on some frames, and nothing moves on snow terrain.
 */
using System;
using UnityEngine;

[AddComponentMenu("Jalvovik/Misc/TreeAnimation")]
public class TreeAnimation : MonoBehaviour
{
	private Mesh mesh;

	private Vector3[] vertices;

	private Vector3[] originalVertices;

	private Mesh shadowMesh;

	private Vector3[] shadowVertices;

	private Vector3[] originalShadowVertices;

	private float lerpValue;

	private int count;

	private int originalCount;

	private float speed;

	private float originalSpeed;

	private float force;

	private float pauseTime;

	private int updateCounter;

	private int minCount = 1;

	private int maxCount = 3;

	private float minSpeed = 0.3f;

	private float maxSpeed = 0.6f;

	private float minForce = 0.04f;

	private float maxForce = 0.08f;

	private float minPauseTime = 0.5f;

	private float maxPauseTime = 1.5f;

	private float accelerationStopRange = 0.2f;

	private float accelerationMinValue = 0.2f;

	private float brakeStartRange = 0.8f;

	private float brakeMinValue = 0.2f;

	/// <summary>
	/// On low iPhone generations the component removes itself. The shadow mesh is found four
	/// parents up under Shadow/SpriteChild, so that hierarchy must exist. About half the instances
	/// start with a burst of 1 or 2 cycles, because the int Random.Range excludes maxCount; the
	/// rest start paused. updateCounter starts at -1, 0 or 1 to stagger which frames write
	/// vertices.
	/// </summary>
	private void Start()
	{
		if (Functions.IsLowiPhoneGeneration())
		{
			UnityEngine.Object.Destroy(base.gameObject.GetComponent<TreeAnimation>());
		}
		else
		{
			mesh = base.gameObject.GetComponent<MeshFilter>().mesh;
			originalVertices = mesh.vertices;
			vertices = mesh.vertices;
			shadowMesh = base.transform.parent.parent.parent.parent.Find("Shadow/SpriteChild").GetComponent<MeshFilter>().mesh;
			originalShadowVertices = shadowMesh.vertices;
			shadowVertices = shadowMesh.vertices;
			speed = UnityEngine.Random.Range(minSpeed, maxSpeed);
			originalSpeed = speed;
			force = UnityEngine.Random.Range(minForce, maxForce);
			if (UnityEngine.Random.value > 0.5f)
			{
				count = UnityEngine.Random.Range(minCount, maxCount);
				originalCount = count;
			}
			pauseTime = UnityEngine.Random.Range(minPauseTime, maxPauseTime);
			updateCounter = UnityEngine.Random.Range(-1, 2);
		}
	}

	private void Update()
	{
		if (!(GVar.Instance.GetCurrentBase() == null) && GVar.Instance.GetCurrentBase().terrainType != Base.TerrainType.Snow)
		{
			if (count > 0)
			{
				// lerpValue advances every frame, but vertices are rewritten only when
				// updateCounter reaches a multiple of 4. It then resets to 1, so after the first
				// write, one frame in three writes.
				lerpValue += UnityEngine.Time.deltaTime * speed;
				updateCounter++;
				if (updateCounter % 4 == 0)
				{
					updateCounter = 1;
					for (int i = 0; i < 2; i++)
					{
						vertices[i].x = originalVertices[i].x + Mathf.Sin(Mathf.Lerp(0f, (float)Math.PI * 2f, lerpValue)) * force;
						shadowVertices[i].x = originalShadowVertices[i].x + Mathf.Sin(Mathf.Lerp(0f, (float)Math.PI * 2f, lerpValue)) * force;
					}
					mesh.vertices = vertices;
					shadowMesh.vertices = shadowVertices;
					if (lerpValue < accelerationStopRange && count == originalCount)
					{
						// Ease-in on the first cycle: at lerpValue 0.1, speed is originalSpeed *
						// Lerp(0.2, 1, 0.5), which is 0.6 * originalSpeed.
						speed = originalSpeed * Mathf.Lerp(accelerationMinValue, 1f, lerpValue / accelerationStopRange);
					}
					else if (lerpValue > brakeStartRange && count == 1)
					{
						// Ease-out on the last cycle: at lerpValue 0.9 the factor is Lerp(0.2, 1,
						// 0.5) = 0.6, falling toward 0.2 as lerpValue reaches 1.
						speed = originalSpeed * Mathf.Lerp(brakeMinValue, 1f, (1f - lerpValue) / (1f - brakeStartRange));
					}
					else
					{
						speed = originalSpeed;
					}
					if (lerpValue >= 1f)
					{
						// Sin(2π) is about 0, so this returns both meshes to their rest positions
						// between cycles.
						lerpValue = 0f;
						count--;
						for (int j = 0; j < 2; j++)
						{
							vertices[j].x = originalVertices[j].x + Mathf.Sin((float)Math.PI * 2f) * force;
							shadowVertices[j].x = originalShadowVertices[j].x + Mathf.Sin((float)Math.PI * 2f) * force;
						}
						mesh.vertices = vertices;
						shadowMesh.vertices = shadowVertices;
					}
					if (count <= 0)
					{
						pauseTime = UnityEngine.Random.Range(minPauseTime, maxPauseTime);
					}
				}
			}
			else
			{
				pauseTime -= UnityEngine.Time.deltaTime;
				if (pauseTime <= 0f)
				{
					// The pause is over, so a new burst starts with a fresh random count, speed
					// and force.
					count = UnityEngine.Random.Range(minCount, maxCount);
					originalCount = count;
					speed = UnityEngine.Random.Range(minSpeed, maxSpeed);
					originalSpeed = speed;
					force = UnityEngine.Random.Range(minForce, maxForce);
					lerpValue = 0f;
					updateCounter = 1;
				}
			}
		}
	}
}
