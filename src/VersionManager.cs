/*
 * Reads the installed app version, the server-reported app version and per-bundle asset versions
 * from master data. Each query is filtered by the platform chosen once in the constructor. Through
 * the enum's implicit values, Android maps to 0 and iOS to 1, and these ints are what the queries
 * compare against bundle_type and asset_type.
 */
using System;
using UnityEngine;

// app_version.bundle_type
public enum e_AssetType { Android, iOS }

/// <summary>
/// アプリバージョン関連用
/// </summary>
public class VersionManager : ModelMaster
{
	private e_AssetType m_type;

	public VersionManager()
	{
		// Platforms other than iPhone, the editor included, use the Android rows.
		switch( Application.platform )
		{
			case RuntimePlatform.Android:
				m_type = e_AssetType.Android;
				break;
			case RuntimePlatform.IPhonePlayer:
				m_type = e_AssetType.iOS;
				break;
			default:
				m_type = e_AssetType.Android;
				break;
		}
	}

	/// <summary>
	/// 現在のアプリバージョン取得
	/// </summary>
	public string m_GetAppVersion()
	{
		string _sql = string.Format("SELECT bundle_version FROM app_version WHERE bundle_type = {0}"
		                            , (int)m_type
		);

		DataTable _table = m_Select( _sql );
		return (_table.Rows.Count > 0) ? (string)_table.Rows[0]["bundle_version"] : string.Empty;
	}

	/// <summary>
	/// サーバから取得したアプリバージョン取得
	/// </summary>
	public string m_GetServerVersion()
	{
		string _sql = string.Format("SELECT server_version FROM app_version WHERE bundle_type = {0}"
		                            , (int)m_type
		);

		DataTable _table = m_Select( _sql );
		return (_table.Rows.Count > 0) ? (string)_table.Rows[0]["server_version"] : string.Empty;
	}

	/// <summary>
	/// 現在のアセットバンドルバージョン取得
	/// </summary>
	public int m_GetAssetBundleVersion(string _name)
	{
		string _sql = string.Format("SELECT version FROM asset_version WHERE asset_type = {0} AND name = '{1}'"
		                            , (int)m_type
		                            , m_EscapeSql(_name)
		);

		DataTable _table = m_Select( _sql );
		// The version column is read as text and then parsed, so a non-numeric value throws
		// FormatException. A bundle name with no row returns 0.
		return (_table.Rows.Count > 0) ? int.Parse((string)_table.Rows[0]["version"]) : 0;
	}

	/// <summary>
	/// SQL文字列リテラル用のエスケープ
	/// </summary>
	private static string m_EscapeSql(string _value)
	{
		// Doubles single quotes so bundle names fit inside the quoted name literal.
		return (_value == null) ? null : _value.Replace("'", "''");
	}
}
