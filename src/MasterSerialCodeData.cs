/*
 * Loads serial code entries from master data, either one by id or the list currently open for this
 * device. m_GetSerialList drops the other platform's entries and any outside their date window.
 * Both paths convert rows with m_SetSerialCodeParams.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// シリアルコード用マスターデータへのアクセスを管理
/// </summary>
public class MasterSerialCodeData : ModelMaster
{
	public MasterSerialCodeData() { }

	public struct s_SerialCode
	{
		public int id;
		public int os_type;
		public int serial_type;
		public string name;
		public string detail;
		public string detail2;
		public string api_path;
		public string open_date;
		public string end_date;
	}

	/// <summary>
	/// シリアルコードデータの生成
	/// </summary>
	private s_SerialCode m_SetSerialCodeParams(DataRow row)
	{
		return new s_SerialCode
		{
			id = (int)row["id"],
			os_type = (int)row["os_type"],
			serial_type = (int)row["serial_type"],
			name = (string)row["name"],
			detail = (string)row["detail"],
			detail2 = (string)row["detail2"],
			api_path = (string)row["api_path"],
			open_date = (string)row["open_date"],
			end_date = (string)row["end_date"],
		};
	}

	/// <summary>
	/// 指定したIDのシリアルコードデータを取得
	/// </summary>
	public s_SerialCode m_GetSerialCodeData(int _id) 
	{
		string sql = string.Format("SELECT * FROM serial WHERE id = {0}"
			, _id
		);

		DataTable data_table = m_Select( sql );
		// A row with this id must exist, because the first row is used without checking the count.
		return m_SetSerialCodeParams( data_table.Rows[0] );
	}

	/// <summary>
	/// 使用可能なシリアルコードリストを取得
	/// </summary>
	public List<s_SerialCode> m_GetSerialList()
	{
		//	除外する側のOSを指定する
		e_PlatformType _platform = e_PlatformType.iOS;
		// The variable holds the platform to exclude: on Android, iOS rows are dropped, and on
		// iPhone, Android rows are dropped. Any other platform keeps the initial iOS exclusion.
		switch(Application.platform)
		{
			case RuntimePlatform.Android:
				_platform = e_PlatformType.iOS;
				break;
			case RuntimePlatform.IPhonePlayer:
				_platform = e_PlatformType.Android;
				break;
		}

		// Today's local date, as "yyyy-MM-dd" text, is compared with BETWEEN, which includes both
		// ends. So an entry is listed on its open day and on its end day.
		string sql = string.Format("SELECT * FROM serial WHERE os_type != {0} AND '{1}' BETWEEN open_date AND end_date"
			, (int)_platform
			, DateTime.Now.ToString("yyyy-MM-dd")
		);

		DataTable data_table = m_Select( sql );

		List<s_SerialCode> list = new List<s_SerialCode>();
		foreach( DataRow row in data_table.Rows )
		{
			list.Add(m_SetSerialCodeParams(row));
		}

		return list;
	}
}
