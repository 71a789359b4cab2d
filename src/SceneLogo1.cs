using UnityEngine;
using System.Collections;

/*
	ゲームに入った時に最初に表示を切り替える
*/
[System.Serializable]
public class SceneLogo1 : SceneBase {
	/// <summary> フェードモード </summary>
	public enum MODE {
		IN,		// フェードイン
		STOP,	// 停止
		OUT,	// フェードアウト
		WAIT,	// 待機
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
		
		// On iPhone there is no fade-in: the logo is fully opaque and the state begins at STOP.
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
		// Update is disabled until m_StartLogoAnim turns it back on after its delay.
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
		if(startFlg){
			time += Time.deltaTime;
			
			switch( mode ){
			case MODE.IN:
				FadeIN();
				break;
			case MODE.STOP:
				// stopTime counts from the end of the fade-in, because FadeIN resets time.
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
					// END has no case, so after this the scene-end request is never repeated.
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
		// This Lerp step approaches white asymptotically, so the loop needs the 0.999 cutoff to
		// leave IN.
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
		
		// Alpha approaches clear without reaching it, so this threshold ends the fade. time is
		// reset for waitTime.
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
