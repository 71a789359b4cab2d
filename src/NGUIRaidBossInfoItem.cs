/*
 * Holds the icon, health and label references of a boss info item; SetParam writes empty text to
 * its three labels.
 */
using UnityEngine;

public class NGUIRaidBossInfoItem : MonoBehaviour
{
	public GameObject iconParent;
	public Transform healthBar;
	public UILabel healthLabel;
	public UILabel discovererName;
	public UILabel timeRemainingLabel;
	
	public void SetParam()
	{
		healthLabel.text	= string.Empty;
		discovererName.text	= string.Empty;
		timeRemainingLabel.text = string.Empty;
	}
}
