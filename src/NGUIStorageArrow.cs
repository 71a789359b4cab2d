/*
 * Shows or hides a paging arrow. m_SetParam resets the alpha counter, finds the arrow sprite if
 * none is set, applies the bounds check, and points the button message at the given target.
 */
using UnityEngine;

public class NGUIStorageArrow : MonoBehaviour
{
	public UISprite m_Arrow = null;	// 矢印画像
	public e_ArrowDirection m_ArrowDirection;	// 矢印の方向
	private float m_nAbiAlphaTime = 0.0f;		// 戦闘力のアルファ変更用カウンタ

	/// <summary>
	/// 指定した数が貯蔵庫の範囲内に存在しているかを確認してから、矢印を表示・非表示にする
	/// </summary>
	/// <param name="_nowCount">Now count.</param>
	/// <param name="_minCount">Minimum count.</param>
	/// <param name="_maxCount">Max count.</param>
	private void m_ActiveArrow(int _nowCount, int _minCount, int _maxCount)
	{
		switch(m_ArrowDirection)
		{
		case e_ArrowDirection.Left:
			// Left hides at the minimum and right at the maximum; any other direction always
			// shows.
			m_Arrow.gameObject.SetActiveRecursively((_nowCount != _minCount));
			break;
			
		case e_ArrowDirection.Right:
			m_Arrow.gameObject.SetActiveRecursively((_nowCount != _maxCount));
			break;

		default:
			m_Arrow.gameObject.SetActiveRecursively(true);
			break;
		}		
	}

	public void m_SetParam(GameObject _delegate, int _nowCount, 
	                       int _minCount, int _maxCount)
	{
		this.m_nAbiAlphaTime = 0.0f;

		if(m_Arrow == null)
			this.m_Arrow = gameObject.GetComponentInChildren<UISprite>();

		// The maximum passed in is a count, so one is subtracted: a count of 5 hides the right
		// arrow at index 4.
		m_ActiveArrow(_nowCount, _minCount, _maxCount-1);
		gameObject.GetComponent<UIButtonMessage>().target = _delegate;
	}
	
	void Update(){
	}

	void OnDestroy()
	{
		this.m_Arrow = null;
	}
}
