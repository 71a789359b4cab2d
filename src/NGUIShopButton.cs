/*
 * When clicked, it sends its configured shop button kind to m_delegate as ShopButtonCallBack; a
 * missing receiver is ignored.
 */
using UnityEngine;

public class NGUIShopButton : MonoBehaviour
{
	public E_ShopButton e_shopButton;
	public GameObject m_delegate;

	private void OnClick ()
	{
		m_delegate.SendMessage ("ShopButtonCallBack", e_shopButton, SendMessageOptions.DontRequireReceiver);
	}

}
