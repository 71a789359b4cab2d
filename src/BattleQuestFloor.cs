/*
 * Turns a loaded stage model around the Y axis in steps of lines, 84 lines per full turn, and
 * tints all its materials. Initialize sorts the stage's children by their underscore-separated
 * names into render order, view group and rotation parent. Update then moves _RoundRotate toward
 * _RoundLine each frame, and LocalUpdate applies the angle. FloorChange queues a switch that, once
 * a rotation has finished, adds c_WidthChip lines to _RoundLine so the next rotation starts.
 * _IsNext is true only on the frame a rotation completes.
 */
using UnityEngine;
using System;
using System.Linq;
using System.Collections.Generic;

public class BattleQuestFloor : SingleObject<BattleQuestFloor>
{
	[SerializeField] Transform	_Stage;				/// <summary>_ステージデータ.

	public bool			_IsRound { get; private set; }		/// <summary>_1ループ終わった.
	public bool			_IsNext { get; private set; }		/// <summary>_次フロアに切り替わるフレームか.
	public bool			_IsInitialize { get; private set; }		/// <summary>_初期化が終了したか.

	public int			_MapID { get; private set; }
	
	float				_RoundLine;				/// <summary>_1周するライン.
	float				_RoundRotate;				/// <summary>_1周します.

	Transform			_FixRot;				/// <summary>_常に固定描画
	Transform			_SlowRot;				/// <summary>_少しだけ回転してる床.

	public const float	c_StartLeft		= -10;			/// <summary>_回転開始位置
	public const float	c_OneLineAngle	= 360.0f / 84.0f;	/// <summary>_1ライン分の角度.

	public const float	c_LeftLength	= 11.5f;		/// <summary>_左の長さ.

	int					_Change;				/// <summary>_切り替り直後か.

	bool				_ChangeFloor;				/// <summary>_切り替わろうとしているか.

	List<Transform>	_AblView	= new List<Transform>();			/// <summary>_アビリティ表示用.
	List<Transform>	_NolView	= new List<Transform>();			/// <summary>_通常表示用.

	float			_ColorLerp	= 1.0f;			/// <summary>_床の色変更用：目標値.
	float			_NowColor	= 1.0f;			/// <summary>_床の色変更用：現在値.
	float			_ColorLerpT	= 1.0f;			/// <summary>_床の色変更用：補間係数.

	List<Material[]>	_MaterialCache = new List<Material[]>();	/// <summary>_マテリアルキャッシュ.

	float			_DefStageRot;					/// <summary>_初期回転データ.
	float			_DefBackRot;					/// <summary>_初期回転データ.

	/// <summary>_1回の回転の速度？
	public static float	c_ScrollSpeed { get { return SingleObject<BattleQuestParameter>.instance.FieldSpeed; } }

	/// <summary>_フィールドの幅のチップ数.
	public static int	c_WidthChip { get { return SingleObject<BattleQuestParameter>.instance.MoveFloorWidth; } }

	/// <summary>_デバッグ.
	[SerializeField] bool _NextDebugMove;				/// <summary>_フロアを次にデバッグ用移動.

	//*************************************************
	// _初期化.
	//*************************************************
	void Awake()
	{
		_MapID		= 1;
	}

	void Start()
	{
	}

	/// <summary>_3Dのオブジェクトから指定オブジェクトの取り出しを行う.
	public void Initialize(Transform _StageData, MasterQuestData.s_Area areaData)
	{
		// Runs once; later calls return at once.
		if(_IsInitialize)
		{
			return;
		}
		
		if(_StageData == null)
		{
			return;
		}
		_Stage				= _StageData;
		_Stage.parent		= transform;
		_Stage.localPosition= Vector3.zero;

		_MaterialCache.Clear();
		// On restart the floor starts already turned by c_WidthChip lines per saved turn, at least
		// one turn; e.g. width 4 and turn 3 add 12 lines to both _RoundLine and _RoundRotate, so
		// no rotation is left to play.
		bool bRestart	= BattleQuestManager._RestartQuestData != null;
		float	nTurnWait	= 0;
		if(bRestart)
		{	/// _リスタート中.
			int nTurnChip					= c_WidthChip;
			int nTurn						= Mathf.Max(1, BattleQuestManager._RestartQuestData.Value.turn);
			nTurnWait						= nTurnChip * nTurn;
		}

		// For a rotation about Y only, the quaternion's y is sin(angle/2), so Asin times 2
		// recovers the angle; e.g. 90 degrees gives y≈0.7071, then 45, then 90, then 90 / (360/84)
		// = 21 lines.
		_RoundLine = _RoundRotate		= Mathf.Asin(_Stage.transform.localRotation.y) * 2 * Mathf.Rad2Deg / c_OneLineAngle + nTurnWait;
		/// <summary>_斜めはNGだと何故かバグる.

		Transform[] listTransform	= GetComponentsInChildren<Transform>();
		foreach(Transform listIter in listTransform)
		{	/// _フィールド用のレイヤーに設定.
			listIter.gameObject.layer = LayerMask.NameToLayer("3d");
		}

		List<Transform> classArea	= new List<Transform>();
		foreach(Transform childObject in _Stage)
		{
			classArea.Add(childObject);
		}

		// Names split on '_': part 1 is the render queue offset, part 2 picks the view group, and
		// part 3 picks the rotation parent; names without an underscore are skipped.
		foreach(Transform iter in classArea)
		{
			string[]	nameData	= iter.name.Split('_');
			if(nameData.Length <= 1)
			{	/// _名前規則違反.
				continue;
			}

			Renderer[]	listRender	= iter.GetComponentsInChildren<SkinnedMeshRenderer>();
			listRender = listRender.Union(iter.GetComponentsInChildren<MeshRenderer>()).ToArray();
			foreach(Renderer renderInfo in listRender)
			{	/// _描画順設定.
				// Reading material and materials gives per-renderer instances; the arrays are
				// cached so ColorUpdate can tint them and OnDestroy can destroy them.
				Material	viewMaterial	= renderInfo.material;
				Material[]	sourceMaterial	= renderInfo.materials;
				// Geometry queue 2000 plus the name's number, e.g. floor_5 gets 2005; int.Parse
				// throws if part 1 is not an integer.
				viewMaterial.renderQueue	= 2000 + int.Parse(nameData[1]);
				_MaterialCache.Add(sourceMaterial);
			}


			if(nameData.Length <= 2)
			{	/// _後は使わない.
				continue;
			}
			/// _最初の簡易表示と通常表示用.
			switch(nameData[2])
			{
			case "1":
				_NolView.Add(iter);
				break;
			case "2":
				_AblView.Add(iter);
				break;
			}

			if(nameData.Length <= 3)
			{	/// _後は使わない.
				continue;
			}
			/// _フィールド回転.
			if(_FixRot == null)
			{
				_FixRot = new GameObject("FloorFixRot").transform;
				_FixRot.parent			= transform;
				_FixRot.localPosition	= Vector3.zero;
				_FixRot.localRotation	= Quaternion.identity;
			}
			if(_SlowRot == null)
			{
				_SlowRot = new GameObject("SlowRotObject").transform;
				_SlowRot.parent			= transform;
				_SlowRot.localPosition	= Vector3.zero;
				_SlowRot.localRotation	= Quaternion.identity;
			}
			// Children whose part 3 is any other value stay under the stage and turn with it at
			// full rate.
			switch(nameData[3])
			{
			case "0":
				iter.parent		= _FixRot;
				break;
			case "2":
				iter.parent		= _SlowRot;
				break;
			}
		}

		foreach(Transform iter in _AblView)
		{	/// _システム使うまでは非表示.
			iter.gameObject.SetActiveRecursively(false);
		}

		_MaterialCache	= _MaterialCache.Distinct().ToList();

		MasterQuestData	classQuest = new MasterQuestData();
		_DefBackRot	= areaData.map_background_angle;
		_DefStageRot	= areaData.map_field_angle;
		_MapID		= areaData.map_id;
		// Applies the starting angle with the map's field and background angles before
		// _IsInitialize lets Update run.
		LocalUpdate();
		_IsInitialize	= true;
	}

	void Update()
	{
		if(_NextDebugMove)
		{	/// _デバッグ階層変更.
			FloorChange();
			_NextDebugMove	= false;
		}

		if(!_IsInitialize)
		{
			return;
		}
		bool	bMoveing		= MoveFloor();

		ColorUpdate();

		_IsNext		= !_IsRound && bMoveing;	/// _前は回転し終わっていなくて、今回転し終えた時に_IsNext.
		_IsRound	= bMoveing;

		// A queued switch needs two finished frames: the first sets _ChangeFloor and uses up one
		// FloorChange request, and the next calls SwitchFloor, which restarts the rotation.
		if(_IsRound)
		{
			if(_ChangeFloor)
			{
				SwitchFloor();
			}
			else if(_Change > 0)
			{
				_ChangeFloor	= true;
				_Change--;
			}
		}
	}

	void OnDestroy()
	{
		if(_Stage != null){ Destroy(_Stage.gameObject); }
		if(_SlowRot != null){ Destroy(_SlowRot.gameObject); }
		if(_FixRot != null){ Destroy(_FixRot.gameObject); }

		foreach(Transform	iter in _AblView)
		{
			if(iter != null)
			{
				Destroy(iter.gameObject);
			}
		}
		foreach(Transform	iter in _NolView)
		{
			if(iter != null)
			{
				Destroy(iter.gameObject);
			}
		}

		foreach(Material[] listIter in _MaterialCache)
		{
			foreach(Material mat in listIter)
			{
				if(mat != null)
				{
					Destroy(mat);
				}
			}
		}
		
		_Stage				= null;
		_SlowRot			= null;
		_FixRot				= null;
		_AblView.Clear();
		_NolView.Clear();
		_MaterialCache.Clear();
	}

	//*************************************************
	// _通常の処理.
	//*************************************************
	/// <summary>_フロアを切り替える.
	public void FloorChange()
	{
		// Only counts a request; Update applies it after the current rotation ends.
		_Change++;
	}

	/// <summary>_強制的に回転を切り替える.
	void SwitchFloor()
	{
		if(BattleQuestManager._RestartQuestData == null)
		{	/// _リスタートする場合だけ_RoundLineは01とはならないのでスキップ.
			// During a restart the line target is not advanced, so the queued switch does not
			// start a new rotation.
			_RoundLine	+= c_WidthChip;
		}
		_ChangeFloor	= false;
		_IsRound		= false;
	}

	/// <summary>_回転させます.
	/// <return>_回転量の限界を超えたか.
	bool MoveFloor()
	{
		float	nLineLength	= _RoundLine - _RoundRotate;		/// _残りライン.

		if(nLineLength == 0)
		{	/// _回転終了している.
			return true;
		}

		/// _移動計算(移動速度=移動距離/移動時間) / それ以上移動しようとしたら1に丸め込む.
		float	nMoveRate	= Mathf.Abs(c_ScrollSpeed * BM_Common.DeltaTime / nLineLength);

		// Moves a share of what is left, so the floor turns c_ScrollSpeed lines per second until
		// the last step; e.g. 10 lines left, speed 5 and delta 0.1 give rate 0.05 and a move of
		// 0.5 lines. A rate of 1 or more snaps to _RoundLine.
		_RoundRotate += nLineLength * Mathf.Clamp01(nMoveRate);
		LocalUpdate();

		return 1.0f <= nMoveRate;
	}

	/// <summary>_表示フロア切り替え.
	public void ChangeFloorView(FloorView stage)
	{
		switch(stage)
		{
		case FloorView.Normal:
			foreach(Transform iter in _NolView)
			{	/// _通常表示に切り替える..
				iter.gameObject.SetActiveRecursively(true);
			}
			foreach(Transform iter in _AblView)
			{	/// _スキル発動用を非表示.
				iter.gameObject.SetActiveRecursively(false);
			}
			break;
		case FloorView.Ability:
			foreach(Transform iter in _NolView)
			{	/// _通常表示を非表示.
				iter.gameObject.SetActiveRecursively(false);
			}
			foreach(Transform iter in _AblView)
			{	/// _スキル発動用に切り替える.
				iter.gameObject.SetActiveRecursively(true);
			}
			break;
		}
	}

	void LocalUpdate()
	{
		// The stage angle is lines times 360/84 plus the field angle, and the slow parent turns at
		// a quarter of that plus the background angle; e.g. 21 lines give 90 and 22.5 degrees
		// before the offsets.
		_Stage.localRotation = Quaternion.AngleAxis(_RoundRotate * c_OneLineAngle + _DefStageRot, Vector3.up);
		if(_SlowRot != null)
		{
			_SlowRot.localRotation = Quaternion.AngleAxis(_RoundRotate * c_OneLineAngle / 4 + _DefBackRot, Vector3.up);
		}
	}

	void ColorUpdate()
	{
		if(_NowColor != _ColorLerp)
		{
			// With t=1, the default, the colour jumps to the target; from 1 toward 0.5 with t=0.5
			// it goes 0.75, then 0.625, one step per frame.
			_NowColor		= Mathf.Lerp(_NowColor, _ColorLerp, _ColorLerpT);
		}

		Color	Dest		= new Color(_NowColor, _NowColor, _NowColor, 1.0f);
		// Every cached material gets the grey colour every frame, even when it has not changed.
		foreach(Material[] IterList in _MaterialCache)
		{
			foreach(Material mat in IterList)
			{
				mat.color	= Dest;
			}
		}
	}

	/// <summary>
	/// Sets the grey-level target and the per-frame blend factor that ColorUpdate uses.
	/// </summary>
	public void SetColorLerp(float to, float t)
	{
		_ColorLerp	= to;
		_ColorLerpT	= t;
	}

	void OnDestory()
	{
		_Stage				= null;
		_FixRot				= null;
		_SlowRot			= null;
		_AblView.Clear();
		_NolView.Clear();
		_MaterialCache.Clear();
	}
}
