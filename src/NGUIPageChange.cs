/*
 * Shows page-turn arrows with the current and last page numbers as sprites, and pulses the visible
 * arrows' alpha. m_SetParam sets the numbers and arrows, wires both arrows to a delegate and
 * restarts the pulse, which Update then advances each frame.
 */
using UnityEngine;

public class NGUIPageChange : MonoBehaviour {

	public const int g_MaxListItemCount = 100;	//最大アイテム枠数
	public const string g_PageChangeNumber = "UI00012_0";	//ページ番号表記スプライト名

	private float m_nAbiAlphaTime;		//フラッシュ時間
	public UnityEngine.GameObject[]	m_Arrow;
	public UISprite[] Numbers;

	/// <summary>
	/// The back arrow hides on the first page and the forward arrow on the last. Page sprites are
	/// named by appending the number, so page 3 uses "UI00012_03".
	/// </summary>
	void m_ActiveArrow(int _nowCount ,int _minCount, int _maxCount){
		m_Arrow[0].gameObject.SetActiveRecursively(!(_nowCount == _minCount));
		m_Arrow[1].gameObject.SetActiveRecursively(!(_nowCount == _maxCount));
		Numbers[0].spriteName = g_PageChangeNumber + _nowCount;
		Numbers[0].transform.localScale = new Vector3(Numbers[0].sprite.inner.width, Numbers[0].sprite.inner.height, 1);
		Numbers[1].spriteName = g_PageChangeNumber + _maxCount;
		Numbers[1].transform.localScale = new Vector3(Numbers[1].sprite.inner.width, Numbers[1].sprite.inner.height, 1);
		Debug.Log(_nowCount);
		Debug.Log(_maxCount);
	}

	public void m_SetParam(GameObject _delegate , int _nowCount, int _minCount, int _maxCount)
	{
		m_nAbiAlphaTime = 0;
		DebugManager.G_SetDebugLog("maxCount : " + _maxCount);
		m_ActiveArrow(_nowCount , _minCount , _maxCount);
		NGUIHelper.g_SetButtonDelegate(_delegate, m_Arrow[0], true);
		NGUIHelper.g_SetButtonDelegate(_delegate, m_Arrow[1], true);
	}

	void Update() 
	{
		float dt = Time.deltaTime;
		m_nAbiAlphaTime += dt;
		//エフェクト明滅時間と調整
		if (m_nAbiAlphaTime*1.9f >= 2 - dt*6) {
			m_nAbiAlphaTime-=1.0526316f;
		}
		float ga = Mathf.Sin(m_nAbiAlphaTime*1.9f*Mathf.PI)*0.5f+0.5f;
        

		if (m_Arrow[0].active) {
			m_Arrow[0].GetComponentInChildren<UISprite>().alpha = ga;
		}
		if (m_Arrow[1].active) {
			m_Arrow[1].GetComponentInChildren<UISprite>().alpha = ga;
		}
	}

	void OnDestory(){
		m_Arrow = null;
		Numbers = null;
	}
}
