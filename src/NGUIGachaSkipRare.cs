/*
 * Shows a rarity badge with a row of star sprites, then fades out and destroys its own object.
 * Initialize picks the level-five group or the rare sprite, turns on the first _rarity stars and
 * lays them out around the first star's position. Update waits waitTime seconds, fades both sprite
 * lists, and destroys the object once the second entry of uiSpriteList is nearly transparent.
 * Disabling the object also destroys it.
 */
using UnityEngine;
using System.Collections.Generic;

public class NGUIGachaSkipRare : MonoBehaviour {

	public UISprite rareSprite;
	public Transform levelFiveTrans;

	public List<UISprite> levelFiveSprites;
	public List<UISprite> rareStar;

	public float fadeSpeed;
	public float waitTime;

	public List<UISprite> uiSpriteList;
	private float time = 0.0f;

	public void Initialize(int _rarity){		
		if(_rarity >= 5){
			levelFiveTrans.gameObject.SetActiveRecursively(true);
			rareSprite.gameObject.SetActiveRecursively(false);
		}else{
			levelFiveTrans.gameObject.SetActiveRecursively(false);
			switch(_rarity){
			case 3:
				rareSprite.spriteName = "UI20000_00";
				break;
			default:
				rareSprite.spriteName = "UI20000_01";
				break;
			}
			rareSprite.transform.localScale = new Vector3(rareSprite.sprite.outer.width, rareSprite.sprite.outer.height, 1.0f);
		}
		
		for(int i = 0; i < rareStar.Count; i++){
			rareStar[i].enabled = i < _rarity;
		}
		
		// Even counts split the stars around the centre in half-width steps: for 4 stars of width
		// w they land at w/2, -w/2, 3w/2 and -3w/2. Odd counts leave star 0 in place and pair the
		// rest: for 5 they land at w, -w, 2w and -2w.
		int l_rarity = _rarity % 2;
		float h = rareStar[0].transform.localPosition.y;
		float value = rareStar[0].transform.localScale.x;
		float w = value;
		
		switch(l_rarity){
		case 0:
			value /= 2.0f;
			for(int i = 0; i <= _rarity-1; i++){
				DebugManager.G_SetDebugLog (value);
				rareStar[i].transform.localPosition = new Vector3(value, h, -300);
				value *= -1.0f;
				if(i%2 == 1){
					value += w;
				}
			}
			break;
		case 1:
			for(int i = 1; i <= _rarity-1; i++){
				DebugManager.G_SetDebugLog (value);
				rareStar[i].transform.localPosition = new Vector3(value, h, -300);
				value *= -1.0f;
				if(i%2 == 0){
					value += w;
				}
			}
			break;
		}
	}
	
	void Update () {
		time += Time.deltaTime;
		
		if(time >= waitTime){		
			for(int i = 0;i < uiSpriteList.Count; i++){
				uiSpriteList[i].color = Color.Lerp(uiSpriteList[i].color, Color.clear, Time.deltaTime * fadeSpeed);
			}
			
			for(int i = 0;i < levelFiveSprites.Count; i++){
				levelFiveSprites[i].color = Color.Lerp(levelFiveSprites[i].color, Color.clear, Time.deltaTime * fadeSpeed);
			}
			
			if(uiSpriteList[1].color.a < 0.01f){
				Destroy(gameObject);
			} 
		}
	}

	void OnDestroy(){
		rareSprite = null;
		rareStar.Clear();
		uiSpriteList.Clear();
	}

	void OnDisable(){
		Destroy(gameObject);
	}
}
