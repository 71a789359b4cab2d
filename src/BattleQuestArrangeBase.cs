/*
 * Places a quest object on the field, moves it through a queue of movement events, and keeps its
 * materials' colour, alpha, draw order and shadow in step every frame. Callers fill the static
 * g_InitParams before calling Initialize, which reads it to set the stand position, the fade-in
 * and the first queued event. Each Update fades alpha, applies the position, turns billboards,
 * then advances the current ArrangeEvent. When an event arrives, its end motion sets a wait; end
 * callbacks fire during that wait, and the next queued event starts only after the wait reaches
 * zero. Start swaps renderer shaders by a name marker.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// 複数Playの配置類の初期化時のパラメータ
/// </summary>
public class CreateObjectInitializeParameter
{
	public bool _FadeIn;				//初期登場時にフェードインさせるか
	public e_TeamType _Team			= e_TeamType.Mine;			//チーム
	public Vector3 _OffSet			= Vector3.zero;				//初期指定相対位置
	/// <summary>
	/// Initialize forces the sign of this x by team before adding _OffSet.
	/// </summary>
	public Vector3 _StandPoint		= Vector3.zero;				//初期相対位置
	public ArrangeEvent _StartEvent	= new ArrangeEvent();		//初期イベント
	public int _TreasureRarity		= 1;		//出現宝箱確定レアリティ
}

/// <summary>
/// One queued instruction: wait for _startFunc, move to _endPoint, turn to _endAngle, then play
/// _endMotion and fire the end callbacks.
/// </summary>
public class ArrangeEvent
{
	public delegate void CallBack();
	public delegate bool CallCheck();
	/// <summary>
	/// Polled once per frame until it returns true; null starts the event at once.
	/// </summary>
	public CallCheck _startFunc;
    /// <summary>
    /// Distance per unit of BM_Common.DeltaTime, counted as the sum of absolute axis differences;
    /// zero or less jumps straight to _endPoint.
    /// </summary>
    public const float c_DefaultVelocity			   = 0.025f;         //移動のみ
	public Vector3 _endPoint     = Vector3.zero;
	public float _endAngle       = 0.0f;
	public const float c_MoveRotate							   = 15.0f;			//移動方向に角度を合わせる時の早さ
    /// <summary>
    /// Degrees per unit of BM_Common.DeltaTime; zero or less snaps to _endAngle in one step.
    /// </summary>
    public float _endAngleSpeed  = c_MoveRotate;
	public MonsterMotion _endMotion; //終了時のモーション
	public float _endMotionMulti = 1.0f;        //モーションにかかる時間の倍率
	public float _endScale       = 1.0f;
	public string _addMotionPath = string.Empty;
	public CallBack _endCall     = null;
	/// <summary>
	/// Seconds before the end of the wait at which _endCall fires; a negative value is replaced by
	/// the motion wait, so the call fires when the wait ends.
	/// </summary>
	public float _endCall_time;   //endモーションからの秒数指定(負だと参照しない)
	public CallBack _endLoopCall = null;
	/// <summary>
	/// Lower bound for the wait after the end motion, even when the motion is shorter.
	/// </summary>
	public float _endWait        = 0.0f;
	public CallBack _loopFunc    = null;
	public const float c_DefaultFadeSpeed                     = 0.15f;			//フェードスピード
	/// <summary>
	/// Zero is replaced by c_DefaultFadeSpeed when the event starts, because FreeUpdate divides by
	/// it.
	/// </summary>
	public float _fadeMultiSpeed = c_DefaultFadeSpeed;
	public float _fadeOutSpeed   = c_DefaultFadeSpeed;
	public MonsterMotion _moveMotion = MonsterMotion.WALK; //移動中のモーション
	public float _velocity       = c_DefaultVelocity;			    //移動速度
	/// <summary>
	/// Sideways offset added to the straight path, scaled by a sine of the remaining fraction of
	/// the path.
	/// </summary>
	public Vector3 _archVelocity = Vector3.zero;	//曲線
	public float _archMaxLerp    = 1.0f;	        //曲線が最大になる位置
	public bool _moveAngleLock   = false;	        //移動中に角度を変えていくか
	public CallBack _moveEndCall = null;
	public bool _invAngleMove    = false;            //移動方向に角度を合わせる時に逆角度にする

	public ArrangeEvent Clone
	{
		get
		{
			ArrangeEvent obj = MemberwiseClone() as ArrangeEvent;
			// Puts _endAngle into the same -179..180 range Rotate keeps _Rotate in, because
			// EventMove_Update compares the two with ==.
			obj._endAngle = BM_Common.Adjustment(obj._endAngle, -179, 180);
			return obj;
		}
	}
}

/// <summary>
/// クエストでオブジェクトを配置する為の基底
/// </summary>
public abstract class BattleQuestArrangeBase : MonoBehaviour
{
	/// <summary>
	/// Shared by every instance and read only inside Initialize, so it must be set just before each
	/// Initialize call.
	/// </summary>
	public static CreateObjectInitializeParameter g_InitParams= new CreateObjectInitializeParameter();
	public static SceneScaleType							 g_SceneScaleType			= SceneScaleType.None;

	//Attach
	public bool	_isBillBoard								 = false;
	public bool	_BillBoardInverse							 = false;

	//Parameter
	public bool		_InGame			{ get; private set; }		//ゲームで使われているか？
	public virtual float		_Rotate			{ get; protected set; }		//向いている角度
	public virtual Transform	_Trans			{ get; protected set; }		//位置
	public float	_MotionWait		{ get; protected set; }		//モーション再生待ち	
	/// <summary>
	/// True only with no running event, nothing queued and the motion wait fully elapsed.
	/// </summary>
	public bool		_IsFree			{ get { return _Event == null && _EventCache.Count == 0 && _MotionWait == 0; } }		//空いているか
	bool _LocalBlind														 = false;
	public virtual bool		_Blind			//暗くするか
	{ 
		get { return _LocalBlind; } 
		set { _LocalBlind = value; onBlind(_LocalBlind); }
	}	
	/// <summary>
	/// -1 when fully transparent, 0 while fading, 1 when opaque; 0 &lt;= this is passed on as the
	/// visibility flag.
	/// </summary>
	public int		_isVisible		{ get { return _AlphaBlend > 0 ? (_AlphaBlend < 1 ? 0 : 1) : -1; } }
	public SceneScaleType _LocalScaleType									 { get; private set; }
	/// <summary>
	/// 相対位置
	/// </summary>
	public virtual Vector3		_StandPoint		{ get; set; }		
	/// <summary>
	/// 広がった相対位置
	/// </summary>
	public virtual Vector3		_StandLocationPoint { get { return _StandPoint; } }	
	public e_MonsterPositionType _LocalPositionType;
	public virtual Vector3		_LocalPosition	{ get; set; }
	public virtual bool		_GlobalPosition	{ get; set; }

	//Temporary
	ArrangeEvent		_Event																= null;
	/// <summary>
	/// Fires once when _MotionWait has counted down to _EventEndCallTimer.
	/// </summary>
	ArrangeEvent.CallBack _EventEndCall													= null;
	/// <summary>
	/// Runs every frame after an event arrives, until RootClear(true) clears it.
	/// </summary>
	ArrangeEvent.CallBack _EventLoopCall												= null;
	/// <summary>
	/// The current event's _loopFunc, run at the top of the event step each frame.
	/// </summary>
	ArrangeEvent.CallBack _EventMoveLoopCall											= null;
	float				_EventEndCallTimer												= 0;
	bool				_EventStart														= false;

	//	Parameter
	public BattleQuestManager _Manager													= null;
	public ManagerFormationStatus		_FormationData									= null;		//自身のステータス
	public MonsterSetting    _Setting													= null;		//オブジェクトのステータス
	protected Transform		_Shadow														= null;		//影
	protected Material		_ShadowMat													= null;
	private bool		_GlobalRotation													= false;
	protected Animation[]	_AnimsCache													= null;		//Animationのキャシュ
	public	Xffect			_LoopEffect														= null;		//ループ中のエフェクト

	/// <summary>
	/// Kept in 0..1 by FreeUpdate and written into the alpha of _NowColor.
	/// </summary>
	float _AlphaBlend																	= 1.0f;
	protected Color _NowColor															 { get; private set; }

	//Moving
	public Vector3				_LinePoint			= Vector3.zero;								//移動目的地
	/// <summary>
	/// Start point of the current move; Move measures progress as remaining distance over the
	/// distance from here.
	/// </summary>
	Vector3						_LastPoint			= Vector3.zero;							//数frame前の目的地

	float						_DefaultScale		= 1.0f;
	public float						_MultiScale			= 1.0f;
	List<ArrangeEvent>			_EventCache			= new List<ArrangeEvent>();
	/// <summary>
	/// Scale multiplier from the current event, lerped from _EventLastScale toward _endScale.
	/// </summary>
	float						_EventScale			= 1.0f;
	float						_EventLastScale		= 1.0f;
	float						_FadeMultiSpeed		= 1f;
	float						_FadeOutMultiSpeed	= 1f;

	//===================================
	//非標準シェーダ保管系
	//===================================
	List<Material> _NormalMats															= new List<Material>();			//標準シェーダ
	/// <summary>
	/// Looked up once for the whole class; Start puts it on every material whose renderer name
	/// lacks "_ol".
	/// </summary>
	private static Shader															 g_NormalShader																= Shader.Find("Nature/Vegitation Vertex Lit");
	List<Material> _DiffuseMats														= new List<Material>();			//非標準シェーダ
	private static Shader															 g_DiffuseShader															= Shader.Find("Transparent/Diffuse Map");

	/// <summary>
	/// Nodes made by GetFrontNode, reused when one already sits at the asked position.
	/// </summary>
	List<Transform> _LocalNodes = new List<Transform>();										//位置座標の関係上、子供が激増するので、ここで管理
	/// <summary>
	/// Renderers named with "_bba" turn fully to the camera each Update; "_bby" ones turn only
	/// around Y.
	/// </summary>
	List<Transform> _BillBoardALLNodes = new List<Transform>();		//位置座標の関係上、子供が激増するので、ここで管理
	List<Transform> _BillBoardYLockNodes = new List<Transform>();		//位置座標の関係上、子供が激増するので、ここで管理

	/// <summary>
	/// 次の向いている角度を求める
	/// </summary>
	public float _MountRot
	{
		get
		{ 
			// 90 minus an offset chosen by subclass; for example an offset of 10 gives 80.
			if(this is BattleQuestRaidBoss) return 90 - SingleObject<BattleQuestParameter>.instance.MountRaidOffSet;
			else if(this is BattleQuestTreasureBox) return 90 - SingleObject<BattleQuestParameter>.instance.MountTresureAngleOffSet;
			else return 90 - SingleObject<BattleQuestParameter>.instance.MountAngleOffSet;
		}
	}

	/// <summary>
	/// 初回に親のAwakeが呼ばれる
	/// </summary>
	protected virtual void Awake()
	{
		_Trans = this.transform;
		_Setting = this.GetComponent<MonsterSetting>();
		_LocalScaleType = g_SceneScaleType;
		_LocalPosition = Vector3.zero;
		_StandPoint = Vector3.zero;
		// Average of the three scale components, for example (2,2,2) gives 2.
		_DefaultScale = Vector3.Dot(_Trans.localScale, Vector3.one) / 3.0f;
		_GlobalPosition = false;
		_MultiScale = GetMultiSize() * _DefaultScale;
		_Trans.localScale = Vector3.one * _MultiScale;
		// Drops the "(Clone)" suffix Unity adds to instantiated names.
		int index = name.IndexOf("(Clone)");
		if(index != -1) name = name.Substring(0 , index);
		_NowColor = Color.white;
		_AnimsCache = GetComponentsInChildren<Animation>();
	}

	/// <summary>
	/// Only recomputes _MultiScale; the transform picks it up in Update while not in game.
	/// </summary>
	public void ChangeUpdateMultiSize()
	{
		_LocalScaleType = g_SceneScaleType;
		_MultiScale = GetMultiSize() * _DefaultScale; 
	}

	/// <summary>
	/// Returns the MonsterSetting multiplier for the scene type, or 1 without a MonsterSetting or
	/// for any unlisted type such as None.
	/// </summary>
	float GetMultiSize()
	{
		if(!_Setting) return 1;
		switch(_LocalScaleType)
		{
			case SceneScaleType.MyPage:				return _Setting.MultiMyHomeView;
			case SceneScaleType.Evolution:			return _Setting.MultiEvolutionView;
			case SceneScaleType.Gacha:				return _Setting.MultiGachaView;
			case SceneScaleType.Detail:				return _Setting.MultiDetailView;
			case SceneScaleType.Pictorial:			return _Setting.MultiPictorialView;
			case SceneScaleType.AddExp:				return _Setting.MultiAddExperienceView;
		}
		return 1;
	}

	/// <summary>
	/// スキンメッシュレンダラの機能を全て搭載して頂点カラーを許可する
	/// </summary>
	protected virtual void Start()
	{
		//ノードがない物は弾く
		Renderer[] renders = GetComponentsInChildren<SkinnedMeshRenderer>();
		// Union also drops renderers found twice.
		renders = renders.Union(GetComponentsInChildren<MeshRenderer>()).ToArray();
		if(renders.Length == 0) return;

		//スキンの頂点カラーを有効にする
		foreach(var ren in renders)
		{
			// Renderers whose names contain "_ol" get the diffuse shader; all others get the
			// normal one.
			bool is_normal = ren.name.IndexOf("_ol") == -1;

			//影のマテリアルは登録しない
			if(_ShadowMat != null && _ShadowMat == ren.material) continue;

			if (ren is SkinnedMeshRenderer) (ren as SkinnedMeshRenderer).quality = SkinQuality.Bone4;

			if(is_normal)
				_NormalMats.AddRange(ren.materials);
			else
				_DiffuseMats.AddRange(ren.materials);

			if (ren.name.IndexOf("_bba") != -1) _BillBoardALLNodes.Add(ren.transform);
			if (ren.name.IndexOf("_bby") != -1) _BillBoardYLockNodes.Add(ren.transform);
		}
		//別のメッシュで使いまわされているマテリアルがあるかもしれないので削除
		_NormalMats = _NormalMats.Distinct().ToList();
		_DiffuseMats = _DiffuseMats.Distinct().ToList();

		foreach(Material mat in _NormalMats)
		{
			mat.shader = g_NormalShader;
			mat.color = _NowColor;
		}
		foreach(Material mat in _DiffuseMats)
		{
			mat.shader = g_DiffuseShader;
			mat.color = _NowColor;
		}

	}
	/// <summary>
	/// 初期化用の関数
	/// </summary>
	public virtual void Initialize()
	{
		_InGame = true;
		// For a rotation purely about Y, the quaternion's y is sin(angle/2), so asin(y)*2 recovers
		// the yaw; for example y≈0.7071 gives 90.
		_Rotate = BM_Common.Adjustment(Mathf.Asin(_Trans.localRotation.y) * 2 * Mathf.Rad2Deg, -179, 180);
		_Manager = SingleObject<BattleQuestManager>.instance;
		_MotionWait = 0;

		// Resets the scene multiplier, so in game only _DefaultScale and the event scale apply.
		_MultiScale = 1;
		Vector3 stand = g_InitParams._StandPoint;
		// Mine always stands at negative x, others at positive; x=3 becomes -3 for Mine and 3
		// otherwise.
		stand.x = Mathf.Abs(stand.x) * (g_InitParams._Team == e_TeamType.Mine ? -1 : 1);
		_LocalPosition = stand + g_InitParams._OffSet;
		_StandPoint = stand;
		BM_Common.RevisionToLocalPosition(_Trans , _LocalPosition , _Rotate , _DefaultScale * _MultiScale , false , g_InitParams._Team == e_TeamType.Enem , 0 <= _isVisible);
		// Both reset so the first Move measures its distance from the spawn point.
		_LastPoint = _LinePoint = _LocalPosition;
		// Fading in starts fully transparent; FreeUpdate then raises alpha each frame.
		_AlphaBlend = g_InitParams._FadeIn ? 0 : 1;
		UpdateAlpha(_AlphaBlend);
		SetLayer(LayerMask.NameToLayer("3d"));
		AttachShadow();
		OffSetNodeShadow();
		// AddEvent stores a clone, so the shared start event in g_InitParams is not changed by the
		// queue.
		AddEvent(g_InitParams._StartEvent);
	}

	/// <summary>
	/// MyPageだと親の位置調整を外すので、影のくっつけ先を変える
	/// </summary>
	public void OffSetNodeShadow()
	{
		// Moves the shadow under a child named "Shadow"; SearchObject returns _Trans when none
		// exists, and the local pose is then reset.
		if(_Shadow)
		{
			_Shadow.parent = null;
			_Shadow.parent = SearchObject("Shadow");
			if(!_Shadow.parent) _Shadow.parent = _Trans;
			_Shadow.localPosition = Vector3.zero;
			_Shadow.localRotation = Quaternion.identity;
			_Shadow.localScale = Vector3.one;
		}
	}

	/// <summary>
	/// クエストで使われる影をアタッチします。
	/// </summary>
	public virtual void AttachShadow()
	{
		// Falls back to size L when there is no MonsterSetting.
		ShadowType type = ShadowType.L;
		if(_Setting != null)
		{
			type = _Setting.Shadow;
		}
		if(_Shadow != null) Destroy(_Shadow.gameObject);
		// The enum value's name completes the resource path.
		Object data = Resources.Load("Shadow/OBJ000_SD" + type);
		if(data != null)
		{
			_Shadow = (Instantiate(data) as GameObject).transform;
			_Shadow.parent = this.transform;
			_Shadow.localPosition = Vector3.zero;
			_Shadow.localRotation = Quaternion.identity;
			_Shadow.localScale = Vector3.one;
			Renderer[] renders = _Shadow.GetComponentsInChildren<MeshRenderer>();
			int layer = LayerMask.NameToLayer("3d");
			foreach(var ren in renders)
			{
				// The first renderer's material is shared by every shadow renderer, so one colour
				// write in UpdateAlpha tints the whole shadow.
				if(_ShadowMat == null)
				{
					_ShadowMat = ren.material;
				}
				ren.gameObject.layer = layer;
				ren.material = _ShadowMat;
			}

			//影の描画してからにしないと、後ろの地面が見えます
			_ShadowMat.renderQueue = 3030;
		}
	}

	/// <summary>
	/// モンスターと影のオフセット指定の有無
	/// </summary>
	public void ViewEvolutionInverseOffSetShadow()
	{
		if(_Shadow && _Setting != null)
		{
			_Shadow.localPosition = _Setting.ShadowOffSetPosition;
		}
	}

	/// <summary>
	/// モーション待ちとフェードを更新する
	/// </summary>
	protected void FreeUpdate()
	{
		float delta = Time.deltaTime;

		// Counts down by frame time and stops at 0.
		_MotionWait = Mathf.Max(0 , _MotionWait - delta);

		//フェードアウトと読み方が違うのでご注意
		_AlphaBlend = _LocalBlind ? 
					  (_FadeOutMultiSpeed * _AlphaBlend - delta) / _FadeOutMultiSpeed :
					  (_FadeMultiSpeed * _AlphaBlend + delta) / _FadeMultiSpeed;

		// Alpha changes by delta/speed per frame, falling while blind and rising otherwise; at
		// speed 0.15, going from 0 to 1 takes 0.15 s of delta.
		_AlphaBlend = Mathf.Clamp01(_AlphaBlend);
		UpdateAlpha(_AlphaBlend);
	}
	protected virtual void ShadowUpdate()
	{
		if(_Shadow == null) return;

		if (!_InGame) return;

		float y, l;
		// tan(60°) ≈ 1.732 is the height at which the shadow shrinks to nothing; at height 0.866,
		// the scale is (1.732-0.866)/1.732 = 0.5.
		y = Mathf.Tan(Mathf.PI / 3);
		l = Mathf.Max(0, y - _Trans.localPosition.y);

		Vector3 pos = _Shadow.position;
		// Keeps the shadow on the world ground plane whatever the body's height.
		pos.y = 0.0f;

		//影の大きさを高さにあわせる
		if(y != 0.0f)
		{
			_Shadow.localScale = Vector3.one * Mathf.Clamp01(l / y);
		}
		else
		{
			_Shadow.localScale = Vector3.zero;
		}
		_Shadow.position = pos;
	}

	/// <summary>
	/// AlphaBlendを反映させる
	/// </summary>
	protected virtual void UpdateAlpha(float AlphaData)
	{
		// Keeps the RGB of _NowColor (so SetColor tints show up) and replaces only its alpha.
		Color tempCol = _NowColor;
		tempCol.a = AlphaData;
		_NowColor = tempCol;

		foreach(var mat in _NormalMats)
		{
			mat.color = _NowColor;
		}
		foreach(var mat in _DiffuseMats)
		{
			mat.color = _NowColor;
		}

		if(_ShadowMat != null)
		{
			_ShadowMat.color = _NowColor;
		}
	}

	/// <summary>
	/// 毎フレームの更新
	/// </summary>
	protected virtual void Update()
	{
		// Runs before the in-game check, so fades and the motion wait also advance out of game.
		FreeUpdate();	//アニメを実行していなくても時間を経過させる

		//ゲームで使われていないなら、動作を行わない。
		if(!_InGame)
		{
			// Out of game, only the scale is applied and no events run.
			_Trans.localScale = Vector3.one * _MultiScale;
			return;
		}

		// The event scale multiplies the base scale here, so an event's _endScale grows or shrinks
		// the object while it moves.
		BM_Common.RevisionToLocalPosition(_Trans , _LocalPosition , _Rotate , _DefaultScale * _MultiScale * _EventScale , _GlobalPosition , _GlobalRotation , 0 <= _isVisible);

		if(_isBillBoard)
		{
			SingleObject<BattleQuestCamera>.instance.SetBillBoardTransform(_Trans , _BillBoardInverse , true);
		}
		foreach(Transform trans in _BillBoardALLNodes)
		{
			SingleObject<BattleQuestCamera>.instance.SetBillBoardTransform(trans , _BillBoardInverse , false);
		}
		foreach (Transform trans in _BillBoardYLockNodes)
		{
			SingleObject<BattleQuestCamera>.instance.SetBillBoardTransform(trans, _BillBoardInverse, true);
		}

		MaterialQueueUpdate();

		if(_EventMoveLoopCall != null) _EventMoveLoopCall();

		// Returns while the event waits for _startFunc or is still moving or turning.
		if(!EventMove_Update()) return;

		EndEventCall();

		// Queued events wait until the end motion's wait has run out.
		if(0 < _MotionWait) return;

		if(_EventCache.Count != 0)
		{
			// Events run in the order AddEvent queued them.
			_Event = _EventCache[0];
			_EventCache.RemoveAt(0);
			_EventStart = false;
			// The move motion starts at dequeue, even if _startFunc holds the event back.
			SetAnimation(_Event._moveMotion, AnimMode.CROSS , _Event._addMotionPath);
			_LastPoint = _LinePoint = _LocalPosition;
			_EventLastScale = _EventScale;

			if(_Event != null)
			{
				_FadeMultiSpeed = _Event._fadeMultiSpeed == 0 ? ArrangeEvent.c_DefaultFadeSpeed : _Event._fadeMultiSpeed;
				_FadeOutMultiSpeed = _Event._fadeOutSpeed == 0 ? ArrangeEvent.c_DefaultFadeSpeed : _Event._fadeOutSpeed;
			}
		}
		// Picks up the new event's _loopFunc for the next frame, or clears it when no event runs.
		_EventMoveLoopCall = _Event == null ? null : _Event._loopFunc;
	}

	/// <summary>
	/// 後片付け
	/// </summary>
	protected virtual  void OnDestroy()
	{
		_NormalMats.Clear();
		_DiffuseMats.Clear();
		// The shadow may have been reparented by OffSetNodeShadow, so it is destroyed explicitly.
		if(_Shadow != null) Destroy(_Shadow.gameObject);
		_EventCache.Clear();
		AllClearNode();
		_LocalNodes.Clear();
		_EventCache.Clear();
		_ShadowMat		= null;
		_FormationData	= null;
		_AnimsCache		= null;
		_LoopEffect		= null;
		_Trans			= null;
		_Manager		= null;
		_Event			= null;
		_EventEndCall	= null;
		_Setting		= null;
		_EventCache		= null;
	}

	/// <summary>
	/// T型が異なる場合にnullを返す
	/// </summary>
	public T ChangeClass<T>() where T : BattleQuestArrangeBase
	{
		// Returns null, not an exception, when this is not a T.
		return this is T ? this as T : null;
	}

	/// <summary>
	/// イベントの追加を行います。
	/// </summary>
	protected virtual  void AddEvent(ArrangeEvent _eventData)
	{
		if(_eventData == null) return;
		// A null event is ignored; otherwise a clone is queued, with delegates still shared with
		// the original.
		_EventCache.Add(_eventData.Clone);
	}

	/// <summary>
	/// Advances _LinePoint by scalar*DeltaTime toward point. check is the remaining distance over
	/// the start distance, taken before the step, and it drives both the scale lerp and the arch.
	/// Example: _LastPoint (0,0,0), point (4,0,0), _LinePoint (1,0,0) gives check 0.75, scale 25%
	/// of the way, arch factor sin(0.75π·arch_last). The rate is clamped to 1, so a step never goes
	/// past point.
	/// </summary>
	void Move(Vector3 point, float scalar, Vector3 arch, float arch_last , float scale)
	{
		if (scalar <= 0.0f)
		{
			_LinePoint = _LastPoint = _LocalPosition = point;
			_EventScale = scale;
			return;
		}
		Vector3 target_line = point - _LinePoint;
		Vector3 line_line = point - _LastPoint;
		float move = (Mathf.Abs(target_line.x) + Mathf.Abs(target_line.y) + Mathf.Abs(target_line.z));
		float width = (Mathf.Abs(line_line.x) + Mathf.Abs(line_line.y) + Mathf.Abs(line_line.z));
		float check = move / (width == 0 ? 0.01f : width);
		float rate = scalar * BM_Common.DeltaTime / (move == 0 ? 0.01f : move);
		_LinePoint += target_line * Mathf.Clamp01(rate);
		_EventScale = Mathf.Lerp(_EventLastScale, scale, 1 - Mathf.Clamp01(check));
		_LocalPosition = _LinePoint + arch * Mathf.Sin(Mathf.Clamp01(check) * Mathf.PI * arch_last);
	}
	/// <summary>
	/// Turns to face a direction; atan2(x,z) gives 90 for (1,0,0) and 0 for (0,0,1).
	/// </summary>
	void Rotate(Vector3 vector, float scalar)
	{
		Rotate(Mathf.Atan2(vector.x , vector.z) * Mathf.Rad2Deg, scalar);
	}
	/// <summary>
	/// Steps _Rotate toward the target by at most scalar*DeltaTime degrees; from 0 to 90 with
	/// scalar 15 and DeltaTime 1, it becomes 15. A scalar of zero or less snaps in one step.
	/// </summary>
	void Rotate(float point, float scalar)
	{
		float total = BM_Common.Adjustment(point, -179, 180) - _Rotate;
		if(total == 0.0f) return;

		float rate = 0 < scalar ? scalar * BM_Common.DeltaTime / Mathf.Abs(total) : 1;
		_Rotate = BM_Common.Adjustment(_Rotate + total * Mathf.Clamp01(rate), -179, 180);
	}

	/// <summary>
	/// The loop call runs every frame. The end call fires once, when _MotionWait has dropped to the
	/// timer; with a wait of 2 and _endCall_time 0.5, the timer is 1.5, so it fires 0.5 s into the
	/// wait.
	/// </summary>
	void EndEventCall()
	{
		if(_EventLoopCall != null) _EventLoopCall();//ループ処理を入れ替え
		if(_EventEndCall == null) return;
		if(_EventEndCallTimer < _MotionWait) return;//時間指定などで終了時間が異なる場合はリターン
		_EventEndCall();//終了時処理
		_EventEndCall = null;//終了時処理を別の物にする

	}

	/// <summary>
	/// テクスチャを貼り替える。
	/// </summary>
	/// <param name="newTexture"></param>
	public virtual void ChangeTexture(Texture newTexture)
	{
		foreach(var mat in _NormalMats)
		{
			mat.mainTexture = newTexture;
		}
		foreach(var mat in _DiffuseMats)
		{
			mat.mainTexture = newTexture;
		}
	}
	public virtual void SetLocalRotation(float valueRot , bool isGlobalRot)
	{
		_GlobalRotation = isGlobalRot;
		_Rotate = valueRot;
	}

	/// <summary>
	/// イベントが始まっているなら、処理し、完了したらtrueを返す。
	/// </summary>
	bool EventMove_Update()
	{
		if(_Event == null) return true;

		if(!_EventStart)
		{
			// Once true, the start check is not run again for this event.
			_EventStart = _Event._startFunc == null || _Event._startFunc();
			if(!_EventStart) return false;
		}

		Move(_Event._endPoint, _Event._velocity, _Event._archVelocity, _Event._archMaxLerp , _Event._endScale);
		// Exact equality; Move's clamped rate is what brings _LinePoint onto the end point.
		bool move_compleat = _LinePoint == _Event._endPoint;
		if(move_compleat)
			Rotate(_Event._endAngle, _Event._endAngleSpeed);
		else if(!_Event._moveAngleLock)
		{
			// While moving, the object faces the direction of travel, or away from it when
			// _invAngleMove is set.
			Vector3 angle = _Event._invAngleMove ? _LocalPosition - _Event._endPoint : _Event._endPoint - _LocalPosition;
			Rotate(angle, ArrangeEvent.c_MoveRotate);
		}
		else
			Rotate(_Event._endAngle, _Event._endAngleSpeed);

		bool rotation_compleat = _Rotate == _Event._endAngle;
		if(move_compleat && rotation_compleat)
		{
			// The wait is the motion length times _endMotionMulti; the base SetAnimation returns
			// -1, which makes it negative.
			_MotionWait = SetAnimation(_Event._endMotion, AnimMode.CROSS , _Event._addMotionPath) * _Event._endMotionMulti;
			if(_Event._moveEndCall != null) _Event._moveEndCall();

			//非動直後に通知関数を動作させたい場合
			if(_Event._endCall_time < 0)
			{
				//アニメーション時間が短い場合は固定
				if(_MotionWait < 0) _MotionWait = 1;
				// A negative _endCall_time becomes the motion wait (at least 1), so the end call
				// fires when the wait ends.
				_Event._endCall_time = _MotionWait;
			}

			_MotionWait = Mathf.Max(_MotionWait, _Event._endWait);
			_MotionWait = Mathf.Max(_MotionWait, _Event._endCall_time);
			_EventEndCall = _Event._endCall;
			// For example, a wait of 2 with _endCall_time 2 gives a timer of 0: the call fires as
			// the wait ends.
			_EventEndCallTimer = Mathf.Max(0, _MotionWait - _Event._endCall_time);
			_EventLoopCall = _Event._endLoopCall;

			// With the event cleared, the next frame runs EndEventCall and counts down the wait.
			_Event = null;//非動中に待機状態に入らせる
		}

		return move_compleat && rotation_compleat;
	}

	/// <summary>
	/// イベントをクリアする
	/// </summary>
	public void RootClear()
	{
		// Keeps the running event and drops only the queued ones.
		RootClear(false);
	}
	/// <summary>
	/// イベントをクリアする
	/// </summary>
	public virtual void RootClear(bool now)
	{
		// With now true, the running event, its end and loop calls and the wait also stop, so the
		// next queued event can start at once.
		if(now)
		{
			_Event = null;
			_EventEndCall = null;
			_EventLoopCall = null;
			_MotionWait = 0;
		}
		_EventCache.Clear();
		_LastPoint = _LinePoint = _LocalPosition;
	}

    /// <summary>
    /// 色を設定
    /// </summary>
    public void SetColor(Color col)
    {
        // Only stores the tint; materials get it on the next UpdateAlpha, which FreeUpdate calls
        // every frame and which keeps the current alpha.
        _NowColor = col;
    }

	/// <summary>
	/// 再生中のRendererの階層を全て指定した番号へ移動させる
	/// </summary>
	public void SetLayer(int layer)
	{
		// Includes this object and every descendant, shadow included.
		Transform[] transs = GetComponentsInChildren<Transform>();
		foreach(var trans in transs)
		{
            trans.gameObject.layer = layer;
		}
	}
	public float SetAnimation(MonsterMotion motionID)
	{
		return SetAnimation(motionID , AnimMode.CROSS);
	}
	public float SetAnimation(MonsterMotion motionID, AnimMode playMode)
	{
		return SetAnimation(motionID , playMode , string.Empty);
	}
	/// <summary>
	/// Base returns -1; callers use the result as the motion length in seconds.
	/// </summary>
	public virtual float SetAnimation(MonsterMotion motionID, AnimMode playMode , string AddMotionPath)
	{
		return -1;
	}

	/// <summary>
	/// RenderQueueに相対位置Zを足して正しく重ねる
	/// </summary>
	protected virtual void MaterialQueueUpdate()
	{
		// Truncated stand z sets the draw order; for example z=2.7 gives 3052.
		int baseQueue = 3000 + 50 + (int)_StandPoint.z;
		foreach(Material m in _NormalMats)
		{
			m.renderQueue = baseQueue;
		}
		foreach(Material m in _DiffuseMats)
		{
			m.renderQueue = baseQueue;
		}
	}

	/// <summary>
	/// 指定した名前のオブジェクトを検索します。
	/// </summary>
	/// <param name="search"></param>
	/// <returns></returns>
	public virtual Transform SearchObject(string search)
	{
		// Exact name match, including this object; falls back to _Trans instead of null.
		Transform[] transs = GetComponentsInChildren<Transform>();
		foreach(var trans in transs)
		{
			if(trans.name == search) return trans;
		}
		return _Trans;
	}

	/// <summary>
	/// キーワードを含んだ名前のマテリアルを持ったレンダラのゲームオブジェクトを返す
	/// </summary>
	/// <param name="search"></param>
	/// <returns></returns>
	public GameObject SearchMaterialObject(string search)
	{
		// First skinned renderer whose object name contains the keyword, or this gameObject.
		foreach (var trans in GetComponentsInChildren<SkinnedMeshRenderer>())
		{
			if (trans.name.IndexOf(search) == -1) continue;
			return trans.gameObject;
		}
		return gameObject;
	}

	/// <summary>
	/// キーワードを含んだ名前を持つ場所から1階層だけトランスパレントさせた物を検索し返します。
	/// </summary>
	/// <param name="search"></param>
	/// <returns></returns>
	public Transform SearchTransObject(string search)
	{
		Transform parent = _Trans;
		// Searches under a direct child named "GlobalSRT" if present (the last such child wins),
		// else under _Trans, matching by substring.
		foreach(Transform trans in _Trans) if(trans.name == "GlobalSRT") parent = trans;

		foreach(Transform trans in parent.GetComponentsInChildren<Transform>())
		{
			if(trans.name.IndexOf(search) != -1)
			{
				return trans;
			}
		}
		return _Trans;
	}

	/// <summary>
	/// 座標指定で子供を作る
	/// </summary>
	/// <param name="rangeX">前後-位置</param>
	/// <param name="rangeZ">左右-位置</param>
	/// <returns></returns>
	public Transform GetFrontNode(int rangeX , int rangeZ)
	{
		// rangeX and rangeZ are local offsets; an existing node at exactly that position is
		// returned instead of a new one.
		Vector3 nodePoint = new Vector3(rangeX, 0 , rangeZ);

		//あればそれを返す
		int index = _LocalNodes.FindIndex(
			delegate(Transform obj)
		   {
			   return obj.localPosition == nodePoint;
		   }
		);
		if(index != -1)
		{
			return _LocalNodes[index];
		}
		//なければ作ったのを返す
		Transform trans = new GameObject("node").transform;
		trans.parent = _Trans;
		trans.localPosition = nodePoint;
		trans.localRotation = Quaternion.identity;
		_LocalNodes.Add(trans);
		return trans;
	}

	//指定モンスターをコピー
	protected void TransParameter(BattleQuestArrangeBase sample)
	{
		// References such as _FormationData and _LoopEffect are shared with the sample, not
		// duplicated.
		if (sample == this) return;
		_LocalPosition = sample._LocalPosition;
		_Rotate = sample._Rotate;
		_FormationData = sample._FormationData;
		_LoopEffect = sample._LoopEffect;
		_StandPoint = sample._StandPoint;
	}
	protected virtual  void onBlind(bool now_blind)
	{
		// Moves the loop effect to "MoraleLayer" while blind and back to "3d" otherwise.
		BattleEffectManager.ChangeLayerEffect(_LoopEffect, LayerMask.NameToLayer(now_blind ? "MoraleLayer" : "3d"));
	}
	
	/// <summary>
	/// 生成したノードをクリアする
	/// </summary>
	public void AllClearNode()
	{
		foreach(Transform obj in _LocalNodes)
		{
			// Skips nodes already destroyed elsewhere.
			if(obj == null)
				continue;
			Destroy(obj.gameObject);
		}
		_LocalNodes.Clear();
	}

	/// <summary>
	/// ゲームから復帰時にもう一度代入しエラー処理で死ぬのを軽減する
	/// </summary>
	void OnApplicationPause(bool paused)
	{
		// Runs on both pause and resume, since paused is not checked, and assigns each shared
		// mesh's arrays back to it.
		foreach (var skinMesh in transform.GetComponentsInChildren<SkinnedMeshRenderer>())
		{
			skinMesh.sharedMesh.vertices = skinMesh.sharedMesh.vertices;
			skinMesh.sharedMesh.colors = skinMesh.sharedMesh.colors;
			skinMesh.sharedMesh.colors32 = skinMesh.sharedMesh.colors32;
			skinMesh.sharedMesh.uv = skinMesh.sharedMesh.uv;
		}
	}
}
