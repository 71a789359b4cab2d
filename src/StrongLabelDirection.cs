/*
 * Animates a floating "+N" stat gain label. Initialize with a positive number resets the position
 * and enters IN. After delayTime seconds the label slides to finishPositionX and holds in WAIT,
 * until a FADE set from outside fades it to clear and stops it at FINISH.
 */
using UnityEngine;

public class StrongLabelDirection : MonoBehaviour {

	public enum MODE{
		NONE,
		IN,
		WAIT,
		FADE,
		FINISH
	}

	public MODE mode = MODE.NONE;
	public UILabel label;

	public Color startColor;

	public float finishPositionX;

	public float moveSpeed;
	public float waitTime;
	public float colorFadeSpeed;
	public float delayTime;

	Vector3 startPosition;
	Vector3 finishPosition;

	float time = 0;

	void Awake(){
		if(label == null){
			if(this.transform.GetComponent<UILabel>() != null){
				label = this.transform.GetComponent<UILabel>();
			}else{
				DebugManager.G_SetDebugError("NULL UILabel " + this.gameObject.name);
			}
		}
		startPosition = this.transform.localPosition;
		// The target keeps the starting y and z, so only x changes during the slide.
		finishPosition = new Vector3(finishPositionX, this.transform.localPosition.y, this.transform.localPosition.z);

	}

	public void Initialize(int _num){

		// Zero or negative gains are ignored, leaving the label in its current mode and position.
		if(_num > 0){
			this.transform.localPosition = startPosition;
			label.text = "+" + _num.ToString();
			mode = MODE.IN;
		}
	}
	
	void Update(){
		switch(mode){
		case MODE.NONE:
			break;
		case MODE.IN:
			time += Time.deltaTime;
			// OnEnable and FINISH leave the label clear, so the colour is restored on the first IN
			// frame.
			if(label.color.a == 0)
				label.color = startColor;

			if(time >= delayTime){
				this.transform.localPosition = Vector3.MoveTowards(this.transform.localPosition, finishPosition, Time.deltaTime * moveSpeed);
				// The exact comparison works because MoveTowards lands on the target once it is
				// within one step.
				if(this.transform.localPosition.x == finishPositionX){
					mode = MODE.WAIT;
				}
			}
			break;
		case MODE.WAIT:
			// The delay timer is cleared only here, so a label that reaches WAIT waits out
			// delayTime again before its next slide.
			time = 0;
			break;
		case MODE.FADE:
			label.color = Color.Lerp(label.color, Color.clear, Time.deltaTime * colorFadeSpeed);
			if(label.color.a <= 0.04f){
				mode = MODE.FINISH;
				label.color = Color.clear;
			}
			break;
		case MODE.FINISH:
			break;
		}
	}

	void OnEnable(){
		label.color = Color.clear;
	}

	void OnDestory(){
		label = null;
	}
}
