/*
 * Holds effect prefabs collected from a root object's children, so Load can hand them out by name
 * without Resources.Load. Until CacheStorage has run, or when no name matches, Load returns null.
 */
using System;
using UnityEngine;

/// <summary>
/// エフェクトのストレージ管理です.
/// 
/// プレファブの名前で管理しており
/// プレファブを取得するLoad関数を呼ぶとプレファブを返します.
/// なぜこのようなスクリプトが必要かというと、プレファブのLoadの重さが原因です.
/// プレファブをゲーム開始時に全部取得し、ResourcesのLoadを封印する事により高速化しました.
/// 
/// </summary>
public class EffectStorage : SingleObject<EffectStorage>
{
	/// <summary>
	/// NOTE : エフェクトプレファブ群.
	/// </summary>
    [SerializeField]
    private Xffect[] datas = new Xffect[0];

	/// <summary>
	/// エフェクトのキャッシュ登録処理.
	/// </summary>
    public void CacheStorage(GameObject mainData)
    {
        // Passing true includes inactive children, so disabled effects are cached too.
        datas = mainData.GetComponentsInChildren<Xffect>(true);
    }

	/// <summary>
	/// ロード クラスにキャッシュしたエフェクトを返します.
	/// </summary>
    public static UnityEngine.Object Load(string LoadEffectName)
    {
        var myInstance = SingleObject<EffectStorage>.instance;
        if (myInstance.datas.Length == 0) return null;
        int nIdx = Array.FindIndex<Xffect>(myInstance.datas, (ef) =>
        {
            // Substring match: the first effect whose name contains the text wins, so asking for
            // Hit would also match HitLarge.
            return ef != null && ef.name.IndexOf(LoadEffectName) != -1;
        });
        if (nIdx == -1) return null;

        // NOTE : エフェクトを使用する前に、初期化しておくことで描画がちらつかないようにします.
        myInstance.datas[nIdx].Initialize();

        return myInstance.datas[nIdx].gameObject;
    }

	/// <summary>
	/// 解放処理
	/// </summary>
	private void OnDestroy()
	{
		datas = null;
	}
}
