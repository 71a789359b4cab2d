using System;
using System.IO;
using JsonFx.Json;
using UnityEngine;

/// <summary>
/// Base for database access; opens the user database by default and maps query rows into a
/// DataTable.
/// </summary>
public class ModelBase
{
    protected const int SQLITE_INTEGER = 1;
    protected const int SQLITE_FLOAT = 2;
    protected const int SQLITE_TEXT = 3;
    protected const int SQLITE_BLOB = 4;
    protected const int SQLITE_NULL = 5;

    public static System.Object syncObject = new object();
    public string m_databasePath { get; private set; }
    protected string m_CreateTable;

    protected SQLiteDB m_Db = new SQLiteDB();
    private string m_QueryKey;
    /// <summary>
    /// With no path given, the user database under persistentDataPath is used. A file that does not
    /// exist yet is created by opening it, and it is rekeyed at once when encryption is on, so
    /// later opens can supply the same key.
    /// </summary>
    public ModelBase(string _db = null)
    {
        if (_db == null)
        {
            m_databasePath = Application.persistentDataPath + "/montak_user.db";
            _db = m_databasePath;
        }

        // Taken from SocialHelper when the object is built, so a later change there does not reach
        // this instance.
        m_QueryKey = SocialHelper.g_QueryKey;

        if (!File.Exists(_db))
        {
            m_Db.Open(_db);
            if (SocialHelper.m_DatabaseEncryptFlag)
            {
                m_Db.Rekey(this.m_QueryKey);
            }
            m_Db.Close();
        }
    }

    /// <summary>
    /// Db Open
    /// </summary>
    public void m_Open(string _db = null)
    {
        if (_db != null)
        {
            this.m_databasePath = _db;
        }
        else
        {
            _db = this.m_databasePath;
        }

        if (m_Db.isOpen)
            return;

        // The key must be set right after opening and before any statement, or an encrypted file
        // cannot be read.
        m_Db.Open(_db);
        if (SocialHelper.m_DatabaseEncryptFlag)
        {
            m_Db.Key(this.m_QueryKey);
        }
    }

    /// <summary>
    /// Db Close
    /// </summary>
    public void m_Close()
    {
        m_Db.Close();
    }

    /// <summary>
    /// Transaction
    /// </summary>
    public void BeginTransaction()
    {
        SQLiteQuery queryObj = new SQLiteQuery(m_Db, "BEGIN TRANSACTION");
        queryObj.Step();
        queryObj.Release();
    }

    /// <summary>
    /// Commit
    /// </summary>
    public void Commit()
    {
        SQLiteQuery queryObj = new SQLiteQuery(m_Db, "COMMIT TRANSACTION");
        queryObj.Step();
        queryObj.Release();
    }

    /// <summary>
    /// SELECT 조건 Query
    /// </summary>
    protected DataTable m_Select(string _query)
    {
        if (!m_Db.isOpen)
        {
            DebugManager.G_SetDebugError("Database not opened");
            return null;
        }

        var ret = new DataTable();
        SQLiteQuery queryObj = null;

        try
        {
            queryObj = new SQLiteQuery(m_Db, _query);
            ret = m_BuildDataTable(queryObj);
            queryObj.Release();
        }
        catch (Exception)
        {
        }

        return ret;
    }

    /// <summary>
    /// When the statement throws, m_CreateTable is run and the statement is retried once. This
    /// covers writing before the table exists; a second failure is only logged.
    /// </summary>
    protected void m_Execute(string _query)
    {
        if (!m_Db.isOpen)
        {
            DebugManager.G_SetDebugError("Database not opened");
            return;
        }
        SQLiteQuery queryObj = null;
        try
        {
            try
            {
                DebugManager.G_SetDebugLog("Query Run: " + _query);
                queryObj = new SQLiteQuery(m_Db, _query);
                queryObj.Step();
            }
            catch (Exception ex)
            {
                DebugManager.G_SetDebugWarning(ex);
                try
                {
                    queryObj = new SQLiteQuery(m_Db, m_CreateTable);
                    queryObj.Step();
                    queryObj.Release();

                    queryObj = new SQLiteQuery(m_Db, _query);
                    queryObj.Step();
                }
                catch (Exception e)
                {
                    DebugManager.G_SetDebugWarning(_query);
                    DebugManager.G_SetDebugError(e);
                    int errCode = m_Db.Connection().errCode;
                }
            }
            finally
            {
                /* Clean up */
                try
                {
                    // Wrapped in its own try because queryObj may be null or already released.
                    queryObj.Release();
                }
                catch
                {
                }

            }
        }
        catch (Exception exception)
        {
            DebugManager.G_SetDebugError(exception);
        }
    }

    /// <summary>
    /// DataTable 생성
    /// </summary>
    protected DataTable m_BuildDataTable(SQLiteQuery _queryObj)
    {
        DataTable ret = new DataTable();
        ret.Columns = _queryObj.GetColumnNames();
        int col_count = _queryObj.GetColumnCount();

        while (_queryObj.Step())
        {
            object[] values = new object[col_count];

            for (int i = 0; i < col_count; i++)
            {
                string fieldName = _queryObj.Names[i];

                int fieldType = _queryObj.GetFieldType(fieldName);
                switch (fieldType)
                {
                    case SQLITE_INTEGER:
                        values[i] = _queryObj.GetInteger(fieldName);
                        break;
                    case SQLITE_TEXT:
                        values[i] = _queryObj.GetString(fieldName);
                        break;
                    case SQLITE_FLOAT:
                        values[i] = _queryObj.GetDouble(fieldName);
                        break;
                    case SQLITE_NULL:
                        values[i] = null;
                        break;
                }

            }

            ret.AddRow(values);
        }

        return ret;
    }
}
