/*
 * Drives the result screen after a monster is strengthened, reading all of its numbers from a
 * StrongResultParam. Initialize stores the parameter and arms playFlag. Update then fills the exp
 * gauge once per gained level, calling LevelUp at each full bar to show that level's gains and
 * stats, and finally grows the bar to the leftover fraction. A touch during playback skips
 * straight to the end values. Update also moves the level-up sprite and the three gain labels from
 * WAIT to FADE together, and playFlag being false ends all gauge work.
 */
using UnityEngine;
using System.Collections.Generic;

public class StrongDetailDirection : MonoBehaviour {

	public StrongResultParam strongResultParam;
	public List<StrongLabelDirection> strongLabelDirection;
	public StrongAddSprite levelUpSprite, abilityLevelUpSprite;
	public UILabel nextLevelLabel;
	public UILabel hpLabel, attackLabel, defenceLabel;
	public Transform gaugeRoot;

	public UISprite abilityLevelSprite;

	public NGUILevelBoard levelObj;

	public float labelAnimationInterval;
	public float gaugeSpeed;

	bool playFlag;

	/// <summary>
	/// Index into the per-level lists used for the gain deltas. It is advanced inside LevelUp,
	/// while Update advances levelUpCount after LevelUp returns.
	/// </summary>
	int IndexLevel;
	int nowLevel;
	int levelUpCount;
	int needAP;
	int m_ExpCount;

	public void Initialize(StrongResultParam _strongResultParam, int _abilityNeedAP = 0){
	
		strongResultParam = _strongResultParam;
		this.nowLevel = strongResultParam.m_NowLevel;
		// Size of the starting level's bar in exp, used to turn the gauge fraction into the
		// remaining-exp number.
		this.m_ExpCount = _strongResultParam.m_InitStatus.m_GetNeedExpPerLevel(this.nowLevel);
		levelUpCount = 0;
		playFlag = true;
		needAP = _abilityNeedAP;


		// The ability sprite starts only when the ability level rose; otherwise it keeps whatever
		// mode it had.
		if(strongResultParam.m_AbilityLevelUpCount > 0){
			abilityLevelUpSprite.Initialize(strongResultParam.m_AbilityLevelUpCount, needAP);
		}

	}

	void Update(){
		// Once the level-up stamp has shrunk away, the stamp's base sprite and the three gain
		// labels all start fading in the same frame.
		if(levelUpSprite.mode == StrongAddSprite.MODE.WAIT){
			levelUpSprite.mode = StrongAddSprite.MODE.FADE;
			strongLabelDirection[0].mode = StrongLabelDirection.MODE.FADE;
			strongLabelDirection[1].mode = StrongLabelDirection.MODE.FADE;
			strongLabelDirection[2].mode = StrongLabelDirection.MODE.FADE;
		}
		if(SingleObject<InputDevice>.instance.Ivent == TouchAction.TOUCH && playFlag == true){
			// The skip shows the total gain from the start level to the final level in one step.
			strongLabelDirection[0].Initialize(strongResultParam.InterStatus.m_Hp);
			strongLabelDirection[1].Initialize(strongResultParam.InterStatus.m_Attack);
			strongLabelDirection[2].Initialize(strongResultParam.InterStatus.m_Defense);
			int nowLv = strongResultParam.m_InitStatus.monster_level + strongResultParam.m_LevelUpCount;
			levelObj.m_SetLevelValue(nowLv ,strongResultParam.m_InitStatus.data.max_level, 2);
			if (strongResultParam.m_LevelUpCount > 0) {
				levelUpSprite.Initialize();
			}

			// The index is clamped so that with no level-ups it is 0, an entry StrongResultParam
			// always fills; with 3 level-ups, index 2 is read.
			int index = Mathf.Clamp(strongResultParam.m_LevelUpCount - 1, 0, 9999);

			StrongResultParam.m_UpStatus upParams = strongResultParam.NowStatus[index];
			hpLabel.text = upParams.m_Hp.ToString();
			attackLabel.text = upParams.m_Attack.ToString();
			DebugManager.G_SetDebugWarning("upParams.m_Attack : " + attackLabel.text);
			defenceLabel.text = upParams.m_Defense.ToString();
			Vector3 scale = Vector3.one;
			// The gauge jumps directly to the fraction for the resulting level.
			scale.x = strongResultParam.m_LastExpGauge;
			gaugeRoot.localScale = scale;

			SetResultNextExp();

			playFlag = false;
		}else if(playFlag == true){
			//レベル変動
			if(levelUpCount < strongResultParam.m_LevelUpCount){
				// The bar moves toward full at gaugeSpeed per second, and the label shows the exp
				// still missing: m_ExpCount 200 at x 0.25 gives 150.
				gaugeRoot.localScale = Vector3.MoveTowards(gaugeRoot.localScale, Vector3.one, Time.deltaTime * gaugeSpeed);
				float val = 1 - gaugeRoot.localScale.x;
				nextLevelLabel.text = ((int)((float)m_ExpCount * val)).ToString();
				// The exact comparison works because MoveTowards returns the target exactly once
				// it is within one step.
				if(gaugeRoot.localScale == Vector3.one){
					m_ExpCount = LevelUp();
					levelUpCount++;
				}
			}else if(gaugeRoot.localScale.x < strongResultParam.m_LastExpGauge){
				gaugeRoot.localScale = Vector3.MoveTowards(gaugeRoot.localScale, Vector3.one, Time.deltaTime * gaugeSpeed);
				float val = 1 - gaugeRoot.localScale.x;
				nextLevelLabel.text = ((int)((float)m_ExpCount * val)).ToString();
			}else{
				// Sets the final text from LastExp and ends playback.
				SetResultNextExp();

				playFlag = false;
			}
		}
	}

	int LevelUp(){
		// Each gain is the difference between the next-level and current-level stats at the same
		// index; for example, HP 120 at one level and 135 at the next shows +15.
		strongLabelDirection[0].Initialize(strongResultParam.NextStatus[IndexLevel].m_Hp - strongResultParam.NowStatus[IndexLevel].m_Hp);
		strongLabelDirection[1].Initialize(strongResultParam.NextStatus[IndexLevel].m_Attack - strongResultParam.NowStatus[IndexLevel].m_Attack);
		strongLabelDirection[2].Initialize(strongResultParam.NextStatus[IndexLevel].m_Defense - strongResultParam.NowStatus[IndexLevel].m_Defense);

		nowLevel++;
		IndexLevel++;
		levelObj.m_SetLevelValue(nowLevel ,strongResultParam.m_InitStatus.data.max_level, 2);
		// levelUpCount has not been incremented yet at this point, so it equals the index
		// IndexLevel held before it was advanced.
		hpLabel.text = strongResultParam.NowStatus[levelUpCount].m_Hp.ToString();
		attackLabel.text = strongResultParam.NowStatus[levelUpCount].m_Attack.ToString();
		defenceLabel.text = strongResultParam.NowStatus[levelUpCount].m_Defense.ToString();
		nextLevelLabel.text = strongResultParam.NextExp[levelUpCount].ToString();
		levelUpSprite.Initialize();
		// When LastExp is zero or less, the bar is left full instead of being emptied for the next
		// level.
		if(strongResultParam.LastExp > 0){
			gaugeRoot.localScale = new Vector3(0, 1 ,1);
		}

		return strongResultParam.NextExp[levelUpCount];
	}

	/// <summary>
	/// Shows either the remaining exp or a dash, each at its own fixed local position.
	/// </summary>
	void SetResultNextExp(){
		if(strongResultParam.LastExp > 0){
			nextLevelLabel.text = strongResultParam.LastExp.ToString();
			nextLevelLabel.transform.localPosition = new Vector3(-102,-34.5f ,0);
		}else{
			nextLevelLabel.text = "-";
			nextLevelLabel.transform.localPosition = new Vector3(-123,-30.8f ,0);
		}
	}
}
