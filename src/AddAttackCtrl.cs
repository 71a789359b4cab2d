/*
 * Plays a cut-in of party unit icons. SetStart attaches to sprites owned by the quest scene and
 * builds the EffectUpdate coroutine over the living, non-player units other than the emitting
 * monster. Update steps that coroutine by hand and destroys the singleton when it finishes.
 * EffectUpdate bakes each icon into its own draw call, masked by the background texture, and
 * slides the icons in one at a time through UnitIn and UnitWait. FrameUpdate runs beside it,
 * resizing the background frame. The coroutines talk only through the fields FrameIn, FrameLight,
 * ChainScale and FrameLoop.
 */
using UnityEngine;
using System.Collections;
using System.Linq;
using System.Collections.Generic;

/// <summary>
/// G1_T006 ジャスト/追加エフェクト
/// </summary>
public class AddAttackCtrl : SingleObject<AddAttackCtrl> {
  /// <summary>
  /// When NowFrame is at or below this value, the frame is parked at y 400 instead of being scaled.
  /// </summary>
  const float frameLimit = 0.007f;//フレームの表示限界

  /// <summary>
  /// Driven from Update rather than StartCoroutine, so if it is still null on the first Update the
  /// object is destroyed at once.
  /// </summary>
  System.Collections.IEnumerator LoopEffect;
  Transform Trans;//ベース用トランスフォーム

  UISprite BackGround;//背景スプライト
  UISprite Chain;//元ジャスト用鎖スプライト
  UISprite ChainAdd;//追加アタック用鎖スプライト
  Transform BackCenter;//背景の大きさ管理用

  /// <summary>
  /// Set by UnitWait only for the first frame of each wait; FrameUpdate swaps the background sprite
  /// when this differs from its own copy.
  /// </summary>
  bool FrameLight;//発光スプライト用
  /// <summary>
  /// Direction in which FrameUpdate moves NowFrame; EffectUpdate clears it to close the frame
  /// before cleanup.
  /// </summary>
  bool FrameIn = true;//フレーム増減フラグ
  float NowFrame;//フレームのY比率
  bool FrameLoop = true;//フレームエフェクトループフラグ

  /// <summary>
  /// Multiplier that SetGround applies to ChainAdd's scale; UnitWait grows it and then resets it to
  /// 1.
  /// </summary>
  float ChainScale = 1.0f;//サイズエフェクト用

	/// <summary>
  /// G1_T006 // 初期化
  /// </summary>
  public void SetStart(SceneBattleQuest quest, BattleQuestMonster EmitMonster) { 
    Trans = transform;
    Trans.parent = quest.transform;
    Trans.localScale = Vector3.one;

    BackGround = quest.m_AddAttackSprite;
    Chain = quest.m_AddChainSprite;
    ChainAdd = quest.m_AddChainSprite_Add;
    // Starts hidden; each UnitWait fades it from 1 down to 0.
    ChainAdd.alpha = 0.0f;
    BackCenter = quest.m_AddAttackEventLayer;

    // Where is lazy, so the filter runs at EffectUpdate's foreach, one frame after this call, and
    // sees the units' state as of that frame.
    LoopEffect = EffectUpdate(quest.m_PlayerFormationCtrl.m_UnitArray.Where(u => u.m_Monster != null && u.m_Monster != EmitMonster && u.m_Monster._isAlive && u.m_Monster._Rank != e_MemberRankType.Player));
  }

  void Update() {
    // MoveNext advances the effect one step per frame; null or a finished coroutine destroys the
    // singleton, which runs OnDestroy.
    if (LoopEffect == null || !LoopEffect.MoveNext()) SingleObject<AddAttackCtrl>.destroy();
  }

  /// <summary>
  /// G1_T006 画面にユニットアイコンを表示させる
  /// </summary>
  System.Collections.IEnumerator EffectUpdate(IEnumerable<UnitCtrl> EffectUnits) {
    int nowLayer = 14;//レイヤー数値

    bool is_iPhoneScreen = DebugManager.isIPhone5;
    // Added to every icon's Y so the icons follow BackCenter's height.
    float iPhone_OffSetY = BackCenter.transform.localPosition.y - 244f;

    Transform UpdateObject = new GameObject("AddAttackObject").transform;
    UpdateObject.parent = Trans;
    UpdateObject.localScale = Vector3.one;
    UpdateObject.gameObject.layer = nowLayer;

    UIPanel UpdatePanel = UpdateObject.gameObject.AddComponent<UIPanel>();
    UpdateObject.localPosition = Vector3.up * 248 + Vector3.forward * -100;
    UpdatePanel.depthPass = true;

    List<GameObject> UnitObjects = new List<GameObject>();
    List<UIDrawCall> UnitDrawCalls = new List<UIDrawCall>();

    Texture BackTexture = BackGround.mainTexture;
    Matrix4x4 mWorldToLocal = UpdatePanel.cachedTransform.worldToLocalMatrix;

    Vector3 BackPosition = BackGround.cachedTransform.localPosition;
    Vector3 BackScale = BackGround.cachedTransform.localScale;
    
    int width = 640; // 640
    int height = is_iPhoneScreen ? 1136 : 960; // 960

    Rect uv = BackGround.outerUV;
    Vector4 BackUV = new Vector4(uv.width, uv.height, uv.x, uv.y);
    
    Vector4 tv = new Vector4(BackScale.x, BackScale.y, (BackCenter.localPosition.x - BackScale.x / 2), -BackCenter.localPosition.y + BackScale.y / 2);
    // Converts the background rect to screen fractions: size over 640 and the screen height, with
    // left and top edges shifted so the centre is 0.5. E.g. BackScale.x 640 at x 0 gives z =
    // -320/640 + 0.5 = 0; BackScale.y 480 at y 0 on 960 gives w = 1 - 240/960 - 0.5 = 0.25.
    tv = new Vector4(tv.x / width, tv.y / height, tv.z / width + 0.5f, 1.0f - tv.w / height - 0.5f);

    float leftStart = -120;
    // With the panel at y 248 this is 32.
    float topStart = 480 - UpdateObject.localPosition.y - 200;

    yield return null;

    foreach (var ctrl in EffectUnits) {
      GameObject obj = ctrl.CreateIconObject();
      if (!obj) continue;
      Transform trans = obj.transform;
      Vector3 scale = trans.localScale;

      UnitObjects.Add(obj);

      UISprite sprite = trans.GetComponent<UISprite>();

      trans.parent = UpdateObject;
      trans.localScale = scale * 2.0f;

      // A zero in the data means default. The defaults cancel leftStart and topStart, so the first
      // icon lands at x -520 and y iPhone_OffSetY. The Y data value is negated.
      float offsetX = (ctrl.m_Monster._Status.data.chain_icon_x == 0.0f) ? -leftStart : ctrl.m_Monster._Status.data.chain_icon_x;
      float offsetY = (ctrl.m_Monster._Status.data.chain_icon_y == 0.0f) ? -topStart : -ctrl.m_Monster._Status.data.chain_icon_y;
      
      // Each icon sits 520 further left than the previous one, so moving UpdateObject 520 to the
      // right brings the next icon into place.
      trans.localPosition = Vector3.right * (-520 * UnitObjects.Count + leftStart + offsetX) + Vector3.up * (topStart + offsetY + iPhone_OffSetY);

      if (sprite) {
        Rect sptUV = sprite.outerUV;
        Vector4 sptST = new Vector4(sptUV.x, sptUV.y, sptUV.width, sptUV.height);
        Material shaderMat = new Material(sprite.material);
        
        // Read the sprite's own alpha map before the shader swap; it becomes _MainAlphaMap, while
        // the background texture becomes _AlphaMap.
        Texture alphaMap = shaderMat.GetTexture("_AlphaMap");
        shaderMat.shader = Shader.Find("Transparent/Diffuse + Extra Alpha");

        shaderMat.SetTexture("_AlphaMap", BackTexture);
        shaderMat.SetTexture("_MainAlphaMap", alphaMap);
        shaderMat.SetVector("_OffScale_ST", BackUV);
        shaderMat.SetVector("_UV_ST", sptST);
        shaderMat.SetVector("_Trans_ST", tv);
        shaderMat.hideFlags = HideFlags.DontSave;

        // Geometry is written into a separate draw call once, and then the sprite is disabled,
        // leaving the baked copy as what stays.
        UIDrawCall dc = new GameObject("AddAttackMaterial", typeof(UIDrawCall)).GetComponentInChildren<UIDrawCall>();
        dc.material = shaderMat;
        
        UIPanel panel = sprite.panel ?? UpdatePanel;
        sprite.panel = panel;

        panel.depthPass = false;
        dc.depthPass = panel.depthPass;

        BetterList<Vector3> verts = new BetterList<Vector3>();
        BetterList<Vector2> uvs = new BetterList<Vector2>();
        BetterList<Color> col = new BetterList<Color>();

        BetterList<Vector3> norms = new BetterList<Vector3>();
        BetterList<Vector4> tans = new BetterList<Vector4>();

        sprite.UpdateGeometry(ref mWorldToLocal, false, UpdatePanel.generateNormals);
        dc.gameObject.layer = nowLayer;
        
        sprite.WriteToBuffers(verts, uvs, col, norms, tans);
        sprite.enabled = false;

        dc.Set(verts, norms, tans, uvs, col);
        panel.drawCalls.Add(dc);

        UnitDrawCalls.Add(dc);
      }
    }

    StartCoroutine(FrameUpdate());

    // Runs Count+1 passes; the last pass only slides the final icon out, silently. With 2 icons,
    // UnitIn targets 540, 1060 and 1580, and each wait snaps back 20 units.
    for (int i = 0; i <= UnitObjects.Count; i++) {
      var Loop = UnitIn(UpdateObject, i, i < UnitObjects.Count);
      while (Loop.MoveNext()) yield return null;

      if (i == UnitObjects.Count) continue;

      Loop = UnitWait(UpdateObject, i);
      while (Loop.MoveNext()) yield return null;
      // Only the icon object goes here; its draw call is cleared after the loop.
      Destroy(UnitObjects[i]);
    }

    FrameIn = false;
    while (NowFrame != 0) yield return null;

    foreach (var dc in UnitDrawCalls) {
      if (dc) {
        Destroy(dc.material);
        dc.material = null;
        Destroy(dc);
      }
    }
    // Stops FrameUpdate; EffectUpdate then ends and Update destroys the object.
    FrameLoop = false;
  }

  IEnumerator UnitIn(Transform Trans, int offSet, bool playSE) {
    // 20 past the rest position 520*(offSet+1); UnitWait snaps back to that position.
    float end = 520 * offSet + 520 + 20;

    Vector3 pos = Trans.localPosition;
    if (playSE) SystemAudio.PlaySe("Sounds/SE/SE_UI014", (float)(SystemAudio.SeVolumeMax), false, 0.0f);
    while (true) {
      // Moves AddAttackCutInSpeed*30 units per second, clamped so that x lands exactly on end and
      // the loop exits.
      pos.x = Mathf.Min(pos.x + SingleObject<BattleQuestParameter>.instance.AddAttackCutInSpeed * Time.deltaTime * 30f, end);

      Trans.localPosition = pos;

      if (Trans.localPosition.x == end) break;
      yield return null;
    }
    yield break;
  }

  IEnumerator UnitWait(Transform Trans, int offSet) {
    float MaxWait = SingleObject<BattleQuestParameter>.instance.AddAttackCutInWait;
    float wait = MaxWait;

    Vector3 pos = Trans.localPosition;
    pos.x = 520 * offSet + 520;
    // The snap back waits one frame after the slide stops.
    yield return null;
    Trans.localPosition = pos;
    
    FrameLight = true;
    do {
      wait -= Time.deltaTime;
      
      ChainAdd.alpha = wait / MaxWait;
      // Over AddAttackCutInWait seconds, ChainAdd fades from 1 to 0 and ChainScale grows from 1 to
      // 1+AddAttackChainEndScale. E.g. at half time: alpha 0.5, scale 1+0.5*EndScale.
      ChainScale = 1 + ((MaxWait - wait) / MaxWait * SingleObject<BattleQuestParameter>.instance.AddAttackChainEndScale);

      yield return null;
      FrameLight = false;
    }while(0<wait);

    ChainScale = 1.0f;

    ChainAdd.alpha = 0.0f;
    yield break;
  }

  IEnumerator FrameUpdate() {
    bool f_Light = false;
    while (FrameLoop) {
      // NowFrame moves by AddAttackFrameInSpeed per second; at speed 4 the frame opens fully in
      // 0.25 s.
      NowFrame = Mathf.Clamp01(NowFrame + (Time.deltaTime * SingleObject<BattleQuestParameter>.instance.AddAttackFrameInSpeed * (FrameIn ? 1.0f : -1.0f)));

      if (frameLimit < NowFrame) {
        SetGround(Vector3.zero, new Vector3(1.0f, NowFrame, 1.0f));
      } else {
        SetGround(Vector3.up * 400, Vector3.one);
      }

      if (f_Light != FrameLight) {
        BackGround.spriteName = (FrameLight) ? "UI15000_01" : "UI15000_00";
        // Runs only on a change of FrameLight, resizing the sprite to the newly assigned image.
        BackGround.MakePixelPerfect();
        f_Light = FrameLight;
      }

      yield return null;
    }
    yield break;
  }

  void OnDestroy() {
    // Leaves the background in the same parked state that FrameUpdate uses when the frame is
    // closed.
    SetGround(Vector3.up * 400, Vector3.one);

    LoopEffect = null;
    Trans = null;

    BackGround = null;
    Chain = null;
    ChainAdd = null;
    BackCenter = null;
  }

  void SetGround(Vector3 pos, Vector3 scale) {
    BackGround.cachedTransform.localPosition = ChainAdd.cachedTransform.localPosition = Chain.cachedTransform.localPosition = pos;
    BackCenter.localScale = scale;

    // Always derived from Chain's scale, so repeated calls do not compound the enlargement.
    ChainAdd.cachedTransform.localScale = Chain.cachedTransform.localScale * ChainScale;
  }
}
