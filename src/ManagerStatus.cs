/*
 * Holds one monster's status proxy for a scene object and creates an empty one in Start if none is
 * assigned.
 */
using UnityEngine;

public class ManagerStatus : MonoBehaviour {

	//############################
	//表示する扱いをする
	//[戦闘シーンでのモンスターステータス管理シーン]

	public ManagerStatusProxy status;


	void Start () 
	{
		//モンスターが指定されていない場合、Proxy作成
		if( status == null )
		{
			status = new ManagerStatusProxy();
		}
	}
}
