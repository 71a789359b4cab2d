/*
 * Holds ordered column names and rows built from positional value arrays.
 */
using System;
using System.Collections.Generic;

public class DataTable
{
	public DataTable ()
	{
		Columns = new List<string>();
		Rows	= new List<DataRow>();
	}
	
	public List<string> Columns
	{
		set;
		get;
	}
	
	public List<DataRow> Rows
	{
		set;
		get;
	}
	
	public DataRow this[int row]
	{
		get { return Rows[row]; }
	}

	/// <summary>
	/// Values map to columns by position, so columns [id, name] with [1, "a"] give the row {id:1,
	/// name:"a"}. A repeated column name keeps the later value.
	/// </summary>
	public void AddRow(object[] values)
	{
		if ( values.Length != Columns.Count )
		{
			throw new IndexOutOfRangeException ( "The number of values in the row must match the number of column" );
		}
		
		DataRow row = new DataRow();
		
		for(int index = 0; index < values.Length; index++)
		{
			row[Columns[index]] = values[index];
		}
		Rows.Add (row);
	}
}
