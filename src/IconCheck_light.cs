/*
 * Keeps four icon sprites on one atlas and one sprite name, set through SelectAtlas and
 * SelectSprite, and also runs in the editor. Setting idPlus copies the first sprite name of the
 * chosen atlas into spriteName once, then clears the flag.
 */
using UnityEngine;
using System.Collections.Generic;

[ExecuteInEditMode]
public class IconCheck_light : MonoBehaviour {
	public string spriteName;
	public string atlasNum;
	
	public UISprite boxListIcon;
	public UISprite memberIcon;
	public UISprite battleIcon;
	public UISprite abilityIcon;
	public Vector3 iconScale;
	public Vector3 abilityIconScale;

	public List<UISprite> AtlasList;
	string cacheSpriteName;
	public bool noID;
	public bool idPlus;public bool idMinus;
	// Update is called once per frame
	void Update () {
		if(idPlus ==true)
		{
			// atlasNum is 1-based text: "2" reads AtlasList[1], and non-numeric text makes
			// int.Parse throw.
			spriteName = AtlasList[int.Parse(atlasNum)-1].atlas.sprites[0].name;
			idPlus = false;
		}

		if(idMinus ==true)
		{
			idMinus = false;
		}
	}
	
	public void SelectAtlas(UIAtlas SelectAtlas)
	{
		boxListIcon.atlas = memberIcon.atlas = battleIcon.atlas
			= abilityIcon.atlas = SelectAtlas;
	}
	
	public void SelectSprite(string SpriteName)
	{
		// The chained assignment also stores the name in spriteName.
		boxListIcon.spriteName = memberIcon.spriteName = battleIcon.spriteName
			= abilityIcon.spriteName =spriteName= SpriteName;
	}
	
	void OnDestroy()
	{
		spriteName = string.Empty;
		boxListIcon = null;
		memberIcon = null;
		battleIcon = null;
		abilityIcon = null;

		cacheSpriteName = string.Empty;
	}	
	
	public Vector2 boxDiff;
	public Vector2 memberDiff;
	public Vector2 battleDiff;
	public Vector2 abilitydiff;
}
