/*
 * Plays the "add" stamp effect on a level-up badge. Initialize shows both sprites and starts
 * SCALING, then Update runs one of two sequences each frame, chosen by type. For Level, the add
 * sprite grows toward twice its size while fading, then parks in WAIT until another component sets
 * FADE, after which the base sprite fades out to FINISH. For AbilityLebel, each scaling pass
 * advances the ability number sprite by one and lowers the shown AP, repeating for abilityUpCount
 * passes before the base sprite starts pulsing. OnDisable puts everything back to NONE.
 */
using UnityEngine;

public class StrongAddSprite : MonoBehaviour {

	public enum MODE{
		NONE,
		SCALING,
		WAIT,
		FADE,
		FINISH
	}

	public enum TYPE{
		Level,
		AbilityLebel
	}

	public TYPE type;
	public MODE mode;	

	public UISprite addSprite; // Addの部分
	public UISprite baseSprite; // Lebelの部分

	public float scalingSpeed;
	public float addSpriteFadeSpeed;
	public float baseSpriteFadeSpeed;

	public float waitTime;

	public UISprite abilityNumSprite;
	public NGUILevelBoard apLevel;


	Vector3 addSpriteStartScale;
	Vector3 addSpriteFinishScale;

	public float turnStlength = 1.0f;
	float strength;
	float alpha;

	string cacheAbiltySpriteName;

	int abilityUpCount;
	int abilitySpriteNum;

	bool abilistySpriteChangeFlag;

	int needAP;

	void Awake(){
		if(addSprite == null){
			if(this.transform.Find("add").GetComponent<UISprite>() != null){
				addSprite = this.transform.Find("add").GetComponent<UISprite>();
			}else{
				DebugManager.G_SetDebugError("NULL AddSprite " + this.gameObject.name);
			}
		}
		if(baseSprite == null){
			if(this.transform.Find("base").GetComponent<UISprite>() != null){
				baseSprite = this.transform.Find("base").GetComponent<UISprite>();
			}else{
				DebugManager.G_SetDebugError("NULL AddSprite " + this.gameObject.name);
			}
		}

		addSpriteStartScale = addSprite.transform.localScale;
		// The target scale is double in x and y, with z fixed at 1; Initialize and OnDisable
		// return to the start scale captured here.
		addSpriteFinishScale = new Vector3(addSpriteStartScale.x * 2, addSpriteStartScale.y * 2, 1);

		// Both sprites stay hidden until Initialize makes them white.
		addSprite.color = Color.clear;
		baseSprite.color = Color.clear;
	}

	public void Initialize(int _abilityUpCount = 0, int _needAP = 0){
		baseSprite.color = Color.white;
		addSprite.color = Color.white;
		addSprite.transform.localScale = addSpriteStartScale;
		alpha = 1;
		strength = 1;
		mode = MODE.SCALING;

		abilityUpCount = _abilityUpCount;
		needAP = _needAP;
	}

	void Update(){
		switch(type){
		case TYPE.Level:
			LevelUp ();
			break;
		case TYPE.AbilityLebel:
			AbilityLevelUp ();
			break;
		}
	}

	void LevelUp(){
		switch(mode){
		case MODE.NONE:
			break;
		case MODE.SCALING:
			addSprite.transform.localScale = Vector3.Lerp(addSprite.transform.localScale, addSpriteFinishScale, Time.deltaTime * scalingSpeed);
			addSprite.color = Color.Lerp(addSprite.color, Color.clear, Time.deltaTime * addSpriteFadeSpeed);
			// Lerp with a per-frame factor only approaches clear and never reaches it, so the 0.04
			// alpha threshold ends the phase and then snaps the colour to fully clear.
			if(addSprite.color.a <= 0.04f){
				addSprite.color = Color.clear;
				mode = MODE.WAIT;
			}
			break;
		// Nothing in this class leaves WAIT; StrongDetailDirection moves it on to FADE.
		case MODE.WAIT:
			break;
		case MODE.FADE:
			baseSprite.color = Color.Lerp(baseSprite.color, Color.clear, Time.deltaTime * baseSpriteFadeSpeed);
			if(baseSprite.color.a <= 0.04f){
				mode = MODE.FINISH;
				baseSprite.color = Color.clear;
			}
			break;
		case MODE.FINISH:
			break;
		}
	}

	void AbilityLevelUp(){
		switch(mode){
		case MODE.NONE:
			break;
		case MODE.SCALING:
			// The flag lets the number change once per pass, and a sprite name ending in _05 stops
			// any further increase.
			if(!abilistySpriteChangeFlag && (abilityNumSprite.spriteName != "UI90001_05")){
				needAP--;
				// The prefix UI90001_0 is nine characters long, so Substring(9) is the trailing
				// digit: UI90001_03 parses to 3 and becomes UI90001_04.
				abilitySpriteNum = int.Parse(abilityNumSprite.spriteName.Substring(9)) + 1;
				cacheAbiltySpriteName = "UI90001_0" + abilitySpriteNum;
				abilityNumSprite.spriteName = cacheAbiltySpriteName;
				// Resizes the number sprite to the size of its new atlas entry.
				abilityNumSprite.transform.localScale = new Vector3(abilityNumSprite.sprite.inner.width, abilityNumSprite.sprite.inner.height, 1);
				apLevel.m_SetLevelValue(needAP ,99999, 2);
				abilistySpriteChangeFlag = true;
			}
			addSprite.transform.localScale = Vector3.Lerp(addSprite.transform.localScale, addSpriteFinishScale, Time.deltaTime * scalingSpeed);
			addSprite.color = Color.Lerp(addSprite.color, Color.clear, Time.deltaTime * addSpriteFadeSpeed);
			if(addSprite.color.a <= 0.04f){
				abilityUpCount--;
				// Each pass counts down abilityUpCount and restarts the stamp. With a starting
				// count of 0, the first decrement gives -1, so passes continue until the _05
				// sprite is reached.
				if(abilityUpCount != 0 && (abilityNumSprite.spriteName != "UI90001_05")){
					addSprite.transform.localScale = addSpriteStartScale;
					addSprite.color = Color.white;
					abilistySpriteChangeFlag = false;
				}else{
					addSprite.color = Color.clear;
					mode = MODE.FINISH;
				}
			}
			break;
		case MODE.FINISH:
			strength += Time.deltaTime * turnStlength;
			// Alpha is the absolute value of sin of a value that starts at 1 and grows by
			// turnStlength per second. The base therefore pulses between 0 and 1 with a period of
			// π / turnStlength seconds, and the first frame shows about 0.84.
			alpha = Mathf.Sin(strength);
			if(alpha <= 0){
				alpha = alpha * -1;
			}
			baseSprite.color = new Color(1,1,1,alpha);
			break;
		}
	}

	/// <summary>
	/// Resets to the hidden NONE state so the next Initialize starts again from the original scale.
	/// </summary>
	void OnDisable(){
		abilistySpriteChangeFlag = false;
		addSprite.color = Color.clear;
		baseSprite.color = Color.clear;
		addSprite.transform.localScale = addSpriteStartScale;
		alpha = 1;
		strength = 1;
		mode = MODE.NONE;
	}

	void OnDestory(){
		addSprite = null;
		baseSprite = null;
		abilityNumSprite = null;
		apLevel = null;
		cacheAbiltySpriteName = string.Empty;
	}
}
