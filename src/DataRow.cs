/*
 * A dictionary row whose indexer adds or replaces on set and returns null for an absent column
 * instead of throwing.
 */
using UnityEngine;
using System.Collections.Generic;

public class DataRow : Dictionary<string, object> {
	
	public new object this[string column]
	{
		set
		{
			if ( ContainsKey (column) ) {
				base[column] = value;
			} else {
				Add(column, value);
			}
		}
		
		get
		{
			if ( ContainsKey( column ) ){
				return base[column];
			} else {
				return null;
			}
		}
	}
}
