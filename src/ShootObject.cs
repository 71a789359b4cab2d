/*
 * Flies an attack effect from a base point to a target point over a given time. It travels
 * straight at ground height, or along an arc when the attack's hit type is 1. Initialize loads and
 * parents the effect and computes the arc constants. Update then moves and pitches the object each
 * frame, and turns the effect off once the flight time is used up. IsActive lets callers poll for
 * that.
 */
using UnityEngine;

public class ShootObject : MonoBehaviour
{
	private GameObject m_Obj;

	private float m_A;

	private float m_B;

	private float m_Time;

	private float m_Step;
	private float m_nAngle;
	private Vector3	m_Vel = new Vector3(0f, 0f, 0f);
	private Vector3 m_Target = new Vector3(0f, 0f, 0f);
	private Vector3 m_Base = new Vector3(0f, 0f, 0f);

	// Use this for initialization
	void Start ()
	{
	}
	
	// Update is called once per frame
	void Update ()
	{
		// Does nothing until Initialize has created an effect; if the effect failed to load, m_Obj
		// stays null.
		if(m_Obj == null) return;
		Vector3 pos = new Vector3(0f, 0f, 0f);
		m_Step += Time.deltaTime;
		float ratio = m_Step / m_Time;

		// m_Vel is the whole base-to-target offset, so a ratio of 1 lands exactly on the target.
		pos = m_Base + m_Vel * ratio;
		float dist = Vector3.Distance(m_Base, m_Target);
		dist *= ratio;
		if(m_A == 0)
		{
			pos.y = 0.5f;
		}
		else
		{
			// With D the total distance, m_A = 8/D² and m_B = -D/2, height is 2.5 - 8(x -
			// D/2)²/D². For D = 10 this gives 0.5 at the start and end and 2.5 at the midpoint.
			pos.y = (-m_A * (dist + m_B) * (dist + m_B) + 2 + 0.5f);
		}
		transform.localPosition = pos;

		// The slope of the arc, converted to degrees, pitches the object along its path; straight
		// shots get 0.
		float grad = (-2f * m_A * (dist + m_B));
		grad = Mathf.Atan2(grad, 1) * Mathf.Rad2Deg;
		Vector3 rot = new Vector3(grad, m_nAngle, 0);
		transform.eulerAngles = rot;

		if(ratio >= 1)
		{
			// Once the flight time is used up, the effect is turned off, so IsActive then reports
			// false.
			m_Obj.active = false;
		}
		pos = new Vector3(0f, 0f, -0.5f);
		if(m_A == 0)
		{
			pos.z = 0f;
		}
		m_Obj.transform.localPosition = pos;
		m_Obj.transform.localRotation = new Quaternion(0f, 0f, 0f, 0f);
	}

	public void Initialize(BattleQuestMonster useMonster, Vector3 basePos, Vector3 targetPos, float nTime, Transform client)
	{
		int MathNum = 1000;
		// The attack type packs two values, so type 1023 gives skill type 23 and hit type 1.
		int nSkillType = useMonster._AttackData.Value.type % MathNum;	//	スキルタイプ・1の桁
		int nSetType = 1;	//	取得元タイプ
		int nMonsType = useMonster._Status.data.type_id;
		int nHitType = useMonster._AttackData.Value.type / MathNum;	//	ヒットエフェクトタイプ

		Object SelectEffect = EffectStorage.Load(string.Format("VFX_ATK{0:D3}_{1:D1}_{2:D1}", nSkillType, nSetType, nMonsType));
		if(null == SelectEffect) return;

		Vector3 effectPos = new Vector3(0f, 0f, -0.5f);
		
		// 移動
		effectPos = basePos;
		// Starts at height 0.5, the same height the arc formula gives at its ends.
		effectPos.y = 0.5f;
		transform.localPosition = effectPos;

		effectPos = new Vector3(0f, 0f, -0.5f);

		GameObject effect = Instantiate(SelectEffect) as GameObject;
		effect.transform.parent = transform;
		effect.transform.localPosition = effectPos;
		
		Xffect xff = effect.GetComponent<Xffect>();
		
		foreach(Transform child in xff.transform)
		{
			var layer = child.GetComponent<EffectLayer>();
			if(layer == null)
			{
				continue;
			}

			// Only children carrying an EffectLayer receive the client transform.
			layer.ClientTransform = client;
		}
	
		m_Obj = effect;
		Vector3 vec = targetPos - basePos;
		float dist = Vector3.Distance(basePos, targetPos);

		// Only hit type 1 gets a curved path; any other hit type keeps a flat height of 0.5.
		m_A = (nHitType==1) ? 8f / (dist * dist) : 0;
		m_B = -dist / 2.0f;
		m_Base = basePos;
		m_Target = targetPos;
		m_Time = nTime;
		m_Step = 0;

		m_Vel = vec;

		// The yaw is the travel direction plus 180 degrees, and Update reuses it every frame.
		m_nAngle = Mathf.Atan2(vec.x, vec.z) * Mathf.Rad2Deg;
		m_nAngle += 180.0f;
		Vector3 rot = new Vector3(0, m_nAngle, 0);
		transform.eulerAngles = rot;

	}

	/// <summary>
	/// False before a successful Initialize and after the flight ends.
	/// </summary>
	public bool IsActive()
	{
    	return m_Obj != null && m_Obj.active;
	}
	private void OnDestory()
	{
		m_Obj = null;
	}

}
