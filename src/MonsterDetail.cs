/*
 * Keeps one persistent holder for a detail-view model and an evolution model, used through static
 * methods. Start clears old children, creates the MyPageObject and EvolutionObject parents under
 * the singleton, and keeps the object across scene loads. Every static method first calls
 * g_CheckChildObject to restore those references by child name. g_SetMonsterModel destroys the
 * previous detail model, parents the new one and stores it under the first eight characters of its
 * name. m_ResetDetail then hides or destroys it, and g_CheckCreateDetail reactivates it while that
 * key is still stored; the evolution parent is filled and emptied separately.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// MD　モンスター詳細スクリプト
/// </summary>
public class MonsterDetail : SingleObject<MonsterDetail>
{
	/// <summary>最後に再生していたGameObject(Model)</summary>
	public static GameObject m_lastCheckModel = null;
	/// <summary>自分自身のTransform</summary>
	public static	Transform	m_myTransform = null;
	/// <summary>マイページ用詳細マンドレイクの親オブジェクト</summary>
	public static GameObject m_MyPageObject;
	/// <summary>進化確認ダイアログの子にマンドレイクを被せるときに紐付けをする親オブジェクト</summary>
	public static GameObject m_EvolutionObject;

	/// <summary>Monster名を格納しチェック用スクリプトをくっつけとくもの表</summary>
	private static Dictionary<string, Transform> m_CheckModelContainer = new Dictionary<string, Transform>();

	/// <summary>
	/// 現在あるものを消す
	/// </summary>
	void m_ClearObject()
	{
		// Destroy is deferred to the end of the frame, so the child count stays fixed while this
		// loop runs and every child is visited.
		for(int i=0; i<transform.GetChildCount(); i++)
		{
			Destroy(transform.GetChild(i).gameObject);
			m_MyPageObject = null;
			m_EvolutionObject = null;
		}
	}
	
	/// <summary>
	/// 初期化
	/// </summary>
	void Start()
	{
		// 現在あるものを消す
		m_ClearObject();

		// 詳細Monsterの親オブジェクトを作成
		m_MyPageObject = new GameObject("MyPageObject");
		// Both parents sit at the local origin with unit scale, so a model placed under them keeps
		// its own local position and scale.
		m_MyPageObject.transform.parent = SingleObject<MonsterDetail>.instance.transform;
		m_MyPageObject.transform.localScale = Vector3.one;
		m_MyPageObject.transform.localPosition = Vector3.zero;
		
		// 進化演出用の親オブジェクトを作成
		m_EvolutionObject = new GameObject("EvolutionObject");
		m_EvolutionObject.transform.parent = SingleObject<MonsterDetail>.instance.transform;
		m_EvolutionObject.transform.localScale = Vector3.one;
		m_EvolutionObject.transform.localPosition = Vector3.zero;
		m_myTransform = SingleObject<MonsterDetail>.instance.transform;
		
		// The parents and any models under them survive scene changes, which lets the static
		// references stay valid across scenes.
		DontDestroyOnLoad(this.gameObject);
	}
	
	/// <summary>
	/// マンドレイク詳細再生親がなかったら作成
	/// </summary>
	static void g_CheckChildObject()
	{
		// Each reference is looked up only when null. Find relies on Start having created children
		// with exactly these names.
		if(m_myTransform == null)	m_myTransform = SingleObject<MonsterDetail>.instance.transform;
		if(m_MyPageObject == null)	m_MyPageObject = m_myTransform.Find("MyPageObject").gameObject;
		if(m_EvolutionObject == null)	m_EvolutionObject = m_myTransform.Find("EvolutionObject").gameObject;
	}
	
	/// <summary>
	/// ポジションオブジェクトに作成しているマンドレイクを紐付け
	/// </summary>
	/// <param name="_Model">Model.</param>
	public static void g_SetEvolutionModel(Transform _Model)
	{
		g_CheckChildObject();
		_Model.parent = m_EvolutionObject.transform;
	}
	
	/// <summary>
	/// ポジションオブジェクトに作成しているマンドレイクを削除
	/// </summary>
	public static void g_ResetEvolutionModel()
	{
		g_CheckChildObject();
		Transform myMonsterObj = m_EvolutionObject.transform;
		for(int i=0; i<myMonsterObj.GetChildCount(); i++)
		{
			Destroy(myMonsterObj.GetChild(i).gameObject);
		}
	}

	/// <summary>
	/// マンドレイク再生処理(演出先)
	/// </summary>
	/// <param name="_ResourceName">選択マンドレイク</param>
	public static bool g_CheckCreateDetail(string _ResourceName)
	{
		// Returns true only when the key was stored by g_SetMonsterModel and its model still
		// exists. In that case every child of MyPageObject is reactivated and the model becomes
		// m_lastCheckModel.
		g_CheckChildObject();
		
		// 詳細モンスター表示スクリプトかもしれないもの(m_CheckModelContainer)にStringが所属していなかったら”false”を返す
		if(!m_CheckModelContainer.ContainsKey(_ResourceName))
		{
			return false;
		}

		// Stringをキーにしたモンスターが設定されていなかったら（Transform）がNullの場合もありうる 
		if(m_CheckModelContainer[_ResourceName] == null)
		{
			// Unity's overloaded == treats a destroyed Transform as null. A model destroyed
			// elsewhere therefore loses its stale key here, and the caller gets false.
			m_CheckModelContainer.Remove(_ResourceName);
			return false;
		}
		
		// 詳細モンスターを再生（真）
		m_StartDetail();

		// m_StartDetail activates all children of MyPageObject, not only this key's model.
		m_lastCheckModel = m_CheckModelContainer[_ResourceName].gameObject;
		return true;
	}

	/// <summary>
	/// マンドレイク再生処理(演出先)
	/// </summary>
	/// <param name="_Model">Model.</param>
	public static void g_SetMonsterModel(Transform _Model)
	{
		g_CheckChildObject();

		Transform myMonsterObj = m_MyPageObject.transform;

		// 既存のマンドレイクを削除
		if(myMonsterObj.GetChildCount() > 0)
		{
			for(int i=0; i<myMonsterObj.GetChildCount(); i++)
			{
				Destroy(myMonsterObj.GetChild(i).gameObject);
			}
		}
		// After this clear the container holds at most the one new entry. The model is parented
		// but not activated here. Its key is the first eight characters of its name, so ABCDEFGH_X
		// gives ABCDEFGH, and a name shorter than eight characters makes Substring throw.
		m_CheckModelContainer.Clear();
		
		// 出したいモンスターを設定
		_Model.parent = myMonsterObj;

		// Model名の先頭8文字をキーにする
		string folderName = _Model.name.Substring(0, 8);

		// 詳細モンスターを表示スクリプトかもしれないものに(m_CheckModelContainer)にStringを格納する
		m_CheckModelContainer.Add(folderName, _Model);
	}

	/// <summary>
	/// 詳細モンスターを再生（真）
	/// </summary>
	private static void m_StartDetail()
	{
		g_CheckChildObject();
		
		// 詳細モンスター親を定義
		Transform myMonsterObj = m_MyPageObject.transform;

		// 詳細モンスター親に子がいなかったら何もしない
		if(myMonsterObj.GetChildCount() < 1)return;
		
		// 子を全てアクティブにする
		for(int i=0; i<myMonsterObj.GetChildCount(); i++)
		{
			// Reactivates the model that m_ResetDetail hid without destroying.
			myMonsterObj.GetChild(i).gameObject.SetActiveRecursively(true);
		}
	}
	
	/// <summary>
	/// 詳細モンスターリセットトリガー
	/// </summary>
	/// <param name="_destroyFlag">If set to <c>true</c> destroy flag.</param>
	public static void m_ResetDetail(bool _destroyFlag = false)
	{
		g_CheckChildObject();
		
		// 詳細モンスターの再生かもしれない親を定義
		Transform	myMonsterObj = m_MyPageObject.transform;
		
		// 詳細モンスターの再生かもしれない親に子が居ないなら返す
		if(myMonsterObj.GetChildCount() < 1)return;
		
		// 子を削除、または非アクティブにする
		Transform[] childs = GetFirstChilds(myMonsterObj).ToArray();
		// Children are copied to an array first. With false they are only hidden and the container
		// keeps its key, so g_CheckCreateDetail can show them again. With true they are destroyed
		// and the container is cleared.
		for(int i = 0;i < childs.Length;i++)
		{
			if(_destroyFlag)
			{
				Destroy(childs[i].gameObject);
			}
			else
			{
				childs[i].gameObject.SetActiveRecursively(false);
			}
		}
		
		if(_destroyFlag)
		{
			m_CheckModelContainer.Clear();
		}
	}
	
	/// <summary>
	/// Gets the first child fo the specific parent.
	/// </summary>
	/// <returns>The first child.</returns>
	/// <param name="parent">Parent.</param>
	public static IEnumerable<Transform> GetFirstChilds(Transform parent)
	{
		foreach (Transform child in parent)
			yield return child;
	}

	private void OnDestroy()
	{
		m_MyPageObject = null;
		m_EvolutionObject = null;
		m_myTransform = null;
		m_lastCheckModel = null;

		// The Unity bool conversion skips entries whose models were already destroyed.
		foreach (var t in m_CheckModelContainer.Values)
		{
			if (t) Destroy(t.gameObject);
		}		

		m_CheckModelContainer.Clear();
	}
}
