/*
 * Builds one formation record and its ordered position list from master formation data. The source
 * is either a formation id or quest enemy or boss formation entries. A comparer orders formations
 * by sub id.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class ManagerFormationStatus
{
	public MasterFormationData.s_Formation				m_Formation;
	public List< MasterFormationData.s_Position >		m_Position;
	public bool											Use;

	public ManagerFormationStatus( int _formation_id )
	{
		MasterFormationData mfd = new MasterFormationData();
		m_Formation	=	mfd.m_GetFormationData( _formation_id );
		m_Position	=	mfd.m_GetAllPositionData( _formation_id );
	}

	/// <summary>
	/// The formation id is read from the first entry only, so an empty array throws; each entry
	/// then adds one position in array order.
	/// </summary>
	public ManagerFormationStatus( SocialQuestInfo.m_Floor.m_EnemyFormation[] _formation )
	{
		MasterFormationData mfd = new MasterFormationData();
		m_Formation	= mfd.m_GetFormationData( _formation[0].formation_id );

		m_Position = new List<MasterFormationData.s_Position>();
		foreach ( var item in _formation )
		{
			m_Position.Add( mfd.m_GetPositionData( item.formation_position ) );
		}
	}
	
	/// <summary>
	/// Sub1 reads index 0 and Sub2 index 1 of each entry's sub formation ids and positions, and any
	/// other type uses the main formation_id and formation_position. For example, with Sub2 and
	/// three boss entries, the formation comes from the first entry's sub_formation_ids[1] and
	/// three positions come from each entry's sub_formation_positions[1].
	/// </summary>
	public ManagerFormationStatus( SocialQuestInfo.m_Floor.m_BossFormation[] _formation,  e_FormationPositionType type = e_FormationPositionType.Main)
	{
		MasterFormationData mfd = new MasterFormationData();
		switch(type){
		case e_FormationPositionType.Sub1:
			m_Formation	= mfd.m_GetFormationData( _formation[0].sub_formation_ids[0] );
			break;
		case e_FormationPositionType.Sub2:
			m_Formation	= mfd.m_GetFormationData( _formation[0].sub_formation_ids[1] );
			break;
		default:
			m_Formation	= mfd.m_GetFormationData( _formation[0].formation_id );
			break;
		}
		m_Position = new List<MasterFormationData.s_Position>();
		foreach (var item in _formation)
		{
			switch(type){
			case e_FormationPositionType.Sub1:
				m_Position.Add( mfd.m_GetPositionData( item.sub_formation_positions[0] ) );
				break;
			case e_FormationPositionType.Sub2:
				m_Position.Add( mfd.m_GetPositionData( item.sub_formation_positions[1] ) );
				break;
			default:
				m_Position.Add( mfd.m_GetPositionData( item.formation_position ) );
				break;
			}
		}
	}

	/// <summary>
	/// Ascending sub_id, in the shape List.Sort accepts as a Comparison.
	/// </summary>
	static public int CompareFormation( ManagerFormationStatus a, ManagerFormationStatus b )
	{
		return a.m_Formation.sub_id.CompareTo( b.m_Formation.sub_id );
	}
}
