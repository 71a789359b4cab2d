/*
 * Moves a tutorial arrow back and forth between its starting local position and pointTarget at
 * arrowSpeed units per second. The arrow is rotated to point toward the target, and every listed
 * label and sprite fades in as it nears the target. Start captures the initial position and then
 * sets startFlag; Update does nothing before that.
 */
using UnityEngine;
using System.Collections.Generic;

public class NGUITutorialArrow : MonoBehaviour
{

    public enum ARROWMODE
    {
        GO,
        BACK,
    }
    public List<UILabel> targetLabels;
    public List<UISprite> targetSprites;
    public Vector3 pointTarget;
    public float arrowSpeed;

    private ARROWMODE arrowMode;
    private Vector3 startPosition;
    private Vector3 tempDistance;
    private float distance;
    private float distanceMax;
    private float alpha;

	private bool startFlag = false;

    private void Initialize(Vector3 _startPos,Vector3 _pointTarget,float _arrowSpeed)
    {
        transform.localPosition = _startPos;
        pointTarget = _pointTarget;
        arrowSpeed = _arrowSpeed;

        startPosition = transform.localPosition;

        // The angle is the atan2 of the x and y offsets from target to start, converted to
        // degrees, negated and applied about the z axis. A target directly below the start gives
        // 0, so no rotation.
        transform.rotation = Quaternion.AngleAxis(Mathf.Atan2(startPosition.x - pointTarget.x,startPosition.y - pointTarget.y) * (180.0f / Mathf.PI) * -1.0f,Vector3.forward);

        tempDistance = pointTarget - transform.localPosition;

        distance = tempDistance.sqrMagnitude;
        // distanceMax is the squared start-to-target distance and serves as the reference for the
        // fade.
        distanceMax = distance;
    }

    private void Start()
    {
        Initialize(transform.localPosition, pointTarget, arrowSpeed);
        startFlag = true;
    }

    private void Update()
    {
		if(startFlag){
			tempDistance = pointTarget - transform.localPosition;

			distance = tempDistance.sqrMagnitude;

			switch(arrowMode){
			case ARROWMODE.GO:
				// MoveTowards lands exactly on the target instead of overshooting, so the equality
				// check below does switch direction.
				transform.localPosition = Vector3.MoveTowards(transform.localPosition, pointTarget, (Time.deltaTime * arrowSpeed));
				
				if(transform.localPosition == pointTarget){
					arrowMode = ARROWMODE.BACK;
				}
				break;
			case ARROWMODE.BACK:
				transform.localPosition = Vector3.MoveTowards(transform.localPosition, startPosition, (Time.deltaTime * arrowSpeed));
				
				if(transform.localPosition == startPosition){
					arrowMode = ARROWMODE.GO;
				}
				break;
			}

			// distance was measured before this frame's move, and both values are squared, so
			// alpha grows with the square of progress: halfway there gives 1 - 0.25 = 0.75.
			alpha = 1.0f - distance / distanceMax;
			if(targetLabels.Count != 0){
				for(int i = 0;i <= targetLabels.Count - 1;i++){
					targetLabels[i].color = new Color(1.0f,1.0f,1.0f,alpha);
				}
			}

			if(targetSprites.Count != 0){
				for(int i = 0;i <= targetSprites.Count - 1;i++){
					targetSprites[i].color = new Color(1.0f,1.0f,1.0f,alpha);
				}
			}

		}
    }

    void OnDestory()
    {
        targetLabels.Clear();
        targetSprites.Clear();
    }
}
