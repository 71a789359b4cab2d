/*
 * Shows a sliding notice window for item pickups, plain messages and raid turn messages. StartInfo
 * turns an item type and count into a message and a rarity. SetRunWindow fills the window and
 * marks it running, and the Run coroutine slides it in, holds it, slides it out and hides it.
 * While a notice is up, StartInfo replaces its text only for a better pickup instead of opening
 * another window.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class GetInfoCtrl : MonoBehaviour {
	/// <summary>
	/// 取得アイテムの種類
	/// </summary>
	public enum GetItem {
		Rupee,		// ルピー
		Crystal,	// 封印水晶
		Treasure,	// 宝箱
		None,
	}
	
	public UISprite					m_WindowSprite;
	public UILabel					m_TextLabel;
	public UILabel					m_RaidAbilityLanel;
	public UILabel					m_RaidTurnLanel;
	public NGUISlideAnim			m_SlideAnim;
	
	/// <summary>
	/// True from SetRunWindow until Run finishes; StartInfo uses it to update the window in place.
	/// </summary>
	private bool					m_bRun;
	/// <summary>
	/// Rarity and item type of the notice on screen, which StartInfo compares to decide whether a
	/// new pickup replaces it.
	/// </summary>
	private int						m_nCurRarity;
	private GetItem					m_CurGetItem;
	
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	}
	
	/// <summary>
	/// 初期化
	/// </summary>
	public void Initialize() {
		
		// Returns the slide to its start and hides the window.
		m_SlideAnim.Initialize(0f,false, 0f);
		this.gameObject.SetActiveRecursively(false);
		m_bRun = false;
		m_CurGetItem = GetItem.None;
	}
	
	/// <summary>
	/// 取得ボードの表示スタート
	/// </summary>
	public void StartInfo(GetItem item, int nCount) {
		
		//獲得メッセージ生成
		string	message = string.Empty;
		int		nRarity = 0;
		
		switch ( item ) {
		case GetItem.Rupee:
			// Rupee pickups keep rarity 0.
			message = string.Format("獲得{0}金幣!", nCount.ToString());
			break;
		case GetItem.Crystal:
			// Crystal counts map to rarity in reverse: 1 → 4, 2 → 3, 3 → 2, anything else → 1.
			switch( nCount ) {
			case 1:
				message = "獲得金封印水晶!";
				nRarity = 4;
				break;
			case 2:
				message = "獲得銀封印水晶!";
				nRarity = 3;
				break;
			case 3:
				message = "獲得銅封印水晶!";
				nRarity = 2;
				break;
			default:
				message = "獲得封印水晶!";
				nRarity = 1;
				break;
			}
			break;
		case GetItem.Treasure:
			// Treasure rarity equals the count for 2 and 3; any other count shows the lowest box
			// with rarity 1.
			nRarity = nCount;
			switch( nCount ) {
			case 3:
				message = "獲得金寶箱!";
				break;
			case 2:
				message = "獲得銀寶箱!";
				break;
			default:
				message = "獲得銅寶箱!";
				nRarity = 1;
				break;
			}
			break;
		}
		
		//メッセージ表示を行う
		if ( m_bRun ) {
			//更新が必要かどうか調べる
			bool	bUpdate = false;
			// A crystal replaces any non-crystal notice or a lower-rarity crystal. Any other item
			// replaces the text only while a treasure notice is up and its rarity is higher.
			// Example: a rarity-2 treasure is showing and a count-3 treasure arrives; 3 > 2, so
			// the text switches.
			if ( item == GetItem.Crystal ) {
				if ( m_CurGetItem != GetItem.Crystal ) {
					bUpdate = true;
				}
				else if ( m_nCurRarity < nRarity ) {
					bUpdate = true;
				}
			}
			else if ( m_CurGetItem == GetItem.Treasure ) {
				if ( m_nCurRarity < nRarity ) {
					bUpdate = true;
				}
			}
			
			//更新
			if ( bUpdate ) {
				m_TextLabel.text = message;
				m_CurGetItem = item;
				m_nCurRarity = nRarity;
			}
		}
		else {
			// Nothing is running, so the window is filled and the slide started.
			SetRunWindow(nRarity, item, false, message);
			StartCoroutine(Run());
		}
	}
	
	/// <summary>
	/// メッセージを表示する
	/// </summary>
	/// <param name="message">Message.</param>
	public void Message( string message ) {
		// Message and RaidTurnMessage start Run without checking m_bRun.
		SetRunWindow(0, GetItem.None, false, message);
		StartCoroutine(Run());
	}
	
	/// <summary>
	/// レイドの時に使うメッセージを表示
	/// </summary>
	/// <param name="abilityLabel">Ability label.</param>
	/// <param name="turnLabel">Turn label.</param>
	public void RaidTurnMessage( string abilityLabel, string turnLabel ) {
		SetRunWindow (0, GetItem.None, true, abilityLabel, turnLabel);
		StartCoroutine(Run());
	}
	
	/// <summary>
	/// 実行
	/// </summary>
	IEnumerator Run() {
		// Slides in and waits for Inend, holds 0.5 s, slides out and waits for End; only then is
		// the window hidden and m_bRun cleared.
		m_SlideAnim.Initialize(0.0f,false,0.0f);
		m_SlideAnim.m_AnimAction = e_AnimAction.In;
		while( m_SlideAnim.m_AnimAction != e_AnimAction.Inend ) { yield return 0; }
		
		yield return new WaitForSeconds( 0.5f );
		
		m_SlideAnim.m_AnimAction = e_AnimAction.Out;
		while( m_SlideAnim.m_AnimAction != e_AnimAction.End ) { yield return 0; }

		this.gameObject.SetActiveRecursively(false);
		m_bRun = false;
	}
	
	/// <summary>
	/// ウインドウの設定
	/// </summary>
	/// <param name="Rarity">Rarity.</param>
	/// <param name="itemType">Item type.</param>
	/// <param name="isRaid">Is raid.</param>
	/// <param name="texts">Texts.</param>
	private void SetRunWindow( int Rarity, GetItem itemType, bool isRaid, params string[] texts ) {
		this.gameObject.SetActiveRecursively(true);
		m_bRun = true;
		
		// Recorded so a later StartInfo can compare against what is shown.
		m_nCurRarity = Rarity;
		m_CurGetItem = itemType;
		
		// Raid mode swaps the window sprite and shows the two raid labels in place of the plain
		// text label.
		m_WindowSprite.spriteName = isRaid ? "UI15076_01" : "UI15076_00";
		m_WindowSprite.MakePixelPerfect();
		m_TextLabel.gameObject.SetActiveRecursively(!isRaid);
		m_RaidAbilityLanel.gameObject.SetActiveRecursively(isRaid);
		m_RaidTurnLanel.gameObject.SetActiveRecursively(isRaid);
		
		if ( isRaid ) {
			// texts must hold at least one string.
			m_RaidAbilityLanel.text = texts[0];
		}
		else {
			m_TextLabel.text = texts [ 0 ];
		}
		
		// A second string goes to the turn label, wrapped in NGUI [ff0000] red colour tags, even
		// outside raid mode.
		if ( texts.Length > 1 ) {
			m_RaidTurnLanel.text = string.Format("[ff0000]{0}[ff0000]", texts[1]);
		}
	}
	
	/// <summary>
	/// 状態をリセットする
	/// </summary>
	public void Reset() {
		// With the remembered item cleared, the next crystal pickup always replaces a running
		// notice.
		m_CurGetItem = GetItem.None;
		m_nCurRarity = 0;
	}
	
	void OnDestory() {
		m_TextLabel = null;
		m_SlideAnim = null;
	}
}
