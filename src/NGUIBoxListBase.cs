/*
 * Builds and fills a scrolling grid of box slots that shows the player's monsters or items one
 * page (100 entries) at a time. CreateListItem makes enough row prefabs under "Contents" to cover
 * the box capacity plus 15, capped at 115 slots, then flattens every row's children into
 * M_ItemContainer in slot order. ResetList must run after that, because it indexes
 * M_ItemContainer. It works out which data entries fall on the current page, hides unused slots
 * through DisableBox or DisableItemBox, and hands each shown slot to the Update method for the
 * option's scene. When removeFlag is set, slot 0 is kept for the remove entry and data is shifted
 * one slot to the right.
 */
using UnityEngine;
using System.Linq;
using System.Collections.Generic;

[System.Serializable]
public class NGUIBoxListBase : MonoBehaviour {
    public Transform M_ListFoundation = null;
    public Transform M_Grid = null;
    /// <summary>
    /// Flat list of slot objects; index i is row * g_BoxListItemWidth + column. It is cleared and
    /// rebuilt on every CreateListItem call.
    /// </summary>
    public List<GameObject> M_ItemContainer = null;
    /// <summary>
    /// Row components. Rows are only ever added here and never removed, so the list keeps its
    /// largest size.
    /// </summary>
    public List<NGUIListItemParent> m_ListItemList = null;
    bool M_CheckCreateList = false;
    /// <summary>
    /// Number of data entries shown on the current page, set by ResetList.
    /// </summary>
    int m_ItemCount = 0;

    UserData userData = null;
    SceneManager sceneManager = null;
    SocialHelper socialHelper = null;
    SystemPlayerPrefs Prefs = null;
    /*-----------------------------------------------------------------------------------------------*/
    void Awake() {
        // Singletons are cached once; every fill method reads them, so nothing here works before
        // Awake has run.
        userData = SingleObject<UserData>.instance;
        sceneManager = SingleObject<SceneManager>.instance;
        socialHelper = SingleObject<SocialHelper>.instance;
        Prefs = SingleObject<SystemPlayerPrefs>.instance;
    }

    /// <summary>
    /// CreateListItem must come first so that M_ItemContainer exists before ResetList indexes it;
    /// pass false to build the slots without filling them.
    /// </summary>
    public void Initialize(m_SelectOption _option, bool _showFlag = true) {
        CreateListItem(_option.boxType);

        if (_showFlag) ResetList(_option);
    }

    public void CreateListItem(e_BoxListType _BoxListType = e_BoxListType.MonsterBox) {
        Vector3 _Pos = Vector3.zero;

        //總數是0開始算+15 ,那個爭的+15 是 空位+空行+空其項目 , 再圖表替換修真掉吧    
        int _HowMuchMonsterBox = ((_BoxListType == e_BoxListType.MonsterBox) ? userData.MonsterBoxCount : userData.ItemBoxCount) + 15;
        if (_HowMuchMonsterBox >= 115) _HowMuchMonsterBox = 115; //容器最多115 終止不退還空間錢

        // Rows still missing = whole rows for the slot count minus rows that already exist. The
        // float divide is truncated, so a partial row is dropped. For example, if the width is 5:
        // 47 slots give 9 rows, and with 4 rows already present 5 more are made. A zero or
        // negative result creates nothing.
        int _ProducedListRow = (int)((float)_HowMuchMonsterBox / (float)ProjectData.g_BoxListItemWidth) - m_ListItemList.Count;

        if (_ProducedListRow > 0) {
            GameObject _Object = (GameObject)Resources.Load("Prefab/NGUI/common/ListItemParent");
            Transform _Contents = this.transform.FindChild("Contents");

            for (int i = 0; i < _ProducedListRow; ++i) {
                GameObject _Clone = (GameObject)Instantiate(_Object);
                UIPanel _UIPanel = _Clone.GetComponent<UIPanel>();
                // In NGUI a widget is drawn by its nearest parent UIPanel; removing the clone's
                // own panel leaves the row under the list's panel.
                if (_UIPanel) Destroy(_UIPanel);

                _Clone.transform.parent = _Contents;
                _Pos = Vector3.zero;
                _Pos.z = -50;
                _Clone.transform.localPosition = _Pos;
                _Clone.transform.localScale = NGUIHelper.g_Scale1;
                // Assumes the prefab carries an NGUIListItemParent; the row is added in creation
                // order, which sets its row index below.
                m_ListItemList.Add(_Clone.GetComponent<NGUIListItemParent>());
            }
            _Object = null;
        }

        //ItemContainer Clear
        M_ItemContainer.Clear();

        for (int i = 0; i < m_ListItemList.Count; ++i) {
            NGUIListItemParent _ListItem = m_ListItemList[i];
            _ListItem.gameObject.name = string.Format("ListRow[{0}]", i);

            _Pos = Vector3.zero;
            // Rows are stacked 150 units apart going down, e.g. row 3 sits at y = -450.
            _Pos.y = i * -150; //每個間隔 OBJ 間隔 將5個 一行一行 分開 就是container 的增值 先跑垂直一行一行
            _ListItem.transform.localPosition = _Pos;

            for (int j = 0; j < _ListItem.m_ChildItem.Count; ++j) {
                NGUIBoxItemBase _Item = _ListItem.m_ChildItem[j];

                // The slot is named by its global index, e.g. row 2, column 3 with a width of 5
                // gives "13".
                _Item.gameObject.name = ((i * ProjectData.g_BoxListItemWidth) + j).ToString();
                _Item.transform.localScale = NGUIHelper.g_Scale1;
                // Every slot starts hidden; ResetList reactivates only the ones it fills.
                _Item.gameObject.SetActiveRecursively(false);
                // The default callback; UpdateEvolution may change it per slot, and the next
                // CreateListItem restores it.
                _Item.M_SelectButton.GetComponent<UIButtonMessage>().functionName = "SelectMonsterCallBack";
                M_ItemContainer.Add(_Item.gameObject);
            }
        }

        // force the grid to reposition
        transform.GetComponent<UIGrid>().repositionNow = true;

        // Pulls the scroll view back inside the content bounds, since the row count may have just
        // changed.
        M_ListFoundation.GetComponent<UIDraggablePanel>().RestrictWithinBounds(true);
    }

    /// <summary>
    /// Applies only the remove and mask state from ResetList without refilling any slots. Slot 0 is
    /// hidden while removeFlag is on, and the manager's remove button is shown instead.
    /// </summary>
    public void m_CheckRemoveOption(m_SelectOption _option) {
        M_ItemContainer[0].SetActiveRecursively((_option.removeFlag == true) ? false : true);

        M_ListFoundation.GetComponent<NGUIListManager>().m_RemoveButton.gameObject.SetActiveRecursively(_option.removeFlag);
        M_ListFoundation.GetComponent<NGUIListManager>().m_MaskButton.gameObject.SetActiveRecursively(_option.removeEnableFlag);
    }

    public void ResetList(m_SelectOption _option) {
        M_ItemContainer[0].SetActiveRecursively((_option.removeFlag == true) ? false : true);
        M_ListFoundation.GetComponent<NGUIListManager>().m_RemoveButton.gameObject.SetActiveRecursively(_option.removeFlag);
        M_ListFoundation.GetComponent<NGUIListManager>().m_MaskButton.gameObject.SetActiveRecursively(_option.removeEnableFlag);

        // Current page is 1-based. Total pages = (capacity - 1) / 100 + 1, so capacity 100 gives 1
        // page, 101 gives 2 and 250 gives 3.
        int _boxCurrentPage = (_option.boxType == e_BoxListType.ItemBox) ? userData.m_CurrentItemBoxPage : userData.m_CurrentMonsterBoxPage;
        int _totalPage = (((_option.boxType == e_BoxListType.ItemBox) ? userData.ItemBoxCount : userData.MonsterBoxCount) - 1) / 100 + 1;

        // Index of the first data entry on this page, e.g. page 2 starts at 100.
        int _pageItemSelect = (_boxCurrentPage - 1) * 100;
        int _MapCount = (_option.boxType == e_BoxListType.ItemBox) ? userData.ItemList.Count : userData.M_MonsterDic.Count;

        // Only the last page also shows entries owned beyond the box capacity. For example, with
        // capacity 150, 160 owned and page 2: the extra is 10 and the count is clamp(160 - 100, 0,
        // 110) = 60. On page 1 the extra is 0 and the count is clamp(160, 0, 100) = 100.
        int _addListCount = _totalPage != _boxCurrentPage ? 0 : Mathf.Max(0, _MapCount - ((_option.boxType == e_BoxListType.ItemBox) ? userData.ItemBoxCount : userData.MonsterBoxCount));
        m_ItemCount = Mathf.Clamp((_MapCount - _pageItemSelect), 0, 100 + _addListCount);

        // The first slot index that gets no data, limited to the number of slots that exist.
        int _notUseInUserBoxCount = m_ItemCount < M_ItemContainer.Count ? m_ItemCount : M_ItemContainer.Count;

        if (_option.boxType != e_BoxListType.ItemBox) {
            // Slots from that index onward are hidden; slots still inside the box capacity get
            // their empty-slot child shown again.
            DisableBox(_notUseInUserBoxCount);
        } else {
            DisableItemBox(_notUseInUserBoxCount);
        }

        // With removeFlag, slot 0 holds the remove entry, so slot i shows data entry pageStart + i
        // - 1; e.g. on page 1, slot 1 shows entry 0.
        int _removeIndex = (_option.removeFlag == true) ? 1 : 0;

        for (int i = _removeIndex; i < (m_ItemCount + _removeIndex); ++i) {

            int _itemSelectIndex = _pageItemSelect + i - _removeIndex;
            M_ItemContainer[i].gameObject.SetActiveRecursively(true);

            // Scenes without a case leave the slot active but do not fill it.
            switch (_option.scene) {
                case e_Scene.SceneMonsterBox:
                    UpdateMonsterBox(i, _itemSelectIndex, _option);
                    break;
                case e_Scene.SceneItemBox:
                    UpdateItemBox(i, _itemSelectIndex, _option);
                    break;
                case e_Scene.SceneLocation:
                    UpdateLocation(i, _itemSelectIndex, _option);
                    break;
                case e_Scene.SceneStrong:
                    UpdateStrong(i, _itemSelectIndex, _option);
                    break;
                case e_Scene.SceneEvolution:
                    UpdateEvolution(i, _itemSelectIndex, _option);
                    break;
                default:
                    break;
            }
        }
    }

    /// <summary>
    /// ElementAt walks the dictionary in enumeration order on each call, so slot order follows that
    /// order. During ListSelect, favorites cannot be picked, and monsters in a deck are marked Used
    /// and locked.
    /// </summary>
    public void UpdateMonsterBox(int _index, int _itemIndex, m_SelectOption _option) {
        NGUIBoxItemBase _box = M_ItemContainer[_index].GetComponent<NGUIBoxItemBase>();
        ManagerStatusProxy status = userData.M_MonsterDic.ElementAt(_itemIndex).Value;

        int _userMonsterId = status.user_monster_id;
        _box.m_UserMonsterId = _userMonsterId;
        _box.m_ActiveNewMark(Prefs.m_LoadNewMonster(_userMonsterId));
        _box.m_New.GetComponent<NGUISwitchColor>().Initialize();

        _box.m_ActiveEvolutionMark(false);
        UIButtonMessage _UIButtonMessage = _box.M_SelectButton.GetComponent<UIButtonMessage>();

        if (_option.sceneEvent == e_SceneEvent.ListSelect) {
            _UIButtonMessage.enabled = (status.favorite != true) ? true : false;
        } else {
            _UIButtonMessage.enabled = true;
        }


        if (userData.CheckMonsterUseInDeck(_userMonsterId)) {
            _box.M_UpdateBoxItem(true, e_DisableType.Used, e_IconType.Monster, _option.sortType);

            if (_option.sceneEvent == e_SceneEvent.ListSelect) {
                _UIButtonMessage.enabled = false;
            }

            // This resets every sprite under the whole list to white, not just this slot's
            // sprites.
            foreach (UISprite _allGray in GetComponentsInChildren<UISprite>()) {
                _allGray.color = Color.white;
            }
        } else {
            _box.M_UpdateBoxItem(false, e_DisableType.None, e_IconType.Monster, _option.sortType);

            // A slot in the selection list shows its 1-based position there, e.g. a monster at
            // index 2 shows 3; -1 clears the number.
            if ((_option.selectList != null) && (_option.selectList.Count > 0)) {
                int idx = _option.selectList.FindIndex(id => id == status.user_monster_id);
                if (idx < 0) {
                    _box.M_UpdateSellBoxItem(false, -1);
                } else {
                    _box.M_UpdateSellBoxItem(true, idx + 1);
                }

                foreach (UISprite _allGray in GetComponentsInChildren<UISprite>()) {
                    _allGray.color = Color.white;
                }
            } else {
                _box.M_UpdateSellBoxItem(false, -1);
            }
        }
    }

    /// <summary>
    /// Fills an item slot: the status is copied to the box and the icon is loaded from the cache at
    /// a fixed offset. Favorites are locked only during ListSelect.
    /// </summary>
    public void UpdateItemBox(int _index, int _itemIndex, m_SelectOption _option) {
        NGUIBoxItemBase _box = M_ItemContainer[_index].GetComponent<NGUIBoxItemBase>();
        ManagerItemStatusProxy status = userData.ItemList[_itemIndex];
        _box.M_managerItemStatus.status = status;

        _box.M_SetBoxItemActive(true, e_IconType.Item, e_MonsterSortType.Every);
        _box.m_ActiveNewMark(false);
        _box.m_ActiveEvolutionMark(false);

        SingleObject<CacheManager>.instance.m_GetCacheItemIcon(_box.M_managerItemStatus.status.resource_id, _box.M_ItemIcon, new Vector3(0, 14, -100), 1.0f);
        _box.M_UpdateBoxItem(false, e_DisableType.None, e_IconType.Item, e_MonsterSortType.Every);

        if (_option.sceneEvent == e_SceneEvent.ListSelect) {
            _box.M_SelectButton.GetComponent<UIButtonMessage>().enabled = (_box.M_managerItemStatus.status.favorite != true) ? true : false;
        }

        if ((_option.selectList != null) && (_option.selectList.Count > 0)) {
            int idx = _option.selectList.FindIndex(id => id == status.user_item_id);
            if (idx < 0) {
                _box.M_UpdateSellBoxItem(false, -1);
            } else {
                _box.M_UpdateSellBoxItem(true, idx + 1);
            }
        } else {
            _box.M_UpdateSellBoxItem(false, -1);
        }
    }

    /// <summary>
    /// For party placement: deck membership is checked against the deck in use and marked with the
    /// option's disableType. The slot is greyed and locked when m_CheckCostOver returns false for
    /// this monster's cost minus targetCost.
    /// </summary>
    public void UpdateLocation(int _index, int _itemIndex, m_SelectOption _option) {
        NGUIBoxItemBase _box = M_ItemContainer[_index].GetComponent<NGUIBoxItemBase>();
        ManagerStatusProxy status = userData.M_MonsterDic.ElementAt(_itemIndex).Value;

        int _userMonsterId = status.user_monster_id;
        _box.m_UserMonsterId = _userMonsterId;
        _box.m_ActiveNewMark(Prefs.m_LoadNewMonster(_userMonsterId));
        _box.m_New.GetComponent<NGUISwitchColor>().Initialize();
        _box.m_ActiveEvolutionMark(false);

        UIButtonMessage _UIButtonMessage = _box.M_SelectButton.GetComponent<UIButtonMessage>();

        if (userData.CheckMonsterUseInDeck(_userMonsterId, userData.M_UseDeck)) {
            _box.M_UpdateBoxItem(true, _option.disableType, e_IconType.Monster, _option.sortType);
        } else {
            _box.M_UpdateBoxItem(false, e_DisableType.None, e_IconType.Monster, _option.sortType);
        }
        _box.M_UpdateSellBoxItem(false, -1);

        if (userData.m_CheckCostOver(status.data.cost - _option.targetCost) == false) {
            SetEnable(_box, false);
        } else {
            SetEnable(_box, true);
        }
    }

    /// <summary>
    /// Checks run in order and the first match wins. A deck member is marked Used and can be picked
    /// only during TargetSelect. A unique monster is locked during TargetSelect. Otherwise the slot
    /// is locked only if it is the targetId monster (0 means no target), and it shows its selection
    /// number.
    /// </summary>
    public void UpdateStrong(int _index, int _itemIndex, m_SelectOption _option) {
        NGUIBoxItemBase _box = M_ItemContainer[_index].GetComponent<NGUIBoxItemBase>();
        ManagerStatusProxy status = userData.M_MonsterDic.ElementAt(_itemIndex).Value;

        int _userMonsterId = status.user_monster_id;
        _box.m_UserMonsterId = _userMonsterId;
        _box.m_ActiveNewMark(Prefs.m_LoadNewMonster(_userMonsterId));
        _box.m_ActiveEvolutionMark(false);
        _box.M_UpdateBoxItem(false, _option.disableType, e_IconType.Monster, _option.sortType);
        _box.m_New.GetComponent<NGUISwitchColor>().Initialize();

        if (userData.CheckMonsterUseInDeck(_userMonsterId)) {
            _box.M_UpdateBoxItem(false, e_DisableType.Used, e_IconType.Monster, _option.sortType);
            SetEnable(_box, _option.sceneEvent == e_SceneEvent.TargetSelect);
        } else if (status.IsUniqueMonster && _option.sceneEvent == e_SceneEvent.TargetSelect) {
            _box.M_UpdateBoxItem(false, e_DisableType.Unique, e_IconType.Monster, _option.sortType);
            SetEnable(_box, false);
        } else {
            if (_option.targetId > 0) {
                if (_option.targetId == _userMonsterId) {
                    SetEnable(_box, false);
                } else {
                    SetEnable(_box, true);
                }
            } else {
                SetEnable(_box, true);
            }

            if ((_option.selectList != null) && (_option.selectList.Count > 0)) {
                int idx = _option.selectList.FindIndex(id => id == _userMonsterId);
                if (idx < 0) {
                    _box.M_UpdateSellBoxItem(false, -1);
                } else {
                    _box.M_UpdateSellBoxItem(true, idx + 1);
                }
            } else {
                _box.M_UpdateSellBoxItem(false, -1);
            }
        }
    }

    /// <summary>
    /// Monsters without an evolution have every button in the slot pointed at
    /// MonsterDetailInfoEvent instead of the select callback, and the whole slot is tinted gray.
    /// </summary>
    public void UpdateEvolution(int _index, int _itemIndex, m_SelectOption _option) {
        NGUIBoxItemBase _box = M_ItemContainer[_index].GetComponent<NGUIBoxItemBase>();
        ManagerStatusProxy status = userData.M_MonsterDic.ElementAt(_itemIndex).Value;

        int _userMonsterId = status.user_monster_id;
        _box.m_UserMonsterId = _userMonsterId;
        _box.M_SetBoxItemActive(true, e_IconType.Monster, _option.sortType);
        _box.M_UIIcon.SetActiveRecursively(true);

        _box.M_UpdateBoxItem(false, e_DisableType.None, e_IconType.Monster, _option.sortType);

        _box.m_ActiveNewMark(Prefs.m_LoadNewMonster(_userMonsterId));
        _box.M_UpdateSellBoxItem(false, -1);

        bool _haveEvolution = status.m_HaveEvolution;
        foreach (UIButtonMessage _UIButtonMessage in _box.transform.GetComponentsInChildren<UIButtonMessage>()) {
            _UIButtonMessage.functionName = (_haveEvolution == false) ? "MonsterDetailInfoEvent" : "SelectMonsterCallBack";
        }

        // The evolve mark needs the evolution items, a level below max and an evolution path. When
        // it shows, it replaces the new mark.
        if (userData.m_CheckEvolutionItems(status.data.id) && (status.m_CheckMaxLevel() == false) && _haveEvolution) {
            _box.m_ActiveEvolutionMark(true);
            _box.m_ActiveNewMark(false);
        } else {
            _box.m_ActiveEvolutionMark(false);
        }

        _box.m_New.GetComponent<NGUISwitchColor>().Initialize();
        _box.m_Evolution.GetComponent<NGUISwitchColor>().Initialize();


        // gray out monsters that cannot evolve
        NGUIHelper.g_SetSpriteColor(_box.transform, _haveEvolution ? Color.white : Color.gray);
    }

    /// <summary>
    /// White means selectable and gray means locked; the tint and the button's enabled state are
    /// always set together.
    /// </summary>
    public void SetEnable(NGUIBoxItemBase box, bool enable) {
        Color _enableColor = enable ? Color.white : Color.gray;

        NGUIHelper.g_SetSpriteColor(box.transform, _enableColor);

        // disabled entries cannot be selected
        box.M_SelectButton.GetComponent<UIButtonMessage>().enabled = enable;
    }

    /// <summary>
    /// Clears the selection, mask and sell number on every slot and makes each one selectable and
    /// white again. Null slots are skipped.
    /// </summary>
    public void m_ResetStrongCheck(bool _CheckRemove, bool _CheckMask) {
        int _removeIndex = (_CheckRemove == true) ? 1 : 0;
        foreach (GameObject _object in M_ItemContainer) {
            if (_object == null) continue;

            NGUIBoxItemBase _box = _object.GetComponent<NGUIBoxItemBase>();
            _box.M_CheckSelect = false;
            _box.m_NoActiveMask();
            // -1 means not in the selection, the same value M_UpdateSellBoxItem is given when it
            // clears a slot.
            _box.M_CheckSellSelect = -1;

            _box.M_SelectButton.GetComponent<UIButtonMessage>().enabled = true;

            NGUIHelper.g_SetSpriteColor(_box.transform, Color.white);
        }
    }

    /// <summary>
    /// Clears the sell numbering on each slot without changing its look.
    /// </summary>
    public void M_ResetSellCheck() {
        foreach (GameObject _object in M_ItemContainer) {
            NGUIBoxItemBase _box = _object.GetComponent<NGUIBoxItemBase>();
            _box.M_CheckSellSelect = -1;
        }
    }

    /// <summary>
    /// Hides slots from the given index and shows the select button's first child on those still
    /// inside the capacity. On the last page, the limit is the capacity left on that page, plus 5
    /// extra slots when up to 4 monsters are over capacity, or 10 when 5 or more are. For example,
    /// capacity 150 and 153 owned gives i &lt; 50 + 5 = 55. On other pages the limit is i &lt;
    /// capacity and i &lt; 100.
    /// </summary>
    private void DisableBox(int _notUserBoxIndex) {
        int _bonesCount = userData.M_MonsterDic.Count - userData.MonsterBoxCount;
        bool _pasteBox = (_bonesCount > 0);
        int _pasteSlotNumber = (_bonesCount < 5) ? 5 : 10;
        int _page = (userData.MonsterBoxCount - 1) / 100 + 1;

        for (int i = _notUserBoxIndex; i < M_ItemContainer.Count; ++i) {
            M_ItemContainer[i].gameObject.SetActiveRecursively(false);

            if (_pasteBox) {
                if (_page == userData.m_CurrentMonsterBoxPage) {
                    if (i < userData.MonsterBoxCount - (_page - 1) * 100 + _pasteSlotNumber)
                        M_ItemContainer[i].GetComponent<NGUIBoxItemBase>().M_SelectButton.transform.GetChild(0).gameObject.SetActiveRecursively(true);
                } else {
                    if (i < userData.MonsterBoxCount && i < 100)
                        M_ItemContainer[i].GetComponent<NGUIBoxItemBase>().M_SelectButton.transform.GetChild(0).gameObject.SetActiveRecursively(true);
                }
            } else {
                if (_page == userData.m_CurrentMonsterBoxPage) {
                    if (i < userData.MonsterBoxCount - (_page - 1) * 100)
                        M_ItemContainer[i].GetComponent<NGUIBoxItemBase>().M_SelectButton.transform.GetChild(0).gameObject.SetActiveRecursively(true);
                } else {
                    if (i < userData.MonsterBoxCount && i < 100)
                        M_ItemContainer[i].GetComponent<NGUIBoxItemBase>().M_SelectButton.transform.GetChild(0).gameObject.SetActiveRecursively(true);
                }
            }

            // The child's sprite is always reset to white, whether or not it was shown.
            M_ItemContainer[i].GetComponent<NGUIBoxItemBase>().M_SelectButton.transform.GetChild(0).GetComponent<UISprite>().color = Color.white;
        }
    }

    /// <summary>
    /// Same rules as DisableBox, using the item list, item capacity and item page.
    /// </summary>
    private void DisableItemBox(int _notUserBoxIndex) {
        int _bonesCount = userData.ItemList.Count - userData.ItemBoxCount;
        bool _pasteBox = (_bonesCount > 0);
        int _pasteSlotNumber = (_bonesCount < 5) ? 5 : 10;
        int _page = (userData.ItemBoxCount - 1) / 100 + 1;

        for (int i = _notUserBoxIndex; i < M_ItemContainer.Count; ++i) {
            M_ItemContainer[i].gameObject.SetActiveRecursively(false);

            if (_pasteBox) {
                if (_page == userData.m_CurrentItemBoxPage) {
                    if (i < userData.ItemBoxCount - (_page - 1) * 100 + _pasteSlotNumber)
                        M_ItemContainer[i].GetComponent<NGUIBoxItemBase>().M_SelectButton.transform.GetChild(0).gameObject.SetActiveRecursively(true);
                } else {
                    if (i < userData.ItemBoxCount && i < 100)
                        M_ItemContainer[i].GetComponent<NGUIBoxItemBase>().M_SelectButton.transform.GetChild(0).gameObject.SetActiveRecursively(true);
                }
            } else {
                if (_page == userData.m_CurrentItemBoxPage) {
                    if (i < userData.ItemBoxCount - (_page - 1) * 100)
                        M_ItemContainer[i].GetComponent<NGUIBoxItemBase>().M_SelectButton.transform.GetChild(0).gameObject.SetActiveRecursively(true);
                } else {
                    if (i < userData.ItemBoxCount && i < 100)
                        M_ItemContainer[i].GetComponent<NGUIBoxItemBase>().M_SelectButton.transform.GetChild(0).gameObject.SetActiveRecursively(true);
                }
            }

            M_ItemContainer[i].GetComponent<NGUIBoxItemBase>().M_SelectButton.transform.GetChild(0).GetComponent<UISprite>().color = Color.white;
        }
    }

    void OnDestroy() {
        M_ListFoundation = null;
        M_Grid = null;

        // Destroys the slot and row objects through ClearResource so that none are left behind
        // when the list goes away.
        ClearResource.g_CheckDestroyObject(M_ItemContainer);
        ClearResource.g_CheckDestroyObject(m_ListItemList);
    }
    /*-----------------------------------------------------------------------------------------------*/

    public class m_SelectOption {
        /// <summary>
        /// Which Update method ResetList uses for each slot.
        /// </summary>
        public e_Scene scene;
        public e_SceneEvent sceneEvent;
        public bool removeEnableFlag;
        public e_DisableType disableType;
        public e_MonsterSortType sortType;
        /// <summary>
        /// User ids of the selected entries; the position in this list becomes the 1-based number
        /// shown on a slot.
        /// </summary>
        public List<int> selectList;
        /// <summary>
        /// 0 means no target; a positive id locks that monster in UpdateStrong.
        /// </summary>
        public int targetId;
        /// <summary>
        /// Subtracted from each monster's cost before the cost check in UpdateLocation.
        /// </summary>
        public int targetCost;

        /// <summary>
        /// Defaults: no event, no mask, no disable type, attribute sort, no selection and no
        /// target.
        /// </summary>
        public m_SelectOption(e_Scene _scene) {
            scene = _scene;
            sceneEvent = e_SceneEvent.None;
            removeEnableFlag = false;
            disableType = e_DisableType.None;
            sortType = e_MonsterSortType.Attribute;
            selectList = null;
            targetId = 0;
            targetCost = 0;
        }

        public e_BoxListType boxType {
            // Only the item box scene uses item data; every other scene uses monsters.
            get { return (scene == e_Scene.SceneItemBox) ? e_BoxListType.ItemBox : e_BoxListType.MonsterBox; }
        }

        public bool removeFlag {
            // Only the location scene reserves slot 0 for the remove entry.
            get { return scene == e_Scene.SceneLocation; }
        }
    }
}
