/*
 * Bobs a child arrow up and down along a sine wave each frame and optionally spins it about the Y
 * axis. A frame that finds no target only picks the first child, so the motion starts on the next
 * frame.
 */
using UnityEngine;

public class NGUIArrowAnimation : MonoBehaviour
{
    public bool rotFlg; //Y軸の回転処理のフラグ
    public float rotSpeed; // 回転速度
    public float range; //範囲
    public float speed; //y座標が上下しているスピード
    public Transform target; //矢印のオブジェクト

    /// <summary>
    /// Sine phase in radians. It grows by speed every frame rather than every second, so the bob
    /// rate depends on frame rate. With range 10, a phase of pi/2 puts the arrow at local y = 10.
    /// </summary>
    private float angel;

    void Update()
    {
        if ( target == null )
        {
            // Needs at least one child, since GetChild(0) throws when there are none.
            target = transform.GetChild( 0 );
        }
        else
        {
            //sin波を使用して-1～1の間の値を取得して上下に移動
            target.localPosition = new Vector3(
                                    target.localPosition.x, Mathf.Sin( angel ) * range,
                                    target.localPosition.z
                                               );

            //上下のスピードを調整
            angel += speed;
            //回転处理
            if ( rotFlg )
            {
                // Spin is scaled by deltaTime, so rotSpeed is degrees per second, unlike the
                // per-frame phase step above.
                target.Rotate( 0f, rotSpeed * Time.deltaTime, 0f );
            }
        }
    }

    void OnDestory()
    {
        target = null;
    }
}
