/*
 * Shows quest progress along a horizontal track. In normal quests, a player marker walks left to
 * right across markers placed for battle, boss and treasure stops. In raid quests, the track is
 * hidden and a raid-boss life gauge is animated instead. Initialize decides the mode from UserData
 * and must run before Setup, Update and StartRaidGaugeAnimation, which all branch on isRaid. Setup
 * spaces the stops evenly and places the marker, MovePlayerMarker starts a one-step glide that
 * Update interpolates, and the nested RaidGaugeAnimator fades in the gauge and then eases it
 * toward the boss's life.
 */
using System.Collections.Generic;
using UnityEngine;

[ System.Serializable ]
public class ProgressCtrl : MonoBehaviour
{
	public GameObject m_Player;
	public GameObject m_NormalObj;
	public GameObject m_RaidBossGaugeObj;
	public Transform m_RaisBossGauge;
	public UILabel m_RaidBossLifeLabel;
	public List<GameObject> m_BattlePoint = new List<GameObject>();

	/// <summary>
	/// The track runs from x = -202 to x = 185 (start plus width) in local space.
	/// </summary>
	const float	m_nStartPos			= -202.0f;
	const float	m_nWidth			=  387.0f;
	const float	m_nMoveTime			= 1.7f;		//	プレイヤが１歩移動するのにかかる時間
	/// <summary>
	/// Distance between neighbouring stops, set by Setup.
	/// </summary>
	float m_nInterval;
	float m_nPlayerPos;
	float m_nTargetPos;
	/// <summary>
	/// Time left in the current glide; 0 means the marker is at rest.
	/// </summary>
	float m_nCurTime;

	bool isRaid;
	int cacheLife;
	BattleQuestMonster RaidBossMonster;
	RaidGaugeAnimator m_RaidGaugeAnimator;
	
	void	Awake()
	{
	}

	public void Initialize()
	{
		// Raid mode is chosen whenever raid start info is present, and it fixes which path Update
		// and Setup take.
		isRaid = SingleObject<UserData>.instance.m_BattleRaidQuestStartInfo != null;
		m_RaidBossGaugeObj.SetActiveRecursively( false );

		if( isRaid == true )
		{
			foreach( GameObject battlePoint in m_BattlePoint )
			{
				battlePoint.SetActiveRecursively( false );
			}
			m_NormalObj.SetActiveRecursively( false );

			// The first UISprite among the gauge's children, including inactive ones, becomes the
			// gauge's back bar.
			m_RaidGaugeAnimator = new RaidGaugeAnimator( m_RaidBossGaugeObj.GetComponentsInChildren<UISprite>(true)[0], m_RaisBossGauge, m_RaidBossLifeLabel );
		}
		m_nPlayerPos	= m_nStartPos;
		Vector3 vPos	= new Vector3( m_nPlayerPos, 0.0f, 0.0f );
		m_Player.transform.localPosition	=	vPos;
		m_nCurTime		= 0.0f;
	}
	
	void	Update()
	{
		if( isRaid == true )
		{
			m_RaidGaugeAnimator.Update();
			return;
		}
		if( m_nCurTime > 0.0f )
		{
			m_nCurTime -=	Time.deltaTime;
			if( m_nCurTime <= 0.0f )
			{
				m_nCurTime	= 0.0f;
				m_nPlayerPos	= m_nTargetPos;
			}
			else
			{
				// Linear approach to the target: with an interval of 43 and 0.85 of 1.7 seconds
				// left, the marker sits 21.5 units short of the target.
				m_nPlayerPos	= m_nTargetPos - m_nInterval * m_nCurTime / m_nMoveTime;
			}
			Vector3 vPos	= new Vector3( m_nPlayerPos, 0.0f, 0.0f );
			m_Player.transform.localPosition	=	vPos;
		}
	}

	public void	Setup( QuestManager questManager )
	{
		if( isRaid == true )
		{
			return;
		}

		foreach( GameObject battlePoint in m_BattlePoint )
		{
			battlePoint.SetActiveRecursively( false );
		}
		int count = questManager.GetQuestCount();
		// Needs at least two stops for a finite spacing; ten stops give 387 / 9 = 43 units apart.
		m_nInterval		= m_nWidth / ( count - 1 );
		int idx				= 0;
		// Stop i sits at start + i * interval. Battle and treasure stops use m_BattlePoint[idx],
		// while boss and raid stops always use slot 11. The list therefore needs at least 12
		// entries, and idx advances for every marked stop.
		for( int i = 0 ; i < count ; i++ )
		{
			QuestManager.QUEST_TYPE type = questManager.GetQuestType( i );
			if( type == QuestManager.QUEST_TYPE.TYPE_BATTLE )
			{
				Vector3 vPos	= new Vector3( m_nStartPos + i * m_nInterval, 0.0f, 0.0f );
				m_BattlePoint[idx].transform.localPosition	= vPos;
				m_BattlePoint[idx].SetActiveRecursively( true );
				UISprite sprBattle	= m_BattlePoint[idx].GetComponentInChildren<UISprite>();
				sprBattle.spriteName = "UI15022_00";
				idx++;
			}
			else if( type == QuestManager.QUEST_TYPE.TYPE_BOSS_BATTLE )
			{
				Vector3 vPos	= new Vector3( m_nStartPos + i * m_nInterval, 0.0f, 0.0f );
				m_BattlePoint[11].transform.localPosition	= vPos;
				m_BattlePoint[11].SetActiveRecursively( true );
				idx++;
			}
			else if( type == QuestManager.QUEST_TYPE.TYPE_RAID_BATTLE )
			{
				Vector3 vPos	= new Vector3( m_nStartPos + i * m_nInterval, 0.0f, 0.0f );
				m_BattlePoint[11].transform.localPosition	= vPos;
				m_BattlePoint[11].SetActiveRecursively( true );
				idx++;
			}
			else if( type == QuestManager.QUEST_TYPE.TYPE_TREASURE )
			{
				Vector3 vPos	= new Vector3( m_nStartPos + i * m_nInterval, 0.0f, 0.0f );
				m_BattlePoint[idx].transform.localPosition	= vPos;
				m_BattlePoint[idx].SetActiveRecursively( true );
				UISprite sprTreasure	= m_BattlePoint[idx].GetComponentInChildren<UISprite>();
				sprTreasure.spriteName = "UI15021_00";
				idx++;
			}
		}
		// Sex 1 selects "_00" and any other value "_01"; the initial name is always overwritten.
		string strCharaSprName = "UI15025_0";
		if( SingleObject<SocialHelper>.instance.m_SocialUserData.sex == 1 )
		{
			strCharaSprName	=	"UI15025_00";
		}
		else
		{
			strCharaSprName	=	"UI15025_01";
		}
		UISprite sprPlayer	= m_Player.GetComponent<UISprite>();
		sprPlayer.spriteName = strCharaSprName;

		//	リトライ時の処理
		if( BattleQuestManager._RestartQuestData.HasValue )
		{
			int nCurProgress            = BattleQuestManager._RestartQuestData.Value.turn;		//	現在地
			m_nPlayerPos	= m_nStartPos + nCurProgress * m_nInterval;
			Vector3 vPos	= new Vector3( m_nPlayerPos, 0.0f, 0.0f );
			m_Player.transform.localPosition	=	vPos;
		}
	}
	
	public void MovePlayerMarker()
	{
		// The target is measured from the marker's current position, which may be mid-glide if a
		// previous step hasn't finished.
		m_nTargetPos	= m_nPlayerPos + m_nInterval;
		m_nCurTime		= m_nMoveTime;
	}

	public void StartRaidGaugeAnimation( BattleQuestRaidBoss boss )
	{
		// The animator exists only after a raid-mode Initialize, so this is a no-op in normal
		// quests.
		if( m_RaidGaugeAnimator == null )
		{
			return;
		}
		m_RaidGaugeAnimator.Start(boss);
	}

	void	OnDestroy()
	{
		m_Player				=	null;
		m_BattlePoint.Clear();
	}

	/// <summary>
	/// Two phases share the time field. StartUp fades in the bar, gauge and label until all three
	/// reach full. Update then eases the gauge and label toward the boss's current life, restarting
	/// a one-second ease whenever the life changes.
	/// </summary>
	public class RaidGaugeAnimator
	{
		const float c_gauge_time = 1.0f;
		const float c_back_bar_time = 1.5f;
		const float c_back_tile_time = 1.5f;
		const float c_label_time = 1.0f;

		bool start;
		bool end;
		/// <summary>
		/// Gauge fill (0 to 1) that the intro grows toward: the boss's life over its limit when
		/// Start ran.
		/// </summary>
		float start_gauge_p;
		/// <summary>
		/// Gauge value the follow-phase ease starts from; it is reset to the displayed value
		/// whenever the boss's life changes.
		/// </summary>
		float current_gauge;
		int current_life;
		float time;

		UISprite back_bar;
		Transform gauge;
		UILabel label;
		BattleQuestRaidBoss boss;
		UISprite cache_tile;
		float tile_time;

		UISprite tile
		{
			// Fetched lazily from BattleQuestManager when g_RaidSheet is set. The
			// UnityEngine.Object bool test also treats a destroyed sprite as missing, so it is
			// fetched again.
			get
			{
				if( cache_tile == false )
				{
					int eventID = SingleObject<BattleQuestManager>.instance._RaidContents.raid_id;
					if( SceneManager.g_RaidSheet != null )
					{
						cache_tile = SingleObject<BattleQuestManager>.instance.ChangeRaidTile( true );
					}
				}
				return cache_tile;
			}
		}

		public RaidGaugeAnimator( UISprite Back_bar, Transform Gauge, UILabel Label )
		{
			back_bar = Back_bar;
			gauge = Gauge;
			label = Label;
			cache_tile = null;
		}

		void TileUpdate( float localTime )
		{
			// The tile fades in over 1.5 seconds of accumulated time.
			if( tile )
			{
				tile_time += localTime;
				tile.alpha = Mathf.Clamp01( tile_time / c_back_tile_time );
			}
		}

		public void Start( BattleQuestRaidBoss Boss )
		{
			// Calls during a running intro are ignored; a restart is only taken before the first
			// Start or after the intro ends.
			if( start == true && end == false )
			{
				return;
			}
			boss = Boss;
			start = true;
			end = false;
			time = 0;
			tile_time = 0;

			start_gauge_p = 1.0f;

			if( boss )
			{
				current_gauge = current_life = boss._LIFE;
				// A life of 600 out of 1000 makes the intro fill the gauge to 0.6.
				start_gauge_p = current_gauge / (float)boss._LIMIT;
			}
		}

		public void Update()
		{
			if( start == false )
			{
				return;
			}
			float deltaTime = Time.deltaTime;
			TileUpdate( deltaTime );
			// The intro runs first; the follow phase below starts only in frames after it sets
			// end.
			StartUp( deltaTime );

			if( end == false )
			{
				return;
			}
			if( boss == false )
			{
				return;
			}
			int limit = boss._LIMIT;
			int btlLife = boss._LIFE;
			// On a life change, the value shown at this moment becomes the new start and the ease
			// restarts: shown 800 with new life 500 glides from 800 to 500 over one second.
			if( current_life != btlLife )
			{
				current_gauge = Mathf.Lerp( current_gauge, current_life, time );
				current_life = btlLife;
				time = 0;
			}
			// time carries over from the intro, where it exceeds 1, so Clamp01 pins it at 1 and
			// the gauge shows current_life at once until the life changes.
			time = Mathf.Clamp01( time + deltaTime );
			float p = Mathf.Lerp( current_gauge, current_life, time );
			label.text = string.Format( "{0}/{1}", (                int )p, limit );
			gauge.localScale = new Vector3(  p / limit, 1, 1 );
		}

		void StartUp( float localTime )
		{
			if( end == true )
			{
				return;
			}
			// Nothing advances until the bar, gauge, label and boss are all present.
			if( !back_bar )
			{
				return;
			}
			if( !gauge )
			{
				return;
			}
			if( !label )
			{
				return;
			}
			if( !boss )
			{
				return;
			}
			back_bar.gameObject.SetActiveRecursively( true );
			gauge.gameObject.SetActiveRecursively( true );
			label.gameObject.SetActiveRecursively( true );
			time += localTime;
			// The back bar fades in over 1.5 s and the gauge grows over the first second. The
			// label fades in and counts up from 1 s to 2 s, so end becomes true once time reaches
			// 2 s.
			float p_back_bar = Mathf.Clamp01( time / c_back_bar_time );
			float p_gauge = Mathf.Clamp01( time / c_gauge_time );
			float p_label = Mathf.Clamp01( ( time - c_gauge_time ) / c_label_time );
			back_bar.alpha = p_back_bar;
			gauge.localScale = new Vector3( p_gauge * start_gauge_p, 1, 1 );
			label.alpha = p_label;
			label.text = string.Format( "{0}/{1}",
				(                 int )( boss._LIFE * p_label ),
				boss._LIMIT
			);
			end = p_back_bar == 1 &&
				p_gauge == 1 &&
				p_label == 1;
		}
	}
}
