using UnityEngine;

[AddComponentMenu("Jalvovik/Misc/RotateObject")]
public class RotateObject : MonoBehaviour
{	Transform myTransform;

	public float speed = 12; //градусов в секунду

	void Awake ()
	{	myTransform = transform;
	}
	
    /// <summary>
    /// Start replaces the Inspector value and keeps only its sign: any positive speed becomes 12,
    /// and zero or negative becomes -4.
    /// </summary>
    void Start ()
    {   if( speed > 0 )
            speed = 12; 
        else
            speed = -4;
	}
	
	/// <summary>
	/// Spins around the local Z axis each frame; at speed 12 and 60 fps, each frame turns 0.2
	/// degrees.
	/// </summary>
	void Update ()
    {   myTransform.Rotate(Vector3.forward * Time.deltaTime * speed);
	}
}
