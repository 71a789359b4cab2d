/*
 * Fills one serial-code list row. SetParam stores the record, points the row's button message at
 * the given object and shows the record's name, leaving both date labels blank.
 */
using UnityEngine;

public class NGUISerialCode : MonoBehaviour
{
	
	public UILabel name;
	public UILabel startDay;
	public UILabel endDay;
	
	private GameObject rootObj;
	public UIButtonMessage ButtonMessage;

	public MasterSerialCodeData.s_SerialCode SerialCode;

	public void SetParam(GameObject _delegate, MasterSerialCodeData.s_SerialCode _SerialCode)
	{
		SerialCode = _SerialCode;

		ButtonMessage.target = _delegate;

		rootObj = _delegate;

		name.text = SerialCode.name;

		// time info
		// 日時情報
		startDay.text = string.Empty;
		endDay.text = string.Empty;
	}

	private void ButtonCallBack()
	{
		// Forwards the selection to the object passed to SetParam. No receiver is required, so a
		// missing handler is silently ignored.
		rootObj.SendMessage("SerialSelectCallBack", SendMessageOptions.DontRequireReceiver);
	}
}
