/*
 * Runs the reveal sequence for a multi-pull gacha result. Initialize registers this component on
 * the caller's SceneGacha and parents each supplied crystal under its slot. It also loads each
 * monster's icon, hides the item slots, adds one pending break flag per monster and destroys the
 * direction object. Update spins the crystal slots and steps through a mode machine: wait
 * fadeInWaitTime, fade the cover sprite out, then break one crystal per fxStartTime interval and
 * reveal each item crystalBreakGap later. CloseCallBack either skips to the end of the reveal or,
 * after it, destroys this object, unloads unused assets and sends BackCallBack to the caller.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class NGUIContinuityGachaResult : MonoBehaviour
{
    public enum MODE
    {
        NONE,
        FADE_IN,
        RESULT_START,
        RESULT_FINISH,
    }

    public MODE mode;

    public float fadeInWaitTime;
    public float crystalBreakGap;
    public float fadeInSpeed;
    public float rotationSpeed;

    /// <summary>水晶破砕が始まるまでの時間</summary>
    public float fxStartTime;
    /// <summary>水晶の破砕開始フラグ</summary>
    public List<bool> fxStartFlagList;

    /// <summary>水晶のルート</summary>
    public List<Transform> crystalRootList;
    /// <summary>アイコンを格納する親オブジェクト</summary>
    public List<Transform> iconParentList;
    /// <summary>アイコンの回転エフェクト</summary>
    public List<Transform> effectParentList;

    /// <summary>フレーム</summary>
    public List<UISprite> frameList;
    /// <summary>出現時の演出を管理するクラス</summary>
    public List<NGUIBoxItemBase> boxItemBaseList;

    public GameObject serviceFrame;
    public UISprite fadeInSprite;

    /// <summary>カウント用のローカル変数</summary>
    float _time;
    /// <summary>終了時間</summary>
    float _finishTime;

    GameObject _rootObject; //呼び出し元のルートオブジェクト
    SceneManager sceneManager;

    /// <summary>
    /// Requires someCrystalList, crystalRootList, iconParentList and boxItemBaseList to hold at
    /// least one entry per monster. The coroutine finishes in a single step. fxStartFlagList is
    /// appended to rather than cleared, and BreakCrystal walks its whole length.
    /// </summary>
    public IEnumerator Initialize( E_ContinuityType aGachaType, GameObject aRootObject, GameObject aDirection, List<MasterMonsterData.s_Monster> someMonsters, List<Transform> someCrystalList )
    {
        //自身のオブジェクトのコンポーネントに自分の参照を設定
        aRootObject.GetComponent<SceneGacha>().continuityGachaResult = this;

        sceneManager = SingleObject<SceneManager>.instance;
        _rootObject  = aRootObject;

        // This is when the last item reveal is due. With 3 monsters, fxStartTime 0.5 and
        // crystalBreakGap 1, crystals break at 0.5, 1.0 and 1.5 s into RESULT_START and each item
        // appears 1 s after its crystal, so _finishTime = 3*0.5+1 = 2.5.
        _finishTime = someMonsters.Count * fxStartTime + crystalBreakGap;

        //背景表示
        sceneManager.m_Background.SetActiveRecursively( true );

        //定数
        float crystalScale  = 5.0f;

        //水晶とモンスターアイコン用オブジェクトをセットして初期化
        for ( int i = 0; i < someMonsters.Count; i++ )
        {
            //<水晶設定
            //親子関係
            someCrystalList[ i ].parent = crystalRootList[ i ];

            //大きさ
            someCrystalList[ i ].localScale = new Vector3( crystalScale, crystalScale, crystalScale );

            //回転
            someCrystalList[ i ].rotation = Quaternion.identity;

            //位置
            someCrystalList[ i ].localPosition = Vector3.zero;

            //レイヤー
            foreach ( var smr in someCrystalList[ i ].GetComponentsInChildren<SkinnedMeshRenderer>() )
            {
                // Only skinned-mesh children are moved to layer 23; other children keep their
                // layer.
                smr.gameObject.layer = 23;
            }
            //>

            //<モンスターアイコン設定
            //ゲームオブジェクトを生成してキャッシュから登録
            SingleObject<CacheManager>.instance.m_GetCacheMonsterIcon( someMonsters[ i ].id, iconParentList[ i ].gameObject, Vector3.zero, 1.0f );

            //BoxItemBaseを初期化する
            boxItemBaseList[ i ].ContinuityGachaParam( someMonsters[ i ] );

            //非表示にしておき、破砕後にアクティブ化する
            boxItemBaseList[i].gameObject.SetActiveRecursively( false );
            //>

            //水晶の破砕開始管理Listを拡張
            fxStartFlagList.Add( false );
        }

        // For a Normal pull, the service frame, the last frame sprite and the last item slot are
        // hidden.
        if ( aGachaType == E_ContinuityType.Normal )
        {
             //サービス用フレームがあれば消しとく
            serviceFrame.SetActiveRecursively( false );
            frameList[ frameList.Count - 1 ].enabled = false;

            //後ろのスプライトを出さない
            boxItemBaseList[boxItemBaseList.Count - 1].gameObject.SetActiveRecursively( false );
        }

        GameObject.Destroy( aDirection );
        yield break;
    }

    void Update()
    {
        //水晶の回転
        RotationCrystals();

        switch ( mode )
        {
            case MODE.NONE:
                // _time measures the pre-fade wait and is reset to 0. It is not advanced during
                // FADE_IN, so RESULT_START starts timing from zero.
                _time += Time.deltaTime;

                if ( _time >= fadeInWaitTime )
                {
                    mode = MODE.FADE_IN;
                    _time = 0.0f;
                }
                break;

            case MODE.FADE_IN:
                fadeInSprite.color = Color.Lerp( fadeInSprite.color, Color.clear, Time.deltaTime * fadeInSpeed );
                // Lerping toward clear never reaches zero, so a small alpha threshold ends the
                // fade. The color is then forced to clear and the sprite deactivated.
                if ( fadeInSprite.color.a <= 0.00390f )
                {
                    mode = MODE.RESULT_START;
                    fadeInSprite.color = Color.clear;
                    fadeInSprite.gameObject.SetActiveRecursively( false );
                }
                break;

            case MODE.RESULT_START:
                //水晶を破砕する
                BreakCrystal();
                // BreakCrystal advances _time, so this stage ends on the frame _time passes
                // _finishTime. Nothing here moves the mode out of RESULT_FINISH.
                if ( _time > _finishTime )
                {
                    mode = MODE.RESULT_FINISH;
                }
                break;

            case MODE.RESULT_FINISH:
                break;
        }
    }

    /// <summary>
    /// 水晶を回転させる
    /// </summary>
    void RotationCrystals()
    {
        for ( int i = 0; i < crystalRootList.Count; i++ )
        {
            // Rotates about local Y at rotationSpeed degrees per second in every mode.
            crystalRootList[ i ].transform.Rotate( 0.0f, ( rotationSpeed *  Time.deltaTime ), 0.0f );
        }
    }

    /// <summary>
    /// 水晶を破砕する
    /// </summary>
    void BreakCrystal()
    {
        //＜水晶の破砕処理
        _time += Time.deltaTime;

        // 個数分ループし、破砕演出とフレーム、アイコンを出す処理
        for ( int i = 1, i2 = 0; i2 < fxStartFlagList.Count; i++, i2++ )
        {
            // 経過時間が破砕開始時間だった場合、水晶の破砕処理を行う
            if ( _time >= ( fxStartTime * i ) && !fxStartFlagList[ i2 ] )
            {
                //<水晶破砕
                //破砕エフェクトの生成
                var crystalBreakEffect = ( GameObject.Instantiate( Resources.Load( "Prefab/Gacha/CrystalBreak" ) ) ) as GameObject;

                //親子関係
                crystalBreakEffect.transform.parent = effectParentList[ i2 ];

                //位置
                crystalBreakEffect.transform.localPosition = Vector3.zero;

                //大きさ
                crystalBreakEffect.transform.localScale = Vector3.one;

                //起動フラグを立てる
                fxStartFlagList[ i2 ] = true;
                //>

                //<SE再生処理(終了時間を過ぎた破砕の時は鳴らない)
                if ( _time <= _finishTime )
                {
                    // Slot i2 uses i = i2+1, so slot 0 breaks at fxStartTime, slot 1 at
                    // 2*fxStartTime, and so on. Each break spawns one effect and sets its flag so
                    // it happens once. The sound plays only for breaks at or before _finishTime,
                    // so breaks forced by a skip stay silent. After fxStartTime*i +
                    // crystalBreakGap, the slot's crystal is hidden and its item shown.
                    SystemAudio.PlaySe( "Sounds/SE/SE_UI011", SystemAudio.SeVolumeMax, false, 0.0f );
                }
                //>
            }

            //<水晶破砕後にアイコンとフレームを表示
            if ( _time >= (fxStartTime * i) + crystalBreakGap )
            {
                //水晶
                crystalRootList[i2].gameObject.SetActiveRecursively( false );

                //アイコン以下
                boxItemBaseList[ i2 ].gameObject.SetActiveRecursively( true );
            }
            //>
        }
        //>
    }

    public void CloseCallBack()
    {
        //結果表示処理中に閉じるボタンが押されたらスキップさせる
        if ( mode == MODE.RESULT_START )
        {
            // Setting _time to _finishTime makes the next BreakCrystal push it past that value.
            // Every remaining crystal then breaks and every item is revealed in that one frame,
            // and the mode moves to RESULT_FINISH.
            _time = _finishTime;
        }
        else
        {
            // Reached in NONE, FADE_IN or RESULT_FINISH. The coroutine is started by name, so it
            // must stay named Unload.
            StartCoroutine( "Unload" );

            _rootObject.SendMessage( "BackCallBack" );
        }
    }

    public IEnumerator Unload()
    {
        yield return StartCoroutine( "UnloadAssets" );
    }

    IEnumerator UnloadAssets()
    {
        // Destroy takes effect at the end of the frame, so the unload request below is still
        // issued.
        GameObject.Destroy( gameObject );

        DebugManager.G_SetDebugLog( "UnloadUnUsedAssets" );
        AsyncOperation async = Resources.UnloadUnusedAssets();
        yield return async;
    }

    void OnDestroy()
    {
        fadeInSprite = null;

        frameList.Clear();
    }
}
