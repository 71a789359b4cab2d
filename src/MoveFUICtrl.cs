/*
 * Runs a two-phase slide of its own object in one direction. StartMove activates the object,
 * places it at a start coordinate on the moving axis and enters MODE_MOVE, where it travels
 * m_nMoveLength over m_nMoveSec while the m_Add sprites fade in. MODE_OUT then travels
 * m_nOutLength over m_nOutSec while the m_Base sprites fade out. The object is then deactivated
 * and MODE_END set. IsPlay and IsMoveEnd report these phases.
 */
using UnityEngine;
using System.Collections.Generic;

public class MoveFUICtrl : MonoBehaviour {
	//移動方向
	public enum MOVE_DIR {
		UP,
		DOWN,
		LEFT,
		RIGHT,
	}
	
	public MOVE_DIR					m_MoveDir;
	/// <summary>
	/// Duration and distance of the move phase; speed is length divided by seconds.
	/// </summary>
	public float					m_nMoveSec;
	public float					m_nMoveLength;
	
	/// <summary>
	/// Duration and distance of the fade-out phase.
	/// </summary>
	public float					m_nOutSec;
	public float					m_nOutLength;
	
	/// <summary>
	/// m_Base fades out during the out phase; m_Add fades in during the move phase.
	/// </summary>
	public List<UISprite>			m_Base;
	public List<UISprite>			m_Add;
	
	private float					m_Time;
	
	private enum MODE {
		MODE_NONE,
		MODE_MOVE,
		MODE_OUT,
		MODE_END,
	}
	private MODE					m_Mode;
	
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		if ( m_Mode == MODE.MODE_MOVE ) {
			m_Time += Time.deltaTime;
			// Constant speed: length 100 over 0.5 s is 200 units per second, about 3.3 per frame
			// at 60 fps. The frame that passes the duration still moves a full step, so the
			// distance can run slightly past the length.
			float	nOffset = (m_nMoveLength / m_nMoveSec) * Time.deltaTime;
			Vector3	nPos = transform.localPosition;
			switch(m_MoveDir) {
			case MOVE_DIR.UP:
				nPos.y += nOffset;
				break;
			case MOVE_DIR.DOWN:
				nPos.y -= nOffset;
				break;
			case MOVE_DIR.LEFT:
				nPos.x -= nOffset;
				break;
			case MOVE_DIR.RIGHT:
				nPos.x += nOffset;
				break;
			}
			transform.localPosition = nPos;
			
			// m_Add alpha follows the elapsed fraction of the move, clamped to 0..1.
			float	nAlpha = m_Time / m_nMoveSec;
			if ( nAlpha > 1.0f ) { nAlpha = 1.0f; }
			if ( nAlpha < 0.0f ) { nAlpha = 0.0f; }
			
			// Once time passes m_nMoveSec the phase switches to out, and m_Add drops to alpha 0
			// that same frame.
			if ( m_Time > m_nMoveSec ) {
				m_Time = 0f;
				m_Mode = MODE.MODE_OUT;
				nAlpha = 0f;
			}
			
			foreach(UISprite bSprite in m_Add) {
				bSprite.alpha = nAlpha;
			}
		}
		else if ( m_Mode == MODE.MODE_OUT ) {
			m_Time += Time.deltaTime;
			float	nOffset = (m_nOutLength / m_nOutSec) * Time.deltaTime;
			Vector3	nPos = transform.localPosition;
			switch(m_MoveDir) {
			case MOVE_DIR.UP:
				nPos.y += nOffset;
				break;
			case MOVE_DIR.DOWN:
				nPos.y -= nOffset;
				break;
			case MOVE_DIR.LEFT:
				nPos.x -= nOffset;
				break;
			case MOVE_DIR.RIGHT:
				nPos.x += nOffset;
				break;
			}
			transform.localPosition = nPos;
			
			// m_Base alpha falls from 1 to 0 across m_nOutSec.
			float	nAlpha = 1.0f - (m_Time / m_nOutSec);
			if ( nAlpha > 1.0f ) { nAlpha = 1.0f; }
			if ( nAlpha < 0.0f ) { nAlpha = 0.0f; }
			if ( m_Time > m_nOutSec ) {
				m_Time = 0f;
				m_Mode = MODE.MODE_END;
				nAlpha = 0f;
				
				// Deactivating the object stops its updates; the mode stays MODE_END until the
				// next StartMove or Initialize.
				this.gameObject.SetActiveRecursively(false);
			}
			
			foreach(UISprite bSprite in m_Base) {
				bSprite.alpha = nAlpha;
			}
		}
	}
	
	/// <summary>
	/// 初期化
	/// </summary>
	public void Initialize () {
		m_Mode = MODE.MODE_NONE;
	}
	
	/// <summary>
	/// 開始
	/// </summary>
	public void StartMove( float nPos ) {
		this.gameObject.SetActiveRecursively(true);
		m_Time = 0f;
		Vector3	pos = transform.localPosition;
		// Only the coordinate on the moving axis is set; the other keeps its current value.
		if ( m_MoveDir == MOVE_DIR.LEFT || m_MoveDir == MOVE_DIR.RIGHT ) {
			pos.x = nPos;
		}
		else {
			pos.y = nPos;
		}
		transform.localPosition = pos;
		
		// Base sprites start opaque and add sprites transparent, the states the two phases fade
		// from.
		foreach(UISprite	sprite in m_Base) {
			sprite.alpha = 1f;
		}
		
		foreach(UISprite	sprite in m_Add) {
			sprite.alpha = 0f;
		}
		
		m_Mode = MODE.MODE_MOVE;
	}
	
	/// <summary>
	/// 一連の動きが終了したか.
	/// trueで終了
	/// </summary>
	/// <returns></returns>
	public bool IsMoveEnd() {
		if ( m_Mode == MODE.MODE_END ) {
			return true;
		}
		return false;
	}
	
	/// <summary>
	/// プレイ中かどうか調べる.
	/// m_Modeが移動中か、移動完了後の消失待ちの時にtrueが返る.
	/// </summary>
	/// <returns>The play.</returns>
	public bool IsPlay() {
		if ( m_Mode == MODE.MODE_MOVE ||
			 m_Mode == MODE.MODE_OUT ) {
			return true;
		}
		return false;
	}
	
	/// <summary>
	/// 切り替え処理
	/// </summary>
	/// <param name="name">Name.</param>
	public void ChangeSprite( string name ) {
		// Only the first sprite of each list is renamed; empty lists are skipped.
		if ( m_Base.Count > 0 ) {
			m_Base[0].spriteName = name;
		}
		if ( m_Add.Count > 0 ) {
			m_Add[0].spriteName = name;
		}
	}
	
	/// <summary>
	/// ピクセルパーフェクトにする
	/// </summary>
	public void MakePixelPerfect() {
		if ( m_Base.Count > 0 ) {
			m_Base[0].MakePixelPerfect();
		}
		if ( m_Add.Count > 0 ) {
			m_Add[0].MakePixelPerfect();
		}
	}
	
	/// <summary>
	/// 廃棄された時に呼び出される
	/// </summary>
	void OnDestroy() {
		m_Base.Clear();
		m_Add.Clear();
	}
}
