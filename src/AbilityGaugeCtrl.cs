/////////////////////////////////////////////////////
///
///  エネルギーゲージデータ
///
/////////////////////////////////////////////////////

using UnityEngine;
using System.Collections;
using System.Collections.Generic;

// エネルギーゲージの管理クラス
public class AbilityGaugeCtrl : MonoBehaviour
{
	/// <summary>
	/// Selects which side's gauge Update reads: PLAYER reads the player's gauge and limit, and any
	/// other value reads the enemy's.
	/// </summary>
	public enum TYPE
	{
		PLAYER = 0,
		ENEMY,
	};

	/// <summary>
	/// Width in scale units that the Gauge child reaches at rate 1.0; for example, rate 0.5 gives
	/// an x scale of 62.
	/// </summary>
	private const int m_nGaugeWidth = 124;
	/// <summary>
	/// Width in scale units that the add overlay reaches at rate 1.0; for example, rate 0.5 gives
	/// an x scale of 74.
	/// </summary>
	private const int m_nAddGaugeWidth = 148;

	public TYPE m_Type;
	public UISprite m_NumOneDigi;
	public UISprite m_NumTenDigi;
	public MoveFUICtrl m_UpNum;
	public UISprite m_GaugeAdd;
	public List<UISprite> m_UpNumSprite;
	/// <summary>
	/// Last value drawn. Starting at -1 makes the first Update always differ. A first value of 0 is
	/// drawn directly, while a first value of 3 starts the rise effect with an increase of 4.
	/// </summary>
	private int m_nOldAbilityGauge = -1;

	void Start()
	{
	}

	void Update()
	{
		int nAbilityGauge = 0;
		int nAbilityGaugeMax = 1;

		// Without a battle manager nothing is read, and the last drawn value stays on screen.
		if (!SingleObject<BattleQuestManager>.isInstance())
		{
			return;
		}

		if (m_Type == TYPE.PLAYER)
		{
			nAbilityGauge = SingleObject<BattleQuestManager>.instance._AbilityGauge;
			nAbilityGaugeMax = SingleObject<BattleQuestManager>.instance._AbilityLimit;
		}
		else
		{
			nAbilityGauge = SingleObject<BattleQuestManager>.instance._EmAbilityGauge;
			nAbilityGaugeMax = SingleObject<BattleQuestManager>.instance._EmAbilityLimit;
		}

		if (nAbilityGauge < 0)
		{
			nAbilityGauge = 0;
		}

		// Clamped to 0..99 because SetNumber can show only two digits.
		if (nAbilityGauge > 99)
		{
			nAbilityGauge = 99;
		}
		
		if (m_nOldAbilityGauge != nAbilityGauge)
		{
			// Rises go through UpLoop, which redraws only after the popup finishes. Drops, and
			// changes that end at 0, redraw at once. The stored value is updated before the
			// coroutine starts, so the same rise is not started again on later frames.
			if (m_nOldAbilityGauge < nAbilityGauge && nAbilityGauge > 0)
			{
				// 上昇したぜ！
				int nAddNum = nAbilityGauge - m_nOldAbilityGauge;	// 増加数

				m_nOldAbilityGauge = nAbilityGauge;

				StartCoroutine(UpLoop(nAddNum, nAbilityGauge, nAbilityGaugeMax));
			}
			else
			{
				m_nOldAbilityGauge = nAbilityGauge;

				float nRate = 0.0f;
				
				// A limit of 0 leaves the rate at 0 instead of dividing by zero; for example, 3 of
				// 5 gives 0.6.
				if (nAbilityGaugeMax != 0)
				{
					nRate = (float)nAbilityGauge / (float)nAbilityGaugeMax;
				}

				if (nRate < 0.0f)
				{
					nRate = 0.0f;
				}

				if (nRate > 1.0f)
				{
					nRate = 1.0f;
				}

				SetGauge(nRate);
				SetNumber(nAbilityGauge);
			}
		}
	}



	// 初期化
	public void Initialize()
	{
		m_UpNum.gameObject.SetActiveRecursively(false);
		m_UpNum.Initialize();
		m_GaugeAdd.gameObject.SetActiveRecursively(false);
	}

	private void SetGauge(float nRate)
	{
		// ゲージ位置にあるゲームオブジェクトを探す。
		GameObject cObject = transform.FindChild("Gauge").gameObject;
		
		// ここでゲージに合わせてスケールを変更する処理をする。
		
		// ゲージのスケール
		Vector3 scale = cObject.transform.localScale;
		scale.x = nRate * m_nGaugeWidth;
		cObject.transform.localScale = scale;

		// 加算ゲージのオフセットの修正
		Vector3 pos = cObject.transform.localPosition;
		// The overlay is placed at the Gauge child's position, shifted by up to 12 units. It moves
		// right for a right pivot and left otherwise; for example, rate 0.5 shifts it by 6.
		if (m_GaugeAdd.pivot == UIWidget.Pivot.Right)
		{

			pos.x += (12 * nRate);
			m_GaugeAdd.transform.localPosition = pos;
		} 
		else
		{
			pos.x -= (12 * nRate);
			m_GaugeAdd.transform.localPosition = pos;
		}


		scale = m_GaugeAdd.transform.localScale;
		scale.x = nRate * m_nAddGaugeWidth;
		m_GaugeAdd.transform.localScale = scale;
	}

	private void SetNumber(int nNum)
	{
		// ここでゲージに合わせて数字を変更する処理をする。
		int nOneDigi = nNum % 10;
		// For example, 47 gives tens 4 and ones 7. Because of the 0..99 clamp, each digit stays in
		// 0..9.
		int nTenDigi = nNum / 10;

		string sSpriteName = "UI23004_0" + nOneDigi;
		if (m_NumOneDigi != null)
		{
			m_NumOneDigi.spriteName = sSpriteName;
		}
		
		sSpriteName = "UI23004_0" + nTenDigi;
		if (m_NumTenDigi != null)
		{
			m_NumTenDigi.spriteName = sSpriteName;
		}
	}

	// 上昇ループ
	private IEnumerator UpLoop(int addNum, int abilityGauge, int abilityGaugeMax)
	{
		// The increase is clamped to 1..6, so the sprite suffix is 0..5; a rise of 9 shows suffix
		// 5.
		if (addNum < 1)
		{
			addNum = 1;
		}
		else if (addNum > 6)
		{
			addNum = 6;
		}

		foreach (UISprite numSprite in m_UpNumSprite)
		{
			string nsName = "UI15077_0" + (addNum - 1);
			numSprite.spriteName = nsName;
		}
		m_UpNum.StartMove(0.0f);

		// The old gauge and number stay on screen until the popup reports that its movement has
		// ended.
		do
		{
			yield return 0;
		}
		while (!m_UpNum.IsMoveEnd());

		float nRate = 0.0f;
		
		if (abilityGaugeMax != 0)
		{
			nRate = (float)abilityGauge / (float)abilityGaugeMax;
		}
		
		if (nRate < 0.0f)
		{
			nRate = 0.0f;
		}
		
		if (nRate > 1.0f)
		{
			nRate = 1.0f;
		}

		SetGauge(nRate);
		SetNumber(abilityGauge);

		m_GaugeAdd.gameObject.SetActiveRecursively(true);
		m_GaugeAdd.alpha = 0.0f;

		float nT = 0.0f;
		while (true)
		{
			yield return 0;

			nT += Time.deltaTime;
			if (nT > 1.0f)
			{
				m_GaugeAdd.gameObject.SetActiveRecursively(false);
				break;
			}
			// The sine wave runs 3 cycles per second and is mapped from -1..1 onto alpha 0..1.
			// After just over 1 second the overlay is hidden again.
			float nAlpha = Mathf.Sin(2.0f * Mathf.PI * nT * 3.0f);
			nAlpha = (nAlpha + 1.0f) / 2.0f;
			m_GaugeAdd.alpha = nAlpha;
		}

		yield break;
	}

	//---------------------------------------------------------
	/// <summary>
	/// 破棄
	/// </summary>
	//---------------------------------------------------------
	private void OnDestroy()
	{
		m_NumOneDigi = null;
		m_NumTenDigi = null;
		m_UpNum = null;
		m_GaugeAdd = null;
		// Requires m_UpNumSprite to be assigned; Clear is called on it without a null check.
		m_UpNumSprite.Clear();
	}
}
