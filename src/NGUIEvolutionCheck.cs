/*
 * Runs the evolution confirmation screen. m_CreateMonster loads the current monster and its next
 * form as 3D models through the cache manager, fills the before and after EvolutionStatus panels,
 * shows the rupee and material boards, and settles m_EvolutionStatus. Model loading runs in
 * started coroutines. Their callbacks place each model and hand it to the SceneEvolution component
 * on m_DelegateObject, while the panels are filled at once. The reserved user item ids collect in
 * m_UseMaterialList. It relies on the singletons that Awake stores.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// 진화 확인 화면.
/// </summary>
public class NGUIEvolutionCheck : MonoBehaviour
{
    /// <summary>
    /// One stat panel; m_BaseStatus uses the ManagerStatus overload and m_NextStatus uses the proxy
    /// overload of m_SetParam.
    /// </summary>
    [System.Serializable]
    public class EvolutionStatus
    {
        // 몬스터 스테이터스.
        public UILabel m_Hp;
        public UILabel m_Attack;
        public UILabel m_Defence;

        // 몬스터 이름.
        public UILabel m_MonsterName;

        //  레벨.
        public NGUILevelBoard m_MonsterLv;

        // 개별 특성 레벨.
        public NGUILevelBoard m_AbilityLv;

        // 몬스터 속성.
        public UISprite m_attributre;

        // 몬스터 특성 이름.
        public UILabel m_abilityName;

        // 몬스터 최대 레벨.
        public UILabel m_maxLv;

        // 몬스터 속성 (전).
        public UISprite m_beforeBlock;

        // 몬스터 속성 (후).
        public UISprite m_afterBlock;

        /// <summary>
        /// 파라메터 세팅.
        /// </summary>
        /// <param name="_ms"></param>
        public void m_SetParam(ManagerStatus _ms, bool _AbilityActive)
        {
            m_Hp.text = _ms.status.monster_hp_value.ToString();
            m_Attack.text = _ms.status.monster_attack_value.ToString();
            m_Defence.text = _ms.status.monster_defense_value.ToString();
            m_MonsterName.text = _ms.status.data.name;
            m_abilityName.text = _ms.status.data.ability_name.ToString();

            // Both level boards take data.max_level as their cap, so the ability level is drawn
            // against the monster's max level too.
            m_MonsterLv.m_SetLevelValue(_ms.status.monster_level, _ms.status.data.max_level, 2, false, e_FontType.OutLine);
            m_AbilityLv.m_SetLevelValue(_ms.status.ability_level, _ms.status.data.max_level, 2, false, e_FontType.OutLine);

            NGUIHelper.g_GetDetailAttribute(m_attributre, _ms);
            // This overload sets only m_beforeBlock and the proxy overload sets only m_afterBlock,
            // so each panel fills its own block sprite.
            NGUIHelper.g_SetBlockType(m_beforeBlock, _ms.status.data.type_id);
            m_maxLv.text = "(Max Lv." + _ms.status.data.max_level + ")";
        }

        public void m_SetParam(ManagerStatusProxy _ms, ManagerStatus _basems, bool _AbilityActive)
        {
            m_Hp.text = _ms.monster_hp_value.ToString();
            m_Attack.text = _ms.monster_attack_value.ToString();
            m_Defence.text = _ms.monster_defense_value.ToString();
            m_MonsterName.text = _ms.data.name;
            m_abilityName.text = _ms.data.ability_name.ToString();

            m_MonsterLv.m_SetLevelValue(_ms.monster_level, _ms.data.max_level, 2, false, e_FontType.OutLine);
            // The ability level comes from the base monster, so the evolved panel keeps showing
            // the current ability level.
            m_AbilityLv.m_SetLevelValue(_basems.status.ability_level, _ms.data.max_level, 2, false, e_FontType.OutLine);

            NGUIHelper.g_GetDetailAttribute(m_attributre, _ms);
            NGUIHelper.g_SetBlockType(m_afterBlock, _ms.data.type_id);
            m_maxLv.text = "(Max Lv." + _ms.data.max_level + ")";
        }

        /// <summary>
        /// Called from the owner's OnDestroy to drop the widget references held by this panel.
        /// </summary>
        public void DestroyCallBack()
        {
            m_Hp = null;
            m_Attack = null;
            m_Defence = null;
            m_MonsterName = null;
            m_MonsterLv = null;
            m_AbilityLv = null;
            m_attributre = null;
            m_abilityName = null;
            m_beforeBlock = null;
            m_afterBlock = null;
        }
    }

    #region 変数クラス
    public GameObject m_DelegateObject;
    /// <summary>
    /// Holds the user_item_id of each owned item reserved as a material, rebuilt on every
    /// m_CreateMonster call.
    /// </summary>
    public List<int> m_UseMaterialList;

    // 素材 아이템 View 관련.
    public List<NGUIMaterialItem> m_MaterialItems;

    // 변화 전 몬스터 상태 표시.
    public EvolutionStatus m_BaseStatus;
    // 변화 후 몬스터 상태 표시.
    public EvolutionStatus m_NextStatus;

    // 진화 후 특성 이름.
    public UILabel m_AbilityName;

    // 진화 후 몬스터 이름.
    public UILabel m_NextMonsterName;

    // 진화 가능 여부 체크.
    public e_EvolutionStatus m_EvolutionStatus;

    // 持っているアイテム数
    public List<UILabel> m_itemPossession;

    // 소지 루피.
    public UILabel m_HaveRupee;
    // 진화에 소모되는 루피.
    public UILabel m_UseRupee;

    // 변화 재료 구조체.
    struct s_Material
    {
        /// <summary>
        /// item_id is the master item id, count is how many owned items share it, and enable turns
        /// true once an owned item is reserved for it.
        /// </summary>
        public int item_id;
        public int count;
        /// <summary>
        /// m_CreateMonster always sets this true, so the board shows the item icon and block rather
        /// than the question mark.
        /// </summary>
        public bool check_flag;
        public bool enable;
    }
    #endregion

    private UserData userData;
    private SceneManager sceneManager;
    private SocialHelper socialHelper;
    private CacheManager cacheManager;

    /// <summary>
    /// Fetches each shared singleton once, then puts fixed text into every possession label.
    /// </summary>
    void Awake()
    {
        if(userData == null)
        {
            userData = SingleObject<UserData>.instance;
        }

        if (socialHelper == null)
        {
            socialHelper = SingleObject<SocialHelper>.instance;
        }

        if (sceneManager == null)
        {
            sceneManager = SingleObject<SceneManager>.instance;
        }

        if (cacheManager == null)
        {
            cacheManager = SingleObject<CacheManager>.instance;
        }

        for (int i = 0; i < m_itemPossession.Count; i++)
        {
            m_itemPossession[i].text = "持有數";
        }
    }

    /// <summary>
    /// 파라메터 세팅.
    /// </summary>
    /// <param name="_ms"></param>
    public IEnumerator m_CreateMonster(ManagerStatus _ms)
    {
        // Starts as Evolution, and the checks below overwrite it in order, so LevelShortage wins
        // over RupeeShortage, which wins over NoEvolution.
        m_EvolutionStatus = e_EvolutionStatus.Evolution;

        // 변화 전 몬스터 생성.
        BattleQuestArrangeBase.g_SceneScaleType = SceneScaleType.Evolution;
        // The callback may run after the panels below are filled; it poses the model, keeps it
        // standing and gives it to SceneEvolution as BaseMonster.
        StartCoroutine(cacheManager.m_GetCacheMonster(_ms.status, delegate(GameObject _monster)
        {
            BattleQuestMonster monster = _monster.GetComponent<BattleQuestMonster>();
            MonsterDetail.g_SetEvolutionModel(_monster.transform);

            NGUIHelper.g_SetUILayer(_monster, E_LayerTags.c3d);
            _monster.transform.localPosition = Vector3.zero;
            _monster.transform.localRotation = Quaternion.identity;

            // Both branches replace the zero position set above with a per-platform offset.
            if (ProjectData.g_iOSPosition == true)
            {
                _monster.transform.localPosition = new Vector3(-0.46f, -0.78f, 0.42f);
            }
            else
            {
                _monster.transform.localPosition = new Vector3(-0.46f, 0.18f, 0.23f);
            }

            _monster.transform.Rotate(new Vector3(0, 90, 0));
            monster.AttachShadow();

            SceneManager.g_SetMonsterModelPosition(e_MonsterPositionType.ViewEvolution, monster);

            monster._Status = _ms.status;
            // 몬스터 애니모션 Stand 고정
            monster.SetAnimation(MonsterMotion.STAND, AnimMode.PLAY);

            m_DelegateObject.GetComponent<SceneEvolution>().BaseMonster = _monster;
        }));

        // 변화 전 몬스터 상태 표시.
        m_BaseStatus.m_SetParam(_ms, false);

        // 변화 후 몬스터 생성.

        // 진화 후 몬스터 상태 표시.
        ManagerStatusProxy msProxy = new ManagerStatusProxy();
        // Builds the evolved form from master data for next_monster_id; this proxy feeds the
        // second model, m_NextStatus and the rupee cost.
        msProxy.m_SetMasterData(_ms.status.data.next_monster_id, true);
        BattleQuestArrangeBase.g_SceneScaleType = SceneScaleType.Evolution;
        StartCoroutine(cacheManager.m_GetCacheMonster(msProxy, delegate(GameObject _monster)
        {
            BattleQuestMonster monster = _monster.GetComponent<BattleQuestMonster>();
            MonsterDetail.g_SetEvolutionModel(_monster.transform);

            NGUIHelper.g_SetUILayer(_monster, E_LayerTags.c3d);
            _monster.transform.localPosition = Vector3.zero;
            _monster.transform.localRotation = Quaternion.identity;

            if (ProjectData.g_iOSPosition == true)
            {
                _monster.transform.localPosition = new Vector3(-0.37f, -2.76f, 0.43f);
            }
            else
            {
                _monster.transform.localPosition = new Vector3(-0.37f, -2.15f, 0.23f);
            }

            _monster.transform.Rotate(new Vector3(0, 90, 0));
            monster.AttachShadow();

            SceneManager.g_SetMonsterModelPosition(e_MonsterPositionType.ViewEvolution, monster);

            monster._Status = msProxy;
            monster.SetAnimation(MonsterMotion.STAND, AnimMode.PLAY);

            // Only the evolved model is tinted black before it is handed over as EvoMonster.
            monster.SetColor(Color.black);

            m_DelegateObject.GetComponent<SceneEvolution>().EvoMonster = _monster;
        }));

        m_NextStatus.m_SetParam(msProxy, _ms, true);

        // 변화 후 몬스터 이름.
        m_NextMonsterName.text = msProxy.data.name;

        // 진화 특성 이름.
        m_AbilityName.text = msProxy.data.ability_name;

        // 현재 루피 보유량 표시.
        m_HaveRupee.text = socialHelper.m_SocialUserData.rupee.ToString();
        // The cost shown is taken from the evolved form's data, not the current one.
        m_UseRupee.text = msProxy.data.evolution_rupee.ToString();

        // 소비되는 웬마스터 아이템리스트 클리어.
        m_UseMaterialList.Clear();

        // 웬 마스터 보드 클리어.
        foreach (NGUIMaterialItem materialBoard in m_MaterialItems)
        {
            // Hides every board first, so boards past this monster's material count stay hidden.
            materialBoard.gameObject.SetActiveRecursively(false);
        }

        // 강화 및 진화 재료 가져오기.
        MasterEvolutionData masterEvolution = new MasterEvolutionData();

        // The boards are indexed by i below, so this list must not be longer than m_MaterialItems.
        List<int> materialList = masterEvolution.m_GetEvolutionData(_ms.status.data.id);
        // Maps each owned item's user_item_id to its master id; Add throws if two owned items
        // share a user_item_id. Entries are removed as they are reserved, so one owned item covers
        // one required material.
        Dictionary<int, int> myItems = new Dictionary<int, int>();
        foreach (ManagerItemStatusProxy itemStatus in userData.ItemList)
        {
            myItems.Add(itemStatus.user_item_id, itemStatus.id);
        }

        MasterItemData masterItem = new MasterItemData();

        // 재료 만큼 아이콘 생성하여 표시하기.
        for (int i = 0; i < materialList.Count; i++)
        {
            // 재료 아이템.
            m_MaterialItems[i].gameObject.SetActiveRecursively(true);

            // 변화 재료 구조체 생성.
            s_Material material = new s_Material();

            // 마스터 데이터 아이템 id.
            material.item_id = materialList[i];
            // 소지 아이템 수.
            material.count = 0;
            // 확인 유무.
            material.check_flag = true;
            // 진화에 사용되는 재료가 있는지 판단.
            material.enable = false;

            // 내가 가지고 있는 재료 수의 갯수를 체크.
            foreach (ManagerItemStatusProxy itemStatus in userData.ItemList)
            {
                // The count takes in every owned item of this id, including ones already reserved
                // for an earlier entry, so the board shows total holdings.
                if (material.item_id == itemStatus.id)
                {
                    material.count++;
                }
            }

            // 재료가 있는 경우.
            if (material.count > 0)
            {
                // Reserves the first remaining owned item of this id. Example: list [5,5,7] with
                // owned items 11 and 12 of id 5 reserves 11, then 12, then nothing for 7, leaving
                // [11,12].
                foreach (KeyValuePair<int, int> kv in myItems)
                {
                    if (kv.Value != material.item_id)
                    {
                        continue;
                    }

                    // 소비되는 웬마스터 아이템리스트에 추가.
                    m_UseMaterialList.Add(kv.Key);
                    myItems.Remove(kv.Key);
                    material.enable = true;
                    // The break right after Remove is required, because advancing a foreach over a
                    // changed Dictionary throws InvalidOperationException.
                    break;
                }
            }

            MasterItemData.s_Item itemData = masterItem.m_GetItemData(material.item_id);

            // 아이템 생성.
            Vector3 pos = new Vector3(0, 10, 0);
            // Loads the icon under the board's item_parent at a fixed offset and scale.
            cacheManager.m_GetCacheItemIcon(itemData.resource_id, m_MaterialItems[i].item_parent, pos, 0.5f, true);
            m_MaterialItems[i].m_SetMaterialParam(material.enable, material.check_flag, material.count);
        }

        // 재료가 하나라도 없을 경우는 진화가 불가능.
        if (m_UseMaterialList.Count < materialList.Count)
        {
            // Any required material without a reserved item blocks evolution; in the example, 2 of
            // 3 gives NoEvolution.
            m_EvolutionStatus = e_EvolutionStatus.NoEvolution;
        }

        // 루피 부족.
        if (socialHelper.m_SocialUserData.rupee < msProxy.data.evolution_rupee)
        {
            m_UseRupee.color = Color.red;
            // The cost label turns red and stays white otherwise, so a reused screen resets its
            // colour.
            m_EvolutionStatus = e_EvolutionStatus.RupeeShortage;
        }
        else
        {
            m_UseRupee.color = Color.white;
        }

        // 레벨 부족.
        UISprite[] spriteList = m_BaseStatus.m_MonsterLv.transform.GetComponentsInChildren<UISprite>();
        // Evolution needs the monster at max level; for example level 30 of max 50 reddens the
        // level board and sets LevelShortage.
        if (_ms.status.monster_level < _ms.status.data.max_level)
        {
            foreach (UISprite sprite in spriteList)
            {
                sprite.color = Color.red;
            }
            m_EvolutionStatus = e_EvolutionStatus.LevelShortage;
        }
        else
        {
            foreach (UISprite sprite in spriteList)
            {
                sprite.color = Color.white;
            }
        }

        // モンスター生成待ち
        yield return new WaitForSeconds(0.5f);

        // 최초 몬스터 배치로 인한 표시 문제 해결위해 Object Active
        SingleObject<MonsterEvolutionDetail>.instance.gameObject.SetActiveRecursively(true);

        // The 0.5 second wait above is fixed time and is not tied to the model callbacks
        // finishing.
        yield break;
    }

    /// <summary>
    /// 소멸시 호출.
    /// </summary>
    void OnDestroy()
    {
        m_AbilityName = null;
        m_NextMonsterName = null;

        m_HaveRupee = null;
        m_UseRupee = null;

        // Releases the references held by both panels, then clears the reserved item list and the
        // board list.
        m_BaseStatus.DestroyCallBack();
        m_NextStatus.DestroyCallBack();

        m_UseMaterialList.Clear();
        m_MaterialItems.Clear();
        return;
    }
}
