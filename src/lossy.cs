using UnityEngine;


/// <summary>
/// Resets local scale so the world x scale becomes about one, then moves the object to layer 22.
/// </summary>
public class lossy : MonoBehaviour
{
	public Vector3 beforeLS;
	public Vector3 afterLS;
	public float scaleMultuply;
	
	// Use this for initialization
	void Start ()
	{
		this.beforeLS =transform.lossyScale;
	}
	
	// Update is called once per frame
	void Update ()
	{
		// beforeLS and afterLS are equal after one pass, so this runs once unless something
		// changes them.
		if(this.beforeLS != this.afterLS)
		{
			this.beforeLS =transform.lossyScale;
			// Only the x axis is used, and one factor goes on all three axes; zero x gives
			// infinity.
			this.scaleMultuply = 1/this.beforeLS.x;
			this.afterLS = this.beforeLS;
			transform.localScale = transform.localScale * this.scaleMultuply;
			this.gameObject.layer = 22;
		}
	}
}
