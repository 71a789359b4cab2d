// Stand-in for the SQLite kit plug-in: SQLiteQuery, a prepared statement stepped row by row.
using System;
using System.Collections.Generic;
using Microsoft.Data.Sqlite;

public class SQLiteQuery
{
    private SqliteCommand command;
    private SqliteDataReader reader;
    private string[] names;

    // Prepares the statement; SQL errors (syntax, unknown table) throw here.
    public SQLiteQuery(SQLiteDB db, string sql)
    {
        command = db.Sqlite.CreateCommand();
        command.CommandText = sql;
        try
        {
            command.Prepare();
        }
        catch
        {
            command.Dispose();
            command = null;
            throw;
        }
    }

    public string[] Names
    {
        get
        {
            if (names == null)
            {
                SqliteDataReader r = Reader();
                names = new string[r.FieldCount];
                for (int i = 0; i < names.Length; i++)
                {
                    names[i] = r.GetName(i);
                }
            }
            return names;
        }
    }

    public List<string> GetColumnNames()
    {
        return new List<string>(Names);
    }

    public int GetColumnCount()
    {
        return Names.Length;
    }

    // Runs the statement on the first call; true while a row is available.
    public bool Step()
    {
        return Reader().Read();
    }

    // SQLite's type codes for the current row: 1 integer, 2 float, 3 text, 4 blob, 5 null.
    public int GetFieldType(string column)
    {
        object value = reader.GetValue(reader.GetOrdinal(column));
        if (value is long)
        {
            return 1;
        }
        if (value is double)
        {
            return 2;
        }
        if (value is string)
        {
            return 3;
        }
        if (value is byte[])
        {
            return 4;
        }
        return 5;
    }

    public int GetInteger(string column)
    {
        return unchecked((int)reader.GetInt64(reader.GetOrdinal(column)));
    }

    public double GetDouble(string column)
    {
        return reader.GetDouble(reader.GetOrdinal(column));
    }

    public string GetString(string column)
    {
        return reader.GetString(reader.GetOrdinal(column));
    }

    public void Release()
    {
        if (reader != null)
        {
            reader.Dispose();
            reader = null;
        }
        if (command != null)
        {
            command.Dispose();
            command = null;
        }
    }

    private SqliteDataReader Reader()
    {
        if (reader == null)
        {
            reader = command.ExecuteReader();
        }
        return reader;
    }
}
