/*
 * Fades every child UISprite between black and clear using real time, so the fade does not depend
 * on the game time scale. The mode picks the start and end colours, and the overlay hides itself
 * afterwards unless it ends black.
 */
using UnityEngine;
using System.Collections;

public class NGUIFadeAnim : NGUIAnimationBase
{
	public 	float	duration							= 100f;			// フェードしている時間
	
	public void	Awake()
	{
		this.gameObject.SetActiveRecursively( true );

	}

	/// <summary>
	/// All child sprites start fully transparent.
	/// </summary>
	void Start(){
		UISprite[]	uiSprites	= this.transform.GetComponentsInChildren<UISprite>();
		foreach(UISprite uiSpr in uiSprites){
			uiSpr.color = Color.clear;
		}
	}

	// アニメーション
	public IEnumerator m_FadeAnimation( e_FadeMode _mode )
	{
		float _time	= 0;

		Color	current			= new Color();
		Color	after			= new Color();

		// フェードなので透明度でのアニメーションを行います。
		switch ( _mode )
		{
		case e_FadeMode.In:
			current	= Color.black;
			after	= Color.clear;
			break;
		case e_FadeMode.Out:
			current	= Color.clear;
			after	= Color.black;
			break;
		case e_FadeMode.Black:
			current	= Color.black;
			after	= Color.black;
			break;
		default:
			current	= Color.clear;
			after	= Color.clear;
			break;
		}

		// 色の初期化
		UISprite[]	uiSprites	= this.transform.GetComponentsInChildren<UISprite>();

		foreach(UISprite uiSpr in uiSprites){
			uiSpr.color		= current;
		}

		// The Lerp factor is elapsed real seconds times 2, so every fade reaches its target after
		// about 0.5 seconds.
		float	rate	= 2.0f;
		int			count = 0;
		Color before = current;
		float time = Time.realtimeSinceStartup;
		do{
			current = Color.Lerp( before, after, (Time.realtimeSinceStartup-time)*rate);
			foreach(UISprite uiSpr in uiSprites){
				uiSpr.color		= current;
			}
			count ++;
			// It yields only while the colour differs from the target. In Black mode the start
			// already equals the target, so the loop ends on its first pass.
			if( current != after ){
				yield return null;
			}
		}while( current != after );

		// After Out and Black the black overlay stays active; for In and the default case it hides
		// itself once done.
		if( _mode != e_FadeMode.Out && _mode != e_FadeMode.Black ){
			this.gameObject.SetActiveRecursively( false );
		}
	}	
}
