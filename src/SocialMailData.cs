using System.Collections.Generic;using System;

// フレンドメッセージのまとめ表　FriendMessageResultのJsonClass
public class SocialMailData
{
	public class m_MailData
	{
		public int id = 0;		// メッセージの固有ID
		public string detail;	// 詳細
		public DateTime created = new DateTime ();		// 作成時間
	}
	
	public m_MailData mail ; 			// メッセージ情報
	public SocialFriendData user;			// ユーザー情報
}
