/*
 * Builds and refreshes a paged monster book list. m_CreateListItem instantiates twenty row prefabs
 * under this object and lets the grid lay them out. UpdateMonsterBook then loads one page of
 * master monsters of a type and merges in ownership flags from SocialHelper. It shows only as many
 * rows as the page needs and passes each visible cell to NGUIMonsterBookBase.m_SetParam.
 * NGUIMonsterBookParent holds the cells of one row, and s_Book carries each cell's enable, owned
 * and check flags. m_CreateListItem must run first, because UpdateMonsterBook indexes the children
 * it creates.
 */
using UnityEngine;
using System.Collections.Generic; // Dictionary
using System.Linq; //sum
using JsonFx.Json;
using System;

/// <summary>
/// NGUIモンスター図鑑.
/// </summary>
[System.Serializable]
public class NGUIMonsterBook : MonoBehaviour 
{
    /// <summary>The panel.</summary>
    public UIPanel panel;
	/// <summary>The m_delegate.</summary>
	public GameObject m_delegate;
	/// <summary>The m_draggable_panel.</summary>
	public UIDraggablePanel m_draggable_panel;
	/// <summary>The m_grid.</summary>
	public UIGrid m_grid;
	/// <summary>ScrollBar.</summary>
	public NGUIScrollbar nguiScrollBar;

	/// <summary>GameObject生成ページ数.</summary>
	public int m_PageCount
	{
		// Integer division plus one. For example, with a per-page value of 20, 45 monsters give 45
		// / 20 + 1 = 3 pages.
		get{ return m_MonsterDataCount / ProjectData.MONSTER_BOOK_PER_PAGE + 1; }
	}

	/// <summary>マスターモンスター数.</summary>
	int m_MonsterDataCount;
	SceneManager sceneManager;
	SocialHelper socialHelper;
	private void Awake()
	{
		sceneManager	= SingleObject<SceneManager>.instance;
		socialHelper = SingleObject<SocialHelper>.instance;
	}

	/// <summary>
	/// リストのGameObject作る.
	/// </summary>
	public void m_CreateListItem()
	{
        // Twenty rows are created once. UpdateMonsterBook calls GetChild for each row it needs, so
        // one page must fit within this many rows.
        int max_page = 20;
		Vector2 size = Vector2.zero;
		Vector3 pos = Vector3.zero;

        for (int i = 0; i < max_page; i++)
        {
            GameObject BookParent = Instantiate(Resources.Load("Prefab/NGUI/common/MonsterBookParent")) as GameObject;
            BookParent.transform.parent = transform;
			pos = Vector3.zero;
			// Each row sits at z -50 in front of its parent; x and y are left at zero for the grid
			// to set.
			pos.z = -50f;
            BookParent.transform.localPosition = pos;
            BookParent.transform.localScale = NGUIHelper.g_Scale1;
            BookParent.name = "BookParent" + i;
            NGUIHelper.g_SetUILayer(BookParent, E_LayerTags.cUIObjectLayer);
        }
		
		// Asks the UIGrid to re-lay out its children on its next update, so the rows do not stay
		// stacked at the origin.
		m_grid.repositionNow = true;

		m_draggable_panel.RestrictWithinBounds(true);

		pos = m_grid.transform.localPosition;
		pos.y = 7.5f;
		m_grid.transform.localPosition = pos;

		m_draggable_panel.gameObject.layer = (int)E_LayerTags.cUIObjectLayer;
        gameObject.layer = (int)E_LayerTags.cUIObjectLayer;
	}

	/// <summary>
	/// リスト情報更新.
	/// </summary>
	public void UpdateMonsterBook( bool _isScrollInit, int _page = 1, int _type = 0)
	{
		//所有している_page情報を取る.
		MasterMonsterData m_MasterMonsterData = new MasterMonsterData();
        
        //マスターデータの全体数計算.
		m_MonsterDataCount = m_MasterMonsterData.m_GetMonsterCount(_type);

		//マスターデータのリスト情報.
		List<MasterMonsterData.s_Monster> monsterList = m_MasterMonsterData.m_GetMonsterList(_type, _page, ProjectData.MONSTER_BOOK_PER_PAGE);
		
        // Rounds the page size up to rows of five. For example, 12 monsters give 2 full rows plus
        // 1 partial row, so 3 rows.
        int Line = (monsterList.Count / 5) + (monsterList.Count % 5 > 0 ? 1 : 0);
		
		//持っているモンスター情報を取る
		Dictionary<int, NGUIMonsterBookBase.s_Book> _hasBook = new Dictionary<int, NGUIMonsterBookBase.s_Book>();
		foreach(KeyValuePair<int, bool> _bookList in SingleObject<SocialHelper>.instance.m_MonsterBookContainer)
		{
			NGUIMonsterBookBase.s_Book m_book = new NGUIMonsterBookBase.s_Book();

			// Every id present in the container counts as enabled, even when its value is false.
			// Such entries show the monster but in the not-owned style, because get_flag carries
			// the stored value.
			m_book.enable = true;

			m_book.get_flag = _bookList.Value;
			
			_hasBook.Add(_bookList.Key, m_book);
		}

		//Statusで必要な分activeしておく.
		for( int i = 0; i < Line; i++ )
		{
			// Rows are activated before GetComponentsInChildren runs, because that call skips
			// inactive objects by default and would otherwise miss rows hidden by an earlier,
			// shorter page.
			transform.GetChild(i).active = true;
		}

		//小BoxすべてActive(False）に.
        NGUIMonsterBookParent[] m_MonsterBoxs = transform.GetComponentsInChildren<NGUIMonsterBookParent>();
		// A single running index walks through monsterList across all rows, so the first row's
		// cells take entries 0 to 4, the next row continues from 5, and so on.
		int m_ListNumber = 0;

        for (int i = 0; i < m_MonsterBoxs.Length; i++)
        {
            if (i < Line)
            {
                m_MonsterBoxs[i].gameObject.SetActiveRecursively(true);
                foreach (NGUIMonsterBookBase item in m_MonsterBoxs[i].m_ChildItem)
                {
					//Mast情報の個数以下であれば設定.
					if( m_ListNumber < monsterList.Count )
					{
						item.gameObject.SetActiveRecursively(true);

						//Blockリセット.
						item.m_block.gameObject.SetActiveRecursively(false);

						item.name = monsterList[m_ListNumber].name;

						int _id = monsterList[m_ListNumber].id;

						NGUIMonsterBookBase.s_Book status;
						if (_hasBook.ContainsKey(_id))
						{
							status = _hasBook[_id];
						}
						else
						{
							// An id missing from the container gets a default s_Book with every
							// flag false, so the cell shows the no-monster placeholder.
							status = new NGUIMonsterBookBase.s_Book();// デフォルト
						}

						// The debug switch forces every entry on, even unseen ones.
						if(SingleObject<DebugManager>.instance.m_MonsterBookFree)
						{
							status.enable = true;
						}

                        item.m_SetParam(m_delegate, monsterList[m_ListNumber], status);
                    }
                    else
                    {
                        //余った分非表示.
                        item.gameObject.SetActiveRecursively(false);
                    }
                    // The index also advances for hidden cells, which keeps the mapping from cell
                    // to entry fixed within a row.
                    m_ListNumber++;
                }
            }
            else
            {
                // Rows past the needed count are hidden, together with all of their cells.
                m_MonsterBoxs[i].gameObject.SetActiveRecursively(false);
            }
		}
		
		//スクロールバー取得.
		nguiScrollBar.ListManager = transform.parent;

		//スクロールする場合は、一度だけInitできるように.
		if(!_isScrollInit)
		{
			//判定格納用用変数.
			if (ProjectData.g_iOSPosition)
			{
				StartCoroutine(nguiScrollBar.Initialize(612));
			}
			else
			{
				StartCoroutine(nguiScrollBar.Initialize(458));
			}
		}
	}

	private void OnDestroy()
	{
		panel = null;
		m_delegate = null;
		m_draggable_panel = null;
		m_grid = null;
		nguiScrollBar = null;
	}
}

/// <summary>
/// NGUIモンスター図鑑ベース.
/// </summary>
[System.Serializable]
public class NGUIMonsterBookBase : MonoBehaviour 
{
    /// <summary>The m_monster_icon.</summary>
    public GameObject m_monster_icon;
    /// <summary>The m_new mark.</summary>
    public Transform m_newMark;

	/// <summary>
	/// 新規NEWマークスプライト
	/// </summary>
	public UISprite newMark;
	
	/// <summary>The select_button.</summary>
	public UIButtonMessage m_select_button;
    /// <summary>The m_ attribute.</summary>
    public UISprite m_Attribute;
    /// <summary>The m_block.</summary>
    public UISprite m_block;
    /// <summary>The m_no_monter.</summary>
    public UISprite m_no_monter;
    /// <summary>The m_rare board.</summary>
    public NGUIRareBoard m_RareBoard;
    /// <summary>The m_monster_id.</summary>
    public int m_monster_id;

	/// <summary>
	/// Holds the flags from the latest m_SetParam call; later checks in that call read from this
	/// copy.
	/// </summary>
	public s_Book m_bookStatus;

	SocialHelper socialHelper;
	SceneManager sceneManager;
	private void Awake()
	{
		socialHelper = SingleObject<SocialHelper>.instance;
		sceneManager = SingleObject<SceneManager>.instance;
	}

	/// <summary>
	/// パラメーター設定
	/// </summary>
	/// <param name="_delegate">_delegate.</param>
	/// <param name="_monster_data">_monster_data.</param>
	/// <param name="_book">_book.</param>
	public void m_SetParam(GameObject _delegate, MasterMonsterData.s_Monster _monster_data, s_Book _book)
	{
		m_bookStatus = _book;

		// _delegate must carry a SceneMonsterBook. Each call appends this cell's NEW sprite to
		// that scene's newMarkList.
		_delegate.GetComponent<SceneMonsterBook>().newMarkList.Add(newMark);
		
		//男前BOOK情報が所有状態であれば魔物が出現.
		bool is_enable = m_bookStatus.enable;
		
		//モンスターを出現設定.
		m_monster_icon.gameObject.SetActiveRecursively(is_enable);

		//属性を出現設定.
		m_Attribute.gameObject.SetActiveRecursively(is_enable);
		
		//レアボードを出現設定.
		m_RareBoard.gameObject.SetActiveRecursively(is_enable);
		m_RareBoard.RareStarDisPosition(_monster_data.rarity, false);

		//Blockを出現設定.
		m_block.gameObject.SetActiveRecursively(is_enable);

		//FFを出現設定.
		m_no_monter.gameObject.SetActiveRecursively(!is_enable);

		//当たり判定.
		m_select_button.GetComponent<BoxCollider>().enabled = is_enable;

		m_select_button.target = _delegate;

		MasterMonsterData.s_Monster sData = _monster_data;
		

		if (is_enable){
			ManagerStatusProxy m_msp = new ManagerStatusProxy();

			m_msp.data = sData;
			m_monster_id = m_msp.data.id;
			
			//モンスター情報を表示.
			SingleObject<CacheManager>.instance.m_GetCacheMonsterIcon(m_msp, m_monster_icon, new Vector3(m_msp.data.list_icon_x, m_msp.data.list_icon_y + 14.0f, -30.0f), 0.6f, 1.0f);
			
			//Blockテスト.
			NGUIHelper.g_SetBlockType(m_block, m_msp.data.type_id);

			//属性テスト.
			NGUIHelper.g_GetDetailAttribute(m_Attribute, m_msp.data.type_id);

			//All消しとく.
			m_newMark.gameObject.SetActiveRecursively(false);
		
			//持っていない場合
			if( !m_bookStatus.get_flag )
			{
				// A revealed but unowned monster gets the alpha treatment with false; unrevealed
				// cells further down use true instead.
				NGUIHelper.g_SetSpriteAlpha(transform, false);

				//NEWマークを表示するかどうか
				if(!m_bookStatus.check_flag)
				{
					m_newMark.GetComponent<UISprite>().alpha = 1.0F;
				}
			}
			else
			{
				//モンスターを持っている
				NGUIHelper.g_SetSpriteColor(transform, Color.white);
			}


		}else{
			//All消しとく.
			NGUIHelper.g_SetSpriteAlpha(transform, true);
			m_newMark.gameObject.SetActiveRecursively(false);
		}
	}

	private void OnDestroy()
	{
		m_monster_icon = null;

		m_newMark = null;
		m_select_button = null;
		m_Attribute = null;
		m_block = null;
		m_no_monter = null;
		m_RareBoard = null;
	}

	/// <summary>
	/// Per-cell state. A default value has every flag false, which means hidden and not owned.
	/// </summary>
	public struct s_Book
	{
		public bool enable;
		public bool check_flag;
		public bool get_flag;
	}
}

/// <summary>
/// NGUIモンスター図鑑Parent.
/// </summary>
public class NGUIMonsterBookParent : MonoBehaviour
{
    /// <summary>The m_delegate.</summary>
    public GameObject m_delegate;
    /// <summary>The m_child item.</summary>
    public List<NGUIMonsterBookBase> m_ChildItem;

    /// <summary>
    /// Raises the destroy event.
    /// </summary>
    private void OnDestroy()
    {
        m_delegate = null;
        // Empties this row's cell list when the object is destroyed.
        m_ChildItem.Clear();
    }
}
