/*
 * Runs a timed tutorial effect sequence around a monster model, then hands the model back to the
 * tutorial. Either Initialize overload resets effects, flags and sprites, zeroes time and sets
 * startFlg. The parameterless one also finds SceneTutorial and its Tutorial3 and starts a
 * model-loading coroutine; the other overload takes the model directly. Update fires each sound,
 * effect, level-up display and animation once when its time threshold is crossed. After
 * finishTime, FinishGachaDirection reparents the model under Tutorial3's detail parent, sends
 * DirectionFinishCallBack and destroys this object.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class TutorialStrongDirection : MonoBehaviour
{
	public GameObject tutorial3;							// チュートリアルスクリプト
	public Transform rootObj;								// オーラを出すマンドレイク
	public bool[] FxFlg;									// Fx でたかどうかのフラグ			
	public Xffect[] fxCenter;								// 共通の終了Effect
	public Xffect[] fxOne;									// マンドレイクのEffect
	public Transform[] fxOneDummy;							// マンドレイクのEffect を出す座標	
	public GameObject strongDirectionParent;				// アイコンの親クラス	
	public GameObject MonsterParent;						// マンドレイクのの親クラス
	public GameObject DetailMonsterParent;					// マンドレイクのの親クラス(詳細)
	public GameObject IconRoot;								// アイコンの根本クラス
	public float monsterScale;								// マンドレイクのスケール
	public float detailMonsterScale;						// 詳細マンドレイクのスケール
	public float time;										// 経過時間
	public float[] FxStartTime;								// Fx たたせるまでの時間
	public float finishTime;								// 終了時間
	public float animspeed;									// アニメーション再生速度
	public float IconScale;
	public float[] effectSETime;							// エフェクト効果音再生時間
	public bool[] effectSEFlag;								// エフェクト効果音再生フラグ
	public NGUIMonsterDetail m_monsterDetail;				// NGUIで出したレベルアップのパラメータ
	public NGUIDirectionUIMessage uiScript;					// NGUIで出したレベルアップのパラメータ
	public UISprite[] sceneLabel;							// 背景	0: aoe, 1: attack, 2: density
	private UserData userData;								// userdata
	private GameObject Monster;								// ガチャで使ったマンドレイク	
	public GameObject firstMonsters;						// ダミーモンハウスのマンドレイク
	public GameObject IconChild;							// ガチャで使ったマンドレイクのカードの子クラス
	bool startFlg;											// スタートマーク
	public List<UISprite> Icon;
	public int count;										// カウント
	public float firstMonsterScale;
	public int idx;											
	public float animationPlayTime;
	public bool animationPlayFlag;

	private	SceneManager sceneManager;
	private SceneTutorial sceneTutorial;

	/// <summary>
	/// GameObjectでダミーマンドレイクを召喚
	/// </summary>
	/// <param name="_monster">ダミーマンドレイク</param>
	private void GetFirstMonster(GameObject _monster)
	{
		DebugManager.G_SetDebugLog("pass");
		// This method's name appears as a string in Initialize's m_GetTutorialModels call, so the
		// two must stay in step.
		ModelLayerChange(_monster);
		_monster.transform.parent = firstMonsters.transform;
		_monster.transform.localPosition = Vector3.zero;
		_monster.transform.localRotation = Quaternion.identity;
		// The holder, not the model, is scaled. With firstMonsterScale 0.5 each axis becomes 240.
		firstMonsters.transform.localScale = new Vector3(480 * firstMonsterScale, 480 * firstMonsterScale, 480 * firstMonsterScale);
		_monster.GetComponent<BattleQuestMonster>().SetAnimation(MonsterMotion.STAND);
		SceneManager.g_SetMonsterModelPosition(e_MonsterPositionType.AddExp, _monster.GetComponent<BattleQuestMonster>());
		// count drives the fxOne activation loops. With count 1, fxOne[0] and fxOne[1] are
		// enabled.
		count++;
		_monster.gameObject.SetActiveRecursively(true);
		Monster = _monster;
	}

	/// <summary>
	/// レイヤー変更
	/// </summary>
	/// <param name="_model"></param>
	private void ModelLayerChange(GameObject _model)
	{
		// Layer 19 is applied to the model and to the children returned by
		// GetComponentsInChildren.
		_model.layer = 19;
		foreach(Transform t in _model.transform.GetComponentsInChildren<Transform>())
		{
			t.gameObject.layer = 19;
		}
	}
	
	/// <summary>
	/// ダミーマンドレイクををガチャで使用したマンドレイクの詳細に変更(table01)
	/// </summary>
	public void Initialize()
	{
		userData = SingleObject<UserData>.instance;
		userData.m_GetTutorialMonstersIconNoChange(strongDirectionParent, e_TutorialIconType.List, 2);
		// The icon just built is the first child; it is placed at the parent's origin with unit
		// scale.
		strongDirectionParent.transform.GetChild(0).localPosition = Vector3.zero;
		strongDirectionParent.transform.GetChild(0).localScale = Vector3.one;
		// Requires a child named SceneTutorial under the SceneManager singleton, whose
		// nowPlayTutorial carries a Tutorial3.
		sceneTutorial = SingleObject<SceneManager>.instance.transform.Find("SceneTutorial").transform.GetComponent<SceneTutorial>();
		tutorial3 = sceneTutorial.nowPlayTutorial.GetComponent<Tutorial3>().gameObject;
		userData = SingleObject<UserData>.instance;
		BattleQuestArrangeBase.g_SceneScaleType = SceneScaleType.AddExp;
		// The model arrives later through GetFirstMonster. Until then Monster stays unset, and
		// Update needs it by animationPlayTime.
		StartCoroutine(userData.m_GetTutorialModels(this.gameObject, "GetFirstMonster", sceneTutorial.monsterTypeID, e_TutorialModel.strong));
		fxOne[0].gameObject.SetActiveRecursively(false);
		fxCenter[0].gameObject.SetActiveRecursively(false);
		fxCenter[1].gameObject.SetActiveRecursively(false);
		fxCenter[2].gameObject.SetActiveRecursively(false);
		// FxFlg needs at least four elements, one per FxStartTime threshold checked in Update.
		for (int i = 0; i <= 3;i++)
			FxFlg[i] = false;
		uiScript.addSprite.spriteName = "UI20001_00";
		uiScript.baseSprite.spriteName = "UI20001_00";
		// Each sprite transform is sized to the outer pixel size of its sprite, keeping its native
		// proportions.
		uiScript.baseSprite.transform.localScale = new Vector3(uiScript.baseSprite.sprite.outer.width, uiScript.baseSprite.sprite.outer.height, 1f);
		uiScript.addSprite.transform.localScale = new Vector3(uiScript.addSprite.sprite.outer.width, uiScript.addSprite.sprite.outer.height, 1f);
		time = 0;
		startFlg = true;
		IconChild.SetActiveRecursively(false);
		// The loop starts at zero, so fxOne[0] is active again right after being hidden. fxOne
		// needs count plus one entries.
		for(int i = 0;i <= count;i++)
		{
			fxOne[i].gameObject.SetActiveRecursively(true);
		}
	}

	/// <summary>
	/// ガチャで使ったマンドレイクの詳細に演出
	/// </summary>
	/// <param name="_monster"></param>
	public IEnumerator Initialize(GameObject _monster, UISprite _material, bool _up)
	{
		if(sceneManager == null)
			sceneManager = SingleObject<SceneManager>.instance;
		// Hides the shared scene background for the whole sequence.
		sceneManager.m_Background.SetActiveRecursively(false);
		Monster = _monster;
		fxOne[0].gameObject.SetActiveRecursively(false);
		fxCenter[0].gameObject.SetActiveRecursively(false);
		fxCenter[1].gameObject.SetActiveRecursively(false);
		fxCenter[2].gameObject.SetActiveRecursively(false);
		// These resets match the parameterless overload so either can restart the timeline.
		for (int i = 0; i <= 3;i++)
			FxFlg[i] = false;
		uiScript.addSprite.spriteName = "UI20001_00";
		uiScript.baseSprite.spriteName = "UI20001_00";
		uiScript.baseSprite.transform.localScale = new Vector3(uiScript.baseSprite.sprite.outer.width, uiScript.baseSprite.sprite.outer.height, 1f);
		uiScript.addSprite.transform.localScale = new Vector3(uiScript.addSprite.sprite.outer.width, uiScript.addSprite.sprite.outer.height, 1f);
		time = 0;
		startFlg = true;
		IconChild.SetActiveRecursively(false);
		for(int i = 0;i <= count;i++)
		{
			fxOne[i].gameObject.SetActiveRecursively(true);
		}	
		// All the work runs in the coroutine's first step, so it finishes inside the
		// StartCoroutine call.
		yield break;
	}

	void Update()
	{
		if(startFlg)
		{
			// time counts from zero set by Initialize. If FxStartTime[1] is 1.0 at 30 fps, the
			// level-up block runs on the 30th frame.
			time += Time.deltaTime;
			if(time >= effectSETime[0] && !effectSEFlag[0])
			{
				SystemAudio.PlaySe("Sounds/SE/SE_UI017",SystemAudio.SeVolumeMax, false, 0.0f);
				effectSEFlag[0] = true;
			}
			if(time >= effectSETime[1] && !effectSEFlag[1])
			{
				SystemAudio.PlaySe("Sounds/SE/SE_UI018", SystemAudio.SeVolumeMax, false, 0.0f);
				effectSEFlag[1] = true;
			}
			// The effect follows its dummy every frame, even after the effect has fired.
			fxOne[0].transform.position = fxOneDummy[0].transform.position;
			if(time >= FxStartTime[0] && !FxFlg[0])
			{
				IconChild.gameObject.SetActiveRecursively(true);
				FxFlg[0] = true;
			}
			// レベルアップの演出
			if(time >= FxStartTime[1] && !FxFlg[1])
			{
				uiScript.Init();
				// The level-up UI is moved to a fixed spot above centre, with z -1000.
				uiScript.transform.localPosition = new Vector3(0, 460, -1000);
				fxCenter[0].gameObject.SetActiveRecursively(true);
				FxFlg[1] = true;
				// Needs a legacy Animation with a clip named "Take 001" on IconRoot's first child.
				IconRoot.transform.GetChild(0).animation.Play("Take 001");
			}
			if(time >= FxStartTime[2] && !FxFlg[2])
			{
				fxCenter[1].gameObject.SetActiveRecursively(true);
				FxFlg[2] = true;
			}
			if(time >= FxStartTime[3] && !FxFlg[3])
			{
				fxCenter[2].gameObject.SetActiveRecursively(true);
				FxFlg[3] = true;
			}

			// Monster must be set by now, through GetFirstMonster or the coroutine overload.
			if(time >= animationPlayTime && !animationPlayFlag)
			{
				Monster.GetComponent<BattleQuestMonster>().SetAnimation(MonsterMotion.FANTASTIC);
				animationPlayFlag = true;
			}
			// 演出の終了
			if(time >= finishTime)
			{
				// startFlg is not cleared; the timeline ends when FinishGachaDirection destroys
				// this object.
				StartCoroutine(FinishGachaDirection());
			}
		}
	}
	
	/// <summary>
	/// ガチャ演出終了
	/// </summary>
	/// <returns></returns>
	private IEnumerator FinishGachaDirection()
	{
		// Waits one frame before handing the model over.
		yield return 0;
		// tutorial3 must be set. The coroutine overload does not assign it, so there it must come
		// from the inspector.
		Monster.transform.parent = tutorial3.GetComponent<Tutorial3>().detailMonsterParent.transform;
		Monster.transform.localPosition = Monster.GetComponent<MonsterSetting>().DetailPosition;
		tutorial3.SendMessage("DirectionFinishCallBack");
		Destroy(this.gameObject);
	}
	
	private void OnDestory()
	{
		tutorial3 = null;
		rootObj = null;
		FxFlg = null;
		fxCenter = null;
		fxOne = null;
		fxOneDummy = null;
		strongDirectionParent = null;
		MonsterParent = null;
		DetailMonsterParent = null;
		IconRoot = null;
		FxStartTime = null;
		effectSETime = null;
		effectSEFlag = null;
		m_monsterDetail = null;
		uiScript = null;
		sceneLabel = null;
		Monster = null;
		firstMonsters = null;
		IconChild = null;
		// Icon is cleared rather than nulled, so it must be non-null here.
		Icon.Clear();
	}
}
