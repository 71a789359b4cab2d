/*
 * Shows a combo number banner. StartAnim maps counts 3 to 6 to sprite index 1 to 4 and others to 0
 * (e.g. 5 gives UI15080_03). It then slides the banner in, holds it 0.5 s, slides it out and hides
 * it.
 */
using UnityEngine;
using System.Collections;

public class ComboCtrl : MonoBehaviour {

	public NGUISlideAnim m_SlideAnim;
	public UISprite m_Number;
	
	void Start() {
		
	}
	

	void Update() {
		
	}

	public void StartAnim(int nComboCnt) {
		int nIndex = 0;
		if (nComboCnt > 2) {
			if (nComboCnt <= 6) {
				nIndex = nComboCnt - 2;
			}
		}

		string spriteName = "UI15080_0" + nIndex;
		m_Number.spriteName = spriteName;

		gameObject.SetActiveRecursively(true);

		StartCoroutine(Loop());
	}

	private IEnumerator Loop() {
		m_SlideAnim.Initialize(0, false, 210);
		m_SlideAnim.strength = 8;
		m_SlideAnim.AnimAction = e_AnimAction.In;
		// Yields before checking, so AnimAction is read only after the slide anim has had a frame.
		do {
			yield return 0;
		} while (m_SlideAnim.AnimAction != e_AnimAction.Inend);

		yield return new WaitForSeconds(0.5f);

		m_SlideAnim.strength = 2;
		m_SlideAnim.AnimAction = e_AnimAction.Out;
		do {
			yield return 0;
		} while (m_SlideAnim.AnimAction != e_AnimAction.End);

		gameObject.SetActiveRecursively(false);
	}
}
