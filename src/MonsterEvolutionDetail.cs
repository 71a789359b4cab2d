using UnityEngine;

/// <summary>
/// MED マンドレイク進化先詳細スクリプト
/// </summary>
public class MonsterEvolutionDetail : SingleObject<MonsterEvolutionDetail>
{
	/// <summary>
	/// 初期化
	/// </summary>
	void Awake()
	{
		DontDestroyOnLoad(this.gameObject);
	}
}
