/*
 * Holds a label reference assigned in the inspector; its Start and Update do nothing.
 */
using UnityEngine;

public class SystemInputUIStrings : MonoBehaviour {

	// [M] ターゲットIPアドレス
	public	UILabel	M_TargetIP;

	void Start () {
	
	}
	void Update () {
	
	}
}
