/*
 * Reads purchasable shop items for the running platform from master data: one item by product id,
 * items for a list of ids, all items, or just their product ids. Every query filters shop_type on
 * GetPlatformType, and product ids are quote-escaped before they go into SQL text. m_SetShopParams
 * maps shop_type to type and beast_stone_count to count.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 購入アイテム用マスターデータへのアクセスを管理
/// </summary>
public class MasterShopData : ModelMaster
{
	public MasterShopData() { }

	public struct s_Shop
	{
		public int id;
		public int type;
		public string product_id;
		public int count;
		public int price;
		public int twprice;
	}

	/// <summary>
	/// ショップデータ作成
	/// </summary>
	private s_Shop m_SetShopParams(DataRow row)
	{
		return new s_Shop
		{
			id = (int)row["id"],
			type = (int)row["shop_type"],
			product_id = (string)row["product_id"],
			count = (int)row["beast_stone_count"],
			price = (int)row["price"],
			twprice = (int)row["twprice"],
		};
	}

	/// <summary>
	/// 指定したアイテムの詳細情報を取得
	/// </summary>
	public s_Shop m_GetShopDetail(string _productId)
	{
		string sql = string.Format("SELECT * FROM shop WHERE shop_type = {0} AND product_id = '{1}'"
			, (int)GetPlatformType()
			, m_EscapeSql(_productId)
		);

		DataTable data_table = m_Select( sql );
		// An unknown product yields a default struct with a null product_id and zero numbers.
		return (data_table.Rows.Count > 0) ? m_SetShopParams( data_table.Rows[0] ) : new s_Shop();
	}

	/// <summary>
	/// アイテムリストからマスターデータ情報を取得
	/// </summary>
	public List<s_Shop> m_GetShopList(string[] _productIds)
	{
		// Each id is escaped and the results are joined with "','" inside the quotes, so {"a","b"}
		// becomes ('a','b'). An empty array becomes (''), and a null element becomes an empty
		// entry.
		string sql = string.Format("SELECT * FROM shop WHERE shop_type = {0} AND product_id IN ('{1}')"
			, (int)GetPlatformType()
			, string.Join("','", Array.ConvertAll(_productIds, m_EscapeSql))
		);

		DataTable data_table = m_Select( sql );
		List<s_Shop> list = new List<s_Shop>();
		foreach(DataRow _row in data_table.Rows)
		{
			list.Add(m_SetShopParams(_row));
		}

		return list;
	}

	/// <summary>
	/// ショップのリストを取得
	/// </summary>
	public List<s_Shop> m_GetShopItemList()
	{
		string sql = string.Format("SELECT * FROM shop WHERE shop_type = {0}"
			, (int)GetPlatformType()
		);

		DataTable data_table = m_Select( sql );
		List<s_Shop> list = new List<s_Shop>();
		foreach(DataRow _row in data_table.Rows)
		{
			list.Add(m_SetShopParams(_row));
		}

		return list;
	}

	/// <summary>
	/// 商品IDリストを取得
	/// </summary>
	public List<string> m_GetShopProductIds()
	{
		string sql = string.Format("SELECT product_id FROM shop WHERE shop_type = {0}"
			, (int)GetPlatformType()
		);

		DataTable data_table = m_Select( sql );
		List<string> list = new List<string>();
		foreach(DataRow _row in data_table.Rows)
		{
			list.Add((string)_row["product_id"]);
		}

		return list;
	}

	private e_PlatformType GetPlatformType()
	{
		// Any platform other than iPhone, the editor included, is treated as Android.
		switch(Application.platform)
		{
			case RuntimePlatform.Android:
				return e_PlatformType.Android;
			case RuntimePlatform.IPhonePlayer:
				return e_PlatformType.iOS;
			default :
				return e_PlatformType.Android;
		}
	}

	/// <summary>
	/// SQL文字列リテラル用のエスケープ
	/// </summary>
	private static string m_EscapeSql(string _value)
	{
		// Doubles each single quote, so it's becomes it''s. A null value passes through unchanged.
		return (_value == null) ? null : _value.Replace("'", "''");
	}
}
