/*
 * Keeps a fixed pool of NGUIDamageObject popups and shows one above a battle monster for each
 * nonzero hit. A hit on a monster that already has an active popup is queued on that popup;
 * otherwise the first inactive popup is set up and placed. Each frame Update moves every running
 * popup after its monster and advances its animation. It then deactivates popups whose Check
 * turned false, which returns them to the pool.
 */
using System.Collections.Generic;
using UnityEngine;

public class NGUIDamageEvent : SingleObject<NGUIDamageEvent>
{
    private Camera m_Camera;
    public int Value = 5;
    public List<NGUIDamageObject> m_DamageObjList = new List<NGUIDamageObject>(); 
    #region Monobehaviour
    #region public 
    private void Awake()
    {
    }

	// Use this for initialization
	void Start ()
    {
        m_Camera = SingleObject<BattleQuestCamera>.instance._Camera;
	}

    public void Initialize()
    {
        // Falls back to Camera.main when no BattleQuestCamera exists, unlike Start, which assumes
        // one does.
        m_Camera = SingleObject<BattleQuestCamera>.isInstance() ? SingleObject<BattleQuestCamera>.instance._Camera : Camera.main;

        foreach (var damageObj in m_DamageObjList)
        {
            damageObj.gameObject.SetActiveRecursively(false);
        }
    }
    
    public void m_CreateDamageEvent(int _ValueMax, int _DamageValue, BattleQuestMonster _monsterObject, bool Critical)
    {
        // Zero damage shows nothing. If every popup is busy with other monsters, neither loop
        // finds one and the hit is dropped too.
        if (_DamageValue == 0) return;

		foreach (var damageObj in m_DamageObjList) {
			if (damageObj.gameObject.active == false)
				continue;
			if (damageObj.monsterObject != _monsterObject)
				continue;
			// _DamageValue goes in as the gauge amount and _ValueMax as the displayed number;
			// m_SetEvent below takes them in the same order.
			damageObj.AddDamage (_DamageValue, _ValueMax, Critical);
			return;
		}

        foreach (var damageObj in m_DamageObjList)
        {
            if (damageObj.gameObject.active == false)
            {
                damageObj.gameObject.SetActiveRecursively(true);
                damageObj.m_SetEvent(_DamageValue, _ValueMax, Critical, _monsterObject);

                damageObj.transform.parent = this.transform;
                damageObj.transform.localScale = new Vector3(0.8f, 0.8f, 0.8f);
                SetPos(damageObj);
                break;
            }
        }
    }

	// Update is called once per frame
	void Update ()
    {
        foreach (var damageObj in m_DamageObjList)
        {
            if (damageObj.gameObject.active && damageObj.Check)
            {
                SetPos(damageObj);
                damageObj.m_UpdateEvent();
            }
        }

        m_DeleteListItem();
    }
    
    private void m_DeleteListItem()
    {
        foreach (var damageObj in this.m_DamageObjList)
        {
            if (damageObj.gameObject.active && damageObj.Check == false)
            {
                damageObj.gameObject.SetActiveRecursively(false);
            }
        }
    }
    #endregion 
    #region private 
    private void SetPos(NGUIDamageObject damageObj)
    {
        if (m_Camera == null)
        {
            m_Camera = SingleObject<BattleQuestCamera>.instance._Camera;
        }

        Vector3 vRealPos = damageObj.m_CenterTrans.position;
        vRealPos.y = vRealPos.y + 1.2f;

        Vector3 view_pos = m_Camera.WorldToScreenPoint(vRealPos);
        Vector3 world_pos = m_Camera.WorldToViewportPoint(vRealPos);

        Vector3 pos = new Vector3();

        // This uses integer arithmetic. On a 960-pixel-high screen _SubHeight is 640, so the
        // factor is 320/320 and x is the pixel offset from screen centre. On a 1920-pixel screen
        // the factor is 0.5.
        float _SubHeight = Screen.height * 2 / 3;
        pos.x = (view_pos.x - Screen.width / 2) * 320f / (_SubHeight/2);

        // 경계선 특별 처리
        if (damageObj.monsterObject != null && damageObj.monsterObject._RaidType != e_RaidType.Monster)
        {
            float fLimitBorder = (Screen.width - damageObj.m_FrameWidth) / 2;
            pos.x = Mathf.Clamp(pos.x, -fLimitBorder, fLimitBorder);
        }

        // Maps screen y 0..height onto -460..500. For example, on a 960-pixel screen y 480 gives
        // 20.
        pos.y = view_pos.y * 960f / Screen.height - 480f + 20;

        pos.z = pos.y/10 -60;

        damageObj.transform.localPosition = pos;
    }

    #endregion 
    #region system 
    private void OnDestory()
    {
        this.m_DamageObjList.Clear();
        m_Camera = null;
    }
    #endregion 
    #endregion
}
