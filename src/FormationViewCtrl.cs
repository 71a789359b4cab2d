/*
 * Shows the player's three formation slots and the enemy's current formation. Initialize reads the
 * three formations of the deck in use from UserData and picks each button's label sprite. It
 * numbers slots that share a formation, then shows slot 0's info sprite and hides the enemy panel.
 * ChangeFormation selects a slot, and IsChangeFormation refuses while disabled or when the slot is
 * already selected. SetEnemyFormation shows the enemy panel, after which Update keeps it matched
 * to BattleQuestManager every frame.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

[System.Serializable]
public class FormationViewCtrl : MonoBehaviour {
	public GameObject				m_FormationInfo;
	public GameObject				m_EnemyFormation;
	public List<GameObject>			m_FormButton = new List<GameObject>();
	public List<UISprite>			m_ButtonName = new List<UISprite>();
	public List<UISprite>			m_NumberList = new List<UISprite>();
	public Transform				m_RaidBGParent;
	
	public enum FORM {
		NORMAL,
		ATTACK,	
		DEFENCE,
		NONE,
	}
	
	/// <summary>
	/// Index of the selected slot into m_FormButton and m_FormID.
	/// </summary>
	private int						m_nSelectForm;
	private bool					m_bDisable;
	/// <summary>
	/// Enemy formation as type_id − 1; Update compares against it so the sprite is swapped only
	/// when the floor's formation changes.
	/// </summary>
	public int						m_nEnemySelectForm;
	/// <summary>
	/// Formation index (type_id − 1) of each of the three player slots, added in slot order by
	/// Initialize.
	/// </summary>
	private List<int>				m_FormID = new List<int>();
	
	// Use this for initialization
	void Awake () {
	}
	
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
		//敵フォーメーション設定
		if ( m_EnemyFormation.active && SingleObject<BattleQuestManager>.isInstance() ) {
			// Polling runs only while the enemy panel is active, so after Initialize hides it
			// nothing happens until SetEnemyFormation shows it again.
			ManagerFormationStatus	f = SingleObject<BattleQuestManager>.instance.GetNowEnemyFloorFormation();
			if ( f != null ) {
				if ( m_nEnemySelectForm != f.m_Formation.type_id - 1 ) {
					m_nEnemySelectForm = f.m_Formation.type_id - 1;
					ChangeEnemyFormation( (FORM)m_nEnemySelectForm );
				}
			}
		}
	}
	
	/// <summary>
	/// 初期化
	/// </summary>
	public void Initialize() {
		m_nSelectForm = 0;
		m_nEnemySelectForm = 0;
		m_FormID.Clear();
		//文字と一致するようにテーブルを設定
		int[]	outputTable = {	1, 3, 2 };
		
		// Set when slots 0 and 1 share a formation, so the slot 2 check knows to continue that
		// numbering.
		bool bSameOne1And2 = false;
		
		// パラメータ反映
		for ( int i = 0; i < 3; i++ ) {
			// Reads the three formations of UserData's current deck. type_id minus one gives the
			// index 0..2 used for outputTable and FORM; any other value falls outside outputTable.
			ManagerFormationStatus	formation = SingleObject<UserData>.instance.m_UseFormationStatus[ i, SingleObject<UserData>.instance.M_UseDeck ];
			int	nForm = formation.m_Formation.type_id-1;
			m_FormID.Add( nForm );
			// outputTable reorders the index for the label sprite: index 0 uses suffix 1, index 1
			// suffix 3, index 2 suffix 2. For example, type_id 2 gives "UI15505_03".
			string	name = "UI15505_0" + outputTable[nForm];
			m_ButtonName[i].spriteName = name;
			m_ButtonName[i].MakePixelPerfect();
			//同じフォーメーションが重複する場合は丸数字を表示する
			m_NumberList[i].gameObject.SetActiveRecursively(false);
			// Numbered labels move to local (0, 10, 0) to leave room for their badge.
			Vector3	pos = new Vector3(0, 10, 0);
			if ( i == 1 ) {
				// Slots 0 and 1 match, so they get badges 00 and 01.
				if ( m_FormID[0] == m_FormID[1] ) {
					m_NumberList[0].gameObject.SetActiveRecursively(true);
					m_NumberList[0].spriteName = "UI15042_00";
					m_NumberList[0].MakePixelPerfect();
					m_ButtonName[0].transform.localPosition = pos;
					
					m_NumberList[1].gameObject.SetActiveRecursively(true);
					m_NumberList[1].spriteName = "UI15042_01";
					m_NumberList[1].MakePixelPerfect();
					m_ButtonName[1].transform.localPosition = pos;
					
					
					bSameOne1And2 = true;
				}
			}
			else if ( i == 2 ) {
				// If slots 0 and 1 already match and slot 2 matches too, the three are numbered
				// 00, 01 and 02; a differing slot 2 gets no badge.
				if ( bSameOne1And2 ) {
					if ( m_FormID[1] == m_FormID[2] ) {
						m_NumberList[2].gameObject.SetActiveRecursively(true);
						m_NumberList[2].spriteName = "UI15042_02";
						m_NumberList[2].MakePixelPerfect();
						m_ButtonName[2].transform.localPosition = pos;
					}
				}
				else {
					// Otherwise slot 2 pairs with whichever earlier slot it matches, slot 0
					// checked first, and the pair is numbered 00 and 01. Example: formations A, B,
					// A put badges on slots 0 and 2.
					if ( m_FormID[0] == m_FormID[2] ) {
						m_NumberList[0].gameObject.SetActiveRecursively(true);
						m_NumberList[0].spriteName = "UI15042_00";
						m_NumberList[0].MakePixelPerfect();
						m_ButtonName[0].transform.localPosition = pos;
						
						m_NumberList[2].gameObject.SetActiveRecursively(true);
						m_NumberList[2].spriteName = "UI15042_01";
						m_NumberList[2].MakePixelPerfect();
						m_ButtonName[2].transform.localPosition = pos;
					}
					else if ( m_FormID[1] == m_FormID[2] ) {
						m_NumberList[1].gameObject.SetActiveRecursively(true);
						m_NumberList[1].spriteName = "UI15042_00";
						m_NumberList[1].MakePixelPerfect();
						m_ButtonName[1].transform.localPosition = pos;
						
						m_NumberList[2].gameObject.SetActiveRecursively(true);
						m_NumberList[2].spriteName = "UI15042_01";
						m_NumberList[2].MakePixelPerfect();
						m_ButtonName[2].transform.localPosition = pos;
					}
				}
			}
		}
		// Selects slot 0 and hides the enemy panel, which also pauses Update's polling.
		ChangeFormationInfo();
		ChangeEnemyFormation( FORM.NONE );
		
		m_bDisable = false;
	}
	
	/// <summary>
	/// フォーメーションインフォの変更
	/// </summary>
	private void ChangeFormationInfo() {
		// Only the selected slot's button object is active.
		for ( int i = 0; i < m_FormButton.Count; i++ ) {
			if ( i == m_nSelectForm ) {
				m_FormButton[i].SetActiveRecursively(true);
			}
			else {	
				m_FormButton[i].SetActiveRecursively(false);
			}
		}
		
		// A selection past the last button, such as FORM.NONE with three buttons, leaves every
		// button hidden and the info sprite unchanged.
		if ( m_nSelectForm >= m_FormButton.Count ) { return; }
		
		// The info sprite name is 17 plus the selected slot's formation index, so index 1 gives
		// "UI15018_00".
		int	id = 17+m_FormID[m_nSelectForm];
		string	formation = "UI150" + id + "_00";
		UISprite	sprite = m_FormationInfo.GetComponent<UISprite>();
		if ( sprite != null ) {
			sprite.spriteName = formation;
		}
	}
	
	/// <summary>
	/// フォーメーションの変更
	/// </summary>
	public void ChangeFormation( FORM formation ) {
		// The enum's integer value is stored as the slot index that ChangeFormationInfo uses.
		m_nSelectForm = (int)formation;
		ChangeFormationInfo();
	}
	
	/// <summary>
	/// フォーメーションを変更することが出来るかどうかを検査する
	/// </summary>
	/// <returns>true or false</returns>
	public bool IsChangeFormation(FORM formation) {
		// Refuses while buttons are disabled or when the requested slot is already selected.
		if ( m_bDisable ) { return false; }
		if ( m_nSelectForm == (int)formation ) { return false; }
		return true;
	}
	
	/// <summary>
	/// 敵フォーメーションを変更する
	/// </summary>
	public void ChangeEnemyFormation(FORM formation) {
		// NONE hides the enemy panel, which also stops Update from polling.
		if ( formation == FORM.NONE ) {
			m_EnemyFormation.gameObject.SetActiveRecursively(false);
			return ;
		}
		m_EnemyFormation.gameObject.SetActiveRecursively(true);
		
		// Same naming as the player info sprite: 17 plus the formation index.
		int	id = 17 + (int)formation;
		string	path = "UI150" + id + "_00";
		UISprite	sprite = m_EnemyFormation.GetComponent<UISprite>();
		if ( sprite != null ) {
			sprite.spriteName = path;
		}
	}
	
	
	/// <summary>
	/// フォーメーションボタンを有効か無効か設定する
	/// </summary>
	/// <param name="bEnable">trueで有効、falseで無効</param>
	public void EnableFormationButton( bool bEnable ) {
		if ( bEnable ) {
			m_bDisable = false;
		}
		else {
			m_bDisable = true;
		}
		// Only the flag changes; the redraw does not read it, and the flag affects only
		// IsChangeFormation.
		ChangeFormationInfo();
	}
	
	/// <summary>
	/// 敵フォーメーション取得する
	/// </summary>
	public void SetEnemyFormation() {
		// Unlike Update, this does not check that BattleQuestManager exists. With no floor
		// formation it falls back to index 0, NORMAL, so the panel is shown either way.
		ManagerFormationStatus	f = SingleObject<BattleQuestManager>.instance.GetNowEnemyFloorFormation();
		int		nForm = 0;
		if ( f != null ) {
			nForm = f.m_Formation.type_id - 1;
		}
		
		m_nEnemySelectForm = nForm;
		ChangeEnemyFormation( (FORM)m_nEnemySelectForm );
	}
	
	/// <summary>
	/// 廃棄された時に呼び出される
	/// </summary>
	void OnDestroy() {
		m_FormButton.Clear();
		m_ButtonName.Clear();
		m_NumberList.Clear();
		m_FormationInfo = null;
		m_EnemyFormation = null;
		m_FormID.Clear();
	}
}
