/*
 * Pages horizontally between world maps that are 640 units apart. It tracks
 * m_SceneQuest.ActiveMapIndex and uses a SpringPanel to settle the view at x equal to -640 times
 * that index. While a touch is in progress, Update picks the page under the current x and, once
 * the touch ends, snaps to it. The arrow buttons step the index and start m_changeWorldMap, whose
 * stay flag stops Update from handling touches for 0.5 seconds. The world name label follows the
 * index.
 */
using UnityEngine;
using System.Collections;

public class NGUIWorldStoragePosition : MonoBehaviour
{

    public SceneQuest m_SceneQuest;
    public SpringPanel m_springPanel;
    public UIDraggablePanel m_DraggablePanel;
    public e_StorageType m_StorageType = e_StorageType.None;

    private Vector3 SetPosition = new Vector3(0.0f, 0.0f, 0.0f);

    private UserData userData;
    private InputDevice inputDevice;

	public UILabel WorldName;

    public UISprite LeftButton;
    public UISprite RightButton;
    public bool stay;

    private Vector3 StartPosition = Vector3.zero;
    private Vector3 WaitPosition = Vector3.zero;

    void Awake()
    {
        userData = SingleObject<UserData>.instance;
        inputDevice = SingleObject<InputDevice>.instance;
    }

    public IEnumerator m_changeWorldMap()
    {
        stay = true;
        m_springPanel.target.x = -640.0f * m_SceneQuest.ActiveMapIndex;
        m_springPanel.enabled = true;
        m_UpdateWorkdName();
        yield return new WaitForSeconds(0.5f);
        stay = false;
    }

    // Update is called once per frame
    void Update()
    {
        // Each arrow sprite is enabled only when a neighboring page exists within 0 to
        // m_MaxMapCount - 1.
        if (m_SceneQuest.ActiveMapIndex < m_SceneQuest.m_MaxMapCount - 1)
            RightButton.enabled = true;
        else
            RightButton.enabled = false;

        if (m_SceneQuest.ActiveMapIndex > 0)
            LeftButton.enabled = true;
        else
            LeftButton.enabled = false;

        if (inputDevice == null)
            inputDevice = SingleObject<InputDevice>.instance;

        // With no touch, or during an arrow transition, nothing below runs, so the y reset and
        // snapping happen only while a touch is active.
        if (inputDevice.Ivent == TouchAction.NONE || stay == true)
            return;

        SetPosition = transform.localPosition;
        SetPosition.y = 0.0f;
        transform.localPosition = SetPosition;

        for (int i = 0; i < m_SceneQuest.WorldMap.Count; i++)
        {
            // Page i owns x between -320 - 640i and -320i, both exclusive. An x of -900 picks page
            // 1, while a positive x, or one beyond the last page, leaves the index unchanged.
            if (transform.localPosition.x < -320.0f * i)
            {
                if (transform.localPosition.x > -320.0f + -640.0f * i)
                {
                    m_SceneQuest.ActiveMapIndex = i;
                    // NONE has already returned above, so only END starts the spring here; while
                    // dragging, the index updates without snapping.
                    if (inputDevice.Ivent == TouchAction.END || inputDevice.Ivent == TouchAction.NONE)
                    {
                        m_springPanel.target.x = -640.0f * m_SceneQuest.ActiveMapIndex;
                        m_springPanel.target.y = transform.localPosition.y;
                        m_springPanel.enabled = true;
                        m_UpdateWorkdName();
                    }
                    break;
                }
            }
        }
    }

    public void m_UpdateWorkdName()
    {
		MasterQuestData quest = new MasterQuestData();
		WorldName.text = quest.m_GetLandIndexName(m_SceneQuest.m_LandType, m_SceneQuest.ActiveMapIndex);
    }

    public void Initialize()
    {
        m_springPanel.target.x = -640.0f * m_SceneQuest.ActiveMapIndex;
        m_springPanel.target.y = 0.0f;
        m_springPanel.enabled = true;
        m_UpdateWorkdName();
    }

    public void ArrowCallBack()
    {
        GameObject buttonObj = SceneManager.g_ActiveButton;

        // The pressed arrow's NGUIStorageArrow direction decides the step. The index is clamped to
        // the valid pages, and the transition runs even at an edge, re-settling on the same page.
        switch (buttonObj.GetComponent<NGUIStorageArrow>().m_ArrowDirection)
        {
            case e_ArrowDirection.Left:
                {
                    if (m_SceneQuest.ActiveMapIndex > 0)
                    {
                        m_SceneQuest.ActiveMapIndex--;
                    }
                    StartCoroutine(m_changeWorldMap());
                }
                break;
            case e_ArrowDirection.Right:
                {
                    if (m_SceneQuest.ActiveMapIndex < m_SceneQuest.m_MaxMapCount-1)
                    {
                        m_SceneQuest.ActiveMapIndex++;
                    }
                    StartCoroutine(m_changeWorldMap());
                }
                break;
        }

    }

    void OnDestory()
    {
        m_SceneQuest = null;
        m_springPanel = null;
        m_DraggablePanel = null;
    }
}
