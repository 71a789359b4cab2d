//
// インプットシステム
//
// 制作日:2011/10/15
//
using UnityEngine;

// インプットシステムクラス
public class SystemInput : SystemBase<SystemInput>
{
	//========================
	// constant
	// 定数
	//========================
	private const string INSTANCE_NAME = "SystemInput";			// インスタンス名

	//========================
	// 変数
	//========================
	static private RuntimePlatform sm_platform;					// プラットフォーム

	/// <summary>
	/// Last pointer position. With a mouse it is compared each frame while the button is held, to
	/// detect motion.
	/// </summary>
	private Vector3 m_lastPosition;								// 入力位置（ スマフォ, マウスクリック専用 ）
	/// <summary>
	/// Static so that the static IsMove can read what the instance's Update computed.
	/// </summary>
	static private bool sm_isMove;								// 移動しているか（ スマフォ, マウスクリック専用 ）

	// カメラシステムの参照
	private	static	Camera		M_CameraMain;		// [M] カメラ

	//========================
	// unity関数
	//========================
	///////////////////////////////
	//
	//	初期化
	//
	///////////////////////////////
	protected override void Awake()
	{
		base.Awake();

		// The platform is read once; every query below branches on this value.
		sm_platform = Application.platform;
		m_lastPosition = Vector3.zero;
		sm_isMove = false;
	}
	///////////////////////////////
	//
	//	開始
	//
	///////////////////////////////
	protected override void Start()
	{
		base.Start();
		// Start runs on the singleton created by Create, so Instance is this object.
		Instance.name = INSTANCE_NAME;
		
		// カメラシステムの参照
		M_CameraMain	= GameObject.Find("CameraMain").camera;
	}
	///////////////////////////////
	//
	//	更新
	//
	///////////////////////////////
	protected override void Update()
	{
		base.Update();

		// On touch devices only the position is recorded; IsMove reads the touch phase directly
		// instead of sm_isMove.
		if( sm_platform == RuntimePlatform.Android || sm_platform == RuntimePlatform.IPhonePlayer )
		{
			// スマートフォン
			if( Input.touchCount > 0 )
			{
				m_lastPosition = Input.GetTouch(0).position;
			}
		}
		else
		{
			// マウスクリック
			if( Input.GetMouseButton(0) == true )
			{
				// Movement means the held mouse differs from the previous frame's position.
				// Example: held at (100,50) and then at (103,50) sets true; at (103,50) again sets
				// false.
				if( m_lastPosition != Input.mousePosition )
				{
					sm_isMove = true;
				}
				else
				{
					sm_isMove = false;
				}
				
				m_lastPosition = Input.mousePosition;
			}
			else
			{
				// Releasing the button always clears movement.
				sm_isMove = false;
			}
		}
	}

	///////////////////////////////
	//
	//	最終処理
	//
	///////////////////////////////
	protected override void LateUpdate()
	{
		base.LateUpdate();
	}
	///////////////////////////////
	//
	//	固定処理
	//
	///////////////////////////////
	protected override void FixedUpdate()
	{
		base.FixedUpdate();
	}

	//========================
	// 関数
	//========================
	///////////////////////////////
	//
	//	インプット開始確認
	//
	///////////////////////////////
	static public bool IsBegan()
	{
		// Only the first touch, or the left mouse button, is checked here and in the queries
		// below.
		if( sm_platform == RuntimePlatform.Android || sm_platform == RuntimePlatform.IPhonePlayer )
		{
			// スマートフォン
			if( Input.touchCount > 0 )
			{
				if( Input.GetTouch(0).phase == TouchPhase.Began )
				{
					return true;
				}
			}
		}
		else
		{
			// マウスクリック
			if( Input.GetMouseButtonDown(0) == true )
			{
				return true;
			}
		}
		return false;
	}
	///////////////////////////////
	//
	//	インプット終了確認
	//
	///////////////////////////////
	static public bool IsEnd()
	{
		if( sm_platform == RuntimePlatform.Android || sm_platform == RuntimePlatform.IPhonePlayer )
		{
			// スマートフォン
			if( Input.touchCount > 0 )
			{
				if( Input.GetTouch(0).phase == TouchPhase.Ended )
				{
					return true;
				}
			}
		}
		else
		{
			// マウスクリック
			if( Input.GetMouseButtonUp(0) == true )
			{
				return true;
			}
		}
		return false;
	}
	///////////////////////////////
	//
	//	インプット長押し確認
	//
	///////////////////////////////
	static public bool IsStationary()
	{
		if( sm_platform == RuntimePlatform.Android || sm_platform == RuntimePlatform.IPhonePlayer )
		{
			// スマートフォン
			if( Input.touchCount > 0 )
			{
				// Moved counts as well, so this is true for any first touch held past its Began
				// frame.
				if( Input.GetTouch(0).phase == TouchPhase.Stationary || Input.GetTouch(0).phase == TouchPhase.Moved )
				{
					return true;
				}
			}
		}
		else
		{
			// マウスクリック
			if( Input.GetMouseButton(0) == true )
			{
				return true;
			}
		}
		return false;
	}
	///////////////////////////////
	//
	//	インプット移動中確認
	//
	///////////////////////////////
	static public bool IsMove()
	{
		if( sm_platform == RuntimePlatform.Android || sm_platform == RuntimePlatform.IPhonePlayer )
		{
			// スマートフォン
			if( Input.touchCount > 0 )
			{
				if( Input.GetTouch(0).phase == TouchPhase.Moved )
				{
					return true;
				}
			}
		}
		else
		{
			// マウスクリック
			if( sm_isMove == true )
			{
				return true;
			}
		}
		return false;
	}
	///////////////////////////////
	//
	//	インプット情報の初期化
	//
	///////////////////////////////
	static public void ResetInput()
	{
		// Clears Unity's axis and button state, so queries in the same frame report no input.
		Input.ResetInputAxes();
	}
	///////////////////////////////
	//
	//	インプット数を取得
	//
	///////////////////////////////
	static public int GetInputCount()
	{
		// Returns the touch count on phones; with a mouse, the number of buttons 0 to 2 held, from
		// 0 to 3.
		if( sm_platform == RuntimePlatform.Android || sm_platform == RuntimePlatform.IPhonePlayer )
		{
			// スマートフォン
			return Input.touchCount;
		}

		// マウス用
		int count = 0;
		if( Input.GetMouseButton(0) == true )
		{
			++count;
		}
		if( Input.GetMouseButton(1) == true )
		{
			++count;
		}
		if( Input.GetMouseButton(2) == true )
		{
			++count;
		}
		return count;
	}
	static public Vector3 GetInputScreenPosition()
	{
		Camera camera	= M_CameraMain;
		// Returns Vector3.zero until Start has found the camera.
		if( camera == null ) { return Vector3.zero; }
		
		if( sm_platform == RuntimePlatform.Android || sm_platform == RuntimePlatform.IPhonePlayer )
		{
			// スマートフォン
			if( Input.touchCount > 0 )
			{
				// The touch point is converted to world space through the camera; with no touch
				// the result is Vector3.zero.
				return camera.ScreenToWorldPoint( Input.GetTouch(0).position );
			}
			return Vector3.zero;
		}
		
		// マウスクリック
		return camera.ScreenToWorldPoint(Input.mousePosition);
	}
}
