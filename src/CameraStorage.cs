using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// カメラのストレージ管理です.
/// 
/// プレファブの名前で管理しており
/// プレファブを取得するLoad関数を呼ぶとプレファブを返します.
/// なぜこのようなスクリプトが必要かというと、プレファブのLoadの重さが原因です.
/// プレファブをゲーム開始時に全部取得し、ResourcesのLoadを封印する事により高速化しました.
/// 
/// </summary>
public class CameraStorage : SingleObject<CameraStorage>
{
	/// <summary>
	/// NOTE : カメラプレファブ群.
	/// </summary>
    [SerializeField]
    private Transform[] datas = new Transform[0];

	/// <summary>
	/// カメラ群を登録します.
	/// </summary>
    public void CacheStorage(GameObject mainData)
    {
        // Only direct children are cached, not deeper descendants.
        List<Transform> cache_datas = new List<Transform>();

        foreach (Transform child in mainData.transform)
        {
            cache_datas.Add(child);
        }

        // NOTE : 配列変換.
        datas = cache_datas.ToArray();
    }

	/// <summary>
	/// ロード クラスにキャッシュしたカメラを返します.
	/// </summary>
    public static UnityEngine.Object Load(string LoadCameraName)
    {
        var myInstance = SingleObject<CameraStorage>.instance;

        // Matching is by exact name, so the first cached camera whose name equals LoadCameraName
        // wins.
        int nIdx = Array.FindIndex<Transform>(myInstance.datas, (ef) =>
        {
            return ef != null && ef.name == LoadCameraName;
        });

        // On a cache miss this falls back to Resources.Load, so a camera that is not cached still
        // loads, only more slowly.
        if (nIdx == -1)
        {
            return Resources.Load("Prefab/Battle/" + LoadCameraName);
        }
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
