/*
 * Tracks the running sale value and the selection count for a sell screen. The no-argument
 * M_UpdateItemInfo resets both labels. The two overloads add or subtract one monster's or one
 * item's sell value and show the list size against 10. E_ControllerStartEvent holds the event
 * constants that M_SetSellControllerEvent resets M_Event to.
 */
using UnityEngine;
using System.Collections.Generic;  //< Dictionary

/// <summary>
/// Start侧からControllerStartEventを設定して開始するイベント.
/// </summary>
public class E_ControllerStartEvent
{
	public const int Init = 0;
	public const int In = 1;
	public const int Out = 2;
}

public class NGUISellController : MonoBehaviour {
	public GameObject M_ClearButton;
	public string M_ClearButtonCallBack;
	public GameObject M_DecisionButton;
	public string M_DecisionButtonCallBack;
	public int SellRupeeValue = 0;

	public UILabel M_SellRupee;
	public UILabel M_Count;

	Vector3 Position;

	private bool ActiveEventFlag = false;
	private bool EventTypeFlag = false;
	public int M_Event = E_ControllerStartEvent.Init;

	private UserData userData;

	/// <summary>
	/// Sets the sell controller event.
	/// </summary>
	/// <param name="_EventFlag">If set to <c>true</c> _ event flag.</param>
	public void M_SetSellControllerEvent(bool _EventFlag)
	{
		// Stores the event type, marks the controller active and restarts the event at Init.
		EventTypeFlag = _EventFlag;

		ActiveEventFlag = true;
		M_Event = E_ControllerStartEvent.Init;
	}

	private void Awake()
	{
		userData		= SingleObject<UserData>.instance;
	}
	
	void Update () 
	{
		if (!ActiveEventFlag)
		{
			return;
		}
	}

	/// <summary>
	/// 値段計算初期化
	/// </summary>
	public void M_UpdateItemInfo()
	{
		SellRupeeValue = 0;
		M_SellRupee.text = SellRupeeValue.ToString();
		M_Count.text = string.Format("{0}/{1}", 0, 10);
	}

	/// <summary>
	/// 値段計算.
	/// </summary>
	public void M_UpdateItemInfo(ManagerStatusProxy ms, List<int> _SellList, bool _Sell = false)
	{
        //売却個数が0以下 または、引数が不正.
        if ( _SellList == null || _SellList.Count < 1 || ms == null)
        {
            SellRupeeValue = 0;
            M_SellRupee.text = SellRupeeValue.ToString();
			M_Count.text = string.Format("{0}/{1}", 0, 10);
            return;
        }

		// _Sell false adds and true subtracts. For example, adding values 300 and 500 gives 800;
		// removing the 300 one leaves 500.
		if (!_Sell)
		{
			SellRupeeValue += ms.sellRupeeValue;
		}
		else
		{
			SellRupeeValue -= ms.sellRupeeValue;
		}
		
		M_SellRupee.text = SellRupeeValue.ToString();
		M_Count.text = string.Format("{0}/{1}", _SellList.Count, 10);
	}

	//Item版の
	public void M_UpdateItemInfo(ManagerItemStatus ItemStatus, List<int> _SellList, bool _Sell = false)
	{
		//売却個数が0以下 または、引数が不正.
		if (_SellList == null || _SellList.Count < 1 || ItemStatus == null)
		{
			SellRupeeValue = 0;
			M_SellRupee.text = SellRupeeValue.ToString();
			M_Count.text = string.Format("{0}/{1}", 0, 10);
			return;
		}
		
		// The item's status is wrapped in a proxy, which supplies the sell value.
		ManagerItemStatusProxy ItemStatusProxy = new ManagerItemStatusProxy(ItemStatus.status);

		if (!_Sell)
		{
			SellRupeeValue += ItemStatusProxy.sellRupeeValue;
		}
		else
		{
			SellRupeeValue -= ItemStatusProxy.sellRupeeValue;
		}
		
		M_SellRupee.text = SellRupeeValue.ToString();
		M_Count.text = string.Format("{0}/{1}", _SellList.Count, 10);
	}

	private void OnDestroy()
	{
		M_ClearButton = null;
		M_DecisionButton = null;
		M_SellRupee = null;
		M_Count = null;
	}
}
