/*
 * Player-side monster that ignores material queue and texture changes but plays its own clips.
 * ChangeRank queues a one-second TAKT pose when a live player stays on the same spot without
 * warping. SetAnimation builds clip names from a fixed prefix, swaps STAND for DYING at low life,
 * and queues the idle clip after any clip that plays once.
 */
using UnityEngine;

public class BattleQuestPlayer : BattleQuestMonster
{

	public BattleQuestPlayer() { }

	
	protected override void MaterialQueueUpdate ()
	{

	}

	
	public override void ChangeTexture (Texture newTexture)
	{

	}

	
	public override void ChangeRank (int ChangeBlock, bool WarpMove)
	{
		// A dead player never moves or poses.
		if( !_isAlive ) return ;


		Vector3 NowStandPoint = _StandPoint;

		// A ChangeBlock of -1 skips the base move and goes straight to the same-spot check.
		if( ChangeBlock != -1 )
			base.ChangeRank (ChangeBlock, WarpMove);

		// Moving or warping ends here; only an unchanged stand point queues the pose event.
		if( _StandPoint != NowStandPoint || WarpMove )
			return ;

		ArrangeEvent	_winArrangeInfo = new ArrangeEvent();
		_winArrangeInfo._endMotion		= MonsterMotion.TAKT;
		_winArrangeInfo._moveMotion		= MonsterMotion.STAND;
		_winArrangeInfo._endWait		= 1f;
		_winArrangeInfo._endPoint		= _StandPoint;
		_winArrangeInfo._endAngle		= _Rotate;
		AddEvent( _winArrangeInfo );
	}


	public override void Initialize ()
	{
		base.Initialize ();

		_Rank = e_MemberRankType.Player;
	}


	/// <summary>
	/// Returns the longest play-once clip length over the cached Animation components, scaled by
	/// speed, or -1 when every played clip loops or none is found.
	/// </summary>
	public override float SetAnimation (MonsterMotion motionID, AnimMode playMode, string AddMotionPath)
	{
		const string	prefixName					= "CHA001_MT_";

		// Dying means, in game only, life at or below DyingAnimationPercent of max; e.g. 0.3 of a
		// 200 max gives a threshold of 60.
		bool			isDying						= _InGame && _LIFE <= (int)(SingleObject<BattleQuestParameter>.instance.DyingAnimationPercent * _LIMIT);
		MonsterMotion	animID1						= (motionID == MonsterMotion.STAND) && isDying ? MonsterMotion.DYING : motionID;
		// Names are prefix, four-digit motion number and suffix; e.g. motion 5 with an empty
		// suffix gives CHA001_MT_0005.
		string			animName1					= prefixName + ((int)animID1).ToString("0000") + AddMotionPath;

		MonsterMotion	animID0						= isDying ? MonsterMotion.DYING : MonsterMotion.STAND;
		string			animName0					= prefixName + ((int)animID0).ToString("0000") + AddMotionPath;


		bool			isLoop						= System.Array.IndexOf( c_LoopAnim  , motionID ) != -1;
		bool			isMulti						= System.Array.IndexOf( c_MultiAnim , motionID ) != -1;
		float			motionMultiSpeed			= isMulti ? SingleObject<BattleQuestParameter>.instance.AttackAnimMultiSpeed : 1f;


		float			wait						= -1f;

		foreach( var animation in _AnimsCache )
		{
			// Components that lack the clip are skipped.
			if( animation[ animName1 ] == null ) continue;

			if( _MotionWait <= 0f ) // モーション待機が終わっている状態であること
			{
				switch( playMode )
				{
					case AnimMode.CROSS:
						animation.CrossFade( animName1 );
						break;

					case AnimMode.PLAY :
						animation.Play( animName1 );
						break;

					case AnimMode.REWIND :
						animation.Rewind( animName1 );
						break;

					case AnimMode.BLEND :
						animation.Blend( animName1 );
						break;
				}
			}


			// 再生モーションにスピード,ループ設定
			animation[ animName1 ].speed		= motionMultiSpeed;

			if( isLoop ) animation[ animName1 ].wrapMode = WrapMode.Loop;
			else		 animation[ animName1 ].wrapMode = WrapMode.Once;

			if( animation[ animName1 ].wrapMode != WrapMode.Loop ) // ループしないのなら
			{
				// The idle or dying clip is queued to follow, and the wait is length divided by
				// speed, e.g. a 2 s clip at speed 2 gives 1 s.
				animation.CrossFadeQueued( animName0 );
				wait							= Mathf.Max( animation[ animName1 ].length / motionMultiSpeed, wait );
			}
		}

		return wait;
	}
}
