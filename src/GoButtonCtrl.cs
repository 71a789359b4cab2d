using UnityEngine;

public class GoButtonCtrl : MonoBehaviour {
	public UISprite m_ButtonSprite;
	
	private float	m_Time;
	private bool	m_bAnim;
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
		if ( m_bAnim ) {
			m_Time += Time.deltaTime;
			// The pulse starts from alpha 0 and has a period of 2/1.9 ≈ 1.053 s. Time wraps after
			// three periods (≈ 3.16 s) by taking off exactly three periods, so the alpha does not
			// jump.
			if ( m_Time*1.9f > 2f*3f ) {
				m_Time -= 1f/0.95f * 3;
			}
			float	nAlpha = 1.0f - (Mathf.Cos(m_Time*1.9f*Mathf.PI)*0.5f + 0.5f);
			m_ButtonSprite.alpha = nAlpha;
		}
	}
	
	/// <summary>
	/// 初期化
	/// </summary>
	public void Initialize() {
		m_Time = 0f;
		m_bAnim = false;
		m_ButtonSprite.alpha = 0f;
	}
	
	/// <summary>
	/// アニメ表示を行う
	/// </summary>
	public void StartAnim() {
		m_bAnim = true;
	}
	
	/// <summary>
	/// アニメ表示を停止し、無表示
	/// </summary>
	public void StopAnimDisp() {
		m_bAnim = false;
		m_Time = 0f;
		m_ButtonSprite.alpha = 0f;
	}
	
	/// <summary>
	/// 廃棄された時に呼び出される
	/// </summary>
	void OnDestroy() {
		m_ButtonSprite = null;
	}
}
