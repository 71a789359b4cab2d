/*
 * Sets up one quest-area button on a land map from master area data. m_Initialize places the
 * button and hides it when the area's time limit, random-quest window or land rules say it should
 * not appear. Otherwise it uses the player's progress history to decide whether the area is
 * unlocked, cleared or new. It then shows the main or sub frame, the lock overlay or the area
 * name, and, for timed areas, an EventLimit countdown child that the random-quest and event-start
 * cases share. Quest-seen flags are read and saved through SystemPlayerPrefs.
 */
using UnityEngine;
using System.Collections.Generic;

public enum e_QuestButtonType { Main, Sub }

public class NGUIQuestButton : MonoBehaviour {
	/// <summary>
	/// Child indices inside the chosen main or sub area: the background and the locked overlay.
	/// </summary>
	public int g_Background  = 0;
	public int g_Disable     = 1;
	public string g_MaskAreaName = "???";
	public string g_QuestImage = "UI10500_0";
	public string g_QuestMaskImage = "UI10003_0";
	
	//-----通常 or サブクエストを示します。
	public e_QuestButtonType m_Type;
	
	//------Transform
	public Transform m_MainArea;
	public Transform m_SubArea;
	public GameObject m_Clear;
	public GameObject m_New;
	
	//-----表示している名前
	public UILabel m_AreaName;
	
	//-----選んだクエストエリア
	public MasterQuestData.s_Area m_AreaData;
	
	public BoxCollider m_BoxCollider;
	
	private SceneManager sceneManager;
	
	//------ソーシャルヘルパー
	public SocialHelper socialHelper;
	
	//------プレイヤープリフ
	public SystemPlayerPrefs Prefs;
	
	public GameObject eventLimit;
	
	void Awake(){
		sceneManager = SingleObject<SceneManager>.instance;
		socialHelper = SingleObject<SocialHelper>.instance;
		Prefs 	     = SingleObject<SystemPlayerPrefs>.instance;
	}
	
	/// <summary>
	/// Parses a comma-separated list of random-quest ids, where int.Parse throws on non-numeric
	/// entries. Returns, as a string, the end time of the first matching random quest whose
	/// start-to-end window contains now, or an empty string when none matches or no random data is
	/// loaded.
	/// </summary>
	private string m_RandomQuestAreaView( string _RandomIds ){
		List<int> IdsList = new List<int>();
		
		string[] id = _RandomIds.Split(',');
		foreach( string strid in id ){
			IdsList.Add( int.Parse(strid) );
		}
		
		if(  socialHelper.m_QuestRandomData != null ){
			foreach( SocialRandomQuestData data in socialHelper.m_QuestRandomData.Values ){
				if( !IdsList.Contains( data.quest_random_id ) ) continue;
				if( System.DateTime.Now <= data.end_time && System.DateTime.Now >= data.start_time ){
					return data.end_time.ToString();
				}
			}
			
			return string.Empty;
		}
		else return string.Empty;
		
	}
	
	
	/// <summary>
	/// クエストエリアの初期化
	/// </summary>
	/// <param name="_landId">Land identifier.</param>
	/// <param name="_AreaData">Area data.</param>
	public void m_Initialize( int _landId, MasterQuestData.s_Area _AreaData ){
		this.m_AreaData = _AreaData;
		
		MasterAchievementData masterAchievement = new MasterAchievementData();

		MasterQuestData masterQuestData = new MasterQuestData();
		MasterQuestData.s_Land landData = masterQuestData.m_GetLandData( _landId );
		
		Vector3 buttonPosition = this.transform.localPosition;
		buttonPosition.x = _AreaData.pos_x;
		buttonPosition.y = _AreaData.pos_y;
		// Only x and y come from the area data; z is fixed at -50.
		buttonPosition.z = -50;
		
		this.transform.localPosition = buttonPosition;
		
		//イベント表示の為、ランド表示もエリアの表示有無もかんけいなくインスタンスを作成
		switch( (e_LandType)landData._type ){
		case e_LandType.Normal:
			if( !masterQuestData.m_CheckTimeLimitQuest( m_AreaData ) ){
				this.gameObject.SetActiveRecursively(false);
				return;
			}
			break;
		case e_LandType.Special:
			if( !masterQuestData.m_CheckTimeLimitQuest( m_AreaData ) ){
				this.gameObject.SetActiveRecursively(false);
				return;
			}
			break;
		case e_LandType.Event:
			if( !masterQuestData.m_CheckTimeLimitQuest( m_AreaData ) ){
				this.gameObject.SetActiveRecursively(false);
				
				//----闘技場イベントは、エリアを表示しなくてもインスタンスを生成する。
				if(landData.quest_type_event_type == 2){
					MasterAchievementData masterData = new MasterAchievementData();
					List<MasterAchievementData.s_QuestEventMaster> masterList = masterData.m_GetQuestEventMasterListData( m_AreaData.id );
					int qe_master_Id = masterAchievement.m_CheckOpenQuestEventMasterId( _AreaData.id );
					if( qe_master_Id < 1 && !masterQuestData.m_CheckTimeLimitQuest( m_AreaData ) ) {
						sceneManager.m_CreateQuestEvent( this.transform.parent,qe_master_Id );
					}else{
						sceneManager.m_CreateQuestEvent( this.transform.parent,qe_master_Id );
					}
				}
				
				return;
			}
			break;
		}
		
		bool isProgressHistory = false;
		// isClear starts true and is only ever set to false, so it ends true only when every quest
		// is in the history with value 1; with no quests it stays true, which the final check
		// handles.
		bool isClear 		   = true;
		bool isMaskNew         = false;
		
		// An area tied to random quests is shown only while one of those quests is running, with a
		// countdown to its end; otherwise the button is hidden.
		if( _AreaData.quest_random_ids != string.Empty ){
			string time = m_RandomQuestAreaView( _AreaData.quest_random_ids );
			if( time != string.Empty ){
				if( eventLimit == null ){
					eventLimit = Instantiate(Resources.Load("Prefab/Quest/EventLimit")) as GameObject;
				}
				eventLimit.transform.parent = transform;
				eventLimit.transform.localScale = Vector3.one;
				eventLimit.GetComponent<NGUIEventQuestTime>().SetParam( this.transform, System.DateTime.Parse(time) );
			}
			else{
				this.gameObject.SetActiveRecursively(false);
				return;
			}
		}
		
		// Areas with a sub id below 1 use the main frame.
		e_QuestButtonType questType = _AreaData.quest_sub_id < 1 ? e_QuestButtonType.Main : e_QuestButtonType.Sub;
		
		List<MasterQuestData.s_Quest> Quests = masterQuestData.m_GetQuestList( m_AreaData.id );
		
		this.m_New.gameObject.SetActiveRecursively(true);
		this.m_Clear.gameObject.SetActiveRecursively(true);
		this.m_SubArea.gameObject.SetActiveRecursively(true);
		this.m_MainArea.gameObject.SetActiveRecursively(true);
		
		foreach(MasterQuestData.s_Quest quest in Quests)
		{
			if(socialHelper.m_ProgressHistory.ContainsKey(quest.id))
			{
				isProgressHistory = true;
				//----バトルが有効でないクエストが出てきたため、クリアマークが付かない対応
				if( socialHelper.m_ProgressHistory[ quest.id ] != 1) isClear = false;
			}
			else
			{
				isClear = false;
			}
			// SystemPlayerPrefsからその初回くだり済みかどうかを判断し、済んでいなければNewマークを表示
			if( ! Prefs.m_LoadQuestLook( quest.id ) )	{
				if( isClear ) {
					Prefs.m_SaveQuestLook( quest.id );	// クリア済みならNewマークを表示せずプリファレンスを保存
				} else {
					isMaskNew = true;
				}
			}
		}
		
		// イベント限定クエストについては未所持でもフルオープン。
		MasterQuestData.s_Land landDatas = masterQuestData.m_GetLandData( _landId );
		// Special and Event lands are unlocked regardless of progress, except event type 2 lands
		// that have quests; a default_open_flag above 0 unlocks either kind.
		switch( landDatas.type ){
		case e_LandType.Special:
		case e_LandType.Event:
			if(landDatas.quest_type_event_type != 2){
				isProgressHistory = true;
			}else if(landDatas.quest_type_event_type == 2 && Quests.Count < 1){
				isProgressHistory = true;
			}
			if( _AreaData.default_open_flag > 0 ) isProgressHistory = true;
			break;
		default:
			break;
		}
		
		Transform scrollbar = null;
		if( questType == e_QuestButtonType.Main ){
			this.m_MainArea.gameObject.SetActiveRecursively(true);
			this.m_SubArea.gameObject.SetActiveRecursively(false);
			scrollbar = m_MainArea;
		}
		else{
			this.m_MainArea.gameObject.SetActiveRecursively(false);
			this.m_SubArea.gameObject.SetActiveRecursively(true);
			scrollbar = m_SubArea;
		}
		
		// A locked area shows the overlay and hides its background and its New and Clear marks. It
		// also shows g_MaskAreaName and disables the collider so that it cannot be tapped.
		if(!isProgressHistory)
		{
			scrollbar.GetChild(g_Disable).gameObject.SetActiveRecursively(true);
			this.m_New.gameObject.SetActiveRecursively(false);
			this.m_Clear.gameObject.SetActiveRecursively(false);
			scrollbar.GetChild(g_Background).gameObject.SetActiveRecursively(false);
			
			this.m_AreaName.text = g_MaskAreaName;
			this.m_BoxCollider.enabled = false;
		}
		else
		{
			this.m_New.gameObject.SetActiveRecursively(isMaskNew);
			this.m_Clear.gameObject.SetActiveRecursively(isClear);
			
			scrollbar.GetChild(g_Disable).gameObject.SetActiveRecursively(false);
			this.m_AreaName.text = _AreaData.name;
			this.m_BoxCollider.enabled = true;
		}
		
		//------ 上記の条件に関わらずイベント日時が来ていなければ非表示 -----
		string eventStartTime = masterQuestData.m_GetAreaLandType( m_AreaData.id );
		// A non-empty event start time reuses or creates the same EventLimit child and sets it to
		// that time, replacing any random-quest end time set above.
		if(eventStartTime != string.Empty){
			if( eventLimit == null ){
				eventLimit = Instantiate(Resources.Load("Prefab/Quest/EventLimit")) as GameObject;
			}
			eventLimit.transform.parent = transform;
			eventLimit.transform.localScale = Vector3.one;
			eventLimit.GetComponent<NGUIEventQuestTime>().SetParam( this.transform, System.DateTime.Parse(eventStartTime) );
		}
		
		// An area without quests keeps isClear true from its initial value, so both marks are
		// turned off here.
		int count = masterQuestData.m_GetQuestList(_AreaData.id).Count;
		if( count < 1 )
		{
			this.m_New.gameObject.SetActiveRecursively(false);
			this.m_Clear.gameObject.SetActiveRecursively(false);
		}
	}
	
	/// <summary>
	/// デフォルトクエストの解放
	/// </summary>
	/// <param name="_Enable">If set to <c>true</c> enable.</param>
	/// <param name="_quest">Quest.</param>
	private void m_SetDefaultQuest( bool _Enable, MasterQuestData.s_Quest _quest ){
		// Unless _Enable is true, adds quests of areas 2 and 3 to the progress history with value
		// 0.
		if(_Enable)return;
	
		switch( _quest.area_id ){
			case 2:
			case 3:
				socialHelper.m_ProgressHistory.Add( _quest.id ,0);
				break;
		}
	}
	
	private void OnDestory()
	{
		g_MaskAreaName 				= string.Empty;
		g_QuestImage 				= string.Empty;
		g_QuestMaskImage 			= string.Empty;
		m_MainArea 					= null;
		m_SubArea 					= null;
		m_Clear 					= null;
		m_New 						= null;
		m_AreaName 					= null;
		m_BoxCollider   			= null;
	}
}
