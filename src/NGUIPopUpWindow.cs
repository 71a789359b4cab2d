/*
 * Shows a modal NGUI message box with a subhead, body text and one to three buttons, sized to fit
 * its text and opened and closed with a scale animation. Initialize fills the labels and measures
 * the text to stretch the middle section. It pins the header, button row and edge pieces to that
 * section, collapses the window to zero scale, stores an optional SendMessage callback, lays out
 * the buttons through TypeSelect and starts the opening animation. Closing waits for NGUIScaleAnim
 * to report Stop before it fires the callback and hides the window and its mask. OnDisable
 * restores the label pivot and positions that TypeSelect type 4 changes.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

// Layout codes of NGUIPopUpWindow.TypeSelect: MESSAGE has one button, SELECT two (yes/no).
public static class E_DIALOG_TYPE
{
	public const int MESSAGE = 0;
	public const int SELECT = 2;
}

public class NGUIPopUpWindow : MonoBehaviour {
	public Transform m_topWindow;
	public Transform m_subHeadWindow;
	public Transform m_buttonWindow;
	public Transform m_bottomWindow;
	public Transform m_windowMiddleSubRoot;
	public Transform m_button00;
	public Transform m_button01;
	public Transform m_button02;
	
	public UISprite m_middleCenterSprite;
	public UISprite m_bottomOneSprite;
	public UISprite m_topOneSprite;
	public UISprite m_mask;
	
	public UILabel m_text;
	public UILabel m_textLeft;
	public UILabel m_subHead;
	
	public NGUIScaleAnim m_nguiScaleAnim;
	public Transform m_rootCamera;
	public UIButtonMessage uiButtonMessage;
	
	private SceneManager scenemanager;
	/// <summary>
	/// Height of the visible body label in relative units, used as the vertical scale of the middle
	/// section so that the section grows with the text.
	/// </summary>
	private float textLinage;
	
	/// <summary>
	/// Target and method name for the SendMessage sent after the close animation; Awake clears both
	/// and each Initialize call replaces them.
	/// </summary>
	private GameObject m_Delegate;
	private string m_CallbackFunction;
	
	void Awake(){
		m_Delegate = null;
		m_CallbackFunction = null;
		
		// When no root camera is assigned in the inspector, it is looked up by path under this
		// object's root; Initialize divides by its x scale, so it must exist by then.
		if( !m_rootCamera ){
			m_rootCamera = transform.root.Find( "SceneManager/SceneObjectLayer" );
		}
					
		// The window and its mask start hidden and are shown only by Initialize.
		gameObject.SetActiveRecursively(false);
		m_mask.gameObject.SetActiveRecursively(false);
	}
		
	public void Initialize(string _subHead, string _text, GameObject _delegate = null, string _callback = null, int _type = 0) {
		// The window is activated first so that its labels and sprites are active before their
		// text and bounds are read below.
		gameObject.SetActiveRecursively(true);
		scenemanager = SingleObject<SceneManager>.instance;
		
		m_subHead.text = _subHead;
		
		//---リンク機能のため、2パターンを表示
		m_text.gameObject.SetActiveRecursively(true);
		m_textLeft.gameObject.SetActiveRecursively(true);
		
		// Only one body label stays visible: the centred m_text when its pivot is Center,
		// otherwise m_textLeft, which then receives the text.
		if( m_text.pivot == UIWidget.Pivot.Center ){
			m_text.gameObject.SetActiveRecursively( true );
			m_textLeft.gameObject.SetActiveRecursively( false );
			m_text.text = _text;
		}
		else{
			m_text.gameObject.SetActiveRecursively( false );
			m_textLeft.gameObject.SetActiveRecursively( true );
			m_textLeft.text = _text;
		}
		
		// Cancels the root camera scale so the window's local units match screen units; for
		// example a root x scale of 0.0025 gives 400 here.
		float cameraScale = 1.0f / m_rootCamera.localScale.x;
		transform.localScale = new Vector3(cameraScale, cameraScale, cameraScale);
		
		if( m_text.pivot == UIWidget.Pivot.Center ){
			textLinage = m_text.relativeSize.y;
		}
		else{
			textLinage = m_textLeft.relativeSize.y;
		}
		
		// Stretching only Y of the middle root makes the middle sprite follow the text height, for
		// example twice as tall for a textLinage of 2.
		m_windowMiddleSubRoot.localScale = new Vector3(1,textLinage,1);
		
		// Absolute bounds are assigned directly as local positions: the subhead goes 0.5 below the
		// top edge of the stretched middle sprite and the button row 0.5 above its bottom edge.
		Bounds Tukaimakuro = NGUIMath.CalculateAbsoluteWidgetBounds(m_middleCenterSprite.transform);
		m_subHeadWindow.transform.localPosition = new Vector3(0,Tukaimakuro.max.y-0.5f,0);
		m_buttonWindow.transform.localPosition = new Vector3(0,Tukaimakuro.min.y+0.5f,0);
		
		
		Bounds hikari = NGUIMath.CalculateAbsoluteWidgetBounds(m_bottomOneSprite.transform);
		Bounds hikariMan = NGUIMath.CalculateAbsoluteWidgetBounds(m_topOneSprite.transform);
		
		// The bottom and top caps are placed 0.5 inside the outer edges of their own sprites.
		m_bottomWindow.transform.localPosition = new Vector3(0,hikari.min.y+0.5f,0);
		m_topWindow.transform.localPosition = new Vector3(0,hikariMan.max.y-0.5f,0);
		
		// Zero scale hides the window until NGUIScaleAnim grows it. This step must follow the
		// bounds measurements above, which would otherwise all collapse to the origin.
		transform.localScale = Vector3.zero;

		// A non-null _callback needs a non-null _delegate, because m_CloseWindow calls SendMessage
		// on it without a check.
		m_Delegate = _delegate;
		m_CallbackFunction = _callback;

		// Type 0 (E_DIALOG_TYPE.MESSAGE) and any value not handled in TypeSelect give one centred
		// button; 2 gives two buttons, 3 gives three, and 4 gives a split two-label text with two
		// buttons.
		TypeSelect( _type );
		
		StartCoroutine(m_OpenWindow());
	}
	
	/// <summary>
	/// Shows the mask and sets the animation to In; the coroutine yields once and does not wait for
	/// the animation to finish.
	/// </summary>
	IEnumerator m_OpenWindow(){
		this.m_mask.gameObject.SetActiveRecursively(true);
		
		e_AnimAction action = e_AnimAction.In;
		m_nguiScaleAnim.AnimAction = action;
		yield return action;
	}
	
	/// <summary>
	/// Polls every frame until NGUIScaleAnim sets its state to Stop, so the callback runs only
	/// after the window has finished shrinking; the window and mask are hidden last.
	/// </summary>
	IEnumerator m_CloseWindow(){
		m_nguiScaleAnim.AnimAction = e_AnimAction.Out;
		while( m_nguiScaleAnim.AnimAction != e_AnimAction.Stop ){
			yield return null;
		}
		
		if( m_CallbackFunction != null ){
			m_Delegate.SendMessage( m_CallbackFunction );
		}
		
		gameObject.SetActiveRecursively(false);
		m_mask.gameObject.SetActiveRecursively(false);
	}
	
	/// <summary>
	/// Closes and then sends the stored callback; Button01CallBack closes the same way but sends
	/// nothing.
	/// </summary>
	public void Button00CallBack()
	{
		StartCoroutine( m_CloseWindow() );
	}

	/// <summary>
	/// Returns an enumerator, so the close animation and hiding run only while the enumerator is
	/// iterated as a coroutine.
	/// </summary>
	public IEnumerator Button01CallBack()
	{
		m_nguiScaleAnim.AnimAction = e_AnimAction.Out;
		while( m_nguiScaleAnim.AnimAction != e_AnimAction.Stop ){
			yield return null;
		}
		
		gameObject.SetActiveRecursively(false);
		m_mask.gameObject.SetActiveRecursively(false);
		yield break;
	}
	
	public void Button02CallBack(){
		
	}
	
	/// <summary>
	/// Activates, places and skins the buttons for a dialog type; every layout puts the buttons at
	/// y -63 and varies only x.
	/// </summary>
	public void TypeSelect( int _type = 0 ){
		switch (_type)
		{
		// Two buttons 200 units apart at x -100 and 100, matching E_DIALOG_TYPE.SELECT.
		case 2:
			m_button00.gameObject.SetActiveRecursively(true);
			m_button01.gameObject.SetActiveRecursively(true);
			m_button02.gameObject.SetActiveRecursively(false);
			
			m_button00.localPosition = new Vector3(-100, -63, 0);
			m_button01.localPosition = new Vector3(100, -63, 0);
			
			m_button00.GetChild(0).GetComponent<UISprite>().spriteName = "UI00519_00";
			m_button01.GetChild(0).GetComponent<UISprite>().spriteName = "UI00520_00";
			break;
		// Three buttons: m_button00 in the centre, m_button01 on the right at 150 and m_button02
		// on the left at -150.
		case 3:
			m_button00.gameObject.SetActiveRecursively(true);
			m_button01.gameObject.SetActiveRecursively(true);
			m_button02.gameObject.SetActiveRecursively(true);
			
			m_button00.localPosition = new Vector3(0, -63, 0);
			m_button01.localPosition = new Vector3(150, -63, 0);
			m_button02.localPosition = new Vector3(-150, -63, 0);
			
			m_button00.GetChild(0).GetComponent<UISprite>().spriteName = "UI00528_00";
			m_button01.GetChild(0).GetComponent<UISprite>().spriteName = "UI00527_00";
			m_button02.GetChild(0).GetComponent<UISprite>().spriteName = "UI00529_00";
			break;
		case 4:
			//左右解説が書かれたウィンドウ
			m_text.gameObject.SetActiveRecursively(true);
			m_textLeft.gameObject.SetActiveRecursively(true);
			
			// Expects m_text.text to contain a ';'. The part before it goes to m_textLeft at y 45
			// and the part after it to m_text at y -45; with no ';', reading index 1 throws
			// IndexOutOfRangeException.
			string[] devideText = m_text.text.Split(';');
			m_text.text  		 = devideText[1];
			m_textLeft.text 	 = devideText[0];
			
			Vector3 devideText_pos = m_textLeft.transform.localPosition;
			m_textLeft.transform.localPosition = new Vector3( devideText_pos.x,45f,devideText_pos.z );
			
			devideText_pos = m_text.transform.localPosition;
			m_text.transform.localPosition = new Vector3( devideText_pos.x,-45f,devideText_pos.z );
			
			//ボタン設置等はタイプ2に合わせる
			m_button00.gameObject.SetActiveRecursively(true);
			m_button01.gameObject.SetActiveRecursively(true);
			m_button02.gameObject.SetActiveRecursively(false);
			
			m_button00.localPosition = new Vector3(-100, -63, 0);
			m_button01.localPosition = new Vector3(100, -63, 0);
			
			m_button00.GetChild(0).GetComponent<UISprite>().spriteName = "UI00519_00";
			m_button01.GetChild(0).GetComponent<UISprite>().spriteName = "UI00520_00";
			break;
		default:
			m_button00.gameObject.SetActiveRecursively(true);
			m_button01.gameObject.SetActiveRecursively(false);
			m_button02.gameObject.SetActiveRecursively(false);
			
			m_button00.localPosition = new Vector3(0, -63, 0);
			
			m_button00.GetChild(0).GetComponent<UISprite>().spriteName = "UI00519_00";
			break;
		}
	}
	
	/// <summary>
	/// Undoes the label changes made by Initialize and TypeSelect type 4: the pivot returns to
	/// Center and both labels return to y 0, so the next dialog starts from the default layout.
	/// </summary>
	private void OnDisable()
	{
		m_text.pivot = UIWidget.Pivot.Center;
		
		Vector3 position = m_textLeft.transform.localPosition;
		m_textLeft.transform.localPosition = new Vector3( position.x,0,position.z );
		
		position = m_text.transform.localPosition;
		m_text.transform.localPosition = new Vector3( position.x,0,position.z );
	}
	
	
	void OnDestory(){
		m_topWindow = null;
		m_subHeadWindow = null;
		m_buttonWindow = null;
		m_bottomWindow = null;
		m_windowMiddleSubRoot = null;
		m_button00 = null;
		m_button01 = null;
		m_button02 = null;
		m_middleCenterSprite = null;
		m_bottomOneSprite = null;
		m_topOneSprite = null;
		m_mask = null;
		m_text = null;
		m_textLeft = null;
		m_subHead = null;
		m_nguiScaleAnim = null;
		m_rootCamera = null;
		uiButtonMessage = null;
		m_Delegate = null;
		m_CallbackFunction = string.Empty;
	}

}
