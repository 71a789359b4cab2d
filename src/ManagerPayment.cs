/*
 * Wraps Google Play in-app billing. Initialize builds the public key from bundled text assets and
 * starts the service. GoogleQueryInventory queries every shop product id. PurchaseProduct
 * registers a result callback that shows a dialog, then starts the purchase. Successful purchase
 * data goes to the server through the social helper. The service is unbound on quit.
 */
using UnityEngine;

[System.Serializable]
public class ManagerPayment : SingleObject<ManagerPayment>
{
	private SceneManager sceneManager;
	private SocialHelper socialHelper;

	void Awake()
	{
		sceneManager = SingleObject< SceneManager >.instance;
		socialHelper = SingleObject< SocialHelper >.instance;
	}

	// ゲーム終了処理
	void OnApplicationQuit()
	{
		GoogleIAB.unbindService();
	}

	public void Initialize()
	{
		// Has to run before the other GoogleIAB calls here; Main calls it from Start.
		string key = GetGooglePlayPublicKey();
		
		GoogleIAB.init( key );
		
		// Enable this to see additional debug output
		GoogleIAB.enableLogging( DebugManager.isDebugMode );
		
		GoogleIAB.setAutoVerifySignatures( true );
	}

	public void GoogleQueryInventory( GoogleIABEventListener.QueryInventoryEventHandler _callback )
	{
		MasterShopData msd =new MasterShopData();
		System.Collections.Generic.List<string>productIds =  msd.m_GetShopProductIds();
		GoogleIABEventListener.SetQueryInventoryCustomCallback( _callback );
		GoogleIAB.queryInventory (productIds.ToArray());
	}
	
	private bool IsBillingSupported() {
		return GoogleIAB.areSubscriptionsSupported();
	}

	public void PurchaseProduct( string _productId, GameObject _delegate = null, string _callback = null )
	{
		// A purchase is dropped with no message when subscriptions aren't supported.
		if ( ! IsBillingSupported() )
		{
			return;
		}

		// Disabling the delegate's colliders blocks repeated taps while the purchase is running.
		if ( _delegate != null && _callback != null )
		{
			BoxCollider[] boxes = _delegate.GetComponentsInChildren<BoxCollider>();
			foreach ( var box in boxes ){
				box.enabled = false;
			}
		}

		// Registered before purchaseProduct so a handler exists when the result comes in. Any
		// state other than the two failures counts as success and shows the coin count from the
		// shop entry for productId.
		GoogleIABEventListener.SetPurchaseCallback((e_PurchaseState state, string productId) => {
			switch(state){
				case e_PurchaseState.PurchaseFailed:
					sceneManager.m_SetDialogWindow( string.Empty, "已取消購買", _delegate, _callback, 0 );
				break;
				case e_PurchaseState.ConsumeFailed:
					sceneManager.m_SetDialogWindow( "無法連線", "未能成功購買魔獸幣。\n\n請在商城頁面下方\n進行確認。", _delegate, _callback, 0 );
				break;
				default:
					MasterShopData msd = new MasterShopData();
					MasterShopData.s_Shop shop = msd.m_GetShopDetail( productId );
					sceneManager.m_SetDialogWindow( string.Empty, string.Format("購買了{0}個魔獸幣。", shop.count), _delegate, _callback, 0 );
				break;
			}
		});

		GoogleIAB.purchaseProduct( _productId );
	}
	
	// Google購入成功処理
	public void PurchaseGooglePlayProductSucceeded( string _purchaseJson, string _signature  )
	{
		StartCoroutine( socialHelper.m_SendPurchaseShopItem( _purchaseJson, _signature, null ) );
	}

	// GooglePlay公開鍵取得
	private string GetGooglePlayPublicKey()
	{
		System.Collections.Generic.List<string[]> KeyStr = new System.Collections.Generic.List<string[]>();
		// Loads eight text assets, publicKey1 to publicKey8, and splits each into single-character
		// strings.
		for ( int i = 1; i <= 8; i++ )
		{
			string	TextStr	= ( Instantiate( Resources.Load( "Data/Keys/GooglePlay/publicKey" + i ) ) as TextAsset ).ToString() ;
			string[]	TmpStr	= new string[TextStr.Length];
			for ( int j = 0; j < TextStr.Length; j++ )
			{
				TmpStr[j]		=	TextStr.Substring( j, 1 );
			}
			KeyStr.Add( TmpStr );
		}

		string	Key	=	string.Empty;
		// Interleaves the files: for each index 0 to 49 it takes that character from file 1
		// through 8 in turn, giving 400 characters. Each file needs at least 50.
		for ( int i = 0; i < 50; i++ )
		{
			foreach ( var item in KeyStr )
			{
				Key += item[i];
			}
		}

		// With 400 characters this drops the first 8, which are character 0 of each file, and
		// keeps 392.
		if ( Key.Length > 392 )
		{
			Key = Key.Substring( Key.Length - 392 );
		}
		return Key;
	}
}
