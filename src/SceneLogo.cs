using UnityEngine;
using System.Collections;

/*
	ゲームに入った時に最初に表示を切り替える
*/
[System.Serializable]
public class SceneLogo : SceneBase {
	/// <summary> フェードモード </summary>
	public enum MODE{ IN,		// フェードイン
					  STOP,		// 停止
					  OUT,		// フェードアウト
					  WAIT,		// 待機
					  END
	}

	/// <summary>
	/// モード
	/// </summary>
	public MODE mode;

	/// <summary>
	/// ロゴ.
	/// </summary>
	public UISprite logoSprite;
	
	/// <summary>
	/// フェードイン速さ.
	/// </summary>
	public float inSpeed;

	/// <summary>
	/// フェードアウト速さ.
	/// </summary>
	public float outSpeed;

	/// <summary>
	/// 停止する時間.
	/// </summary>
	public float stopTime;

	/// <summary>
	/// 待機する時間.
	/// </summary>
	public float waitTime;

	/// <summary>
	/// 終了するまでの時間.
	/// </summary>
	private float time;

	/// <summary>
	/// もうすぐ終了するとき.
	/// </summary>
	private bool startFlg;

	/// <summary>
	/// アウェイク.
	/// </summary>
	private void Awake()
	{
		m_Awake();

		// シーンマネジャー取得
		sceneManager = SingleObject<SceneManager>.instance;

		// On iPhone the fade-in is skipped. The logo starts fully opaque in STOP, so stopTime
		// counts from the moment the update starts.
		if (Application.platform == RuntimePlatform.IPhonePlayer) {
			mode = MODE.STOP;
			logoSprite.color = Color.white;
		}
		
		Initialize();
	}
	
	/// <summary>
	/// 初期化する.
	/// </summary>
	public void Initialize()
	{
		SceneBase.g_SelfObject = gameObject;
		// Update stays off during the delay, so no fade time passes before the coroutine turns it
		// on.
		enabled = false;

		// コルーチン
		StartCoroutine(m_StartLogoAnim());
	}

	/// <summary>
	/// タイトルシーンに飛ぶ.
	/// </summary>
	/// <returns>
	/// The logo E.
	/// </returns>
	private IEnumerator m_StartLogoAnim()
	{
		// The half-second delay happens before the fade timing and before the scene is reported as
		// initialized.
		yield return new WaitForSeconds(0.5f);
		
		enabled = true;
		startFlg = true;
		
		sceneManager.isSceneInit = true;
	}

	/// <summary>
	/// シーンエンド.
	/// </summary>
	/// <param name='_Scene'>
	/// _ scene.
	/// </param>
	private void m_SceneEnd(e_Scene _Scene)
	{
		if (SceneBase.g_SelfObject == null) {
			SceneBase.g_SelfObject = gameObject;
		}

		m_SendSceneMessage(_Scene);
	}

	/// <summary>
	/// Update is called once per frame.
	/// </summary>
	private void Update() {
		// startFlg is set together with enabled, so Update never runs before the delay ends.
		if(startFlg){
			time += Time.deltaTime;

			switch( mode ){
			case MODE.IN:
				FadeIN();
				break;
			case MODE.STOP:
				// time was reset to 0 when the fade-in finished, so stopTime is measured from full
				// opacity.
				if( time >= stopTime ){
					mode = MODE.OUT;
				}
				break;
			case MODE.OUT:
				FadeOUT();
				break;
			case MODE.WAIT:
				if( time >= waitTime ){
					m_SceneEnd(e_Scene.SceneTitle);
					// Switching to END, which has no case, makes sure the title scene is requested
					// only once.
					mode = MODE.END;
				}
				break;
			}
		}
	}

	/// <summary>
	/// フェードイン.
	/// </summary>
	private void FadeIN(){
		// Lerp moves a fixed fraction of the remaining distance each frame, so alpha only
		// approaches 1. That is why the threshold is 0.999 and not 1.
		logoSprite.color = Color.Lerp( logoSprite.color, Color.white, Time.deltaTime * inSpeed );

		if( logoSprite.color.a >= 0.999f ){
			time = 0.0f;
			mode = MODE.STOP;
		}
	}

	/// <summary>
	/// フェードアウト.
	/// </summary>
	private void FadeOUT(){
		logoSprite.color = Color.Lerp( logoSprite.color, Color.clear, Time.deltaTime * outSpeed );
		
		// The fade-out also never reaches 0 exactly, so the threshold ends it. waitTime is counted
		// from this point.
		if( logoSprite.color.a < 0.02745098f ){
			time = 0.0f;
			mode = MODE.WAIT;
		}
	}

	/// <summary>
	/// デストロイ.
	/// </summary>
	private void OnDestroy () {
		logoSprite = null;
	}
}
