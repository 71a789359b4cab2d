/*
 * Lists the user's formations that the current deck does not use, with one image per distinct
 * formation id. m_SetUserFormation builds FormationList and has m_CheckFormationImageCount
 * instantiate image items until there is one per entry. It then fills those images and hides any
 * extra ones left from earlier calls. Awake adjusts the background, clip range and collider when
 * ProjectData.g_iOSPosition is set.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class NGUIFormationSubList : MonoBehaviour
{
    public List<NGUIFormationImage> m_FormationImages;
    public Transform m_Contens;
	private UserData userData;

	public Transform moveObject;
	public UIPanel uiPanel;
	public BoxCollider boxCollider;

	#region Monobehaviour
	#region public 
	private void Awake() {
		// When set, adds a background prefab under moveObject. It also sets the panel clip centre
		// y to -106 and its height to 355, and the collider height to 330, keeping their other
		// components.
		if (ProjectData.g_iOSPosition) {
			GameObject BG = Instantiate(Resources.Load("Prefab/Location/I_formationBG")) as GameObject;
			BG.transform.parent = moveObject;
			BG.transform.localPosition = new Vector3(167.147f, -156, -10);
			BG.transform.localScale = Vector3.one;
			uiPanel.mClipRange = new Vector4(uiPanel.mClipRange.x, -106f, uiPanel.mClipRange.z, 355f);
			boxCollider.size = new Vector3(boxCollider.size.x, 330f, boxCollider.size.z);
		}
	}

    private void m_CheckFormationImageCount(GameObject _delegate,int _Count)
    {
		userData = SingleObject<UserData>.instance;

		int _nCount = m_FormationImages.Count;
		// This method only adds items. If _Count is not above the current count the loop does not
		// run, and the list never shrinks.
		int _ParentCnt = _Count - _nCount;

        for (int ii = 0; ii < _ParentCnt; ii++)
        {
            int _Index = _nCount + ii;

            GameObject _gameObject = (GameObject)Instantiate(Resources.Load("Prefab/NGUI/common/newFormationImageItem"));

            if (_gameObject.GetComponent<UIPanel>() != null)
                Destroy(_gameObject.GetComponent<UIPanel>());

            _gameObject.name = "Parent" + _Index.ToString();
            _gameObject.transform.parent = this.m_Contens;

            //합성 역전방지
            _gameObject.transform.localPosition = new Vector3(0, _Index * -150, -200);

            _gameObject.transform.localScale = NGUIHelper.g_Scale1;

            // Registers _delegate on each new item only; items created earlier keep the delegate
            // they were given.
            NGUIHelper.g_SetButtonDelegate(_delegate, _gameObject, false);

            NGUIFormationImage _Image = _gameObject.GetComponent<NGUIFormationImage>();

            m_FormationImages.Add(_Image);
        }
    }

    List<int> user_formation_list = new List<int>();
    public List<ManagerFormationStatus> FormationList;

    public void m_SetUserFormation(GameObject _delegate)
    {
        int[] formation_count = new int[3] { 0, 0, 0 };

        userData = SingleObject<UserData>.instance;

        user_formation_list.Clear();
        FormationList.Clear();

        List<int> datas = new List<int>();
        // These are the ids of the three formations in the current deck, read from
        // m_UseFormationStatus for M_UseDeck. They are left out of the list.
        for (int pp = 0; pp < 3; pp++)
            datas.Add(userData.m_UseFormationStatus[pp, userData.M_UseDeck].m_Formation.id);

        for (int ii = 0; ii < userData.m_UserFormationStatus.Count; ii++)
        {
            // user_formation_list and FormationList are rebuilt on each call. A formation id already
            // added is never added again, and the first status with a given id wins.
            if (datas.Contains(userData.m_UserFormationStatus[ii].m_Formation.id) == false 
                && user_formation_list.Contains(userData.m_UserFormationStatus[ii].m_Formation.id) == false)
            {
                user_formation_list.Add(userData.m_UserFormationStatus[ii].m_Formation.id);
                FormationList.Add(userData.m_UserFormationStatus[ii]);
            }
        }

        m_CheckFormationImageCount(_delegate, FormationList.Count);

        for (int ii = 0; ii < m_FormationImages.Count; ii++)
        {
            if (FormationList.Count > ii)
            {
                if (m_FormationImages[ii].gameObject.active == false)
                {
                    m_FormationImages[ii].gameObject.SetActiveRecursively(true);
                }

                // type_id must be 1 to 3 to index formation_count. All three entries stay 0, so
                // every image gets 0.
                m_FormationImages[ii].m_SetData(FormationList[ii], false, formation_count[FormationList[ii].m_Formation.type_id - 1]);
            }
            else
            {
                if (m_FormationImages[ii].gameObject.active == true)
                {
                    m_FormationImages[ii].gameObject.SetActiveRecursively(false);
                }
            }
        }
    }

	public void m_ResetMask () {
		for (int ii = 0; ii < m_FormationImages.Count; ii++) {
			// Every image must have a child named Mask, since Find returns null otherwise.
			m_FormationImages[ii].transform.Find("Mask").gameObject.SetActiveRecursively(false);
		}
	}
    #endregion 
    #region system 
    void OnDestroy()
    {
        user_formation_list.Clear();
		m_FormationImages.Clear();
		m_Contens = null;
    }
    #endregion 
    #endregion
}
