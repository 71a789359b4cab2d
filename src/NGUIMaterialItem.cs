/*
 * Shows one evolution material slot. Awake hides every part, then m_SetMaterialParam shows a mask
 * when nothing is reserved, picks icon or question mark by _check, and shows the owned count.
 */
using UnityEngine;

/// <summary>
/// 연성/진화 재료 획득/미획득 연출 클래스.
/// </summary>
public class NGUIMaterialItem : MonoBehaviour
{
	public GameObject Mask;
	public GameObject qusetion;

	public GameObject item_parent;
	public UISprite item_icon;
	public UISprite block;
	public UILabel num;

    void Awake()
	{
		Mask.SetActiveRecursively(false);
		qusetion.SetActiveRecursively(false);
		item_parent.SetActiveRecursively(false);
		block.gameObject.SetActiveRecursively(false);
		num.gameObject.SetActiveRecursively(false);
	}

	public void m_SetMaterialParam(bool _enable, bool _check, int _num)
	{
		Mask.SetActiveRecursively(!_enable);
		qusetion.SetActiveRecursively(!_check);
		item_parent.SetActiveRecursively(_check);
		block.gameObject.SetActiveRecursively(_check);
		num.gameObject.SetActiveRecursively(true);
		num.text = string.Format("{0}個", _num);
		// A count below 1 shows in red; 0 gives a red 0個.
		num.color = _num < 1 ? Color.red : Color.white; 
	}

	void OnDestroy()
	{
		Mask = null;
		qusetion = null;

		item_parent = null;
		item_icon = null;
		block = null;
		num = null;
		}
}
