/*
 * Prepares two copies of the renderer's shared material at start, set to renderQueue1 and
 * renderQueue2. Callers swap between them through SwitchRenderOrder, and the renderer starts on
 * the first.
 */
using UnityEngine;

public class ParticleRenderOrderSwitcher : MonoBehaviour
{

	public int renderQueue1 = 3000;
	public int renderQueue2 = 2995;
	private Material mMat1;
	private Material mMat2;

	private Renderer ren;
	private ParticleSystem sys;
	
	void Start ()
	{
		ren = GetComponent<Renderer>();
		if (ren == null) {
			sys = GetComponent<ParticleSystem>();
			if (sys != null)
				ren = sys.GetComponent<Renderer>();
		}
 
		if (ren != null) {
			mMat1 = new Material(ren.sharedMaterial);
			mMat1.renderQueue = renderQueue1;
			
			mMat2 = new Material(ren.sharedMaterial);
			mMat2.renderQueue = renderQueue2;
		}
		
		DoRenderOrderChange(true);
	}
	
	void DoRenderOrderChange (bool useFirstQueue)
	{
		if (ren != null) {
			if (useFirstQueue)
			{
				ren.material = mMat1;
			}
			else
			{
				ren.material = mMat2;
			}
		}
	}
	
	public void SwitchRenderOrder (bool useFirstQueue)
	{
		DoRenderOrderChange(useFirstQueue);
	}
 
	void OnDestroy ()
	{
		// Both copies were created by this component, so it destroys them.
		if (mMat1 != null) Destroy(mMat1);
		if (mMat2 != null) Destroy(mMat2);
		if (ren != null && ren.material != null)Destroy(ren.material);
	}
}
