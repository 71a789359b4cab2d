/*
 * Plays a single-draw gacha reveal. Initialize must run first: it takes the drawn monster model,
 * reparents it under MonsterParent, chooses crystal textures and UI by its rarity, and sets
 * initFlag so that Update starts its clock. Update then advances on elapsed time, switching
 * crystal animations and firing six effects, the crystal-break sound and the monster reveal, each
 * once at its configured time. For rarities outside 1 to 4, a random roll can pick a longer
 * variant that first shows a lower-tier crystal and pushes the whiteout, sound, effects 3 to 5, UI
 * start and finish back by rareChangeTime. Reaching finishTime, or the skip callback, runs
 * FinishGachaDirection, which hands the monster to the detail view and destroys this object.
 */
using UnityEngine;
using System.Collections.Generic;

// ガチャ演出クラス
public class NGUIGachaAnimater : MonoBehaviour
{
	// プロパティ
	public	bool	initFlag = false;			// 初期化フラグ
	/// <summary>
	/// Seconds since initFlag was set; every timed step in Update compares against this value.
	/// </summary>
	public	float	time = 0;				// 経過時間
	public	float	monsterScale = 1.0f;				// モンスター倍率
	public	float	Anima00Speed = 1.0f;				// アニメーション00スピード
	public	float	Anima01Speed = 1.0f;				// アニメーション01スピード
	public	float	rotPlusSpeed = 20;				// 回転加速スピード
	
	//エフェクトを有効にする秒数
	public	bool[]	EffectFlg = new bool[6];
	/// <summary>
	/// Trigger time in seconds for each of the six effectPrefab entries, matched by index with
	/// EffectFlg; entries 3 to 5 are delayed by rareChangeTime in the rare variant.
	/// </summary>
	public	float[]	EffectActiveTime = new float[6];
	
	public	float	changeTexTime = 0.7f;	// テクスチャが切り替わるタイミング
	public	float	whiteOutTime = 2.3f;			// 白フェードするタイミング
	public	float	crystalSETime = 2.37f;		// クリスタルが割れるときのSE
	public	bool	crystalSEFlag = false;		// クリスタルが割れるときのSE
	public	float	finishTime = 5.5f;			// 演出終了までの秒数
    /// <summary>
    /// Added to the whiteout, sound, finish, UI start and effect 3 to 5 times when rareChange is
    /// chosen; with the defaults, finishTime becomes 5.5 + 2.0 = 7.5 seconds.
    /// </summary>
    public  float   rareChangeTime = 2.0f;      //レア演出の時の時間調整
	
	//オブジェクト
	public	Camera	m_DirectionCameraCam;		// カメラ
	public	Transform[]	fxDummy;				// エフェクトを表示させるトランスフォーム
	public	Transform[]	crystalObj;				//水晶オブジェクト
	public	Transform	Obj;					// オブジェクト
	public	Transform	crystalFbx;				// クリスタルインスタンス
	public	Transform	MonsterParent;			// モンスターの親トランスフォーム
	public	Texture[]	crystalTex;				// クリスタルのテクスチャ
	public	Animation	crystal;				// クリスタルオブジェクトのアニメーションコンポーネント
	
	public	UISprite	m_Base;					// UISprite
	public	NGUIMonsterDetail	nMonsterDetail; // 詳細クラス
	public	NGUIDirectionUIMessage	UIScript;	// UI演出スクリプト

	public  List<NGUIGachaLevelFiveUI> nguiGachaLevelFiveUI = new List<NGUIGachaLevelFiveUI>();
	
	// プライベート
	private		BattleQuestMonster QuestMonster = null; // スクリプトを置いておく変数
	
	private	UserData 				userData;
	private	ProjectData 			projectData;
	private	SceneManager			sceneManager;
	private	SocialHelper			socialHelper;
	
	/// <summary>
	/// Set the first time the monster is shown at whiteout, so the show-and-FANTASTIC-motion step
	/// runs only once.
	/// </summary>
	private	bool	MonsterModelFlg = false;	// モンスターのモデル
	
	// シリアライズ
	public	List<Xffect>	effectPrefab = new List<Xffect>();	// エフェクトのプレハブリスト

	// 自分のモンスター
	private	GameObject	Monster;	//モンスター
	/// <summary>
	/// Found by a relative path in Initialize, and re-enabled in FinishGachaDirection.
	/// </summary>
	private	Transform	BackButton;	//戻るボタン
	private	bool	camMoveFlg = false;	//カメラを動かすフラグ
	/// <summary>
	/// Only rolled for rarities outside 1 to 4; when true it enables effects 1 and 2, the texture
	/// swap and the delayed timings.
	/// </summary>
	private	bool	rareChange = false;	//レア演出フラグ
	private	bool	skipFlag = false;	//スキップするかどうか
	private	int	rarity = 0;				//レア度
	/// <summary>
	/// Index into crystalTex for the drawn rarity; in the rare variant it is reapplied at
	/// changeTexTime.
	/// </summary>
	private	int	texNum = 0;				//テクスチャ変更用の番号
	
	//レートの取得
	public	bool	m_SetGachaChangeRate()
	{
		// Next(0, 50) returns 0 to 49, so the chance of true is m_ChageGachaRate out of 50. A rate
		// of 10 matches values 0 to 9, about 20 percent; a rate of 50 or more always returns true,
		// and 0 or less never does.
		System.Random rnd = new System.Random();
		
		int random = rnd.Next(0, 50);
		
		DebugManager.G_SetDebugWarning("m_SetGachaChangeRate : " + random);
		
		
		if (random < projectData.m_ChageGachaRate)
		{
			return true;
		}
		return false;
	}
	
	
	// 初期化処理
	public	void	Initialize(GameObject _Monster, e_GachaType _type)
	{
		// Singletons are cached here, so the other methods depend on Initialize having run before
		// them.
		userData = SingleObject<UserData>.instance;
		projectData = SingleObject<ProjectData>.instance;
		sceneManager = SingleObject<SceneManager>.instance;
		socialHelper = SingleObject<SocialHelper>.instance;
		
		// Both lookups are paths relative to this object, so they resolve only when the object
		// sits at that depth in the hierarchy.
		m_DirectionCameraCam = transform.Find("../../../../DirectionCamera").camera;
		BackButton = transform.Find("../BackButton").transform;
		
		if (sceneManager.m_TutorialFlag == true) {
			sceneManager.GetComponentInChildren<SceneTutorial>().SceneInfoTextChange(string.Empty);
		}
		
		switch(_type)
		{
			case e_GachaType.Free:
				
				m_Base.spriteName = "UI98004_00";
				break;
				
			default:
				
				m_Base.spriteName = "UI98005_00";
				break;
		}
		
		// Sizes the sprite transform to the sprite's outer pixel size after the sprite name
		// changes.
		m_Base.transform.localScale	= (new Vector3	(m_Base.sprite.outer.width, m_Base.sprite.outer.height, 1));
		
		// Expects at least six effectPrefab entries; all of them start hidden until Update
		// activates them by time.
		for (int i = 0; i <= 5; i++)
		{
			effectPrefab[i].gameObject.SetActiveRecursively(false);
		}
		
		// カメラ位置調整
		m_DirectionCameraCam.transform.position = new Vector3 (0.0f, Obj.position.y, -4.0f);
		
		// Only gacha1_00 is started here; Update switches to gacha1_01 when a first-stage clip
		// reaches its length.
		crystal.animation["gacha00"].speed = Anima00Speed;
		crystal.animation["gacha1_00"].speed = Anima00Speed;
		crystal.animation["gacha01"].speed = Anima01Speed;
		crystal.animation["gacha1_01"].speed = Anima01Speed;
		
		crystal.animation.Play("gacha1_00");
		
		sceneManager.m_SceneUserInfo.m_NewsInfo.enabled = false;
		
		// 自分のモンスターを呼び出し
		if(Monster == null)
		{
			// The model setup below runs only when no monster is held yet; a later call reuses the
			// existing model and only repositions it.
			Monster = _Monster;
			
			// With the default monsterScale of 1, the parent is scaled 480 on each axis, and the
			// monster takes the parent's position and rotation.
			MonsterParent.localScale = new Vector3	(480.0f * monsterScale, 480.0f * monsterScale, 480.0f * monsterScale);
			Monster.transform.parent = MonsterParent;
			Monster.transform.position = MonsterParent.position;
			Monster.transform.rotation = MonsterParent.rotation;
			
			UIScript.Init();
			
			// Layer 19 is applied to the root and to every skinned mesh child for the reveal;
			// FinishGachaDirection sets them back to 10.
			Monster.layer = 19;
			
			foreach(SkinnedMeshRenderer render in Monster.transform.GetComponentsInChildren<SkinnedMeshRenderer>())
			{
				render.gameObject.layer = 19;
			}
			
			// If several BattleQuestMonster components exist under MonsterParent, the last one
			// returned is kept; the rarity read below needs at least one.
			foreach(BattleQuestMonster q_monster in MonsterParent.GetComponentsInChildren<BattleQuestMonster>())
			{
				QuestMonster = q_monster;
			}
			
			SceneManager.g_DeleteMonsterShadow(Monster);
			
			rarity = QuestMonster._Status.data.rarity;
			
			// Rarity 3 and up gets banner sprites on UIScript, with a different sprite from 4 up;
			// below 3, noUIFlg tells the UI script to show nothing.
			if(rarity >= 3)
			{
				
				if(rarity >= 4)
				{
					UIScript.baseSprite.spriteName = "UI20000_01";
					UIScript.addSprite.spriteName = "UI20000_01";
				}
				else
				{
					UIScript.baseSprite.spriteName = "UI20000_00";
					UIScript.addSprite.spriteName = "UI20000_00";
				}
				
				UIScript.baseSprite.transform.localScale	= (new Vector3	(UIScript.baseSprite.sprite.outer.width, UIScript.baseSprite.sprite.outer.height, 1));
				UIScript.addSprite.transform.localScale		= (new Vector3	(UIScript.addSprite.sprite.outer.width, UIScript.addSprite.sprite.outer.height, 1));
			}
			else
			{
				UIScript.noUIFlg = true;
			}
			
			// Maps rarity to a crystal texture: 1 or 2 gives 0, 3 gives 1, 4 gives 2, and any
			// other value, such as 5, gives 3. Only that last case rolls for rareChange.
			switch(rarity)
			{
			case 1:
			case 2:
				texNum = 0;
				break;
			case 3:
				texNum = 1;
				break;
			case 4:
				texNum = 2;
				break;
			default:
				texNum = 3;
				
				rareChange = m_SetGachaChangeRate();
				
				break;
			}
			
			// Rarity 5 and up enables the level five banners and hides the regular UI script;
			// lower rarities deactivate the banners instead.
			if (rarity >= 5)
			{
				for (int i=0; i<nguiGachaLevelFiveUI.Count; i++)
				{
					nguiGachaLevelFiveUI[i].isEnable = true;
		            UIScript.gameObject.SetActiveRecursively(false);
				}
			}
			else
			{
				for (int i=0; i<nguiGachaLevelFiveUI.Count; i++)
				{
					nguiGachaLevelFiveUI[i].gameObject.SetActiveRecursively(false);
				}
			}
			
			// The rarity texture is set first. In the rare variant it is immediately replaced by
			// texture 1, so the crystal looks like a rarity-3 one until Update restores texNum at
			// changeTexTime.
			crystalObj[0].gameObject.renderer.material.mainTexture = crystalTex[texNum];
			crystalObj[1].gameObject.renderer.material.mainTexture = crystalTex[texNum];
			
            if (rareChange)
            {
				crystalObj[0].gameObject.renderer.material.mainTexture = crystalTex[1];
				crystalObj[1].gameObject.renderer.material.mainTexture = crystalTex[1];
				
                // Effects 0 to 2 keep their times, so only the later steps shift; for example,
                // whiteOutTime 2.3 becomes 4.3 with the default 2.0 delay.
                for (int i=3; i<6; i++)
                {
                    EffectActiveTime[i] += rareChangeTime;
                }
				
                for (int i=0; i<nguiGachaLevelFiveUI.Count; i++)
				{
					nguiGachaLevelFiveUI[i].startTime += rareChangeTime;
				}

                whiteOutTime += rareChangeTime;
                crystalSETime += rareChangeTime;

                UIScript.startAnimTime += rareChangeTime;
                
                finishTime += rareChangeTime;
                
                SystemAudio.PlayBgm( "Sounds/BGM/bgm007", 0.5f, false );
            }
            else
            {
                SystemAudio.PlayBgm( "Sounds/BGM/bgm006", 0.5f, false );
            }
			
			// The monster stays hidden until Update reaches whiteOutTime.
			MonsterParent.gameObject.SetActiveRecursively(false);
		}
		
		// Runs on every call, including when Monster was already set.
		SceneManager.g_SetMonsterModelPosition(e_MonsterPositionType.Gacha, Monster.GetComponent<BattleQuestMonster>() ?? Monster.AddComponent<BattleQuestMonster>());
		
		// Update does nothing until this flag is set.
		initFlag = true;
	}
	
	// 更新
	private	void	Update()
	{
		if(initFlag)
		{
			// 時間加算
			time += Time.deltaTime;
			
			// アニメーション切り替え
			if( crystal.animation["gacha00"].time >= crystal.animation["gacha00"].length ||
				crystal.animation["gacha1_00"].time >= crystal.animation["gacha1_00"].length)
			{
				// Fires on any frame where either first-stage clip has reached its end; it also
				// stops the camera tracking below and moves both effect anchors to the camera's
				// height.
				crystal.animation.Play("gacha1_01");
				
				camMoveFlg = true;
				
				fxDummy[0].localPosition = new Vector3	(0.0f, m_DirectionCameraCam.transform.localPosition.y, -1200.0f);
				fxDummy[1].localPosition = new Vector3	(0.0f, m_DirectionCameraCam.transform.localPosition.y, -1200.0f);
			}
			
			// Until the second stage starts, the camera is re-aligned to Obj's height every frame.
			if(!camMoveFlg)
			{
				// カメラ位置調整
				m_DirectionCameraCam.transform.position = new Vector3 (0.0f, Obj.position.y, -4.0f);
			}
			
			// 回転演出
			if(EffectFlg[3])
			{
				// Once effect 3 has fired, the spin clip speeds up linearly: with rotPlusSpeed 20
				// and Anima01Speed 1, speed is about 21 after one second and 41 after two.
				Anima01Speed += Time.deltaTime * rotPlusSpeed;
				
				crystal.animation["gacha1_01"].speed = Anima01Speed;
			}
			
			// テクスチャ切り替え
			if(time >= changeTexTime && rareChange)
			{
				// Reapplied every frame after changeTexTime; the value stays the same after the
				// first time.
				crystalObj[0].gameObject.renderer.material.mainTexture = crystalTex[texNum];
				crystalObj[1].gameObject.renderer.material.mainTexture = crystalTex[texNum];
			}
			
			// モンスター表示
			if(time >= whiteOutTime)
			{
				// From whiteOutTime on, the crystal model is hidden every frame, while the monster
				// is shown with its FANTASTIC motion only once, latched by MonsterModelFlg.
				crystalFbx.gameObject.SetActiveRecursively (false);
				
				if(!MonsterModelFlg && time >= whiteOutTime)
				{
					MonsterParent.gameObject.SetActiveRecursively(true);
					
					QuestMonster.SetAnimation(MonsterMotion.FANTASTIC , AnimMode.PLAY);
					
					MonsterModelFlg = true;
				}
			}
			
			// エフェクト#0表示
			if(time >= EffectActiveTime[0] && !EffectFlg[0])
			{
				// Each effect check fires once, latched by its EffectFlg entry; effects 1 and 2
				// also require rareChange.
				effectPrefab[0].Active();
				
				EffectFlg[0] = true;
			}
			
			// エフェクト#1表示
			if(time >= EffectActiveTime[1] && rareChange && !EffectFlg[1])
			{
				effectPrefab[1].Active();
				
				EffectFlg[1] = true;
			}
			
			// エフェクト#2表示
			if(time >= EffectActiveTime[2] && rareChange && !EffectFlg[2])
			{
				effectPrefab[2].Active();
				
				EffectFlg[2] = true;
			}
			
			// エフェクト#3表示
			if(time >= EffectActiveTime[3] && !EffectFlg[3])
			{
				effectPrefab[3].Active();
				
				EffectFlg[3] = true;
			}
			
			// クリスタルが割れるときのSE
			if(time >= crystalSETime && !crystalSEFlag)
			{
				// Played once, latched by crystalSEFlag.
				SystemAudio.PlaySe( "Sounds/SE/SE_UI011", SystemAudio.SeVolumeMax, false, 0f );
				crystalSEFlag = true;
			}
			
			// エフェクト#4表示
			if(time >= EffectActiveTime[4] && !EffectFlg[4])
			{
				effectPrefab[4].Active();
				
				EffectFlg[4] = true;
			}
			
			// エフェクト#5表示
			if(time >= EffectActiveTime[5] && !EffectFlg[5])
			{
				effectPrefab[5].Active();
				
				EffectFlg[5] = true;
			}
			
			// 演出終了
			if(time >= finishTime)
			{
				// FinishGachaDirection destroys this object, which ends further Update calls.
				FinishGachaDirection();
			}
		}
	}
	
	/// <summary>
	/// Ends the reveal at once and, for rarity 3 and up, adds a SkipRare overlay under the scene's
	/// detail info.
	/// </summary>
	private void SkipButtonCallBack()
	{
		FinishGachaDirection();
		
		if(rarity >= 3)
		{
			// Without a detail info object no overlay is created, but FinishGachaDirection has
			// already run by then.
			if (sceneManager.m_DetailInfo == null) {return;}
			GameObject instance = Instantiate(Resources.Load("Prefab/Gacha/SkipRare")) as GameObject;
			instance.transform.parent = sceneManager.m_DetailInfo.transform;
			instance.transform.localScale = Vector3.one;
			instance.transform.localPosition = new Vector3(0, 0, -200);
			instance.GetComponent<NGUIGachaSkipRare>().Initialize(rarity);
		}
	}
	
	/// <summary>
	/// Restores the screen the reveal replaced: the scroll camera, news text, background and back
	/// button come back, the monster moves to layer 10 and the detail position, and this object is
	/// destroyed last.
	/// </summary>
	private void FinishGachaDirection()
	{
		ScrollCamera scrollCamera = SingleObject<ScrollCamera>.instance;
		
		// スクロールカメラを元に戻す
		scrollCamera.gameObject.SetActiveRecursively(true);
		scrollCamera.GetComponent<Camera>().enabled = true;
		scrollCamera.enabled = true;
		sceneManager.m_ScrollCamera.enabled = true;
		
		// 表示調整
		MonsterParent.gameObject.SetActiveRecursively(true);
		// The monster is shown and set to its standing motion even when the reveal is skipped
		// before whiteOutTime.
		QuestMonster.SetAnimation(MonsterMotion.STAND , AnimMode.PLAY);
		
		sceneManager.m_SceneUserInfo.m_NewsInfo.enabled = true;
		sceneManager.m_SceneUserInfo.Init();
		
		if(sceneManager.m_TutorialFlag == true){
			sceneManager.GetComponentInChildren<SceneTutorial>().SceneInfoTextChange("稀有轉蛋！");
		}
		
		Monster.layer = 10;
		
		foreach(SkinnedMeshRenderer render in Monster.transform.GetComponentsInChildren<SkinnedMeshRenderer>())
		{
			render.gameObject.layer = 10;
		}
		
		// The last argument to m_CreateMonsterDetailInfo follows m_TutorialFlag.
		if(sceneManager.m_TutorialFlag == true){
			sceneManager.m_CreateMonsterDetailInfo(Monster, e_CharType.Monster, false, null, true);
		}else{
			sceneManager.m_CreateMonsterDetailInfo(Monster, e_CharType.Monster, false, null, false);
		}
		
		// The scale type is set before the model is registered and its size mode changed; only
		// then is the monster positioned for the detail view.
		BattleQuestArrangeBase.g_SceneScaleType = SceneScaleType.Detail;
		
		BattleQuestMonster monster = Monster.GetComponent<BattleQuestMonster>();
		MonsterDetail.g_SetMonsterModel(Monster.transform);
		monster.ChangeUpdateMultiSize();
		SceneManager.g_SetMonsterModelPosition(e_MonsterPositionType.Detail, monster);
		
		// BGM再生
		SystemAudio.PlayBgm( "Sounds/BGM/BGM002", 0.5f, true );
		
		// 背景表示
		sceneManager.m_Background.SetActiveRecursively(true);
		BackButton.gameObject.SetActiveRecursively(true);
		
		sceneManager.m_SetFormationBonus(socialHelper.m_FormationBonusArray, null, null);
		
		// 演出削除
		Destroy(this.gameObject);
	}
	
	// メモリ解放
	void	OnDestory()
	{
		// Drops the references held in the fields and empties the effect prefab list.
		m_DirectionCameraCam	= null;
		fxDummy					= null;
		crystalObj				= null;
		Obj						= null;
		crystalFbx				= null;
		MonsterParent			= null;
		crystalTex				= null;
		crystal					= null;
		m_Base					= null;
		nMonsterDetail			= null;
		UIScript				= null;
		effectPrefab.Clear();
		QuestMonster	= null;
		Monster			= null;
		BackButton		= null;
	}
}
