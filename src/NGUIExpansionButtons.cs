/*
 * Enables three expansion buttons when the user's current count is below the project maximum, and
 * otherwise greys them out and disables their colliders. Index 0 is the monster box, 1 the item
 * box and 2 the friend limit.
 */
using UnityEngine;

public class NGUIExpansionButtons : MonoBehaviour {
	
	// 倉庫・アイテム鞄ボタンで使われる背景画像へのアクセス
	public UISprite[] ButtonMasks;
	// 倉庫・アイテム鞄ボタンで使われるコライダー
	public BoxCollider[] ButtonColliders;
	
	// ProjectDataが所持するプロジェクトに固有の値へのアクセス
	private ProjectData		projectData;
	// UserDataが所持するモンスターや装備の所持数に関する値へのアクセス
	private UserData		userData;

	void Awake()
	{
		userData	= SingleObject<UserData>.instance;
		projectData	= SingleObject<ProjectData>.instance;
	}

	/// <summary>
	/// Awake must have cached userData and projectData first. For example, a MonsterBoxCount of 100
	/// with a maximum of 100 gives false, so button 0 turns gray and its collider is disabled. The
	/// one flag is reused for all three checks.
	/// </summary>
	public void m_SetBUttonMasks()
	{
		// 現在のユーザーモンスター数がマスターデータにバッファーされている最大のモンスター所持数よりも小さいかどうかを取得
		bool monsterSpaceFlag = userData.MonsterBoxCount < projectData.m_MonsterBoxMax;
		// フラグによって色を灰色か白色か変化させる
		ButtonMasks[0].color = monsterSpaceFlag ? Color.white : Color.gray;
		// フラグによってクリック可能かどうかを決める（灰色：不可、白色：可）
		ButtonColliders[0].enabled = monsterSpaceFlag;
		// 現在の装備アイテムの所持数がマスターデータにバッファーされている最大の装備所持数よりも小さいかどうかを取得
		monsterSpaceFlag = userData.ItemBoxCount < projectData.m_ItemBoxMax;
		// フラグによって色を灰色か白色か変化させる
		ButtonMasks[1].color = monsterSpaceFlag ? Color.white : Color.gray;
		// フラグによってクリック可能かどうかを決める（灰色：不可、白色：可）
		ButtonColliders[1].enabled = monsterSpaceFlag;
		// 現在のフレンド枠数がマスターデータにバッファーされている最大のフレンド数よりも小さいかどうかを取得
		monsterSpaceFlag = userData.FriendLimitCount < projectData.m_FriendMax;
		// フラグによって色を灰色か白色か変化させる
		ButtonMasks[2].color = monsterSpaceFlag ? Color.white : Color.gray;
		// フラグによってクリック可能かどうかを決める（灰色：不可、白色：可）
		ButtonColliders[2].enabled = monsterSpaceFlag;
	}
	
}
