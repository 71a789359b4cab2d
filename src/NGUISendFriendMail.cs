/*
 * Drives the friend mail form. m_SetSendFriendData sets the recipient name and id.
 * SendMailCallBack checks the comment for banned words, emptiness and a 250-character limit before
 * asking for confirmation. The confirm dialog calls m_SendMailExecute, which sends the
 * HTML-encoded comment through SocialHelper. Its completion calls m_MailSendDoneCallback, whose
 * dialog calls CloseWindowCallBack to clear and hide the form. The dialogs and the coroutine call
 * these callbacks by name, so renaming a method means updating its string too.
 */
#pragma warning disable 0219
using System;
using UnityEngine;
using System.Text.RegularExpressions; //Replace
#pragma warning restore 0219

[System.Serializable]
public class NGUISendFriendMail : MonoBehaviour
{
	public UILabel m_name;
	public UILabel m_comment;
	public UILabel m_banWord;

	public UILabel m_cautuionLabel1;
	public UILabel m_cautuionLabel2;

	//送るメール内容
	private SceneMailBox.s_MailSendParams sendParams;

	//SocialHelper
	SocialHelper socialHelper;
	
	//SceneManager
	SceneManager sceneManager;
	
	//禁止ワードチェック用
	private bool isBanWord;

	private void Awake()
	{
		sceneManager	= SingleObject<SceneManager>.instance;
		socialHelper	= SingleObject<SocialHelper>.instance;
		if (m_banWord == null)
		{
			// If the ban word label is not assigned in the inspector, it is looked up at this
			// child path, which must then exist.
			m_banWord = transform.Find("Send/TextField/BanWord").GetComponent<UILabel>();
		}

		//注意文章
		m_cautuionLabel1.text = "※內容限於250字以內。";
		m_cautuionLabel2.text = "※不能使用表情符號。";
	}

	/// <summary>
	/// データセット
	/// </summary>
	/// <param name="_name">送信名前</param>
	/// <param name="_send_user_id">送信ユーザーID</param>
	public void m_SetSendFriendData(string _name,int _send_user_id)
	{
		m_name.text = _name;

		// A fresh parameter set is created for each recipient; m_SendMailExecute fills in the body
		// later.
		sendParams = new SceneMailBox.s_MailSendParams();

		sendParams.get_mail_user_id = _send_user_id;
	}

	/// <summary>
	/// メール送信ボタンの処理
	/// </summary>
	private void SendMailCallBack()
	{
		Debug.Log(m_comment.text.Length);


		//文字エンコード
		string encodedComment = SocialHelper.HtmlEncode(m_comment.text);

		//ワードチェック
		//禁止ワードチェック
		isBanWord = BM_Common.WordCheck(encodedComment);

		//いったんすべて非表示に
		m_banWord.enabled = false;


		//禁止ワードがあった
		if (isBanWord)
		{
			//禁止ワードの表示をする
			m_banWord.enabled = true;
			return;
		}

		//文字数制限
		if (m_comment.text == string.Empty)
		{
			sceneManager.m_SetDialogWindow(string.Empty,"請輸入內容。", null, null, E_DIALOG_TYPE.MESSAGE);
			return;
		}
		
		//文字数制限
		if (m_comment.text.Length > 250)
		{
			sceneManager.m_SetDialogWindow("文字數目超出上限","超過了可發送文字的數目限制。", null, null, E_DIALOG_TYPE.MESSAGE);
			return;
		}
		//ダイアログWindow
		sceneManager.m_SetDialogWindow(string.Empty,"要發出郵件嗎？", this.gameObject, "m_SendMailExecute", E_DIALOG_TYPE.SELECT);
	}

	/// <summary>
	/// 送信
	/// </summary>
	private void m_SendMailExecute()
	{
		// The comment is encoded again here, so the body reflects the text as it stands when the
		// user confirms.
		sendParams.mail_body = SocialHelper.HtmlEncode(m_comment.text);

		StartCoroutine( socialHelper.m_SendFriendMail(this.gameObject,"m_MailSendDoneCallback", sendParams));
	}

	/// <summary>
	/// 送信終了時のコールバック
	/// </summary>
	private void m_MailSendDoneCallback()
	{
		sceneManager.m_SetDialogWindow(string.Empty,"已發送。", this.gameObject, "CloseWindowCallBack", E_DIALOG_TYPE.MESSAGE);
	}

	/// <summary>
	/// ウインドウを閉じるコールバック
	/// </summary>
	private void CloseWindowCallBack()
	{
		m_name.text = "";
		m_comment.text = "";
		// Clears both labels and deactivates the whole form; OnEnable hides the ban warning the
		// next time it opens.
		this.gameObject.SetActiveRecursively(false);
	}

	private void OnEnable()
	{
		m_banWord.enabled = false;
	}

	private void OnDestroy()
	{
		m_name = null;
		m_comment = null;
		m_banWord = null;
	}
}
