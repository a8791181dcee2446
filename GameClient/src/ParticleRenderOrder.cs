/*
 * Gives this object's renderer, or its particle system's renderer, a private copy of the shared
 * material set to renderQueue, leaving the shared material untouched. The copy is destroyed along
 * with the component.
 */
using UnityEngine;

public class ParticleRenderOrder : MonoBehaviour {
	
    public int renderQueue = 3000;
    private Material mMat;
 
    void Start () {
        Renderer ren = GetComponent<Renderer>();
        if (ren == null)
        {
            ParticleSystem sys = GetComponent<ParticleSystem>();
            if (sys != null)
                ren = sys.GetComponent<Renderer>();
        }
 
        if (ren != null)
        {
            mMat = new Material(ren.sharedMaterial);
            mMat.renderQueue = renderQueue;
            ren.material = mMat;
        }
    }
 
    void OnDestroy () 
	{
        if (mMat != null) Destroy(mMat);
    }
}
