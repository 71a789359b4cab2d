//
// ベースシステム
//
// 制作日:2011/10/07
//
using UnityEngine;

// ベースシステムクラス
public class SystemBase<T> : MonoBehaviour
	where T : class
{
	//========================
	// 変数
	//========================
	static private T sm_instance;	// インスタンス

	//========================
	// unity関数
	//========================

	///////////////////////////////
	//
	//	ベースクラス用の仮想関数群
	//
	///////////////////////////////

	// 初期化
	protected virtual void Awake()
	{
	}
	// 開始
	protected virtual void Start()
	{
	}
	// 更新
	protected virtual void Update()
	{
	}
	protected virtual void LateUpdate()
	{
	}
	protected virtual void FixedUpdate()
	{
	}

	// 作成
	public static void Create( GameObject parent = null )
	{
		// Only the first call creates an object; later calls keep the existing instance, whatever
		// parent they pass.
		if( sm_instance == null )
		{
			GameObject obj = new GameObject();
			if( parent != null )
			{
				obj.transform.parent    = parent .transform; 
			}
			// T is the deriving component class itself, as in SystemInput :
			// SystemBase<SystemInput>, so the added component becomes the singleton.
			sm_instance = obj.AddComponent( typeof(T) ) as T;
			DontDestroyOnLoad( obj );
		}
	}
	
	// インスタンス取得
	public static T Instance
	{
		// Null until Create has run.
		get { return sm_instance; }
	}

}
