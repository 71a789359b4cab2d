/*
 * Builds the scrollable friend list under m_contents. m_RaidInitialize chooses which friends to
 * list for a raid and passes them to Initialize. Initialize sets the scene mode, hides all
 * existing rows, and then reuses or instantiates a row named Friend_<user_id> for each valid
 * friend. It lays the rows out and sizes the contents collider. Exceptions are reported through
 * SocialHelper and logged, not rethrown.
 */
using UnityEngine;
using System.Collections.Generic;

/// ---------------->>
/// サイズ確認済
/// ---------<<
public class NGUIFriendListManager : MonoBehaviour {

	// 現在開いているSceneがクエスト関連のSceneなのかを取得する
	public enum SCENE
	{
		QUEST = 0,
		FRIEND = 1,
		RAID = 2,
	};
	
	/// <summary>
	/// Set by Initialize and passed to each row's m_SetParam.
	/// </summary>
	public SCENE m_Scene;
	// delegate化する必要のあるスクリプト
	public GameObject			m_delegate;

	// 動的生成する際の親オブジェクト
	public Transform			m_contents;

	// 自身の当たり判定
	public BoxCollider contentsCollider;

	// 親のスクリプト側のメソッド名左右のボタンで動作が良くなるようにする
	public string LeftFunctionName;
	public string RightFunctionName;


	public float contentsAddSize;
	
	
	// フレンドリストクラス
	public List<NGUIQuestFriend>	M_friendList = new List<NGUIQuestFriend>();


	private SocialHelper socialHelper;
	/// <summary>
	/// With fewer than two raid members, the first ten friends in dictionary order are listed.
	/// Otherwise only members who are also friends are listed, each once.
	/// </summary>
	public void m_RaidInitialize(SocialRaidCheckState _RaidCheckState)
	{
		// 開始時にキャッシュする
		if(socialHelper == null)
			socialHelper = SingleObject<SocialHelper>.instance;

		DebugManager.G_SetDebugWarning("_RaidCheckState.member.Length : " + _RaidCheckState.member.Length);

		List<SocialFriendData> _friendList = new List<SocialFriendData>();

		// メンバーが2人未満であれば、10までフレンド枠を表示する
		if(_RaidCheckState.member.Length < 2)
		{
			int count = 0;
			foreach(SocialFriendData friend in socialHelper.m_FriendList.Values)
			{
				// The check runs before each add, so at most 10 friends are taken.
				if(count > 9) { break; }
				_friendList.Add(friend);
				count++;
			}
		}
		else
		{
				DebugManager.G_SetDebugWarning("pass : 1");

			foreach(int memberID in _RaidCheckState.member)
			{
				DebugManager.G_SetDebugWarning("member : " + memberID );
				// Members missing from the friend dictionary are skipped, and a repeated member ID
				// is added only once.
				if(socialHelper.m_FriendList.ContainsKey(memberID) && !_friendList.Contains(socialHelper.m_FriendList[memberID]))
					_friendList.Add(socialHelper.m_FriendList[ memberID ]);
			}

			DebugManager.G_SetDebugWarning("List : " + _friendList.Count );
		}

		Initialize(_friendList);
	}

	public void Initialize(List<SocialFriendData> _friendList)
	{
		try
		{
			DebugManager.G_SetDebugWarning("_friendList : " + _friendList.Count);
			
			// フレンド画面なのかを確認する
			if(SingleObject<SceneManager>.instance.m_PlayScene != e_Scene.SceneFriend)
			{
				//	ここで　リストの正体をみる。
				if(SingleObject<SceneManager>.instance.encountData != null){
					// Outside the friend scene, non-null encounter data means a raid; otherwise
					// the list is treated as a quest.
					m_Scene = NGUIFriendListManager.SCENE.RAID;
				}else{
					
					// クエストの場合
					m_Scene = NGUIFriendListManager.SCENE.QUEST;
				}
			}
			else
			{
				m_Scene = NGUIFriendListManager.SCENE.FRIEND;
			}
			
			// The list was just cleared, so the count check below passes whenever _friendList is
			// not empty. An empty input skips row building but still resizes the collider.
			M_friendList.Clear();

			// 親オブジェクトを所持していなかったら、取得する
			if( m_contents == null )
			{
				// The parent and collider are looked up only when none is assigned.
				m_contents = base.transform.Find( "Grid/Contents" ).transform;
			}
			if(contentsCollider == null)
			{
				contentsCollider = m_contents.GetComponent<BoxCollider>();
			}
			
			// Every existing row is hidden first. Rows with no matching friend in this call stay
			// hidden.
			for( int i=0; i<m_contents.childCount; ++i )
			{
				m_contents.GetChild(i).gameObject.SetActiveRecursively(false);
			}
			
			// ここでもう一度フレンド一覧を作っている
			if ( M_friendList.Count != _friendList.Count )
			{
				
				for( int i=0; i<_friendList.Count; ++i )
				{

					// Entries that are null, have no leader monster, have a leader monster_id
					// below 1 or are banned get no row.
					if(_friendList[i] == null)
					{
						DebugManager.G_SetDebugWarning("_friendList NULL");
						continue;
					}

					if( _friendList[i].leader_monster == null)
					{
						DebugManager.G_SetDebugWarning("_friendList NULL");
						continue;
					}

					// friends数を減らしてその分だけリストを作成する
					if( _friendList[i].leader_monster.monster_id < 1 )
					{
						continue;
					}
					
					// ban_user_flagがtrueの場合はスキャンを行わない
					if( _friendList[i].ban_user_flag )
					{
						continue;
					}
					
					// The row name is the lookup key, so a friend's existing row is reused rather
					// than created again.
					string     m_managerStatus = string.Format("Friend_{0}", _friendList[i].user_id) ;
					Transform  searchTarget = ( m_contents.FindChild(m_managerStatus) );
					
					// 取得できなかった場合は、作成する。
					if ( searchTarget     != null )
					{
						// Reused row: its status and friend data are refreshed in place.
						searchTarget.GetComponent<ManagerStatus>().status.m_SetFriendManagerStatusProxy(_friendList[i].leader_monster, true);
						searchTarget.GetComponent<NGUIQuestFriend>().m_FriendData = _friendList[i];
						M_friendList.Add( searchTarget.GetComponent<NGUIQuestFriend>() );
						
					}else{
						// prefabを生成する
						GameObject	_friendPrefab	= Instantiate( Resources.Load("Prefab/NGUI/common/FriendListItem") ) as GameObject;
						// 不必要なPanelを削除する
						if(_friendPrefab.GetComponent<UIPanel>() != null)
							Destroy(_friendPrefab.GetComponent<UIPanel>());
						// 親ステータスを継承させると、データでnilが来てもセットしてしまい完全に新しくステータスを上書きできないので訓練で始めて使うメソッドを作り上書きを可能にした
						_friendPrefab.GetComponent<ManagerStatus>().status.m_SetFriendManagerStatusProxy(_friendList[i].leader_monster, true);
						
						// New row: it is created from the prefab, given the friend data, parented
						// under m_contents and moved to that parent's UI layer.
						_friendPrefab.GetComponent<NGUIQuestFriend>().m_FriendData = _friendList[i];
						
						_friendPrefab.transform.parent					= m_contents;
						NGUIHelper.g_SetUILayer( _friendPrefab, (E_LayerTags)m_contents.gameObject.layer );
						M_friendList.Add( _friendPrefab.GetComponent<NGUIQuestFriend>() );
						// It is named after creation so that later calls find it with FindChild.
						_friendPrefab.name = m_managerStatus;
					}
					
				}
				// Rows start at y 290 and step down by 100, giving 290, 190, 90 and so on.
				float localPositionY = 5f * 58f;
				for( int i=0; i<M_friendList.Count; ++i )
				{
					if(i < _friendList.Count)
					{
						M_friendList[i].gameObject.SetActiveRecursively(true);
						M_friendList[i].managerStatus.status.m_SetFriendManagerStatusProxy(M_friendList[i].m_FriendData.leader_monster, true);
						M_friendList[i].transform.localScale		= Vector3.one;
						M_friendList[i].transform.localPosition 	= new Vector3( 0f, localPositionY, -80 );
						localPositionY							-= 100f;
						
						// 戻り値からフレンドの情報を生成する	
						M_friendList[i].m_SetParam(m_delegate, LeftFunctionName, RightFunctionName, m_Scene, ( m_Scene == SCENE.FRIEND ) );
					}
					else
					{
						M_friendList[i].gameObject.SetActiveRecursively(false);
					}
				}
			}
			
			// The size counts every child, hidden ones included. For example, with contentsAddSize
			// 100 and 5 children, the height is 600 and the center y is -250 + 300 = 50.
			contentsCollider.size = new Vector3(546, (m_contents.childCount * contentsAddSize) + 100, 1);
			contentsCollider.center = new Vector3( 0, (  (m_contents.childCount * (-contentsAddSize) ) / 2 ) + 300, 0 );
		}catch(System.Exception e){
			// Sends the method name and exception text through SocialHelper, then logs the error.
			StartCoroutine( SingleObject<SocialHelper>.instance.m_SendExceptionCode( (System.Reflection.MethodBase.GetCurrentMethod().Name), e.ToString() ));
			DebugManager.G_SetDebugError( e );
		}
	}

	/// <summary>
	/// Destroys every row under m_contents.
	/// </summary>
	public void ClearData()
	{
		foreach(Transform child in this.m_contents)
		{
			Destroy(child.gameObject);
		}
	}

	void	OnDestory()
	{
		M_friendList.Clear();
		m_delegate				= null;
		m_contents				= null;
		contentsCollider		= null;
		LeftFunctionName		= string.Empty;
		RightFunctionName		= string.Empty;
	}
}
