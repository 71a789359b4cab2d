/*
 * Plays a banner announcing that a unit used its ability, on the player side or the enemy side
 * according to the unit's team. StartAbilityInfo shows the matching banner, writes the ability
 * name into a label and parents a newly created unit icon under that side's anchor. It then runs
 * DispAbility, which slides the banner in, lets it drift for half a second while Flash pulses the
 * add frame, and slides it out. Finally DispAbility hides this object and destroys the icon.
 * IsPlay reports true from the start of DispAbility until that cleanup.
 */
using UnityEngine;
using System.Collections;

//////////////////////////////////////////////////////////
/// 
/// 管理クラス
/// 
/// UIの使い回しは大變よ～！！
/// 
//////////////////////////////////////////////////////////
public class AbilityInfoCtrl : MonoBehaviour
{
	public NGUISlideAnim		m_PlayerAnim;		// プレイヤースライドアニメ
	public NGUISlideAnim		m_EnemyAnim;		// 敵スライドアニメ
	public Transform			m_PlayerIcon;		// プレイヤーアイコン
	public Transform			m_EnemyIcon;		// 敵アイコン
	public UISprite				m_PlayerAddFrame;	// プレイヤー加算ポップ表示
	public UISprite				m_EnemyAddFrame;	// 敵加算ポップ表示
	/// <summary>
	/// Set at the start of DispAbility. StartCoroutine runs the coroutine up to its first yield at
	/// once, so IsPlay is already true when StartAbilityInfo returns.
	/// </summary>
	private bool				m_bAnim = false;	// 再生中
	private GameObject			m_IconObject;		// アイコンオブジェクト（消去用で保持）

	/// <summary>
	/// 開始
	/// </summary>
	public void Start()
	{
	}

	/// <summary>
	/// 更新
	/// </summary>
	private void Update()
	{
	}

	/// <summary>
	/// 能力演出を開始する
	/// </summary>
	/// <param name="unit"></param>
	public void StartAbilityInfo( UnitCtrl unit )
	{
		BattleQuestMonster monster = unit.m_Monster;

		// The whole hierarchy is activated first; Unity cannot start coroutines on an inactive
		// GameObject.
		gameObject.SetActiveRecursively(true);

		// The icon is kept here so DispAbility can destroy it when the banner finishes.
		m_IconObject = unit.CreateIconObject();

		if ( monster._TeamID == e_TeamType.Mine )
		{
			// プレイヤー
			m_PlayerAnim.gameObject.SetActiveRecursively(true);
			m_EnemyAnim.gameObject.SetActiveRecursively(false);
			
			// 能力情報設定
			SetData( m_PlayerAnim, monster );

			// アイコン生成
			m_IconObject.transform.parent = m_PlayerIcon;
			Vector3 pos = new Vector3( 0, 0, 0 );
			// The icon offset comes from per-monster data rather than a fixed anchor point.
			pos.x = unit.m_Monster._Status.data.ability_icon_x;
			pos.y = unit.m_Monster._Status.data.ability_icon_y;
			m_IconObject.transform.localPosition = pos;
			UISprite iconSprite = m_IconObject.GetComponent<UISprite>();
			iconSprite.MakePixelPerfect();

			// 加算表示画像
			m_PlayerAddFrame.alpha = 0.0f;
			m_PlayerAddFrame.MakePixelPerfect();

			// EndUseAbility is called only in the player branch, before the banner animation
			// starts.
			unit.EndUseAbility();

			// 演出開始
			StartCoroutine( DispAbility( m_PlayerAnim, m_PlayerAddFrame ) );

		}
		else
		{
			// 敵
			m_PlayerAnim.gameObject.SetActiveRecursively(false);
			m_EnemyAnim.gameObject.SetActiveRecursively(true);

			// 能力情報設定
			SetData( m_EnemyAnim, monster );

			// アイコン生成
			m_IconObject.transform.parent = m_EnemyIcon;
			Vector3 pos = new Vector3( 0, 0, 0 );
			pos.x = unit.m_Monster._Status.data.ability_icon_x;
			pos.y = unit.m_Monster._Status.data.ability_icon_y;
			m_IconObject.transform.localPosition = pos;
			UISprite iconSprite = m_IconObject.GetComponent<UISprite>();
			// Parts and Main use the unique id with an "l" prefix, so id 123 becomes "l123".
			// Monster uses the bare id "123". Any other raid type keeps the sprite that
			// CreateIconObject set.
			switch ( monster._RaidType )
			{
			case e_RaidType.Parts:
			case e_RaidType.Main:
				// パーツかボス
				iconSprite.spriteName = "l" + monster._Status.data.unique_id.ToString();
				break;
			case e_RaidType.Monster:
				iconSprite.spriteName = monster._Status.data.unique_id.ToString();
				break;
			}
			iconSprite.MakePixelPerfect();
			Vector3 scale = m_IconObject.transform.localScale;
			// A negative x scale mirrors the enemy icon horizontally.
			scale.x *= -1.0f;
			m_IconObject.transform.localScale = scale;			

			// 加算表示画像
			m_EnemyAddFrame.alpha = 0.0f;
			m_EnemyAddFrame.MakePixelPerfect();

			// 演出開始
			StartCoroutine( DispAbility( m_EnemyAnim, m_EnemyAddFrame ) );
		}
	}

	/// <summary>
	/// 演出
	/// </summary>
	/// <param name="slideAnim"></param>
	/// <returns></returns>
	private IEnumerator DispAbility( NGUISlideAnim slideAnim, UISprite addSprite )
	{
		// RightToLeft and RightToRight count as entering from the right, and every other type
		// counts as entering from the left. The direction decides which side of x = 0 ends the
		// slide-in and which way the drift goes.
		bool bLeftIn = true;
		if (( slideAnim.animType == AnimType.RightToLeft )||
		    ( slideAnim.animType == AnimType.RightToRight ))
		{
			bLeftIn = false;
		}

		// スライドイン開始
		m_bAnim = true;
	    slideAnim.Initialize( 0.0f, false, 0.0f );
		slideAnim.strength = 18;
		slideAnim.AnimAction = e_AnimAction.In;

		// スライドイン完了待ち
		while ( true )
		{			
			float nX = slideAnim.transform.localPosition.x;
			if( bLeftIn )
			{
				// Slide-in counts as done once x comes within 10 units of 0 from the entry side.
				// Inend is then set explicitly instead of waiting for the animation to report it.
				if ( nX >= -10.0f )
				{
					slideAnim.AnimAction = e_AnimAction.Inend;		// 一応
					break;
				}
			}
			else
			{
				if ( nX <= 10.0f )
				{
					slideAnim.AnimAction = e_AnimAction.Inend;		// 一応
					break;
				}
			}
			yield return 0;
		}

		StartCoroutine( Flash( addSprite ) );
		Vector3 pos = slideAnim.transform.localPosition;
		// Half a second at 100 units per second drifts the banner about 50 units further in its
		// entry direction, while Flash runs in parallel.
		float nWait = 0.5f;
		while ( true )
		{
			nWait -= Time.deltaTime;
			if( nWait <= 0.0f )
			{
				break;
			}
			if( bLeftIn )
			{
				pos.x += (100.0f * Time.deltaTime);
			}
			else
			{
				pos.x -= (100.0f * Time.deltaTime);
			}
			slideAnim.transform.localPosition = pos;
			yield return 0;
		}

		// スライドアウト開始
		slideAnim.strength = 10;
		slideAnim.AnimAction = e_AnimAction.Out;

		// スライドアウト完了待ち
		while ( true )
		{
			// Slide-out completion is read from the animation's own End state.
			if ( slideAnim.AnimAction == e_AnimAction.End )
			{
				break;
			}
			
			yield return 0;
		}

		// 終了
		gameObject.SetActiveRecursively(false);
		Destroy( m_IconObject );
		m_IconObject = null;
		m_bAnim = false;
	}

	/// <summary>
	/// 画像のフラッシュ演出（点滅拡大縮小）
	/// </summary>
	/// <param name="addSprite"></param>
	/// <returns></returns>
	private IEnumerator Flash( UISprite addSprite )
	{
		Vector3 baseScale = addSprite.transform.localScale;
		addSprite.alpha = 1.0f;

		// The frame first holds at full alpha for 0.1 s. Over the next 0.1 s alpha falls from 1 to
		// 0 while the scale grows toward 2.2 times the base (0.1*12+1); for example, with 0.05 s
		// left, alpha is 0.5 and scale is 1.6.
		float nT = 0.1f;
		while( true )
		{
			yield return 0;
			nT -= Time.deltaTime;
			if( nT <= 0 )
			{
				break;
			}
		}

		nT = 0.1f;
		while( true )
		{
			yield return 0;
			nT -= Time.deltaTime;

			if( nT <= 0 )
			{
				break;
			}

			addSprite.alpha = nT / 0.1f;

			// 拡大縮小
			float scale = ((0.1f - nT)*12 + 1.0f);
			Vector3 vtScale = new Vector3( baseScale.x * scale, baseScale.y * scale, baseScale.z * scale );
			addSprite.transform.localScale = vtScale;
		}

		addSprite.alpha = 0.0f;
	}

	/// <summary>
	/// 再生中
	/// </summary>
	/// <returns></returns>
	public bool IsPlay()
	{
		return m_bAnim;
	}

	/// <summary>
	/// 情報設定
	/// </summary>
	/// <param name="slideAnim"></param>
	/// <param name="_monster"></param>
	private void SetData( NGUISlideAnim slideAnim, BattleQuestMonster _monster )
	{
		// Takes the first active UILabel in this hierarchy. StartAbilityInfo deactivates the other
		// side's banner before this call.
		UILabel label = transform.GetComponentInChildren<UILabel>();
		label.text = _monster._Status.data.ability_name;
	}

	//---------------------------------------------------------
	/// <summary>
	/// 破棄
	/// </summary>
	//---------------------------------------------------------
	private void OnDestroy()
	{
		m_PlayerAnim = null;
		m_EnemyAnim = null;
		m_PlayerIcon = null;
		m_EnemyIcon = null;
		m_PlayerAddFrame = null;
		m_EnemyAddFrame = null;
		m_IconObject = null;
	}
}
