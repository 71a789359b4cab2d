/*
 * A singleton navigator balloon that grows from zero scale when initialized, shows its messages
 * one button press at a time, then shrinks back to zero. On finishing, it notifies a target object
 * by SendMessage. One Initialize overload steps through a list; the other shows a single text with
 * no steps left. Update drives the scale by mode, and ButtonCallBack advances messages or starts
 * the END mode.
 */
using System.Collections.Generic;
using UnityEngine;

public class NGUINaviCharacter : SingleObject<NGUINaviCharacter> {

	public enum MODE : int	{
		START = 0 ,	//最初にスケールを0から指定のスケールへ徐々に
		WAIT,		// 動作を停止、入力待ち
		END,		// 終わる、スケールを0まで小さくする
		FINISH ,	// 制御を離す
	}
	
	public enum SCALETYPE : int {
		Lerp ,
		MoveTowards ,
	}
	
	public MODE mode ;
	public SCALETYPE scaleType ;
	
	
	// 拡大速度
	public float scalingSpeed ;
	
	public UILabel naviMessageLabel ;
	public UIButtonMessage button ;
	public UISprite buttonSprite ;
	
	public List<string> messageList ;
	/// <summary>
	/// Number of messages still to show after the current one; the button ends the navigation when
	/// it reaches 0.
	/// </summary>
	private int messageCount = 0 ;// リストの数
	private int messageIdx = 0 ; // リストのIndex用
	
	// SendMessage用
	private GameObject sendTarget ;
	private string sendFuntcion ;
	

	/// <summary>
	/// _messageList must be non-null with at least one entry, since the first message is shown at
	/// once. The inspector list must also exist because it is cleared when a different list is
	/// passed.
	/// </summary>
	public void Initialize( GameObject _delegate = null , string _functionName = "" ,List<string> _messageList = null) {
		mode = MODE.START ;
		messageIdx = 0 ;
		transform.localScale = new Vector3( 0f, 0f, 1f);
		
		if( messageList != _messageList ) messageList.Clear() ;
		messageList = _messageList ;
		naviMessageLabel.text = messageList[0] ;
		messageCount = _messageList.Count - 1 ;
		buttonSprite.spriteName = "UI27025_00" ;
		
		sendTarget = _delegate ;
		sendFuntcion = _functionName ;
		
	}
	
	// フェード無しで使う時用
	public void Initialize( GameObject _delegate = null , string _functionName = "" , string _messageText = "未輸入") {
		mode = MODE.START ;
		messageIdx = 0 ;
		transform.localScale = new Vector3( 0f, 0f, 1f);
		
		naviMessageLabel.text = _messageText ;
		messageCount = 0 ;
		buttonSprite.spriteName = "UI27026_00" ;
		
		sendTarget = _delegate ;
		sendFuntcion = _functionName ;
	
	}
	
	/// <summary>
	/// START scales toward one, easing in with Lerp or at a fixed rate with MoveTowards. END always
	/// shrinks at a fixed rate with MoveTowards, whichever scale type is set.
	/// </summary>
	void Update() {
		switch(mode){
		case MODE.START:
			switch(scaleType){
			case SCALETYPE.Lerp:
				 transform.localScale =
					Vector3.Lerp(transform.localScale, Vector3.one , Time.deltaTime * scalingSpeed);
				
				break ;
				
			case SCALETYPE.MoveTowards:
				 transform.localScale =
					Vector3.MoveTowards(transform.localScale, Vector3.one , Time.deltaTime * scalingSpeed);
				break ;
			}
			break;
			
		case MODE.WAIT:
			break;
			
		case MODE.END:
			switch(scaleType){
			case SCALETYPE.Lerp:
				 transform.localScale =
					Vector3.MoveTowards(transform.localScale, Vector3.zero , Time.deltaTime * scalingSpeed);
				break;
				
			case SCALETYPE.MoveTowards:
				 transform.localScale =
					Vector3.MoveTowards(transform.localScale, Vector3.zero , Time.deltaTime * scalingSpeed);
				break;
			}
			
			// Snapping to zero and switching to FINISH makes the finish callback fire only once.
			if( transform.localScale.x <= 0.01 ){
				transform.localScale = Vector3.zero ;
				mode = MODE.FINISH ;
				
				if( sendTarget != null ) sendTarget.SendMessage( sendFuntcion , SendMessageOptions.DontRequireReceiver ) ; 
			}
			break;
			
		}
	}
	
	// buttonの機能。
	// 1.メッセージリストを逐次再生1回押すと1ステップ進む
	// 2 messageCountが0になったらEndMode
	private void ButtonCallBack() {
		if( messageCount != 0 ){
			if( sendTarget != null ) sendTarget.SendMessage( sendFuntcion , SendMessageOptions.DontRequireReceiver ) ; // メッセージリストをカウント毎に再生
			
			messageIdx ++ ; // メッセージリストの番号
			naviMessageLabel.text = messageList[messageIdx] ; // navi名のLabelを逐次書き換え
			messageCount -- ; //メッセージリストのカウントタウン
			
			if ( messageCount == 0 ){
				buttonSprite.spriteName = "UI27026_00" ; // ボタンを決定型のSpriteに
			}
			
		}else{
			mode = MODE.END ;
		}
	}
	
	
	// プログラム終了時に明示的に参照をクリアしておく
	void OnDestory() {
		naviMessageLabel = null ;
		button = null;
		buttonSprite  = null ;
		messageList.Clear() ;
		
		sendTarget = null ;
		sendFuntcion = string.Empty ;
		
	}
}
