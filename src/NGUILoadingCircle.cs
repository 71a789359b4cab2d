/*
 * Spins the target sprite in fixed steps: whenever speed seconds have passed, it turns -18 ×
 * blockNum degrees about Z and restarts the timer.
 */
using UnityEngine;

public class NGUILoadingCircle : MonoBehaviour {

	public UISprite m_targetSprite;

	public int blockNum;
	
	public float speed;
	
	private float time = 0;

	// Update is called once per frame
	void Update () {
		time += Time.deltaTime;

		if(time >= speed){
			m_targetSprite.transform.Rotate(0.0f, 0.0f, -18 * blockNum);
			time = 0.0f;
		}
	}

	void OnDestory () {
		m_targetSprite = null;
	}
}
