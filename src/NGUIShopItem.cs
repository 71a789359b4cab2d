/*
 * Shows one purchasable coin pack. Initialize stores the shop record and an optional delegate,
 * then fills the coin sprite, name, count and two-currency price labels. A click starts a purchase
 * of the record's product through the shared payment manager.
 */
using UnityEngine;

public class NGUIShopItem : MonoBehaviour
{
	public UISprite m_CoinSprite;
	public UILabel m_ItemName;
	public UILabel m_Count;
	public UILabel m_Price;
	public UILabel m_NumLabel;
	public UILabel m_PriceLabel;
	public int Price_TWD; // 台湾用 
	private ManagerPayment paymentManager;
	private MasterShopData.s_Shop m_ShopData;
	private GameObject m_delegate;

	private void Awake()
	{
		this.paymentManager = SingleObject<ManagerPayment>.instance;

		m_NumLabel.text = "個";
		m_PriceLabel.text = string.Empty;
	}

	public void Initialize(MasterShopData.s_Shop _data, GameObject _delegate = null)
	{
		DebugManager.G_SetDebugLog ("ShopItemInitialize");

		DebugManager.G_SetDebugLog ("data:" + _data.ToString ());

		m_ShopData = _data;
		m_delegate = _delegate;
		// The sprite name is "900" followed by id+1, so id 2 gives "9003".
		m_CoinSprite.spriteName = string.Format ("900{0}", (_data.id + 1));

		// Id 1 keeps the prefab's sprite position, id 2 is lowered to y -4.5, and every other id
		// to y -8.
		switch (_data.id)
		{
			case 1: break;
			case 2: this.m_CoinSprite.transform.localPosition = new Vector3 (0, -4.5f, 0); break;
			default: this.m_CoinSprite.transform.localPosition = new Vector3 (0, -8, 0); break;
		}

		m_ItemName.text = "魔獸幣";

		m_Count.text = _data.count.ToString ();
		// Both prices share one label on two lines, from the record's price and twprice fields.
		m_Price.text = string.Format ("HKD {0}\nNTD {1}", _data.price.ToString (), _data.twprice.ToString ());
	}

	private void OnClick ()
	{
		// With a delegate, the purchase result is routed to its m_SendEndCoinWindow. Without one,
		// the plain overload is used.
		if (m_delegate != null)
			this.paymentManager.PurchaseProduct (m_ShopData.product_id, m_delegate, "m_SendEndCoinWindow");
		else
			this.paymentManager.PurchaseProduct (m_ShopData.product_id);
	}

	private void OnDestory ()
	{
		this.m_CoinSprite = null;
		this.m_ItemName   = null;
		this.m_Count      = null;
		this.m_Price      = null;
	}
}
