/*
 * Runs the gacha screen. On Awake it fetches shared singletons and starts a coroutine that builds
 * the banner list, a pick-up panel and a news panel of recent draws, then slides the UI in.
 * Tapping a banner button loads that gacha's record into m_PlayGachaData and moves e_subScene off
 * Top, and the detail view works out the cost, the player's holdings and the plays left. Playing
 * asks SocialHelper for a result, which is routed by method name to a single-draw or multi-draw
 * handler; that handler deducts the cost locally and starts the matching animation. BackCallBack
 * returns from the detail view to Top, or leaves the scene when already on Top.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;


// Top, NormalGacha and RareGacha are keys of SceneInfoList.g_SceneGacha.
public enum E_subScene { Top, NormalGacha, RareGacha, FirstGacha }

//  ガチャ
[Serializable]
public class SceneGacha : SceneBase
{
	/// <summary>
	/// Current sub-screen. BackCallBack reads it to choose between leaving the scene and returning
	/// to Top. InitializeGachaDirection reads it to pick the normal or rare multi-draw animation,
	/// so FirstGacha and RareGacha both get the rare one.
	/// </summary>
	public E_subScene e_subScene;
	
    public GameObject m_GachaIgnoreButton;

	public Transform m_OverLayerEvent;
	public Transform m_TabBoard;
	public Transform m_HeadLine		;
	public Transform m_Dummy;
	public Transform m_BackButton;
	public Transform m_SceneButton;
	public Transform m_GachaInfo;
	public Transform m_RaidButton;
	public Transform m_NewsBoard;
	public Transform m_GridContents;
	
	public Transform overLayerEvent;
	public Transform objectLayerEvent;
	
	public NGUIContinuityGachaResult continuityGachaResult;
	public UIButtonMessage gachaPlayButton;
	public UIButtonMessage skipButton;
	
    public BoxCollider normalGachaClider;
    public BoxCollider closeGachaClider;
    public BoxCollider backButtonClider;
	public BoxCollider gachaButtonColider;
	public BoxCollider continuityRareColider;
	public BoxCollider continuityNormalColider;

	public UISprite m_Labeltext;
	public UILabel[] m_GachaInfoText;
	public NGUISlideAnim m_LabelSlideAnim;
	public NGUISlideAnim m_ButtonSlideAnim;
	public NGUIScrollbar m_ScrollBar;
	
	public NGUIPickUpMonster m_nguiPickUpMonster;	

	public Transform m_listGrid;
	public List<Transform> m_GachaBanners;
	public List<UISprite> rareButtonSprite;
	
	/// <summary>
	/// Maps sub-screen names to header text. Lookups use e_subScene.ToString(), and the code here
	/// only reads the Top, NormalGacha and RareGacha keys, so FirstGacha never needs an entry.
	/// </summary>
	public Dictionary<string, string> m_sceneInfoDic;
	public List<Transform> m_gachaButtonList;
	
	public NGUIGachaListManager m_GachaListManager;
	public UIDraggablePanel m_GachaListManagerDraggablePanel;
	
	public Transform m_NewsParent;
	public Transform m_DummyObject;
	
	public GameObject m_stepUpProbability;
	public UILabel m_probabilityLabel;
	
	/// <summary>
	/// Passed to ConsumePoint by the multi-draw handler. Any non-zero value there blocks the
	/// free-ticket path, which is meant for single rare draws only.
	/// </summary>
	public const int g_RenGachaPoint = 10;
	public const string g_Labeltext = "UI21056_0";
	
    public const float m_RareGachaHeight	= -36F;
    public const float m_PickUpHeight 		= -38F;
    public const float m_HeadLineHeight		= -602F;
    public const float m_DummyHeight		= -813F;
    public const float g_BannerMargin		= -45F;
    /// <summary>
    /// The pick-up panel sits at the list height plus this margin minus 20. With a list SetHeight
    /// of -400 it lands at y = -655.
    /// </summary>
    public const float g_PickUpMargin		= -235F;

	public int NowDate = 0;
	
	private SocialHelper socialHelper;
	private CacheManager cacheManager;
	private UserData userData;
	
	public UIPanel uiPanel;
	
	/// <summary>
	/// The gacha chosen on the detail view. ShowDetailCallback fills it, and ShowDetailWindow,
	/// GachaPlayCallback, ConsumePoint and DetailCallBack read it. m_CreateGachaInfo resets it to
	/// an empty record each time the screen is built.
	/// </summary>
	public MasterGachaData.s_Gacha m_PlayGachaData;
	
    public SceneGacha()
    {
		
    }
	
	void Awake()
	{
		if(ProjectData.g_iOSPosition)
		{
	        // アキの補正
	        uiPanel.mClipRange = new Vector4( 0F, -72F, 640F, 730F );
		}

		m_Awake();
		
		// The singletons must be assigned before Initialize. StartCoroutine runs the coroutine's
		// body at once up to its first yield, and that part already uses sceneManager and
		// socialHelper.
		userData = SingleObject<UserData>.instance;
		cacheManager = SingleObject<CacheManager>.instance;
		socialHelper = SingleObject<SocialHelper>.instance;
		sceneManager = SingleObject<SceneManager>.instance;
		
		Initialize();
	}
	
	private void Start()
	{
		
	}
	
    //  ガチャ情報をセットする
    //
	private IEnumerator m_CreateGachaInfo()
	{
        // Builds the Top view. The list manager must be initialised before the pick-up panel is
        // placed, because the panel's y comes from m_GachaListManager.SetHeight. The news request
        // is started before the pick-up panel exists, so its callback relies on that panel being
        // in place by the time the response arrives.
        g_SelfObject = gameObject;
        m_PlayGachaData = new MasterGachaData.s_Gacha();
		
        sceneManager.m_DisableMonsterDetailInfo();
		
        m_SceneButton.gameObject.SetActiveRecursively( true );
        m_GachaInfo.gameObject.SetActiveRecursively( false );
		skipButton.gameObject.SetActiveRecursively( false );
		
		m_ButtonSlideAnim.Initialize( 0F, false, 0f );
		m_LabelSlideAnim.Initialize( 0F, false, 0f );
		
		e_subScene = E_subScene.Top;
		m_sceneInfoDic = sceneManager.nguiSceneInfo.GetSceneInfo( m_Scene );
		
        sceneManager.m_SceneUserInfo.m_NewsInfo.text = m_sceneInfoDic[ e_subScene.ToString() ];
        sceneManager.m_SceneUserInfo.Init();
        sceneManager.nguiSceneInfo.ChangeUIPanelSize(false);
		
		m_GetBannerCallBack();

		        
        m_UpdateGetMonstersInfo();

		// The pick-up panel is created only once. A later rebuild just moves it to match the new
		// list height.
		if( m_nguiPickUpMonster == null )
        {
            // ピックアップ
            var PickUp = Instantiate(Resources.Load("Prefab/Gacha/3PickUp")) as GameObject;
            var PickUpTrans=PickUp.transform;
	        PickUpTrans.parent = m_GridContents;
            PickUpTrans.localPosition = new Vector3(4.5f, m_GachaListManager.SetHeight+g_PickUpMargin-20f, 0);
	        PickUpTrans.localScale = Vector3.one;
			
            m_nguiPickUpMonster = PickUpTrans.GetComponent<NGUIPickUpMonster>();
			m_nguiPickUpMonster.Initialize();
        }
        else
        {
            var PickUpTrans=m_nguiPickUpMonster.transform;
            PickUpTrans.localPosition = new Vector3(4.5f, m_GachaListManager.SetHeight+g_PickUpMargin-20f,  0);
            PickUpTrans.localScale = Vector3.one;
        }

        // Yielding on the nested coroutine keeps this coroutine alive until the scene-start
        // animation and scroll bar setup are done.
        yield return StartCoroutine( m_SceneStart() );
	}
	
	
	public void Initialize()
	{
		StartCoroutine(m_CreateGachaInfo());
	}
	
	#region Event
    //  ガチャバナー情報を受け取る
    //
	public void m_GetBannerCallBack()
	{
		m_GachaListManager.Initialize(sceneManager.m_gachaBanner);
	}
    #endregion Event
    //  シーン開始Coroutine ※開始時に動作させるならCoroutine版にチェンジ
    //
	private IEnumerator m_SceneStart()
	{
		// After a short delay the scene is flagged as initialised and both slide animations start
		// moving in. The scroll bar is then sized to 684 on iOS or 526 elsewhere.
		yield return new WaitForSeconds( 0.2f );
        sceneManager.isSceneInit = true;
		m_LabelSlideAnim.AnimAction = e_AnimAction.In;
		m_ButtonSlideAnim.AnimAction = e_AnimAction.In;
		
        // アキの補正
		if(ProjectData.g_iOSPosition)
		{
            StartCoroutine( m_ScrollBar.Initialize( 684F ) );
		}
		else
		{
            StartCoroutine( m_ScrollBar.Initialize( 526F ) );
		}

		if(sceneManager.m_TutorialFlag)
		{
			m_ScrollBar.BarColliderOff();
		}
		
        // The tutorial lock waits until the scroll bar reports it is initialised. Disabling the
        // drag panel and the close and back colliders any earlier could be overridden by that
        // setup.
        while( !m_ScrollBar.initflg ) { yield return null; }
		
		if(sceneManager.m_TutorialFlag)
		{
			m_GachaListManagerDraggablePanel.enabled = !sceneManager.m_TutorialFlag;
			closeGachaClider.enabled = !sceneManager.m_TutorialFlag;
			backButtonClider.enabled = !sceneManager.m_TutorialFlag;
		}
	}
	
    //  シーン終了 ＋　アニメーション処理
    //
	private void m_SceneEnd( e_Scene _Scene )
	{
        // Restores the shared self object if it was cleared, unloads any multi-draw result view,
        // slides the UI out and then asks for the scene change.
        if( SceneBase.g_SelfObject == null ){ SceneBase.g_SelfObject = gameObject; }
		
		if( continuityGachaResult ) StartCoroutine( continuityGachaResult.Unload() );
		
		m_LabelSlideAnim.AnimAction = e_AnimAction.Out;
		m_ButtonSlideAnim.AnimAction = e_AnimAction.Out;
		m_SendSceneMessage( _Scene );
	}
    //  ガチャ結果情報取得
    //
    private void m_UpdateGetMonstersInfo()
    {
        // 最下段のガチャ結果パネルを削除
        //
        if( m_NewsBoard != null )
        {
            // Destroy is deferred to the end of the frame, so childCount stays the same during
            // this loop and every old news item is removed.
            for( int i = 0; i < m_NewsBoard.childCount; ++i )
            {
                Destroy( m_NewsBoard.GetChild(i).gameObject );
            }
        }
        
        // ガチャ結果情報要求
        //
        StartCoroutine( socialHelper.m_GetGachaNews( this ) );
    }


    /// <summary>
    /// Called with the news response. The first call creates the news panel and a dummy label below
    /// it, which gives the grid extra length so the panel can be scrolled into view. Later calls
    /// only move both to follow the pick-up panel: news at pick-up y minus 330, dummy 250 further
    /// down.
    /// </summary>
    public void m_UpdateGetMonstersInfoCallback( SocialGachaNewsJsonContainer.m_News[] _response )
    {
        //初期化
        //
        Vector2 vector2  = Vector2.zero;
        Vector3 position = Vector3.zero;
        int Width = 0;
		
        if( m_NewsBoard == null )
        {
            // 最下段のガチャ結果パネル作成
            //
            var _obj= Instantiate(Resources.Load("Prefab/Gacha/NewsObject"))as GameObject;

            var _trans=_obj.transform;

            _trans.parent = m_GridContents;

            // The prefab's own UIPanel is removed so its contents are drawn by the surrounding
            // panel and clipped with the scrolling grid.
            Destroy( _obj.GetComponent<UIPanel>() );

            m_NewsParent = _trans;

            _trans.localPosition = new Vector3(4.5f, m_nguiPickUpMonster.transform.localPosition.y - 330F, 0);
            _trans.localScale = Vector3.one;

            // ガチャ結果パネルの描画領域を取得
            //
            m_NewsBoard = _trans.Find("Board");
            
            // ダミーオブジェクト作成 ※ 後ろ髪ひかれすぎて下に行けない対策
            var dummy = new GameObject("_Dummy");
            
            var trans = dummy.transform;
            trans.parent = m_GridContents;
            dummy.AddComponent<UILabel>();
            
            trans.localPosition = new Vector3(4.5f, _trans.localPosition.y - 250F, 0);
            trans.localScale = Vector3.one;

            m_DummyObject = trans;
        }
        else
        {
            m_NewsParent.localPosition = new Vector3(4.5f, m_nguiPickUpMonster.transform.localPosition.y - 330F, 0);
            m_NewsParent.localScale = Vector3.one;
            
            m_DummyObject.localPosition = new Vector3(4.5f, m_NewsParent.localPosition.y - 250F, 0);
            m_DummyObject.localScale = Vector3.one;
        }
        
        Width = m_NewsBoard.GetChildCount();

        // 最下段のガチャ結果の文字表示位置
        float MessageHeight = 70F;
		
		// Shows at most three entries. Entries past the array's end or with user_id 0 are skipped,
		// and MessageHeight only drops when an entry is placed. Placed items therefore stack at y
		// 70, -30 and -130 with no gaps: if entry 0 is skipped, entry 1 takes y 70.
		for(int i = 0; i < 3; i++)
		{
			if( i < _response.Length && _response[i].user_id != 0 ) 
			{
                DebugManager.G_SetDebugWarning( "_response : " + _response[i].monster_id );
                // ガチャ結果フレンドクラス
				var _obj = Instantiate(Resources.Load("Prefab/NGUI/common/FriendGachaListItem"))as GameObject;
				var t=_obj.transform;
                t.parent = m_NewsBoard;
				
				Destroy( _obj.GetComponent<UIPanel>() );

                //位置定義
                position = Vector3.zero;
                position.z = -110F;
                position.y = MessageHeight;
                MessageHeight -= 100.0f;

				t.localPosition = position;
				t.localScale = NGUIHelper.g_Scale1;
				
				_obj.name = "GachaNewsItem";
                _obj.GetComponent<NGUIFriendGacha>().m_SetParam(_response[i]);
			}
		}

        // iOS端末はすこし緩めに
        if(ProjectData.g_iOSPosition)
        {
	        // The scroll bar is set up again because the news items just changed the content
	        // length.
	        StartCoroutine( m_ScrollBar.Initialize( 684F ) );
		}
		else
		{
	        StartCoroutine( m_ScrollBar.Initialize( 526F ) );
	    }
    }
    
    // ガチャ本体を戻るコール
    //
	#region BackButtonCallBack
	private void BackCallBack()
	{
		// In the tutorial this screen and the tutorial object are destroyed, and the switch below
		// is skipped.
		if( sceneManager.m_TutorialFlag )
		{
			// Tells the scene manager the tutorial gacha is ending, starts the change to the
			// loading scene, and destroys both this object and the tutorial object.
			sceneManager.OnTutorialGachaCallDestory();
			m_SceneEnd( e_Scene.SceneLoading );
			UnityEngine.Object.Destroy( this.gameObject );
			UnityEngine.Object.Destroy( sceneManager.GetComponentInChildren<SceneTutorial>().gameObject );
			return;
		}
		
		switch(e_subScene)
		{
			case E_subScene.Top:
				m_SceneEnd( sceneManager.m_BeforeScene );
				return;
            default:

                // From any detail sub-screen, this restores the Top layout: tabs, scroll bar and
                // banner buttons come back, and the detail panel is hidden. The header text is
                // reset and the play collider is re-enabled.
                m_BackButton.gameObject.SetActiveRecursively( true );
                m_TabBoard.gameObject.SetActiveRecursively( true );
                m_ScrollBar.gameObject.SetActiveRecursively( true );
                m_SceneButton.gameObject.SetActiveRecursively( true );
                m_GachaInfo.gameObject.SetActiveRecursively( false );
				sceneManager.m_DisableMonsterDetailInfo();
				
				e_subScene = E_subScene.Top;
                sceneManager.m_SceneUserInfo.m_NewsInfo.text = m_sceneInfoDic[ e_subScene.ToString() ];
                sceneManager.m_SceneUserInfo.Init();
                sceneManager.nguiSceneInfo.ChangeUIPanelSize(false);
				
				m_Labeltext.spriteName = "UI21055_00";
				// The sprite is scaled to its outer pixel size, so the swapped label image shows
				// at its native dimensions.
				m_Labeltext.transform.localScale = new Vector3( m_Labeltext.sprite.outer.width, m_Labeltext.sprite.outer.height, 1 );
				
            	gachaButtonColider.enabled=true;
				
                // iOSは多少緩めに
                if(ProjectData.g_iOSPosition)
                {
                    StartCoroutine( m_ScrollBar.Initialize( 684F ) );
                }
                else
                {
                    StartCoroutine( m_ScrollBar.Initialize( 526F ) );
                }
				
                // After the list is rebuilt and the news refreshed, the pick-up panel is moved
                // again because the list's SetHeight may have changed.
                m_GachaListManager.Initialize(null);
				
                m_UpdateGetMonstersInfo();
				
				var PickUpTrans=m_nguiPickUpMonster.transform;
				PickUpTrans.localPosition = new Vector3(4.5f, m_GachaListManager.SetHeight+g_PickUpMargin-20f, 0);
				PickUpTrans.localScale = Vector3.one;
				
				break;
			}
	}
	
	#endregion BackButtonCallBack
	
    // 左ガチャボタン情報初期化関数 
    //
	#region ShowDetailCallBack
	private void ShowDetailLeft()
	{
		ShowDetailCallback( e_ButtonPosition.Left );
	}
	
    // 右ガチャボタン情報初期化関数
    //
	private void ShowDetailRight()
	{
		ShowDetailCallback( e_ButtonPosition.Right );
	}
	
    // ボタンが１つしかない時
    //
	private void ShowDetailCenter()
	{
		ShowDetailCallback( e_ButtonPosition.Center );
	}
	
    // ガチャボタン情報初期化関数
    //
	private void ShowDetailCallback( e_ButtonPosition _position )
	{
		// Reads the tapped button's parent list item and takes the gacha record stored for this
		// button position. The button must therefore sit directly under an NGUIGachaListItem.
		Transform _Button = SceneManager.g_ActiveButton.transform;
		m_PlayGachaData = _Button.parent.GetComponent<NGUIGachaListItem>().m_ButtonDataContainer[ _position ];
		
		// Sets e_subScene from the gacha type. Free and Rare also swap the header text, and in the
		// tutorial Rare changes the tutorial caption and removes the guide arrow.
		switch(m_PlayGachaData.gacha_type)
		{
			case e_GachaType.Free:
				e_subScene = E_subScene.NormalGacha;
                sceneManager.m_SceneUserInfo.m_NewsInfo.text = m_sceneInfoDic[ E_subScene.NormalGacha.ToString() ];
				break;
			case e_GachaType.Event:
				e_subScene = E_subScene.NormalGacha;
				break;
			case e_GachaType.Rare:
				e_subScene = E_subScene.RareGacha;
                sceneManager.m_SceneUserInfo.m_NewsInfo.text = m_sceneInfoDic[ e_subScene.ToString() ];
				if(sceneManager.m_TutorialFlag)
				{
					sceneManager.GetComponentInChildren<SceneTutorial>().SceneInfoTextChange("稀有轉蛋！");
					Destroy( m_GridContents.GetComponentInChildren<NGUINaviArrow>().gameObject );
				}
				break;
			case e_GachaType.First:
				e_subScene = E_subScene.FirstGacha;
				break;
			case e_GachaType.Stepup:
				e_subScene = E_subScene.NormalGacha;
				// Step-up gachas first fetch the probability text and open the detail window only
				// from the callback. Returning here stops a second open, and ensures the Stepup
				// check in ShowDetailWindow sees the fetched text.
				StartCoroutine(SingleObject<SocialHelper>.instance.m_GetGachaStepupInfo(m_PlayGachaData.gacha_id, delegate(string res) {
					m_probabilityLabel.text = res;
					// 詳細画面へ
					ShowDetailWindow();
				}));
				return;
			default:
				e_subScene = E_subScene.NormalGacha;
				break;
		}
		
		ShowDetailWindow();
	}
	
	private void ShowDetailWindow()
	{		
		// Points the play button at GachaPlayCallback, shows the detail panel and hides the ignore
		// button. The ignore button is shown again further down only when the player cannot afford
		// a play.
		gachaPlayButton.functionName = "GachaPlayCallback";

        m_GachaInfo.gameObject.SetActiveRecursively( true );
        sceneManager.m_SceneUserInfo.Init();
		m_GachaIgnoreButton.SetActiveRecursively( false );
			
		int gacha_value = m_PlayGachaData.value;
		int user_value = 0;
		// In the tutorial the ticket count is fixed at 1, so ticket-paid tutorial draws are always
		// affordable.
		int ticket_count = sceneManager.m_TutorialFlag?1:socialHelper.m_SocialUserData.GetGachaTicket( m_PlayGachaData.value );
		string value_name = string.Empty;
		string value_category = string.Empty;
		
		switch(m_PlayGachaData.payment_type)
		{
			case e_PaymentType.Ticket:
				MasterGachaData masterGacha = new MasterGachaData();
				value_name = masterGacha.GetTicketName(m_PlayGachaData.value);
				value_category = "個";
				user_value = ticket_count;
				// Each ticket draw costs one ticket, so the cost is forced to 1 and the plays left
				// equal the ticket count.
				gacha_value = 1;
				break;
			case e_PaymentType.Free:
				value_name = "友情點數";
				value_category = "點";
				user_value = socialHelper.m_SocialUserData.friend_point;
				break;
			case e_PaymentType.Coin:
				value_name = "魔獸幣";
				value_category = "個";
				user_value = socialHelper.m_SocialUserData.user_beast_stone;
				// 単発のレアガチャであれば無料チケットでのガチャを登録
				if(m_PlayGachaData.gacha_type == e_GachaType.Rare)
				{
					ticket_count = socialHelper.m_SocialUserData.GetGachaTicketForFree();
					// A single rare coin draw is shown as paid with a free ticket while any are
					// held. ConsumePoint makes the same choice with gachaCount 0, so the display
					// and the actual deduction match.
					if(ticket_count > 0 && m_PlayGachaData.count == 1) {
						gacha_value = 1;
						value_name = new MasterGachaData().GetTicketName( 1 );
						value_category = "個";
						user_value = ticket_count;
					}
				}
				break;
			case e_PaymentType.Point:
				value_name = "榮譽積分";
				value_category = "點";
				user_value = socialHelper.m_EventDataContainer[m_PlayGachaData.event_id].point;
				break;
			default:
                sceneManager.m_SetDialogWindow( string.Empty, "出現錯誤" );
				return;
		}
	
		// Integer division already rounds down. For example, a coin cost of 5 with 23 held gives 4
		// plays, and 3 held gives 0, which leads to the shortage text.
		int gacha_times = (int)Mathf.Floor( user_value / gacha_value );
		
		m_GachaInfoText[ 0 ].text = m_PlayGachaData.detail;
		// Fills the cost line from the currency name {0}, the cost {2} and the unit {1}, then the
		// holdings line from name, held amount {3} and unit.
		m_GachaInfoText[ 1 ].text = string.Format( "每次消耗: {0}{2}{1}\n持有: {0}{3}{1}", value_name, value_category, gacha_value, user_value );
	
		if( gacha_times > 0 )
		{
			// First-time gachas are capped at one play. Limit gachas show the server-side
			// remaining count instead of the affordable count. Both overrides apply only when the
			// player can afford at least one play.
			if(m_PlayGachaData.gacha_type == e_GachaType.First)
			{
				gacha_times = 1;
			}
			
			if(m_PlayGachaData.gacha_type == e_GachaType.Limit)
			{
				gacha_times = socialHelper.m_SocialUserData.GetGachaLimit(m_PlayGachaData.gacha_id);
			}
			
			m_GachaInfoText[ 2 ].text = string.Format( "還有 {0}次轉蛋機會！\t", gacha_times );
		}
		else
		{
			m_GachaIgnoreButton.SetActiveRecursively(true);
	        m_GachaInfoText[ 2 ].text = string.Format( "{0}不足", value_name );
	    }
			
		//ここで文字見出しを変えているので注意
		m_stepUpProbability.SetActiveRecursively(false);
		// Runs after the cost text is built, so the tutorial case overwrites all three lines. The
		// step-up probability panel is shown only when the fetched text is non-empty.
		switch(m_PlayGachaData.gacha_type)
		{
		case e_GachaType.Tutorial:
			m_GachaInfoText[ 0 ].text = "完成了新手教學，\n特別贈送一次稀有轉蛋的機會！";
	        m_GachaInfoText[ 1 ].text = "獲得更強的魔物！";
	        m_GachaInfoText[ 2 ].text = string.Empty;
	        break;
		case e_GachaType.Stepup:
			if(m_probabilityLabel.text != string.Empty)
			{
				m_stepUpProbability.SetActiveRecursively(true);
			}
			
			break;
		}
		
		// With a help link, three buttons are spaced 100 apart. Without one, the middle button is
		// moved far below the visible area and the other two are spread out.
		if( m_PlayGachaData.link_url != string.Empty )
		{
			GachaButtonTrans( 3 );
		}
		else
		{
			GachaButtonTrans( 2 );
		}
			
		// The remaining-plays line turns red when gacha_times is 0. This includes a Limit gacha
		// whose stored limit is used up.
		m_GachaInfoText[ 2 ].color = gacha_times > 0 ? Color.white : Color.red;
		m_BackButton.gameObject.SetActiveRecursively( true );
	}
	
	private void GachaButtonTrans( int _buttonNum )
	{
		switch( _buttonNum )
		{
			case 2:
				m_gachaButtonList[ 0 ].localPosition = new Vector3(0.0f, -64.0f,			-60.0f);
				m_gachaButtonList[ 1 ].localPosition = new Vector3(0.0f, -2500.0f,			-60.0f);
				m_gachaButtonList[ 2 ].localPosition = new Vector3(0.0f, -196.0f,			-60.0f);
				break;
			case 3:
				m_gachaButtonList[ 0 ].localPosition = new Vector3(0.0f, -40.0f,			-60.0f);
				m_gachaButtonList[ 1 ].localPosition = new Vector3(0.0f, -140.0f,			-60.0f);
				m_gachaButtonList[ 2 ].localPosition = new Vector3(0.0f, -240.0f,			-60.0f);
				break;
		}
	}

	#endregion ShowDetailCallBack
	
    // ガチャ詳細画面のHELPボタン
    //
	#region DetailCallBack
	private void DetailCallBack()
	{
		// Opens the current gacha's link_url in a web view. This is the same link that decides the
		// three-button layout.
		socialHelper.m_ShowWebView( m_PlayGachaData.link_url, null );
	}
	#endregion DetailCallback
	
	#region erroe_PlayGacha
	public void ErrorPlayGacha()
	{
	    // Re-enables the play collider that GachaPlayCallback disabled, so the player can retry
	    // after a failed request.
	    gachaButtonColider.enabled = true;
	}
	#endregion error_PlayGacha
	
    // ガチャ起動
    //
	#region GachaPlayCallback
	private void GachaPlayCallback()
	{
		// Disables the play collider to block repeated taps. It is re-enabled when the box is
		// full, by ErrorPlayGacha, or in OnStartGacha.
		gachaButtonColider.enabled = false;
        // モンスターボックスがいっぱいでガチャを回せない場合
        //
        if( !sceneManager.m_TutorialFlag && userData.M_MonsterDic.Count >= userData.MonsterBoxCount )
        {
            var box_num=socialHelper.m_SocialUserData.monster_max-userData.M_MonsterDic.Count;
			DebugManager.G_SetDebugLog(box_num);
            if( box_num <= 0 )
            {
                sceneManager.m_ShowOverWindow( e_BoxListType.MonsterBox, box_num );
                gachaButtonColider.enabled=true;
                return;
            }
        }
		
		// These strings are the names of the two handlers below, which receive the result.
		// Renaming either handler must change the matching string too.
		string method_name = m_PlayGachaData.count > 1 ? "InitializeGachaRepeatData" : "InitializeGachaData";
		BattleQuestArrangeBase.g_SceneScaleType = SceneScaleType.Gacha;
        StartCoroutine( socialHelper.m_GetPlayGacha( this, method_name, m_PlayGachaData.gacha_id ));
	}
	#endregion GachaPlayCallback

	#region Gacha
	
	// ガチャ起動
	// API情報取得
	private void InitializeGachaData( GameObject _Monster )
	{
		// The single-draw order: deduct the cost locally, hide the list UI, then pose the returned
		// monster and play the animation.
		ConsumePoint();
		InitializeGachaDirection( null );
		m_StartGachaPlay( _Monster );
	}
	
	// 複数回ガチャ
	// API情報取得
	private void InitializeGachaRepeatData( List<MasterMonsterData.s_Monster> _Monsters)
	{
		// Passing a non-zero count keeps multi-draws from spending a free ticket. The multi-draw
		// animation is created in InitializeGachaDirection, and the follow-up call only refreshes
		// the displayed user values.
		ConsumePoint(g_RenGachaPoint);
        InitializeGachaDirection( _Monsters );
        m_StartGachaPlay( _Monsters );
	}
	
    // ガチャ金消費共通
    //
	private void ConsumePoint( int gachaCount = 0 )
	{
		// Mirrors the server's deduction in the local user data, so the header and later cost
		// checks show the new balance without a refetch.
		Debug.Log("m_PlayGachaData.payment_type="+m_PlayGachaData.payment_type);
		
		switch(m_PlayGachaData.payment_type)
		{
			case e_PaymentType.Ticket:
				socialHelper.m_SocialUserData.AddGachaTicket( m_PlayGachaData.value, -1);
				break;
			case e_PaymentType.Free:
				socialHelper.m_SocialUserData.friend_point -= m_PlayGachaData.value; 
				break;
			case e_PaymentType.Coin:
				if(m_PlayGachaData.gacha_type == e_GachaType.Rare)
				{
					// Uses one free ticket from the first ticket type in GetTicketTypeForFree's
					// list that has a positive count. Otherwise it spends coins. At most one
					// ticket is removed.
					if(socialHelper.m_SocialUserData.GetGachaTicketForFree() > 0 && gachaCount == 0)
					{
						var free_ticket = new MasterGachaData().GetTicketTypeForFree();
						foreach(var item in free_ticket)
						{
							if(socialHelper.m_SocialUserData.GetGachaTicket( item ) > 0)
							{
								socialHelper.m_SocialUserData.AddGachaTicket( item, -1 );
								break;
							}
						}
					}
					else
					{
						socialHelper.m_SocialUserData.m_PlayBeastStone( m_PlayGachaData.value );
					}
				}
				else
				{
					socialHelper.m_SocialUserData.m_PlayBeastStone( m_PlayGachaData.value ); 
				}
				break;
			case e_PaymentType.Point:
				SingleObject<SocialHelper>.instance.m_EventDataContainer[m_PlayGachaData.event_id].point -= m_PlayGachaData.value;
				break;
			default:
				break;
		}
		
		Debug.Log("m_PlayGachaData.gacha_type="+m_PlayGachaData.gacha_type);
		
		// Ends the one-time first gacha and lowers the stored remaining count for limited gachas.
		switch(m_PlayGachaData.gacha_type)
		{
			case e_GachaType.First:
				socialHelper.m_SocialUserData.gacha_first_flag = false;
				break;
			case e_GachaType.Limit:
				socialHelper.m_SocialUserData.AddGachaLimit(m_PlayGachaData.gacha_id, -1);
				break;
		}
	}
	
	
	// ガチャ演出作成
	private void InitializeGachaDirection( List<MasterMonsterData.s_Monster> _Monsters = null )
	{
		m_TabBoard.gameObject.SetActiveRecursively( false );
		m_ScrollBar.gameObject.SetActiveRecursively( false );
		m_SceneButton.gameObject.SetActiveRecursively( false );
		
		// A null list means a single draw, so only the list UI is hidden here and OnStartGacha
		// does the rest. With a list, the background and detail view are hidden too, and the
		// multi-draw animation is built under objectLayerEvent with the skip button shown.
		if( _Monsters != null )
		{
			socialHelper.m_miniLoadingBoard.gameObject.SetActiveRecursively( false );
			sceneManager.m_Background.SetActiveRecursively( false );
			m_GachaInfo.gameObject.SetActiveRecursively( false );
            m_BackButton.gameObject.SetActiveRecursively( false );
			
			GameObject Direction = Instantiate(Resources.Load( "Prefab/Gacha/ContinuityGachaDirection" )) as GameObject;
			
			Direction.transform.parent = objectLayerEvent;
			Direction.transform.localPosition = Vector3.zero;
			Direction.transform.localScale = Vector3.one;
			
			NGUIGachaAnimaterTen animater = Direction.GetComponent<NGUIGachaAnimaterTen>();
			
			switch( e_subScene )
			{
			case E_subScene.NormalGacha:
				StartCoroutine( animater.Initialize( E_ContinuityType.Normal, this.gameObject, _Monsters, skipButton ) );
				break;
			default:
				StartCoroutine( animater.Initialize( E_ContinuityType.Rare, this.gameObject, _Monsters, skipButton ) );
				break;
			}
			skipButton.gameObject.SetActiveRecursively( true );
		}
	}
	
    // ガチャ開始	モンスター一体ver	
    //
	private void m_StartGachaPlay( GameObject _Monster )
	{
        sceneManager.m_SceneUserInfo.m_UpdateParams();
		m_SetMonsterModelProp( ref _Monster );
		OnStartGacha( _Monster );
	}
	
    // ガチャ開始	モンスター複数体ver	
    //
	private void m_StartGachaPlay( List<MasterMonsterData.s_Monster> _Monsters )
	{
        sceneManager.m_SceneUserInfo.m_UpdateParams();
	}

    // ガチャ用モンスターモデルを設定
    //
	private void m_SetMonsterModelProp( ref GameObject _MonsterObject )
	{
		BattleQuestMonster monsterDetail = _MonsterObject.GetComponent<BattleQuestMonster>();
		// Puts the returned monster in its standing pose, resets its local transform, then turns
		// it 180 degrees around Y so it faces back along its original forward axis.
		monsterDetail.SetAnimation (MonsterMotion.STAND, AnimMode.PLAY);
		MonsterDetail.g_SetMonsterModel( _MonsterObject.transform );
		_MonsterObject.transform.localPosition = Vector3.zero;
		_MonsterObject.transform.localRotation = Quaternion.identity;
		_MonsterObject.transform.Rotate( new Vector3( 0, 180, 0 ) );
	}
	
	private void OnStartGacha( GameObject obj )
	{
        socialHelper.m_miniLoadingBoard.gameObject.SetActiveRecursively( false );
		sceneManager.m_Background.SetActiveRecursively( false );
        m_GachaInfo.gameObject.SetActiveRecursively( false );
		m_BackButton.gameObject.SetActiveRecursively( false );
		
		// The single-draw animation is parented to overLayerEvent and given the monster and the
		// gacha type.
		GameObject Direction = Instantiate(Resources.Load( "Prefab/Gacha/GachaDirection" )) as GameObject;
		
		Direction.transform.parent = overLayerEvent;
		Direction.transform.localPosition = Vector3.zero;
		Direction.transform.localScale = Vector3.one;
		
        Direction.GetComponent<NGUIGachaAnimater>().Initialize( obj, m_PlayGachaData.gacha_type );
		
    	gachaButtonColider.enabled=true;
		
		// In the tutorial only the first drawn monster's ID is saved. An existing saved value is
		// kept.
		if(sceneManager.m_TutorialFlag)
		{
			SystemPlayerPrefs _prefs = SingleObject<SystemPlayerPrefs>.instance;
			if(_prefs.m_LoadData("tutorialGachaMonsterID") == string.Empty)
			{
				_prefs.m_SaveData("tutorialGachaMonsterID", obj.GetComponent<BattleQuestMonster>()._Status.data.id.ToString());
			}
		}
	}
	#endregion Gacha
	
    // デストロイ
    //
	void OnDestroy()
	{
		// Drops the scene's references on destruction and passes the label, banner and sprite
		// collections to ClearResource.
		GameObjectDestroy();
		BoxColliderDestroy();
		NGUIDestroy();
		ClassDestroy();
		ListDestroy();
	}

	void GameObjectDestroy()
	{
		m_GachaIgnoreButton = null;
		m_OverLayerEvent = null;
		m_TabBoard = null;
		m_HeadLine = null;
		m_Dummy = null;
		m_BackButton = null;
		m_SceneButton = null;
		m_GachaInfo = null;
		m_RaidButton = null;
		m_NewsBoard = null;
		m_GridContents = null;
		overLayerEvent = null;
	}
	
	void BoxColliderDestroy()
	{
		normalGachaClider = null;
		closeGachaClider = null;
        backButtonClider = null;
        gachaButtonColider = null;
	}

	void NGUIDestroy()
	{
		m_Labeltext = null;
		ClearResource.g_CheckDestroyObject(m_GachaInfoText);
	}
	
	void ClassDestroy()
	{
		m_LabelSlideAnim = null;
		m_ButtonSlideAnim = null;
		m_ScrollBar = null;
		m_nguiPickUpMonster = null;
	}
	
	void ListDestroy()
	{
		ClearResource.g_CheckDestroyObject(m_GachaBanners);
		ClearResource.g_CheckDestroyObject(rareButtonSprite);
	}
}
