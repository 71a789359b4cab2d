/*
 * Fills one row of the mail list from a SocialMailData and forwards the row's button callbacks.
 * Initialize sorts the mail into a sender kind. A mail from a user shows that user's leader
 * monster with attribute, block, rarity and level. A mail without a sender has its rarity objects
 * destroyed. Read state is stored per mail id through SystemPlayerPrefs, and SetNewMark reads it
 * back from there. Callbacks forward either to the shared SceneManager or to the SceneMailBox
 * taken in Initialize, so those using the mailbox need Initialize to have run.
 */
using System;
using UnityEngine;

public class NGUIMailBase : MonoBehaviour {

	public E_UserType e_userType;
	
	///<param name="送られてきたユーザーがギルドメンバーかどうか">
	///ギルドだったら
	///キャラ画像とかトレードボタンはいらないので、
	///MailConductの空ゲームスイッチをSetActive(false)にする
	///</param>
	public Transform m_friendOrGestObj;
	
	///<param name="新着メールお知らせ文字のスイッチ">
	///</param>
	public NGUISwitchColor m_newMark;
	
	///<param name="ボードの画像">
	///種類によって変更できるので、ボード自体も変更できるようにしました
	///</param>
	public UISprite m_boardSprite;
	
	///<param name="フレンドかゲストか">
	///G or F
	///</param>
	public UISprite m_friendType;
	
	///<param name="フレンド・ゲストのアイコン">
	///モンスター情報から取ってくる
	///</param>
	public Transform m_MonsterIconParent;
	
	///<param name="アトリビュート表示">
	///モンスター情報から取ってくる
	///</param>
	public UISprite m_attribute;
	
	///<param name="Block表示">
	///モンスター情報から取ってくる
	///</param>
	public UISprite m_Block;
	
	///<param name="フレンドLv">
	///モンスター情報から取ってくる
	///</param>
	public NGUILevelBoard m_nguiLevelboard;
	
	///<param name="メールを読んでも新着メール通知が来ていた場合">
	///ただの色変用
	///</param>
	public UISprite m_readSprite;
	
	///<param name="レアリティ">
	///モンスター情報から取ってくる
	///</param>
	public UISprite rareSprite;
	///<param name="レアリティ星表記">
	///モンスター情報から取ってくる
	///</param>
	public UISprite rareStar;
	
	///<param name="ハガキの件名">
	///</param>
	public UILabel m_subjectFont;
	
	///<param name="ユーザーの名前">
	///</param>
	public UILabel m_name;
	
	///<param name="受け取った日付">
	///受け取ったやつに格納してある日付の文字列
	///</param>
	public UILabel m_receiveDayText;
	
	///<param name="受け取った日付文字">
	///○○分前の表記のフォント設定があるスイッチ
	///</param>
	public UILabel m_receiveDayFont;
	
	///<param name="フレンドLv(文字)">
	///フレンドListから取ってくる
	///</param>
	public UILabel m_rankText;
	
	///<param name="メールを読んだかどうか">
	///</param>
	public bool m_isRead;
	
	private SceneMailBox m_sceneMailBox;
	private string m_mailtext;
	private string m_mailTitle;

	///<param name="選択したフレンドのデータが格納されているクラス">
	///Rareやアトリビュートやブロックを取得してくる
	///</param>
	public SocialFriendData	m_FriendData;

	///<param name="アイコン変換を行なってくれるスクリプトを格納してあります">
	///</param>
	public	ManagerStatus	m_ManagerStatus;

	public int m_mail_id;
	public int m_mail_user_id;
	public int m_receiveDay;
	private SceneManager sceneManager;
	private SocialHelper socialHelper;

	private SystemPlayerPrefs playerPref;
	/// <summary>
	/// 重複保障
	/// </summary>
	bool isRead
	{
		// The stored flag is read on every access, so a mail opened in an earlier session still
		// shows as read.
		get { return playerPref.m_LoadMailCheck(m_mail_id); }
	}

	ScrollCamera scrollCamera;
	
	
	void Awake () {
		sceneManager = SingleObject<SceneManager>.instance;
		scrollCamera = SingleObject<ScrollCamera>.instance;
		socialHelper = SingleObject<SocialHelper>.instance;
		playerPref = SingleObject<SystemPlayerPrefs>.instance;
		// The icon parent is looked up by path only when it was not assigned in the inspector.
		if(m_MonsterIconParent == null){
			m_MonsterIconParent 		= transform.Find("FriendOrGuestObj/FriendIconParent");
		}
	}

	/// <summary>
	///　運営レアオブジェクト削除
	///	初期化するまえに呼び出したら
	///	連続して参照してるからバグる
	/// </summary>
	void m_ConductRareObject(){
		Destroy(rareSprite.gameObject);
		Destroy(rareStar.gameObject);
		rareSprite	= null;
		rareStar	= null;
	}


	public void Initialize(GameObject _delegate, SocialMailData _mailData){
		m_mail_id = _mailData.mail.id;

		// A user with id 0 is handled the same as a missing user, meaning the mail has no sender.
		if(_mailData.user != null && _mailData.user.user_id != 0){
			m_mail_user_id = _mailData.user.user_id;
			m_FriendData = _mailData.user;
			// User type 0 maps to enum value 0 and every other type maps to 1. The Conduct kind is
			// reached only through the else branch.
			e_userType = (E_UserType)(m_FriendData.type == 0 ? 0 : 1);
			ManagerStatusProxy l_managerStatusProxy = new ManagerStatusProxy();
			l_managerStatusProxy.monster_exp = m_FriendData.leader_monster.monster_exp;
			// The proxy gets the leader monster's experience and master data. Its data then drives
			// the icon, attribute, block, rarity and level board, and the proxy itself is kept on
			// m_ManagerStatus.
			l_managerStatusProxy.m_SetMasterData(m_FriendData.leader_monster.monster_id, false);
			
			SingleObject<CacheManager>.instance.m_GetCacheMonsterIcon(l_managerStatusProxy, m_MonsterIconParent.gameObject, new Vector3(0,8,-30), .6f, 1);
			NGUIHelper.g_GetDetailAttribute(m_attribute, l_managerStatusProxy.data.type_id);
			NGUIHelper.g_SetBlockType(m_Block, l_managerStatusProxy.data.type_id);
			NGUIHelper.g_SetLocationNumbers(rareSprite, l_managerStatusProxy.data.rarity);
			m_nguiLevelboard.m_SetLevelValue(l_managerStatusProxy.monster_level, l_managerStatusProxy.data.max_level);

			m_ManagerStatus.status = l_managerStatusProxy;
		} else {
			e_userType = E_UserType.Conduct;
			// Sender-less mails show no rarity, so the rarity objects are destroyed here and
			// rareSprite and rareStar are null afterwards.
			m_ConductRareObject();
		}
		scrollCamera.gameObject.SetActiveRecursively(false);
		switch(e_userType){
		case E_UserType.Conduct:
			//運営発行メールの処理
			m_friendOrGestObj.gameObject.SetActiveRecursively(false);
			m_name.text 					= "官方公告";
			m_boardSprite.spriteName 		= "UI09003_01";
			m_name.transform.localPosition			= new Vector3(-192,22,0);
			m_receiveDayText.transform.localPosition= new Vector3(184,22,-8);
			m_receiveDayFont.transform.localPosition= new Vector3(188,21,-8);
			break;
		case E_UserType.Friend:
			//フレンドの場合の処理
			m_subjectFont.gameObject.SetActiveRecursively(false);
			m_name.text 					= _mailData.user.name;
			m_boardSprite.spriteName 		= "UI06012_00";
			m_friendType.spriteName 		= "UI09006_00";
			m_rankText.text					= _mailData.user.level.ToString();
			break;
		case E_UserType.Guest:
			//ゲストの場合の処理
			m_subjectFont.gameObject.SetActiveRecursively(false);
			m_name.text 					= _mailData.user.name;
			m_boardSprite.spriteName 		= "UI06012_00";
			m_friendType.spriteName 		= "UI09006_01";
			m_rankText.text					= _mailData.user.level.ToString();
			break;
		}
		   // The user name is read only for non-Conduct mails, because Conduct mails may arrive
		   // with a null user.
		   m_mailTitle                     = e_userType != E_UserType.Conduct
		                                   ? _mailData.user.name : "官方公告";
		   m_mailtext                      = _mailData.mail.detail;
		
		//ハガキを開くとき文章情報を文字変数に保存しておく必要があるので、引数に追加情報を追加してあります
		   m_receiveDayText.text			= UserData.GetTimeSpanString(_mailData.mail.created, m_receiveDayFont);
		SetNewMark();
		//初期化を行う前の箱の中身を格納
		if(m_sceneMailBox == null){
			m_sceneMailBox = _delegate.GetComponent<SceneMailBox>();
		}
		
		//スクロールエリアの処理を楽にするためにパネルを削除
		Destroy(GetComponent<UIPanel>());

		//タッチ判定を更新...が効いてないのでリフレッシュを触りました
		m_newMark.Initialize();
	}

	/// <summary>
	/// Reapplies only the new mark and the per-kind visibility. Labels and sprites set by
	/// Initialize are left untouched, so this depends on Initialize having run first.
	/// </summary>
	public void Refresh(){
		//タッチ判定を更新...が効いてないのでリフレッシュを触りました
		m_newMark.Initialize();
		SetNewMark();

		//メールの見分けによる判定
		switch(e_userType){
		case E_UserType.Conduct:
			//運営発行メールの処理
			m_friendOrGestObj.gameObject.SetActiveRecursively(false);
			break;
		case E_UserType.Friend:
		case E_UserType.Guest:
			m_subjectFont.gameObject.SetActiveRecursively(false);
			break;
		}
	}

	/// <summary>
	/// Orders rows in ascending order of m_receiveDay, and its signature fits the Comparison
	/// delegate shape used by List.Sort.
	/// </summary>
	public static int CompareReceiveDay(NGUIMailBase a, NGUIMailBase b){
		return a.m_receiveDay.CompareTo(b.m_receiveDay);
	}

	/// <summary>
	///　既読かどうかで新着マークと画像を切り替える
	/// </summary>
	void SetNewMark(){
		// Read mails hide the new mark and switch the read sprite; unread mails show the mark and
		// use the other sprite.
		if(isRead){
			m_newMark.gameObject.SetActiveRecursively(false);
			m_readSprite.spriteName	  = "UI09008_01";
		} else {
			m_newMark.gameObject.SetActiveRecursively(true);
			m_readSprite.spriteName	  = "UI09008_00";
		}
	}

	/// <summary>
	/// MonsterIconが押された際の処理
	/// </summary>
	void ExpansionMonsterBoxCallBack(){

		//ボタン押された箱情報を保存しておく
		//箱開ける処理
		
		sceneManager.m_CreateFriendListInfo(
			this.gameObject, 
		    sceneManager.m_GetPlaySceneObject,
			m_FriendData, true
		    );
	}
	
	void ProfileCallBack(){
		sceneManager.m_FriendListInfo.ProfileCallBack();
	}
	
	/// <summary>
	/// 開いた箱を閉じる
	/// </summary>
	void InfoOpenCallBack(){
		m_sceneMailBox.InfoOpenCallBack();
		
	}
	
	/// <summary>
	/// 質問メール送信
	/// </summary>
	void SendMailCallBack(){
		sceneManager.m_FriendListInfo.SendMailCallBack();
	}
	
	/// <summary>
	/// フレンドリストを表示
	/// </summary>
	void FriendListBackCallBack(){
		sceneManager.m_FriendListInfo.FriendListBackCallBack();
	}


	void MailOpenCallBack(){
		// The read flag is saved before SetNewMark runs, so the row switches to its read look at
		// once.
		playerPref.m_SaveMailCheck(m_mail_id);
		SetNewMark();
		m_sceneMailBox.MailOpenCallBack(m_mailTitle, m_mailtext);
		// The mail row is taken as the grandparent of the globally active button, which assumes
		// the button sits two levels below the row.
		m_sceneMailBox.m_TargetMailObject = SceneManager.g_ActiveButton.transform.parent.parent.gameObject;
	}
	
	void MailDeleteCallBack(){
		m_sceneMailBox.MailDeleteCallBack();
	}

	void OnDestory(){
		m_friendOrGestObj		= null;
		m_newMark 				= null;
		m_boardSprite 			= null;
		m_friendType 			= null;
		m_MonsterIconParent 	= null;
		m_attribute 			= null;
		m_Block 				= null;
		m_nguiLevelboard 		= null;
		m_readSprite 			= null;
		m_subjectFont 			= null;
		m_name 					= null;
		m_receiveDayText 		= null;
		m_receiveDayFont 		= null;
		m_rankText 				= null;
		m_FriendData 			= null;
		m_sceneMailBox 			= null;
		m_mailtext 				= string.Empty;
		m_mailTitle 			= string.Empty;
	}
}
