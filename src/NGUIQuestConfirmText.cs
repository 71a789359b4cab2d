/*
 * Holds an array of NGUILevelBoard widgets, one friend level board and a team digit sprite, and
 * releases them in OnDestory.
 */
using UnityEngine;

public class NGUIQuestConfirmText : MonoBehaviour
{
	public NGUILevelBoard[] levelBoard;
	public NGUILevelBoard friendLevel;
	
	public UISprite teamDigit;
	
	private UserData userData;
	private int tempMonsterLevel;
	private int idx;
	
	public void Initialize( UserData _userData ){
	}
	
	private void OnDestory(){
		levelBoard = null;
		friendLevel = null;
		teamDigit = null;
	}
}
