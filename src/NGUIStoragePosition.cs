/*
 * Keeps a sideways-scrolled deck list aligned to decks 640 units apart and shows the selected
 * deck's cost against the player's maximum. Update refreshes the cost text first. While a touch
 * event is active, it picks the deck nearest the current x and stores it in UserData.M_UseDeck.
 * When the touch has ended, it aims the SpringPanel at that deck. m_ChangeEditDeck sets the same
 * target from code and raises stay for one frame, so Update makes no pick in that frame.
 */
using UnityEngine;
using System.Collections;

//NGUIのScrollView機能
public class NGUIStoragePosition : MonoBehaviour
{
	public e_StorageType m_StorageType = e_StorageType.None;
	public SpringPanel m_springPanel;
	public Transform m_ListManager;
	public NGUIDeckListBase m_DeckListBase;
	public UIDraggablePanel m_DraggablePanel;

	public bool numberChangeFlg;
	Vector3 SetPosition = new Vector3(0,0,0);
	Vector3 StartPosition = Vector3.zero;
	Vector3 WaitPosition = Vector3.zero;
	public UIPanel uiPanel;
	public Vector4 Clipping;
	UserData userData;
	InputDevice inputDevice;
	SceneManager sceneManager;
	SocialHelper socialHelper;


	public UILabel Cost;

	public int StockCost;
	public int NowMaxCost;
	public bool stay;
	void Awake()
	{
		stay = false;
		userData = SingleObject<UserData>.instance;
		inputDevice = SingleObject<InputDevice>.instance;
		sceneManager = SingleObject<SceneManager>.instance;
		socialHelper = SingleObject<SocialHelper> .instance;
	}

	public void Initialize ( UILabel _Cost ) {
		Cost = _Cost;
		SetCostText ();
	}
	
	//GetLocationCostで帰ってきたコストと、ユーザの保有最大コストを表示。
	void SetCostText () {
		// Returns early when neither value changed, so the label is only rewritten on a change.
		// When the deck costs more than the maximum, NGUI colour codes wrap the first number: 35
		// against 30 gives "[ff0000]35[ffffff]/30".
		if (Cost != null) {
			int getCost = userData.m_GetLocationCost (userData.M_UseDeck);
			if (StockCost == getCost && NowMaxCost == socialHelper.m_SocialUserData.cost)
			{
				return;
			}
			StockCost = getCost;
			NowMaxCost = socialHelper.m_SocialUserData.cost;
			if(StockCost > NowMaxCost)
			{
				Cost.text = string.Format("[ff0000]{0}[ffffff]/{1}" ,getCost , socialHelper.m_SocialUserData.cost );
			} else {
				Cost.text = string.Format("{0}/{1}" , getCost , socialHelper.m_SocialUserData.cost );
			}
		}
	}
	//選択中のデッキ位置へスクロールさせるコルーチン
	public IEnumerator m_ChangeEditDeck () {
		stay = true;

		// Deck 2, for example, targets x -1280.
		m_springPanel.target.x = -640 * userData.M_UseDeck;
		m_springPanel.enabled = true;
		yield return null;
		stay = false;
	}
	
	//スクロールビューの制御
	void Update () {
		SetCostText ();

		//デバイスデータがnullなら再取得
		if (inputDevice == null) {
			inputDevice = SingleObject<InputDevice>.instance;
		}

		if(inputDevice.Ivent == TouchAction.NONE)
		{
			return;
		}
		if(stay)
		{
			return;
		}
		//現在の座標から0～6のどのデッキかを判定する処理
		SetPosition = transform.localPosition;
		// Clamps y to 0 so the list only scrolls sideways. The clip x follows the panel while the
		// rest of Clipping keeps its set values.
		SetPosition.y = 0;
		transform.localPosition = SetPosition;
		Clipping = new Vector4(uiPanel.mClipRange.x , Clipping.y , Clipping.z , Clipping.w);
		uiPanel.mClipRange = Clipping;

		// First match wins, so deck 0 owns x between -320 and 0, and each later deck i owns x
		// between -320-640i and 320-640i. For x -700, deck 1 is chosen and the spring target
		// becomes -640; x at or above 0 selects no deck.
		for(int i = 0 ; i < userData.DeckCount ; i++)
		{
			if(transform.localPosition.x < -320 * i)
			{
				if(transform.localPosition.x > -320 + -640 * i)
				{
					userData.M_UseDeck = i;

					if(inputDevice.Ivent == TouchAction.END || inputDevice.Ivent == TouchAction.NONE)
					{
						m_springPanel.target.x = -640 * userData.M_UseDeck;
						m_springPanel.enabled = true;
					}
					break;
				}
			}
		}
	}

	void OnDestory() {
		m_springPanel     = null;
		m_ListManager     = null;
		m_DeckListBase    = null;
		m_DraggablePanel  = null;
		uiPanel           = null;
		Cost              = null;
	}
}
