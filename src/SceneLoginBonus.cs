/*
 * Shows the login-bonus stamp sheet and today's reward. Awake fetches the scene, cache and social
 * singletons, and Start then calls Initialize, which needs them. Initialize builds one board per
 * stamp from the social helper's login bonus data: it loads each reward icon, hides boards beyond
 * the sheet, and places the check mark on today's board. It then opens a dialog naming today's
 * reward. The check_flag copied from that data decides whether today's box is left for the
 * animated mark and which dialog appears. The two public callbacks leave for the present box or my
 * page through m_SceneEnd.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
/// <summary>
/// ログインボーナスシーン.
/// </summary>
public class SceneLoginBonus : SceneBase
{
	/// <summary> トータルポイント </summary>
	public UILabel totalLoginDays;
	/// <summary> チェックマスクリプト </summary>
	public NGUICheckmark m_checkMark;
	/// <summary> 情報表示スライダースクリプト </summary>
	public NGUISlideAnim m_InfoSlideAnim;
	
	/// <summary> シートボード </summary>
	public List<GameObject> m_UILoginBoard = new List<GameObject>();

	/// <summary> 説明文章ラベル</summary>
	public UILabel loginBonusLabel;
	/// <summary> 説明文章ラベル2</summary>
	public UILabel loginDayLabel;
	
	/// <summary> キャッシュマネジャー </summary>
	private CacheManager cacheManager;
	/// <summary> ソーシャルヘルパー </summary>
	private SocialHelper socialHelper;
	/// <summary> 本日ボーナス申請フラグ </summary>
	private bool check_flag;

	/// <summary>
	/// アウェイク.
	/// </summary>
	private void Awake()
	{
		loginBonusLabel.text = "蓋齊所有印章，能得到\n1張轉蛋券喔！";
		loginDayLabel.text = "天登入";

		// Initialize is called from Start and relies on socialHelper and cacheManager being set
		// here; Unity's Awake-before-Start order guarantees that.
		m_Awake();

		// シーンマネジャー取得
		sceneManager = SingleObject<SceneManager>.instance;
		// キャッシュマネジャー取得
		cacheManager = SingleObject<CacheManager>.instance;
		// ソーシャルヘルパー取得
		socialHelper = SingleObject<SocialHelper>.instance;
	}

	/// <summary>
	/// スタート.
	/// </summary>
	private void Start()
	{
		Initialize();
	}

	/// <summary>
	/// 初期化する.
	/// </summary>
	public void Initialize()
	{
		// Registers this object as the current scene object; m_SceneEnd sets it again the same way
		// if it has been cleared by then.
		SceneBase.g_SelfObject = gameObject;
		
		// チェックマーク取得
		if (m_checkMark == null) {
			// The fixed child path is used only when no check mark was assigned in the inspector.
			m_checkMark = transform.Find("ObjectCamera/Anchor/UIEvent/SceneInfo/StampFrame/checkMark/Sprite").GetComponent<NGUICheckmark>();
		}
		
		// スライドスクリプト初期化
		m_InfoSlideAnim.Initialize(-50, true, 0.0f);

		// シートボード作成
		m_InitializeBoard(socialHelper.m_LoginBonusData);

		// フェードアウト
		StartCoroutine(sceneManager.m_SetFadeAnimation(e_FadeMode.None));
	}

	/// <summary>
	/// シートボードを作る.
	/// </summary>
	/// <param name="_login_bonus"> ログインボーナス </param>
	private void m_InitializeBoard(SocialLoginBonusData _login_bonus)
	{
		// 背景OBJ表示
		sceneManager.m_Background.SetActiveRecursively(true);
		
		// Board i stands for stamp day push = i + 1, so the order of m_UILoginBoard decides which
		// board shows which day.
		for (int i = 0; i < m_UILoginBoard.Count; ++i) {
			// B数
			int push = i + 1;

			// シートボードTransform取得
			Transform board = m_UILoginBoard[i].transform;

			// チェックボックス表示判定
			int check_count = _login_bonus.check_flag ? push + 1 : push;
			// Worked example with now_stamp_number 3: when check_flag is true, push 3 gives
			// check_count 4 and its box is hidden, leaving that day to the animated mark. When
			// check_flag is false, push 3 gives 3 and stays shown, while push 4 is hidden.
			if (_login_bonus.now_stamp_number < check_count) {
				board.FindChild("checkBox").gameObject.SetActiveRecursively(false);
			}
			// Boards past the number of sheet entries are hidden entirely, e.g. 7 boards and a
			// Count of 5 hide the boards for push 6 and 7.
			if (_login_bonus.stamp_sheet.Count < push) {
				board.gameObject.SetActiveRecursively(false);
			} else {
				// The entry is looked up by the one-based day number push, not by the board index
				// i.
				MasterLoginBonusData.s_SheetItem sheet = _login_bonus.stamp_sheet[push];
				
				// アイコンスライトのTransform取得
				Transform iconTr = board.FindChild("icon");
				iconTr.localScale = NGUIHelper.g_Scale1;
				// アイテムタイプ別にアイコンを読み込む
				switch((e_ItemType)sheet.item_type) {
				// A monster reward needs a status proxy built from master data for item_id before
				// the cache can fetch its icon; it is drawn at 0.5f where item icons use 1f.
				case e_ItemType.Monster:	// モンスター
					
					// マネージャーステータスプロキシ作成
					ManagerStatusProxy managerStatus = new ManagerStatusProxy();
					managerStatus.m_SetMasterData(sheet.item_id, false);
					
					// アイコンを読み込む
					cacheManager.m_GetCacheMonsterIcon(managerStatus, iconTr.gameObject, new Vector3(0.0f, 0.0f, 0.0f), 0.5f, 1f);
					
					break;
					
				case e_ItemType.Item:		// アイテム
					
					// アイコンを読み込む
					cacheManager.m_GetCacheItemIcon(sheet.item_id, iconTr.gameObject, new Vector3(0.0f, 0.0f, 0.0f), 1f, true);
					
					break;
					
				// Currency and point rewards ignore item_id and load fixed item icon ids; a type
				// not listed here leaves the icon untouched.
				case e_ItemType.Rupee:		// ゴールド
					
					// アイコンを読み込む
					cacheManager.m_GetCacheItemIcon(9000, iconTr.gameObject, new Vector3(0.0f, 0.0f, 0.0f), 1f, true);
					
					break;
					
				case e_ItemType.FriendPoint		:	// フレンドポイント
					
					// アイコンを読み込む
					cacheManager.m_GetCacheItemIcon(35, iconTr.gameObject, new Vector3(0.0f, 0.0f, 0.0f), 1f, true);
					
					break;
					
				case e_ItemType.BeastStone		:	// 魔獸幣
				case e_ItemType.BeastStoneLite	:	// 魔獸幣(Lite版)

					// アイコンを読み込む
					cacheManager.m_GetCacheItemIcon(34, iconTr.gameObject, new Vector3(0.0f, 0.0f, 0.0f), 1f, true);
					
					break;
				}
			}
		}

		// 現在日のログインチェックマークフラグ取得
		check_flag = _login_bonus.check_flag;
		// Without today's flag the mark is hidden. It is revealed only through
		// StartCheckMarkCallBack, which only the check_flag dialog names.
		if (!check_flag) {
			m_checkMark.gameObject.SetActiveRecursively(false);
		} else {
			// スタンプ枚数取得
			int num = _login_bonus.now_stamp_number - 1;
			// 現在日ボードPosition取得
			Vector3 pos = m_UILoginBoard[num].transform.position;
			
			// チェックマーク初期位置取得
			m_checkMark.transform.position = new Vector3(pos.x, pos.y, pos.z);
			
			// チェックマーク位置取得
			pos = m_checkMark.transform.localPosition;
			// The mark is first put at the board's world position and then shifted by fixed local
			// offsets; e.g. now_stamp_number 3 uses board index 2.
			pos.x -= 55;
			pos.z -= 300;
			
			// チェックマーク位置登録
			m_checkMark.transform.localPosition = pos;
		}
		
		// 累計ログイン日数登録
		totalLoginDays.text = "第" + _login_bonus.total_login_count.ToString();
		
		// 現在日数のボーナスを決定する
		string bonusName = string.Empty;
		// Today's reward uses the same one-based key as the board loop, and only its display name
		// is needed for the dialog.
		MasterLoginBonusData.s_SheetItem nowItem = _login_bonus.stamp_sheet[_login_bonus.now_stamp_number];
		switch((e_ItemType)nowItem.item_type) {
		case e_ItemType.Monster	:	// モンスター
			
			// マスターデータ取得
			MasterMonsterData tempMonsterData = new MasterMonsterData();
			MasterMonsterData.s_Monster tempMonster = tempMonsterData.m_GetMonsterData(nowItem.item_id);
			bonusName = tempMonster.name;
			
			break;
			
		case e_ItemType.Item	:	// アイテム
			
			// マスターデータ取得
			MasterItemData tempItemData = new MasterItemData();
			MasterItemData.s_Item tempItem = tempItemData.m_GetItemData(nowItem.item_id);
			bonusName = tempItem.name;
			
			break;
			
		case e_ItemType.Rupee	:	// ゴールド
			
			bonusName = string.Format("{0}金幣", nowItem.count);
			
			break;
			
		case e_ItemType.FriendPoint	:
			
			bonusName = string.Format("{0}友情點數", nowItem.count);
			
			break;

		case e_ItemType.BeastStone		:	// 魔獸幣
		case e_ItemType.BeastStoneLite	:	// 魔獸幣(Lite版)

			bonusName = string.Format("魔獸幣{0}個", nowItem.count);

			break;
		}

		// True only when today's stamp is the last entry, e.g. now_stamp_number 10 with a Count of
		// 10, which adds the full-attendance line to the dialog.
		bool compFlag = _login_bonus.stamp_sheet.Count == _login_bonus.now_stamp_number;

		// シーン開始
		m_SceneStart(bonusName, compFlag);
	}

	/// <summary>
	/// シーンスタート.
	/// </summary>
	/// <param name='_bonusName'>
	/// _bonus name.
	/// </param>
	private void m_SceneStart(string _bonusName, bool compFlag = false)
	{
		m_InfoSlideAnim.AnimAction = e_AnimAction.In;

		// With no target object, the first dialog only informs. The second names this object and
		// StartCheckMarkCallBack for the dialog to call back.
		if (!check_flag) {
			// 本日ログインボーナス表示済みの場合、メニューに戻るのみ
			sceneManager.m_SetDialogWindow("登入獎勵", "已領取今天的登入獎勵。", null, null, 0);
		} else {
			// ログインボーナスを加算する場合、取得したログインボーナスアイテムを表示する
			string message = string.Format("■獲得\n「{0}」普通獎勵！\n\n", _bonusName);
			
			if(compFlag) {
				message += "■獲得全勤獎勵\n「轉蛋券」。\n\n";
			}

			message += "今天也加油！";
			sceneManager.m_SetDialogWindow("登入獎勵", message, gameObject, "StartCheckMarkCallBack", 1);
		}
		
		sceneManager.isSceneInit = true;
	}

	/// <summary>
	/// シーンエンド.
	/// </summary>
	private void m_SceneEnd(e_Scene _Scene)
	{
		if (SceneBase.g_SelfObject == null) {
			SceneBase.g_SelfObject = gameObject;
		}

		// The info panel slides out as the scene change message is sent.
		m_InfoSlideAnim.AnimAction = e_AnimAction.Out;
		m_SendSceneMessage(_Scene);
	}

	/// <summary> ダイアログからの呼び出し </summary>
	private void StartCheckMarkCallBack()
	{
		// The mark was already moved onto today's board in m_InitializeBoard; here it is only made
		// visible and animated.
		m_checkMark.gameObject.SetActiveRecursively(true);
		m_checkMark.StartAnimation();
	}

	/// <summary>
	/// プレゼントBOXへ.
	/// </summary>
	public void PresentBoxCallBack()
	{
		// プレゼントボックスへ
		m_SceneEnd(e_Scene.ScenePresent);
		
		return;
	}

	/// <summary>
	/// マイページへ.
	/// </summary>
	public void MyPageCallBack()
	{
		// マイページへ
		m_SceneEnd(e_Scene.SceneMyPage);

		return;
	}

	/// <summary>
	/// 燃えて消滅するとき.
	/// </summary>
	private void OnDestroy()
	{
		// メモリリーク対策
		totalLoginDays = null;
		m_checkMark = null;
		m_InfoSlideAnim = null;
		
		cacheManager = null;
		socialHelper = null;

		// The board objects go to ClearResource for destroy checks rather than just being nulled
		// like the references above.
		ClearResource.g_CheckDestroyObject(m_UILoginBoard);
	}
	
}
