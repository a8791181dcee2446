/*
 * Destroys its own GameObject on request; Init accepts a target and a lifetime but does nothing
 * with them.
 */
using UnityEngine;

public class UILabelMover : MonoBehaviour
{
	public void Init(Vector3 newTarget, float lifeTime)
	{
	}

	public void DestroyItself()
	{
		UnityEngine.Object.Destroy(base.gameObject);
	}
}
