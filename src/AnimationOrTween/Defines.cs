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
