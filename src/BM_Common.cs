/*
 * Static helpers shared by the battle code: attribute matchup scores, an iterative square root
 * with the distance and normalize functions built on it, and wrapping of values into a range. It
 * converts between 1-15 grid cell IDs and (x, 0, z) cells on a 3-by-5 board, and places those
 * cells in the scene in perspective. Ability range data becomes per-cell color codes, formation
 * panels become stat multipliers, and effect attach strings (name@target) become Transform maps
 * that BattleEffectManager.AddEffect consumes. Target selection orders living monsters by column,
 * attribute and stats, and the raid helpers read the raid start info held in UserData.
 */
using System;
using UnityEngine;
using System.Linq;
using System.Collections;
using System.Collections.Generic;

public static class BM_Common
{
	/// <summary>
	/// These match the Unity render queue values for the Geometry and Transparent queues.
	/// </summary>
	public const int Queue_Geometry = 2000;
	public const int Queue_Transparent = 3000;

    /// <summary>
    /// 再生シード値
    /// </summary>
    public static float selectSeed = 0;

	/// <summary>
	/// 属性倍率
	/// </summary>
	/// <param name="baseAtr">属性　1:火-〉2:風-〉3:土-〉火</param>
	/// <param name="targetAtr">属性　4:光-〉5:闇-〉　光-〉闇</param>
	/// <returns>倍率変化</returns>
	public static int AttributeMagnification(int baseAtr, int targetAtr)
	{
		// Either attribute outside 1-5 scores 0, the neutral result.
		if (baseAtr != Mathf.Clamp(baseAtr, 1, 5))
		{
			return 0;
		}
		if (targetAtr != Mathf.Clamp(targetAtr, 1, 5))
		{
			return 0;
		}
		// The same attribute scores 0, and so does a pair where one side is in 4-5 (light, dark)
		// and the other in 1-3. Two different attributes both in 4-5 score 1, whichever one is the
		// base.
		if (baseAtr == targetAtr)
		{
			return 0;
		}
		else if (3 < baseAtr ^ 3 < targetAtr)
		{
			return 0;
		}
		else if (3 < baseAtr)
		{
			return 1;
		}

		// Only pairs within 1-3 reach here. Base 1 vs target 3 gives (3+3-1)%3 = 2, so 1. Base 1
		// vs target 2 gives 4%3 = 1, so -1. In the same way base 2 beats 1 and base 3 beats 2.
		return ((3 + targetAtr - baseAtr) % 3 == 2) ? 1 : -1;
	}
	/// <summary>
	/// 外部データの属性IDを戦闘属性IDへ変換
	/// </summary>
	/// <param name="AttributeID">
	/// MonsterData.詳細を参照
	/// </param>
	/// <returns>
	/// 属性 1:Fire, 2:Wind, 3:Soil, 4:Light, 5:Dark
	/// </returns>
	public static int ConvertAttributeFileID(int AttributeID)
	{
		// File IDs 1, 2, 3 become battle IDs 2, 3, 1, and every other value passes through, so
		// file IDs 4 and 5 stay light and dark.
		switch(AttributeID)
		{
			case 1:// fire
				return 2;
			case 2:// water -> wind
				return 3;
			case 3:// tree -> soil
				return 1;
			default:
				return AttributeID;
		}
	}

	/// <summary>
	/// 合計平方根
	/// </summary>
	/// <param name="num"></param>
	/// <returns></returns>
	public static float Sqrt(float num)
	{
		// Zero must return early: the loop divides by the current estimate, which starts at the
		// absolute input.
		if (num == 0)
		{
			return 0;
		}
		// Newton's iteration for the square root of |num| stops once two successive estimates
		// differ by at most 0.01. The sign of num is reapplied at the end, so negative input gives
		// a negative root instead of NaN.
		const float c_Contr = 0.01F;
		float zenkai = Mathf.Abs(num);
		float current;
		float MyAns = Mathf.Sign(num);
		do
		{
			current = zenkai;
			zenkai = (current + (Mathf.Abs(num) / current)) * 0.5F;
		}
		while (Mathf.Abs(zenkai - current) > c_Contr);
		// Returns the estimate from before the last step. For 4 the estimates run 4, 2.5, 2.05,
		// 2.0006, 2.0000001, and the result is 2.0006.
		return current * MyAns;
	}
	public static float Magnitude(Vector3 a)
	{
		// Length is taken through the approximate Sqrt, so results can differ slightly from
		// Vector3.magnitude.
		return Sqrt(a.x * a.x + a.y * a.y + a.z * a.z);
	}

	public static Vector3 Normalize(Vector3 num)
	{
		// A vector whose approximate length is at most 0.00001 returns Vector3.zero instead of
		// being divided by a near-zero length.
		const float c_Contr = 0.00001F;
		float zenkai = Magnitude(num);
		if (zenkai > c_Contr)
		{
			return num / zenkai;
		}
		return Vector3.zero;
	}

	/// <summary>
	/// 数値補正(ループさせる)
	/// </summary>
	/// <param name="num">補正数値</param>
	/// <param name="min">下限</param>
	/// <param name="max">上限</param>
	/// <returns></returns>
	public static int Adjustment(int num, int min, int max)
	{
		// Wraps as float, then truncates the result back to int; for int inputs the float result
		// is already whole.
		return (int)Adjustment((float)num, (float)min, (float)max);
	}
	/// <summary>
	/// 数値補正(ループさせる)
	/// </summary>
	/// <param name="num">補正数値</param>
	/// <param name="min">下限</param>
	/// <param name="max">上限</param>
	/// <returns></returns>
	public static float Adjustment(float num, float min, float max)
	{
		// The range counts both ends, as for whole numbers. With min 1 and max 3 the range is 3,
		// so 0 wraps to 3 and 5 wraps to 2. Each loop pass moves one range, so far-off inputs take
		// many passes. The result lands inside the range only when min <= max.
		float range = Mathf.Abs(max - min) + 1.0F;

		// 下限越えたら、足す
		while (num < min)
		{
			num += range;
		}

		// 上限越えたら、減らす
		while (max < num)
		{
			num -= range;
		}
		return num;
	}
	/// <summary>
	/// 距離算出
	/// </summary>
	/// <param name="a">Ａ座標</param>
	/// <param name="b">Ｂ座標</param>
	/// <returns></returns>
	public static float Distance(Vector3 a, Vector3 b)
	{
		Vector3 dist = new Vector3(
			a.x - b.x,
			a.y - b.y,
			a.z - b.z);

		// Same as Magnitude(a - b), using the approximate Sqrt.
		return Sqrt(dist.x*dist.x + dist.y*dist.y + dist.z*dist.z);
	}

	public static float SqrDistance(Vector3 a, Vector3 b)
	{
		Vector3 dist = new Vector3(
			a.x - b.x,
			a.y - b.y,
			a.z - b.z);

		// Squared distance with no root, for comparisons that don't need the actual length.
		return (dist.x*dist.x + dist.y*dist.y + dist.z*dist.z);
	}

	public static float DeltaTime
	{
		get
		{
			// Frame time is scaled so that a 60 fps frame gives 1.0; at 30 fps (deltaTime about
			// 0.0333) it gives about 2.0. Per-frame amounts tuned for 60 fps can be multiplied by
			// it.
			return Time.deltaTime * 60.0F;
		}
	}

	#region LocationID to Position

	/// <summary>
	/// ロケーションIDをベクトルに変換
	/// </summary>
	/// <param name="LocationID">ロケーションID</param>
	/// <returns>ベクトル3</returns>
	public static Vector3 LocationID_ToVector3(int LocationID)
	{
		// IDs run 1-15, five per x column. ID 8 gives z = (7 % 5) + 1 = 3 and x = 7 / 5 + 1 = 2,
		// so (2, 0, 3).
		int ZBox = ((LocationID - 1) % 5) + 1;
		int XBox = ((LocationID - 1) / 5) + 1;

		return new Vector3(XBox, 0, ZBox);
	}
	/// <summary>
	/// 位置情報ベクトル
	/// x 1-3.等間隔
	/// y 共用
	/// z 1-5.狭まる感覚
	/// </summary>
	/// <param name="Location">x,1-3 z1-5</param>
	/// <returns>マス目のID</returns>
	public static int Vector3_ToLocationID(Vector3 Location)
	{
		// Inverse of LocationID_ToVector3, using absolute, truncated coordinates: (2, 0, 3) gives
		// 2 + 1 * 5 + 1 = 8. There is no range check, so (4, 0, 1) gives 16.
		int ZPoint = ((int)Mathf.Abs(Location.z) - 1);
		int XPoint = ((int)Mathf.Abs(Location.x) - 1);

		return (ZPoint) + XPoint * 5 + 1;
	}
	/// <summary>
	/// マス目のIDからの、オフセットのプレイヤー実座標
	/// x 1-3.等間隔
	/// y 共用
	/// z 1-5.狭まる感覚
	/// </summary>
	/// <param name="SelectLocationPoint"></param>
	/// <param name="AbilityLocationID"></param>
	/// <returns>x,1-3 z1-5</returns>
	public static Vector3? AbilityLocation_PointOffSet(Vector3 SelectLocationPoint, int AbilityLocationID)
	{
		// The tens digit of the ability ID is an x offset and the ones digit a z offset; 2 and 5
		// mean the selected cell itself. From (2, 0, 3), ID 25 gives (2, 0, 3). ID 14 gives x = 1
		// + 0 = 1 and z = 4 - 2 = 2.
		int ZPoint = (AbilityLocationID % 10) + ((int)Mathf.Abs(SelectLocationPoint.z) - 5);
		int XPoint = (AbilityLocationID / 10) + ((int)Mathf.Abs(SelectLocationPoint.x) - 2);

		// A cell off the 3-by-5 grid returns null rather than a clamped position.
		if (ZPoint != Mathf.Clamp(ZPoint, 1, 5) ||
			XPoint != Mathf.Clamp(XPoint, 1, 3))
		{
			return null;
		}
		return new Vector3(XPoint, 0, ZPoint);
	}

	#endregion

	/// <summary>
	/// エフェクトにアタッチされる座標軸の指定
	/// </summary>
	/// <param name="EffectNames">Name@[l|r|m]</param>
	/// <returns>アタッチ名の配列</returns>
	[Obsolete("This method is pedantic because I will revie and directly call the GetEffectAttachNames method.")]
	public static string[] GetEffectAttachNamesArray(string EffectNames)
	{
		// Materializes the lazy sequence from GetEffectAttachNames.
		return GetEffectAttachNames(EffectNames).ToArray();
	}
	public static IEnumerable<string> GetEffectAttachNames(string EffectNames)
	{
		// The loader runs only when the sequence is enumerated, not when this method is called. A
		// missing resource, or one that is not a GameObject, gives an empty sequence.
		GameObject EffectData =
			EffectStorage.Load(EffectNames) as GameObject;
		if (EffectData == null)
		{
			yield break;
		}
        // nested測定
        EffectLayer[] layers = EffectData.GetComponentsInChildren<EffectLayer>(true);
        // Every EffectLayer under the prefab, inactive ones included, yields
        // "layerName@AttachName". That is the name@target form that GetEffectTransTargets and
        // GetLiteEffectTargets split on '@'.
        for (int i = 0; i < layers.Length; ++i)
        {
            EffectLayer layer = layers[i];
            yield return layer.name + "@" + layer.AttachName;
        }
	}

	/// <summary>
	/// オブジェクトのアニメーションの再生
	/// </summary>
	/// <param name="_object">再生するモーションを持ってるゲームオブジェクト</param>
	/// <param name="clipName">クリップネーム</param>
	/// <param name="isLoop">ループさせる?</param>
	public static void ObjectPlayAnimation(GameObject _object, string clipName, bool isLoop)
	{
		// The UnityEngine.Object bool conversion treats a destroyed object as missing, as well as
		// null.
		if (_object == false)
		{
			return;
		}
		Animation _animation = _object.GetComponentInChildren<Animation>();
		if (_animation == false)
		{
			return;
		}
		// Play returns false when the clip isn't found, so the wrap mode is set only for a clip
		// that exists and has started.
		if (_animation.Play(clipName))
		{
			if (isLoop)
			{
				_animation[clipName].wrapMode = WrapMode.Loop;
			}
		}
	}

    /// <summary>
    /// 遠近法式座標配置
    /// </summary>
    /// <param name="Trans"></param>
    /// <param name="LocalPosition">[-1,1][1,5,-1]</param>
    /// <param name="Rotate"></param>
    /// <param name="Scale"></param>
    /// <param name="global_pos">グロバールポジション</param>
    /// <param name="global_rot">グロバール回転</param>
    /// <param name="visible">表示/非表示</param>
    public static void RevisionToLocalPosition(
		Transform Trans,
		Vector3 LocalPosition,
		float Rotate,
		float Scale,
        bool global_pos,
        bool global_rot,
        bool visible)
	{
        // A hidden object is not deactivated but moved 100 units up the y axis. Otherwise the grid
        // position is used raw (global_pos) or mapped onto the floor arc by RevisionToVectorView.
        Trans.localPosition = visible ? (global_pos ? LocalPosition : RevisionToVectorView(LocalPosition)) : Vector3.up * 100f;
		// This reads the localPosition just assigned, so it must follow the position step. The yaw
		// faces along the object's direction from the parent origin, offset by -Rotate, unless
		// global_rot uses Rotate alone.
		float MoveDir = -Rotate
			+ Mathf.Atan2(Trans.localPosition.x, Trans.localPosition.z) * Mathf.Rad2Deg;

		Trans.localRotation = Quaternion.AngleAxis(
            (global_rot) ? Rotate : MoveDir, Vector3.up);

		// Lerp clamps z / 5 to 0-1. So z 5 or more gives full Scale, z 0 gives FarScaleSize
		// (floored at 0) times Scale, and z 1 gives 0.8 * FarScaleSize + 0.2. LocalMultiScale then
		// scales the whole result. The unmapped LocalPosition.z is used even when the object is
		// hidden.
		Vector3 RTScale = (Vector3.one * Scale) *
			Mathf.Lerp(
			Mathf.Max(0, SingleObject<BattleQuestParameter>.instance.FarScaleSize),
			1.0F,
			(LocalPosition.z / 5.0F));

		Trans.localScale = RTScale * SingleObject<BattleQuestParameter>.instance.LocalMultiScale;
	}
    public static Vector3 RevisionToVectorView(Vector3 LocalPosition)
    {
        // Distance from the parent origin starts at FloorStandCenterLine and grows by
        // FloorMountWidth per unit of grid z.
        float FloorMountWidth = SingleObject<BattleQuestParameter>.instance.FloorStandCenterLine
            + LocalPosition.z * SingleObject<BattleQuestParameter>.instance.FloorMountWidth;

        // Grid x becomes a yaw of 4.285714 degrees per unit, turned the negative way about y, so x
        // 2 sits about 8.57 degrees from x 0. Grid y is added unchanged as height.
        float cylinderDeg = LocalPosition.x * 4.285714F;
        return Quaternion.AngleAxis(-cylinderDeg, Vector3.up)
            * Vector3.forward * FloorMountWidth
            + Vector3.up * LocalPosition.y;
    }
	#region bigmogtool++

	/// <summary>
	/// スキル有効範囲カラーの取得
	/// </summary>
	/// <param name="monster_id">モンスターID</param>
	/// <returns>対象項目：対象属性[赤：相手,青：自分,灰・外]</returns>
	public static int[] GetAbilityTargetRangeColors(int monster_id)
	{
		// Each overload narrows toward ability data: monster ID to monster record, then record to
		// ability ID and evolution stage, then ability to the default board offset.
		MasterMonsterData.s_Monster monster_Data = new MasterMonsterData().m_GetMonsterData(monster_id);
		return GetAbilityTargetRangeColors(ref monster_Data);
	}

	/// <summary>
	/// スキル有効範囲カラーの取得
	/// </summary>
	/// <param name="ability_id">アビリティID</param>
	/// <param name="evolution_stage_id">進化段階ID</param>
	/// <returns>対象項目：対象属性[赤：相手,青：自分,灰・外]</returns>
	public static int[] GetAbilityTargetRangeColors(int ability_id, int evolution_stage_id)
	{
		// Ability ID 0 gives all 15 cells 0 without a lookup.
		if (ability_id == 0)
		{
			return new int[15];
		}

		MasterMonsterData.s_Ability ability_Data = new MasterMonsterData().m_GetAbilityData(ability_id, evolution_stage_id);
		return GetAbilityTargetRangeColors(ref ability_Data);
	}
	
	/// <summary>
	/// スキル有効範囲カラーの取得
	/// </summary>
	/// <param name="monster_data">モンスターデータ</param>
	/// <returns>対象項目：対象属性[赤：相手,青：自分,灰・外]</returns>
	public static int[] GetAbilityTargetRangeColors(ref MasterMonsterData.s_Monster monster_data)
	{
		if (monster_data.ability_id == 0)
		{
			return new int[15];
		}

		MasterMonsterData.s_Ability ability_Data = new MasterMonsterData().m_GetAbilityData(
				monster_data.ability_id, monster_data.evolution_stage);
		return GetAbilityTargetRangeColors(ref ability_Data);
	}

	/// <summary>
	/// スキル有効範囲カラーの取得
	/// </summary>
	/// <param name="ability_data">アビリティデータ</param>
	/// <returns>対象項目：対象属性[赤：相手,青：自分,灰・外]</returns>
	public static int[] GetAbilityTargetRangeColors(ref MasterMonsterData.s_Ability ability_data)
	{
		// Centers the range on cell 8, (2, 0, 3), shifted along x by the ability's view_position;
		// view_position 0 keeps the center cell.
		return GetAbilityTargetRangeColors(
			ref ability_data, LocationID_ToVector3(8)
			+ Vector3.right * ability_data.view_position);
	}

	/// <summary>
	/// スキル有効範囲カラーの取得
	/// </summary>
	/// <param name="ability_data">アビリティデータ</param>
	/// <param name="offset_position">現在の位置</param>
	/// <returns>対象項目：対象属性[赤：相手,青：自分,灰・外]</returns>
	public static int[] GetAbilityTargetRangeColors(
		ref MasterMonsterData.s_Ability ability_data, Vector3 offset_position)
	{
		int[] return_data = new int[15];
		foreach (var range in ability_data.range_data)
		{
			// Range positions use the same tens-x, ones-z encoding as AbilityLocation_PointOffSet,
			// relative to the offset cell. Entries off the grid are dropped.
			int charge_position_x = range.position / 10 + (int)offset_position.x - 2;
			int charge_position_z = (range.position % 10) + (int)offset_position.z - 5;

			if (charge_position_z != Mathf.Clamp(charge_position_z, 1, 5) ||
				charge_position_x != Mathf.Clamp(charge_position_x, 1, 3))
			{
				continue;
			}
			int id = BM_Common.Vector3_ToLocationID(
				new Vector3(charge_position_x, 0, charge_position_z));
			if (id != Mathf.Clamp(id, 1, 15))
			{
				continue;
			}
			// Integer division maps correction to a code: 50 gives 1, 25 gives 0, 0 gives -1, and
			// 30 also gives 0. Cells with no entry stay 0. A later entry for the same cell
			// overwrites an earlier one.
			return_data[id - 1] = (range.correction - 25) / 25;
		}

		return return_data;
	}

	/// <summary>
	/// 攻撃生成力パネル効果取得
	/// </summary>
	/// <param name="formation">フォーメーション情報</param>
	/// <param name="position">パネル情報</param>
	/// <returns></returns>
	public static float GetFormationAttack(
		ManagerStatusProxy status,
		ManagerFormationStatus formation, ref MasterFormationData.s_Position position)
	{
		// 1.0 is the neutral multiplier, returned when either object is null or the panel has no
		// attack effect. A panel of exactly 1.0 also skips the race bonus.
		if (status == null || formation == null || position.position_effect_attack == 1.0F)
		{
			return 1.0F;
		}

		float return_data = position.position_effect_attack;
		int race_id = formation.m_Formation.monster_race_id;

		// Race ID 0 means the formation has no race bonus; a mismatched race gets the panel value
		// unscaled.
		if (race_id == 0 || race_id != status.data.race_id)
		{
			return return_data;
		}
		// A matching race scales only the part above or below 1. Panel 1.2 with race effect 1.5
		// gives 0.2 * 1.5 + 1 = 1.3, and panel 0.8 gives 0.7.
		return (return_data - 1.0F)
			* formation.m_Formation.monster_race_effect_attack + 1.0F;
	}

	/// <summary>
	/// 防御生成力パネル効果取得
	/// </summary>
	/// <param name="formation">フォーメーション情報</param>
	/// <param name="position">パネル情報</param>
	/// <returns></returns>
	public static float GetFormationDefense(
		ManagerStatusProxy status,
		ManagerFormationStatus formation, ref MasterFormationData.s_Position position)
	{
		// Same rules as GetFormationAttack, using the panel and race defense values.
		if (status == null || formation == null || position.position_effect_defense == 1.0F)
		{
			return 1.0F;
		}

		float return_data = position.position_effect_defense;
		int race_id = formation.m_Formation.monster_race_id;

		if (race_id == 0 || race_id != status.data.race_id)
		{
			return return_data;
		}
		return (return_data - 1.0F) * formation.m_Formation.monster_race_effect_defense + 1.0F;
	}

	/// <summary>
	/// 回復生成力パネル効果取得
	/// </summary>
	/// <param name="formation">フォーメーション情報</param>
	/// <param name="position">パネル情報</param>
	/// <returns></returns>
	public static float GetFormationRepair(
		ManagerStatusProxy status,
		ManagerFormationStatus formation, ref MasterFormationData.s_Position position)
	{
		// Same rules as GetFormationAttack, using the panel and race cure values.
		if (status == null || formation == null || position.position_effect_cure == 1.0F)
		{
			return 1.0F;
		}

		float return_data = position.position_effect_cure;
		int race_id = formation.m_Formation.monster_race_id;

		if (race_id == 0 || race_id != status.data.race_id)
		{
			return return_data;
		}
		return (return_data - 1.0F)
			* formation.m_Formation.monster_race_effect_cure + 1.0F;
	}

	/// <summary>
	/// レアリティ別クリスタルを格納
	/// スキルゲージに使用
	/// </summary>
	/// <param name="Rarity"></param>
	/// <returns></returns>
	public static int GetMonsterRarityCrystalFileID(int Rarity)
	{
		// Rarity 5 maps to file 1 and rarity 2 to file 4. Rarities of 1 and below clamp to 4, and
		// 6 and above clamp to 1.
		return Mathf.Clamp(6 - Rarity, 1, 4);
	}

	/// <summary>
	/// 生存いてるモンスターの生存リスト
	/// </summary>
	/// <param name="monsters"></param>
	/// <returns></returns>
	public static BattleQuestMonster[] GetAliveMonsters(params BattleQuestMonster[] monsters)
	{
		// Drops null entries as well as dead monsters, keeping the given order.
		return monsters.Where(m => m != null && m._isAlive).ToArray();
	}

	/// <summary>
	/// エフェクト配置ターゲット
	/// </summary>
	/// <param name="t_targets">[名前@位置:オブジェクトパス]</param>
	/// <param name="My">取得する格納格納装置なもの</param>
	/// <returns></returns>
	public static Dictionary<string, Transform> GetEffectTransTargets(string[] t_targets, BattleQuestArrangeBase My)
	{
		// Both arrange arguments are My, so this resolves to the Target overload with AllMine
		// false.
		return GetEffectTransTargets(t_targets, My, My);
	}
	public static Dictionary<string, Transform> GetEffectTransTargets(string[] t_targets, BattleQuestArrangeBase My, bool AllMine)
	{
		return GetEffectTransTargets(t_targets, My, My, AllMine);
	}
	public static Dictionary<string, Transform> GetEffectTransTargets(string[] t_targets, BattleQuestArrangeBase My, BattleQuestArrangeBase Target)
	{
		return GetEffectTransTargets(t_targets, My, Target, false);
	}
	public static Dictionary<string, Transform> GetEffectTransTargets(string[] t_targets, BattleQuestArrangeBase My, BattleQuestArrangeBase Target, bool AllMine)
	{
		Dictionary<string, Transform> TransTargets
			= new Dictionary<string, Transform>();

		// With no My, an empty map is returned with no ALL entry.
		if (My == null)
		{
			return TransTargets;
		}

		// A missing or destroyed Target falls back to My, which also makes the m/e branch below
		// treat the call as self-targeted.
		if (!Target)
		{
			Target = My;
		}
		foreach (string c_Target in t_targets)
		{
			string[] ReturnTarget = c_Target.Split('@');

			// Entries with no '@' are skipped. A repeated name keeps its first mapping, since Add
			// would throw on a duplicate key.
			if (ReturnTarget.Length < 2 || TransTargets.ContainsKey(ReturnTarget[0]))
			{
				continue;
			}

			string exceptTarget = ReturnTarget[1];
			string[] propData = exceptTarget.Split(':');
			BattleQuestArrangeBase receptionArrange = My;
			// A target part with ':' has the form prefix:path. Unless AllMine is set, prefix m or
			// e resolves the path on Target when Target differs from My. When My is its own target
			// and is a monster, the name maps straight to its front node for the ability's
			// masu_count (0 without ability data), with no path search. Any other prefix stays on
			// My.
			if (1 < propData.Length)
			{//親監査角度を変更する
				if (!AllMine)switch (propData[0])
				{
					case "m":
					case "e":
						if( My != Target )
						{
							receptionArrange = Target;
						}
						else if( My is BattleQuestMonster )
						{
							BattleQuestMonster myMonster = My as BattleQuestMonster;
							int count = myMonster._AbilityData.HasValue ? myMonster._AbilityData.Value.masu_count : 0;
							TransTargets.Add(ReturnTarget[0], receptionArrange.GetFrontNode(0, count));
							continue;
						}
						break;
				}

				// From here propData[0] holds the path, so the search below handles both the
				// prefixed and plain forms; parts after a second ':' are ignored.
				propData[0] = propData[1];
			}

			// An unmatched path falls back to the arrange's own transform instead of leaving the
			// name unmapped.
			Transform trans = receptionArrange.SearchObject(propData[0]);
			TransTargets.Add(ReturnTarget[0], trans != null
				? trans
				: receptionArrange.transform);
		}

		// AddEffect and SetClientList need an ALL entry; unless a layer was named ALL, it defaults
		// to My's transform.
		if (!TransTargets.ContainsKey(BattleEffectManager.ALL))
		{
			TransTargets.Add(BattleEffectManager.ALL, My.transform);
		}
		return TransTargets;
	}

	/// <summary>
	/// エフェクト配置ターゲット
	/// </summary>
	/// <param name="t_targets">[名前@位置:オブジェクトパス]</param>
	/// <param name="My">GameObject</param>
	/// <returns></returns>
	public static Dictionary<string, Transform> GetLiteEffectTargets(string[] t_targets, GameObject My)
	{
		Dictionary<string, Transform> TransTargets
			= new Dictionary<string, Transform>();

		if (My == null)
		{
			return TransTargets;
		}

		// Child transforms are gathered once, the root included. Names are matched exactly, and
		// the first match in that order wins.
		Transform[] transforms = My.GetComponentsInChildren<Transform>();
		foreach (string c_Target in t_targets)
		{
			string[] ReturnTarget = c_Target.Split('@');

			if (ReturnTarget.Length < 2 || TransTargets.ContainsKey(ReturnTarget[0]))
			{
				continue;
			}

			string exceptTarget = ReturnTarget[1];
			string[] propData = exceptTarget.Split(':');
			// Any prefix before ':' is dropped; this method has no Target, so every path is looked
			// up under My.
			if (1 < propData.Length)
			{//親監査角度を変更する				
				propData[0] = propData[1];
			}

			int INDEX = System.Array.FindIndex(transforms, t => t.name == propData[0]);
			TransTargets.Add(ReturnTarget[0], INDEX != -1
				? transforms[INDEX]
				: My.transform);
		}

		if (!TransTargets.ContainsKey(BattleEffectManager.ALL))
		{
			TransTargets.Add(BattleEffectManager.ALL, My.transform);
		}
		return TransTargets;
	}

	/// <summary>
	/// タクトの音源をエフェクト発動
	/// </summary>
	/// <param name="param"></param>
	public static void TaktEffectPlayer(PlayerCreater.PlayerCreateParameter param)
	{
		// Nothing plays unless the parameters ask for an effect and a BattleQuestManager instance
		// exists.
		if (!param._effect)
		{
			return;
		}

		// Manager is null? end.
		if (!SingleObject<BattleQuestManager>.isInstance())
		{
			return;
		}

		// Weapon Check
		int ItemID_L = 0;
		int ItemID_R = 0;
		// Weapon IDs 2-4 select variant 1 and 5 selects variant 2; any other ID keeps variant 0.
		// Both hands are mapped the same way.
		switch (param._lWeaponID)
		{
			case 2:
			case 3:
			case 4:
				ItemID_L = 1;
				break;
			case 5:
				ItemID_L = 2;
				break;
		}
		switch (param._rWeaponID)
		{
			case 2:
			case 3:
			case 4:
				ItemID_R = 1;
				break;
			case 5:
				ItemID_R = 2;
				break;
		}

		string effectNameL = "VFX_BTL035_1_" + ItemID_L;
		string effectNameR = "VFX_BTL035_1_" + ItemID_R;
		string[] attach_l = BM_Common.GetEffectAttachNames(effectNameL).ToArray();
		string[] attach_r = BM_Common.GetEffectAttachNames(effectNameR).ToArray();

		var arrange = param._catch.GetComponent<BattleQuestArrangeBase>();

		// Only one effect plays: the right hand's if its prefab yields any layers, else the left
		// hand's. Passing false keeps a missing prefab silent. _LoopEffect takes LastEffectObject,
		// which is null if AddEffect failed.
		if( attach_r.Length != 0 )
		{
			SingleObject<BattleEffectManager>.instance.AddEffect(
				effectNameR, BM_Common.GetLiteEffectTargets( attach_r, param._catch ), false );
			if(arrange)arrange._LoopEffect = SingleObject<BattleEffectManager>.instance.LastEffectObject;

		}
		else if( attach_l.Length != 0 )
		{
			SingleObject<BattleEffectManager>.instance.AddEffect(
				effectNameL, BM_Common.GetLiteEffectTargets( attach_l, param._catch ), false );
			if(arrange)arrange._LoopEffect = SingleObject<BattleEffectManager>.instance.LastEffectObject;
		}
	}

	/// <summary>
	/// NGチェックを行う
	/// </summary>
	/// <returns>true:NGワードが入っていた, false:クリアーだぜ</returns>
	public static bool WordCheck(string word)
	{
		// Null or empty text contains no listed word.
		if (string.IsNullOrEmpty(word))
		{
			return false;
		}
		// The word list is loaded from Resources on every call. A missing file throws instead of
		// letting every word pass.
		TextAsset _file = ((Resources.Load("Data/no_word")) as TextAsset);

		if (_file == false)
		{
			throw new UnityEngine.MissingReferenceException
				("NotSearchFile \"Data/no_word\"");
		}
		// Entries are split on commas and newlines, and empty ones are skipped. Any entry found
		// anywhere inside word as a substring makes the result true.
		return !(System.Array.FindIndex(_file.text.Split(new char[] { ',', '\n' }), obj =>
		{
			return obj != string.Empty
			 && word.IndexOf(obj) != -1;
		}) == -1);
	}

	#endregion

	public static void SetAttachActionEffectMonsters(int effect_id, bool actionMotion, params BattleQuestMonster[] mosnters)
	{
		// Only living monsters receive the effect.
		foreach(var monster in mosnters.Where(m => m._isAlive))
		{
			monster.AttachActionEffect(effect_id, actionMotion);
		}
	}

	public static void SetDetatchActionEffectMonsters(params BattleQuestMonster[] mosnters)
	{
		// Detaches from every monster given, dead ones included.
		foreach(var monster in mosnters)
		{
			monster.DetachActionEffect();
		}
	}

    public static SocialQuestInfo GetRaidQuestInfo()
    {
        // Returns null unless the quest-enter flag is set.
        if (!SingleObject<SystemPlayerPrefs>.instance.QuestEnterFlag)
        {
            return null;
        }
        MasterQuestData quest = new MasterQuestData();
        SocialQuestInfo info;
        {
            info = new SocialQuestInfo();
            SocialQuestInfo.m_Floor floor = new SocialQuestInfo.m_Floor();
            SocialQuestInfo.m_Floor.m_EnemyFormation enemyMonster =
                new SocialQuestInfo.m_Floor.m_EnemyFormation();
            SocialRaidData raidData = SingleObject<UserData>.instance.m_BattleRaidQuestStartInfo.value.raid;
            int raid_id = raidData.encount.raid_id;
            int lv = raidData.encount.lv;
            MasterRaidData raid = new MasterRaidData();
            BattleQuestManager bqm = SingleObject<BattleQuestManager>.instance;
            // As a side effect, the raid contents for this raid ID and level are stored on
            // BattleQuestManager. They must be set here because quest_area_id is read from them
            // below.
            bqm._RaidContents = raid.m_GetRaidDataContents(raid_id, lv);
            enemyMonster.monster_id =
                new MasterRaidData().m_GetRaidMonsterID(raid_id);
            // The result is one floor of type raid battle, with a single move and one enemy
            // formation holding the raid's monster.
            floor.quest_move_type = (int)QuestManager.QUEST_TYPE.TYPE_RAID_BATTLE;
            floor.quest_move_count = 1;
            floor.quest_battle_monster_formation =
                new SocialQuestInfo.m_Floor.m_EnemyFormation[] { enemyMonster };
            int quest_area_id =
                bqm._RaidContents.status.quest_area_id;
            info.quest_id
                = quest.m_GetOpenAreaQuestData(quest_area_id).id;
            // The floor goes under the key "count_1", replacing any entry already there.
            if (info.info.ContainsKey("count_1"))
            {
                info.info["count_1"] = floor;
            }
            else
            {
                info.info.Add("count_1", floor);
            }
        }
        return info;
    }

    public static string RaidAddBGMPath()
    {
        var raidInfo = SingleObject<UserData>.instance.m_BattleRaidQuestStartInfo;
        if (raidInfo == null)
        {
            return string.Empty;
        }

        // Raid 2 uses the "_02" BGM suffix and every other raid "_01"; missing start info gives an
        // empty suffix.
        if (raidInfo.value.raid.encount.raid_id == 2)
        {
            return "_02";
        }
        
        return "_01"; // Raid 001
    }

    public static string RaidAddSEPath()
    {
        var raidInfo = SingleObject<UserData>.instance.m_BattleRaidQuestStartInfo;
        if (raidInfo == null)
        {
            return string.Empty;
        }

        // Only raid 2 has an SE suffix; other raids and missing start info give an empty string.
        if (raidInfo.value.raid.encount.raid_id == 2)
        {
            return "_02";
        }

        return string.Empty; 
    }

	public static BattleQuestMonster SelectMonster(BattleQuestMonster Attacker, params BattleQuestMonster[] Select)
	{
		int type_id = Attacker._Status.data.type_id;

		// selectPOWER compares the shared selectSeed with the SelectMonsterPower threshold.
		// e_select_atr is a fresh percentage roll against EnemySelectAttribute on each call.
		bool selectPOWER = BattleQuestParameter.instance.SelectMonsterPower <= BM_Common.selectSeed;
		bool e_select_atr = UnityEngine.Random.value * 100 <= BattleQuestParameter.instance.EnemySelectAttribute;

		var computer = new DamageComputer(Attacker, null);
		{
			// 優先は、属性・Rank・力・HP
			IEnumerable<BattleQuestMonster> order = null;
			switch (Attacker._TeamID)
			{
				case e_TeamType.Mine:
					// Player side sorts living targets front column first (smallest |x|). Next
					// come bosses that the attacker's computed damage can finish, then non-bosses,
					// then bosses that would survive. Then better attribute matchup, then Player
					// rank first. Last, lowest LIFE first when selectPOWER is set, else highest
					// POWER first.
					order = from arg in Select
							where arg._isAlive
							orderby Mathf.Abs(arg._StandPoint.x)
							ascending,
							arg._Status.isBoss ? (arg._LIFE <= computer.GetDamage(arg) ? -1 : 1) : 0 ascending,
							BM_Common.AttributeMagnification(type_id, arg._Status.data.type_id) descending,
							arg._Rank == e_MemberRankType.Player ? 0 : 1 ascending,
							selectPOWER ? -arg._LIFE : arg._POWER descending
							select arg;
					break;
				default:
					// Other sides also sort front column first. When the roll passed, matchup is
					// sorted ascending, so targets scoring -1 come before 0 and 1. A random key,
					// drawn once per target, then breaks ties.
					order =
						from arg in Select
						where arg._isAlive
						orderby Mathf.Abs(arg._StandPoint.x) ascending,
							e_select_atr
							? BM_Common.AttributeMagnification(type_id, arg._Status.data.type_id) : 0 ascending,
							UnityEngine.Random.value ascending
						select arg;
					break;
			}
			// The query runs lazily here. The first result whose raid type is not Parts is
			// returned; null means there is no living selectable target.
			foreach (var cal in order)
			{
				if (cal._RaidType == e_RaidType.Parts)
				{
					continue;
				}
				return cal;
			}
		}
		return null;
	}

	public static BattleQuestMonster SelectFrontHPMonster(params BattleQuestMonster[] SelectMonster)
	{
		// Sorts every given monster, dead ones included, by front column, then highest LIFE.
		// Returns the first living one whose raid type is not Parts, or null.
		var orderbuf = (from m in SelectMonster orderby Mathf.Abs(m._StandPoint.x) ascending, -m._LIFE ascending select m)
			.ToArray();
		foreach (var e in orderbuf)
		{
			if (!e._isAlive)
			{
				continue;
			}
			if (e._RaidType == e_RaidType.Parts)
			{
				continue;
			}
			return e;
		}
		return null;
	}
}
