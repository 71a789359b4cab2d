using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class ProjectData : SingleObject<ProjectData>
{
	/// <summary>
	/// MyPageBanner最大数
	/// </summary>
	public const int g_MyPageBannerMax			= 3;
	/// <summary> 図鑑の1ページ最大表示数</summary>
	public const int MONSTER_BOOK_PER_PAGE 		= 100; 
	/// <summary> BoxList一行のアイテム数</summary>
	public const int g_BoxListItemWidth			= 5;
	/// <summary> 売却とか合成とか何でも使える選べる最大数</summary>
	public const int G_SellSelectMax			= 10;
	/// <summary> クエストタイプ最大数</summary>
	public const int g_QuestTypeMax				= 3;
	/// <summary> クエストエリア最大数</summary>
	public const int g_QuestAreaMax				= 7;
	/// <summary> レア度の最大数</summary>
	public const int g_RarityMax				= 8;
	/// <summary> チュートリアルクエストのエリア</summary>
	public const int g_TutorialQuest			= 3;
	/// <summary> マンドレイクパラメータの部位数</summary>
	public const int g_MonsterParamMax			= 6;
	/// <summary> チュートリアルクエスト用編成最大数</summary>
	public const int g_TutorialQuestMax			= 3;
	/// <summary> 有効フレンドの数</summary>
	public const int g_RaidFriendMax			= 4;
	/// <summary> フレンド取得で貰えるポイント</summary>
	public const int g_RaidFriendPoint			= 10;
	/// <summary> プレイヤー配置座標</summary>
	public const int g_PlayerLocation			= 13;
	/// <summary> フレンド編成最大人数</summary>
	public const int g_FriendOrganization		= 5;
	/// <summary> 編成最大数</summary>
	public const int g_formation_max			= 3;
	/// <summary> デッキ最大数</summary>
	public const int g_deck_max					= 3;
	/// <summary> 座標の数</summary>
	public const int g_location_max				= 6;
	
	/// <summary> プレイヤーのHP補正値</summary>
	public List<float>			m_PlayerHpRate;
	/// <summary> プレイヤーの攻撃補正値</summary>
	public List<float>			m_PlayerAttackRate;
	/// <summary> プレイヤーの防御補正値</summary>
	public List<float>			m_PlayerDefenseRate;

	/// <summary>
	/// Base layout of 640x960, plus a 640x1136 variant for the taller screen.
	/// </summary>
	public const float m_ScreenWidth = 640.0f;
	public const float m_ScreenHeight = 960.0f;
	public const float m_ScreenWidth_I5 = 640.0f;
	public const float m_ScreenHeight_I5 = 1136.0f;
	
	public const int m_PlayerCosTaktLevel = 1;

	/// <summary>フレームレート</summary>
	public int m_TargetFrameRate = 30;

	/// <summary>
	/// マンドレイクの箱
	/// </summary>
	public int m_MonsterBoxMax = 200;

	/// <summary>
	/// アイテムの箱
	/// </summary>
	public int m_ItemBoxMax = 200;

	/// <summary>
	/// フレンド最大数
	/// </summary>
	public int m_FriendMax = 50;

	public int m_ShopFriendMax = 30;

	/// <summary>
	/// フレンドのクエスト取得可能時間
	/// </summary>
	public int m_QuestFriendLoginHours = 72;

	
	/// <summary>
	/// 進化先マンドレイクのリソース名サフィックス
	/// </summary>
	public static List<string> g_EvolutionResource = new List<string>{string.Empty,"_A","_B","_C","_D","_E","_F","_G","_H","_I","_J"};

	public float m_StrongIconRate = 0.4f;

	/// <summary>
	/// 通常クエストのクエストリスト
	/// </summary>
	public static List<int> g_DefaultQuestList = new List<int>{1,2,3};
	/// <summary>
	/// リードクエストのクエストリスト
	/// </summary>
	public static List<int> g_NormalQuestList = new List<int>{4};
	public static int multipurposeCoinNum = 100;					// 汎用コイン（鏡餅）通貨数
	
	/// <summary>
	/// 0x8000000 bytes is 128 MiB.
	/// </summary>
	public const long		m_CacheMaxBytes = 0x8000000;	// キャッシュマックス
	
	/// <summary>
	/// 最弱とスペシャルのカウント数
	/// </summary>
	public const int		m_RareMaxCount	= 8;// Lowest ~ Special
	/// <summary>
	/// マンドレイクのメッシュ限界数
	/// </summary>
	public const int		g_model_mesh_count = 2;
	/// <summary>
	/// コイン価格
	/// </summary>
	public static int g_CoinPrice = 100;
	/// <summary>
	/// フレンド取得で貰えるポイント
	/// </summary>
	public static int g_GetRaidFriendPoint = 10;

	public int m_ChageGachaRate = 20;
	
	/// <summary>
	/// マンドレイク配置台の建設コスト
	/// </summary>
	public int m_BuildCostBase = 100;
	/// <summary>
	/// iPhone5用位置調整
	/// </summary>
	public static bool	g_iOSPosition	// u5横とu4横差異調整
	{
		get
		{
			return false;
		}
	}
	/// <summary>
	/// iPhone5系の画面か判定
	/// </summary>
	public static bool	g_CheckiOS5s	// u5横とu4横差異調整
	{
		get
		{
			if(Application.platform != RuntimePlatform.IPhonePlayer)return false;
			// True only on iPhone with a screen height strictly between 1100 and 1150, which
			// covers 1136.
			if(Screen.height <= 1100 || Screen.height >= 1150)return false;
			return true;
		}
	}
	
	/// <summary>
	/// モンスターアイコン画像数
	/// </summary>
	public const int g_MonsterIconSheetCount = 24;
	/// <summary>
	/// フレームレート設定
	/// </summary>
	private void m_SetFrameRate()
	{
		Application.targetFrameRate = m_TargetFrameRate;
	}
	
	/// <summary>
	/// Awake this instance.プロジェクトをスタート
	/// </summary>
	void Awake()
	{
		DontDestroyOnLoad(this.gameObject);
		m_SetFrameRate();
	}

	public const float g_DetailRat = 168.0f;

	/// <summary>
	/// メール最大文字数
	/// </summary>
	public const int g_SendMailStringMax = 250;

	/// <summary>
	/// 売却確認するレア度
	/// </summary>
	public const int g_CheckSellRarity = 3;
	///<summary>
	/// プロフコメ標準値
	/// </summary>
	public const string g_ProfileCommet = "請多多指教!";
	/// <summary>
	/// プレイヤーのモンスターID
	/// </summary>
	public const int PLAYER_MONSTER_ID	= 0;
	public const int CHANGE_DATETIME					= 4;
	
	/// <summary> BoxListで表示するアイテム最大数</summary>
	public const int g_OverListItemBox					= 15;
	/// <summary> 強化素材にする最大数</summary>
	public const int g_StrongMaterialMax				= 6;
	/// <summary> マンドレイクリソース名の接頭辞</summary>
	public const string g_MonsterResource = "MON";
	public const int g_GetPresentMax = 20;// 所持可能プレゼント数
}
