/*
 * Drives the user profile screen. After asset loading finishes it loads the player icon and shows
 * the top view, and it turns name and comment edits into confirmation dialogs. Dialog and server
 * callbacks reach this component by method name through strings such as "NameChangeCallBack" and
 * "ShowTopProfile", so renaming those methods breaks the flow. An OK runs ProfileChange, whose
 * confirm dialog calls a change callback. That callback sends the profile through SocialHelper,
 * which then calls ShowTopProfile.
 */
using UnityEngine;
using System.Collections;
using System;

//ユーザープロフィールの制御スクリプト
public class NGUIUserProfile : MonoBehaviour
{
	public GameObject   profileTop;            //ユーザ情報のトップ画面
	public GameObject   playerIcon;            //プレイヤー画像用のGameObject
	public UISprite     playerIconSprite;      //プレイヤー画像用のUISprite
	public Transform    monsterParts;          //モンスター画像用のGameObject
	public NGUIProfileInfo  nguiProfileInfo;   //モンスター情報の子画面
	public UILabel      inputName;             //入力用名前ラベル
	public UILabel      inputComment;          //入力用コメントラベル
	public UILabel      viewComment;           //モンスター情報内のユーザプロフィール
	public int          bodyID;                //プレイヤーボディID

	GameObject          rootObj;               //自身を呼んだ親オブジェクト
	BoxCollider         cacheCollider;         //自身に設定されているボックスコライダー
	E_PROFILE_TYPE      profileType;           //自信を呼んだ場所のタイプ
	SceneManager        sceneManager;          //SceneManager用変数
	SocialHelper        socialHelper;          //SocialHelper用変数
	UserData            userData;              //UserData用変数
	CacheManager        cacheManager;          //CacheManager用変数

	//初期化
	public void Initialize( GameObject _rootObj = null ){
		// Runs as a coroutine because it may have to wait for SceneManager to finish loading
		// assets.
		StartCoroutine (InitializeCoroutine (_rootObj));
	}

	//初期化
	IEnumerator InitializeCoroutine( GameObject _rootObj = null ){
		// A null argument keeps any earlier rootObj, which BackCallBack later messages.
		if (_rootObj) {
			rootObj = _rootObj;
		}

		sceneManager = SingleObject<SceneManager>.instance; 
		socialHelper = SingleObject<SocialHelper>.instance;
		cacheManager = SingleObject<CacheManager>.instance;
		userData     = SingleObject<UserData>.instance;
		
		// Shows SocialHelper's loading state as long as m_LoadAssetFlag is false, checking once
		// per frame.
		if (!SingleObject<SceneManager>.instance.m_LoadAssetFlag) {
			SingleObject<SocialHelper>.instance.SetLoading( true );
			while(!SingleObject<SceneManager>.instance.m_LoadAssetFlag){
				yield return null;
			}

			SingleObject<SocialHelper>.instance.SetLoading( false );
		}

		//プレイヤーの画像をキャッシュで取得
		cacheManager.m_GetCacheMonsterIcon( new ManagerStatusProxy ().m_GetPlayerManagerStatusProxy (new int[6]) , playerIcon , Vector3.zero, 1f, 1f );

		//プレイヤーの画像からスプライトを取得し、格納する
		if (!playerIconSprite) {
			// Looked up only when none was assigned, and only after the icon has been requested
			// into playerIcon.
			playerIconSprite = playerIcon.GetComponentInChildren< UISprite >();
		}
		ShowTopProfile();
	}

	//ユーザー情報のトップを表示する
	public void ShowTopProfile(){
		profileTop.SetActiveRecursively (true);
		monsterParts.gameObject.SetActiveRecursively (true);
		
		// Refreshes the profile info first, so the input labels copy its current name and comment
		// fields.
		nguiProfileInfo.m_SetParam ();
		
		inputName.text           = nguiProfileInfo.m_Name_Field.text;
		inputComment.text        = nguiProfileInfo.m_Comment_Field.text;
		
		monsterParts.localPosition = new Vector3( -166,40,-250 );

		playerIconSprite.spriteName      = userData.GetPlayerSpriteName ();
		
		// The collider is re-enabled only when one is held.
		if (cacheCollider) {
			cacheCollider.enabled = true;
		}
	}


	//ユーザー情報を表示している画面を終了するコールバック
	void BackCallBack(){
		// Forwards to the object that passed itself to Initialize; that object must define a
		// BackCallBack method.
		rootObj.SendMessage ("BackCallBack");
	}

	//名前用OKコールバック
	void NameOKCallBack(){
		ProfileChange (e_ChangeProfileType.Name, inputName.text);
	}

	//名前変更用OKコールバック
	void NameChangeCallBack(){
		StartCoroutine (socialHelper.m_SendUserProfile (gameObject , "ShowTopProfile", e_ChangeProfileType.Name , inputName.text));
	}

	//コメント用OKコールバック
	void CommentOKCallBack(){
		ProfileChange (e_ChangeProfileType.Comment, inputComment.text);
	}

	//コメント変更用OKコールバック
	void CommenChangeCallBack(){
		StartCoroutine (socialHelper.m_SendUserProfile (gameObject , "ShowTopProfile" , e_ChangeProfileType.Comment , inputComment.text));
	}

	//ユーザー情報変更
	void ProfileChange(e_ChangeProfileType _type, string _text) {
		//NGワード判定
		bool isWord = false;
		// Any exception from the word check is logged, and the text is then treated as acceptable
		// because isWord stays false.
		try {
			isWord = BM_Common.WordCheck(_text);
		}
		catch (Exception e) {
			DebugManager.G_SetDebugError(e);
		}

		if (isWord) {
			// The warning dialog says in red that the input contains words that cannot be used,
			// and it names no callback.
			sceneManager.m_SetDialogWindow(
				"[FF0000]警告",
				"[FF0000]含有不能使用的字詞。",
				gameObject, string.Empty, 0
				);
		}
		else {
			// Appends a line asking the user to confirm the new text.
			string messageText = _text + "\n是否確定？";
			switch(_type){
				case e_ChangeProfileType.Name :
					sceneManager.m_SetDialogWindow(
						string.Empty,
						messageText,
						gameObject,
						"NameChangeCallBack" , 2
					);
					break;

				case e_ChangeProfileType.Comment :
					// Breaks the comment after every 10 characters, at most twice; each index adds
					// cnt-1 for the newlines already inserted. A 25-character comment gets breaks
					// at index 10 and 21, giving lines of 10, 10 and 5, while one of exactly 10
					// characters gets none.
					for (int cnt = 1; cnt < 3; cnt++) {
						if (_text.Length > 10 * cnt) {
							messageText = messageText.Insert(10 * cnt + cnt - 1, "\n");
						}
					}

					sceneManager.m_SetDialogWindow(
						string.Empty,
						messageText,
						gameObject,
						"CommenChangeCallBack" , 2
					);

					break;
			}
		}
	}

	[HideInInspector]
	public enum E_PROFILE_TYPE{
		TOP = 0,
		NAMECHANGE = 1,
		COMMENTCHANGE = 2,
	}

	//ユーザー情報変更のタイプ
	[HideInInspector]
	public enum e_ChangeProfileType {
		Name = 0,
		Comment = 1,
	}
}
