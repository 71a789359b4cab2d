/*
 * Creates effect prefabs by name, binds each EffectLayer child to a scene Transform, and tracks
 * the spawned objects. AddEffect wraps a single target into a map keyed ALL and loads and
 * instantiates the prefab through CreateEffect. SetClientList binds the layers while the effect is
 * deactivated; AddEffect then activates it and records it in LastEffectObject. Update destroys
 * tracked objects once they are inactive or gone.
 */
using UnityEngine;
using System.Collections.Generic;

public class BattleEffectManager : SingleObject<BattleEffectManager>
{
	#region 外部使用メソッド
	
	/// <summary>
	/// Key for the fallback Transform in every target map; layers with no entry of their own bind
	/// to it.
	/// </summary>
	public const string ALL = "ALL";

	/// <summary>
	/// 最後に作成したエフェクト
	/// </summary>
	public Xffect LastEffectObject = null;

	/// <summary>
	/// Instantiated effect objects awaiting cleanup in Update.
	/// </summary>
	List<GameObject> CacheXffect = new List<GameObject>();

	#endregion

	void Awake()
	{
	}

	void Update()
	{
		// Walks backwards so RemoveAt never shifts an entry not yet visited. Destroyed or inactive
		// objects are destroyed and dropped.
		int Start = CacheXffect.Count;
		while (0 < Start)
		{
			GameObject obj = CacheXffect[--Start];
			if (obj && obj.active)
			{
				continue;
			}
			Destroy(obj);
			CacheXffect.RemoveAt(Start);
		}
	}

	/// <summary>
	/// デフォ使用のダメージエフェクト
	/// </summary>
	/// <param name="EffectID"></param>
	/// <param name="EffectTarget"></param>
	public void DamageEffect(int EffectID, Transform EffectTarget)
	{
		// D3 pads the ID to three digits, so ID 7 loads "VFX_BTL007_1_1".
		AddEffect(string.Format("VFX_BTL{0:D3}_1_1", EffectID), EffectTarget);
	}

	/// <summary>
	/// エフェクトの発生(注意:全体に同じtarget)
	/// </summary>
	/// <param name="EffectName"></param>
	/// <param name="EffectTarget"></param>
	/// <returns></returns>
	public bool AddEffect(string EffectName, Transform EffectTarget)
	{
		return AddEffect(EffectName, EffectTarget, true);
	}

	/// <summary>
	/// エフェクトの発生(注意:全体に同じtarget)
	/// </summary>
	/// <param name="EffectName"></param>
	/// <param name="EffectTarget"></param>
	/// <returns></returns>
	public bool AddEffect(string EffectName, Transform EffectTarget, bool Message)
	{
		Dictionary<string, Transform> EffectTargets =
			new Dictionary<string, Transform>();
		// Every layer binds to this one target through the ALL key.
		EffectTargets.Add(ALL, EffectTarget);

		return AddEffect(EffectName, EffectTargets, Message);
	}

	/// <summary>
	/// エフェクトの発生
	/// </summary>
	/// <param name="EffectName"></param>
	/// <param name="EffectTargets"></param>
	/// <returns></returns>
	public bool AddEffect(string EffectName, Dictionary<string, Transform> EffectTargets, bool Message)
	{
		// Cleared first, so a caller reading it right after a failed call sees null rather than an
		// earlier effect.
		LastEffectObject = null;
		if (!EffectTargets.ContainsKey(ALL) ||
			EffectTargets[ALL] == null)
		{
			return false;
		}

		Xffect fx = CreateEffect(EffectName, EffectTargets, Message);
		if (fx == null)
		{
			return false;
		}

		// Idle処理から引っこ抜く
		CacheXffect.Add(fx.gameObject);

		// 本処理
		fx.Active();

		LastEffectObject = fx;
		return true;
	}

	/// <summary>
	/// エフェクトの生成
	/// </summary>
	/// <param name="EffectName"></param>
	/// <param name="parents"></param>
	/// <param name="Message"></param>
	/// <returns></returns>
	private Xffect CreateEffect(string EffectName, Dictionary<string, Transform> parents, bool Message)
	{
		UnityEngine.Object file = EffectStorage.Load(EffectName);

		if (file == null)
		{
			if (Message)
			{
				DebugManager.G_SetDebugWarning("Effect file designation was not right and carried out. Please check the effect name to generate. \"" + EffectName + "\"");
			}
			return null;
		}

		// インスタンス化
		GameObject fx = Instantiate(file) as GameObject;
		fx.transform.parent = this.transform;

		// Xffect初期化
		Xffect xfct = fx.GetComponent<Xffect>();
		// A prefab without an Xffect gets one added and returned at once, skipping DeActive and
		// layer binding.
		if (xfct == null)
		{
			return fx.AddComponent<Xffect>();
		}

		// DeActive->[clientlist SetParentName]->Active->End.
		xfct.DeActive();

		// Layers are bound while the effect is deactivated; AddEffect activates it afterwards.
		SetClientList(xfct, parents);
		return xfct;
	}
	public void SetClientList(Xffect xfct, Dictionary<string, Transform> TransPath)
	{
		if (!TransPath.ContainsKey(ALL))
		{
			return;
		}

		// Only direct children are visited. Each layer binds to the entry named after it, else to
		// ALL, and AnimationChange is then called.
		foreach (Transform t in xfct.transform)
		{
			EffectLayer layer = t.GetComponent<EffectLayer>();
			if (layer == null)
			{
				continue;
			}

			// とりあえず、
			layer.ClientTransform = TransPath.ContainsKey(layer.name) ?
				TransPath[layer.name] : TransPath[ALL];
			layer.AnimationChange();
		}
	}

	public static void ChangeLayerEffect(Xffect xfct, int layer)
	{
		if (xfct == null)
		{
			return;
		}
		// Only direct children change layer; the root and deeper descendants keep theirs.
		foreach (Transform obj in xfct.transform)
		{
			obj.gameObject.layer = layer;
		}
	}

	void OnDestory()
	{
		// Destroys tracked objects that still exist, then clears both the list and
		// LastEffectObject.
		foreach (var o in CacheXffect)
		{
			if (o)
			{
				Destroy(o);
			}
		}
		CacheXffect.Clear();

		LastEffectObject = null;
	}
}
