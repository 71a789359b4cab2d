/*
 * Mail dialog that switches between two views. The receive view shows the sender name and the
 * message text; the send view shows the name and an emptied text box whose contents
 * GetSendMailText returns. m_ActiveMailObject turns on one parent and its scrollbar and turns off
 * the other pair. Each view's scrollbar is initialised with its own value, 278 for receive and 196
 * for send.
 */
using UnityEngine;

/// <summary>
/// Chooses which of the two mail views m_ActiveMailObject shows.
/// </summary>
public enum e_MailType { Receive, Send }

public class NGUIMailWindow : MonoBehaviour 
{
	public GameObject m_ReceiveParent;
	public GameObject m_SendParent;
	
	public UILabel m_UserName;
	public UILabel m_MailText;
	public UILabel m_SendMailText;
	
	public NGUIScrollbar m_ReceiveMailScrollBar;
	public NGUIScrollbar m_SendMailScrollBar;

	public void m_InitReceiveWindow(string _UserName, string _MailText)
	{
		m_UserName.text = _UserName;
		m_MailText.text = _MailText;
		
		StartCoroutine(m_ReceiveMailScrollBar.Initialize(278.0f));
		m_ActiveMailObject(e_MailType.Receive);
	}
	
	public void m_InitSendWindow(string _UserName)
	{
		m_UserName.text = _UserName;
		// Clears any text left from an earlier send.
		m_SendMailText.text = string.Empty;
		
		StartCoroutine(m_SendMailScrollBar.Initialize(196.0f));
		m_ActiveMailObject(e_MailType.Send);
	}
	
	public string GetSendMailText
	{
		get { return m_SendMailText.text; }
	}
	
	void m_ActiveMailObject(e_MailType _MailType)
	{
		switch(_MailType)
		{
			case e_MailType.Receive :
				m_ReceiveParent.SetActiveRecursively(true);
				m_ReceiveMailScrollBar.gameObject.SetActiveRecursively(true);
				m_SendParent.SetActiveRecursively(false);
				m_SendMailScrollBar.gameObject.SetActiveRecursively(false);
				
				StartCoroutine(m_ReceiveMailScrollBar.Initialize(278.0f));
				break;
			
			case e_MailType.Send :
				m_ReceiveParent.SetActiveRecursively(false);
				m_ReceiveMailScrollBar.gameObject.SetActiveRecursively(false);
				m_SendParent.SetActiveRecursively(true);
				m_SendMailScrollBar.gameObject.SetActiveRecursively(true);
				
				StartCoroutine(m_SendMailScrollBar.Initialize(196.0f));
				break;			
		}
	}
	
	void OnDestroy() {
		m_SendParent = null;
		m_ReceiveParent = null;
		m_UserName = null;
		m_MailText = null;
		m_ReceiveMailScrollBar = null;
		m_SendMailScrollBar = null;
	}
}
