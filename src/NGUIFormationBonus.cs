/*
 * Initialize passes the delegate object to the bonus list, while SetListInfoParam and
 * SetDetailInfoParam have empty bodies.
 */
using UnityEngine;

public class NGUIFormationBonus : MonoBehaviour {
	public	NGUILibraryBonusList	m_BonusList;

	public void	Initialize( GameObject _delegate )
	{
		m_BonusList.SetAllData( _delegate );
	}

	public void	SetListInfoParam()
	{
	}

	public void	SetDetailInfoParam()
	{
	}

	// 殺す
	void	OnDestory()
	{
		m_BonusList				= null;
	}
}
