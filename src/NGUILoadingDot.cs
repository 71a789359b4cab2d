/*
 * Animates three loading dots over a six-step cycle, one step every m_changeTime seconds: the dots
 * appear one by one, then vanish in the same order.
 */
using UnityEngine;

public class NGUILoadingDot : MonoBehaviour {

	public UISprite m_sprite00;
	public UISprite m_sprite01;
	public UISprite m_sprite02;
	
	public float m_changeTime;

	int count;
	float time;

	// Update is called once per frame
	void Update () {
		time += Time.deltaTime;

		if(time >= m_changeTime){

			switch(count){
			case 0:
				m_sprite00.enabled = true;
				break;
			case 1:
				m_sprite01.enabled = true;
				break;
			case 2:
				m_sprite02.enabled = true;
				break;
			case 3:
				m_sprite00.enabled = false;
				break;
			case 4:
				m_sprite01.enabled = false;
				break;
			case 5:
				m_sprite02.enabled = false;
				break;
			}
			
			time = 0.0f;
			count ++;

			if(count >= 6){
				count = 0;
			}
		}
	}

	/// <summary>
	/// Hides all dots on disable, but count and time are kept, so on re-enable the cycle resumes at
	/// the step it had reached.
	/// </summary>
	void OnDisable(){
		m_sprite00.enabled = false;
		m_sprite01.enabled = false;
		m_sprite02.enabled = false;
	}
	
	void OnDestory () {
		m_sprite00 = null;
		m_sprite01 = null;
		m_sprite02 = null;
	}
}
