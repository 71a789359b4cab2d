/*
 * Shows a level either as digit sprites or, at the maximum level, as a single max sprite. Callers
 * push the values through m_SetLevelValue, and Update redraws from those stored fields every
 * frame. On each redraw it chooses between the max sprite and a two- or three-digit layout. Awake
 * makes sure the max sprite exists, creating and placing it from a resource when none is assigned,
 * and leaves it hidden until Update decides to show it.
 */
using System;
using UnityEngine;

/// <summary>
/// NGUIのレベル表示用スクリプト
/// </summary>

public class NGUILevelBoard : MonoBehaviour {
	public enum MODE{
		OTHER,
        FRIEND,
        RESULT,
		CHANGE,	//進化画面
		RAIDBOSS,	//討伐戦ボス
	}
	public String g_LevelNumber = "UI90000_0";
	public String g_MaxLevelNumber = "UI00062_0";

	///<param name="NGUIのモード">
	///使用箇所毎にMODE.FRIENDを選択
	///表示位置が異なるので、見分けるようにしました
	///</param>
	public MODE mode;
	///<param name="Lvの切れ調整">
	///高さ調整に使用
	///</param>
	public Transform m_LvTrans;
	///<param name="数字の切れ調整">
	///高さ調整に使用
	///</param>
	public Transform m_NumberTrans;
	///<param name="最大Lv調整">
	///Awake内でインスタンス用意
	///</param>
	public UISprite m_MaxDigit;
	///<param name="一桁目スプライト">
	///</param>
	public UISprite m_OneDigit;
	///<param name="十桁目スプライト">
	///</param>
	public UISprite m_TenDigit;
	///<param name="百桁目スプライト">
	///</param>
	public UISprite m_HunDigit;
	///<param name="現在のLevelを設定">
	///</param>
	public int m_Level = 1;
	///<param name="Lvの長さ">
	///</param>
	public int m_Length;
	/// <summary>
	/// レベルの最大値
	/// </summary>
	private int m_MaxLevel;
	///<param name="フォントの種類">
	///Level表示と体力表示がそれぞれ別々に用意されているので、分けるためにenum作りました
	///</param>
	private e_FontType m_FontType;
	/// <summary>
	/// Only matters in the three-digit layout, where it selects the alternative x positions for the
	/// number and Lv transforms.
	/// </summary>
	private bool m_Offset;

    //==========================初期化==========================
    void Awake () {
		if(m_MaxDigit == null){
			// The max sprite is created only when none was assigned. Its x is first set 30 units
			// right of the Lv child, or of the origin when there is no Lv child. For the FRIEND,
			// RESULT and CHANGE modes, the overrides below then replace that position, the scale
			// and the depth.
			GameObject l_target = (GameObject)Instantiate(Resources.Load("Data/MaxDigit"));
			m_MaxDigit = l_target.GetComponent<UISprite>();
			m_MaxDigit.name = "MaxDigit";
			m_MaxDigit.depth = 5;
			m_MaxDigit.transform.parent = transform;
			
			m_LvTrans = transform.FindChild("Lv");
			Vector3 m_LvPos = Vector3.zero;
			if(m_LvTrans != null){
				m_LvPos = m_LvTrans.localPosition;
			}
			m_MaxDigit.transform.localPosition = new Vector3(m_LvPos.x + 30f, m_LvPos.y ,-100);
			NGUIHelper.g_SetSpriteScale(m_MaxDigit, 1f);
			if(mode == MODE.FRIEND){
				m_MaxDigit.transform.localPosition = new Vector3(-0.5f, -12.5f, m_MaxDigit.transform.localPosition.z);
				m_MaxDigit.transform.localScale = new Vector3(28.3f, 16, m_MaxDigit.transform.localScale.z);
				m_MaxDigit.depth = 20;
			} else if(mode == MODE.RESULT){
				m_MaxDigit.transform.localPosition = new Vector3(7.2f, -12.5f, m_MaxDigit.transform.localPosition.z);
				m_MaxDigit.transform.localScale = new Vector3(28.3f, 16, m_MaxDigit.transform.localScale.z);
				m_MaxDigit.depth = 20;
			} else if(mode == MODE.CHANGE){
				m_MaxDigit.transform.localPosition = new Vector3(8f, -18.5f, m_MaxDigit.transform.localPosition.z);
				m_MaxDigit.transform.localScale = new Vector3(28.3f, 16, m_MaxDigit.transform.localScale.z);
				m_MaxDigit.depth = 20;
			}
		}
		// The max sprite is hidden here in every case; Update shows it once the stored level
		// reaches the maximum.
		m_MaxDigit.gameObject.SetActiveRecursively(false);
		
		if(m_NumberTrans == null){
			m_NumberTrans = transform.FindChild("Number");
		}
	}
	
	void Update () {
		// Levels below 1 hide only the max sprite and leave the digit sprites as they were.
		if(m_Level < 1){
			m_MaxDigit.gameObject.SetActiveRecursively(false);
			return;
		}
		
		// m_MaxLevel is set only by m_SetLevelValue. Until that call it stays 0, so any level of
		// at least 1 passes the first half of this test. Only the OutLine font uses the max
		// sprite; other fonts always draw digits.
		if(m_Level >= m_MaxLevel && m_FontType == e_FontType.OutLine){
			m_OneDigit.gameObject.SetActiveRecursively(false);
			m_TenDigit.gameObject.SetActiveRecursively(false);
			if(m_HunDigit){
				m_HunDigit.gameObject.SetActiveRecursively(false);
			}
			
			if(m_MaxDigit != null && !m_MaxDigit.gameObject.active){
				m_MaxDigit.gameObject.SetActiveRecursively(true);
			}
			
			//討伐戦ボスのみ使用
			if(mode == MODE.RAIDBOSS && m_MaxDigit){
				
				m_MaxDigit.transform.localPosition = new Vector3(44.5f,0,0);
				m_MaxDigit.MakePixelPerfect();
				
			}
			
		} else {
			
			//MAXレベルじゃないとき
			m_OneDigit.gameObject.SetActiveRecursively(true);
			m_TenDigit.gameObject.SetActiveRecursively(true);
			
			if(m_MaxDigit != null){
				m_MaxDigit.gameObject.SetActiveRecursively(false);
			}
			
			// Two digit sprites are used when a length of 2 is requested or no hundreds sprite
			// exists. In that case the hundreds sprite is kept hidden.
			if(m_Length == 2 || m_HunDigit == null){
				NGUIHelper.g_GetNumberSprite(new UISprite[]{m_TenDigit,m_OneDigit}, m_Level, m_Length, m_FontType);
				if(m_HunDigit != null){
					m_HunDigit.gameObject.SetActiveRecursively(false);
				}
			} else {
				NGUIHelper.g_GetNumberSprite(new UISprite[]{m_HunDigit,m_TenDigit,m_OneDigit}, m_Level, m_Length, m_FontType);
				if(m_NumberTrans != null){
					// These positions are recomputed every frame. For example, level 120 gives
					// Number x 12 and Lv x -38, or -20 with the offset. Level 45 with the offset
					// gives Number x 10 and Lv x -14.5, and without it 1.3 and -35.
					m_NumberTrans.localPosition = new Vector3((m_Level.ToString().Length > 2 ? 12f : m_Offset ? 10f : 1.3f), -10,0);
				}
				if(m_LvTrans != null){
					m_LvTrans.localPosition = new Vector3((m_Level.ToString().Length > 2 ? m_Offset ? -20f : -38f : m_Offset ? -14.5f : -35f), -10,0);
				}
			}
			
		}
	}

	public void m_SetLevelValue( int _Level, 
	                           int _MaxLevel, 
	                           int _Length   =  2, 
	                           bool _Offset              = false, 
	                           e_FontType _FontType      = e_FontType.OutLine){
		// This method only stores the values; the display changes on the next Update.
		m_Level		= _Level;
		m_MaxLevel  = _MaxLevel;
		m_FontType  = _FontType;
		m_Length    = _Length;
		m_Offset    = _Offset;
	}
	
	void OnDestory(){
		g_LevelNumber 			= String.Empty;
		g_MaxLevelNumber 		= String.Empty;
		m_MaxDigit 				= null;
		m_OneDigit 				= null;
		m_TenDigit 				= null;
		m_HunDigit 				= null;
	}
}
