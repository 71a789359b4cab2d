/*
 * Component whose Update is empty, so it has no behaviour of its own.
 */
using UnityEngine;

public class NGUIFriendProfile : MonoBehaviour {

	void Update () 
	{
	
	}
}
