/*
 * Works in the editor as well as in play mode. While chack is set, it applies the monster whose id
 * is monster_id to four icon sprites. Each sprite takes the unique id as its sprite name, a shared
 * scale, and a base offset plus that monster's offset from master data. The resulting offsets are
 * copied into the Diff fields, and cache_id stops the work from repeating until the id changes.
 */
using UnityEngine;

[ExecuteInEditMode]
public class IconCheck : MonoBehaviour {
	public int monster_id = 1;
	int cache_id;
		
	public UISprite boxListIcon;
	public UISprite memberIcon;
	public UISprite battleIcon;
	public UISprite abilityIcon;
	public Vector3 iconScale;
	public Vector3 abilityIconScale;
	
	public Vector2 boxDiff;
	public Vector2 mamberDiff;
	public Vector2 battleDiff;
	
	public bool chack;

	private MasterMonsterData mosterData;
	void Awake ()
	{
		//　モンスター情報マスタクラス
		mosterData	=	new MasterMonsterData();
	}
	// Update is called once per frame
	void Update () {
		if(!chack)
			return;
		// cache_id starts at 0 and monster_id at 1, so the first enabled frame applies the icons.
		if(monster_id == cache_id) return;
		MasterMonsterData.s_Monster data = mosterData.m_GetMonsterData(monster_id);
		
		boxListIcon.spriteName = data.unique_id.ToString();
		boxListIcon.transform.localScale = iconScale;
		boxListIcon.transform.localPosition = new Vector3(0+data.list_icon_x, 14+data.list_icon_y, -100);

		memberIcon.spriteName = data.unique_id.ToString();
		memberIcon.transform.localScale = iconScale;
		memberIcon.transform.localPosition = new Vector3(0+data.member_icon_x, 20+data.member_icon_y, -100);

		battleIcon.spriteName = data.unique_id.ToString();
		battleIcon.transform.localScale = iconScale;
		battleIcon.transform.localPosition = new Vector3(0+data.battle_icon_x, -10+data.battle_icon_y, -100);

		
		abilityIcon.spriteName = data.unique_id.ToString();
		abilityIcon.transform.localScale = abilityIconScale;
		abilityIcon.transform.localPosition = new Vector3(0+data.ability_icon_x, 0+data.ability_icon_y, 0);
		
		boxDiff.x = boxListIcon.transform.localPosition.x;
		// Subtracting the base 14 recovers list_icon_y: an offset of 5 gives y 19 and a diff of 5.
		// Battle adds 10 to undo its base of -10.
		boxDiff.y = boxListIcon.transform.localPosition.y - 14;
		mamberDiff.x = memberIcon.transform.localPosition.x;
		mamberDiff.y = memberIcon.transform.localPosition.y - 20;		
		battleDiff.x = battleIcon.transform.localPosition.x;
		battleDiff.y = battleIcon.transform.localPosition.y + 10;		
		
		if(monster_id != cache_id)
		{
			cache_id = monster_id;
		}
	}
	
	void OnDestroy()
	{
		boxListIcon = null;
		memberIcon = null;
		battleIcon = null;
		abilityIcon = null;
		
		mosterData	=	null;
		
	}	
}
