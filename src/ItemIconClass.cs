/*
 * Plain data holder for an icon's polar angle, radius, flags and pull timer.
 */
using UnityEngine;

public class ItemIconClass
{
	public	float	theta = 0;	// 角度
	public	float	radius = 0;	// 半径
	public	bool	goFlg = false;
	public	bool	pullFlg = false;
	public	float	pullProgressTime = 0;
}
