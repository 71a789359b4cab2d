/*
 * Shows the leader ability panels for the player's leader and the friend's leader. StartDisp fills
 * the name and detail labels from the leader monsters in BattleQuestManager._MineMonsters and
 * hides a panel whose leader has no ability. It then starts DispWindow, which slides the framed
 * panels in and sets DISP. CloseDisp runs CloseWindow, which slides both out, hides the object and
 * sets END. Callers poll IsEndDisp and IsEnd for these two points.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class LeaderAbilityCtrl : MonoBehaviour {
	/// <summary>
	/// 進行モード
	/// </summary>
	enum MODE {
		NONE,
		PLAY,
		DISP,
		CLOSE,
		END,
	}
	
	public NGUISlideAnim				m_PlayerAnim;
	public NGUISlideAnim				m_FriendAnim;
	public UILabel						m_PlayerAbiName;
	public UILabel						m_FriendAbiName;
	public UILabel						m_PlayerAbiInfo;
	public UILabel						m_FriendAbiInfo;
	
	//自分、フレンドで枠表示するか
	public bool					m_PlayerViewFrame;
	public bool					m_FriendViewFrame;
	
	/// <summary>
	/// Moves NONE → PLAY → DISP through DispWindow, then CLOSE → END through CloseWindow.
	/// </summary>
	private MODE					m_Mode;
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
		m_Mode = MODE.NONE;
	}
	
	/// <summary>
	/// 表示を開始させる
	/// </summary>
	public void StartDisp() {
		// The parameterless form always shows both frames.
		StartDisp( true );
	}
	
	/// <summary>
	/// 表示を開始させる
	/// isAllViewがtrueなら枠を必ず表示する.
	/// </summary>
	/// <param name="isAllView">枠を全て表示するか</param>
	public void StartDisp(bool isAllView) {
		this.gameObject.SetActiveRecursively(true);
		
		int		nPID = 0;
		int		nFID = 0;

		// Both frames start from isAllView; each leader's _LeaderFrameView can only switch them
		// on.
		m_PlayerViewFrame = isAllView;
		m_FriendViewFrame = isAllView;
		foreach (BattleQuestMonster mon in SingleObject<BattleQuestManager>.instance._MineMonsters) {
			if ( mon._Rank == e_MemberRankType.Leader ) {
				// 自分かフレンドが調べて格納
				if( !mon._Status.friend_flag) {
					m_PlayerAbiName.text = mon._Status.data.leader_ability_name;
					m_PlayerAbiInfo.text = mon._Status.data.leader_ability_detail;
					nPID = mon._Status.data.leader_ability_id;
					m_PlayerViewFrame |= mon._LeaderFrameView;
				}
				else {
					m_FriendAbiName.text = mon._Status.data.leader_ability_name;
					m_FriendAbiInfo.text = mon._Status.data.leader_ability_detail;
					nFID = mon._Status.data.leader_ability_id;
					m_FriendViewFrame |= mon._LeaderFrameView;
				}
			}
		}
		
		// With no player leader ability (id 0), the player panel is hidden and the friend panel
		// moves up to y 390.5 to take its place.
		if ( nPID == 0 ) { m_PlayerAnim.gameObject.SetActiveRecursively(false);
			Vector3    pos = m_FriendAnim.transform.localPosition;
			pos.y = 390.5f;
			m_FriendAnim.transform.localPosition = pos;
		}
		
		// With no friend leader ability, the friend panel is hidden.
		if ( nFID == 0 ) { m_FriendAnim.gameObject.SetActiveRecursively(false); }
		
		m_PlayerAnim.Initialize(0f, false, 0f);
		m_FriendAnim.Initialize(0f, false, 0f);
		
		StartCoroutine(DispWindow());
	}
	
	/// <summary>
	/// 枠表示を閉じる
	/// </summary>
	public void CloseDisp() {
		// Does nothing while the object is inactive.
		if ( this.gameObject.active ) {
			StartCoroutine(CloseWindow());
		}
	}
	
	/// <summary>
	/// ウインドウの生成と表示
	/// </summary>
	IEnumerator DispWindow() {
		m_Mode = MODE.PLAY;
		// Each enabled frame slides in, the player's followed by a 0.1 s wait and the friend's by
		// 2 s, before DISP is set. With neither enabled, DISP is reached at once.
		if ( m_PlayerViewFrame ) {
			m_PlayerAnim.AnimAction = e_AnimAction.In;
			yield return new WaitForSeconds(0.1f);
		}
		if ( m_FriendViewFrame ) {
			m_FriendAnim.AnimAction = e_AnimAction.In;
			yield return new WaitForSeconds(2f);
		}
		
		m_Mode = MODE.DISP;
	}
	
	/// <summary>
	/// ウインドウを閉じる
	/// </summary>
	IEnumerator CloseWindow() {
		m_Mode = MODE.CLOSE;
		
		// Both panels slide out 0.1 s apart regardless of the frame flags, and the object is
		// hidden 1 s after the second starts.
		m_PlayerAnim.AnimAction = e_AnimAction.Out;
		yield return new WaitForSeconds(0.1f);
		m_FriendAnim.AnimAction = e_AnimAction.Out;
		yield return new WaitForSeconds(1f);
		
		this.gameObject.SetActiveRecursively(false);
		m_Mode = MODE.END;
	}
	
	/// <summary>
	/// 終了したかどうかを調べる。
	/// </summary>
	/// <returns>終了してたらtrue</returns>
	public bool IsEnd() {
		if ( m_Mode == MODE.END ) { return true; }
		return false;
	}
	
	/// <summary>
	/// 表示し終わったかどうかを調べる
	/// </summary>
	public bool IsEndDisp() {
		// True only in DISP; it turns false once CloseWindow begins.
		if ( m_Mode == MODE.DISP ) { return true; }
		return false;
	}
	
	/// <summary>
	/// 廃棄された時に呼び出される
	/// </summary>
	void OnDestroy() {
		m_PlayerAnim = null;
		m_FriendAnim = null;
		m_PlayerAbiName=null;
		m_FriendAbiName=null;
		m_PlayerAbiInfo=null;
		m_FriendAbiInfo=null;
	}
}
