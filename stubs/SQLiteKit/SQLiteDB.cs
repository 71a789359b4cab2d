// Stand-in for the SQLite kit plug-in: SQLiteDB, a database connection, handed on to Microsoft.Data.Sqlite.
using System;
using System.IO;
using Microsoft.Data.Sqlite;

public class SQLiteDB
{
    private SqliteConnection connection;
    private string tempPath;

    public bool isOpen
    {
        get { return connection != null; }
    }

    public void Open(string path)
    {
        Close();
        var builder = new SqliteConnectionStringBuilder();
        builder.DataSource = path;
        builder.Mode = SqliteOpenMode.ReadWriteCreate;
        builder.Pooling = false;
        var conn = new SqliteConnection(builder.ToString());
        conn.Open();
        connection = conn;
    }

    // The image is copied to a temporary file, removed again on Close.
    public void OpenStream(string name, Stream stream)
    {
        Close();
        string path = Path.Combine(Path.GetTempPath(), name + "_" + Guid.NewGuid().ToString("N") + ".db");
        using (FileStream file = File.Create(path))
        {
            if (stream.CanSeek)
            {
                stream.Position = 0;
            }
            stream.CopyTo(file);
        }
        Open(path);
        tempPath = path;
    }

    public void Close()
    {
        if (connection != null)
        {
            connection.Dispose();
            connection = null;
        }
        if (tempPath != null)
        {
            File.Delete(tempPath);
            tempPath = null;
        }
    }

    public void Key(string key)
    {
        RunPragma("key", key);
    }

    public void Rekey(string key)
    {
        RunPragma("rekey", key);
    }

    public SQLite3Connection Connection()
    {
        var result = new SQLite3Connection();
        if (connection != null)
        {
            result.errCode = SQLitePCL.raw.sqlite3_errcode(connection.Handle);
        }
        return result;
    }

    internal SqliteConnection Sqlite
    {
        get
        {
            if (connection == null)
            {
                throw new InvalidOperationException("Database not open");
            }
            return connection;
        }
    }

    private void RunPragma(string pragma, string key)
    {
        // PRAGMA takes no parameters, so the value is quoted as an SQL string literal.
        using (SqliteCommand command = Sqlite.CreateCommand())
        {
            command.CommandText = "PRAGMA " + pragma + " = '" + (key ?? string.Empty).Replace("'", "''") + "'";
            command.ExecuteNonQuery();
        }
    }
}

public class SQLite3Connection
{
    public int errCode;
}

public class SQLiteAsync
{
}
