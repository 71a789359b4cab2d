/*
 * Creates three deck cards from a prefab, placed side by side under m_Contents, after destroying
 * whatever was there before. Each card is moved to the top UI layer and its component is kept in
 * m_DeckItemArray by index.
 */
using UnityEngine;

public class NGUIDeckListBase : MonoBehaviour {

    public Transform m_ListFoundation = null;
    public Transform m_Grid = null;
    public Transform m_Contents = null;

    public NGUIDeckItemBase[] m_DeckItemArray = null;

    UserData userData = null;

    public void m_CreateDecklistItem() {
        m_DeckItemArray = new NGUIDeckItemBase[3];
        // Unity's Destroy takes effect at the end of the frame, so the old children are still
        // present while the new cards are added.
        m_CheckDestory();
        for (int i = 0; i < 3; ++i) {
            if (m_DeckItemArray[i] != null) continue;


            GameObject _object = (GameObject)Instantiate(Resources.Load("Prefab/Location/DeckListItem"));

            Transform _Clone = _object.transform;
            _Clone.parent = m_Contents;
            _Clone.localScale = Vector3.one;
            // Cards are placed 640 units apart along x; card 2 sits at x = 1280.
            _Clone.localPosition = new Vector3(i * 640, 79, 80);

            //disable Overlay On DeckPartyList
            NGUIHelper.g_SetUILayer(_object, E_LayerTags.cObjectTopLayer);

            m_DeckItemArray[i] = _Clone.GetComponent<NGUIDeckItemBase>();
        }
    }

    void Awake() {
        userData = SingleObject<UserData>.instance;
    }

    private void m_CheckDestory() {
        int _childCount = m_Contents.GetChildCount();
        for (int i = 0; i < _childCount; ++i) {
            Destroy(m_Contents.GetChild(i).gameObject);
        }
    }

    void OnDestroy() {

        m_ListFoundation = null;
        m_Grid = null;
        m_Contents = null;

        // Destroys the cached cards through ClearResource together with this list.
        ClearResource.g_CheckDestroyObject(m_DeckItemArray);
    }
}
