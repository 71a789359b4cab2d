/*
 * m_Update passes the active monster attack from UserData to Status's proxy call.
 */
using UnityEngine;

public class NGUIStatusBase : MonoBehaviour {
	public ManagerStatus Status;
	public void m_Update()
	{
		Status.status.m_GetPlayerManagerStatusProxy(SingleObject<UserData>.instance.m_GetActiveMonsterAttack()); 
	}
}
