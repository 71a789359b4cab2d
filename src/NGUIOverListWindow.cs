/*
 * Shows the dialog that appears when the monster or item box is full. m_SetParam removes any
 * UIPanel on this object and picks the title and count text by box type. It shows the synthesis
 * button only for monster boxes. It then builds a two-part message that depends on whether the
 * count is zero and whether the current scene is the gacha scene. Finally it centres both labels
 * at fixed positions and resets every sprite colour to white.
 */
using UnityEngine;

public class NGUIOverListWindow : MonoBehaviour 
{
    /// <summary>The m_ title text.</summary>
    public UILabel m_TitleText;
    /// <summary>The m_ main text.</summary>
    public UILabel m_MainText;
    /// <summary>The m_ box list type.</summary>
    public e_BoxListType m_BoxListType;
    /// <summary>The m_n GUI scale anim.</summary>
    public NGUIScaleAnim m_nGUIScaleAnim;
	SceneManager sceneManager;

	private void Awake()
	{
		// The scale animation is initialised in Awake, before any m_SetParam call.
		m_nGUIScaleAnim.Initialize(true);
		sceneManager = SingleObject<SceneManager>.instance;
	}
	
	/// <summary>
	/// パラメータセット.
	/// </summary>
	/// <param name="_BoxListType">Box list type.</param>
	/// <param name="_count">Count.</param>
	public void m_SetParam(e_BoxListType _BoxListType, int _count)
    {
		//Destroy
		if (GetComponent<UIPanel>() != null)
		{
			Object.Destroy(GetComponent<UIPanel>());
		}

		string _titleText = string.Empty;
		string _mainText = string.Empty;
        string _countText = string.Empty;

        m_BoxListType = _BoxListType;

		// The child named "SynthesisButton" must exist; for box types outside the two cases below,
		// it is left untouched and the title stays empty.
		Transform m_syntButton = transform.FindChild ("SynthesisButton");
		switch (m_BoxListType)
		{
		    case e_BoxListType.MonsterBox:
		        _titleText	= "魔物";
				// NGUI colour tags draw the count in red and the unit after it in white.
				_countText = string.Format("[ff0000] {0} [ffffff]匹", _count);
				m_syntButton.gameObject.SetActiveRecursively (true);
				break;
		    case e_BoxListType.ItemBox:
		        _titleText	= "素材";
				_countText = string.Format("[ff0000] {0} [ffffff]個", _count);
				m_syntButton.gameObject.SetActiveRecursively (false);
				break;
		}
		
		m_TitleText.text	= string.Format("{0}欄位已到達上限", _titleText);
		m_TitleText.pivot   = UIWidget.Pivot.Center;
		m_TitleText.transform.localPosition = new Vector3(0.0f, 75.0f, -100.0f);
		
		DebugManager.G_SetDebugLog(_countText);

        // A zero count gives the plain "box is full" wording. Any other count puts the type and
        // count text before the "over the limit" wording. The scene then picks the gacha or stage
        // ending.
        if (_count == 0)
        {
            if (sceneManager.m_PlayScene == e_Scene.SceneGacha)
            {
                _mainText = string.Format("{0}欄位已到達上限，\n無法進行轉蛋。", _titleText,_countText);
            }
            else
            {
                _mainText = string.Format("{0}欄位已到達上限，\n無法開啟關卡。", _titleText, _countText);
            }
        }
        else
        {
            if (sceneManager.m_PlayScene == e_Scene.SceneGacha)
            {
                _mainText = string.Format("{0}{1}超出欄位上限，\n無法進行轉蛋。", _titleText,_countText);
            }
            else
            {
                _mainText = string.Format("{0}{1}超出欄位上限，\n無法開啟關卡。", _titleText, _countText);
            }
        }

		// Only monster boxes get the synthesis suggestion in the closing line; other types insert
		// an empty string there.
		_mainText += string.Format ("\n請擴充欄位，{0}或出售物品騰出空位。", (m_BoxListType == e_BoxListType.MonsterBox) ? "合成\uEEBD" : string.Empty);

		m_MainText.text		= _mainText;
		m_MainText.pivot    = UIWidget.Pivot.Center;
		m_MainText.transform.localPosition = new Vector3(0.0f, -8.0f, -100.0f);

        // Every child sprite is forced to white, so any tint left from earlier use is removed.
        foreach (UISprite item in GetComponentsInChildren<UISprite>())
        {
            item.color = Color.white;
        }
    }

	private void OnDestroy()
	{
		m_TitleText = null;
		m_MainText = null;
		m_nGUIScaleAnim = null;
	}
}
