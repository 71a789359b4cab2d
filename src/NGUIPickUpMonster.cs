/*
 * Builds the pick-up monster showcase. Initialize removes any UIPanel on this object and starts
 * m_CreateRecommendList. That coroutine asks CacheManager for an icon for each recommended monster
 * id, waiting frame by frame until each request is accepted. It then creates one PickUpMonsterBase
 * per cached icon, initializes its NGUIPickUpDetail, links the details into a ring and starts the
 * first one. Details call ParamChange to fill the shared stat labels, and OnEnable restarts the
 * first card once setup is done.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class NGUIPickUpMonster : MonoBehaviour {

    public enum ANIMATION_STATUS
    {
        WAIT = 0,
        IN,
        STOP,
        OUT
    }

    public ANIMATION_STATUS []e_animationStatus;
    public List<GameObject> m_PickUpMonsterBase;
    public Transform m_pickUpMonsterRoot;

    public UISprite m_phaseSprite;
    public UILabel m_monsterNameLabel;
    public UILabel m_maxLevelLabel;
    public UILabel m_costLabel;
	public UILabel m_hpLabel;
	public UILabel m_attackLabel;
	public UILabel m_defenceLabel;

    public ManagerStatus m_managerStatus;

    private SocialHelper socialHelper;
    private bool InitializeFlg;
    public void Initialize()
    {
		socialHelper = SingleObject<SocialHelper>.instance;
		if(GetComponent<UIPanel>())
		{
            Destroy(GetComponent<UIPanel>());
		}        
        StartCoroutine(m_CreateRecommendList());
    }

    /// <summary>
    /// Compares sprites by name with string.CompareTo; the six-digit zero padding below makes that
    /// order follow the numeric ids.
    /// </summary>
    static public int CompareName(UISprite a, UISprite b) { return a.name.CompareTo(b.name); }
    IEnumerator m_CreateRecommendList()
    {

        MasterGachaData masterGacha = new MasterGachaData();
        List<int> monsters = masterGacha.m_GetRecommendMonsters();
        foreach (int monster_id in monsters)
        {
            ManagerStatusProxy Status = new ManagerStatusProxy();
            Status.m_SetMasterData(monster_id, false);
            // The cache call returns false while it cannot accept the request yet, so the loop
            // retries once per frame until it does.
            while (!SingleObject<CacheManager>.instance.m_GetCachePickUpIcon(Status,
                this.gameObject, new Vector3(0, 0, 0), 0.6f))
            {
                yield return null;
            }
            yield return null;
        }
        List<UISprite> monsterSprite = SingleObject<CacheManager>.instance.m_PickUpMonsters;
        for (int i = 0; i < monsterSprite.Count; i++)
        {
            // Pads numeric names to six digits, so "123" becomes "000123"; a name that is not
            // numeric makes int.Parse throw.
            if (monsterSprite[i].name.Length < 6)
            {
                monsterSprite[i].name = int.Parse(monsterSprite[i].name).ToString("D6");
            }
        }

        for (int i = 0; i < monsterSprite.Count; i++)
        {
            m_PickUpMonsterBase.Add(Instantiate(Resources.Load("Prefab/NGUI/common/PickUpMonsterBase")) as GameObject);
            m_PickUpMonsterBase[i].transform.parent = m_pickUpMonsterRoot;
            Destroy(m_PickUpMonsterBase[i].GetComponent<UIPanel>());
            m_PickUpMonsterBase[i].transform.localPosition = Vector3.zero;
            m_PickUpMonsterBase[i].transform.localScale = Vector3.one;       
                m_PickUpMonsterBase[i].transform.GetComponent<NGUIPickUpDetail>().Initialize(this.gameObject, monsterSprite[i]);
        }
        for (int i = 0; i < monsterSprite.Count; i++)
        {
            // Links each card to the next and the last back to index 0; with three cards that
            // gives 0→1, 1→2 and 2→0.
            int nextKey = i + 1 < monsterSprite.Count ? i + 1 : 0;
            m_PickUpMonsterBase[i].transform.GetComponent<NGUIPickUpDetail>().SetNextObject(m_PickUpMonsterBase[nextKey]);
        }
        InitializeFlg = true;
        // データ確認

        if (m_PickUpMonsterBase.Count <1 )
        {
            yield break;
        }
        m_PickUpMonsterBase[0].transform.GetComponent<NGUIPickUpDetail>().m_startFlg = true;
        // The cards still hold the sprites through m_icon, so clearing CacheManager's shared list
        // does not remove them from the carousel.
        SingleObject<CacheManager>.instance.m_PickUpMonsters.Clear();

    }
    public void ParamChange(MasterMonsterData.s_Monster _data)
    {
        m_monsterNameLabel.text = _data.name.ToString();
        m_maxLevelLabel.text = _data.max_level.ToString();
        m_costLabel.text = _data.cost.ToString();
		m_hpLabel.text = _data.max_hp.ToString();
        m_attackLabel.text = _data.max_attack.ToString();
        m_defenceLabel.text = _data.max_defense.ToString();
        m_phaseSprite.enabled = true;
        // Evolution stages 1 to 3 each select a phase sprite; any other value keeps the previous
        // sprite but still enables it.
        switch (_data.evolution_stage)
        {
            case 1: m_phaseSprite.spriteName = "UI19007_00"; break;
            case 2: m_phaseSprite.spriteName = "UI19008_00"; break;
            case 3: m_phaseSprite.spriteName = "UI19009_00"; break;
        }
    }

    void OnEnable()
    {       
        // Restarts the ring from the first card only after the list has been built, so this does
        // nothing until m_CreateRecommendList finishes.
        if (InitializeFlg && m_PickUpMonsterBase.Count > 0)
        {
            m_PickUpMonsterBase[0].transform.GetComponent<NGUIPickUpDetail>().m_startFlg = true;
        }
    }

    private void OnDestory()
    {
        // Drops the status array, clears the card list and releases the label and sprite
        // references.
        e_animationStatus = null;
        m_PickUpMonsterBase.Clear();
        m_pickUpMonsterRoot = null;
        m_phaseSprite = null;
        m_monsterNameLabel = null;
        m_maxLevelLabel = null;
        m_costLabel = null;
        m_hpLabel = null;
        m_attackLabel = null;
        m_defenceLabel = null;
        m_managerStatus = null;
    }

}
