using UnityEngine;
using System.Collections.Generic;

/*
	Gacha Type Posisition
*/
public class GachaTypePosition {
	public static Dictionary<e_ButtonPosition, Vector3>GachaSpritePos =
		new Dictionary<e_ButtonPosition,  Vector3>{ 
			// not connected to the frame but kept at the same position
			{e_ButtonPosition.Right,new Vector3(122f, -105.5f ,-320)}, 
			{e_ButtonPosition.Left,new Vector3(-160f, -105.5f ,-320)}, 
			{e_ButtonPosition.Center,new Vector3(-18f, -105.5f, -320)},
		};

	public static Vector3 LeftButton = new Vector3(122f, -105.5f ,-320);
	public static Vector3 RightButton = new Vector3(-160f, -105.5f ,-320);
	public static Vector3 CenterButton = new Vector3(-18f, -105.5f , -320);
}
