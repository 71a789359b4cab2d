/*
 * Holds, per screen, a fixed list of sub-screen names as public static lists of strings. Entries
 * keep their order and spelling exactly as written, including the upper-case names in the menu,
 * achievement and event lists. The lists are mutable and shared, so a change made at runtime is
 * seen by every reader.
 */
using System.Collections.Generic;

using UnityEngine;

public class SceneInfoList {

	public static List<string> g_SceneMypage = new List<string>
	{
		"Top",
	};

	public static List<string> g_SceneMonsterBox = new List<string>
	{
		"Top",
		"ListSelect",
	};
	
	public static List<string> g_SceneItemBox = new List<string>
	{
		"Top",
		"ListSelect",
	};

	public static List<string> g_SceneStrong = new List<string>
	{
		"TargetSelect",
		"Confirm",
		"ListSelect",
	};
	
	public static List<string> g_SceneEvolution = new List<string>
	{
		"TargetSelect",
		"ConfirmEvolution",

	};

	/// <summary>
	/// The location screen has the longest list: seven names, from team selection to monster
	/// detail.
	/// </summary>
	public static List<string> g_SceneLocation = new List<string>
	{
		"SelectTeam",
		"SelectMonster",
		"SelectFormation",
		"FormationInfo",
		"TeamStatus",
		"MonsterListInfo",
		"MonsterDetailInfo",
	};

	public static List<string> g_SceneInvitation = new List<string>
	{
		"Top",
	};

	public static List<string> g_ScenePresent = new List<string>
	{
		"Top",
	};

	/// <summary>
	/// Quest and location share the SelectFormation and TeamStatus names.
	/// </summary>
	public static List<string> g_SceneQuest = new List<string>
	{
		"WorldMap",
		"Confirm",
		"Cource",
		"Friend",
		"SelectFormation",
		"TeamStatus",
	};

	public static List<string> g_SceneShop = new List<string>
	{
		"Buy",
		"Expansion",
		"Recovery",
		"Legal",
		"Attention"
	};

	public static List<string> g_SceneGacha = new List<string>
	{
		"Top",
		"NormalGacha",
		"RareGacha"
	};

	public static List<string> g_SceneMenu = new List<string>
	{
		"TOP",
		"PROFILE",
		"OPTION",
		"REGISTRARION"
	};

	public static List<string> g_SceneFriend = new List<string>
	{
		"Top",
		"Approval",
		"Search",
	};

	public static List<string> g_SceneMonsterBook = new List<string>
	{
		"Top",
	};

	public static List<string> g_SceneSerialCode = new List<string>
	{
		"SerialSelect"
	};

	public static List<string> g_SceneMailBox = new List<string>
	{
		"All",
		"Friend",
		"Conduct",
	};

	public static List<string> g_SceneAchievement = new List<string>
	{
		"QUEST",
		"MONSTER",
		"OTHER"
	};

	public static List<string> g_SceneEvent = new List<string>
	{
		"TOP"

	};
}
