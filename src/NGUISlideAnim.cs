/*
 * Slides a UI object horizontally between off-screen x ±640 and an on-screen x, driven by a state
 * that is set from outside. Initialize places the object on the entry side chosen by animType and
 * sets the exit target. Setting AnimAction to In eases the object toward inPosX until it is within
 * 0.5, then snaps it there and sets Inend. Out eases it toward outPosX at double rate until it
 * passes ±635, then sets End.
 */
using UnityEngine;

public class NGUISlideAnim : NGUIAnimationBase
{
	//strength
	public float 	strength = 6;

	public AnimType animType;
	public bool		finish;
	private Transform mTrans;

	public float 	inPosX;
	public float	outPosX;
	private float	putpos;
	public Vector3	startPos;

	// 型宣言
	public e_AnimAction m_AnimAction; // ノーマルタイプのアニメーション

	private float m_HalfWidth;  // 中心から左右までの距離を示す。

	private bool m_AlphaActive;

	private UILabel[] cacheLabel;
	private UISprite[] cacheSprite;

	public void Initialize(float _Depth = -50.0f, bool _AlphaActive = true, float _inPosX = 0.0f)
	{
		// UPを強化に変えると入りが遅い感じがします。
		strength = 10;

		// 最初の　x.y.zをセットｓｓ
		Vector3 startPut = Vector3.zero;

		// Entry and exit for each type: LeftToRight enters at -640 and exits to -640; RightToLeft
		// enters at 640 and exits to -640; LeftToLeft enters at -640 and exits to 640;
		// RightToRight enters and exits at 640.
		switch(animType)
		{
			// 左から右へカメラの外から移動して来る
			case AnimType.LeftToRight:
				startPut.x = -640;
				// endPosをセット
				outPosX = startPut.x;
				break;

			// 右から左へカメラの外から移動して来る
			case AnimType.RightToLeft:
				startPut.x = 640;
				// endPosをセット
				outPosX = startPut.x * -1;
				break;

			// 左からのスライドアウトのみ
			case AnimType.LeftToLeft:
				startPut.x = -640;
				// endPosをセット
				outPosX = startPut.x * -1;
				break;

			// 右からのスライドアウトのみ
			case AnimType.RightToRight:
				startPut.x = 640;
				// endPosをセット
				outPosX = startPut.x;
				break;
		}

		// 最初の y.zをセットｓｓ
		startPut.y = this.transform.localPosition.y;
		startPut.z = this.transform.localPosition.z;

		this.transform.localPosition = startPut;
		// inPosXをセット
		inPosX = _inPosX;

		m_AlphaActive = _AlphaActive;

		// m_AnimActionをなしにする
		this.m_AnimAction = e_AnimAction.None;

		// startPosをセット
		startPos = this.transform.localPosition;

		cacheSprite = transform.GetComponentsInChildren<UISprite>();
		cacheLabel  = transform.GetComponentsInChildren<UILabel>();
	}

	// スライド完了時にスタート位置にリセット
	public void InitPos()
	{
		// Stops any slide and puts the object back at the entry point recorded by Initialize.
		this.m_AnimAction = e_AnimAction.End;
		transform.localPosition = startPos;
	}
	
	// Update is called once per frame
	private void	Update ()
	{
		switch(this.m_AnimAction)
		{
			case e_AnimAction.In:
				SlideIn();
				break;
			case e_AnimAction.Out:
				SlideOut();
				break;
			default: break;
		}
	}


	public void SlideIn()
	{

		// Lerp with t = deltaTime*strength covers that share of the remaining distance each frame.
		// At 60 fps and strength 10 that is about 17%, so the approach never lands exactly and
		// needs the 0.5 snap below.
		transform.localPosition = new Vector3(Mathf.Lerp(transform.localPosition.x, inPosX, Time.deltaTime * strength), transform.localPosition.y, transform.localPosition.z);

		float sa = transform.localPosition.x - inPosX;

		if(sa < 0.5 && sa > -0.5)
		{
			m_AnimAction = e_AnimAction.Inend;
			Vector3 put = transform.localPosition;
			put.x = inPosX;

			transform.localPosition = put;
		}
	}

	private void SlideOut()
	{
		// Despite its name, this is the x Lerp factor, doubled. At 60 fps and strength 10 it is
		// about 0.33, and at 1 or more Lerp lands exactly on outPosX.
		float moveZ = Time.deltaTime * strength * 2;
		
		transform.localPosition = new Vector3(Mathf.Lerp(transform.localPosition.x, outPosX, moveZ), transform.localPosition.y, transform.localPosition.z);

		// The ±635 threshold ends the slide, because the eased approach to ±640 only gets there
		// when the Lerp factor reaches 1.
		if(transform.localPosition.x > 635 || transform.localPosition.x < -635)
		{
			m_AnimAction = e_AnimAction.End;

			switch(this.animType)
			{
				// 左からのスライドアウトのみ
				case AnimType.LeftToLeft: break;
				
				// 右からのスライドアウトのみ
				case AnimType.RightToRight: break;

				// The two crossing types jump back to their entry side so that In can run again.
				// LeftToLeft and RightToRight stay where they stopped.
				case AnimType.LeftToRight: 
					transform.localPosition = new Vector3(-640, transform.localPosition.y, transform.localPosition.z);
					break;

				case AnimType.RightToLeft: 
					transform.localPosition = new Vector3(640, transform.localPosition.y, transform.localPosition.z);
					break;
			}
		}
	}

	public e_AnimAction AnimAction
	{
		set {m_AnimAction = value;}
		get {return m_AnimAction;}
	}

	private void OnDestroy ()
	{
		this.mTrans = null;
		this.cacheLabel = null;
		this.cacheSprite = null;
	}
}
