using UnityEngine;
using System.Collections.Generic;

// シーンタイプ
public enum e_Scene
{
	// シーン
	SceneMain = 0,			// メイン
	SceneTitle,				// タイトル
	SceneLoading,			// ローディング
	SceneMyPage,			// マイページ
	SceneQuest,				// クエスト
	SceneQuestResult,		// クエスト結果
	SceneBattleQuest,		// バトルクエスト
	SceneLocation,			// ロケーション
	SceneShop,				// ショップ
	SceneGacha,				// ガチャ
	SceneMonsterBox,		// モンスターボックス
	SceneItemBox,			// アイテムボックス
	SceneMenu,				// メニュー
	SceneEvolution,			// 進化画面
	SceneLoginBonus,		// ログインボーナス
	ScenePresent,			// プレゼントボックス
	SceneStrong,			// 強化
	SceneFriend,			// フレンド
	SceneMailBox,			// メールボックス
	SceneLogo,				// ロゴ
	SceneTutorial,			// チュートリアル
	SceneMonsterBook,		// モンスター図鑑
	SceneSerialCode,		// シリアルコード
	SceneAchievement,		// 実績画面
	SceneCostume,			// コスチューム
	SceneEvent,				// イベント
	SceneCheck,             // シーン確認画面
	/// <summary>
	/// SceneMax equals the number of scenes before it, so inserting a scene shifts every later
	/// value and SceneMax with it; SceneNone sits at -1 to stay outside that range.
	/// </summary>
	SceneMax,

	//================================
	SceneNone = -1,			// 指定なし
}

// シーンの内部状態
public enum e_SceneEvent
{
	Top = 0,				// 最上位シーン
	Info,					// 情報表示
	Detail,					// 詳細説明
	TargetSelect,			// 対象選択
	Confirm,				// 最終確認
	ListSelect,				// 一覧選択
	Direction,              // ゲーム説明
	LongDetail,             // 継承詳細
	/// <summary>
	/// None is last and counted from 0, unlike the other enums that use -1 for none.
	/// </summary>
	None,					// 何も無し
}

// ページめくりのスケールモード
internal enum e_ScaleMode
{
	In			= 0,		// 端に置いて1倍
	Out,					// 離して1.8倍
};

// 引っ張り表示方向
public enum e_StorageType
{
	Width  = 0,				// 横
	Height,					// 縦
	None = -1,				// 方向無し
}

// 対象チーム
public enum e_TeamType
{
	None = 0,				// 指定なし
	Mine,					// 自分
	Enem,					// 相手
}

// 合成イベント
public enum e_StrongEvent
{
	StrongOK = 0,			// 合成OK
	StrongNG,				// 合成できない
	StrongNoMoney,			// 金不足
}


// シリアルコードの入力タイプ
public enum e_SerialCodeType
{
    SerialSelect = 0,       // 画面遷移からの入力
    SerialInput,            // パスワードからの入力
}


// 入力型
public enum e_SerialType
{
    /// <summary>
    /// Numbering starts at 1, so default(e_SerialType) is 0 and names no member.
    /// </summary>
    FriendInvitation = 1,   // フレンド紹介
    BeforeEntry = 2,        // 事前登録
    SetBonus = 3,           // セットボーナス
    Registration = 4,       // 事前登録型
}

// パーティ配置系統
public enum e_formation_line
{
	front_row = 0,	//前列
	middle_row,		//中列
	back_row,		//後列
}

// フォーメーションのタイプ名
public enum e_formation_type
{
	normal = 0,	// 通常
	attack,		// 攻撃
	defense,	// 防御
	none = -1,	// なし
}

// レアガチャのタイプ
public enum e_RareGachaType
{
	/// <summary>
	/// Values start at 1, not 0, so a zero value matches no member; none is 4 rather than -1.
	/// </summary>
	first_stone = 1,	// バグ用ガチャ（最初の石使用ガチャ）
	beast_stone = 2,	// レアガチャ（自由の石ガチャ）
	ticket 		= 3,	// ガチャチケット使用（大型マシン交換or召喚の書）
    none 		= 4,	// なし
}

// ソートオーダー
public enum e_SortOrder
{
    /// <summary>
    /// Values are the step to move in the order: -1 goes back one, 0 stays, +1 goes forward one.
    /// </summary>
    Before = -1,        // 1つ前に行く
    Stay = 0,           // 変化しない
    After = 1,          // 1つ次に行く
}

// ステータスタイプ
public enum e_StatusType
{
	HP = 0,		///< HP
	HPMax,		///< HP最大値
	Attack,		///< 攻撃力
	AttackMax,	///< 攻撃力最大値
	Defense,	///< 防御力
	DefenseMax,	///< 防御力最大値
	Level,		///< レベル
	Attribute,	///< 属性
	Get,		///< 獲得

	None = -1,	///< なし
}

// 特殊クエストタイプ
public enum e_SpecialQuestType
{
    Normal = 0,             // 通常
    BossCommonRevive,       // 時間制限付き全体ボス
    LocationStop,           // ロケーション確認済みでないと開始できない
    SpeedInverse,			// 目に見えないほどの速さ
    StackAttack,			// 積み重なる攻撃
}

// タブタイプ
public enum e_TabType
{
	Left = 0,		// 左
	Center,			// 中央
	Right,			// 右
}

// ボタンの状態
public enum e_SelectState
{
    None = 0,       // なし
    Used,           // 使用中
    Select,         // 選択中   
}

// チュートリアルチーム
public enum e_TutorialTeam
{
	/// <summary>
	/// Teams start at 1, so an unset field defaults to 0 and matches no team.
	/// </summary>
	Red = 1,		// 赤ティーム
	Blue,			// 青ティーム
	Green,			// 緑ティーム
}

// チュートリアルモデル
public enum e_TutorialModel
{
	Select	= 0,		// 選択画面
	Menber,				// メンバー表示
	strong,				// 合成画面
}

// チュートリアルアイコンタイプ
public enum e_TutorialIconType
{
	Member		= 0,	// 編成
	List,				// モンスター一覧
	Battle,				// バトル
}

/// <summary>
/// None is 0, so default(e_WebViewOption) means no action.
/// </summary>
public enum e_WebViewOption
{
	None = 0,
	OpenBoard,		//掲示板を開く
	OpenWeb,		//引数で取ったurlを開く
	CloseWeb,		//Webを閉じる
	CloseBoard,		//掲示板を閉じる
}

public enum AnimMode { PLAY, CROSS, REWIND, BLEND }

public enum AnimType { LeftToRight, RightToLeft, LeftToLeft, RightToRight }

public enum changeBoardType { request, allow, deny, delete }

public enum e_AbilityPropertyType
{
	Damage, Repair, AttackUpS, AttackUpM, DamageCutS, DamageCutM, DefenceDown, WeaponDown,
	MoraleUp, StackPow, TurnStop, Poison, Confusion, HPCut, Absorption, Frame,
}

public enum e_AbilityTargetType { Enemy, Friend, Mine }

public enum e_AnimAction { None, In, Inend, Out, End, Stop }

public enum e_ArrowDirection { Left, Right }

public enum e_BattleResultType { None, Clear, Miss, Abort }

public enum e_BoxListType { None, MonsterBox, ItemBox }

public enum e_ButtonPosition { Left, Center, Right }

public enum e_CharType { Monster, Player }

// The value is the number of draws; Rare adds one service draw.
public enum E_ContinuityType { Normal = 10, Rare = 11 }

public enum e_DirectionMessage { Init, Play, End }

public enum e_DropType { None, Monster, Item, Money, Potion }

// banner_type codes: e_BannerType and e_EventBannerType share the column.
public enum e_BannerType { Mypage = 0 }

public enum e_EventBannerType { EventBanner = 1, EventSubBanner, EventGacha, EventQuest }

// event.type: 1 is the raid event.
public enum e_EventType { Raid = 1 }

public enum e_EvolutionStatus { Evolution, NoEvolution, LevelShortage, RupeeShortage }

public enum e_FadeMode { None, In, Out, Black }

public enum e_FontType { OutLine, Normal }

// The value is the frame digit of the formation sprite.
public enum e_FormationImageType { None = 0, Player = 1, Monster = 2 }

public enum e_FormationPositionType { Main, Sub1, Sub2 }

public enum e_FriendRequest { Request, Allow, Deny, Delete }

public enum e_FriendType { Friend = 0, Guest, NoFriend }

// gacha_master.gacha_type: 0 is hidden outside the tutorial, 3 inside it, 5 carries an event_id.
public enum e_GachaType { Tutorial = 0, Free, Rare, First = 3, Limit, Event = 5, Stepup }

public enum e_IntervalType { Action, Event }

// item_type codes 1 to 10.
public enum e_ItemType
{
	Monster = 1, Item, Rupee, FriendPoint, BeastStone, GachaTicket, BeastStoneLite, ActionPointUp, FriendNumUp, Costume,
}

// quest_mainland.quest_type
public enum e_LandType { Normal, Special, Event }

// Layer numbers: Default and UI are Unity's built-in layers, c3d is the "3d" layer (10) and
// cSceneRenderLayer the detail-view model layer (17); 15, 19 and 22 are set as literals elsewhere.
public enum E_LayerTags
{
	Default = 0, UI = 5, CutScene = 8, c3d = 10, cDefaultLayer = 11, CSceneRenderLayer = 12, cBattleCameraLayer = 13,
	cWorldLayer = 14, cLoadLayer = 16, cSceneRenderLayer = 17, cObjectTopLayer = 18, COverTopLayer = 20,
	cOverBackLayer = 21, cUIObjectLayer = 23, cUIOverLayer = 24,
}

public enum e_ListInfoMode { Every, Profile, Select }

public enum e_LocationEvent
{
	SelectTeam, SelectMonster, SelectFormation, FormationInfo, TeamStatus, MonsterListInfo, MonsterDetailInfo,
	StatusDetailInfo, ShortCutDetailEnd, XChangeFormation,
}

public enum e_MemberRankType { Player, Leader, Normal }

public enum e_MonsterPositionType { Detail, AddExp, Evolution, Gacha, ViewEvolution }

public enum e_MonsterSortType { Attribute, Hp, Attack, Defense, Get, Every }

public enum e_PaymentType { Ticket, Free, Coin, Point }

public enum e_PlatformType { Android, iOS }

public enum e_PurchaseState { Success, PurchaseFailed, ConsumeFailed }

public enum e_QuestSelect { WorldMap, Cource, Confirm, Friend, FriendInfo, SelectFormation, TeamStatus }

public enum e_RaidIconType { List, Battle, Button, UnderGround }

// None and Normal are other names for Monster, the ordinary (non-raid) monster.
public enum e_RaidType { Monster, Parts, Main, None = Monster, Normal = Monster }

public enum E_ShopButton { None, RecoverStamina, RecoverAction, ExMonsterBox, ExItemBox, ExFriendLimit }

// Friend = 0 and Guest = 1 follow the friend type of the sender.
public enum E_UserType { Friend = 0, Guest = 1, Conduct }

public enum FloorView { Normal, Ability }

public enum MASKMODE { WAIT, FADE_IN, FADE_OUT }

// The value is the clip number: <resource>_MT_0000 is STAND.
public enum MonsterMotion
{
	STAND = 0, WALK, BACK, DYING, DAMAGE, ATTACK, S_ATTACK, FANTASTIC, DEAD_FLY, HOLD_UP_LOOP, TAKT,
}

public enum SCENEINFO_WIDTH { DEFAULT_WIDTH, BACK_BUTTON, DISABLE_BUTTON, DOUBLE_BUTTON }

public enum SceneScaleType { None, MyPage, Evolution, Gacha, Detail, Pictorial, AddExp }

// Member names are the suffixes of the shadow resources OBJ000_SDL and OBJ000_SDM.
public enum ShadowType { L, M }

public enum TouchAction { NONE = 0, TOUCH, MOVE, END, HOLD, DOUBLE }

namespace AnimationOrTween
{
	public enum Direction
	{
		/// <summary>
		/// The sign gives the play direction: -1 plays backward, +1 forward, and 0 toggles from the
		/// current state.
		/// </summary>
		Reverse = -1,
		Toggle	= 0,
		Forward = 1,
	}

	/// <summary>
	/// Enable/Disable condition allows you to decide when to perform the Enable, and when to disable the objects.
	/// </summary>

	public enum EnableCondition
	{
		DoNothing = 0,
		EnableThenPlay = 1,
	}

	/// <summary>
	/// Enable/Disable condition allows you to decide when to perform the Enable, and when to disable the objects.
	/// </summary>

	public enum DisableCondition
	{
		/// <summary>
		/// These values line up with Direction: -1 disables after a Reverse play and +1 after a
		/// Forward play.
		/// </summary>
		DisableAfterReverse = -1,
		DoNotDisable		= 0,
		DisableAfterForward = 1,
	}
}
