/*
 * Each frame, shows the left arrow's parent only when the deck index is above 0 and the right
 * arrow's parent only when it is below DeckCount-1. For example, with DeckCount 3 and M_UseDeck 2,
 * left is shown and right is hidden. It also clears the storage position's numberChangeFlg.
 */
using UnityEngine;

public class NGUIOrganizationButton : MonoBehaviour {

    public SpringPanel m_springPanel;
    public UISprite LeftButton;
    public UISprite RightButton;
    public NGUIStoragePosition nGUIStoragePosition;
    private UserData userData;

    private void Awake()
    {
        userData = SingleObject<UserData>.instance;

    }
    private void Update()
    {
        if (userData.M_UseDeck == 0)
        {
            LeftButton.transform.parent.gameObject.SetActiveRecursively(false);

        }
        else
        {
            LeftButton.transform.parent.gameObject.SetActiveRecursively(true);
        }
        if (userData.M_UseDeck == userData.DeckCount - 1)
        {
            RightButton.transform.parent.gameObject.SetActiveRecursively(false);

        }
        else
        {
            RightButton.transform.parent.gameObject.SetActiveRecursively(true);
        }
       
		// A disabled spring panel means scrolling has settled, so the number-change flag is reset
		// every frame after that.
		if(m_springPanel.enabled == false)
		{
            nGUIStoragePosition.numberChangeFlg = false;
		}
        
    }

    private void OnDestory()
    {
        m_springPanel = null;
        LeftButton = null;
        RightButton = null;
        nGUIStoragePosition = null;
    }
}
