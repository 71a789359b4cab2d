/*
 * Fills the menu's formation list from UserData. Rows are grown by instantiating prefabs under the
 * Contens child and adding each child of a row as a NGUIFormationImage. m_SetUserFormation grows
 * the list, sorts the user's formations in place, then fills one image per formation and hides the
 * rest.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

//메뉴에서 띄어주는 Formation 타입 리스트
public class NGUIFormationList : MonoBehaviour
{
    public List<NGUIFormationImage> m_FormationImages;

    public GameObject m_Delegate;

    private UserData userData;

    #region Monobehaviour
    #region public 
    private void m_CheckFormationImageCount()
    {
        userData = SingleObject<UserData>.instance;

        // Rows are 175 units apart, and new rows start after m_FormationImages.Count / 2 existing
        // ones. With 7 formations and 4 images this adds 3 / 2 + 1 = 2 rows at indices 2 and 3. It
        // still adds one row when the counts are equal.
        int _ParentCnt = (userData.m_UserFormationStatus.Count - m_FormationImages.Count) / 2 + 1;
        int _nCount = m_FormationImages.Count / 2;

        for (int ii = 0; ii < _ParentCnt; ii++)
        {
            int _Index = _nCount + ii;

            GameObject _gameObject = (GameObject)Instantiate(Resources.Load("Prefab/NGUI/common/FormationListParent"));

            if (_gameObject.GetComponent<UIPanel>() != null)
                Destroy(_gameObject.GetComponent<UIPanel>());

            _gameObject.name = "Parent" + _Index.ToString();
            _gameObject.transform.parent = transform.FindChild("Contens");
            _gameObject.transform.localPosition = new Vector3(0, _Index * -175, 0);
            _gameObject.transform.localScale = NGUIHelper.g_Scale1;

            NGUIHelper.g_SetButtonDelegate(m_Delegate, _gameObject, false);


            for (int pp = 0; pp < _gameObject.transform.GetChildCount(); pp++)
            {
                Transform _transform = _gameObject.transform.GetChild(pp);
                this.m_FormationImages.Add(_transform.GetComponent<NGUIFormationImage>());
            }
        }
    }
    
    public void m_SetUserFormation()
    {
        List<int> _UserFormations = new List<int>();

        userData = SingleObject<UserData>.instance;

        m_CheckFormationImageCount();

        // This sorts the shared UserData list itself, so other readers of that list see the new
        // order.
        userData.m_UserFormationStatus.Sort(ManagerFormationStatus.CompareFormation);

        for (int ii = 0; ii < userData.m_UserFormationStatus.Count; ii++)
        {
            // Indexes m_FormationImages by formation count, so it needs at least as many images as
            // formations.
            m_FormationImages[ii].gameObject.SetActiveRecursively(false);
        }

        for (int ii = 0; ii < m_FormationImages.Count; ii++)
        {
            if (userData.m_UserFormationStatus.Count > ii)
            {
                if (m_FormationImages[ii].gameObject.active == false)
                {
                    m_FormationImages[ii].gameObject.SetActiveRecursively(true);
                }

                m_FormationImages[ii].m_SetData(userData.m_UserFormationStatus[ii] , false, 0);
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
    #endregion 
    #region system 
    void OnDestory()
    {
        m_FormationImages.Clear();
        m_Delegate = null;
    }
    #endregion 
    #endregion
}
