/*
 * Plays the banners that open a battle. Initialize picks boss sprites by whether raid start info
 * exists and hides everything. StartBattle or StartBossBattle then shows one banner set and runs
 * LoopBattle or LoopBossBattle. These coroutines drive NGUISlideAnim objects by setting strength
 * and AnimAction, polling local x and fading in additive sprites. At the end they hide the object
 * and set m_Mode to END, which callers poll through IsEnd.
 */
using UnityEngine;
using System.Collections;

public class BattleStartCtrl : MonoBehaviour {

	private enum MODE {
		NONE,
		IN,
		WAIT,
		OUT,
		END,
	}
	
	/// <summary>
	/// NONE after Initialize, IN while a sequence plays, END once it has finished.
	/// </summary>
	private MODE m_Mode;
	private bool m_bBoss;
	private float m_nWait;
	private UserData userData;
	
	public NGUISlideAnim m_BattleAnim;
	public NGUISlideAnim m_BossAnim;
	public NGUISlideAnim m_BossBattleAnim;
	public NGUISlideAnim m_ReadyAnim;
	public NGUISlideAnim m_BossReadyAnim;

	public UISprite m_BattleNumSprite;
	public UISprite m_BossAddSprite;
	public UISprite m_BossBaseSprite;
	public UISprite m_BossBattleAddSprite;
	public UISprite m_BossBattleBaseSprite;
	public UISprite m_BossReadyAddSprite;
	public UISprite m_BattleAddSprite;
	public UISprite m_BattleOneAddSprite;
	public UISprite m_BattleTenAddSprite;
	public UISprite m_ReadyAddSprite;
	

	public void Initialize() {
		userData = SingleObject<UserData>.instance;
		if (userData.m_BattleRaidQuestStartInfo != null) {
			m_BossAddSprite.spriteName = "UI15068_00";
			m_BossBaseSprite.spriteName = "UI15068_00";
			m_BossBattleAddSprite.spriteName = "UI15066_00";
			m_BossBattleBaseSprite.spriteName = "UI15066_00";
		} else {
			m_BossAddSprite.spriteName = "UI15066_00";
			m_BossBaseSprite.spriteName = "UI15066_00";
			m_BossBattleAddSprite.spriteName = "UI15067_00";
			m_BossBattleBaseSprite.spriteName = "UI15067_00";
		}
		m_BossAddSprite.MakePixelPerfect();
		m_BossBaseSprite.MakePixelPerfect();
		m_BossBattleAddSprite.MakePixelPerfect();
		m_BossBattleBaseSprite.MakePixelPerfect();
		gameObject.SetActiveRecursively(false);
		m_Mode = MODE.NONE;
	}

	public void StartBattle(int nNum) {
		m_bBoss = false;
		m_Mode = MODE.IN;
		gameObject.SetActiveRecursively(true);
		m_BattleAnim.gameObject.SetActiveRecursively(true);
		m_BossAnim.gameObject.SetActiveRecursively(false);
		m_BossBattleAnim.gameObject.SetActiveRecursively(false);
		m_ReadyAnim.gameObject.SetActiveRecursively(false);
		m_BossReadyAnim.gameObject.SetActiveRecursively(false);

		m_BattleAnim.Initialize();
		m_ReadyAnim.Initialize();

		// nNum follows "UI15065_0"; the number sprite and its additive copy share the name.
		string spriteName = "UI15065_0" + nNum;
		m_BattleNumSprite.spriteName = spriteName;
		m_BattleOneAddSprite.spriteName = spriteName;

		m_BattleAddSprite.alpha = 0;
		m_BattleOneAddSprite.alpha = 0;
		m_BattleTenAddSprite.alpha = 0;
		m_ReadyAddSprite.alpha = 0;
		StartCoroutine(LoopBattle());
	}

	public void StartBossBattle() {
		m_bBoss = true;
		m_Mode = MODE.IN;
		gameObject.SetActiveRecursively(true);
		m_BattleAnim.gameObject.SetActiveRecursively(false);
		m_BossAnim.gameObject.SetActiveRecursively(true);
		m_BossBattleAnim.gameObject.SetActiveRecursively(false);
		m_ReadyAnim.gameObject.SetActiveRecursively(false);
		m_BossReadyAnim.gameObject.SetActiveRecursively(false);

		m_BossAnim.Initialize(0, false, 70);
		m_BossBattleAnim.Initialize(0, false, 90);
		m_BossReadyAnim.Initialize();
		
		m_BossAddSprite.alpha = 0;
		m_BossBattleAddSprite.alpha = 0;
		m_BossReadyAddSprite.alpha = 0;
		StartCoroutine(LoopBossBattle());
	}

	public bool IsEnd() {
		if (m_Mode == MODE.END) {
			return true;
		}
		return false;
	}

	private IEnumerator LoopBattle() {
		m_BattleAnim.strength = 18;
		m_BattleAnim.AnimAction = e_AnimAction.In;
		while (true) {
			float nX = m_BattleAnim.transform.localPosition.x;
			// The banner counts as arrived once x drops below 10, and the slide anim is told to
			// finish its entry.
			if (nX < 10.0f) {
				m_BattleAnim.AnimAction = e_AnimAction.Inend;
				break;
			}
			// Additive glow grows as the banner nears: x 20 gives 0, x 14 or less gives 1.
			float nAlpha = (20.0f - nX) / 6.0f;
			if (nAlpha > 1.0f) {
				nAlpha = 1.0f;
			} else if (nAlpha < 0.0f) {
				nAlpha = 0.0f;
			}
			m_BattleAddSprite.alpha = nAlpha;
			m_BattleOneAddSprite.alpha = nAlpha;
			m_BattleTenAddSprite.alpha = nAlpha;

			yield return 0;
		}

		Vector3 posBattle = m_BattleAnim.transform.localPosition;
		// A 0.4 s drift left at 100 units per second, about 40 units.
		float nWait = 0.4f;
		while (true) {
			nWait -= Time.deltaTime;
			if (nWait <= 0.0f) {
				break;
			}
			posBattle.x -= 100.0f * Time.deltaTime;
			m_BattleAnim.transform.localPosition = posBattle;

			yield return 0;
		}

		// The battle banner leaves fast while the ready banner enters.
		m_BattleAnim.strength = 50;
		m_BattleAnim.AnimAction = e_AnimAction.Out;
		m_ReadyAnim.gameObject.SetActiveRecursively(true);
		m_ReadyAnim.strength = 18;
		m_ReadyAnim.AnimAction = e_AnimAction.In;
		while (true) {
			float nX = m_ReadyAnim.transform.localPosition.x;
			if (nX < 10.0f) {
				m_ReadyAnim.AnimAction = e_AnimAction.Inend;
				break;
			}
			yield return 0;
		}
		
		Vector3 posReady = m_ReadyAnim.transform.localPosition;
		nWait = 0.4f;
		while (true) {
			nWait -= Time.deltaTime;
			if (nWait <= 0.0f) {
				break;
			}
			posReady.x -= 100.0f * Time.deltaTime;
			m_ReadyAnim.transform.localPosition = posReady;
			// Reaches 1 when about 0.067 s remain of the drift.
			float nAlpha = (0.4f - nWait) * 3.0f;
			if (nAlpha > 1.0f) {
				nAlpha = 1.0f;
			} else if (nAlpha < 0.0f) {
				nAlpha = 0.0f;
			}
			m_ReadyAddSprite.alpha = nAlpha;

			yield return 0;
		}
		m_ReadyAnim.strength = 10;
		m_ReadyAnim.AnimAction = e_AnimAction.Out;
		while (true) {
			// Waits for the slide anim to report its exit finished before ending.
			if (m_ReadyAnim.AnimAction == e_AnimAction.End) {
				break;
			}
			yield return 0;
		}
		gameObject.SetActiveRecursively(false);
		m_Mode = MODE.END;
	}

	private IEnumerator LoopBossBattle() {
		IEnumerator ReadyLooper = LoopBossReady();

		// Raid 2 skips the boss banners and sets every ready sprite, inactive ones too, to one
		// image.
		if (SingleObject<SceneManager>.instance.encountData != null && SingleObject<SceneManager>.instance.encountData.raid_id == 2)
		{
			foreach (var sprite in m_BossReadyAnim.GetComponentsInChildren<UISprite>(true))
			{
				sprite.spriteName = "UI20006_00";
				sprite.MakePixelPerfect();
			}

			while (ReadyLooper.MoveNext()) yield return 0;
		}
		else
		{
			m_BossAnim.strength = 15;
			m_BossAnim.AnimAction = e_AnimAction.In;

			// The battle banner starts 0.1 s after the boss banner.
			yield return new WaitForSeconds(0.1f);

			m_BossBattleAnim.gameObject.SetActiveRecursively(true);
			m_BossBattleAnim.strength = 15;
			m_BossBattleAnim.AnimAction = e_AnimAction.In;

			bool bBossMove = false;
			bool bBattleMove = false;
			float nWait = 1.0f;
			Vector3 posBoss = m_BossAnim.transform.localPosition;
			Vector3 posBattle = m_BossBattleAnim.transform.localPosition;
			float nBattleStep = 100.0f;

			float nBaseX = 0.0f;
			while (true) {
				float nPosX = m_BossAnim.transform.localPosition.x;
				// The whole phase ends once the boss banner passes x -50.
				if (nPosX < -50.0f) {
					break;
				}

				if (bBossMove) {
					posBoss.x -= 100.0f * Time.deltaTime;
					m_BossAnim.transform.localPosition = posBoss;

				} else {
					// The boss banner counts as arrived below x 80.
					float nX = m_BossAnim.transform.localPosition.x - 70.0f;
					if (nX < 10.0f) {
						m_BossAnim.AnimAction = e_AnimAction.Inend;
						posBoss = m_BossAnim.transform.localPosition;
						bBossMove = true;
					}
				}

				if (bBattleMove) {
					posBattle.x -= nBattleStep * Time.deltaTime;
					m_BossBattleAnim.transform.localPosition = posBattle;

					// Glow runs from 0 at nBaseX, where the boss banner was when the battle banner
					// arrived, to 1 at x -40. E.g. nBaseX 50 and x 5 give 0.5.
					float nAlpha = (nPosX - nBaseX) / (-40.0f - nBaseX);
					if (nAlpha > 1.0f) {
						nAlpha = 1.0f;
					} else if (nAlpha < 0.0f) {
						nAlpha = 0.0f;
					}
					m_BossAddSprite.alpha = nAlpha;
					m_BossBattleAddSprite.alpha = nAlpha;
				} else {
					float nX = m_BossBattleAnim.transform.localPosition.x - 90.0f;
					if (nX < 10.0f) {
						m_BossBattleAnim.AnimAction = e_AnimAction.Inend;
						posBattle = m_BossBattleAnim.transform.localPosition;
						bBattleMove = true;
						float nT = posBoss.x / 100.0f;
						// nT is the time the boss banner needs at 100 units per second to reach 0;
						// the battle banner's speed is chosen to reach 0 in the same time. E.g.
						// boss at 50 and battle at 95 give 0.5 s and speed 190.
						nBattleStep = posBattle.x / nT;
						nBaseX = nPosX;
					}
				}

				yield return 0;
			}

			m_BossAnim.strength = 10;
			m_BossAnim.AnimAction = e_AnimAction.Out;

			nWait = 0.1f;
			while (true) {
				nWait -= Time.deltaTime;
				if (nWait <= 0.0f) {
					break;
				}
				// The battle banner is pushed at 300 units per second for 0.1 s before its exit.
				posBattle.x -= 300.0f * Time.deltaTime;
				m_BossBattleAnim.transform.localPosition = posBattle;

				yield return 0;
			}
			m_BossBattleAnim.strength = 10;
			m_BossBattleAnim.AnimAction = e_AnimAction.Out;

			while (ReadyLooper.MoveNext()) yield return 0;
		}
	}

	private IEnumerator LoopBossReady() {
		m_BossReadyAnim.gameObject.SetActiveRecursively(true);
		m_BossReadyAnim.strength = 15;
		m_BossReadyAnim.AnimAction = e_AnimAction.In;
		while (true) {
			float nX = m_BossReadyAnim.transform.localPosition.x;
			if (nX < 10.0f) {
				m_BossReadyAnim.AnimAction = e_AnimAction.Inend;
				break;
			}
			yield return 0;
		}
		Vector3 posReady = m_BossReadyAnim.transform.localPosition;
		// As in LoopBattle but with a 1 s drift; glow (1-wait)*1.2 reaches 1 after about 0.83 s.
		float nWait = 1.0f;
		while (true) {
			nWait -= Time.deltaTime;
			if (nWait <= 0.0f) {
				break;
			}
			posReady.x -= 100.0f * Time.deltaTime;
			m_BossReadyAnim.transform.localPosition = posReady;
			float nAlpha = (1.0f - nWait) * 1.2f;
			if (nAlpha > 1.0f) {
				nAlpha = 1.0f;
			} else if (nAlpha < 0.0f) {
				nAlpha = 0.0f;
			}
			m_BossReadyAddSprite.alpha = nAlpha;
			yield return 0;
		}
		m_BossReadyAnim.strength = 10;
		m_BossReadyAnim.AnimAction = e_AnimAction.Out;
		while (true) {
			if (m_BossReadyAnim.AnimAction == e_AnimAction.End) {
				break;
			}
			yield return 0;
		}
		gameObject.SetActiveRecursively(false);
		// Reached on both boss paths, since each drains ReadyLooper.
		m_Mode = MODE.END;
	}

  void OnDestroy() {
    m_BattleAnim = null;
    m_BossAnim = null;
    m_BossBattleAnim = null;
    m_ReadyAnim = null;
    m_BossReadyAnim = null;

    m_BattleNumSprite = null;
    m_BossAddSprite = null;
    m_BossBattleAddSprite = null;
    m_BossReadyAddSprite = null;
    m_BattleAddSprite = null;
    m_BattleOneAddSprite = null;
    m_BattleTenAddSprite = null;
    m_ReadyAddSprite = null;
  }
}
