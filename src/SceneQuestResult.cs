/*
 * Runs the quest result screen after a battle. Awake caches the user, social and cache singletons
 * and calls Initialize, which resets the UI, picks the raid or normal panel, fills the reward and
 * area-bonus boards through InitBoard, spawns the player model and starts the m_PlayQuestResult
 * coroutine. That coroutine counts up experience, coins, the rank gauge, raid points and treasure
 * boxes in turn, and each tap seen in Update moves m_RewardDirection ahead so the running counter
 * jumps to its end value. Once the phase reaches End, CloseSceneCallback shows the area bonus
 * slide once if m_bNext is set, then the helper window, whose callbacks leave through m_SceneEnd.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// クエストリザルトシーン
/// </summary>
[Serializable]
public class SceneQuestResult : SceneBase
{
	/// <summary>
	/// Current step of the result screen. m_PlayQuestResult sets the counting steps,
	/// CloseSceneCallback and Update set FRIEND, InfoCallBack sets INFO, and BackCallBack switches
	/// on INFO, PROFILE and DETAIL.
	/// </summary>
	public enum SUBSCENE
	{
		TOP = 0,
		UP_Ex,
		UP_Rupee,
		UP_Rank,
		RAID_Damage,
		RAID_Bonus,
		RAID_DamageParts,
		RAID_BonusFirst,
		RAID_BonusChain,
		RAID_Total,
		OPEN_Treasure,
		FRIEND,
		INFO,
		PROFILE,
		DETAIL,
		MAIL
	}
	
	/// <summary>
	/// Phase of the reward animation. m_PlayQuestResult sets each phase as it reaches it, and a
	/// counting loop whose phase no longer matches finishes at full value in one frame. None turns
	/// tap handling off, and only End lets CloseSceneCallback go on.
	/// </summary>
	private enum e_ResultAnimAction
	{
		Status = 0,
		Gauge,
		Reward,
		Raid,
		End,
		None
	}

	public	SUBSCENE				subScene;
	public SocialFriendData friendData;
	public Transform m_backButton;
	public NGUISlideAnim m_LabelSlideAnim;
	public Transform m_MaskLayer;
	public Dictionary<string, string> m_sceneInfoDic;	//拠点シーン情報ディクショナリ
	public GameObject m_NewResult;
	/// <summary>
	/// In this class these are only handed to ClearResource.g_CheckDestroyObject in OnDestroy.
	/// </summary>
	public List<Transform> m_IconParentList;
	public GameObject m_Direction;
	public UILabel m_ExpLabel;
	public UILabel m_RupeeLabel;
	public UILabel m_WepLevelLabel;
	public NGUIDirectionUIMessage m_RankUpMessage;
	public NGUIDirectionUIMessage m_WeaponLvUpMessage;
	public NGUILevelBoard m_RankBoard;
	public Transform m_ExpGaugeBar;
	public  IconList                    m_IconList;
	public UISprite m_WeaponSprite;
	public Transform m_PlayerParent;
	public Camera m_QuestResultCamera;
	public GameObject m_ButtonMask;
	public NGUIButtonColor m_CloseButton;
	public	Transform				m_EffectParent;

	//レイド 
	public GameObject m_raidResultObj;
	public GameObject m_raidDisabledObj;
	public UILabel m_RaidDamageLabel;
	public UILabel m_RaidBonusLabel;
	public UILabel m_RaidDamagePartsLabel;
	public UILabel m_RaidBonusFirstLabel;
	public UILabel m_RaidChainLabel;
	public UILabel m_RaidTotalLabel;
	
	//エリアクリアボーナス 
	public List<GameObject> m_AreaBonusIcon;
	public NGUISlideAnim m_AreaBonusSlide;
	public UILabel m_ItemDescription;
	
	public	GameObject				m_ResultSlide;
	public HelperInfo m_HelperInfoBoard;
	public NGUISlideAnim m_FriendSlideAnim;
	public GameObject m_MiniMaskLayer;

	public UILabel areaClearLabel;

	private UserData                        userData;					//ユーザーデータ
	private SocialHelper                    socialHelper;				//個人情報

	private CacheManager cacheManager;	        //キャッシュマネージャー
	
	private UISprite monsterIconSprite;

	/// <summary>
	/// True when the battle result carries area bonus entries. It makes InitBoard fill the bonus
	/// board and Initialize clear quest_id. It also makes the first close show the area bonus
	/// slide. It is cleared after that slide, so the next close goes to the helper window.
	/// </summary>
	private bool m_bNext;

	/// <summary>
	/// Frames left before the overlay camera's rect is copied onto the result camera. Awake sets it
	/// to 2, so the copy happens on the second Update.
	/// </summary>
	private int m_nCamWait;

	/// <summary>
	/// Set to None in Initialize so taps are ignored until m_PlayQuestResult enters the Status
	/// phase.
	/// </summary>
	private e_ResultAnimAction				m_RewardDirection;		//演出用

	/// <summary>
	/// Filled by CreatePlayer and destroyed when the result slide is left. CreatePlayer is not
	/// started for an aborted battle.
	/// </summary>
	private GameObject						m_PlayerModel;
	
	private void Awake()
	{
		m_Awake();
		// The singletons are cached before Initialize because Initialize and InitBoard read
		// userData, socialHelper and cacheManager.
		userData = SingleObject<UserData>.instance;
		socialHelper = SingleObject<SocialHelper>.instance;
		cacheManager = SingleObject<CacheManager>.instance;
		Initialize();
		
		areaClearLabel.text = "恭喜你完成關卡！\n這是送給你的獎勵！";
		m_nCamWait = 2;
		sceneManager.m_SceneUserInfo.m_NewsInfo.text = string.Empty;
	}

	/// <summary>
	/// Runs after Awake, so Initialize has already built the screen when the fade-in starts.
	/// </summary>
	private void Start()
	{
		StartCoroutine( sceneManager.m_SetFadeAnimation(e_FadeMode.In) );
		sceneManager.isSceneInit = true;
	}

	private void Update()
	{
		//タップをしたら次の表示へ
		if( m_RewardDirection != e_ResultAnimAction.None && 
			SingleObject<InputDevice>.instance.Ivent == TouchAction.TOUCH)
		{
			// Each tap advances one phase: Status to Gauge, Gauge to Raid, Raid to Reward, Reward
			// to None. For example, a tap while experience is counting sets Gauge. The experience
			// and coin loops then see a phase other than Status, show their totals and exit. After
			// that the coroutine sets Gauge itself.
			switch( m_RewardDirection )
			{
				case e_ResultAnimAction.Status:	m_RewardDirection = e_ResultAnimAction.Gauge;	break;
				case e_ResultAnimAction.Gauge:	m_RewardDirection= e_ResultAnimAction.Raid;		break;
				case e_ResultAnimAction.Raid:	m_RewardDirection= e_ResultAnimAction.Reward;	break;
				case e_ResultAnimAction.Reward:	m_RewardDirection= e_ResultAnimAction.None;		break;
			}
		}

		// Counts 2 down to 1 on the first frame and 1 down to 0 on the second, when the rect copy
		// runs once.
		if(m_nCamWait>0)
		{
			m_nCamWait--;
			if(m_nCamWait<=0)
			{
				Transform overLayer = transform.FindChild("OverLayerCamera");
				Camera overCmaera = overLayer.GetComponent<Camera>();

				Transform questCam = transform.FindChild("QuestResultCamera");
				Camera  questCamera = questCam.GetComponent<Camera>();

				questCamera.rect = overCmaera.rect;
			}
		}

		// When the friend info window opened by InfoCallBack is gone or inactive, the scene goes
		// back to FRIEND and turns back on the mask layer that InfoCallBack turned off.
		if(subScene == SUBSCENE.INFO)
		{

			if(sceneManager.m_FriendListInfo == null || !sceneManager.m_FriendListInfo.gameObject.active)
			{
				subScene = SUBSCENE.FRIEND;
				m_MaskLayer.gameObject.SetActiveRecursively(true);
			}
		}
	}

	#region 初期化系
	/// <summary>
	/// Resets every label and panel to its starting state and sets m_bNext before InitBoard, which
	/// reads it. It ends by calling m_SceneStart, which starts the animation.
	/// </summary>
	public void Initialize()
	{
		g_SelfObject = gameObject;
		sceneManager.m_ScrollCamera.gameObject.SetActiveRecursively(true);
		subScene = SUBSCENE.TOP;
		m_ResultSlide.SetActiveRecursively(true);
		m_HelperInfoBoard.gameObject.SetActiveRecursively(false);
		m_backButton.gameObject.SetActiveRecursively(false);

		m_ButtonMask.SetActiveRecursively(true);

		m_NewResult.SetActiveRecursively(true);
		m_Direction.SetActiveRecursively( false );

		m_ExpLabel.text = "0";
		m_RupeeLabel.text = "0";

		m_RaidDamageLabel.text = "0";
		m_RaidBonusLabel.text = "0";
		m_RaidDamagePartsLabel.text = "0";
		m_RaidBonusFirstLabel.text = "0";
		m_RaidChainLabel.text = "0";
		m_RaidTotalLabel.text = "0";

		m_RankUpMessage.gameObject.SetActiveRecursively( false );
		m_WeaponLvUpMessage.gameObject.SetActiveRecursively( false );


		m_QuestResultCamera.gameObject.SetActiveRecursively(true);

		m_MiniMaskLayer.SetActiveRecursively(false);

		m_FriendSlideAnim.Initialize(-50f,true,0);
		m_LabelSlideAnim.Initialize(-50f,true,0);

		//レイドか通常クエストか
		if(userData.m_BattleRaidQuestStartInfo != null)	
		{
			m_raidDisabledObj.SetActiveRecursively(false);
			m_raidResultObj.SetActiveRecursively(true);
		}
		else		
		{
			m_raidDisabledObj.SetActiveRecursively(true );			
			m_raidResultObj.SetActiveRecursively(false);
		}

		// Set only when the result param exists and its area bonus list holds at least one entry.
		if( userData.BattleQuestResultParam != null && userData.BattleQuestResultParam.m_AreaBonusList != null && userData.BattleQuestResultParam.m_AreaBonusList.Count > 0 )
		{
			m_bNext = true;
		}
		else
		{
			m_bNext = false;
		}

		InitBoard();
		
		//プレイヤー生成
		DebugManager.G_SetDebugError("SceneQuestResult : " + socialHelper.m_BattleResultType);
		// The player model coroutine runs only when the battle result is not Abort.
		if(socialHelper.m_BattleResultType != e_BattleResultType.Abort)
			StartCoroutine( CreatePlayer() );
		

		SingleObject<CacheManager>.instance.m_GetCachePlayerIcon(userData.m_GetTaktLevel(0));


		SystemAudio.PlayBgm("Sounds/BGM/BGM002",0.5f,true);
		
		MasterQuestData masterQuestData = new MasterQuestData();
		// For normal quests, quest_id is set to 0 in three cases: the quest has no next quest
		// (next_quest_id <= 0), area bonuses exist, or m_GetCloseAreaLastQuest returns true.
		// Otherwise the id is kept. Raid quests leave it untouched.
		if ( userData.m_BattleRaidQuestStartInfo == null )
		{
			if(masterQuestData.m_GetQuestData(userData.m_BattleQuestStartInfo.quest_id).next_quest_id <= 0 || m_bNext)
			{
				userData.m_BattleQuestStartInfo.quest_id = 0;
			}
			else if( masterQuestData.m_GetCloseAreaLastQuest( userData.m_BattleQuestStartInfo.quest_id ) )
			{
				userData.m_BattleQuestStartInfo.quest_id = 0;
			}
		}
		// Read for raids too, but only checked against the friend list below for normal quests
		// outside the tutorial.
		friendData = SingleObject<UserData>.instance.m_BattleQuestStartInfo.help.user ;
		
		m_RewardDirection = e_ResultAnimAction.None;
		
		if(!sceneManager.m_TutorialFlag && userData.m_BattleRaidQuestStartInfo == null)
		{
			// The IsFriend value set here decides in OkPlayerCallback whether a friend request is
			// sent or the scene simply ends.
			friendData.IsFriend = socialHelper.m_FriendList.ContainsKey(friendData.user_id);

			if(sceneManager.m_SceneUserInfo != null)
			{
				// Hidden while the result plays; m_ChangeWindow shows it again outside the
				// tutorial.
				sceneManager.m_SceneUserInfo.gameObject.SetActiveRecursively(false);
			}
		}
		
		m_SceneStart();		
	}

	/// <summary>
	/// Monsters are added before items. m_PlayQuestResult opens treasure boxes by index from 0 to
	/// monster count plus item count minus one, so this order sets which box holds which reward.
	/// </summary>
	private void InitBoard()
	{
		//報酬データ
		SocialQuestInfo.m_Reward reward = userData.m_BattleQuestStartInfo.reward;

		m_IconList.Initialize();
		
		foreach(int monsterID in reward.monster)
		{
			m_IconList.AddMonster(monsterID);
		}
		
		foreach(int itemID in reward.item)
		{
			m_IconList.AddItem(itemID);
		}

		// Builds the area bonus slots and one description line per filled slot, which are shown
		// later when CloseSceneCallback slides them in.
		if(m_bNext)
		{
			string strQuestList = string.Empty;
		

			
			Vector3 posRupeeSample = new Vector3(0,-10,0);
			for(int i=0; i< m_AreaBonusIcon.Count; i++)
			{
				NGUIBoxItemBase icon = m_AreaBonusIcon[i].GetComponent<NGUIBoxItemBase>();

				UISprite attributeIcon = icon.m_AttributeIcon;
				Transform parentTransform = icon.transform.FindChild("IconParent");
				UISprite block = icon.M_RareBlock;
				NGUIRareBoard rareBoard = icon.M_nGUIRareBoard;
				// Every slot's status board is hidden, whatever kind of bonus it holds.
				icon.m_StausBoard.gameObject.SetActiveRecursively(false);
				// Slots past the end of the list are hidden. With 3 slots and 2 bonuses, slots 0
				// and 1 are filled and slot 2 is hidden.
				if( i < SingleObject<UserData>.instance.BattleQuestResultParam.m_AreaBonusList.Count )
				{
					MasterQuestData.s_AreaBonus areaBonus = SingleObject<UserData>.instance.BattleQuestResultParam.m_AreaBonusList[i];
					switch( (e_ItemType)areaBonus.item_type )
					{
						// Monster bonuses load master data into a status proxy. The icon goes at
						// the monster's list-icon offset, and the block, attribute icon and rarity
						// stars come from its type and rarity.
						case e_ItemType.Monster:
							ManagerStatusProxy statusProxy = new ManagerStatusProxy();
							
							statusProxy.m_SetMasterData(areaBonus.item_id , false);
							
							cacheManager.m_GetCacheMonsterIcon(	statusProxy, 
																parentTransform.gameObject, 
																new Vector3(statusProxy.data.list_icon_x,statusProxy.data.list_icon_y,0) );
							
							NGUIHelper.g_SetBlockType(block, statusProxy.data.type_id);
							NGUIHelper.g_GetDetailAttribute(attributeIcon, statusProxy.data.type_id);
							rareBoard.RareStarDisPosition(statusProxy.data.rarity, false);

							strQuestList += string.Format("■ 「{0}」\n",statusProxy.data.name);
							break;
						// Items keep their rarity stars but hide the attribute icon and the type
						// block.
						case e_ItemType.Item:
							MasterItemData itemData = new MasterItemData();
							MasterItemData.s_Item item = itemData.m_GetItemData(areaBonus.item_id);
							cacheManager.m_GetCacheItemIcon( item.id ,parentTransform.gameObject,NGUIHelper.g_Position0);
							attributeIcon.gameObject.SetActiveRecursively(false);
							block.gameObject.SetActiveRecursively(false);
							rareBoard.RareStarDisPosition(item.rarity, false);

							strQuestList += string.Format("■ 「{0}」\n",item.name);
							break;
						// The coin amount listed is count times num, so count 2 and num 500 gives
						// a line for 1000 coins.
						case e_ItemType.Rupee:
							cacheManager.m_GetCacheItemIcon( 9000 ,parentTransform.gameObject,posRupeeSample);
							attributeIcon.gameObject.SetActiveRecursively(false);
							block.gameObject.SetActiveRecursively(false);
							rareBoard.gameObject.SetActiveRecursively(false);
							strQuestList += string.Format("■ {0}金幣\n",areaBonus.count*areaBonus.num);
							break;
						case e_ItemType.FriendPoint:
							cacheManager.m_GetCacheItemIcon( 35 ,parentTransform.gameObject,posRupeeSample);
							attributeIcon.gameObject.SetActiveRecursively(false);
							block.gameObject.SetActiveRecursively(false);
							rareBoard.gameObject.SetActiveRecursively(false);
							strQuestList += string.Format("■ 友情點數\n",areaBonus.count*areaBonus.num);
							break;
						// The ticket's icon resource and name both come from MasterGachaData by
						// the bonus item id.
						case e_ItemType.GachaTicket:
							MasterGachaData masterGachaData = new MasterGachaData();
							cacheManager.m_GetCacheItemIcon(masterGachaData.GetTicketResourceId(areaBonus.item_id) ,parentTransform.gameObject,posRupeeSample);
							attributeIcon.gameObject.SetActiveRecursively(false);
							block.gameObject.SetActiveRecursively(false);
							rareBoard.gameObject.SetActiveRecursively(false);
							strQuestList += string.Format("■ "+masterGachaData.GetTicketName(areaBonus.item_id)+"\n");
							break;
					}
				}
				else
				{
					icon.gameObject.SetActiveRecursively(false);
				}
			}
			m_ItemDescription.text = strQuestList;
		}

		{
			float	startFillAmount	= userData.BattleQuestResultParam.m_StartExpGauge;
			//カスタムゲージの調整値
			Vector3 localScale = new Vector3(187*startFillAmount,7,1);
			//バーの表示数の調整
			m_ExpGaugeBar.localScale = localScale; 
		}

		{
			// Starts at the current level value; each rank-up in m_PlayQuestResult raises the
			// board by one from m_RankBoard.m_Level.
			int nowLevel = userData.BattleQuestResultParam.m_NowLevel;
			//進行度
			m_RankBoard.m_SetLevelValue(nowLevel, 99999, 3, true);
		}

		{
			//武器アイコンの取得
			m_WepLevelLabel.text = userData.m_GetTaktLevel(0).ToString();
			// The sprite suffix is the takt level minus one after a fixed prefix, so level 3
			// selects the sprite ending in 2.
			string weponStr = "UI08022_0" + (userData.m_GetTaktLevel(0) - 1);
			m_WeaponSprite.spriteName = weponStr;
			m_WeaponSprite.MakePixelPerfect();
		}
	}

	/// <summary>
	/// Builds the creation parameters, waits for PlayerCreater to finish, then reads the model from
	/// _catch. It plays the takt effect and puts both that effect and the model on layer 11, the
	/// layer CreateEffect also uses. The model is parented under m_PlayerParent before its local
	/// position, rotation and scale are set, so those values are relative to that parent.
	/// </summary>
	private IEnumerator CreatePlayer()
	{
		PlayerCreater.PlayerCreateParameter playerParameter = new PlayerCreater.PlayerCreateParameter();
		playerParameter._rWeaponID = userData.m_GetTaktLevel(0);
		playerParameter._sexID = socialHelper.m_SocialUserData.sex;
		playerParameter._bodyID = SingleObject<SocialHelper>.instance.m_SocialUserData.player_body_id; ;
		// A body id below 1 is raised to 1, so a stored 0 creates body 1.
		if (playerParameter._bodyID < 1)
		{
			playerParameter._bodyID = 1;
		}
		playerParameter._effect = true;
		yield return StartCoroutine(SingleObject<PlayerCreater>.instance.Create(playerParameter));

		BM_Common.TaktEffectPlayer(playerParameter);
		BattleEffectManager.ChangeLayerEffect(SingleObject<BattleEffectManager>.instance.LastEffectObject, 11);

		m_PlayerModel = playerParameter._catch;

		//モーションコマンド代入
		BM_Common.ObjectPlayAnimation( m_PlayerModel, "CHA001_MT_0000", true );

		//親子付け
		m_PlayerModel.transform.parent = m_PlayerParent;
		
		//位置調整
		Vector3 pos = new Vector3(-1.8f, 2.3f, 40.0f);

		m_PlayerModel.transform.localPosition = pos;
		
		//回転角度調整
		Vector3 rotate = new Vector3(10.0f, 130.0f, 350.0f);
		
		m_PlayerModel.transform.localRotation = Quaternion.Euler(rotate);
		
		//モデルサイズ調整
		Vector3 scale = new Vector3(3.0f, 3.0f, 3.0f);

		m_PlayerModel.transform.localScale = scale;
		
		//レイヤー調整
		int nLayerNum = 11;
		m_PlayerModel.layer = nLayerNum;
		
		// Sets layer 11 on the model and every transform found beneath it. Setting the root's
		// layer alone would not affect its children.
		Transform[] chilenTrans = m_PlayerModel.GetComponentsInChildren<Transform>();
		
		foreach(Transform childTrans in chilenTrans)
		{
			childTrans.gameObject.layer = nLayerNum;
		}
	}
	
	#endregion

	/// <summary>
	/// Ignored until m_PlayQuestResult reaches End. With area bonuses, the first call swaps the
	/// result slide for the bonus slide and clears m_bNext. The next call, or the first one when
	/// there are no bonuses, moves to FRIEND and opens the helper window.
	/// </summary>
	private void CloseSceneCallback()
	{
		if( m_RewardDirection != e_ResultAnimAction.End )
			return;

		if(m_bNext)
		{
			m_ResultSlide.SetActiveRecursively(false);
			Destroy(m_PlayerModel);
			m_IconList.DestroyObject();

			m_AreaBonusSlide.Initialize(0,false,0);
			m_AreaBonusSlide.m_AnimAction = e_AnimAction.In;
			m_bNext = false;
		}
		else
		{
			subScene = SUBSCENE.FRIEND;
			StartCoroutine(m_ChangeWindow());
			m_QuestResultCamera.gameObject.SetActiveRecursively(false);
		}

	}
	
	/// <summary>
	/// Slides the label in, sets up the user info bar outside the tutorial, and starts the result
	/// sequence.
	/// </summary>
	private void m_SceneStart()
	{
		m_LabelSlideAnim.AnimAction = e_AnimAction.In;

		if(!sceneManager.m_TutorialFlag)
			sceneManager.m_SceneUserInfo.Init();
		
		StartCoroutine( m_PlayQuestResult() );
	}

	private IEnumerator m_PlayQuestResult()
	{
		//レベルアップ時は最新データへ
		if( userData.BattleQuestResultParam.m_CheckLevelUp() )
		{
			socialHelper.m_SocialUserData.level += userData.BattleQuestResultParam.m_LevelUpCount;
			if(!sceneManager.m_TutorialFlag)
				yield return StartCoroutine(socialHelper.m_GetUserData());
			sceneManager.m_SceneUserInfo.m_UpdateActionPoint();
			sceneManager.m_SceneUserInfo.m_UpdateStaminaPoint();
			sceneManager.m_SceneUserInfo.m_UpdateExpPoint();
		}

		yield return new WaitForSeconds(1);

		// Taps start counting from here; the one-second wait above cannot be skipped.
		m_RewardDirection = e_ResultAnimAction.Status;

		//経験値
		subScene = SUBSCENE.UP_Ex;
		// Each counter runs for 0.8 s with rate = (0.8 - remaining) / 0.8, clamped to 0..1, and
		// shows rate times the total, truncated. With 250 experience and 0.4 s left, rate is 0.5
		// and the label reads 125. The last frame reaches rate 1 and shows 250.
		float nInterval = 0.8f;
		float nTime = nInterval;
		int nCount = 0;
		do
		{
			if( nTime > 0 )
				nTime -= Time.deltaTime;
			float nRate = (nInterval - nTime) / nInterval;
			if(m_RewardDirection == e_ResultAnimAction.Status)
			{
				if( nRate < 0 )
					nRate = 0;
				else if( nRate > 1)
					nRate = 1;
			}
			else
			{
				// A tap has moved the phase on, so the counter shows its full value and the loop
				// ends after this frame.
				nTime = 0;
				nRate = 1;
			}
			nCount = (int)( nRate * userData.m_BattleQuestStartInfo.reward.exp );
			m_ExpLabel.text = nCount.ToString();
			// Yielding 0 waits one frame, so the label is updated once per frame.
			yield return 0;
		}while(nTime > 0);

		//報酬
		subScene = SUBSCENE.UP_Rupee;
		nTime = nInterval;
		nCount = 0;
		while ( nTime > 0 )
		{
			nTime -= Time.deltaTime;
			float nRate = (nInterval - nTime) / nInterval;
			if(m_RewardDirection == e_ResultAnimAction.Status)
			{
				if( nRate < 0 )
					nRate = 0;
				else if( nRate > 1)
					nRate = 1;
			}
			else
			{
				nTime = 0;
				nRate = 1;
			}
			nCount = (int)( nRate * userData.m_BattleQuestStartInfo.reward.rupee );
			m_RupeeLabel.text = nCount.ToString() ;
			yield return 0;
		}
		m_RewardDirection = e_ResultAnimAction.Gauge;
		int nTaktLevel = userData.BattleQuestResultParam.m_BeforeTaktLevel;
		int nUpCnt = userData.BattleQuestResultParam.m_LevelUpCount;
		// Runs the level-up count plus one segments of 2 s each. The first segment starts at the
		// starting fill, the last ends at the final fill, and the ones between go from 0 to 1.
		// With two level-ups, a start of 0.3 and an end of 0.6, the segments are 0.3 to 1, 0 to 1
		// and 0 to 0.6.
		for(int i=0; i<=nUpCnt; i++)
		{
			float nT = 2.0f;
			float startGauge	= (i == 0) ? userData.BattleQuestResultParam.m_StartExpGauge : 0;
			float endGauge		= (i == nUpCnt) ? userData.BattleQuestResultParam.m_LastExpGauge : 1;

			DebugManager.G_SetDebugWarning("userData.BattleQuestResultParam.m_StartExpGauge :" + userData.BattleQuestResultParam.m_StartExpGauge + ", nT :" + nT);
			while( nT > 0)
			{
				nT -= Time.deltaTime;
				// After a tap the segment jumps to its end fill, and every later segment also
				// takes one frame, because the phase never returns to Gauge.
				if( m_RewardDirection != e_ResultAnimAction.Gauge)
				{
					nT = 0;
				}
				float nRate = Mathf.Clamp01( (2f - nT)/2f );
				nRate = Mathf.Lerp(startGauge,endGauge,nRate);
				Vector3 nLocalScale = new Vector3(187*nRate,7,1);
				m_ExpGaugeBar.localScale = nLocalScale;

				yield return 0;
			}
			//レベルアップ時の演出
			if( i < nUpCnt)
			{
				m_RankUpMessage.Init();
				m_RankUpMessage.gameObject.SetActiveRecursively(true);
				int nLevel = m_RankBoard.m_Level + 1;
				//進行度
				m_RankBoard.m_SetLevelValue(nLevel, 99999, 2 );
				SystemAudio.PlaySe("Sounds/SE/SE_UI011",SystemAudio.SeVolumeMax);

				if( i == nUpCnt-1)
					StartCoroutine( DispRankUp() );

				//現在武器レベルから更新
				int nNextTaktLevel = userData.m_GetTaktLevel(nLevel);
				// When the takt level for the new rank is above the running value, the weapon
				// label and sprite move to the running value plus one and the weapon message shows
				// for one second.
				if( nNextTaktLevel > nTaktLevel )
				{
					int nWepLevel = (nTaktLevel+1);
					m_WepLevelLabel.text = nWepLevel.ToString();
					string weponStr =  "UI08022_0" + (nWepLevel - 1);
					m_WeaponSprite.spriteName = weponStr;
					m_WeaponSprite.MakePixelPerfect();
					m_WeaponLvUpMessage.Init();
					m_WeaponLvUpMessage.gameObject.SetActiveRecursively(true);
					nTaktLevel++;
					StartCoroutine( DispWepLvUp() );
				}
			}
		}

		
		// Set for normal quests too, so a tap after the gauge moves straight to Reward.
		m_RewardDirection = e_ResultAnimAction.Raid;

		//レイドのポイント表示 
		if( SingleObject<UserData>.instance.m_BattleRaidQuestStartInfo != null)
		{
			subScene = SUBSCENE.RAID_Damage;
			nTime = nInterval;
			nCount = 0;
			while ( nTime > 0 )
			{
				nTime -= Time.deltaTime;
				float nRate = (nInterval - nTime) / nInterval;
				if(m_RewardDirection == e_ResultAnimAction.Raid)
				{
					if( nRate < 0 )
						nRate = 0;
					else if( nRate > 1)
						nRate = 1;
				}
				else
				{
					nTime = 0;
					nRate = 1;
				}
				nCount = (int)( nRate * userData.m_BattleRaidQuestStartInfo.point.damage );
				m_RaidDamageLabel.text = nCount.ToString();
				yield return 0;
			}
			
			//ダメージボーナス表示
			subScene = SUBSCENE.RAID_Bonus;
			nTime = nInterval;
			nCount = 0;
			while ( nTime > 0 )
			{
				nTime -= Time.deltaTime;
				float nRate = (nInterval - nTime) / nInterval;
				if(m_RewardDirection == e_ResultAnimAction.Raid)
				{
					if( nRate < 0 )
						nRate = 0;
					else if( nRate > 1)
						nRate = 1;
				}
				else
				{
					nTime = 0;
					nRate = 1;
				}
				nCount = (int)( nRate * userData.m_BattleRaidQuestStartInfo.point.bonus );
				m_RaidBonusLabel.text = nCount.ToString();
				yield return 0;
			}
			
			//ダメージ部位ボーナス表示
			subScene = SUBSCENE.RAID_DamageParts;
			nTime = nInterval;
			nCount = 0;
			while ( nTime > 0 )
			{
				nTime -= Time.deltaTime;
				float nRate = (nInterval - nTime) / nInterval;
				if(m_RewardDirection == e_ResultAnimAction.Raid)
				{
					if( nRate < 0 )
						nRate = 0;
					else if( nRate > 1)
						nRate = 1;
				}
				else
				{
					nTime = 0;
					nRate = 1;
				}
				nCount = (int)( nRate * userData.m_BattleRaidQuestStartInfo.point.parts_bonus );
				m_RaidDamagePartsLabel.text = nCount.ToString();
				yield return 0;
			}
			
			//初回撃破ボーナス
			subScene = SUBSCENE.RAID_BonusFirst;
			nTime = nInterval;
			nCount = 0;
			while ( nTime > 0 )
			{
				nTime -= Time.deltaTime;
				float nRate = (nInterval - nTime) / nInterval;
				if(m_RewardDirection == e_ResultAnimAction.Raid)
				{
					if( nRate < 0 )
						nRate = 0;
					else if( nRate > 1)
						nRate = 1;
				}
				else
				{
					nTime = 0;
					nRate = 1;
				}
				nCount = (int)( nRate * userData.m_BattleRaidQuestStartInfo.point.first_bonus );
				m_RaidBonusFirstLabel.text = nCount.ToString();
				yield return 0;
			}
			
			//レイド撃破ボーナス
			subScene = SUBSCENE.RAID_BonusChain;
			nTime = nInterval;
			nCount = 0;
			while ( nTime > 0 )
			{
				nTime -= Time.deltaTime;
				float nRate = (nInterval - nTime) / nInterval;
				if(m_RewardDirection == e_ResultAnimAction.Raid)
				{
					if( nRate < 0 )
						nRate = 0;
					else if( nRate > 1)
						nRate = 1;
				}
				else
				{
					nTime = 0;
					nRate = 1;
				}
				nCount = (int)( nRate * userData.m_BattleRaidQuestStartInfo.point.chain_bonus );
				m_RaidChainLabel.text = nCount.ToString();
				yield return 0;
			}
			
			//合計得点
			subScene = SUBSCENE.RAID_Total;
			nTime = nInterval;
			nCount = 0;
			while ( nTime > 0 )
			{
				nTime -= Time.deltaTime;
				float nRate = (nInterval - nTime) / nInterval;
				if(m_RewardDirection == e_ResultAnimAction.Raid)
				{
					if( nRate < 0 )
						nRate = 0;
					else if( nRate > 1)
						nRate = 1;
				}
				else
				{
					nTime = 0;
					nRate = 1;
				}
				// The total is the sum of the five point values. Damage 1000, bonus 200, parts 50,
				// first 0 and chain 30 gives 1280.
				float total = userData.m_BattleRaidQuestStartInfo.point.damage + userData.m_BattleRaidQuestStartInfo.point.bonus+ userData.m_BattleRaidQuestStartInfo.point.parts_bonus + userData.m_BattleRaidQuestStartInfo.point.first_bonus + userData.m_BattleRaidQuestStartInfo.point.chain_bonus;
				nCount = (int)( nRate * total );
				m_RaidTotalLabel.text = nCount.ToString();
				yield return 0;
			}
		}
		
		m_RewardDirection = e_ResultAnimAction.Reward;
		
		//宝箱表示
		subScene = SUBSCENE.OPEN_Treasure;
		int nOpenNum = 0;
		// The box count matches the monster and item rewards added in InitBoard, in the same
		// order.
		int max = userData.m_BattleQuestStartInfo.reward.monster.Length + userData.m_BattleQuestStartInfo.reward.item.Length;
		for(int i=0; i<max; i++)
		{
			int rarity = m_IconList.GetRarity(nOpenNum);
			BattleQuestTreasureBox treanObj
			    = m_IconList.GetTreasureBox(nOpenNum);
			
			if (treanObj == null) continue;
			
			// The effect is parented under m_EffectParent and tied to the box. Its offset is set
			// one frame later: plus or minus 0.4 on y depending on g_iOSPosition, and -6 on z.
			Xffect xfct = CreateEffect(m_EffectParent , treanObj.transform);
			
			//放置した宝箱の真ん前に座標修正
			yield return 0;
			Vector3 childPos = Vector3.zero;
			if (ProjectData.g_iOSPosition == true) 
			{
				childPos = new Vector3 (0.0f, -400.0f * 0.001f, -6.0f);
			}
			else
			{
				childPos = new Vector3 (0.0f,  400.0f * 0.001f, -6.0f);
			}
			xfct.transform.localPosition = childPos;
			// The waits happen only while the phase is still Reward. A tap sets None, and the
			// remaining boxes then open one frame apart.
			if(m_RewardDirection == e_ResultAnimAction.Reward)
				yield return new WaitForSeconds(1);
			m_IconList.DisableObject(nOpenNum);
			m_IconList.SetInPos(nOpenNum);
			
			if(m_RewardDirection == e_ResultAnimAction.Reward)
				yield return new WaitForSeconds(0.8f);
			nOpenNum++;
			
		}

		// 図鑑ボーナス.

		if( socialHelper.m_FormationLevelBonusArray.Length > 0 )
		{
			sceneManager.m_SetFormationBonus(socialHelper.m_FormationLevelBonusArray,gameObject,"m_SendBookBonus");
		}
		else if(socialHelper.m_FormationBonusArray.Length > 0)
		{
			sceneManager.m_SetFormationBonus(socialHelper.m_FormationBonusArray);
		}
		// End unlocks CloseSceneCallback, and removing the button mask lets the close button be
		// pressed.
		m_RewardDirection = e_ResultAnimAction.End;
		m_ButtonMask.SetActiveRecursively(false);
	}

	

	/// <summary>
	/// Called by name from the formation bonus window set up at the end of m_PlayQuestResult.
	/// </summary>
	private void m_SendBookBonus()
	{
		DebugManager.G_SetDebugWarning("CallBack : m_SendBookBonus");

		StartCoroutine(WaitSendBookBonus());
	}

	private IEnumerator WaitSendBookBonus()
	{
		// Waits half a second, then shows the second bonus array if it has entries.
		yield return new WaitForSeconds(0.5f);
		if(socialHelper.m_FormationBonusArray.Length > 0)
		{
			sceneManager.m_SetFormationBonus(socialHelper.m_FormationBonusArray);
		}
	}

	/// <summary>
	/// Defaults to SceneQuest, but any raid result sends the player to SceneMyPage. It also clears
	/// the raid start info and encounter data, so later checks treat the next scene as a normal
	/// quest.
	/// </summary>
	private void m_SceneEnd( e_Scene _Scene = e_Scene.SceneQuest )
	{
		if(g_SelfObject == null)
		{
			g_SelfObject = gameObject;
		}

		m_FriendSlideAnim.AnimAction = e_AnimAction.Out;

		BattleQuestManager._LocalRaidData = new LocalRaidData.s_RaidData();

		if(SingleObject<UserData>.instance.m_BattleRaidQuestStartInfo != null)
		{
			_Scene = e_Scene.SceneMyPage;
			SingleObject<UserData>.instance.m_BattleRaidQuestStartInfo = null;
			SingleObject<SceneManager>.instance.encountData = null;
		}

		m_SendSceneMessage(_Scene);
	}

	/// <summary>
	/// Destroys the model and reward icons. In the tutorial with a SceneTutorial child, it turns
	/// that child's cameras back on, returns to it, destroys this scene and stops. A raid ends the
	/// scene at once; otherwise the helper board slides in and the coroutine waits for the slide to
	/// report Inend.
	/// </summary>
	private IEnumerator m_ChangeWindow()
	{
		m_LabelSlideAnim.gameObject.SetActiveRecursively(false);
		Destroy(m_PlayerModel);
		
		m_IconList.DestroyObject();

		if (sceneManager.m_TutorialFlag)
		{
			var tutorial = sceneManager.GetComponentInChildren<SceneTutorial>();
			if (tutorial)
			{
				foreach (var c in tutorial.GetComponentsInChildren<Camera>())
				{
					c.enabled = true;
				}
				tutorial.ReturnTutorial();
				Destroy(gameObject);
				yield break;
			}
		}
		
		if(!sceneManager.m_TutorialFlag)
			sceneManager.m_SceneUserInfo.gameObject.SetActiveRecursively(true);

		m_NewResult.SetActiveRecursively(false);

		if(SingleObject<UserData>.instance.m_BattleRaidQuestStartInfo != null)//レイドボス演出
		{
			DebugManager.G_SetDebugWarning("m_ChangeWindow in Raid Boss");
			m_MaskLayer.gameObject.SetActiveRecursively(false);
			// SceneQuest is passed, but m_SceneEnd switches to SceneMyPage because the raid start
			// info is still set here.
			m_SceneEnd(e_Scene.SceneQuest);
		}
		else
		{
			m_HelperInfoBoard.gameObject.SetActiveRecursively(true);
			m_HelperInfoBoard.Initialize( friendData );
			
			m_FriendSlideAnim.AnimAction = e_AnimAction.In;
			
			do
			{
				yield return null;
			}while(m_FriendSlideAnim.AnimAction != e_AnimAction.Inend);
		}

	}
	
	/// <summary>
	/// Hides the rank-up message one second after the last level up.
	/// </summary>
	private IEnumerator DispRankUp()
	{
		yield return new WaitForSeconds(1);
		m_RankUpMessage.gameObject.SetActiveRecursively(false);
	}
	private IEnumerator DispWepLvUp()
	{
		yield return new WaitForSeconds(1f);
		m_WeaponLvUpMessage.gameObject.SetActiveRecursively(false);
	}

	/// <summary>
	/// Sends a friend request to the helper when they are not yet a friend, with
	/// FriendRequestDoneCallback called back by name. An existing friend ends the scene directly.
	/// </summary>
	private void OkPlayerCallback()
	{
		if(!friendData.IsFriend)
		{
			int playerUserId = SingleObject<UserData>.instance.m_BattleQuestStartInfo.help.user.user_id;
			StartCoroutine(socialHelper.m_SendFriendRequest(e_FriendRequest.Request,gameObject,"FriendRequestDoneCallback",playerUserId));
		}
		else
		{
			m_SceneEnd(e_Scene.SceneQuest);
		}
	}
	
	private void CancelPlayerCallback()
	{
		m_SceneEnd(e_Scene.SceneQuest);
	}

	public void FriendRequestDoneCallback()
	{
		// Closing the confirmation dialog calls CancelPlayerCallback, which ends the scene.
		sceneManager.m_SetDialogWindow(string.Empty, "已發出好友申請。" , gameObject, "CancelPlayerCallback");
	}

	/// <summary>
	/// Opens the helper's friend info window and hides the mask layer; Update restores FRIEND and
	/// the mask once that window closes.
	/// </summary>
	private void InfoCallBack()
	{
		subScene = SUBSCENE.INFO;

		m_MaskLayer.gameObject.SetActiveRecursively(false);
		
		sceneManager.m_CreateFriendListInfo(gameObject,sceneManager.m_GetPlaySceneObject,friendData,true,null);
	}

	private void ProfileCallBack()
	{
		// These three forward buttons to m_FriendListInfo, which InfoCallBack created.
		sceneManager.m_FriendListInfo.ProfileCallBack();
	}

	private void SendMailCallBack()
	{
		sceneManager.m_FriendListInfo.SendMailCallBack();
	}

	private void FriendListBackCallBack()
	{	
		sceneManager.m_FriendListInfo.FriendListBackCallBack();
	}

	/// <summary>
	/// Undoes whatever the current sub-scene opened. DETAIL goes back to INFO and restores the
	/// friend info window, helper board and panel size. Other values do nothing.
	/// </summary>
	private void BackCallBack()
	{
		switch (subScene)
		{
			case SUBSCENE.INFO:
			{
				m_MaskLayer.gameObject.SetActiveRecursively(true);
				sceneManager.m_DisableFormationListInfo();
				break;
			}
			case SUBSCENE.PROFILE:
			{
				sceneManager.m_DisableProfileInfo();
				break;
			}
			case SUBSCENE.DETAIL:
			{
				sceneManager.m_FriendListInfo.gameObject.SetActiveRecursively(true);
				MonsterDetail.m_ResetDetail();
				sceneManager.m_DisableMonsterDetailInfo();
				m_backButton.gameObject.SetActiveRecursively(false);
				m_HelperInfoBoard.gameObject.SetActiveRecursively(true);
				m_MiniMaskLayer.SetActiveRecursively(false);
				sceneManager.nguiSceneInfo.ChangeUIPanelSize(true);
				subScene = SUBSCENE.INFO;
				break;
			}
		}
	}

	/// <summary>
	/// Loads the box effect and returns null when it is missing. Otherwise it plays a sound, puts
	/// the instance under parent and makes sure an Xffect exists. Before activating it, it adds
	/// EffectScale, ties each effect layer to the target and moves the children to layer 11.
	/// </summary>
	private Xffect CreateEffect(Transform parent , Transform target)
	{
		UnityEngine.Object preObj = EffectStorage.Load("VFX_BTL037_1_1");
		
		if(preObj == null)
		{
			DebugManager.G_SetDebugWarning("Effect file designation was not right and carried out. Please check the effect name to generate. (VFX_BTL027_1_1)");
			
			return null;
		}
		
		SystemAudio.PlaySe("Sounds/SE/SE_UI010",SystemAudio.SeVolumeMax);
		
		GameObject obj = Instantiate(preObj) as GameObject;
		
		obj.transform.parent = parent;
		
		Xffect xfct = obj.GetComponent<Xffect>();
		
		if (xfct == null)
			xfct = obj.AddComponent<Xffect>();
		
		obj.AddComponent<EffectScale>();
		
		SetClientList(xfct,target);
		ChangeLayerEffect(xfct, 11);
		xfct.Active();
		
		return xfct;
	}

	public void SetClientList(Xffect xfct , Transform parent )
	{
		// Only direct children that carry an EffectLayer are tied to the target transform and
		// restarted; others are skipped.
		foreach( Transform tr in xfct.transform )
		{
			EffectLayer effectLayer = tr.GetComponent<EffectLayer>();
			
			if( effectLayer == null )
			{
				continue;
			}
			effectLayer.ClientTransform = parent;
			
			effectLayer.AnimationChange();
		}
	}

	/// <summary>
	/// Changes only the direct children's layers, not the root object or deeper descendants; a null
	/// effect is ignored.
	/// </summary>
	public void ChangeLayerEffect(Xffect xfct , int layer)
	{
		if( xfct == null )
			return;
		foreach( Transform child in xfct.transform )
		{
			child.gameObject.layer = layer;
		}
	}

	/// <summary>
	/// Drops the inspector references, and passes the two object lists to
	/// ClearResource.g_CheckDestroyObject.
	/// </summary>
	private void OnDestroy()
	{
		friendData = null;
		
		m_backButton = null;
		
		m_LabelSlideAnim = null;
		
		m_NewResult = null;
		
		m_Direction = null;
		
		m_ExpLabel = m_RupeeLabel = m_WepLevelLabel = null;

		m_RankUpMessage = m_WeaponLvUpMessage = null;
		
		m_RankBoard = null;
		
		m_ExpGaugeBar = null;
		
		m_IconList = null;
		
		m_WeaponSprite = null;
		
		m_PlayerParent = null;
		
		m_QuestResultCamera = null;
		
		m_ButtonMask = null;
		
		m_CloseButton = null;
		
		m_EffectParent = null;

		m_AreaBonusSlide = null;
		
		m_ItemDescription = null;
		
		m_ResultSlide = null;
		
		m_HelperInfoBoard = null;
		
		m_FriendSlideAnim = null;
		
		// レイド.
		m_RaidDamageLabel = m_RaidBonusLabel = m_RaidDamagePartsLabel = m_RaidBonusFirstLabel = m_RaidTotalLabel = null;
		
		
		ClearResource.g_CheckDestroyObject(m_IconParentList);
		ClearResource.g_CheckDestroyObject(m_AreaBonusIcon);
	}
	
}
