/*
 * Builds NGUI sprite names by adding a digit, id or index to fixed atlas prefixes, then sizes and
 * places each sprite from its atlas rectangle. It also wires button, checkbox and sound components
 * and switches state across whole object trees. Most sprite methods follow one pattern: return
 * false for a null sprite, set spriteName, then write localScale from the sprite's outer or inner
 * width and height with z at 1. Overloads that take a ManagerStatus or a bare id wrap it in a
 * proxy and forward to the proxy overload, which holds the logic.
 */
using UnityEngine;

using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Every member is static or const, so callers reach everything through the class name without an
/// instance.
/// </summary>
public class NGUIHelper : MonoBehaviour {
    /// <summary>
    /// Folder-path prefixes; each ends in a slash so a file name can be appended directly.
    /// </summary>
    public const string g_UIMonster = "ui/monster/";    // "ui/monster/";   モンスター用
    public const string g_UIItem    = "ui/item/";       // "ui/item/";      アイテム用
    public const string g_UIQuest   = "ui/quest/";      // "ui/quest/";     クエスト用
    public const string g_UIBanner  = "ui/banner/";     // "ui/banner/";    バナー用
    public const string g_UIPlayer  = "ui/player/";     // "ui/player/";    プレイヤーアイコン用

    /// <summary>
    /// Z values written into a tab's parent localPosition: active tabs get -50 and inactive ones
    /// 50. The same -50 is the default depth for monster and item icons.
    /// </summary>
    public const float g_ActiveDepth    = -50.0f;
    public const float g_NoActiveDepth  = 50.0f;

    /// <summary>
    /// These are static fields rather than const because C# cannot declare a Vector3 as a constant.
    /// </summary>
    public static Vector3 g_Position0  = new Vector3(0.0f, 0.0f, 0.0f);
    public static Vector3 g_Scale1     = new Vector3(1.0f, 1.0f, 1.0f);

    /// <summary>
    /// Sprite-name prefixes: the methods below add a digit, id or index to one of these, so the
    /// combined name must match an entry in the sprite's atlas.
    /// </summary>
    public const string g_BoxListBoards     = "UI01000_0";      // UI01000_0.png    BoxListBoards         0 - 9

    public const string g_BoxListSelect     = "UI00044_0";      // UI00044_0.png

    /// <summary>
    /// g_Numbers backs the OutLine font type in the e_FontType overloads of g_GetNumberSprite;
    /// g_NormalNumbers backs every other font type.
    /// </summary>
    public const string g_Numbers           = "UI90001_0";      // UI90001_.png     Numbers            00 - 10, 11 - 12
    public const string g_NormalNumbers     = "UI23004_0";      // UI23004_0.png    NormalNumbers      00 - 19

    public const string g_DetailType        = "UI08012_0";      // UI08012_0.png        DetailTypes        1 - 7

    public const string g_QuestConfirm      = "UI03020_0";      // UI03020_0.png        QuestConfirm       0 - 2

    public const string g_EvenRaceBoards    = "UI03023_0";      // UI03023_0.png        EvenRaceBoard      1 - 9

    public const string g_Attribute         = "UI00014_0";      // UI00014_0.png        Attribute          0 - 7

    /// <summary>
    /// g_QuestNumbers is read by g_GetQuestNumberSprite, which appends the whole value rather than
    /// one digit.
    /// </summary>
    public const string g_QuestNumbers      = "UI10008_0";      // UI10008_0.png        QuestNumbers       0 - 4, 5 - 7 緑   "/"
    public const string g_UserBattleNumbers = "UI15031_0";      // UI15031_0.png    ユーザ用戦闘中のHP      0 - 4, 5 - 7 赤   "/"
    public const string g_EnemyBattleNumbers= "UI15032_0";      // UI15032_0.png    敵用戦闘中のHP          0 - 4, 5 - 7 緑   "/"

    /// <summary>
    /// g_MonsterBox and g_SellBox are the active looks of their tabs; g_DisableBox is the inactive
    /// look in every tab method.
    /// </summary>
    public const string g_MonsterBox        = "UI00041_00";     // UI00041_00.png       MonsterBox
    public const string g_SellBox           = "UI00042_00";     // UI00042_00.png       SellBox
    public const string g_DisableBox        = "UI00043_00";     // UI00043_00.png       DisableBox

    public const string g_SortLabels        = "UI21506_0";      // UI21506_0.png        SortLabels         0 - 4 + 5

    public const string g_LocationNumbers   = "UI23005_0";      // UI23005_0.png        LocationNumbers

    /// <summary>
    /// In the battle number methods, negative values use g_DamageNumbers and all others use
    /// g_HeelNumbers. The list overload switches to g_CriticalNumbers for critical hits, whatever
    /// the sign.
    /// </summary>
    public const string g_DamageNumbers     = "UI15068_0";      // UI15068_0.png        DamageNumbers
    public const string g_HeelNumbers       = "UI15069_0";      // UI15069_0.png        HeelNumbers
    public const string g_CriticalNumbers   = "UI15071_0";      // UI15071_0.png        CriticalNumbers

    /// <summary>
    /// g_UseAbilitys and g_AbilityEffects both receive the same ability effect_id suffix in
    /// g_SetAbilityEffectSprite.
    /// </summary>
    public const string g_UseAbilitys       = "UI92000_0";      // UI92000_0.png        UseAbilitys
    public const string g_AbilityEffects    = "UI92001_0";      // UI92001_0.png        AbilityEffects
    public const string g_AbilityArrows     = "UI15022_0";      // UI15022_0.png        AbilityArrows
    public const string g_AbilityPlate      = "UI15037_0";      // UI15037_0.png        AbilityPlate

    public const string g_NoFormationBonus  = "UI03015_00";     // UI03015_00.png       NoFormationBonus
    public const string g_OkFormationBonus  = "UI03015_00";     // UI03015_00.png       OkFormationBonus

    public const string g_ProfileButton     = "UI00000_15";     // UI00000_15.png       ProfileButton
    public const string g_SelectButton      = "UI00000_26";     // UI00000_26.png       SelectButton

    public const string g_BlockTypes        = "UI00026_0";      // UI00026_0.png        BlockTypes

    /// <summary>
    /// g_ChangeEveryButton shows g_EveryOffButton when its flag is true and g_EveryButton when it
    /// is false.
    /// </summary>
    public const string g_EveryButton       = "UI00000_39";     // UI00000_39.png       EveryButton
    public const string g_EveryOffButton    = "UI00000_40";     // UI00000_40.png       EveryOffButton

    /// <summary>
    /// g_SetFormationImage appends the integer value of an e_FormationImageType to this prefix.
    /// </summary>
    public const string g_FormationImages   = "UI03026_0";      // UI03026_0.png        FormationImages


    /// <summary>
    /// An existing UIButtonMessage is reused, so repeated calls retarget it instead of stacking
    /// components. On click, NGUI sends functionName as a message to delegateObject.
    /// </summary>
    public static void AttachClickEvent(GameObject buttonObject, GameObject delegateObject, string delegateFunctionName) {
        UIButtonMessage tBtnMes = buttonObject.GetComponent<UIButtonMessage>();
        if(tBtnMes == null) {
            tBtnMes = buttonObject.AddComponent<UIButtonMessage>();
        }
        tBtnMes.target = delegateObject;
        tBtnMes.functionName = delegateFunctionName;
        tBtnMes.trigger = UIButtonMessage.Trigger.OnClick;
    }
    
    // <summary>
    // delegateのCheckを登録する
    // </summary>
    // <param name="checkboxObject">チェックデリゲートを設定したいオブジェクト</param>
    // <param name="delegateObject">通知送りたいオブジェクト</param>
    // <param name="delegateFunctionName">通知送りたいメソッド名</param>
    public static void AttachCheckEvent(GameObject checkboxObject, GameObject delegateObject, string delegateFunctionName) {
        // Unlike AttachClickEvent, this adds no component, so the checkbox object must already
        // carry a UICheckbox.
        UICheckbox tBtnMes = checkboxObject.GetComponent<UICheckbox>();
        tBtnMes.eventReceiver = delegateObject;
        tBtnMes.functionName = delegateFunctionName;
    }

    // <summary>
    // ボタンサウンドの登録
    // </summary>
    // <param name="_ButtonObject">ボタンのゲームオブジェクト</param>
    // <param name="_FileName">使用する効果音（Resouce/SoundsのからはじまるSE下にあるフォルダ名から.wavを抜いた物）</param>
    // <param name="_Volume">音量（０〜１）</param>
    public static void M_SetUIButtonSound(GameObject _ButtonObject, string _FileName, int _Volume = 1) {
        // The button must already have a UIButtonSound, and an AudioSource is added to its object
        // on each call. The clip loads from Resources under Sounds/SE; the as-cast yields null
        // when no AudioClip exists at that path.
        UIButtonSound tBtnSound = _ButtonObject.GetComponent<UIButtonSound>();
        tBtnSound.gameObject.AddComponent<AudioSource>();
        tBtnSound.audioClip = Resources.Load("Sounds/SE/" + _FileName, typeof(AudioClip)) as AudioClip;
        tBtnSound.trigger = UIButtonSound.Trigger.OnClick;
        tBtnSound.volume = _Volume;
        tBtnSound.pitch = 1.0f;
    }

    //---------- From NGUIHelper(Open Asset) ----------//
    public static bool g_GetBattleNumberSprite(UISprite _OneDigitSprite = null,
                                               UISprite _TenDigitSprite = null,
                                               int _Value = 0) {
        // Both digit sprites are required; if either is missing, nothing changes and false is
        // returned.
        if((_OneDigitSprite == null) || (_TenDigitSprite == null)) {
            return false;
        }
        // The sign picks the sprite set, so the digits come from the absolute value padded to two
        // places. For -7 the string is "07": the tens sprite is named with "0" and hidden, and the
        // ones sprite shows 7 from the damage set.
        string tValue = string.Format("{0:D2}", Mathf.Abs(_Value));
        
        _TenDigitSprite.spriteName = (_Value < 0 ? g_DamageNumbers : g_HeelNumbers) + tValue.Substring(0, 1);
        // A leading zero hides the tens sprite, while the ones sprite is always shown again, so 0
        // appears as a single 0.
        if(tValue.Substring(0, 1) == "0") {
            _TenDigitSprite.gameObject.SetActiveRecursively(false);
        } else {
            _TenDigitSprite.gameObject.SetActiveRecursively(true);
        }
        _OneDigitSprite.spriteName = (_Value < 0 ? g_DamageNumbers : g_HeelNumbers) + tValue.Substring(1, 1);
        _OneDigitSprite.gameObject.SetActiveRecursively(true);
        return true;
    }
    
    // <summary>
    // ５桁までの戦闘用ナンバーのスプライトをセットする
    // </summary>
    // <param name="_DigitSprite">セットするスプライト</param>
    // <param name="_Value">セットする値</param>
    // <param name="_Critical">クリティカル用の数字にするかどうか</param>
    public static bool g_GetBattleNumberSprite(List<UISprite> _DigitSprite = null,
                                               int _Value = 0, bool _Critical = false) {
        if(_DigitSprite == null) {
            // Only the list reference is checked here; the method logs through DebugManager and
            // returns false.
            DebugManager.G_SetDebugError("g_GetNumberSprite ---> _uiSprite is null");
            return false;
        }

        // The sign is stripped so ToString gives digits only, and the flag still chooses damage or
        // heal sprites. For -345 the string is "345": entry 0 gets 3, entry 1 gets 4 and entry 2
        // gets 5, so index 0 holds the leading digit.
        bool tMinusFlag = _Value < 0 ? true : false;
        int tValue = _Value * (tMinusFlag ? -1 : 1);

        int tValueLength = tValue.ToString().Length;
        string tString = tValue.ToString();
        // The list length sets how many sprites are touched. With three sprites and the value 12,
        // entries 0 and 1 show 1 and 2, and entry 2 is hidden.
        for(int i = 0; i < _DigitSprite.Count; i++) {
            if(i < tValueLength) {
                // _Critical takes priority over the sign, so a critical heal and a critical hit
                // use the same digit set.
                _DigitSprite[i].spriteName = (_Critical ? g_CriticalNumbers :
                                             (tMinusFlag ? g_DamageNumbers  : g_HeelNumbers))  + tString.Substring(i, 1);
                _DigitSprite[i].gameObject.SetActiveRecursively(true);
            } else {
                // Sprites past the digit count are hidden; sprites within it are reactivated
                // above, so a list hidden by a shorter earlier value shows again.
                _DigitSprite[i].gameObject.SetActiveRecursively(false);
            }
        }
        return true;
    }

    // <summary>
    // フェードでのα値変更
    // </summary>
    // <param name="_uISprite">変更したいスプライト</param>
    // <param name="_Angle">角度</param>
    // <param name="_strength">新たに変更したMINのα値</param>
    // <returns>変更したあとのスプライト</returns>
    public static UISprite g_SetSwitchAlpha(UISprite _uISprite, float _Angle, int _strength) {
        // RGB is reset to white on every call, so any earlier tint is lost. Alpha is the sine of
        // the angle in degrees plus _strength: with strength 0, 30 degrees gives 0.5 and 90 gives
        // 1, so stepping the angle each frame makes alpha oscillate.
        _uISprite.color = new Color(1.0f, 1.0f, 1.0f, Mathf.Sin(_Angle * Mathf.Deg2Rad) + _strength);
        return _uISprite;
    }

    // <summary>
    // 各敵カウントのスプライトをセットする
    // </summary>
    // <param name="_OneDigitSprite">一の位</param>
    // <returns>成功ならtrue</returns>
    public static bool g_GetNumberSprite(UISprite _OneDigitSprite = null, int _Value = 0) {
        // The value is appended without padding, so 12 selects the sprite suffixed "12" rather
        // than two digits. The transform is then scaled to the sprite's outer pixel size.
        if(_OneDigitSprite == null) {
            return false;
        } else {
            // 画像をセットする
            _OneDigitSprite.spriteName = g_Numbers + _Value.ToString();

            // 幅と高さを取得
            _OneDigitSprite.transform.localScale = new Vector3(_OneDigitSprite.sprite.outer.width,                                   // 幅
                                                            _OneDigitSprite.sprite.outer.height,                                  // 高さ
                                                            1.0f);                                              // 奥行きは1にして見えないように
            return true;
        }
    }
    // バトルに参加しているウェーブ数を表示
    public static bool g_GetQuestConfirmNum(UISprite _OneDigitSprite = null, int _Value = 0) {
        // Same steps as the single-sprite g_GetNumberSprite, but using the g_QuestConfirm set.
        if(_OneDigitSprite == null) {
            return false;
        } else {
            // 画像をセットする
            _OneDigitSprite.spriteName = g_QuestConfirm + _Value.ToString();

            // 幅と高さを取得
            _OneDigitSprite.transform.localScale = new Vector3(_OneDigitSprite.sprite.outer.width,                                   // 幅
                                                                _OneDigitSprite.sprite.outer.height,                                  // 高さ
                                                                1.0f);                                              // 奥行きは1にして見えないように
            return true;
        }
    }
    /// <summary>
    /// Fills an array whose index 0 is the leftmost digit. A _Length of 3 pads to three places and
    /// any other length pads to two, and the array must hold at least _Length sprites.
    /// </summary>
    public static void g_GetNumberSprite(UISprite[] _DigitSprite, int _Value = 0, int _Length = 2, e_FontType _FontType = e_FontType.OutLine) {
        string tValue = string.Empty;
        bool tThreeDigit = _Length == 3 ? true : false;
        if(tThreeDigit) {
            tValue = string.Format("{0:D3}", _Value);
        } else {
            tValue = string.Format("{0:D2}", _Value);
        }
        string tType = _FontType == e_FontType.OutLine ? g_Numbers : g_NormalNumbers;
        // Each entry is named and then scaled to its outer size. For the value 7 with length 3,
        // the string is "007", so entries 0, 1 and 2 get 0, 0 and 7.
        for(int i = _Length - 1; i > -1; --i) {
            _DigitSprite[i].spriteName = tType + tValue.Substring(i, 1);
            // 幅と高さを取得
            _DigitSprite[i].transform.localScale = new Vector3(_DigitSprite[i].sprite.outer.width,          // 幅
                                                               _DigitSprite[i].sprite.outer.height,         // 高さ
                                                               1.0f);                                       // 奥行きは1にして見えないように
        }

        // Only the hundreds place is hidden when it is zero, so 7 shows as "07". The flag is
        // written both ways, so a later value of 100 or more shows that sprite again.
        if(tThreeDigit) {
            _DigitSprite[0].gameObject.SetActiveRecursively(tValue.Substring(0, 1) != "0");
        }
    }


    // <summary>
    // ２桁分の数値を画像を元に算出
    // </summary>
    // <param name="_OneDigitSprite">一の位</param>
    // <param name="_TenDigitSprite">十の位</param>
    // <param name="_Value">任意の数値</param>
    // <returns>成功ならtrue</returns>
    public static bool g_GetNumberSprite(UISprite _OneDigitSprite = null,
                                         UISprite _TenDigitSprite = null,
                                         int _Value = 0,
                                         e_FontType _FontType = e_FontType.OutLine) {
        // Both digit sprites are required; if either is null, false is returned and nothing
        // changes.
        if(_OneDigitSprite == null || _TenDigitSprite == null) {
            return false;
        } else {
            // 数字を二つに分ける
            string tValue = string.Format("{0:D2}", _Value);

            // 画像をセットする
            string tType = _FontType == e_FontType.OutLine ? g_Numbers : g_NormalNumbers;
            _TenDigitSprite.spriteName = tType + tValue.Substring(0, 1);
            _OneDigitSprite.spriteName = tType + tValue.Substring(1, 1);


            // 幅と高さを取得
            _TenDigitSprite.transform.localScale = new Vector3(_TenDigitSprite.sprite.outer.width,                                   // 幅
                                                            _TenDigitSprite.sprite.outer.height,                                  // 高さ
                                                            1.0f);                                              // 奥行きは1にして見えないように

            _OneDigitSprite.transform.localScale = new Vector3(_OneDigitSprite.sprite.outer.width,                                   // 幅
                                                            _OneDigitSprite.sprite.outer.height,                                  // 高さ
                                                            1.0f);                                              // 奥行きは1にして見えないように

            return true;
        }
    }

    // <summary>
    // ４桁分の数値を画像を元に算出
    // </summary>
    // <param name="_OneDigitSprite">一の位</param>
    // <param name="_TenDigitSprite">十の位</param>
    // <param name="_Value">任意の数値</param>
    // <returns>成功ならtrue</returns>
    public static int g_GetNumberSprite(UISprite _OneDigitSprite = null,
                                        UISprite _TenDigitSprite = null,
                                        UISprite _HundDigitSprite = null,
                                        UISprite _ThousandDigitSprite = null,
                                        int _Value = 0) {
        if (_OneDigitSprite == null || _TenDigitSprite == null ||
            _HundDigitSprite == null || _ThousandDigitSprite == null) {
            return 0;
        } else {
            // 数字を二つに分ける
            string tNumber = string.Format("{0:D4}", _Value);

            //画像の数字
            string tNumbers = "UI00061_0";

            // 画像をセットする
            _ThousandDigitSprite.spriteName = tNumbers + tNumber.Substring(0, 1);
            // This sets enabled rather than deactivating the object, so the sprite stops drawing
            // but its GameObject and children stay active.
            _ThousandDigitSprite.enabled = _Value.ToString().Length < 4 ? false : true;

            _HundDigitSprite.spriteName = tNumbers + tNumber.Substring(1, 1);
            _HundDigitSprite.enabled = _Value.ToString().Length < 3 ? false : true;

            _TenDigitSprite.spriteName = tNumbers + tNumber.Substring(2, 1);
            _TenDigitSprite.enabled = _Value.ToString().Length < 2 ? false : true;

            _OneDigitSprite.spriteName = tNumbers + tNumber.Substring(3, 1);
            // The unpadded string always has at least one character, so the ones sprite is always
            // enabled.
            _OneDigitSprite.enabled = _Value.ToString().Length < 1 ? false : true;

            // 幅と高さを取得
            g_SetSpriteScale(_OneDigitSprite, 1.0f);
            g_SetSpriteScale(_TenDigitSprite, 1.0f);
            g_SetSpriteScale(_HundDigitSprite, 1.0f);
            g_SetSpriteScale(_ThousandDigitSprite, 1.0f);

            // Returns the digit count, so 0 can only mean a missing sprite; the value 0 itself
            // returns 1.
            return _Value.ToString().Length;
        }
    }

    // <summary> 
    // クエストクリアのナンバーをセットする
    // </summary>
    // <param name="_NowValue">今の敵の枚数</param>
    // <param name="MaxValue">クリアに必要な枚数</param>
    // <param name="_NowWorldSprite">今のセットするラベル</param>
    // <param name="_MaxWorldSprite">必要枚数セットするラベル</param>
    // <returns>終了時にtrueを返す</returns>
    public static bool g_GetQuestNumberSprite(int _NowValue, int MaxValue, 
                                              UISprite _NowWorldSprite = null, 
                                              UISprite _MaxWorldSprite = null) {
        // 例外チェック
        if(_NowWorldSprite == null || _MaxWorldSprite == null) {
            return false;
        } else {
            // 画像セットする
            _NowWorldSprite.spriteName = g_QuestNumbers + _NowValue.ToString();
            _MaxWorldSprite.spriteName = g_QuestNumbers + MaxValue.ToString();

            // 幅と高さを取得
            _NowWorldSprite.transform.localScale = new Vector3(_NowWorldSprite.sprite.outer.width,                                   // 幅
                                                        _NowWorldSprite.sprite.outer.height,
                                                        1.0f);                                              // 奥行きは1にして見えないように

            _MaxWorldSprite.transform.localScale = new Vector3(_MaxWorldSprite.sprite.outer.width,                                   // 幅
                                                        _MaxWorldSprite.sprite.outer.height,
                                                        1.0f);                                              // 奥行きは1にして見えないように

            return true;
        }
    }

    //--- BoxList ---//
    // <summary>
    // BoxListの掲示板のスプライトをセットする
    // </summary>
    // <param name="_BoxListBoardSprite">セットするラベル</param>
    // <param name="_Index">どのスプライトを表示するか</param>
    // <returns></returns>
    public static bool g_GetBoxListBoardSprite(UISprite _BoxListBoardSprite = null, int _Index = 0) {
        // No scaling is done here, so the board keeps whatever transform it already had.
        if(_BoxListBoardSprite == null) {
            return false;
        } else {
            // スプライトをセットする
            _BoxListBoardSprite.spriteName = g_BoxListBoards + _Index.ToString();
            return true;
        }
    }

    // <summary>
    // BoxListの選択用のスプライトをセットするとサイズを画像からセットする
    // </summary>
    // <param name="_BoxListSelectSprite">セットするラベル</param>
    // <param name="_Index">どのスプライトを表示するか</param>
    // <returns></returns>
    public static bool g_GetBoxListSelectSprite(UISprite _BoxListSelectSprite = null, int _Index = 0) {
        // Scales to the inner rectangle rather than the outer one used by the number methods.
        if(_BoxListSelectSprite == null) {
            return false;
        } else {
            // スプライトをセットする
            _BoxListSelectSprite.spriteName = g_BoxListSelect + _Index.ToString();

            // 幅と高さを取得
            _BoxListSelectSprite.transform.localScale = new Vector3(_BoxListSelectSprite.sprite.inner.width,                                   // 幅
                                                            _BoxListSelectSprite.sprite.inner.height,                                  // 高さ
                                                            1.0f);                                              // 奥行きは1にして見えないように
            return true;
        }
    }

    // <summary>
    // BoxListのモンスターボックスの押されている時と押されていない時の
    // スプライトをセットするとサイズを画像からセットする
    // </summary>
    // <param name="_MonsterBoxSprite">セットするラベル</param>
    // <param name="_Active">どのスプライトを表示するか</param>
    // <param name="_position">depthをセットするかどうか</param>
    // <returns></returns>
    public static bool g_SetLeftTabSprite(UISprite _MonsterBoxSprite = null, bool _Active = false, bool _position = true) {
        // When _position is true, the parent transform must exist because its z is rewritten:
        // active gives g_ActiveDepth (-50) and inactive gives g_NoActiveDepth (50). The x and y
        // values are kept.
        if(_MonsterBoxSprite == null) {
            return false;
        } else {
            // スプライトをセットする
            _MonsterBoxSprite.spriteName = _Active == true ? g_MonsterBox : g_DisableBox;
            if(_position) {
                Vector3 tPos = _MonsterBoxSprite.transform.parent.localPosition;
                tPos.z = _Active == true ? g_ActiveDepth : g_NoActiveDepth;
                _MonsterBoxSprite.transform.parent.localPosition = tPos;
            }
            return true;
        }
    }

    // <summary>
    // BoxListの売却モード時に売却ボックスの押されている時と押されていない時の
    // スプライトをセットする。
    // </summary>
    // <param name="_SellBoxSprite">セットするラベル</param>
    // <param name="_Active">どのスプライトを表示するか</param>
    // <param name="_position">depthをセットするかどうか</param>
    // <returns></returns>
    public static bool g_SetCenterTabSprite(UISprite _SellBoxSprite = null, bool _Active = false, bool _position = true) {
        // Same steps as g_SetLeftTabSprite, with g_SellBox as the active look.
        if(_SellBoxSprite == null) {
            return false;
        } else {
            // スプライトをセットする
            _SellBoxSprite.spriteName = _Active == true ? g_SellBox : g_DisableBox;
            if(_position) {
                Vector3 tPos = _SellBoxSprite.transform.parent.localPosition;
                tPos.z = _Active == true ? g_ActiveDepth : g_NoActiveDepth;
                _SellBoxSprite.transform.parent.localPosition = tPos;
            }
            return true;
        }
    }


    // <summary>
    // タブのスプライトを切り替える
    // 0はモンスター、1は売却、2は消灯
    // </summary>
    // <param name="_SellBoxSprite">セットするラベル</param>
    // <param name="_Active">どのスプライトを表示するか</param>
    // <returns></returns>
    public static bool g_SetTabSprite(UISprite _SellBoxSprite = null, int _Active = 0) {
        if(_SellBoxSprite == null) {
            return false;
        } else {
            // スプライトをセットする
            switch(_Active) {
                case 0:
                _SellBoxSprite.spriteName = g_MonsterBox;
                break;
                case 1:
                _SellBoxSprite.spriteName = g_SellBox;
                break;
                case 2:
                _SellBoxSprite.spriteName = g_DisableBox;
                break;
            }
            return true;
        }
    }

    // <summary>
    // BoxListののブロックスプライトをセットする
    // </summary>
    // <param name="_BlockSprite">セットするラベル</param>
    // <param name="_type_id">どのスプライトを表示するか</param>
    // <returns></returns>
    public static bool g_SetBlockType(UISprite _BlockSprite = null, int _type_id = 0) {
        // The type id is appended without padding, so ids 3 and 13 select different sprites.
        if(_BlockSprite == null) {
            return false;
        } else {
            // スプライトをセットする
            _BlockSprite.spriteName = g_BlockTypes + _type_id.ToString();
            return true;
        }
    }

    // 武装項目ボックスの専用スプライト設定
    public static bool g_SetItemBoxSprite(UISprite _ItemBoxSprite = null, bool _Active = false) {
        // Same as g_SetLeftTabSprite with _position fixed to true, so the parent's z always
        // changes.
        if(_ItemBoxSprite == null) {
            return false;
        } else {
            // スプライトをセットする
            _ItemBoxSprite.spriteName = _Active == true ? g_MonsterBox : g_DisableBox;
            Vector3 tPos = _ItemBoxSprite.transform.parent.localPosition;
            tPos.z = _Active == true ? g_ActiveDepth : g_NoActiveDepth;
            _ItemBoxSprite.transform.parent.localPosition = tPos;
            return true;
        }
    }

    // <summary>
    // BoxListのソートラベルのスプライトをセットする
    // </summary>
    // <param name="_SortLabelSprite">セットするラベル</param>
    // <param name="_Index">どの項目を表示するか</param>
    // <param name="_over_index">基本の値に足して、ソートラベルのスプライトを</param>
    // <returns></returns>
    public static bool g_GetBoxListSortLabelSprite(UISprite _SortLabelSprite = null,
                                                   int _Index = 0,
                                                   int _over_index = 0) {
        // The two indexes are added before formatting, so index 2 with an offset of 5 selects the
        // suffix "7". Scale follows the inner rectangle.
        if(_SortLabelSprite == null) {
            return false;
        } else {
            // スプライトをセットする
            _SortLabelSprite.spriteName = g_SortLabels + (_Index + _over_index).ToString();


            // 幅と高さを取得
            Transform tTransform = _SortLabelSprite.transform;
            tTransform.localScale = new Vector3(_SortLabelSprite.sprite.inner.width,                                   // 幅
                                                _SortLabelSprite.sprite.inner.height,                                  // 高さ
                                                1.0f);                                              // 奥行きは1にして見えないように
            return true;
        }
    }

    // <summary>
    // BoxObject内にあるレース用のスプライトをセットする
    // </summary>
    // <param name="_RaceBoardSprite">レースのスプライト</param>
    // <param name="_managerStatus">モンスターのステータス</param>
    // <returns></returns>
    public static bool g_GetRaceBoardSprite(UISprite _RaceBoardSprite = null,
                                            ManagerStatus _managerStatus = null) {
        // The race_id is read through status.data; the proxy overload below reads data.race_id
        // directly from the proxy.
        if(_RaceBoardSprite == null || _managerStatus == null) {
            return false;
        } else {
            // スプライトをセットする
            _RaceBoardSprite.spriteName = g_EvenRaceBoards + _managerStatus.status.data.race_id.ToString();
            return true;
        }
    }
    public static bool g_GetRaceBoardSprite(UISprite _RaceBoardSprite = null, ManagerStatusProxy _managerStatusProxy = null) {
        if(_RaceBoardSprite == null || _managerStatusProxy == null) {
            return false;
        } else {
            // スプライトをセットする
            _RaceBoardSprite.spriteName = g_EvenRaceBoards + _managerStatusProxy.data.race_id.ToString();
            return true;
        }
    }

    /// <summary>
    /// Same race_id lookup, but using the g_DetailType set instead of the race boards.
    /// </summary>
    public static bool g_GetDetailRaceBoard(UISprite _RaceBoardSprite = null,
                                            ManagerStatus _managerStatus = null) {
        if(_RaceBoardSprite == null || _managerStatus == null) {
            return false;
        }
        _RaceBoardSprite.spriteName = g_DetailType + _managerStatus.status.data.race_id.ToString();
        return true;
    }

    // <summary>
    // 最大レア値でスプライト名を変更する
    // </summary>
    // <param name="_RareBoardSprite">レアボード</param>
    // <param name="num">最大値の３か８</param>
    // <returns>終了時trueを返す</returns>
    public static bool g_GetRareBoard(UISprite _RareBoardSprite = null, int num = 0, bool _isPlayer = false) {
        // _isPlayer takes precedence. Otherwise only num equal to 8 picks the other board, so 3
        // and every other value fall back to the default name. True is always returned.
        if(!_isPlayer) {
            _RareBoardSprite.spriteName = num == 8 ? "UI90003_01" : "UI90003_00";
        } else {
            _RareBoardSprite.spriteName = "UI90003_02";
        }
        return true;
    }

    // <summary>
    // BoxObject内のスプライトを選択状態にあうように変更
    // </summary>
    // <param name="_EveryButton">変更するボタンのスプライト</param>
    // <param name="_EveryFlag">選択状態</param>
    // <returns></returns>
    public static bool g_ChangeEveryButton(UISprite _EveryButton, bool _EveryFlag) {
        if(_EveryButton == null) {
            return false;
        }
        // 通常押されている画像をセットする
        _EveryButton.spriteName = _EveryFlag ? g_EveryOffButton : g_EveryButton;
        return true;
    }

    // <summary>
    // 数値のスプライトをセットするとサイズを画像からセットする
    // </summary>
    // <param name="_NumberSprite">セットするラベル</param>
    // <param name="_Value">どのスプライトを表示するか</param>
    // <returns></returns>
    public static bool g_SetLocationNumbers(UISprite _NumberSprite, int _Value) {
        if(_NumberSprite == null) {
            return false;
        } else {
            // スプライトをセットする
            _NumberSprite.spriteName = g_LocationNumbers + _Value.ToString();

            // 幅と高さを取得
            _NumberSprite.transform.localScale = new Vector3(_NumberSprite.sprite.outer.width,                                   // 幅
                                                             _NumberSprite.sprite.outer.height,                                  // 高さ
                                                            1.0f);                                              // 奥行きは1にして見えないように
            return true;
        }
    }
    /// <summary>
    /// Names the sprite from the g_QuestConfirm set with deckNum appended, as g_GetQuestConfirmNum
    /// does. _uiSprite must be non-null because it is used directly.
    /// </summary>
    public static bool g_SetLocationNumScale(UISprite _uiSprite, int deckNum) {
        // スプライトをセットする
        _uiSprite.spriteName = g_QuestConfirm + deckNum;

        // 幅と高さを取得
        _uiSprite.transform.localScale = new Vector3(_uiSprite.sprite.outer.width,                                   // 幅
                                                     _uiSprite.sprite.outer.height,                                  // 高さ
                                                    1.0f);                                              // 奥行きは1にして見えないように
        return true;
    }


    public static bool g_GetDetailRaceBoard(UISprite _RaceBoardSprite = null,
                                            ManagerStatusProxy _managerStatus = null) {
        if(_RaceBoardSprite == null || _managerStatus == null) {
            return false;
        }
        // Proxy version of the detail race board, reading race_id straight from the proxy's data.
        _RaceBoardSprite.spriteName = g_DetailType + _managerStatus.data.race_id.ToString();
        return true;
    }

    // <summary>
    // 属性のスプライトを割り出しセットする
    // </summary>
    // <param name="_AttributeSprite">セットするスプライト</param>
    // <param name="_managerStatus">モンスターのステータス</param>
    // <returns></returns>
    public static bool g_GetDetailAttribute(UISprite _AttributeSprite, ManagerStatus _managerStatus) {
        // _managerStatus must be non-null because status.data.type_id is read before the int
        // overload runs.
        return g_GetDetailAttribute(_AttributeSprite, _managerStatus.status.data.type_id);
    }
    public static bool g_GetDetailAttribute(UISprite _AttributeSprite, ManagerStatusProxy _managerStatusProxy) {
        return g_GetDetailAttribute(_AttributeSprite, _managerStatusProxy.data.type_id);
    }
    /// <summary>
    /// A type id of 0 or below returns false and leaves the sprite's name and active state as they
    /// were. A positive id activates the whole sprite tree before naming it.
    /// </summary>
    public static bool g_GetDetailAttribute(UISprite _AttributeSprite, int _typeId) {
        // 属性情報があれば
        if(_typeId > 0) {
            // スプライトを見えるようにし
            _AttributeSprite.gameObject.SetActiveRecursively(true);
            // スプライトをセットする
            _AttributeSprite.spriteName = g_Attribute + _typeId.ToString();
            return true;
        }
        return false;
    }

    // <summary>
    // モンスターのアイコンをセットする
    // </summary>
    // <param name="_MonsterIconSprite">表示したいスプライト</param>
    // <param name="_monster_id">モンスターの番号</param>
    // <param name="_Depth">奥行き</param>
    // <returns></returns>
    public static bool g_GetMonsterIconSprite(UISprite _MonsterIconSprite = null, int _monster_id = 0,
                                              float _Depth = g_ActiveDepth, float _ScaleRate = 1.0f) {
        // Builds a proxy from master data for the id, so callers with only an id share the proxy
        // path.
        ManagerStatusProxy tManagerStatusProxy = new ManagerStatusProxy();
        tManagerStatusProxy.m_SetMasterData(_monster_id, false);
        return g_GetMonsterIconSprite(_MonsterIconSprite, tManagerStatusProxy, _Depth, _ScaleRate);
    }
    public static bool g_GetMonsterIconSprite(UISprite _MonsterIconSprite = null, ManagerStatus _managerStatus = null,
                                              float _Depth = g_ActiveDepth, float _ScaleRate = 1.0f) {
        // _managerStatus must be non-null because its status is read to build the proxy before any
        // check.
        return g_GetMonsterIconSprite(_MonsterIconSprite, new ManagerStatusProxy(_managerStatus.status, true), _Depth, _ScaleRate);
    }
    public static bool g_GetMonsterIconSprite(UISprite _MonsterIconSprite = null, ManagerStatusProxy _managerStatusProxy = null,
                                              float _Depth = g_ActiveDepth, float _ScaleRate = 1.0f) {
        // The sprite check reads the atlas sprite that is currently named, before spriteName is
        // changed below.
        if(_MonsterIconSprite == null || _managerStatusProxy == null || _MonsterIconSprite.sprite == null) {
            return false;
        }
        // スプライトをセットする
        _MonsterIconSprite.spriteName = _managerStatusProxy.data.unique_id.ToString();

        // 幅と高さを取得
        Transform tTransform = _MonsterIconSprite.transform;
        // Scales the new inner size by _ScaleRate, so a 100 by 80 rectangle at 0.5 becomes 50 by
        // 40. The icon is then placed at x 0, y 20 and z _Depth under its parent.
        tTransform.localScale = new Vector3(_MonsterIconSprite.sprite.inner.width * _ScaleRate,                                   // 幅
                                            _MonsterIconSprite.sprite.inner.height * _ScaleRate,                                  // 高さ
                                            1.0f);                                              // 奥行きは1にして見えないように
        tTransform.localPosition = new Vector3(0.0f, 20.0f, _Depth);
        return true;
    }

    /// <summary>
    /// Position variant: the naming and scaling are the same, but the caller's _Pos replaces the
    /// fixed offset and depth.
    /// </summary>
    public static bool g_GetMonsterIconSprite(Vector3 _Pos, UISprite _MonsterIconSprite = null, ManagerStatus _managerStatus = null,
                                              float _ScaleRate = 1.0f) {
        return g_GetMonsterIconSprite(_Pos, _MonsterIconSprite, new ManagerStatusProxy(_managerStatus.status, true), _ScaleRate);
    }
    public static bool g_GetMonsterIconSprite(Vector3 _Pos, UISprite _MonsterIconSprite = null, 
                                              ManagerStatusProxy _managerStatusProxy = null,
                                              float _ScaleRate = 1.0f) {
        if(_MonsterIconSprite == null || _managerStatusProxy == null) {
            return false;
        }
        // スプライトをセットする
        _MonsterIconSprite.spriteName = _managerStatusProxy.data.unique_id.ToString();

        // 幅と高さを取得
        Transform tTransform = _MonsterIconSprite.transform;
        tTransform.localScale = new Vector3(_MonsterIconSprite.sprite.inner.width * _ScaleRate,                                   // 幅
                                            _MonsterIconSprite.sprite.inner.height * _ScaleRate,                                  // 高さ
                                            1.0f);                                              // 奥行きは1にして見えないように
        // The whole position, including z, comes from the caller, so _Pos also decides depth.
        tTransform.localPosition = _Pos;
        return true;
    }

    // <summary>
    // アイテムのアイコンをセットする
    // </summary>
    // <param name="_ItemIconSprite">表示したいスプライト</param>
    // <param name="_Depth">奥行き</param>
    // <returns></returns>
    public static bool g_GetItemIconSprite(UISprite _ItemIconSprite = null, int _item_id = 0,
                                           float _Depth = g_ActiveDepth, float _ScaleRate = 1.0f) {
        // Builds an item proxy from the bare id and forwards it to the proxy overload.
        return g_GetItemIconSprite(_ItemIconSprite, new ManagerItemStatusProxy(_item_id), _Depth, _ScaleRate);
    }
    public static bool g_GetItemIconSprite(UISprite _ItemIconSprite = null, ManagerItemStatus _managerItemStatus = null,
                                           float _Depth = g_ActiveDepth, float _ScaleRate = 1.0f) {
        // _managerItemStatus must be non-null because its status is read to build the proxy.
        return g_GetItemIconSprite(_ItemIconSprite, new ManagerItemStatusProxy(_managerItemStatus.status), _Depth, _ScaleRate);
    }
    public static bool g_GetItemIconSprite(UISprite _ItemIconSprite = null, ManagerItemStatusProxy _managerItemStatus = null,
                                           float _Depth = g_ActiveDepth, float _ScaleRate = 1.0f) {
        if(_ItemIconSprite == null || _managerItemStatus == null) {
            return false;
        }

        // スプライトをセットする
        _ItemIconSprite.spriteName = _managerItemStatus.id.ToString();

        // 幅と高さを取得
        Transform tTransform = _ItemIconSprite.transform;
        tTransform.localScale = new Vector3(_ItemIconSprite.sprite.inner.width * _ScaleRate,                                   // 幅
                                            _ItemIconSprite.sprite.inner.height * _ScaleRate,                                  // 高さ
                                            1.0f);                                              // 奥行きは1にして見えないように
        // Items sit at y 10 rather than the y 20 used for monster icons.
        tTransform.localPosition = new Vector3(0.0f, 10.0f, _Depth);
        return true;
    }

    // <summary>
    // スキルのエフェクトをセットする
    // </summary>
    // <param name="_EffectSprite">セットするエフェクトスプライト</param>
    // <param name="_AbilityTypeSprite">セットする能力種別のスプライト</param>
    // <param name="_managerStatusProxy">モンスターのステータス</param>
    // <param name="_Active">アクティブにするかどうか</param>
    // <returns>エフェクトのスプライト</returns>
    public static bool g_SetAbilityEffectSprite(UISprite _EffectSprite = null,
                                                UISprite _AbilityTypeSprite = null,
                                                ManagerStatusProxy _managerStatusProxy = null,
                                                bool _Active = false) {
        // 例外チェック
        if(_EffectSprite == null || _AbilityTypeSprite == null) {
            return false;
        }

        // A new MasterMonsterData is created on each call to look up the ability from the proxy's
        // ability_id and evolution_stage. The proxy must be non-null because only the two sprites
        // are checked above.
        MasterMonsterData tMasterMonsterData = new MasterMonsterData();
        MasterMonsterData.s_Ability tAbility = tMasterMonsterData.m_GetAbilityData(_managerStatusProxy.data.ability_id,
                                                                                    _managerStatusProxy.data.evolution_stage);

        // エフェクトをアクティブにするかどうか
        _AbilityTypeSprite.spriteName = g_UseAbilitys + tAbility.effect_id;
        _EffectSprite.spriteName = g_AbilityEffects + tAbility.effect_id;
        return true;
    }

    // <summary>
    // スプライトをセットする
    // </summary>
    // <param name="_Sprite">セットするスプライト</param>
    // <param name="_Pos">位置</param>
    // <param name="_Scale">倍率</param>
    // <returns></returns>
    public static bool g_SetSpriteProp(UISprite _Sprite, Vector3 _Pos, Vector3 _Scale) {
        if(_Sprite == null) {
            return false;
        }
        // Scale and position are written exactly as given, without reading the atlas.
        _Sprite.transform.localScale = _Scale;
        _Sprite.transform.localPosition = _Pos;
        return true;
    }

    // <summary>
    // スプライトのサイズを設定する
    // </summary>
    // <param name="_Sprite">セットするスプライト</param>
    // <param name="_ScaleRate">倍率</param>
    // <returns></returns>
    public static bool g_SetSpriteScale(UISprite _Sprite, float _ScaleRate = 1.0f) {
        // Passes the current local position so only the scale changes. _Sprite must be non-null
        // because its transform is read before the overload's check.
        return g_SetSpriteScale(_Sprite, _Sprite.transform.localPosition, _ScaleRate);
    }
    public static bool g_SetSpriteScale(UISprite _Sprite, Vector3 _Pos, float _ScaleRate = 1.0f) {
        if(_Sprite == null) {
            return false;
        }
        // Inner width and height are multiplied by the rate, so 64 by 64 at 1.5 becomes 96 by 96.
        _Sprite.transform.localScale = new Vector3(_Sprite.sprite.inner.width * _ScaleRate,                                   // 幅
                                                   _Sprite.sprite.inner.height * _ScaleRate,                                  // 高さ
                                                   1.0f);                                              // 奥行きは1にして見えないように
        _Sprite.transform.localPosition = _Pos;
        return true;
    }

    // <summary>
    // レイヤーの変更
    // </summary>
    // <param name="_obj">対象のオブジェクト</param>
    // <param name="_layer">変更したいレイヤー</param>
    public static void g_SetUILayer(GameObject _obj, E_LayerTags _layer) {
        // nullチェック 
        if(null == _obj) {
            return;
        }

        // カメラ配下にある UI を全て検索
        Transform[] trans = _obj.transform.GetComponentsInChildren<Transform>();

        // レイヤーを変更        
        foreach(Transform t in trans) {
            // The enum is cast to its int, so E_LayerTags values must be valid Unity layer numbers
            // from 0 to 31.
            t.gameObject.layer = (int)_layer;
        }
    }

    // <summary>
    // 敵位置移動用パネルの有効状態を設定する
    // </summary>
    // <param name="_obj">対象のオブジェクト</param>
    // <param name="_Active">有効状態</param>
    public static void g_SetEnable(GameObject _obj, bool _Active) {
        // nullチェック 
        if(null == _obj) {
            return;
        }

        // 自分有効化
        UIPanel panelSelf = _obj.GetComponent<UIPanel>();
        panelSelf.enabled = _Active;

        // カメラ配下にある Panel を全て検索
        UIPanel[] panels = _obj.transform.GetComponentsInChildren<UIPanel>();

        // 有効状態を変更        
        foreach(UIPanel t in panels) {
            t.enabled = _Active;
        }
    }


    // <summary>
    // ボタンを押したら指定のオブジェクトに伝達する
    // </summary>
    // <param name="_delegate">ボタンを押したら反応するオブジェクト</param>
    // <param name="_obj">有効状態を設定したいオブジェクト</param>
    public static void g_SetButtonDelegate(GameObject _delegate, GameObject _obj, bool _Active = false) {
        // アクティブにする
        if(!_Active) {
            _obj.SetActiveRecursively(true);
        }

        // カメラ配下にあるButtonMessageを全て検索
        UIButtonMessage[] buttonMes = _obj.transform.GetComponentsInChildren<UIButtonMessage>();

        // buttonMesの子供のボタンを識別して通知させる 
        foreach(UIButtonMessage bm in buttonMes) {
            // Only the target changes; each button keeps its own functionName, so one receiver
            // tells buttons apart by method name.
            bm.target = _delegate;
        }
    }

    // <summary>
    // 選択可能かどうかでボタンの状態を変更する
    // </summary>
    // <param name="_obj">対象のオブジェクト</param>
    // <param name="_enable">選択状態</param>
    public static void g_SetButtonEnable(Transform _obj, bool _enable) {
        if(null == _obj) {
            return;
        }

        // _obj must carry a BoxCollider. NGUI detects touches through colliders, so disabling it
        // blocks input while the gray tint marks the locked state.
        _obj.GetComponent<BoxCollider>().enabled = _enable;

        if(_enable) {
            g_SetSpriteColor(_obj, Color.white);
        } else {
            g_SetSpriteColor(_obj, Color.gray);
        }
    }
    // <summary>
    // オブジェクトのスプライトの色変更
    // </summary>
    // <param name="_obj">対象のオブジェクト</param>
    // <param name="_color">変更したい色</param>
    public static bool g_SetSpriteColor(Transform _obj, Color _color) {
        if(null == _obj) {
            return false;
        }

        // Tints every sprite in the active subtree, including one on _obj itself.
        UISprite[] sprites = _obj.GetComponentsInChildren<UISprite>();

        foreach(UISprite sp in sprites) {
            sp.color = _color;
        }
        return true;
    }

    // <summary>
    // スプライトのアルファ値を変更する
    // </summary>
    // <param name="_obj">対象のオブジェクト</param>
    // <param name="_visible">ロックがかかっているかどうか</param>
    public static void g_SetSpriteAlpha(Transform _obj, bool _visible) {
        // nullチェック 
        if(null == _obj) {
            return;
        }

        // カメラ配下にある UISprite を全て検索
        UISprite[] sprites = _obj.GetComponentsInChildren<UISprite>();

        // 表示状態を変更        
        foreach(UISprite sp in sprites) {
            // Locked content drops to half alpha. Labels below get the same value, so text and
            // images dim together.
            sp.alpha = _visible ? 1.0f : 0.5f;
        }

        UILabel[] _Labels = _obj.GetComponentsInChildren<UILabel>();
        foreach(UILabel _Label in _Labels) {
            _Label.alpha = _visible ? 1.0f : 0.5f;
        }
    }

    // <summary>
    // 陣形スプライトのスプライト
    // </summary>
    // <param name="_Sprite">セットしたいスプライト</param>
    // <param name="_FormationImageType">セットしたいスプライトのタイプ</param>
    // <returns></returns>
    public static bool g_SetFormationImage(UISprite _Sprite, e_FormationImageType _FormationImageType) {
        if(_Sprite == null) {
            return false;
        }

        // The enum's int value is the suffix, so enum values must line up with the atlas
        // numbering.
        _Sprite.spriteName = g_FormationImages + ((int)_FormationImageType).ToString();
        return true;
    }
   
    // <summary>
    // アイコンのクリッピング
    // </summary>
    // <param name="_Parent">セットしたい親</param>
    // <param name="_Icon">セットしたいアイコン</param>
    // <param name="_Clip">外側のサイズに対して何パーセントか</param>
    // <returns></returns>
    public static IEnumerator g_SetIconClipping(GameObject _Parent, UISprite _Icon, Vector4 _Clip, Vector3 _IconPosition) {
        // プレイヤーのアイコンを取得できる状態かどうか
        while(SceneManager.g_PlayerSheet.Count < SingleObject<SocialHelper>.instance.m_SocialUserData.sex) {
            yield return null;
        }

        // The child count is read once and reused. With no children, the coroutine ends before any
        // panel is added.
        int icon_count = _Parent.transform.GetChildCount();

        if(icon_count > 0) {
            // 子供を非表示にしていく
            for(int no = 0; no < icon_count; no++) {
                // Every child is hidden first; the panel is prepared next, and only then is each
                // child shown and moved.
                _Parent.transform.GetChild(no).gameObject.SetActiveRecursively(false);
            }
        } else if(_Parent.transform.GetChildCount() < 1) {
            yield break;
        }

        UIPanel panel = _Parent.GetComponent<UIPanel>();
        if(panel == null) {
            // Clipping is a UIPanel property in NGUI, so the parent reuses an existing panel or
            // gets a new one.
            panel = _Parent.AddComponent<UIPanel>();
        }

        for(int no = 0; no < icon_count; no++) {
            GameObject icon = _Parent.transform.GetChild(no).gameObject;
            icon.SetActiveRecursively(true);
            // Each icon goes to x 0 plus _IconPosition.x, y -10 plus _IconPosition.y, and z -90.
            // An offset of (5, 3, 0) gives (5, -7, -90); the z of the offset is ignored.
            icon.transform.localPosition = new Vector3(0 + _IconPosition.x, -10 + _IconPosition.y, -90);
        }

        // Hard clipping cuts the children to clipRange, which NGUI reads as center x and y and
        // size z and w.
        panel.clipping = UIDrawCall.Clipping.HardClip;
        panel.clipRange = _Clip;
    }

    // <summary>
    // 親オブジェクトの子供を削除する
    // </summary>
    // <param name="_Parent">セットしたい親</param>
    // <returns></returns>
    public static void g_DeleteChildIcons(GameObject _Parent) {
        // 子供の数だけ削除する
        for(int i = 0; i < _Parent.transform.GetChildCount(); ++i) {
            // Object.Destroy takes effect after the current Update loop, so the child count stays
            // the same during the loop and each index stays valid.
            UnityEngine.Object.Destroy(_Parent.transform.GetChild(i).gameObject);
        }
    }
	
	// <summary>
	// モンスターのリソース名を取得
	// _evolution_stage は 0,1,2,3を渡す
	// </summary>
	public static string g_GetMonsterResourceName(int _resource_id, int _evolution_stage) {
		// Pads the id to at least three digits and appends the suffix from
		// ProjectData.g_EvolutionResource for the stage. Id 7 gives "MON007" plus that suffix,
		// while 1234 stays "MON1234" because PadLeft never truncates. The stage must be a valid
		// index into that array.
		return "MON" + _resource_id.ToString().PadLeft(3,'0') + ProjectData.g_EvolutionResource[_evolution_stage];
	}

    // <summary>
    // アーク用のフォーメーションの陣形ボーナスのプレートを表示非表示にする
    // </summary>
    // <param name="_Sprite">変更するスプライト</param>
    // <param name="_HaveFormation">boolの番号次第でイメージ切り替え</param>
    public static void g_SetFormationBonusPlate(UISprite _Sprite, bool _HaveFormation) {
        // The flag alone chooses between the two bonus plate names.
        _Sprite.spriteName = _HaveFormation ? g_OkFormationBonus : g_NoFormationBonus;
    }

    public static int g_GetMonsterIconSheet(int _monster_id) {
        // The id is divided as a float and rounded up to give a 1-based sheet, then 1 is
        // subtracted. With a sheet count of 50, ids 1 to 50 give sheet 0 and id 51 gives sheet 1.
        float sheetCeil = Mathf.Ceil(_monster_id / (float)ProjectData.g_MonsterIconSheetCount);
        if(sheetCeil < 0) {
            return 0;
        }
        return (int)sheetCeil - 1;
    }
}
