/*
 * Fills a detail screen for either a monster or the player character from the BattleQuestMonster
 * on a passed model object, hiding the label and sprite groups that do not fit the chosen type.
 * Initialize reads the model's status, or the pre-growth status carried by a StrongResultParam,
 * and writes the name, stats, ability range icons, level gauge and rarity stars. The Player and
 * Monster branches store the scene's news text in cacheText before the Monster branch replaces it.
 * OnDisable destroys the model and puts back that text, the board position saved in UIPos and the
 * panel width. Update fires a delayed tutorial callback while firstGachaFlag is true, and
 * DisableButtonCallBacl toggles the board off-screen.
 */
using UnityEngine;

public class NGUIMonsterDetail : MonoBehaviour {
	
	// Managerスクリーンタイプ、共通
	public Transform	m_monsterOnlySprite ;
	public Transform	m_playerOnlySprite ;
	public Transform	m_shareSprite ;
	public Transform	m_monsterOnlyLabel ;
	public Transform	m_playerOnlyLabel ;
	public Transform	m_shareLabel ;
	
	//各Manager共通項目
	public UILabel m_sNameLabel ;			//名前
	public UILabel m_sNextLevelLabel ;		// 次のレベルまで
	public Transform m_sNextLevelGauge ;	// 次のレベルまで
	public UILabel m_sHpLabel ;				// HP
	public UILabel m_sAttackLabel ;			// 攻撃
	public UILabel m_sDefeneceLabel ;		// 防御
	public UILabel m_sSpeedLabel ;			// 速さ
	public UILabel m_sAbilityNameLabel ;	// 技能名
	public UILabel m_sAbilityInfoLabel ;	// 技能説明
	public Transform m_sAbilityLevel ;		//技能SPアイコン
	public UISprite[] m_abilityScope ;		//技説明アイコン
	/// <summary>
	/// Overwritten by Initialize with one colour code per ability range slot; each index lines up
	/// with the same index in m_abilityScope.
	/// </summary>
	public int[] range_colors ;
	public NGUILevelBoard m_sAbilityNeedAP ;
	//モンスター専用
	public UILabel m_mProperLabel ;			//適正
	public UILabel m_mTypeLabel ;			//タイプ
	public UILabel m_mAceSkillNameLabel;	// エースアビリティー名前
	public UILabel m_mAceSkillInfoLabel ;	// エースアビリティー説明
	public UILabel m_mMonsterInfoLabel ;	//ステータス説明文
	public UILabel m_sCostLabel ;			//コスト
	public UILabel m_maxLevel ;				//限界突破レベル
	// プレイヤー専用
	public UILabel m_pWeaponLevelLabel ;	// 武器レベル
	public UILabel m_pPlayerInfoLabel ;		// 説明文
	// 3D
	public BattleQuestMonster modelObject ;// ３Dモデルを取得
	// モンスター専用
	public NGUILevelBoard m_mLevel ;
	public UISprite m_mAttributeIcon ;		// 属性アイコン
	public UISprite m_mDetailRaceBoard ;
	public UISprite m_mCostSprite ;			//コストアイコン
	public GameObject m_itemIconParent ;	// ドロップアイテムの親
	public GameObject m_itemIconObject ;	// ドロップアイテムのGameObj
	
	public UITiledSprite star ;			//レアリティ表示
	/// <summary>
	/// Width of one rarity star; the tiled star sprite is scaled to this times the rarity.
	/// </summary>
	public float starScaleX ;	
	/// <summary>
	/// News text shown before this screen opened, saved by Initialize and written back in
	/// OnDisable.
	/// </summary>
	public string cacheText ;				// シーンマネージャーに渡すキャッシュテキストを取得しておく
	// プレイヤー専用
	public UIButtonMessage BackButton ;		//バックボタン
	public NGUILevelBoard m_pRank ;			// プレイヤーランク
	
	// Initで受け取る成長結果
	public StrongResultParam strongResultParam = null;
	
	// 武器アイコン
	public UISprite m_pWeaponSprite ;
	
	// 成長画面の演出
	public StrongDetailDirection strongDeteilDirection ;
	
    public Transform UIBoard;

    public UISprite disableButtonSprite;

    /// <summary>
    /// Tracks which way DisableButtonCallBacl toggles; true while the board is moved off-screen.
    /// </summary>
    private bool isButtonsDisable = false;

	// 成長演出用に変更
	private Vector3 UIPos;
	private int rarity = 0 ;
	private float starCenterX ;//星の中心
	SocialHelper socialHelper ;
	CacheManager cacheManager ;
	ScrollCamera	m_ScrollCamera ;
	SceneManager sceneManager;
	private bool isPlayer = false ;
	
	
	/// <summary>
	/// Fills inspector fields left empty by looking up fixed child paths, so those paths must exist
	/// under this transform. It also caches the singletons that Initialize and OnDisable use.
	/// </summary>
	void Awake() {
		if( strongDeteilDirection == null ){
			strongDeteilDirection = transform.Find("StrongOnlyDirection").GetComponent<StrongDetailDirection>() ;
		}
		// m_sNextLevelGauge探す
		if ( m_sNextLevelGauge == null ){
			m_sNextLevelGauge = transform.Find("Board/02_ShareSprite/GaugeRoot") ;
		}
		// monsterのSpeedLabel探す
		if ( m_sSpeedLabel == null ){
			m_sSpeedLabel = transform.Find("TextField/02_ShareLabel/sSpeedLabel").GetComponent<UILabel>() ;
		}
		// MaxLevel
		if ( m_maxLevel == null ){
			m_maxLevel = transform.Find("TextField/00_MonsterOnlyLabel/mMaxLvLabel").GetComponent<UILabel>() ;
		}
		
		sceneManager = SingleObject<SceneManager>.instance;
		cacheManager = SingleObject<CacheManager>.instance;
		socialHelper = SingleObject<SocialHelper>.instance;
	}

    /// <summary>
    /// Seconds counted while firstGachaFlag is true; compared against waitTime in Update.
    /// </summary>
    float time = 0;
    public float waitTime;
    private bool firstGachaFlag = false;

    /// <summary>
    /// While firstGachaFlag is true, adds frame time and, once waitTime is reached, sends
    /// GachaFinishCallBack to the tutorial under the scene manager. Clearing the flag keeps the
    /// callback from firing on later frames.
    /// </summary>
    void Update() 
    {
        if( firstGachaFlag == true )
        {
            time += Time.deltaTime;
            if (time >= waitTime)
            {
                SceneTutorial tutorial = sceneManager.GetComponentInChildren<SceneTutorial>();
                tutorial.gameObject.SendMessage("GachaFinishCallBack");
                firstGachaFlag = false;
            }
        }
    }
    
	
	/// <summary>
	/// Must run before the screen is disabled, because OnDisable restores UIPos, cacheText and the
	/// panel width that this method records or changes.
	/// </summary>
	public void Initialize( GameObject _modelObject ,e_CharType _charType = e_CharType.Monster , StrongResultParam _strongResultParam = null , bool _isTutorial = false) {
		
        UIPos = UIBoard.localPosition;
        // Pinch is off while the board is shown; DissbleUIBoard turns it back on when the board is
        // pushed away.
        SingleObject<ScrollCamera>.instance.IsPinchEnable = false;
		// Any exception stops setup where it happened, leaving the screen partly filled, and is
		// reported through SocialHelper and the debug log instead of being thrown to the caller.
		try {
			// チュートリアル仮のガチャに対しては
			if (_isTutorial) {
				SceneTutorial tutorial = sceneManager.GetComponentInChildren<SceneTutorial>();
				tutorial.SendMessage("GachaFinishCallBack");
				
			}
			
			m_ScrollCamera = SingleObject<ScrollCamera>.instance ;
			m_ScrollCamera.Reset() ;
			modelObject = _modelObject.GetComponent<BattleQuestMonster>() ;
			modelObject.SetAnimation( MonsterMotion.STAND );
			ManagerStatusProxy managerStatus = modelObject._Status ;
			
			// MonsterLevelとMonsterLevel表示
			if( managerStatus.data.ability_id != 0 ){
				m_sAbilityNeedAP.m_SetLevelValue( managerStatus.ability_interval , 99999 , 2  , false, e_FontType.OutLine) ;
				NGUIHelper.g_GetNumberSprite( m_sAbilityLevel.FindChild("LeftNum").GetComponent<UISprite>() , managerStatus.ability_level ) ;
				NGUIHelper.g_GetNumberSprite( m_sAbilityLevel.FindChild("RightNum").GetComponent<UISprite>() , 5 ) ;
			}
			else{
				m_sAbilityNeedAP.gameObject.SetActiveRecursively(false) ;
				m_sAbilityLevel.gameObject.SetActiveRecursively(false) ;
			}

			// もし成長画面から入ったら値を置き換える。
			if(_strongResultParam != null)
			{
				// Coming from the growth screen, the ability level shown becomes the new level and
				// the AP value is raised by the level-up count; for example an interval of 3 with
				// 2 level-ups shows 5.
				if(_strongResultParam.m_AbilityLevelUpCount > 0){
					NGUIHelper.g_GetNumberSprite( m_sAbilityLevel.FindChild("LeftNum").GetComponent<UISprite>() , _strongResultParam.m_NowAbilityLevel) ;
					m_sAbilityNeedAP.m_SetLevelValue( managerStatus.ability_interval + _strongResultParam.m_AbilityLevelUpCount , 99999 , 2  , false, e_FontType.OutLine) ;
					
				}
				// From here on every label reads the pre-growth status instead of the model's
				// current status.
				managerStatus = _strongResultParam.m_InitStatus;
				// 成長前後のステータスをもとに成長結果を表示する。
				strongDeteilDirection.gameObject.SetActiveRecursively(true);
				//変化前ステータスと、変化後ステータス、変化前のAPを取って渡す
				strongDeteilDirection.Initialize(_strongResultParam, managerStatus.ability_interval + _strongResultParam.m_AbilityLevelUpCount) ;
			}
			else{
				strongDeteilDirection.gameObject.SetActiveRecursively(false);
			}
			
			// The panel is widened for two buttons while this screen is open; OnDisable sets it
			// back to BACK_BUTTON.
			sceneManager.nguiSceneInfo.ChangeUIPanelSize( SCENEINFO_WIDTH.DOUBLE_BUTTON ) ;

			m_sNameLabel.text = managerStatus.data.name ;
			m_sHpLabel.text = managerStatus.monster_max_hp_value.ToString() ;
			m_sAttackLabel.text = managerStatus.monster_max_attack_value.ToString();
			m_sDefeneceLabel.text = managerStatus.monster_max_defense_value.ToString();
			m_sSpeedLabel.text = managerStatus.data.speed.ToString();
	        // Codes 0 to 3 each pick a sprite for the slot at the same index; any other code
	        // leaves that slot's sprite unchanged. m_abilityScope needs at least as many entries
	        // as the returned array. The Player branch recomputes this from the ability id and
	        // overwrites it.
	        range_colors = BM_Common.GetAbilityTargetRangeColors(managerStatus.data.id);

	        for (int i = 0; i < range_colors.Length; i++)
	        {
	            switch (range_colors[i])
	            {
	                case 0:
	                    m_abilityScope[i].spriteName = "UI08017_00";
	                    break;

	                case 1:
	                    m_abilityScope[i].spriteName = "UI08017_01";
	                    break;

	                case 2:
	                    m_abilityScope[i].spriteName = "UI08017_02";
	                    break;

	                case 3:
	                    m_abilityScope[i].spriteName = "UI08017_03";
	                    break;
	            }
	        }

			// Second fallback in case Awake's path lookup also left the gauge empty.
			if ( m_sNextLevelGauge == null ){
				m_sNextLevelGauge = this.transform.Find("Gauge") ;
			}
			// Only x is changed below, so the gauge keeps its y and z scale.
			Vector3 scale = m_sNextLevelGauge.transform.localScale; // 次のレベルまでゲージ

	        // Runs for both character types, before the switch hides or keeps the drop item icon.
	        m_CheckItemIcon(managerStatus);
			switch(_charType) {
			case e_CharType.Player:
				// NGUIの項目のうち必要なものを用意する
				UserData userData = SingleObject<UserData>.instance ;
				socialHelper = SingleObject<SocialHelper>.instance ;
				// A fresh level table instance, used only to look up the experience needed for the
				// player's next level.
				MasterPlayerLevelData masterPlayerLevelData = new MasterPlayerLevelData() ;

				m_monsterOnlySprite.gameObject.SetActiveRecursively(false);
				m_mMonsterInfoLabel.gameObject.SetActiveRecursively(false) ;//ステータス説明文
				m_maxLevel.gameObject.SetActiveRecursively(false) ;
				m_itemIconObject.SetActiveRecursively(false) ;
				// The player branch only saves the news text and does not replace it, so OnDisable
				// writes back the same text.
				cacheText = sceneManager.m_SceneUserInfo.m_NewsInfo.text ;

				m_playerOnlySprite.FindChild("_Rank").GetComponent<NGUILevelBoard>().m_SetLevelValue( socialHelper.m_SocialUserData.level,99999, 3 , false, e_FontType.OutLine) ;
				m_playerOnlyLabel.FindChild("pPlayerInfoLabel").GetComponent<UILabel>().text = managerStatus.data.detail ;
				m_sCostLabel.text = string.Empty ;

				m_mProperLabel.text 	= string.Empty ; 		//適正
				m_mTypeLabel.text 		= string.Empty ;		//タイプ

				m_sAbilityNameLabel.text = managerStatus.data.ability_name ;	// 技能名
				m_sAbilityInfoLabel.text = managerStatus.data.ability_detail ; // 技能説明

				m_mAceSkillNameLabel.text 	= string.Empty ;		// スキル名前
				m_mAceSkillInfoLabel.text 	= string.Empty ;		// スキル説明
				
				// 武器アイコンレベル表示、武器は固定1
				m_pWeaponLevelLabel.text = userData.m_GetTaktLevel(0).ToString() ;
	            m_mMonsterInfoLabel.text = m_mMonsterInfoLabel.font.WrapText(managerStatus.data.detail, m_mMonsterInfoLabel.lineWidth / m_mMonsterInfoLabel.cachedTransform.localScale.x, m_mMonsterInfoLabel.maxLineCount);//ステータス説明文
				// The sprite name is built from the weapon level minus one, so level 3 gives
				// "UI08022_02".
				m_pWeaponSprite.spriteName = "UI08022_0" + (userData.m_GetTaktLevel(0) - 1).ToString() ;
				// Resizes the weapon sprite to the pixel size of its inner rect so the chosen
				// sprite is drawn at its own size.
				m_pWeaponSprite.transform.localScale = new Vector3( m_pWeaponSprite.sprite.inner.width, m_pWeaponSprite.sprite.inner.height , 1f ) ;

				// 属性アイコン
				m_mAttributeIcon.gameObject.SetActiveRecursively(false);
				// 種族アイコン
				m_mDetailRaceBoard.gameObject.SetActiveRecursively(false);
				
				// 次のレベルまでゲージ
				scale.x = (float)socialHelper.m_SocialUserData.exp / (float)masterPlayerLevelData.m_GetExpForNextLevel( socialHelper.m_SocialUserData.level ) ;
				if( scale.x > 1f ){
					scale.x = 1f ;
				}
				if( scale.x < 0f ){
					scale.x = 0f ;
				}
				m_sNextLevelGauge.transform.localScale = scale ;
				m_sNextLevelLabel.text =  (masterPlayerLevelData.m_GetExpForNextLevel( socialHelper.m_SocialUserData.level )- socialHelper.m_SocialUserData.exp ).ToString() ;
				// Each branch places the remaining-exp label at its own fixed position.
				m_sNextLevelLabel.transform.localPosition = new Vector3( -93f, -34.5f, 0f);
	            range_colors = BM_Common.GetAbilityTargetRangeColors(managerStatus.data.ability_id, 1);
	            for (int i = 0; i < range_colors.Length; i++)
	            {
	                switch (range_colors[i])
	                {
	                    case 0:
	                        m_abilityScope[i].spriteName = "UI08017_00";
	                        break;

	                    case 1:
	                        m_abilityScope[i].spriteName = "UI08017_01";
	                        break;

	                    case 2:
	                        m_abilityScope[i].spriteName = "UI08017_02";
	                        break;

	                    case 3:
	                        m_abilityScope[i].spriteName = "UI08017_03";
	                        break;
	                }
	            }
				break;
				
				
			case e_CharType.Monster:
				m_playerOnlySprite.gameObject.SetActiveRecursively(false);
				m_pPlayerInfoLabel.gameObject.SetActiveRecursively(false) ;//ステータス説明文
				m_pWeaponLevelLabel.gameObject.SetActiveRecursively(false) ;	//武器アイコンレベル表示
				// The scene's news text is replaced with the monster's detail_come text and
				// redrawn with Init; OnDisable restores it from cacheText.
				cacheText = sceneManager.m_SceneUserInfo.m_NewsInfo.text ;
				sceneManager.m_SceneUserInfo.m_NewsInfo.text = managerStatus.data.detail_come ;
				sceneManager.m_SceneUserInfo.Init() ;
				// During the tutorial, the tutorial's scene info gets the same text in lower case.
				if (sceneManager.m_TutorialFlag)
					sceneManager.GetComponentInChildren<SceneTutorial>().SceneInfoTextChange(managerStatus.data.detail_come.ToLower());
				m_sCostLabel.text = managerStatus.data.cost.ToString() ;

				m_mProperLabel.text 	= ProperDecision(managerStatus.data.formation_line) ;//適正
				m_mTypeLabel.text 		= managerStatus.data.race_name ; 		//タイプ

				m_sAbilityNameLabel.text = managerStatus.data.ability_name;	// 技能名
				m_sAbilityInfoLabel.text = managerStatus.data.ability_detail; // 技能説明

				m_mAceSkillNameLabel.text 	= managerStatus.data.leader_ability_name;		// スキル名前
				m_mAceSkillInfoLabel.text 	= managerStatus.data.leader_ability_detail;		// スキル説明
				
				m_mMonsterInfoLabel.text	= managerStatus.data.detail;			//ステータス説明文

				// For example a max_level of 60 shows "(Max Lv.60)".
				m_maxLevel.text = "(Max Lv." + managerStatus.data.max_level.ToString() + ")" ; // 限界突破レベル

				// ステータス
				// MonsterLevelとMonsterLevel表示
				m_mLevel.m_SetLevelValue( managerStatus.monster_level , managerStatus.data.max_level , 2 , false, e_FontType.OutLine) ;

				// 属性アイコン
				NGUIHelper.g_GetDetailAttribute( m_mAttributeIcon, managerStatus ) ;
				// 種族アイコン
				NGUIHelper.g_GetDetailRaceBoard( m_mDetailRaceBoard, managerStatus ) ;
				// 次のレベルまでゲージ
				scale.x = managerStatus.m_GetExpPercentForNext( 0 );
				if( scale.x > 1f ){
					scale.x = 1f ;
				}
				if( scale.x < 0f ){
					scale.x = 0f ;
				}
				m_sNextLevelGauge.transform.localScale = scale ;
				// With no positive experience still needed, the label shows "-" and moves to a
				// different fixed spot.
				if( managerStatus.needExpForNextLevel > 0 ){
					m_sNextLevelLabel.text = managerStatus.needExpForNextLevel.ToString() ;
					m_sNextLevelLabel.transform.localPosition = new Vector3( -102f, -34.5f, 0f);
				}else{
					m_sNextLevelLabel.text = "-" ;
					m_sNextLevelLabel.transform.localPosition = new Vector3( -123f, -30.8f, 0f);
				}
				break;
			}
			
			// 星の数
			rarity = managerStatus.data.rarity ;
			star.transform.localScale = new Vector3( starScaleX * rarity , star.transform.localScale.y , star.transform.localScale.z) ;

			// Back button messages are routed to the scene manager object.
			if( BackButton != null ){
				BackButton.target = sceneManager.gameObject ;
			}
		}
		catch (System.Exception ex) {
			StartCoroutine(SingleObject<SocialHelper>.instance.m_SendExceptionCode(System.Reflection.MethodBase.GetCurrentMethod().Name, ex.ToString())) ;
			DebugManager.G_SetDebugError(ex) ;
		}
		
	}
	/// <summary>
	/// A nonzero drop_item_id has the cache manager place that item's icon under m_itemIconParent.
	/// A zero id removes every child there instead.
	/// </summary>
	private void m_CheckItemIcon( ManagerStatusProxy _status )
	{
        if (_status.data.drop_item_id != 0)
        {
            cacheManager.m_GetCacheItemIcon(_status.data.drop_item_id, m_itemIconParent, Vector3.one, 1f, true);
        }
        else
        {
            // Destroy takes effect at the end of the frame, so the child count does not shrink
            // while this loop runs and every index stays valid.
            for (int i = 0; i < m_itemIconParent.transform.GetChildCount(); i++)
            {
                Destroy(m_itemIconParent.transform.GetChild(i).gameObject);
            }
        }
	}
	
	/// <summary>
	/// Turns formation_line 1, 2 or 3 into the matching range label; any other value gives an empty
	/// string.
	/// </summary>
	private string ProperDecision(int _type)
	{
		string proper = string.Empty;
		
		switch(_type)
		{
		case 1:
			proper = "近距離";
			break;
		case 2:
			proper = "中距離";
			break;
		case 3:
			proper = "遠距離";
			break;
		}
		return proper;
	}

    /// <summary>
    /// Each call flips between hiding and showing the board, based on isButtonsDisable.
    /// </summary>
    private void DisableButtonCallBacl()
    {
        if (isButtonsDisable == false)
        {
            DissbleUIBoard();
        }
        else
        {
            EnableUIBoard();
        }
    }

    /// <summary>
    /// Moves the board far below the screen instead of deactivating it, tints the toggle button
    /// orange and allows camera pinch so the model can be viewed unobstructed.
    /// </summary>
    private void DissbleUIBoard()
    {
        isButtonsDisable = true;
        UIBoard.localPosition = new Vector3(0,-10000,0);
        disableButtonSprite.color = new Color(255F / 255F, 0.6352F, 0, 255F / 255F);
        SingleObject<ScrollCamera>.instance.IsPinchEnable = true;
    }

    /// <summary>
    /// Returns the board to the position saved in Initialize, resets the button tint and turns
    /// pinch back off.
    /// </summary>
    private void EnableUIBoard()
    {
        isButtonsDisable = false;
        UIBoard.localPosition = UIPos;
        disableButtonSprite.color = Color.white;
        SingleObject<ScrollCamera>.instance.IsPinchEnable = false;
    }

	/// <summary>
	/// Destroys the model that Initialize received and puts back the scene state this screen
	/// changed: the news text, the board position, the panel width and the button tint.
	/// </summary>
	void OnDisable() {
		if( modelObject != null ){
			Destroy(modelObject.gameObject);
		}
		
		sceneManager.m_SceneUserInfo.m_NewsInfo.text = cacheText ;
		sceneManager.m_SceneUserInfo.Init() ;
        UIBoard.localPosition = UIPos;
        sceneManager.nguiSceneInfo.ChangeUIPanelSize(SCENEINFO_WIDTH.BACK_BUTTON);
        disableButtonSprite.color = Color.white;
	}
	
	/// <summary>
	/// Drops the inspector references so the destroyed screen no longer holds the UI objects.
	/// </summary>
	void OnDestroy() {
		m_monsterOnlySprite	= null ;
		m_playerOnlySprite	= null ;
		m_shareSprite	= null ;
		m_monsterOnlyLabel	= null ;
		m_playerOnlyLabel	= null ;
		m_shareLabel	= null ;
		
		m_sNameLabel	= null ;			//名前
		m_sNextLevelLabel	= null ; 		// 次のレベルまで
		m_sNextLevelGauge	= null ;	// 次のレベルまで
		m_sHpLabel	= null ;				// HP
		m_sAttackLabel	= null ;			// 攻撃
		m_sDefeneceLabel	= null ;		// 防御
		m_sSpeedLabel	= null ;			// 速さ
		m_sAbilityNameLabel	= null ;	// 技能名
		m_sAbilityInfoLabel	= null ;	// 技能説明
		m_sAbilityInfoLabel	= null ;
		m_sAbilityInfoLabel	= null ;
		m_sAbilityNeedAP	= null ;
		m_mProperLabel	= null ;			//適正
		m_mTypeLabel	= null ;			//タイプ
		m_mAceSkillNameLabel	= null ;	// エースアビリティー名前
		m_mAceSkillInfoLabel	= null ;	// エースアビリティー説明
		m_mAceSkillInfoLabel	= null ;
		m_mMonsterInfoLabel	= null ;	//ステータス説明文
		m_sCostLabel	= null ;			//コスト
		m_maxLevel	= null ;		//限界突破レベル
		m_pWeaponLevelLabel	= null ;	// 武器レベル
		
		// 3D
		modelObject	= null;
		
		m_mLevel = null ;
		m_mAttributeIcon = null ; 	// 属性アイコン
		m_mAttributeIcon = null ; 	// 属性アイコン
		m_mDetailRaceBoard = null ;
		m_mCostSprite = null ;		//コストアイコン
		
		m_pRank = null ;			// プレイヤーランク
		
		strongDeteilDirection = null ;
		star = null ;
		ClearResource.g_CheckDestroyObject(m_abilityScope) ;
		
	}

	
}
