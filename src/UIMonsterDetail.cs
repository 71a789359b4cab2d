/*
 * Holds three serialized Vector3 values and has no behavior of its own.
 */
using UnityEngine;

[System.Serializable]
public class UIMonsterDetail : MonoBehaviour
{
	public Vector3 M_DetailHeight;
	public Vector3 M_OrganizationHeight;
	
	
	public Vector3 m_BattleUIPosition;
	
};
