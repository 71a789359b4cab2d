/*
 * Shows party morale as a five-step gauge plus an extra flash piece. Update polls
 * BattleQuestManager's _Morale and compares it with m_nMoral, the last value shown. A rise starts
 * the MoralUp coroutine and a fall calls MoralDown at once; m_bEffect blocks new effects while one
 * runs. Initialize must run before Update, because it sets m_nStep to a fifth of MaxMorale.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;


public class AwakeCtrl : MonoBehaviour {

	private float m_nMoral;
	private bool m_bEffect;
	private int m_nGauge;
	private GameObject m_IconObject;
	private float m_nStep;

	/// <summary>
	/// Entries 0 to 4 are steps; the entry after them is the flash piece shown when morale is full,
	/// so at least six entries are needed.
	/// </summary>
	public List<GameObject> m_GaugeList;
	public Transform m_IconParent;

	void Start() {
		
	}
	

	void Update() {
		if (!SingleObject<BattleQuestManager>.isInstance()) {
			return;
		}
		float nMorale = SingleObject<BattleQuestManager>.instance._Morale;
		if (m_nMoral < nMorale) {
			// Step index is floor(morale/step). E.g. step 20 and morale 45 give 2.
			int nNextGauge = (int)(nMorale / m_nStep);
			if (nNextGauge >= m_nGauge) {
				if (!m_bEffect) {
					StartCoroutine(MoralUp());
				}
			}
		} else if (m_nMoral > nMorale) {
			if (!m_bEffect) {
				MoralDown(nMorale);
			}
		}
	}

	public void Initialize() {
		foreach (var gauge in m_GaugeList) {
			gauge.SetActiveRecursively(false);
		}
		m_nMoral = 0.0f;
		m_bEffect = false;
		m_nGauge = 0;

		m_nStep = SingleObject<BattleQuestParameter>.instance.MaxMorale / 5;
	}

  public void SetIcon(GameObject icon) {
    // Any existing icons are destroyed first, so only the new one stays under m_IconParent.
    foreach (Transform trans in m_IconParent) GameObject.Destroy(trans.gameObject);
    icon.transform.parent = m_IconParent;
    Vector3 svec = new Vector3(50, 50, 1);
    icon.transform.localScale = svec;
    Vector3 pvec = new Vector3(0, 0, -50);
    icon.transform.localPosition = pvec;

    m_IconObject = icon;
  }

	private IEnumerator MoralUp() {
		m_bEffect = true;
		if (m_nGauge > 0) {
			SetMoralGauge(m_nGauge);
		}
		// Morale is read once here; later changes are picked up by Update after m_bEffect clears.
		float nNextMoral = SingleObject<BattleQuestManager>.instance._Morale;
		int nNextGauge = (int)(nNextMoral / m_nStep);
		// Lights steps m_nGauge up to nNextGauge-2, 0.2 s apart; the last step is pulsed below
		// instead.
		for (int i = m_nGauge; i < nNextGauge - 1; i++) {
			m_GaugeList[i].SetActiveRecursively(true);
			yield return new WaitForSeconds(0.2f);
		}
		GameObject target;
		int nNum = nNextGauge - 1;
		if (nNum < 0) {
			m_nMoral = nNextMoral;
			m_nGauge = nNextGauge;
			m_bEffect = false;
			yield break;
		}
		// At full morale step 4 stays lit and the extra piece pulses, then hides.
		if (nNum >= 4) {
			nNum = 4;
			m_GaugeList[nNum].SetActiveRecursively(true);
			target = m_GaugeList[nNum + 1];
		} else {
			target = m_GaugeList[nNum];
		}
		target.SetActiveRecursively(true);
		UISprite targetSprite = target.GetComponent<UISprite>();
		targetSprite.alpha = 0.0f;
		float nTime = 0.0f;
		while (true) {
			float nAlphaBase = nTime * 3.5f * Mathf.PI;
			// Pulse 0.5-0.5cos(3.5πt) peaks at t = 2/7 s, since 3.5π·2/7 = π; it repeats for just
			// over 2 s.
			float nAlpha = 0.5f - 0.5f * Mathf.Cos(nAlphaBase);
			targetSprite.alpha = nAlpha;
			nTime += Time.deltaTime;

			if (nTime > 2.0f) {
				break;
			}
			yield return 0;
		}
		if (nNum >= 4) {
			target.SetActiveRecursively(false);
			targetSprite.alpha = 0.0f;
		} else {
			targetSprite.alpha = 1.0f;
		}
		m_nMoral = nNextMoral;
		m_nGauge = nNextGauge;
		m_bEffect = false;
	}
	
	private void MoralDown(float nTarget){
		int nNextGauge = (int)(nTarget / m_nStep);
		// The flash piece is shown only at gauge 5, so it is hidden only from there.
		if (m_nGauge == 5) {
			m_GaugeList[m_GaugeList.Count - 1].SetActiveRecursively(false);
		}
		SetMoralGauge(nNextGauge);
		
		
		m_nGauge = nNextGauge;
		m_nMoral = nTarget;
	}
	
	private void SetMoralGauge(int nMoral) {
		// Excludes the flash piece; the first nMoral steps are lit and the rest are hidden.
		for (int i = 0; i < m_GaugeList.Count - 1; i++) {
			if (i < nMoral) {
				m_GaugeList[i].SetActiveRecursively(true);
				
			} else {
				m_GaugeList[i].SetActiveRecursively(false);
			}
		}
	}

  void OnDestroy() {
    m_GaugeList.Clear();
    m_IconParent = null;
    m_IconObject = null;
  }
}
