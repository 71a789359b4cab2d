/*
 * Reads raid master data: the raid's main status for a level, its parts with per-level stats, its
 * ability effects, and single values such as chain time limits, max level, bonus points and area
 * id. m_GetQueryBase supplies the SELECT/FROM/JOIN head for each e_RaidTableType, and each caller
 * appends its own WHERE clause. The m_Get*Params helpers convert result rows to structs.
 * m_GetRaidDataContents runs the status, parts and ability queries in turn, and the parts-count
 * and indexed monster-id helpers both go through it.
 */
using System;
using System.Linq;
using UnityEngine;

/// <summary>
/// レイドに関するマスターデータへのアクセスを管理
/// </summary>
public class MasterRaidData : ModelMaster
{
	public MasterRaidData() { }

	/// <summary>
	/// 取得元テーブルのタイプ
	/// </summary>
	public enum e_RaidTableType
	{
		MONSTER_ID = 0,		//	他クエストの合流で使用する含めpartsはいれない
		STATUS,
		PARTS,
		ABILITY,
	}

	/// <summary>
	/// 特殊能力データ
	/// </summary>
	[Serializable]
	public struct s_Ability
	{
		public int id;
		public int raid_id;
		public int effect_type;
		public int n;
		public float m;
	}

	/// <summary>
	/// パーツデータ
	/// </summary>
	[Serializable]
	public struct s_Parts
	{
		public int parts_id;
		public int raid_id;
		public int position;
		public int monster_id;
		public int ability_use_probability;
		//	raid_parts_status より
		public int lv;
		public int max_hp;
		public int attack;
		public int defense;
		public float ability_rate;
	}

	/// <summary>
	/// レイド:ステータス
	/// </summary>
	[Serializable]
	public struct s_Status
	{
		public int monster_id;
		public int position;
		public int camera_angle;
		public int quest_area_id;
		public int lv;
		public int max_hp;
		public int attack;
		public int defense;
		public float ability_rate;
		public int limit_turn;
		public float point_rate;
		public int bonus_point;
		public int first_bonus_point;
		public float continue_attack_up;
	}

	/// <summary>
	/// Every column is indexed directly, so the row must carry all of them. The float fields are
	/// unboxed as double first, because unboxing a boxed double straight to float throws
	/// InvalidCastException.
	/// </summary>
	private s_Status m_GetStatusParams( DataRow row )
	{
		return new s_Status
		{
			monster_id = (int)row["monster_id"],
			position = (int)row["position"],
			camera_angle = (int)row["camera_angle"],
			quest_area_id = (int)row["quest_area_id"],
			lv = (int)row["lv"],
			max_hp = (int)row["max_hp"],
			attack = (int)row["attack"],
			defense = (int)row["defense"],
			ability_rate = (float)(double)row["ability_rate"],
			limit_turn = (int)row["limit_turn"],
			point_rate = (float)(double)row["point_rate"],
			bonus_point = (int)row["bonus_point"],
			first_bonus_point = (int)row["first_bonus_point"],
			continue_attack_up = (float)(double)row["continue_attack_up"],
		};
	}

	/// <summary>
	/// Fields come from the PARTS query, which joins raid_parts to raid_parts_status. So lv and the
	/// stats belong to the level filtered in the caller's WHERE clause.
	/// </summary>
	private s_Parts m_GetPartsParams( DataRow row )
	{
		s_Parts result	= new s_Parts();
		result.parts_id = (int)row["parts_id"];
		result.position = (int)row["position"];
		result.monster_id = (int)row["monster_id"];
		result.ability_use_probability = (int)row["ability_use_probability"];
		result.parts_id = (int)row["parts_id"];
		result.lv = (int)row["lv"];
		result.max_hp = (int)row["max_hp"];
		result.attack = (int)row["attack"];
		result.defense = (int)row["defense"];
		result.ability_rate = (float)(double)row["ability_rate"];
		return result;
	}

	private s_Ability m_GetAbilityParams( DataRow row )
	{
		return new s_Ability
		{
			id = (int)row["id"],
			raid_id = (int)row["raid_id"],
			effect_type = (int)row["effect_type"],
			n = (int)row["n"],
			m = (float)(double)row["m"],
		};
	}

	public System.DateTime GetChainLimitTime( int _eventId, int _chainCount, System.DateTime _lasttime )
	{
		// Picks the row with the largest chain_count not above _chainCount. For example, with rows
		// for chain counts 1 and 5, a count of 3 uses the duration of the count-1 row.
		string _sql	= string.Format( "SELECT duration FROM raid_chain_rate WHERE event_id = {0} AND chain_count <= {1} ORDER BY chain_count DESC LIMIT 1"
				, _eventId
				, _chainCount );

		DataTable _data = m_Select( _sql );
		// With no matching row, the limit is the current time and does not depend on _lasttime.
		System.DateTime __limit = System.DateTime.Now;
		if ( _data.Rows.Count > 0 )
		{
			// The limit is _lasttime plus duration seconds, so a duration of 60 gives one minute
			// after _lasttime.
			__limit = _lasttime.AddSeconds( (int)_data.Rows[0][ "duration" ] );
		}
		return __limit;
	}

	public int m_GetRaidMaxLevel( int _raidId )
	{
		string _sql	= string.Format( "SELECT lv FROM raid_status WHERE raid_id = {0} ORDER BY lv DESC LIMIT 1"
				, _raidId );

		DataTable _data = m_Select( _sql );
		// A raid with no raid_status rows reports level 1.
		int __lv = 1;
		if ( _data.Rows.Count > 0 )
		{
			__lv = (int)_data.Rows[0][ "lv" ];
		}

		return __lv;
	
	}

//	レイドポイントボーナス
	public int m_GetRaidBonusPoint( int _raidId, int _lv )
	{
		string _sql	= string.Format( "SELECT bonus_point FROM raid_status WHERE raid_id = {0} AND lv = {1}"
				, _raidId
				, _lv );

		DataTable _data = m_Select( _sql );
		// No row for this raid and level gives 1 point.
		int __point = 1;
		if ( _data.Rows.Count > 0 )
		{
			__point = (int)_data.Rows[0][ "bonus_point" ];
		}

		return __point;
	}

//	レイド初回ポイントボーナス
	public int m_GetRaidFirstBonusPoint( int _raidId, int _lv )
	{
		string _sql	= string.Format( "SELECT first_bonus_point FROM raid_status WHERE raid_id = {0} AND lv = {1}"
				, _raidId
				, _lv );

		DataTable _data = m_Select( _sql );
		// Uses the same fallback of 1 as the regular bonus.
		int __point = 1;
		if ( _data.Rows.Count > 0 )
		{
			__point = (int)_data.Rows[0][ "first_bonus_point" ];
		}

		return __point;
	}
//	レイドエリアID
	public int m_GetRaidAreaId( int _raidId )
	{
		string _sql	= string.Format( "SELECT quest_area_id FROM raid WHERE raid_id = {0}"
				, _raidId );

		DataTable _data = m_Select( _sql );
		// Area id 1 is returned when the raid has no row.
		int __areaId = 1;
		if ( _data.Rows.Count > 0 )
		{
			__areaId = (int)_data.Rows[0][ "quest_area_id" ];
		}

		return __areaId;
	
	}

	/// <summary>
	/// レイドコンテンツ
	/// </summary>
	[Serializable]
	public struct s_RaidContents
	{
		public int raid_id;
		public s_Status status;
		public s_Parts[] parts;
		public s_Ability[] abilitys;
	}

	/// <summary>
	/// 指定したレイドデータのコンテンツを取得します
	/// </summary>
	/// <param name="raid_id">レイドID</param>
	/// <param name="level">レベル</param>
	public s_RaidContents m_GetRaidDataContents( int raid_id, int level )
	{
		// Ids and levels below 1 are raised to 1, so raid_id 0 with level -2 queries raid 1 at
		// level 1. content.raid_id holds the raised value.
		raid_id = Mathf.Max( 1, raid_id );
		level = Mathf.Max( 1, level );

		s_RaidContents content = new s_RaidContents();

		string sql = m_GetQueryBase(e_RaidTableType.STATUS);
		// The level filter is on the joined raid_status column. A raid with no status row at this
		// level therefore returns no row, and status stays default.
		sql += string.Format("WHERE R.raid_id = {0} AND RS.lv = {1}", raid_id, level);

		DataTable data_table = m_Select( sql );
		//	代表データは必ず一つ
		content.raid_id = raid_id;
		content.status = ( 0 == data_table.Rows.Count ) ? new s_Status() : m_GetStatusParams( data_table.Rows[0] );

		sql = m_GetQueryBase(e_RaidTableType.PARTS);
		sql += string.Format("WHERE P.raid_id = {0} AND PS.lv = {1}", raid_id, level);

		data_table = m_Select( sql );

		content.parts = data_table.Rows
		.Select( r => m_GetPartsParams( r ) )
		.ToArray();

		// Abilities are filtered on raid_id only, so every level gets the same list.
		sql = m_GetQueryBase(e_RaidTableType.ABILITY);
		sql += string.Format("WHERE raid_id = {0}", raid_id);

		data_table = m_Select( sql );
		content.abilitys = data_table.Rows
		.Select( r => m_GetAbilityParams( r ) )
		.ToArray();

		return content;
	}
	public int m_GetRaidMonsterID( int raid_id )
	{
		string sql = m_GetQueryBase(e_RaidTableType.MONSTER_ID);
		sql += string.Format("WHERE raid_id = {0}", raid_id);

		DataTable data_table = m_Select( sql );

		// Returns 0 when the raid has no row. Unlike m_GetRaidDataContents, raid_id is not raised
		// to 1 here.
		return data_table.Rows.Count == 0 ? 0 : (int)data_table.Rows[0]["monster_id"];
	}

	public int m_GetRaidPartsCount( int raid_id, int level )
	{
		// Runs all three content queries just to count the parts.
		s_RaidContents content = m_GetRaidDataContents( raid_id, level );
		return content.parts.Length;
	}

	public int m_GetRaidMonsterID( int raid_id, int level, int _index )
	{
		s_RaidContents content = m_GetRaidDataContents( raid_id, level);
		// _index must be between 0 and the parts count minus 1, or the array access throws
		// IndexOutOfRangeException. Each call repeats all three content queries.
		return content.parts[_index].monster_id;
	}

	private string m_GetQueryBase( e_RaidTableType type, params string[] args )
	{
		// Every query head ends with a space so a WHERE clause can be appended directly. A type
		// without a case gives an empty string.
		var sql = string.Empty;
		switch( type )
		{
			case e_RaidTableType.MONSTER_ID:
				sql	= "SELECT monster_id FROM raid " ;
				break;
			case e_RaidTableType.STATUS:
			sql = "SELECT R.monster_id, R.position, R.camera_angle, R.quest_area_id, RS.lv, RS.max_hp, RS.attack, RS.defense, RS.ability_rate, RS.limit_turn, RS.point_rate, RS.bonus_point, RS.first_bonus_point, RS.continue_attack_up " +
				"FROM raid AS R " +
				"LEFT OUTER JOIN raid_status AS RS " +
				"ON R.raid_id = RS.raid_id "
			;
			break;

			case e_RaidTableType.PARTS:
			sql = "SELECT P.parts_id, P.position, P.monster_id, P.ability_use_probability, PS.lv, PS.max_hp, PS.attack, PS.defense, PS.ability_rate " +
				"FROM raid_parts as P " + 
				"LEFT OUTER JOIN raid_parts_status AS PS " + 
				"ON P.parts_id = PS.parts_id "
			;
			break;

			case e_RaidTableType.ABILITY:
			sql = "SELECT * FROM raid_ability_effect_nm ";
			break;

			default:
			break;
		}
		return sql;
	}
}
