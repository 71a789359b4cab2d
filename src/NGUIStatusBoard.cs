/*
 * Shows a stat icon and a level drawn with up to four digit sprites. It shifts the number left,
 * and the whole board right, by 9 units for each step that digit falls short of four.
 */
using UnityEngine;

public class NGUIStatusBoard : MonoBehaviour
{
	public UISprite m_Status;
	public UISprite m_OneDigit;
	public UISprite m_TenDigit;
	public UISprite m_HundDigit;
	public UISprite m_ThousandDigit;
	public Transform m_NumberParent;

	public const int g_DgitMax = 4;
	public const float g_DefaultX = 13.0f;
	public const float g_DefaultPX = 40.0f;
	public const float g_MoveX = 9.0f;
	public int level;

	public void m_SetLevelValue(int _Level, e_MonsterSortType _StatusType)
	{
		level = _Level;

		// Spriteの切り替え
		switch(_StatusType)
		{
			// Sort types other than these three keep the current icon.
			case e_MonsterSortType.Hp: 		m_Status.spriteName = "UI00058_00"; break;
			case e_MonsterSortType.Attack: 	m_Status.spriteName = "UI00059_00"; break;
			case e_MonsterSortType.Defense:	m_Status.spriteName = "UI00060_00"; break;
		}

		// NumSpriteの切り替え
		int digit =	NGUIHelper.g_GetNumberSprite(m_OneDigit, m_TenDigit, m_HundDigit, m_ThousandDigit, _Level);

		Vector3 pos = m_NumberParent.localPosition;
		// 基本は(13, -333, 0)
		// PositionをdigitのxだけMOVEしたい
		pos.x = g_DefaultX - (g_DgitMax - digit) * g_MoveX;

		m_NumberParent.localPosition = pos;

		// statusBoardpos
		// default　(40, 87, -70);

		pos = transform.localPosition;
		pos.x = g_DefaultPX + (g_DgitMax - digit) * g_MoveX;

		transform.localPosition = pos;
	}
}
