/*
 * Plays the multi-draw gacha reveal as a small state machine. Initialize, started as a coroutine,
 * wires the skip button, colours one crystal per drawn monster by rarity and sets mode to CUT00.
 * Update then spawns crystals one at a time, switches to a single rotating crystal in CUT01 with
 * timed effects, sound and whiteout, and finally calls Finish, which spawns the result screen and
 * sets END. Pressing skip fades a sprite to white and calls Finish from any state except END.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class NGUIGachaAnimaterTen : MonoBehaviour
{
	/// <summary>
	/// In NONE, Update only accumulates time; in END, all state work stops.
	/// </summary>
	public enum MODE
	{
		NONE,
		CUT00,
		CUT01,
		FINISH,
		END,
	}

	// Public
	public MODE mode = MODE.NONE;
	/// <summary>
	/// Its integer value is used as the crystal and monster count, so someMonsters, innerCrystal
	/// and outerCrystal need at least that many entries.
	/// </summary>
	public E_ContinuityType gachaType;
	public float rotCrystalScale;
	public float createInterval;
	public float crystalAnimSpeed;
	public float crystalRotAnimationSpeed;
	public float changeCutTime;
	public float fadeOutSpeed;
	public List<float> effectActiveTime = new List<float>();
	public List<bool> effectActiveFlag = new List<bool>();
	public float whiteOutTime;
	public float finishTime;
	public float cut01CrystalPosY;
	public float crystalSETime;
	public bool crystalSEFlag = false;
	public Vector3 cameraPosition;
	/// <summary>
	/// One texture index per drawn monster, appended in Initialize and read by index in CUT00.
	/// </summary>
	public List<int> crystalColorList = new List<int>();
	
	public Animation rotAnimation;
	public List<GameObject> effectList = new List<GameObject>();
	public List<SkinnedMeshRenderer> innerCrystal = new List<SkinnedMeshRenderer>();
	public List<SkinnedMeshRenderer> outerCrystal = new List<SkinnedMeshRenderer>();
	public List<Texture> textureList = new List<Texture>();
	public List<GameObject> cut00Crystal = new List<GameObject>();
	public List<Transform> crystalList;
	
	public GameObject rootObject;
	public GameObject cut01Crystal;
	public GameObject serviceCrystal;
	public GameObject skipButton;
	public UISprite whiteOutSprite;
	public UISprite pedestalSprite;
	public UISprite fadeOutSprite;
	
	// Private
	private Vector3 _rotCrystalVector;
	/// <summary>
	/// Accumulates in every mode and is reset to 0 after each spawn and on entering CUT01, so CUT01
	/// timings count from the cut change.
	/// </summary>
	private float _time;
	private int _crystalCount;
	private bool _isSkip;
	private SceneManager _sceneManager;
	
	// モンスターリスト
	public List<MasterMonsterData.s_Monster> monsterList;
	
	/// <summary>
	/// Runs to completion on its first step, since the only yield is the final yield break.
	/// </summary>
	public IEnumerator Initialize(E_ContinuityType aGachaType, GameObject aRootObject, List<MasterMonsterData.s_Monster> someMonsters, UIButtonMessage _skipButton)
	{
		_sceneManager = SingleObject<SceneManager>.instance;
		skipButton = _skipButton.gameObject;
		// The skip button will send SkipCallBack to this object.
		_skipButton.functionName = "SkipCallBack";
		_skipButton.target = base.gameObject;
		
		monsterList = someMonsters;
		
		_sceneManager.m_SceneUserInfo.m_NewsInfo.text = string.Empty;
		_sceneManager.m_SceneUserInfo.Init();
		_sceneManager.nguiSceneInfo.ChangeUIPanelSize(false);
		
		// Moves the direction camera, found by a path relative to this object, to cameraPosition.
		transform.Find("../../../../DirectionCamera").camera.transform.localPosition = cameraPosition;
		
		gachaType = aGachaType;
		rootObject = aRootObject;
		
		// エフェクトを非表示
		for (int i = 0; i < effectList.Count; i++)
		{
			effectList[i].SetActiveRecursively(false);
		}
		
		// Normal keeps the pedestal sprite as placed; Rare swaps it and resizes it to the sprite's
		// outer size.
		switch(gachaType)
		{
		case E_ContinuityType.Normal:
			break;
			
		case E_ContinuityType.Rare:
			pedestalSprite.spriteName = "UI98005_00";
		
			pedestalSprite.transform.localScale = (new Vector3(pedestalSprite.sprite.outer.width, pedestalSprite.sprite.outer.height, 1));
			break;
		}

		_rotCrystalVector = new Vector3(rotCrystalScale, rotCrystalScale, rotCrystalScale);
		
		// 出力するクリスタル毎に色を変化
		int rarity = 0;
		// Rarity 1 or 2 maps to texture 0, 3 to 1, 4 to 2, and any other value to 3. Entries are
		// appended, so entry i matches monster i when the list starts empty.
		for (int i = 0; i < (int)gachaType; i++)
		{
			rarity = someMonsters[i].rarity;
            Debug.Log(someMonsters[i].name);
			switch (rarity)
			{
			case 1:
			case 2:
				crystalColorList.Add(0);
				break;
			case 3:
				crystalColorList.Add(1);
				break;
			case 4:
				crystalColorList.Add(2);
				break;
			default:
				crystalColorList.Add(3);
				break;
			}
			
			innerCrystal[i].renderer.material.mainTexture = textureList[crystalColorList[i]];
			outerCrystal[i].renderer.material.mainTexture = textureList[crystalColorList[i]];
		}

		rotAnimation["Take 001"].speed = crystalRotAnimationSpeed;
		cut01Crystal.SetActiveRecursively(false);
		SystemAudio.PlayBgm( "Sounds/BGM/bgm006", 0.5f, false );
		// Setting CUT00 last lets Update start spawning; _time has kept counting in NONE, so the
		// first spawn can come on the next frame.
		mode = MODE.CUT00;
		
		yield break;
	}
	
	private void Update()
	{
		_time += Time.deltaTime;
		switch (mode)
		{
		case MODE.CUT00:
			// Spawns one crystal each time createInterval elapses and resets _time. For example,
			// with 3 crystals and createInterval 0.5, spawns come at about 0.5, 1.0 and 1.5
			// seconds, and CUT01 begins changeCutTime after the last one.
			if (_time >= createInterval && _crystalCount < (int)gachaType)
			{
				GameObject instance = Instantiate(Resources.Load("Prefab/Gacha/cut00Root")) as GameObject;
				foreach(var innerRenderer in instance.transform.GetComponentsInChildren<SkinnedMeshRenderer>())
				{
					// Every skinned mesh in the new instance takes the colour chosen for this
					// crystal's monster.
					innerRenderer.renderer.material.mainTexture = textureList[crystalColorList[_crystalCount]];
				}
				instance.transform.parent = transform;
				instance.transform.localScale = Vector3.one;
				instance.GetComponentInChildren<Animation>().animation["ContinuityGacha00"].speed = crystalAnimSpeed;
				cut00Crystal.Add(instance);
				
				_time = 0;
				_crystalCount++;
			}
			else if (_crystalCount >= (int)gachaType && _time >= changeCutTime)
			{
				// Entering CUT01 resets the clock, removes the spawned crystals, hides the
				// pedestal and shows the rotating crystal at cut01CrystalPosY.
				_time = 0;
				mode = MODE.CUT01;
				// 選出されたクリスタルを破棄
				for (int i = 0; i < cut00Crystal.Count; i++)
				{
					Destroy(cut00Crystal[i].gameObject);
				}
				pedestalSprite.enabled = false;
				cut01Crystal.SetActiveRecursively(true);
                // Normal draws hide serviceCrystal; Rare draws keep it.
                if (gachaType == E_ContinuityType.Normal)
                {
                    serviceCrystal.SetActiveRecursively(false);
                }
    			cut01Crystal.transform.localPosition = new Vector3(0, cut01CrystalPosY, 0);
				rotAnimation.Play();
			}
			break;
		case MODE.CUT01:
			// 回転演出
			// Effect
			if (_time >= effectActiveTime[0] && !effectActiveFlag[0])
			{
				// effectActiveTime and effectActiveFlag need at least two entries; each effect and
				// the sound are latched so that they fire once.
				effectList[0].SetActiveRecursively(true);
				effectActiveFlag[0] = true;
			}
			if (_time >= effectActiveTime[1] && !effectActiveFlag[1])
			{
				effectList[1].SetActiveRecursively(true);
				effectActiveFlag[1] = true;
			}
			// クリスタルが割れるときのSE
			if(_time >= crystalSETime && !crystalSEFlag)
			{
				SystemAudio.PlaySe( "Sounds/SE/SE_UI011", SystemAudio.SeVolumeMax, false, 0f );
				crystalSEFlag = true;
			}
			// 白く光る
			if (_time >= whiteOutTime){whiteOutSprite.enabled = true;}
			// 演出終了
			if(_time >= finishTime){mode = MODE.FINISH;}
			break;
		// Finish sets END, so this case runs once.
		case MODE.FINISH:
			Finish();
			break;
		case MODE.END:
			break;
		}
		
		// スキップ演出再生
		if (_isSkip)
		{
			// Each frame moves the colour a fraction dt*fadeOutSpeed toward white. Starting from
			// alpha 0 with fadeOutSpeed 3 at 60 fps, that is 5 percent per frame, reaching 0.98
			// after about 77 frames, roughly 1.3 seconds.
			fadeOutSprite.color = Color.Lerp(fadeOutSprite.color, Color.white, Time.deltaTime * fadeOutSpeed);
			// The mode check stops Finish from running again after END, while the fade itself
			// keeps running.
			if (fadeOutSprite.color.a >= 0.98 && mode != MODE.END)
			{
				Finish();	
			}
		}
	}
	
	/// <summary>
	/// Setting END first stops the state machine from calling Finish again.
	/// </summary>
	private void Finish()
	{
		mode = MODE.END;
		// Shows the rotating crystal even when the reveal is skipped during CUT00.
		cut01Crystal.SetActiveRecursively(true);
		
		GameObject instance = Instantiate(Resources.Load("Prefab/Gacha/GachaResult")) as GameObject;
		instance.transform.parent = transform.parent;
		instance.transform.localScale = Vector3.one;
		instance.transform.localPosition = new Vector3(0, 0, -700);
		// The result screen's Initialize coroutine runs on this component; this object is passed
		// to it along with the monster and crystal lists.
		StartCoroutine(instance.GetComponent<NGUIContinuityGachaResult>().Initialize(gachaType, rootObject, gameObject, monsterList, crystalList));
		
		SystemAudio.PlayBgm( "Sounds/BGM/BGM002", 0.5f, true );
		skipButton.gameObject.SetActiveRecursively(false);
		
		SingleObject<SceneManager>.instance.m_SetFormationBonus(SingleObject<SocialHelper>.instance.m_FormationBonusArray, null, null);
	}
	
	/// <summary>
	/// Only starts the fade; Update runs Finish once the sprite is nearly opaque.
	/// </summary>
	private void SkipCallBack()
	{
		fadeOutSprite.enabled = true;
		_isSkip = true;
	}
	
	/// <summary>
	/// Releases references and empties the lists when the object is destroyed.
	/// </summary>
	private void OnDestroy()
	{
		rotAnimation = null;
		cut01Crystal = null;
		serviceCrystal = null;
		whiteOutSprite = null;
		pedestalSprite = null;
		effectActiveTime.Clear();
		effectActiveFlag.Clear();
		crystalColorList.Clear();
		effectList.Clear();
		innerCrystal.Clear();
		outerCrystal.Clear();
		textureList.Clear();
		cut00Crystal.Clear();
	}
}
