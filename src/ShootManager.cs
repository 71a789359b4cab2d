/*
 * Owns in-flight shot objects. AddShoot creates a child GameObject carrying a ShootObject,
 * initialises it with start and target world positions, and lists it. Each frame Update destroys
 * any listed shot whose IsActive returns false.
 */
using System.Collections.Generic;
using UnityEngine;

public class ShootManager : SingleObject<ShootManager>
{
    private List<ShootObject> m_ShootList = new List<ShootObject>();

    /// <summary>
    /// 初期化.
    /// </summary>
    private void Awake()
    {
    }

    /// <summary>
    /// 更新処理.
    /// </summary>
    private void Update()
    {
        //削除処理
        for (int i = m_ShootList.Count - 1; 0 <= i; --i)
        {
            // Walking from the end lets RemoveAt run without skipping the next entry.
            if (m_ShootList[i].IsActive() == false)
            {
                //消滅時
                GameObject.Destroy(m_ShootList[i].gameObject);
                m_ShootList.RemoveAt(i);
            }
        }
    }

    /// <summary>
    /// 攻撃を追加する.
    /// </summary>
    /// <param name="useMonster">生成元モンスター.</param>
    /// <param name="basePos">生成基準位置.</param>
    /// <param name="targetPos">ターゲット位置.</param>
    /// <param name="nHitTime">攻撃時間.</param>
    public void AddShoot(BattleQuestMonster useMonster, Transform basePos, Transform targetPos, float nHitTime)
    {
        GameObject gameObj = new GameObject();
        if (gameObj != null)
        {
            gameObj.name = "ShootObject";
            gameObj.transform.parent = transform;

            // The component is added by its type name string.
            gameObj.AddComponent(typeof(ShootObject).Name);
            ShootObject script = gameObj.GetComponent<ShootObject>();
            // Positions are copied as Vector3 values, so later moves of basePos or targetPos do
            // not reach the shot.
            script.Initialize(useMonster, basePos.position, targetPos.position, nHitTime, transform);

            m_ShootList.Add(script);
        }
    }

    /// <summary>
    /// 終了.
    /// </summary>
    private void OnDestory()
    {
        m_ShootList.Clear();
    }
}
