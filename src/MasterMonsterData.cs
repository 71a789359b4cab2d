/*
 * Reads monster master data from SQL tables through the inherited m_Select and turns each result
 * row into plain serializable structs. Public getters build a query, often starting from
 * m_GetQueryBase, which joins the monster, player body, ability or leader-skill table to its
 * lookup tables. They then append WHERE, ORDER or LIMIT clauses and pass each returned row to a
 * matching private m_Get...Params reader. The readers cast column values by name, so they depend
 * on the exact column names the base queries select. Columns that may be missing after an outer
 * join are checked against null first and otherwise left at the struct default. m_GetAbilityData
 * also runs two follow-up queries to attach range and damage-timing lists.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using UnityEngine;

using Debug = UnityEngine.Debug;

/// <summary>
/// モンスターデータ
/// </summary>
[System.Serializable]
public class MasterMonsterData : ModelMaster
{
	/// <summary>
	/// テーブル種別定義
	/// </summary>
	[System.Serializable]
	private enum e_TableType
	{
		/// <summary>
		/// モンスター
		/// </summary>
		Monster,

		/// <summary>
		/// プレイヤー
		/// </summary>
		Player,

		/// <summary>
		/// アビリティ
		/// </summary>
		Ability,

		/// <summary>
		/// リーダースキル
		/// </summary>
		LeaderAbility,

		/// <summary>
		/// アタック
		/// </summary>
		Attack,
	}

	/// <summary>
	/// モンスター図鑑テーブルからもってくる情報
	/// </summary>
	private enum e_BookOpenType
	{
		/// <summary>
		/// 図鑑に登録されていない
		/// </summary>
		Close = 0,

		/// <summary>
		/// 図鑑に登録されている
		/// </summary>
		Open = 1,
	}

	/// <summary>
	/// モンスターパラメーター
	/// </summary>
	[Serializable]
	public struct s_Monster
	{
		/// <summary>
		/// Key and linkage fields: id is the monster table key and, as M.id, the value the public
		/// getters filter on. unique_id comes from monster_unique_sub_id, the column
		/// m_GetMonsterList sorts by, and next_monster_id holds next_evolution_monster_id. For the
		/// player record built by m_GetPlayerMonsterParams, all of these are 0 except sheet_id,
		/// which is 1.
		/// </summary>
		public int id;
		public int unique_id;
		public int sheet_id;
		public int resource_id;
		public int evolution_stage;
		public int next_monster_id;

		/// <summary>
		/// モンスター名称
		/// </summary>
		public string name;

		/// <summary>
		/// 図鑑用説明文
		/// </summary>
		public string detail;

		/// <summary>
		/// 説明文
		/// </summary>
		public string detail_come;

		/// <summary>
		/// タイプID
		/// </summary>
		public int type_id;

		/// <summary>
		/// タイプ名称
		/// </summary>
		public string type_name;

		/// <summary>
		/// 種族
		/// </summary>
		public int race_id;

		/// <summary>
		/// 種族名称
		/// </summary>
		public string race_name;

		/// <summary>
		/// 対応属性
		/// </summary>
		public int field_type;

		/// <summary>
		/// フォーメーションID
		/// </summary>
		public int formation_id;

		/// <summary>
		/// フォーメーションタイプ（0:無し、1:かっこいい、2:かわいい）
		/// </summary>
		public int formation_type;

		/// <summary>
		/// フォーメーションタイプ数
		/// </summary>
		public float formation_type_count;

		/// <summary>
		/// フォーメーションライン
		/// </summary>
		public int formation_line;

		/// <summary>
		/// レアリティ
		/// </summary>
		public int rarity;

		// 攻撃対象
		public int attack_id;

		/// <summary>
		/// 必殺技ID
		/// </summary>
		public int ability_id;

		/// <summary>
		/// 必殺技タイプ（0:タメ、1:即）
		/// </summary>
		public int ability_type;

		/// <summary>
		/// 必殺技名
		/// </summary>
		public string ability_name;

		/// <summary>
		/// 必殺技説明
		/// </summary>
		public string ability_detail;

		/// <summary>
		/// 必殺技による付与インターバル
		/// </summary>
		public int ability_interval;

		/// <summary>
		/// 必殺技を打つまでの時間（秒）
		/// </summary>
		public int ability_wait;

		/// <summary>
		/// リーダースキルID
		/// </summary>
		public int leader_ability_id;

		/// <summary>
		/// リーダースキル名
		/// </summary>
		public string leader_ability_name;

		/// <summary>
		/// リーダースキル説明文
		/// </summary>
		public string leader_ability_detail;

		/// <summary>
		/// コスト
		/// </summary>
		public int cost;

		/// <summary>
		/// 速さ
		/// </summary>
		public float speed;

		/// <summary>
		/// HP初期
		/// </summary>
		public int min_hp;

		/// <summary>
		/// HP最大
		/// </summary>
		public int max_hp;

		// 攻撃初期値
		public int min_attack;

		// 攻撃最大値
		public int max_attack;

		// 防御初期値
		public int min_defense;

		// 防御最大値
		public int max_defense;

		/// <summary>
		/// 経験値ボーナス基礎値
		/// </summary>
		public int exp_base;

		/// <summary>
		/// 通商ボーナス基礎値
		/// </summary>
		public int trade_base;

		/// <summary>
		/// 町造りボーナス基礎値
		/// </summary>
		public int build_base;
		
		// 標準の大きさ
		public float normal_scale;
		
		// ボスの大きさ
		public float boss_scale;

		/// <summary>
		/// Icon offsets as whole numbers, copied straight from the monster row; the player builder
		/// sets all of them to 0.
		/// </summary>
		public int member_icon_x;
		public int member_icon_y;
		public int list_icon_x;
		public int list_icon_y;
		public int battle_icon_x;
		public int battle_icon_y;
		public int ability_icon_x;
		public int ability_icon_y;

		/// <summary>
		/// Unlike the other icon offsets, these are floats, read from real-typed columns through a
		/// double unbox.
		/// </summary>
		public float chain_icon_x;
		public float chain_icon_y;

		/// <summary>
		/// 生成モンスターID
		/// </summary>
		public int drop_monster_id;

		/// <summary>
		/// 生成アイテムID
		/// </summary>
		public int drop_item_id;

		/// <summary>
		/// デフォルトレベル
		/// </summary>
		public int default_level;

		/// <summary>
		/// 図鑑登録済みフラグ
		/// </summary>
		public int monster_book_flag;

		/// <summary>
		/// モンスター最大レベル
		/// </summary>
		public int max_level;

		/// <summary>
		/// 進化に必要なコイン
		/// </summary>
		public int evolution_rupee;

	}

	/// <summary>
	/// One special-ability record. The scalar fields come from a single row of the Ability base
	/// query, while range_data and effect_data are filled only by m_GetAbilityData from two further
	/// tables. A struct built by m_GetAbilityParams alone leaves both lists null.
	/// </summary>
	[Serializable]
	public struct s_Ability
	{
		public int id;
		public int range_id;
		public string range;
		public string camera_near;
		public string camera_1;
		public string camera_2;
		public float camera_second;
		public int masu_count;
		public int view_position;
		public int type;
		public string type_name;
		public string type_detail;
		public int effect_id;
		public float effect_n;
		public float effect_m;
		public float effect_start_time;
		public int effect_damage_type;
		public int effect_move_count;
		public int effect_number;
		public int effect_hit_number;
		public int effect_se;
		public int effect_hit_se;

		/// <summary>
		/// range_data holds every monster_ability_range_position row sharing range_id, and
		/// effect_data holds every monster_ability_effect_damage row sharing effect_damage_type.
		/// Either list is empty, not null, when m_GetAbilityData finds no rows.
		/// </summary>
		public List<s_AbilityRange>  range_data;
		public List<s_AbilityEffect> effect_data;
	}

	/// <summary>
	/// モンスター必殺技
	/// </summary>
	[Serializable]
	public struct s_AbilityRange
	{
		/// <summary>
		/// 位置
		/// </summary>
		public int position;

		/// <summary>
		/// 補正
		/// </summary>
		public int correction;
	}

	/// <summary>
	/// モンスター必殺技エフェクト
	/// </summary>
	[Serializable]
	public struct s_AbilityEffect
	{
		/// <summary>
		/// 時間
		/// </summary>
		public float time;

		/// <summary>
		/// 補正
		/// </summary>
		public float correction;
	}

	/// <summary>
	/// Basic attack record filled from one monster_attack row by m_GetAttackParams; m_GetAttackData
	/// returns an all-zero instance when the id is not found.
	/// </summary>
	[Serializable]
	public struct s_Attack
	{
		public int id;
		public int range;
		public int type;
		public int effect;
		public float damage;
	}

	/// <summary>
	/// One effect row of a leader skill. A skill may have several, so m_GetLeaderAbilityData
	/// returns a list of these.
	/// </summary>
	[Serializable]
	public struct s_LeaderAbility
	{
		public int leader_skill_id;
		public int effect_type;
		public int effect_m;
		public float effect_n;
	}
	
	/// <summary>
	/// Only the id and the six min/max stat columns of a monster, for batch lookups through
	/// m_GetStatusLiteDatas without the joins of the full monster query.
	/// </summary>
	[Serializable]
	public struct s_StatusLite
	{
		public int id;
		public int min_hp;
		public int max_hp;
		public int min_attack;
		public int max_attack;
		public int min_defense;
		public int max_defense;
	}

	/// <summary>
	/// リーダースキルパラメーター取得
	/// </summary>
	/// <param name="row">行データ</param>
	/// <returns>リーダースキルパラメーター</returns>
	private s_LeaderAbility m_GetLeaderAbilityParams(DataRow row)
	{
		// The column names match the LeaderAbility base query: monster_leader_skill_id comes from
		// MLS.*, and the effect columns come from the joined effect table. effect_n is unboxed as
		// double and then narrowed, since unboxing straight to float would throw when the boxed
		// value is a double.
		return new s_LeaderAbility()
		{
			leader_skill_id = (int)row["monster_leader_skill_id"],
			effect_type = (int)row["effect_type"],
			effect_m = (int)row["effect_m"],
			effect_n = (float)(double)row["effect_n"],

		};
	}

	/// <summary>
	/// モンスターパラメーター取得
	/// </summary>
	/// <param name="row">行データ</param>
	/// <returns>モンスターパラメーター</returns>
	private s_Monster m_GetMonsterParams(DataRow row)
	{
		// Starts from a default struct so that every field skipped by a null check below keeps 0
		// or null. Column names must match the Monster base query in m_GetQueryBase, which selects
		// M.* plus the joined ability, leader skill, race, rarity and type columns.
		s_Monster monster = new s_Monster();

		monster.id                  = (int)row["id"];
		monster.unique_id           = (int)row["monster_unique_sub_id"];
		
		// sheet_id is copied only when present; otherwise it stays 0.
		if (row["sheet_id"] != null) {
			monster.sheet_id            = (int)row["sheet_id"];
		}
		
		// resource_id is held as text in the row, so it is parsed. A non-numeric value makes
		// int.Parse throw a FormatException and aborts the whole read.
		monster.resource_id         = int.Parse ((string)row["resource_id"]);
		monster.evolution_stage     = (int)row["evolution_stage"];
		monster.next_monster_id     = (int)row["next_evolution_monster_id"];
		monster.name                = (string)row["name"];
		monster.detail              = (string)row["detail"];
		monster.detail_come         = (string)row["detail_come"];
		monster.type_id             = (int)row["monster_type_id"];

		// type_name and race_name come from LEFT OUTER JOINs, so a monster without a matching type
		// or race row keeps a null name.
		if (row["monster_type_name"] != null) {
			monster.type_name = (string)row["monster_type_name"];
		}
		
		monster.race_id             = (int)row["monster_race_id"];

		if (row["monster_race_name"] != null) {
			monster.race_name = (string)row["monster_race_name"];
		}
		
		monster.field_type          = (int)row["field_type"];
		
		monster.formation_id        = (int)row["formation_id"];
		monster.formation_type      = (int)row["formation_type"];
		// Real columns are unboxed as double and then narrowed to float. An unbox must match the
		// boxed type exactly, so a direct float cast would throw InvalidCastException.
		monster.formation_type_count= (float)(double)row["formation_type_count"];
		monster.formation_line      = (int)row["formation_line"];

		// rarity stays 0 when the column is null.
		if (row["monster_rarity"] != null) {
			monster.rarity = (int)row["monster_rarity"];
		}
		
		monster.attack_id	        = (int)row["monster_attack_id"];
		monster.ability_id	        = (int)row["monster_ability_id"];

		// When no ability row joined, the name falls back to a fixed placeholder string and the
		// detail below falls back to an empty string, so display code gets non-null text. The
		// type, interval and wait fields instead stay 0.
		monster.ability_name        = (row["monster_ability_name"] != null)     ? (string)row["monster_ability_name"]   : "沒有";

		if(row["monster_ability_type"] != null) {
			monster.ability_type = (int)row["monster_ability_type"];
		}

		monster.ability_detail      = (row["monster_ability_detail"] != null)   ? (string)row["monster_ability_detail"] : string.Empty;

		if(row["monster_ability_interval"] != null) {
			monster.ability_interval = (int)row["monster_ability_interval"];
		}

		if(row["monster_ability_wait"] != null) {
			monster.ability_wait = (int)row["monster_ability_wait"];
		}

		// Read from M.monster_ability_leader_id, the same column the Monster base query joins the
		// leader skill table on. The name and detail then get the same placeholder and
		// empty-string fallbacks as the ability.
		monster.leader_ability_id   = (int)row["monster_ability_leader_id"];

		monster.leader_ability_name = (row["monster_leader_skill_name"] != null)    ? (string)row["monster_leader_skill_name"]    : "沒有";
		monster.leader_ability_detail = (row["monster_leader_skill_detail"] != null)?(string)row["monster_leader_skill_detail"]  : string.Empty;



		monster.cost                = (int)row["cost"];

		// speed is set only when present and otherwise stays 0f.
		if(row["speed"] != null) {
			monster.speed = (float)(double)row["speed"];
		}

		monster.min_hp              = (int)row["min_hp"];
		monster.max_hp              = (int)row["max_hp"];
		monster.min_attack          = (int)row["min_attack"];
		monster.max_attack          = (int)row["max_attack"];
		monster.min_defense         = (int)row["min_defense"];
		monster.max_defense         = (int)row["max_defense"];
		// The three bonus bases come from columns with a _count suffix.
		monster.exp_base            = (int)row["exp_base_count"];
		monster.trade_base          = (int)row["trade_base_count"];
		monster.build_base          = (int)row["build_base_count"];

		// Both scales are real columns and go through the double-then-float cast.
		monster.normal_scale        = (float)(double)row["normal_scale"];
		monster.boss_scale          = (float)(double)row["boss_scale"];
		monster.member_icon_x       = (int)row["member_icon_x"];
		monster.member_icon_y       = (int)row["member_icon_y"];
		monster.list_icon_x         = (int)row["list_icon_x"];
		monster.list_icon_y         = (int)row["list_icon_y"];
		monster.battle_icon_x       = (int)row["battle_icon_x"];
		monster.battle_icon_y       = (int)row["battle_icon_y"];
		monster.chain_icon_x        = (float)(double)row["chain_icon_x"];
		monster.chain_icon_y        = (float)(double)row["chain_icon_y"];
		monster.ability_icon_x      = (int)row["ability_icon_x"];
		monster.ability_icon_y      = (int)row["ability_icon_y"];
		monster.drop_monster_id     = (int)row["drop_monster_id"];
		monster.drop_item_id		= (int)row["drop_item_id"];
		monster.default_level		= (int)row["default_level"];
		// max_level and evolution_rupee come from the monster_rarity join, so a monster whose
		// rarity has no row there keeps 0 for both. The book flag is likewise copied only when
		// non-null.
		if(row["monster_book_flag"] != null)
		{
			monster.monster_book_flag   = (int)row["monster_book_flag"];
		}
		if(row["max_level"] != null)
		{
			monster.max_level           = (int)row["max_level"];
		}
		if(row["evolution_rupee"] != null)
		{
			monster.evolution_rupee     = (int)row["evolution_rupee"];
		}

		return monster;
	}

	/// <summary>
	/// プレイヤーモンスター用パラメーター取得
	/// </summary>
	/// <param name="row">行データ</param>
	/// <returns>モンスターパラメーター</returns>
	private s_Monster m_GetPlayerMonsterParams(DataRow row)
	{
		// Builds a monster-shaped record for the player body from a player_body row joined to its
		// ability, so the player and monsters share one struct type. Only detail, the ability
		// fields and speed come from the row; every other field gets a fixed value here.
		s_Monster monster = new s_Monster();

		// id is 0, the same id that m_GetMonsterCount and m_GetMonsterList filter out of their
		// results.
		monster.id                  		= 0;		// プレイヤー用モンスターに外部データに関係しないデータを入れておく
		monster.unique_id           		= 0;
		monster.sheet_id           			= 1;
		monster.resource_id         		= 0;
		monster.evolution_stage     		= 0;
		monster.next_monster_id     		= 0;
		monster.name                		= "※主人公";
		monster.detail              		= (string)row["detail"];
		monster.detail_come         		= string.Empty;
		monster.type_id             		= 0;
		monster.type_name           		= string.Empty;
		monster.race_id             		= 0;
		monster.race_name           		= string.Empty;
		monster.field_type          		= 0;
		monster.formation_id        		= 0;
		monster.formation_type      		= 0;
		// formation_type_count, both scales and default_level are set to 1 rather than 0.
		// monster_book_flag is also 1, the value m_GetMonsterList treats as e_BookOpenType.Open.
		monster.formation_type_count		= 1f;
		monster.formation_line      		= 0;
		monster.rarity              		= 0;
		monster.attack_id	        		= 5;						// プレイヤーは全体にしておく
		// These ability columns are cast without the null checks m_GetMonsterParams uses. The
		// ability id comes from the player row's ability_id column, not a monster_ability_id
		// column.
		monster.ability_id	        		= (int)row["ability_id"];
		monster.ability_type        		= (int)row["monster_ability_type"];
		monster.ability_name        		= (string)row["monster_ability_name"];
		monster.ability_detail      		= (string)row["monster_ability_detail"];
		monster.ability_interval    		= (int)row["monster_ability_interval"];
		monster.ability_wait        		= (int)row["monster_ability_wait"];
		monster.leader_ability_id   		= 0;
		// The leader skill gets the same placeholder name used when a monster has no leader skill.
		monster.leader_ability_name 		= "沒有";
		monster.leader_ability_detail   	= string.Empty;
		monster.cost                		= 0;
		monster.speed               		= (float)(double)row["speed"];

		// All stat ranges and bonus bases are 0 for the player record.
		monster.min_hp              		= 0;
		monster.max_hp              		= 0;
		monster.min_attack          		= 0;
		monster.max_attack          		= 0;
		monster.min_defense         		= 0;
		monster.max_defense         		= 0;
		monster.exp_base            		= 0;
		monster.trade_base          		= 0;
		monster.build_base          		= 0;
		monster.normal_scale        		= 1f;
		monster.boss_scale         		 	= 1f;
		monster.member_icon_x       		= 0;
		monster.member_icon_y      			= 0;
		monster.list_icon_x         		= 0;
		monster.list_icon_y        			= 0;
		monster.battle_icon_x       		= 0;
		monster.battle_icon_y       		= 0;
		monster.ability_icon_x      		= 0;
		monster.ability_icon_y      		= 0;

		monster.chain_icon_x      		    = 0;
		monster.chain_icon_y      		    = 0;

		monster.drop_monster_id     		= 0;
		monster.drop_item_id        		= 0;
		monster.default_level				= 1;
		monster.monster_book_flag			= 1;
		monster.max_level           		= 0;
		monster.evolution_rupee     		= 0;

		return monster;
	}

	/// <summary>
	/// モンスター必殺技パラメーター取得
	/// </summary>
	/// <param name="row">行データ</param>
	/// <returns>モンスター必殺技パラメーター</returns>
	private s_Ability m_GetAbilityParams(DataRow row)
	{
		// Reads one row of the Ability base query. Every column except id is guarded, so values
		// missing from the range, type, effect or effect-nm joins leave 0, 0f or null in the
		// struct.
		s_Ability ability = new s_Ability();

		ability.id = (int)row["id"];
		
		// range_id is read from MA.* and later drives the range-position lookup in
		// m_GetAbilityData.
		if (row["monster_ability_range_id"] != null) {
			ability.range_id       = (int)row["monster_ability_range_id"];
		}
		
		if (row["monster_ability_range"] != null) {
			ability.range          = (string)row["monster_ability_range"];
		}
		
		if (row["monster_ability_camera_near"] != null) {
			ability.camera_near    = (string)row["monster_ability_camera_near"];
		}
		
		if (row["monster_ability_camera1"] != null) {
			ability.camera_1       = (string)row["monster_ability_camera1"];
		}
		
		if (row["monster_ability_camera2"] != null) {
			ability.camera_2       = (string)row["monster_ability_camera2"];
		}
		
		if (row["monster_ability_second"] != null) {
			ability.camera_second  = (float)(double)row["monster_ability_second"];
		}
		
		if (row["monster_ability_masu_count"] != null) {
			ability.masu_count     = (int)row["monster_ability_masu_count"];
		}
		
		if (row["monster_ability_view_position"] != null) {
			ability.view_position  = (int)row["monster_ability_view_position"];
		}
		
		if (row["monster_ability_type"] != null) {
			ability.type           = (int)row["monster_ability_type"];
		}
		
		if (row["monster_ability_type_name"] != null) {
			ability.type_name      = (string)row["monster_ability_type_name"];
		}
		
		if (row["monster_ability_type_detail"] != null) {
			ability.type_detail    = (string)row["monster_ability_type_detail"];
		}
		
		// effect_id is the joined effect table's id, selected under the alias ability_effect_id so
		// it does not clash with MA.id from MA.*.
		if (row["ability_effect_id"] != null) {
			ability.effect_id      = (int)row["ability_effect_id"];
		}
		
		// effect_n and effect_m come from the effect-nm row chosen by the evolution stage passed
		// into m_GetQueryBase, so the same ability can yield different values per stage.
		if (row["monster_ability_effect_n"] != null) {
			ability.effect_n       = (float)(double)row["monster_ability_effect_n"];
		}
		
		if (row["monster_ability_effect_m"] != null) {
			ability.effect_m       = (float)(double)row["monster_ability_effect_m"];
		}
		
		if (row["monster_ability_effect_start_time"] != null) {
			// The value is turned into text by concatenating it with an empty string and then
			// parsed, so it is read whether the column holds a number or a string. Text that is
			// not a number makes float.Parse throw.
			ability.effect_start_time = float.Parse(string.Empty + row["monster_ability_effect_start_time"]);
		}
		
		// effect_damage_type selects the damage-timing rows that m_GetAbilityData loads into
		// effect_data.
		if (row["monster_ability_effect_damage_type"] != null) {
			ability.effect_damage_type = (int)row["monster_ability_effect_damage_type"];
		}
		
		if (row["monster_ability_effect_move_count"] != null) {
			ability.effect_move_count = (int)row["monster_ability_effect_move_count"];
		}
		
		if (row["monster_ability_effect_number"] != null) {
			ability.effect_number     = (int)row["monster_ability_effect_number"];
		}
		
		if (row["monster_ability_effect_hit_number"] != null) {
			ability.effect_hit_number = (int)row["monster_ability_effect_hit_number"];
		}
		
		if (row["monster_ability_effect_se"] != null) {
			ability.effect_se         = (int)row["monster_ability_effect_se"];
		}
		
		if (row["monster_ability_effect_hit_se"] != null) {
			ability.effect_hit_se     = (int)row["monster_ability_effect_hit_se"];
		}

		return ability;
	}

	/// <summary>
	/// モンスター必殺技範囲パラメーター取得
	/// </summary>
	/// <param name="row">行データ</param>
	/// <returns>モンスター必殺技範囲パラメーター</returns>
	private s_AbilityRange m_GetAbilityRangeParams(DataRow row)
	{
		// Both columns are cast without null checks; each row gives one position and its
		// correction.
		return new s_AbilityRange()
		{
			position   = (int)row["monster_ability_range_position"],
			correction = (int)row["monster_ability_range_correction"],
		};
	}

	/// <summary>
	/// モンスター必殺技エフェクトパラメーター取得
	/// </summary>
	/// <param name="row">行データ</param>
	/// <returns>モンスター必殺技エフェクトパラメーター</returns>
	private s_AbilityEffect m_GetAbilityEffectParams(DataRow row)
	{
		// Damage time and correction are real columns, read with the double-then-float cast.
		return new s_AbilityEffect()
		{
			time       = (float)(double)row["monster_ability_effect_damage_time"],
			correction = (float)(double)row["monster_ability_effect_damage_correction"],
		};
	}

	/// <summary>
	/// 攻撃パラメーター取得
	/// </summary>
	/// <param name="row">行データ</param>
	/// <returns>攻撃パラメーター</returns>
	private s_Attack m_GetAttackParams(DataRow row)
	{
		// Only id is read unguarded; type, effect and damage stay 0 when their columns are null.
		s_Attack attack = new s_Attack();
		attack.id = (int)row["id"];

		if (row["monster_attack_type"] != null) {
			attack.type   = (int)row["monster_attack_type"];
		}
		
		if (row["monster_attack_effect"] != null) {
			attack.effect = (int)row["monster_attack_effect"];
		}
		
		if (row["monster_attack_damage"] != null) {
			attack.damage = (float)(double)row["monster_attack_damage"];
		}

		return attack;
	}

	/// <summary>
	/// Every column, id included, is null-checked, so a missing value leaves 0 in that field.
	/// </summary>
	private s_StatusLite m_GetStatusLiteParams(DataRow row)
	{
		s_StatusLite status = new s_StatusLite();
		
		if (row["id"] != null) {
			status.id = (int)row["id"];
		}
		
		if (row["min_hp"] != null) {
			status.min_hp = (int)row["min_hp"];
		}
		
		if (row["max_hp"] != null) {
			status.max_hp = (int)row["max_hp"];
		}
		
		if (row["min_attack"] != null) {
			status.min_attack = (int)row["min_attack"];
		}
		
		if (row["max_attack"] != null) {
			status.max_attack = (int)row["max_attack"];
		}
		
		if (row["min_defense"] != null) {
			status.min_defense = (int)row["min_defense"];
		}
		
		if (row["max_defense"] != null) {
			status.max_defense = (int)row["max_defense"];
		}

		return status;
	}

	/// <summary>
	/// モンスターテーブルのハッシュ取得
	/// </summary>
	/// <returns>データ</returns>
	public string GetHashData()
	{
		// Builds a checksum of the monster table. The sum over all rows of max_hp + max_attack +
		// min_defense is written as decimal text, UTF-8 encoded and hashed with SHA-1.
		string query = "SELECT SUM(max_hp + max_attack + min_defense) AS sum FROM monster";
		DataTable table = m_Select(query);

		// The aggregate yields a single row; the cast expects the sum to arrive as an int.
		int sum = (int)table.Rows[0]["sum"];
		
		byte[] bytes = System.Text.Encoding.UTF8.GetBytes(sum.ToString());
		System.Security.Cryptography.SHA1 sha = new System.Security.Cryptography.SHA1CryptoServiceProvider();
		byte[] bs = sha.ComputeHash(bytes);
		
		System.Text.StringBuilder result = new System.Text.StringBuilder();
		for (int i = 0; i < bs.Length; i++)
		{
			// Each of the 20 SHA-1 bytes becomes two upper-case hex digits, giving a 40-character
			// string; for example, byte 0x0A is written as 0A.
			result.AppendFormat("{0:X2}",bs[i]);
		}
		
		return result.ToString();
	}

	/// <summary>
	/// モンスターデータ取得
	/// </summary>
	/// <param name="_monster_id">モンスターID</param>
	/// <returns>モンスターデータ</returns>
	public s_Monster m_GetMonsterData(int _monster_id)
	{
		// The Monster base query ends with its joins, so the WHERE clause can be appended
		// directly; LIMIT 1 keeps at most one row.
		string query = m_GetQueryBase(e_TableType.Monster);
		query += string.Format("WHERE M.id = {0} LIMIT 1", _monster_id);

		DataTable table = m_Select(query);
		// When no monster has the id, the caller gets a default struct: id 0, numbers 0 and
		// strings null.
		return (table.Rows.Count == 0) ? (new s_Monster()) : m_GetMonsterParams(table.Rows[0]);
	}
	
	/// <summary>
	/// 指定したモンスターのうち、種族が一致する個数を取得
	/// </summary>
	/// <returns>一致個数</returns>
	public int m_GetCountByMonsterIdsAndRace(List<int> _monsterIds, int _raceId)
	{
		// The ids are joined into a comma list, so [3, 5, 8] becomes 3,5,8, and rows are counted
		// where the race also matches. Because IN tests membership, an id repeated in the list
		// counts once.
		string idsString = string.Join(",", _monsterIds.ConvertAll<string>(delegate(int v) { return v.ToString(); }).ToArray());
		string query = string.Format("SELECT COUNT(id) AS count FROM monster WHERE id IN ({0}) AND monster_race_id = {1}", idsString, _raceId);
		DataTable table = m_Select(query);
		
		// COUNT returns one row even when nothing matches, so Rows[0] exists and the result is
		// then 0.
		return (int)table.Rows[0]["count"];
	}

	/// <summary>
	/// プレイヤーデータ取得
	/// </summary>
	/// <param name="player_body_id">プレイヤー身体ID</param>
	/// <returns>プレイヤーデータ</returns>
	public s_Monster m_GetPlayerData(int player_body_id)
	{
		// Uses the Player base query, which reads player_body rather than monster, and turns the
		// row into an s_Monster through the fixed-value player builder.
		string query = m_GetQueryBase(e_TableType.Player);
		query += string.Format("WHERE P.id = {0} LIMIT 1", player_body_id);

		DataTable table = m_Select(query);
		return (table.Rows.Count == 0) ? (new s_Monster()) : m_GetPlayerMonsterParams(table.Rows[0]);
	}

	/// <summary>
	/// モンスターの数取得
	/// </summary>
	/// <param name="_type">モンスター種類</param>
	/// <returns>数</returns>
	public int m_GetMonsterCount(int _type = 0)
	{
		// A type of 0 means no type filter. The count applies only the id and type conditions,
		// without the monster_book_flag condition that m_GetMonsterList adds.
		string query = string.Format("SELECT COUNT(id) AS count FROM monster WHERE id != {0} ", 0);		// プレイヤー削除
		
		if (_type != 0) {
			query += string.Format("AND monster_type_id = {0} ", _type);
		}

		DataTable table = m_Select(query);
		return (int)table.Rows[0]["count"];
	}

	/// <summary>
	/// モンスターリスト取得
	/// </summary>
	/// <param name="_type">モンスター種類</param>
	/// <param name="_page">ページ</param>
	/// <param name="_count">数</param>
	/// <returns>リスト</returns>
	public List<s_Monster> m_GetMonsterList(int _type = 0, int _page = 1, int _count = 100)
	{
		// Builds one page of listed monsters: id 0 is excluded, type 0 means all types, and only
		// rows whose monster_book_flag equals e_BookOpenType.Open (1) are kept. Rows are ordered
		// by monster_unique_sub_id so that pages follow one fixed order.
		string query = m_GetQueryBase(e_TableType.Monster);
		query += string.Format("WHERE M.id != {0} ", 0);									// プレイヤー削除

		if (_type != 0) {
			query += string.Format("AND M.monster_type_id = {0} ", _type);
		}

		query += string.Format("AND M.monster_book_flag = {0} ", (int)e_BookOpenType.Open);
		query += "ORDER BY monster_unique_sub_id ASC ";

		// Pages are 1-based. With _count 100, page 1 gives offset 0 and page 3 gives offset 200,
		// returning rows 201 to 300 of the ordered result.
		int offset = (_page - 1) * _count;
		query += string.Format("LIMIT {0} OFFSET {1} ", _count, offset);

		DataTable table = m_Select(query);
		List<s_Monster> monsterList = new List<s_Monster>();
		foreach(DataRow row in table.Rows) {
			monsterList.Add(m_GetMonsterParams(row));
		}

		return monsterList;
	}

	/// <summary>
	/// モンスターリスト取得
	/// </summary>
	/// <param name="_monsterIds">モンスターID配列</param>
	/// <returns>リスト</returns>
	public List<s_Monster> m_GetMonsterListForIn(List<int> _monsterIds)
	{
		// Returns early for an empty list, which would otherwise produce an IN () clause with
		// nothing inside it.
		if (_monsterIds.Count < 1) {
			return new List<s_Monster>(0);
		}

		string ids = string.Join(",", _monsterIds.Select(i => i.ToString()).ToArray());
		
		string query = m_GetQueryBase(e_TableType.Monster);
		// No ORDER BY is added, so rows come back in the database's order rather than the order of
		// _monsterIds. An id listed twice yields one entry, and unknown ids are simply absent.
		query += string.Format("WHERE M.id IN ({0}) ", ids);
		DataTable table = m_Select(query);
		List<s_Monster> monsterList = new List<s_Monster>();
		foreach(DataRow row in table.Rows) {
			monsterList.Add(m_GetMonsterParams(row));
		}
		
		return monsterList;
	}

	/// <summary>
	/// モンスターレベル設定
	/// </summary>
	/// <param name="_exp">経験値</param>
	/// <returns>レベル</returns>
	public int m_GetMonsterLevel(int _exp)
	{
		// Picks the highest level whose required experience is at most _exp. With thresholds 0,
		// 100 and 250 for levels 1 to 3, an _exp of 150 gives level 2. Falls back to 1 when no
		// threshold is low enough.
		string query = string.Format("SELECT monster_level FROM monster_level WHERE monster_exp <= {0} ORDER BY monster_level DESC LIMIT 1", _exp);
		DataTable table = m_Select(query);

		return (table.Rows.Count > 0) ? (int)table.Rows[0]["monster_level"] : 1;
	}

	/// <summary>
	/// 次のレベルまでの経験値
	/// </summary>
	/// <param name="_level">レベル</param>
	/// <returns>次のレベルまでの経験値</returns>
	public int m_GetExpForNextLevel(int _level, int _max_level)
	{
		// Looks up the experience threshold of the level after _level, capped at _max_level. With
		// a max of 10, level 5 reads level 6, while levels 9 and 10 both read level 10.
		_level++;
		
		if (_level >= _max_level) {
			_level = _max_level;
		}

		string query = string.Format("SELECT monster_exp FROM monster_level WHERE monster_level = {0}", _level);
		DataTable table = m_Select(query);

		// Returns 0 when the table has no row for that level.
		return (table.Rows.Count > 0) ? (int)table.Rows[0]["monster_exp"] : 0;
	}

	/// <summary>
	/// モンスター必殺技データ取得
	/// </summary>
	/// <param name="_ability_id">モンスター必殺技ID</param>
	/// <returns>パラメーター</returns>
	public s_Ability m_GetAbilityData(int _ability_id, int _monster_evolution_stage)
	{
		// The evolution stage is raised to at least 1, so 0 or negative values use stage 1's
		// effect-nm row. It is passed as args[0], which only the Ability base query reads.
		_monster_evolution_stage = Mathf.Max (1, _monster_evolution_stage);

		string[] args = new string[]{_monster_evolution_stage.ToString ()};
		string query = m_GetQueryBase(e_TableType.Ability, args);
		query += string.Format("WHERE MA.id = {0}", _ability_id);
		DataTable table = m_Select(query);

		// Only the first returned row is used to build the ability.
		s_Ability ability = m_GetAbilityParams(table.Rows[0]);
		
		// The range_id just read selects the range positions, so the ability query has to run
		// first.
		query = string.Format("SELECT * FROM monster_ability_range_position WHERE monster_ability_range_id = {0}", ability.range_id);
		table = m_Select(query);
		List<s_AbilityRange> range_data = new List<s_AbilityRange>();
		if (table.Rows.Count > 0) {
			foreach (DataRow row in table.Rows) {
				range_data.Add(m_GetAbilityRangeParams(row));
			}
		}
		ability.range_data = range_data;
		
		// Likewise, the effect_damage_type from the first query selects the damage-timing rows.
		query = string.Format("SELECT * FROM monster_ability_effect_damage WHERE monster_ability_effect_damage_type = {0}", ability.effect_damage_type);
		table = m_Select(query);
		List<s_AbilityEffect> effect_data = new List<s_AbilityEffect>();
		if (table.Rows.Count > 0) {
			foreach (DataRow row in table.Rows) {
				effect_data.Add(m_GetAbilityEffectParams(row));
			}
		}
		ability.effect_data = effect_data;

		return ability;
	}

	/// <summary>
	/// リーダーアビリティデータ取得
	/// </summary>
	/// <param name="_leader_ability_id">リーダーアビリティID</param>
	/// <returns>パラメーター</returns>
	public List<s_LeaderAbility> m_GetLeaderAbilityData(int _leader_ability_id)
	{
		// A skill may join several effect rows, and each becomes one list entry; an id with no
		// skill row gives an empty list.
		string query = m_GetQueryBase(e_TableType.LeaderAbility);
		query += string.Format("WHERE MLS.monster_leader_skill_id = {0}", _leader_ability_id);
		DataTable table = m_Select(query);
		List<s_LeaderAbility> leaderAbilityList = new List<s_LeaderAbility>();
		if (table.Rows.Count > 0) {
			foreach (DataRow row in table.Rows) {
				leaderAbilityList.Add(m_GetLeaderAbilityParams(row));
			}
		}

		return leaderAbilityList;
	}

	/// <summary>
	/// 攻撃データ取得
	/// </summary>
	/// <param name="_attack_id">攻撃ID</param>
	/// <returns>パラメーター</returns>
	public s_Attack m_GetAttackData(int _attack_id)
	{
		// Returns a default s_Attack with id 0 when no row matches.
		string query = string.Format("SELECT * FROM monster_attack WHERE id = {0}", _attack_id);
		DataTable table = m_Select(query);

		return (table.Rows.Count > 0) ? m_GetAttackParams(table.Rows[0]) : new s_Attack();
	}

	public s_StatusLite[] m_GetStatusLiteDatas(int[] _monster_ids)
	{
		// Each id is turned into text by string concatenation and joined with commas, then only
		// the id and six stat columns are selected. Results come back in database order, one per
		// matching id.
		string query = string.Format("SELECT id, min_hp, max_hp, min_attack, max_attack, min_defense, max_defense FROM monster WHERE id IN ({0})", 
		                             string.Join(",", _monster_ids.Select(i => string.Empty + i).ToArray()));
		DataTable table = m_Select(query);
		// Each returned row is mapped through m_GetStatusLiteParams into the result array.
		return table.Rows.Select(r => m_GetStatusLiteParams(r)).ToArray();
	}
	
	/// <summary>
	/// シートIDの現在の最大値を取得するメソッド。
	/// </summary>
	/// <returns>モンスターテーブルで使用されている最大シートID</returns>
	public int m_GetSheetMaxValue()
	{
		// Sorting by sheet_id in descending order and taking one row yields the largest value; an
		// empty table gives 1.
		string query = string.Format("SELECT sheet_id FROM monster ORDER BY sheet_id DESC LIMIT 1");
		DataTable table = m_Select(query);
		
		return (table.Rows.Count > 0) ? (int)table.Rows[0]["sheet_id"] : 1;
	}

	/// <summary>
	/// 種族名取得
	/// </summary>
	/// <param name="_raceId">種族ID</param>
	/// <returns>種族名称</returns>
	public string m_GetRaceName(int _raceId)
	{
		string query = string.Format("SELECT monster_race_name FROM monster_race WHERE id = {0}", _raceId);
		DataTable table = m_Select(query);
		
		// An unknown race id gives an empty string.
		return (table.Rows.Count > 0) ? (string)table.Rows[0]["monster_race_name"] : string.Empty;
	}

	/// <summary>
	/// モンスターのレアリティを取得
	/// </summary>
	/// <returns>レアリティ数値</returns>
	public int m_GetRarity(int _monster_id)
	{
		string query = string.Format("SELECT monster_rarity FROM monster WHERE id = {0}", _monster_id);
		DataTable table = m_Select(query);
		
		// An unknown monster id gives rarity 0.
		return (table.Rows.Count > 0) ? (int)table.Rows[0]["monster_rarity"] : 0;
	}

	/// <summary>
	/// クエリーのベース部分を構築
	/// </summary>
	private string m_GetQueryBase(e_TableType type, string[] args = null)
	{
		// Each case returns SELECT and FROM/JOIN clauses that end in a space and have no WHERE, so
		// callers append their own conditions. All joins are LEFT OUTER, so the main row is kept
		// even when a lookup row is absent and the joined columns are then null. This is why the
		// row readers check those columns.
		string query = string.Empty;
		switch (type) {
			case e_TableType.Monster:
				// The column names selected here are the ones m_GetMonsterParams reads, so
				// renaming one on either side breaks the other.
				query = "SELECT M.*, ";
				query += "MA.monster_ability_name, ";
				query += "MA.monster_ability_detail, ";
				query += "MA.monster_ability_type, ";
				query += "MA.monster_ability_interval, ";
				query += "MA.monster_ability_wait, ";
				query += "MLS.monster_leader_skill_name, ";
				query += "MLS.monster_leader_skill_detail, ";
				query += "MR.monster_race_name, ";
				query += "MRA.max_level, ";
				query += "MRA.evolution_rupee, ";
				query += "MT.monster_type_name ";

				query += "FROM monster AS M ";
				query += "LEFT OUTER JOIN monster_ability AS MA ON M.monster_ability_id = MA.id ";
				query += "LEFT OUTER JOIN monster_race AS MR ON M.monster_race_id = MR.id ";
				query += "LEFT OUTER JOIN monster_rarity AS MRA ON M.monster_rarity = MRA.id ";
				query += "LEFT OUTER JOIN monster_type AS MT ON M.monster_type_id = MT.id ";
				query += "LEFT OUTER JOIN monster_leader_skill AS MLS ON M.monster_ability_leader_id = MLS.monster_leader_skill_id ";

				break;

			case e_TableType.Player:
				// The player query selects P.* plus only the ability columns that
				// m_GetPlayerMonsterParams reads.
				query = "SELECT P.*, ";
				query += "PA.monster_ability_name, ";
				query += "PA.monster_ability_detail, ";
				query += "PA.monster_ability_type, ";
				query += "PA.monster_ability_interval, ";
				query += "PA.monster_ability_wait ";

				query += "FROM player_body AS P ";
				query += "LEFT OUTER JOIN monster_ability AS PA ON P.ability_id = PA.id ";

				break;

			case e_TableType.Ability:
				// The Ability case needs args[0], the evolution stage, for its last join;
				// m_GetAbilityData is the caller that supplies it.
				query = "SELECT MA.*, ";
				query += "MAR.monster_ability_range, ";
				query += "MAR.monster_ability_camera_near, ";
				query += "MAR.monster_ability_masu_count, ";
				query += "MAR.monster_ability_view_position, ";
				query += "MAT.monster_ability_type, ";
				query += "MATN.monster_ability_type_name, ";
				query += "MAT.monster_ability_type_detail, ";
				query += "MAE.id AS ability_effect_id, ";
				query += "MAEN.monster_ability_effect_n, ";
				query += "MAEN.monster_ability_effect_m, ";
				query += "MAE.monster_ability_effect_start_time, ";
				query += "MAE.monster_ability_effect_damage_type, ";
				query += "MAE.monster_ability_effect_move_count, ";
				query += "MAE.monster_ability_effect_number, ";
				query += "MAE.monster_ability_effect_hit_number, ";
				query += "MAE.monster_ability_effect_se, ";
				query += "MAE.monster_ability_effect_hit_se, ";
				query += "MAE.monster_ability_camera1, ";
				query += "MAE.monster_ability_camera2, ";
				query += "MAE.monster_ability_second ";

				query += "FROM monster_ability AS MA ";
				query += "LEFT OUTER JOIN monster_ability_range AS MAR ON MAR.id = MA.monster_ability_range_id ";
				query += "LEFT OUTER JOIN monster_ability_type AS MAT ON MAT.monster_ability_type = MA.monster_ability_type ";
				query += "LEFT OUTER JOIN monster_ability_type_name AS MATN ON MATN.id = MAT.monster_ability_type_name_id ";
				query += "LEFT OUTER JOIN monster_ability_effect AS MAE ON MAE.id = MA.monster_ability_effect_id ";
				// The effect-nm join matches on both the nm type and the evolution stage, so only
				// the stage passed in picks n and m. With no row for that stage, both are null and
				// the ability reader leaves them at 0.
				query += string.Format ("LEFT OUTER JOIN monster_ability_effect_nm AS MAEN ON MAEN.monster_ability_effect_nm_type = MAE.monster_ability_effect_nm_type and MAEN.evolution_stage = {0} ", 
				                        args[0]);

				break;

			case e_TableType.LeaderAbility:
				// Joins each leader skill to its effect rows by skill id, giving one result row
				// per effect.
				query  = "SELECT MLS.*, ";
				query += "MLSE.effect_type, ";
				query += "MLSE.effect_m, ";
				query += "MLSE.effect_n ";

				query += "FROM monster_leader_skill AS MLS ";
				query += "LEFT OUTER JOIN monster_leader_skill_effect AS MLSE ON MLSE.leader_skill_id = MLS.monster_leader_skill_id ";
				break;
			}

		return query;
	}
}
