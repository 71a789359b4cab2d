/*
 * Plays the monster evolution cut-scene and then hands the evolved model back to the monster
 * detail screen. Awake scales the animation rig and counter-scales the material icon parents.
 * Initialize reparents the before and after models under MonsterParent, hides the effects and the
 * background, loads the material icons and finally sets InitializeFlag. Update then adds frame
 * time to `time` and fires each timed step once, guarded by the flag arrays, against the
 * thresholds in directionTime, effectSETime and animationPlayTime. FinishDirection runs either
 * when directionTime[6] is reached or from the skip button, then notifies rootObj and destroys
 * this object.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class NGUIEvolutionAnimater : MonoBehaviour
{
	public GameObject				rootObj;					// 親
	public GameObject				directionFBX;				// 演出に使うアニメーション
	public List<GameObject>			spriteParent;				// 進化素材スプライトの親配列
	public Transform				baseMonster;				// 進化前のモンスターモデル
	public Transform				evoMonster;					// 進化後のモンスターのモデル
	public Transform				MonsterParent;				// モンスターの親
	public Transform[]				firstDummy;					// エフェクトのポジション
	public bool[]					directionFlg;				// 演出フラグ(エフェクト等が何度も再生されないように)
	public float					time;						// 演出用の経過時間
	public float[]					directionTime;				// 経過時間に合わせて変化する演出(特定の時間になるとエフェクトを表示するなどに使用)
	public float					monsterScale;				// モンスターの初期化に使用するサイズ指定
	public float					fbxScale;					// FBXの初期化に使用するサイズ指定
	public float					animSpeed;					// 素材カード崩壊演出のスピード指定
	public Xffect[]					firstFx;					// エフェクト配列
	public Xffect[]					centerFx;					// エフェクト配列
	public NGUIDirectionUIMessage	uiScript;					// UIのスクリプト
	public UISprite[]				sceneLabel;					// UIのスプライト
	public NGUIMonsterDetail		m_MonsterDetail;			// モンスター詳細画面で使われるスクリプト
	public float[]					effectSETime;				// エフェクトのSE再生時間（経過時間）
	public bool[]					effectSEFlag;				// エフェクトのSEフラグ
	public float					animationPlayTime;			// アニメーション再生開始時間
	public bool						animationPlayFlag;			// アニメーション再生フラグ
	public bool						InitializeFlag;				// 演出終了後に経過時間がMAXになっても何度も演出処理が繰り返されないようにするためのフラグ

	private int count;												// 素材カードの数
	private SceneManager			sceneManager	= null;			// SceneManager
	private ScrollCamera			scrollCamera	= null;			// ScrollCamera
	private UserData				userData		= null;			// UserData

	// 初期化
	private void Awake()
	{
		// 素材カード崩壊演出に使われるFBXのサイズを拡大したことにより子として背景の画像を抑え込むことにより画像がデカくなってしまったので
		// 背景画像のサイズを1／FBXのスケールにすることによりFBXのスケールに依存せずに同一の画像サイズを表示できるようになった
		directionFBX.transform.localScale = new Vector3(fbxScale,fbxScale,fbxScale);
		// Counter-scale for the sprite parents. With fbxScale 4 they get 0.25, so their world size
		// stays at 1 under the enlarged rig.
		float localScale = 1/ fbxScale;
		for(int i = 0; i < spriteParent.Count; i++){
			spriteParent[i].transform.localScale = new Vector3(localScale,localScale,localScale);
		}
	}

	/// <summary>
	/// There is no yield before the final yield break, so all setup runs in the coroutine's first
	/// step.
	/// </summary>
	public IEnumerator Initialize(List<int>	_materialList, Transform _baseMonster, Transform _evoMonster, GameObject _rootObj)
	{
		userData		= SingleObject<UserData>.instance;
		scrollCamera	= SingleObject<ScrollCamera>.instance;
		sceneManager	= SingleObject<SceneManager>.instance;

		rootObj = _rootObj;
		// ユーザー情報の更新を止める
		uiScript.Init();
		sceneManager.m_SceneUserInfo.m_NewsInfo.enabled = false;
		sceneManager.nguiSceneInfo.ChangeUIPanelSize(false);
		sceneManager.nguiSceneInfo.ChangeUIPanelSize(false);
		// Playing the clip, rewinding it to 0, setting its speed to animSpeed and then stopping
		// leaves it configured but not running. Update later starts it again at directionTime[2].
		directionFBX.animation.Play("Take 001");
		directionFBX.animation["Take 001"].time = 0f;
		directionFBX.animation["Take 001"].speed = animSpeed;
		directionFBX.animation.Stop();
		BattleQuestMonster bqmBaseMonster = _baseMonster.GetComponent<BattleQuestMonster>();
		BattleQuestMonster bqmEvoMonster = _evoMonster.GetComponent<BattleQuestMonster>();

		bqmBaseMonster.SetAnimation(MonsterMotion.STAND);
		bqmEvoMonster.SetAnimation(MonsterMotion.STAND);

		// 経過時間初期化
		time = 0f;
		
		// 素材の情報を取り出す
		count =_materialList.Count;
		// エフェクトを入れている親を非表示にする
		for(int i = 0; i <= 3; i++){
			// The index ranges are fixed: firstFx needs at least 4 entries and centerFx at least
			// 3.
			firstFx[i].gameObject.SetActiveRecursively(false);
		}
		for(int i = 0; i <= 2; i++){
			centerFx[i].gameObject.SetActiveRecursively(false);
		}
		// 背景画像の親オブジェクトを非表示にする
		sceneManager.m_Background.SetActiveRecursively(false);
		// モンスター親のサイズを変更
		// モンスターの親に対してadd componentしているので念のため進化前後のモンスターの親オブジェクトよりも上の階層の親オブジェクトを用意してその上にaddcomponentしている
		MonsterParent.localScale = new Vector3( 960f*monsterScale,960f*monsterScale,960f*monsterScale);
		// 演出用の進化前のモンスターを取得
		baseMonster = _baseMonster;
		// Both models are reparented under the scaled MonsterParent and take its rotation. Their
		// meshes move to the CutScene layer, and FinishDirection moves the evolved model back to
		// Default.
		baseMonster.parent = MonsterParent;
		baseMonster.rotation = MonsterParent.rotation;
		SkinnedMeshRenderer[]	mesh_list = baseMonster.GetComponentsInChildren<SkinnedMeshRenderer>();
		foreach( SkinnedMeshRenderer mTrans in mesh_list ){
			mTrans.gameObject.layer = (int)E_LayerTags.CutScene;
		}
		// 演出用の進化後のモンスターを取得
		evoMonster = _evoMonster;
		evoMonster.parent = MonsterParent;
		evoMonster.rotation = MonsterParent.rotation;
		mesh_list = evoMonster.GetComponentsInChildren<SkinnedMeshRenderer>();
		foreach( SkinnedMeshRenderer mTrans in mesh_list ){
			mTrans.gameObject.layer = (int)E_LayerTags.CutScene;
		}

		// Both models are placed with the Evolution position type. The detail position is applied
		// only in FinishDirection.
		SceneManager.g_SetMonsterModelPosition(e_MonsterPositionType.Evolution,bqmBaseMonster );
		SceneManager.g_SetMonsterModelPosition(e_MonsterPositionType.Evolution,bqmEvoMonster );
		SceneManager.g_DeleteMonsterShadow(baseMonster.gameObject);
		SceneManager.g_DeleteMonsterShadow(evoMonster.gameObject);
		// 進化後のモンスターは予め非表示にしておく
		evoMonster.gameObject.SetActiveRecursively(false);
		// 素材情報を取得（キャッシュに保存されているアイコン画像を取得している）
		GetEvolutionItemIcons(_materialList);

		// 初期化完了フラグを立ててSkipボタンが動作し始める
		InitializeFlag = true;

		// Ends the coroutine. InitializeFlag was set just before this, which enables
		// SkipButtonCallBack.
		yield break;
	}

	// 素材情報を取得しているメソッド
	private void GetEvolutionItemIcons(List<int> _materialList)
	{
		// Material i loads its icon into spriteParent[i], so spriteParent must have at least as
		// many entries as the list. Update and Skip check the same condition.
		if( _materialList.Count > 0 )
		{
			for( int i=0; i<_materialList.Count; ++i )
			{
				// 素材情報をキャッシュから取得している
				SingleObject<CacheManager>.instance.m_GetCacheItemIcon( _materialList[i], spriteParent[i], Vector3.zero, 1.0f, false );
			}
		}
	}

	// 演出
	private void Update (){
		// 「素材の枚数の数」まで生成するが、生成数が素材のカードの数よりも少なかったら処理を返す
		if(spriteParent.Count < count){
			// Returns before `time` is advanced, so the cut-scene stays frozen while there are too
			// few sprite parents.
			return;
		}

		// 経過時間
		time += Time.deltaTime;
		
		// 演出に合わせて発生するSEを再生
		if (time >= effectSETime[0] && !effectSEFlag[0])
		{
			// Each sound effect fires once: its flag is set on the same frame that its time is
			// reached.
			SystemAudio.PlaySe( "Sounds/SE/SE_UI017", SystemAudio.SeVolumeMax );
			effectSEFlag[0] = true;	
		}
		if (time >= effectSETime[1] && !effectSEFlag[1])
		{
			SystemAudio.PlaySe( "Sounds/SE/SE_UI020", SystemAudio.SeVolumeMax );	// ここでは仮にユニット詳細画面で行われている演出のSEを流している
			effectSEFlag[1] = true;
		}
		////////////////////////////////////////////////////
		// 素材アイコンを取得した素材分ループして親を表示する演出
		if (time >= directionTime[0] && !directionFlg[0])
		{
			// Activates one first effect per material, in the same index order as spriteParent.
			for(int i = 0; i < count; i++){
				firstFx[i].gameObject.SetActiveRecursively(true);
			}
			directionFlg[0] = true;
		}
		
		////////////////////////////////////////////////////
		// 二つ目の演出で、素材の子の画像を表示する
		if (time >= directionTime[1] && !directionFlg[1])
		{
			for(int i = 0; i < count; i++){
				// Reveals the UISprite on the first child of each material parent.
				spriteParent[i].transform.GetChild(0).GetComponent<UISprite>().enabled = true;
			}
			directionFlg[1] = true;
		}
		////////////////////////////////////////////////////
		if (time >= directionTime[2] && !directionFlg[2])
		{
			// Starts the clip that Initialize rewound and set to animSpeed.
			directionFBX.animation.Play("Take 001");
			directionFlg[2] = true;
		}
		
		////////////////////////////////////////////////////
		if (time >= directionTime[3] && !directionFlg[3])
		{
			centerFx[0].gameObject.SetActiveRecursively(true);
			directionFlg[3] = true;
		}
		
		////////////////////////////////////////////////////
		if (time >= directionTime[4] && !directionFlg[4])
		{
			centerFx[1].gameObject.SetActiveRecursively(true);
			directionFlg[4] = true;
		}
		
		////////////////////////////////////////////////////
		if (time >= 7.5 && baseMonster != null)
		{
			// This threshold is the fixed value 7.5 rather than an entry of directionTime. It has
			// no flag, so it deactivates the base model on every frame after that time.
			baseMonster.gameObject.SetActiveRecursively(false);
		}
		
		////////////////////////////////////////////////////
		if (time >= directionTime[5] && !directionFlg[5])
		{
			// The last center effect and the evolved model appear together. The model starts its
			// STAND motion here.
			centerFx[2].gameObject.SetActiveRecursively(true);
			directionFlg[5] = true;

			// 進化後のモンスターが表示されていき、モーション再生開始
			evoMonster.gameObject.SetActiveRecursively(true);
			evoMonster.GetComponent<BattleQuestMonster>().SetAnimation(MonsterMotion.STAND, AnimMode.PLAY);
		}
		
		////////////////////////////////////////////////////
		if (time >= animationPlayTime && !animationPlayFlag)
		{
			// Switches the evolved model to the FANTASTIC motion once animationPlayTime is
			// reached.
			evoMonster.GetComponent<BattleQuestMonster>().SetAnimation(MonsterMotion.FANTASTIC);
			animationPlayFlag = true;
		}
		
		////////////////////////////////////////////////////
		if (time >= directionTime[6])
		{
			// 演出終了
			FinishDirection();
		}
		
		////////////////////////////////////////////////////
		// エフェクトの親を等速に合わせて初期に設定しておいたトランスフォームの位置に関連付ける
		for(int i = 0; i <= 3; i++){
			// Each frame, the first four effects are moved to their dummy transforms, so
			// firstDummy needs at least 4 entries.
			firstFx[i].transform.position = firstDummy[i].transform.position;
		}
	}
	
	////////////////////////////////////////////////////
	// 演出をSkipするメソッド
	public void SkipButtonCallBack()
	{
		// 生成するカードの数が素材の数よりも少なかったら処理を返す
		if(spriteParent.Count < count){
			return;
		}
		// 初期化され、経過時間計測が始まったら演出をSkipすることが可能になる
		if (InitializeFlag)
		{	
			// Skipされたら演出時間までにすでに非表示にしてあるはずの演出時に使った進化前のモンスターを非表示
			baseMonster.gameObject.SetActiveRecursively(false);
			// 演出終了メソッドを呼び出して、演出を終了させる
			FinishDirection();
		}
	}
	
	/// <summary>
	/// Restores the normal scene around the evolved model. It resets scale, layer and position,
	/// re-enables the user info and refreshes the model's status. It then restarts the camera,
	/// shows the background, notifies rootObj and destroys itself.
	/// </summary>
	private void FinishDirection()
	{
		// 進化後のモンスターが表示されていき、モーション再生開始
		evoMonster.gameObject.SetActiveRecursively(true);
		evoMonster.GetComponent<BattleQuestMonster>().SetAnimation(MonsterMotion.STAND, AnimMode.PLAY);

		// 演出SE再生を止める
		SystemAudio.StopAllSe();

		// モンスター詳細もデフォルトのレイヤーを継承してステータスを設定する
		MonsterDetail.g_SetMonsterModel( evoMonster );
		BattleQuestMonster bqmEvoMonster = evoMonster.GetComponent<BattleQuestMonster>();
		BattleQuestArrangeBase.g_SceneScaleType = SceneScaleType.Detail;
		// The scale is reset to one before ChangeUpdateMultiSize and the Detail placement, so the
		// cut-scene size is not carried over.
		evoMonster.localScale = Vector3.one;
		bqmEvoMonster.ChangeUpdateMultiSize();
		SceneManager.g_SetMonsterModelPosition(e_MonsterPositionType.Detail,bqmEvoMonster );
		SkinnedMeshRenderer[] mesh_list = evoMonster.transform.GetComponentsInChildren<SkinnedMeshRenderer>();
		foreach( SkinnedMeshRenderer mTrans in mesh_list ){
			mTrans.gameObject.layer = (int)E_LayerTags.Default;
		}

		// ユーザー情報の更新を再開させる
		sceneManager.m_SceneUserInfo.m_NewsInfo.enabled = true;
		sceneManager.m_SceneUserInfo.Init();

		// モンスター詳細情報を更新する。

		// 進化後のモンスターのIDを取得
		int nextID = baseMonster.GetComponent<BattleQuestMonster>()._Status.data.next_monster_id;
		// 経験値をクリア
		bqmEvoMonster._Status.monster_exp = 0;
		// モンスターのステータス情報を取得する
		bqmEvoMonster._Status.m_SetMasterData( nextID );
		// モンスト−詳細情報を作る
		sceneManager.m_CreateMonsterDetailInfo( evoMonster.gameObject,e_CharType.Monster, false, null, false);
		// モンスターの最終更新日時を更新する
		userData.m_UpdateMonsterList(bqmEvoMonster._Status);

		//　ScrollCamera 再始動
		// カメラ再生
		scrollCamera.camera.enabled = true;
		scrollCamera.Reset();

		// 背景画像を表示
		sceneManager.m_Background.SetActiveRecursively(true);


		// このクラスの親のスクリプトに演出終了を伝える
		rootObj.SendMessage("DirectionFinishCallBack");
		// このクラスを破壊
		Destroy(this.gameObject);
	}
	
	private void	OnDestroy()
	{
		// Drops every held reference when the object is destroyed.
		rootObj						= null;
		directionFBX				= null;
		spriteParent				= null;
		baseMonster					= null;
		evoMonster					= null;
		MonsterParent				= null;
		firstDummy					= null;
		firstFx						= null;
		centerFx					= null;
		uiScript					= null;
		sceneLabel					= null;
		m_MonsterDetail				= null;
		sceneManager				= null;
		scrollCamera				= null;
		userData					= null;
	}
}
