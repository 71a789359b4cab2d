/*
 * A singleton tutorial arrow that, once initialized, slides back and forth between its start point
 * and a target point. While it moves, it fades the alpha of a set of target labels and sprites as
 * the arrow nears the target. Initialize resets the previous targets to white, takes the new
 * target lists, rotates the arrow toward the target and records the squared start distance used as
 * the fade reference. Update switches between GO and BACK at each end. OnDisable stops the motion
 * and returns the targets to white.
 */
using System.Collections.Generic;
using UnityEngine;

public class NGUINaviArrow : SingleObject<NGUINaviArrow> {

	public enum ARROWMODE : int{
		GO,
		BACK,
	}
	
	public List<UILabel> targetLabels ; // 矢印でさすターゲットのパーツたち
	public List<UISprite> targetSprites ; // 矢印でさすターゲットのパーツたち
	/// <summary>
	/// Local position the arrow travels to before turning back.
	/// </summary>
	public Vector3 pointTarget ; // 矢印がさすターゲットのPos
	
	private ARROWMODE arrowMode = ARROWMODE.GO ;
	public float arrowSpeed ; // 矢印が行ったりきたりする速さ
	private Vector3 startPosition ; // 矢印が位置する始点。矢印は始点から動かない。
	private Vector3 tempDistance ; // 計算のため用
	private float distance ; // 矢印とターゲットの距離
	/// <summary>
	/// Squared distance at Initialize; alpha is measured against it.
	/// </summary>
	private float distanceMax ; 
	private float alpha ; // calculated next to distance
	private bool startFlag = false ; // 実行
	public bool isFinish = false ;
	
	/// <summary>
	/// Parent captured in Awake so ParentBack can return the arrow after ParentChange.
	/// </summary>
	private Transform startParent ; // yajirushiのPrentを取っておく
	
	void Awake() {
		startParent = transform.parent ;
	}
	
	/// <summary>
	/// Activates the arrow and makes _startPos the fixed return point. Target lists passed as null
	/// leave the arrow with the just-cleared lists, so no targets fade.
	/// </summary>
	public void Initialize( Vector3 _startPos , Vector3 _pointTarget , float _arrowSpeed = 10f ,List<UILabel> _targetLabels = null , List<UISprite> _targetSprites = null ) {
		gameObject.SetActiveRecursively(true);
		
		transform.localPosition = _startPos ;
		pointTarget = _pointTarget ;
		
		arrowSpeed = _arrowSpeed ;
		
		if( targetSprites.Count != 0 ){
			for( int i = 0 ; i <= targetSprites.Count - 1 ; i ++ ){
				if(targetSprites[i] != null)
					targetSprites[i].color = Color.white ;
			}
		}
		if( targetLabels.Count != 0 ){
			for( int i = 0 ; i <= targetLabels.Count - 1 ; i ++ ){
				targetLabels[i].color = Color.white ;
			}
		}
		targetLabels.Clear() ;
		targetSprites.Clear() ;
		if( _targetSprites != null ){
			targetSprites = _targetSprites ;
		}
		if( _targetLabels != null ){
			targetLabels = _targetLabels ;
		}
		
		// 矢印が末端に行った時にTOPに戻る始点。
		startPosition = transform.localPosition ;
	
		// Atan2 of the start-minus-target offset is converted from radians to degrees and negated
		// to rotate about z toward the target; a target straight below the start gives 0 degrees.
		transform.rotation = Quaternion.AngleAxis(Mathf.Atan2(startPosition.x - pointTarget.x , startPosition.y - pointTarget.y) * 57.29578f * -1 , Vector3.forward ) ;
		tempDistance = pointTarget - transform.localPosition ;
		distance = tempDistance.sqrMagnitude;
		distanceMax = distance ;
		startFlag = true ;

	}
	
	void Update() {
		// Runs only after Initialize has set startFlag and until OnDisable clears it.
		if( startFlag == true && targetSprites != null ){
			// ターゲットへの距離。矢印の色を変化させる目的
			
			tempDistance = pointTarget - transform.localPosition ;
			// Squared distance is taken before this frame's move, so the fade trails the arrow by
			// one frame.
			distance = tempDistance.sqrMagnitude;


			
			switch (arrowMode){
			case ARROWMODE.GO:
				transform.localPosition = Vector3.MoveTowards(transform.localPosition	, pointTarget , Time.deltaTime * arrowSpeed) ;
				
				if (transform.localPosition == pointTarget){
					arrowMode = ARROWMODE.BACK ;
				}
				break;
				
			case ARROWMODE.BACK:
				transform.localPosition = Vector3.MoveTowards(transform.localPosition,  startPosition, Time.deltaTime * arrowSpeed) ;
				
				if (transform.localPosition == startPosition){
					arrowMode = ARROWMODE.GO ;
				}
				break;
			}

			// Alpha is 1 minus squared distance over the squared start distance: 0 at the start
			// and 1 at the target. Halfway, the squared distance is a quarter, giving 0.75.
			alpha = 1 - distance / distanceMax ;
				// targetがLableだった時
			if( targetLabels.Count != 0 ){
				for( int i = 0 ; i <= targetLabels.Count - 1 ; i ++ ){
					targetLabels[i].color = new Color( 1f , 1f , 1f , alpha) ;
				}
			}
			// targetがSpriteだった時
			if( targetSprites.Count != 0 ){
				for( int i = 0 ; i <= targetSprites.Count - 1 ; i ++ ){
					if(targetSprites[i] != null)
						targetSprites[i].color = new Color( 1f , 1f , 1f , alpha) ;
				}
			}

			// While the first sprite's parent button is pressed, every target sprite takes that
			// button's pressed colour instead of the fade alpha.
			if( targetSprites.Count >= 1 && targetSprites[0].transform.parent.GetComponent<NGUIButtonColor>() != null && targetSprites[0].transform.parent.GetComponent<NGUIButtonColor>().onPress  ){
				for(int i = 0 ; i < targetSprites.Count ; i++ ){
					// ボタンが押されてたら
					targetSprites[i].color = targetSprites[i].transform.parent.GetComponent<NGUIButtonColor>().pressdColor ;
				}
			}
			
			// ターゲットが最後隠したいみたいだったときは
			if( isFinish && targetSprites.Count >= 1 && targetSprites[0] != null && targetSprites[0].transform.parent.GetComponent<NGUIButtonColor>().onPress ){
				targetSprites[0].color = targetSprites[0].transform.parent.GetComponent<NGUIButtonColor>().pressdColor ;
			}
		}
	}
	
	/// <summary>
	/// After this, re-enabling the object does not move the arrow again until Initialize is called.
	/// </summary>
	void OnDisable() {
		// 実行を終える。再表示されても動かなくなる
		startFlag = false ;
		if( targetSprites.Count != 0 ){
			for( int i = 0 ; i <= targetSprites.Count - 1 ; i ++ ){
				targetSprites[i].color = Color.white ;
			}
		}
		if( targetLabels.Count != 0 ){
			for( int i = 0 ; i <= targetLabels.Count - 1 ; i ++ ){
				targetLabels[i].color = Color.white ;
			}
		}
	}
	
	public void ParentChange( Transform _parent ){
		transform.parent = _parent ;
	}
	public void ParentBack(){
		transform.parent = startParent ;
	}
	
	void OnDestory() {
		targetLabels.Clear() ;
		targetSprites.Clear() ;

		startParent = null ;
	}
}
