/*
 * Fills a panel of labels with one monster's HP, attack, defence, cost, range type, level and
 * race. m_SetParam either hides every element or shows them all and writes the values. Attack and
 * defence are scaled by leader state buffs and by the bonus of the formation slot the monster
 * occupies in the player's current formation and deck.
 */
using UnityEngine;

public class NGUITeamStatusBase : MonoBehaviour
{
	public UILabel m_Hp;
	public UILabel m_Attack;
	public UILabel m_Defense;
	public UILabel m_Cost;
	public UILabel m_LineType;
	public NGUILevelBoard  m_ILevelBoard;
	public UISprite m_RaceBoard;

	//モンスターのステータスをセットする
	public void m_SetParam(ManagerStatusProxy _ms, BattleQuestMonster.LeaderState _LState){
		//モンスター情報が無ければ、表示しない。
		if(_ms == null || _ms.organizaition_id < 0 || _ms.monster_hp_value <=0)
		{
			// The labels are hidden here, and shown again when a monster is set.
			m_NoActive();
			return;
		}

		m_Hp.gameObject.SetActiveRecursively (true);
		m_Attack.gameObject.SetActiveRecursively (true);
		m_Defense.gameObject.SetActiveRecursively (true);
		m_Cost.gameObject.SetActiveRecursively (true);
		m_LineType.gameObject.SetActiveRecursively (true);
		m_ILevelBoard.gameObject.SetActiveRecursively (true);
		m_RaceBoard.gameObject.SetActiveRecursively (true);

		UserData userdata = SingleObject<UserData>.instance;

		MasterFormationData data = new MasterFormationData();
		//選択しているデフォルト配置を参考に、現在のモンスター配置の置き場を判定して、モンスター配置補正を取得する
		ManagerFormationStatus managerFormationStatus = userdata.m_UseFormationStatus[(int)userdata.m_UseFormation ,userdata.M_UseDeck];
		//検索してポジションを判定する。ポジションが設定されている場合、置き場を取得する
		int StandLocation = _ms.m_GetActiveFormationPosition((int)userdata.m_UseFormation ,userdata.M_UseDeck);
		
		// A result of -1 means the monster's slot is not in the formation, and both multipliers
		// stay at 1.
		int findPosition = managerFormationStatus.m_Position.FindIndex(
			delegate(MasterFormationData.s_Position obj)
			{
			return obj.position == StandLocation;
			});
		
		float tmpAttackMulti = 1.0f;
		float tmpDefenseMulti = 1.0f;
		if (findPosition != -1) {
			//そのポジションに対する補正値を取得する
			MasterFormationData.s_Position listPosition = managerFormationStatus.m_Position[findPosition];
			tmpAttackMulti = _ms._FormationAttackMulti( ref listPosition );
			tmpDefenseMulti = _ms._FormationDefenceMulti( ref listPosition );
			DebugManager.G_SetDebugWarning( "Position : " + listPosition.id);
		}

		// HP is truncated toward zero while attack and defence round up: 150 HP with a 1.15
		// multiplier shows 172, and 101 attack with a 1.1 buff shows 112.
		m_Hp.text = ((int)(_ms.monster_hp_value * _LState._MultiHP)).ToString();//HP(リーダー状態のHP補正)
		m_Attack.text = (Mathf.Ceil(_ms.monster_attack_value * _LState._BufMultiPower * tmpAttackMulti)).ToString();//攻撃力(状態異常の値と、配置時の補正)
		m_Defense.text = (Mathf.Ceil(_ms.monster_defense_value * _LState._BufMultiBlock * tmpDefenseMulti)).ToString();//防御力(状態異常の値と、配置時の補正)
		// Values 1 to 3 give Japanese labels for short, middle and long range. Any other value
		// leaves the previous text in place.
		switch (_ms.data.formation_line) {//配置タイプから配置できるポジション情報を取得
		case 0:
			m_LineType.text = "-";
			break;
			
		case 1:
			m_LineType.text = "近距離";
			break;
			
		case 2:
			m_LineType.text = "中距離";
			break;
			
		case 3:
			m_LineType.text = "遠距離";
			break;
		}
		m_Cost.text = _ms.data.cost.ToString();//コスト

		// The player character shows the account level from SocialHelper, with 99999 as its cap
		// and 3 rather than 2 as the third argument. Other monsters use their own level and their
		// data's max_level.
		int level = _ms.m_CheckPlayerCharacter ()? SingleObject<SocialHelper> .instance.m_SocialUserData.level: _ms.monster_level;
		int maxLevel = _ms.m_CheckPlayerCharacter ()? 99999: _ms.data.max_level;
		
		m_ILevelBoard.m_SetLevelValue (level ,maxLevel ,_ms.m_CheckPlayerCharacter ()?3 :2 , false ,e_FontType.OutLine );
		NGUIHelper.g_GetRaceBoardSprite(m_RaceBoard , _ms);
	}

	//モンスター情報がない場合、表示しない
	void m_NoActive() {
		m_Hp.gameObject.SetActiveRecursively (false);
		m_Attack.gameObject.SetActiveRecursively (false);
		m_Defense.gameObject.SetActiveRecursively (false);
		m_Cost.gameObject.SetActiveRecursively (false);
		m_LineType.gameObject.SetActiveRecursively (false);
		m_ILevelBoard.gameObject.SetActiveRecursively (false);
		m_RaceBoard.gameObject.SetActiveRecursively (false);

	}

	void OnDestory() {
		m_Hp           = null;
		m_Attack       = null;
		m_Defense      = null;
		m_Cost         = null;
		m_LineType     = null;
		m_ILevelBoard  = null;
		m_RaceBoard    = null;
	}
}
