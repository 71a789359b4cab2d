using UnityEngine;

/// <summary>
/// Holds the check box and icon of one login bonus tile for outside code to switch.
/// </summary>
public class NGUILoginBonusItem : MonoBehaviour{

	///<param name="ログインボーナスお知らせボックスのチェック">
	///受け取り形式に合わせて、アクティブフォームを変更するのに使用
	///</param>
	public GameObject m_CheckBox;
	
	///<param name="ログインボーナスボックスのアイコン">
	///</param>
	public GameObject m_Icon;
	
	void OnDestory(){
		m_CheckBox			= null;
		m_Icon				= null;
	}
}
