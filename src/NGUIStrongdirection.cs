/*
 * Plays a timed enhancement presentation for a monster. Initialize reparents the monster under
 * MonsterParent, moves it and its meshes to layer 19, hides the background, spawns an icon-ring
 * prefab chosen by material count and requests one icon per material. Update advances a timer and
 * fires each step once when its threshold passes, using flag arrays as guards. The steps are two
 * sound effects, the ring, three centre effects and a monster motion. FinishGachaDirection runs at
 * finishTime or from the skip button: it restores layer 10 and the background, sets the monster up
 * for the detail view and messages rootObj.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class NGUIStrongdirection : MonoBehaviour
{
	public Transform	rootObj;
	public bool[]		FxFlg;
	public Xffect[]		fxCenter;
	public Xffect[]		fxOne;
	public Transform[]	fxOneDummy;
	public GameObject[] DirectionData;
	public GameObject	MonsterParent;
	public GameObject	DetailMonsterParent;
	public GameObject	IconRoot;
	public float		monsterScale;
	public float		detailMonsterScale;
	public float		time;
	public float[]		FxStartTime;
	public float		finishTime;
	public float		animspeed;
	public float		IconScale;
	public List<UISprite>	Icon;	
	public int			count;
	public int			idx;
	public StrongResultParam	strongResultParam;
	public GameObject	skipButton;

	public NGUIMonsterDetail m_monsterDetail;

	public NGUIDirectionUIMessage uiScript;
	
	private SceneManager sceneManager;
	private UserData userData;
	private GameObject	Monster;
	private GameObject	IconChild;

	private bool		startFlg;
	private bool		upFlag;

	public float[]		effectSETime;
	public bool[]		effectSEFlag;

	public float		animationPlayTime;
	public bool			animationPlayFlag;
	
	public void Initialize(GameObject _monster, List<ManagerStatusProxy> _materialList, bool _up, StrongResultParam _strongResultParam, GameObject _rootObj)
	{
		// The skip button stays hidden here and reappears 0.1 s later through ActiveSkipButton.
		skipButton.SetActiveRecursively(false);
        sceneManager = SingleObject<SceneManager>.instance;
        userData     = SingleObject<UserData>.instance;
		rootObj		 = _rootObj.transform;
		strongResultParam = _strongResultParam;
		// The news info and background switched off here are switched back on in
		// FinishGachaDirection.
		sceneManager.m_SceneUserInfo.m_NewsInfo.enabled = false;
		sceneManager.nguiSceneInfo.ChangeUIPanelSize(false);

		if(Icon != null)
		{
			if(Icon.Count > 0)
			{
				Icon.Clear();
			}
		}

		sceneManager.m_Background.SetActiveRecursively(false);

		Monster = _monster;

        Monster.transform.parent   = MonsterParent.transform;
        Monster.transform.rotation = MonsterParent.transform.rotation;
        // Each axis is 480 times monsterScale, so 0.5 gives 240.
        MonsterParent.transform.localScale = new Vector3(480 * monsterScale, 480 * monsterScale, 480 * monsterScale);

		Monster.GetComponent<BattleQuestMonster>().SetAnimation(MonsterMotion.STAND);

		SceneManager.g_SetMonsterModelPosition(e_MonsterPositionType.AddExp, Monster.GetComponent<BattleQuestMonster>());

		// Only the root and objects holding a SkinnedMeshRenderer move to layer 19; other children
		// keep their layer.
		Monster.layer = 19;
		
		SkinnedMeshRenderer[]	skin= Monster.transform.GetComponentsInChildren<SkinnedMeshRenderer>();
		
		foreach(SkinnedMeshRenderer renderer in skin)
		{
			renderer.gameObject.layer = 19;
		}

		// ヘフェクトオフ	
		for(int i = 0; i < 6; ++i)
		{
			fxOne[i].gameObject.SetActiveRecursively(false);
		}
		
		for(int i = 0; i <= 2; ++i)
		{
			fxCenter[i].gameObject.SetActiveRecursively(false);
		}
		
		for(int i = 0; i <= 3; ++i)
		{
			FxFlg[i] = false;
		}

		// count is the last material index. With three materials, count is 2, DirectionData[2] is
		// spawned, and fxOne 0 to 2 are enabled at the end. At least one material is required.
		count = _materialList.Count - 1;

		List<GameObject> childIcon = new List<GameObject>();

		// IconChild出力
		IconChild = Instantiate(DirectionData[_materialList.Count - 1], this.transform.position, this.transform.rotation) as GameObject;

		// 親をIConRootにしてローカル化
		IconChild.transform.parent	= IconRoot.transform;

		IconChild.layer = 19;
		
		// アニメーションをストップ
		IconChild.animation.playAutomatically = false;
		IconChild.animation.Stop();

		IconChild.transform.localScale = new Vector3(2400, 2400, 2400);
		
		// アニメーションスピード
		IconChild.animation["Take 001"].speed = animspeed;

		// IconChildの子供の位置取得
		for(int i = 0; i < IconChild.transform.childCount; ++i)
		{
			childIcon.Add(IconChild.transform.GetChild(i).gameObject);

			// fxOneDummyの位置を場所セットの位置に子供の位置をセット
			fxOneDummy[i].position = IconChild.transform.GetChild(i).transform.position;
		}


		SocialHelper    socialHelper     = SingleObject<SocialHelper>.instance;

		// Icons arrive later through GetStrongIconCallBack, one per material.
		foreach(ManagerStatusProxy status in _materialList)
		{
			StartCoroutine(SingleObject<CacheManager>.instance.m_GetCacheMonsterIcon(this.gameObject, "GetStrongIconCallBack", status));
		}

		upFlag = _up;

		if(_up)
		{
			uiScript.baseSprite.spriteName = "UI20001_01";
			uiScript.addSprite.spriteName = "UI20001_01";
		}
		else
		{
			uiScript.baseSprite.spriteName = "UI20001_00";
			uiScript.addSprite.spriteName = "UI20001_00";
		}
        uiScript.baseSprite.transform.localScale = new Vector3(uiScript.baseSprite.sprite.outer.width, uiScript.baseSprite.sprite.outer.height, 1);
        uiScript.addSprite.transform.localScale = new Vector3(uiScript.addSprite.sprite.outer.width, uiScript.addSprite.sprite.outer.height, 1);

		time = 0.0f;
		startFlg = true;
		// アイコンの表示をオフ
		IconChild.SetActiveRecursively(false);
		
		for(int i = 0; i <= count; ++i)
		{
			fxOne[i].gameObject.SetActiveRecursively(true);
		}

		StartCoroutine( this.ActiveSkipButton() );
	}

	private IEnumerator ActiveSkipButton()
	{
		yield return new WaitForSeconds (0.1f);
		this.skipButton.SetActiveRecursively ( true );
	}
	
	//アイコンのコールバック
	private void GetStrongIconCallBack(GameObject _Icon)
	{
		// idx sends each arriving icon to the next ring child in callback order. It goes back to 0
		// in FinishGachaDirection.
		Icon.Add(_Icon.GetComponent<UISprite>());
		_Icon.transform.parent = IconChild.transform.GetChild(idx).transform;
		_Icon.transform.localPosition = new Vector3(0.0f, 0.0f, 0.0f);
		_Icon.transform.localScale = new Vector3(IconScale, IconScale, IconScale);
		_Icon.layer = 19;
		++idx;
	}

	private void Update()
	{
		if(startFlg)
		{
			time += Time.deltaTime;
			
			// Every timed step is guarded by its own flag, so it fires only on the first frame
			// past its threshold.
			if(time >= effectSETime[0] && !effectSEFlag[0])
			{
				SystemAudio.PlaySe("Sounds/SE/SE_UI017", SystemAudio.SeVolumeMax);
				effectSEFlag[0] = true;
			}
			
			// The second sound depends on whether the result was an up.
			if(time >= effectSETime[1] && !effectSEFlag[1])
			{
				if(upFlag == false)
				{
					SystemAudio.PlaySe("Sounds/SE/SE_UI018", SystemAudio.SeVolumeMax);
				}
				else if(upFlag == true)
				{
					SystemAudio.PlaySe("Sounds/SE/SE_UI019", SystemAudio.SeVolumeMax);
				}
				effectSEFlag[1] = true;
			}
			
			// All six fxOne effects follow their dummies every frame, including the inactive ones.
			for(int i = 0; i <= 5; ++i)
			{
				fxOne[i].transform.position = fxOneDummy[i].transform.position;
			}
			
			// 円が広がりだす
			if(time >= FxStartTime[0] && !FxFlg[0])
			{
				IconChild.gameObject.SetActiveRecursively(true);
				
				FxFlg[0] = true;
			}
			if(time >= FxStartTime[1] && !FxFlg[1])
			{
				uiScript.Init();
				fxCenter[0].gameObject.SetActiveRecursively(true);
				FxFlg[1] = true;
				
				//アイコンのフェードインの設定
				IconRoot.transform.GetChild(0).animation.Play("Take 001");
			}
			
			// モンスターのエレメント部分を光らせる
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

			if (time >= animationPlayTime && !animationPlayFlag)
			{
				Monster.GetComponent<BattleQuestMonster> ().SetAnimation (MonsterMotion.FANTASTIC);
				animationPlayFlag = true;
			}

			// FinishGachaDirection clears startFlg, so this branch can fire only once.
			if(time >= finishTime)
			{
				FinishGachaDirection();
			}
		}
	}

	/// <summary>
	/// Skipping finishes at once, even if some timed steps have not fired yet.
	/// </summary>
	public void SkipButtonCallBack()
	{
		FinishGachaDirection();
	}

	private void FinishGachaDirection()
	{
		this.idx = 0;

		Monster.layer = 10;

		SingleObject<ScrollCamera>.instance.camera.enabled = true;
		SystemAudio.StopAllSe();
		
		BattleQuestMonster	quest = Monster.GetComponent<BattleQuestMonster>();
		
		SkinnedMeshRenderer[]	skin= Monster.transform.GetComponentsInChildren<SkinnedMeshRenderer>();
		
		foreach(SkinnedMeshRenderer renderer in skin)
		{
			renderer.gameObject.layer = 10;
		}
		
		// Only the up case goes back to STAND; otherwise the monster keeps whatever motion it last
		// received.
		if(upFlag)
		{
			quest.SetAnimation(MonsterMotion.STAND);
		}
		
		// The scale type is set to Detail before the model is passed to MonsterDetail and
		// repositioned for the detail view.
		BattleQuestArrangeBase.g_SceneScaleType = SceneScaleType.Detail;
		
		
		MonsterDetail.g_SetMonsterModel(Monster.transform);
		
		quest.ChangeUpdateMultiSize();
		
		SceneManager.g_SetMonsterModelPosition(e_MonsterPositionType.Detail, quest);
		
		startFlg = false;
		
		sceneManager.m_Background.SetActiveRecursively(true);
		
		MasterMonsterData masterData = new MasterMonsterData();
		// The status is replaced by a new proxy built from the current one with true.
		quest._Status = new ManagerStatusProxy(quest._Status, true);
		
		sceneManager.m_SceneUserInfo.m_NewsInfo.enabled = true;

		sceneManager.m_SceneUserInfo.Init();
		sceneManager.m_CreateMonsterDetailInfo(Monster, e_CharType.Monster, false, strongResultParam, false);

		// Plain SendMessage requires a receiver, so rootObj must handle DirectionFinishCallBack.
		rootObj.SendMessage("DirectionFinishCallBack");

		// GetComponentsInChildren includes this object's own transform, so the whole presentation
		// is deactivated.
		foreach (Transform child in this.transform.GetComponentsInChildren<Transform> ())
		{
			child.gameObject.SetActiveRecursively (false);
		}
	}


	private void OnDestory() {
		rootObj = null;
		FxFlg = null;
		fxCenter = null;
		fxOne = null;
		fxOneDummy = null;
		DirectionData = null;
		MonsterParent = null;
		DetailMonsterParent = null;
		IconRoot = null;
		FxStartTime = null;
		Icon.Clear ();
		strongResultParam = null;
		skipButton = null;
		m_monsterDetail = null;
		uiScript = null;

		effectSETime = null;
		effectSEFlag = null;
	}
}
