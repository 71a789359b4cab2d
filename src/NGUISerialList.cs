/*
 * Builds the serial-code list once. It loads the serial records, creates one row prefab per record
 * under the contents holder and wires each row to rootObj. The rows stack downward from topPosY in
 * steps of topPosYInterval.
 */
using UnityEngine;
using System.Collections.Generic;

public class NGUISerialList : MonoBehaviour
{

	public Transform			rootObj;

	public Transform			contents;
	public List<NGUISerialCode> nguiSerialCode;
	public float				topPosY;
	public float				topPosYInterval;
	public int					count;

	// Social
	private SocialHelper		socialHelper;

	public void Initialize()
	{
        socialHelper = SingleObject<SocialHelper>.instance;

		// Rows are created only into an empty holder, so later calls build nothing new.
		if(contents.transform.childCount == 0)
		{
			MasterSerialCodeData serialCodeData= new MasterSerialCodeData();

			List<MasterSerialCodeData.s_SerialCode> serialList_data =  serialCodeData.m_GetSerialList();

			float topPos = topPosY;

			// 生成が面倒くさいのは致し方ない
			for(int i=0; i<serialList_data.Count; ++i)
			{
				GameObject go = Instantiate(Resources.Load("Prefab/NGUI/common/SerialListItem")) as GameObject;
				go.transform.parent = contents;
				go.transform.localScale = NGUIHelper.g_Scale1;
				// UIそのものをDestroyするときにBoundsUpdateがリロードされないバグにより、破棄
				// UIパネルをコンポーネント内に組み込まない、ルートパネルから取得するように方法を変更（めっちゃクソ）
				if(go.GetComponent<UIPanel>() != null) Destroy (go.GetComponent<UIPanel>());

				nguiSerialCode.Add(go.GetComponent<NGUISerialCode>());

				// Relies on nguiSerialCode being empty beforehand, because index i must point at
				// the row just added.
				nguiSerialCode[i].SetParam(rootObj.gameObject, serialList_data[i]);
				
				// Rows are named from "1", following the record order.
				nguiSerialCode[i].gameObject.name = (i+1).ToString();
				nguiSerialCode[i].transform.localPosition = new Vector3(0, topPos, 0);
				// With topPosY 100 and an interval of 80, the rows sit at 100, 20 and -60.
				topPos -= topPosYInterval;
			}
		}
	}

	private void OnDestory()
	{
		rootObj = null;
		contents = null;

		nguiSerialCode.Clear ();
	}
}
