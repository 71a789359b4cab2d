using System;

/// <summary>
/// Master-data reader that queries the shared SocialHelper connection instead of the inherited
/// user-database connection.
/// </summary>
public class ModelMaster : ModelBase
{
    protected SQLiteDB dbConnection = new SQLiteDB();

    public ModelMaster() : base(null)
    {
        // The fresh SQLiteDB is never open here, so the shared connection is always used.
        if (!dbConnection.isOpen)
        {
            dbConnection = SingleObject<SocialHelper>.instance.dbConnection;
        }
    }

    /// <summary>
    /// Hides the base m_Select. Errors are logged and yield an empty table, never null, so callers
    /// can read Rows.Count directly.
    /// </summary>
    protected new DataTable m_Select(string query)
    {
        DataTable ret = new DataTable();
        SQLiteQuery queryObj = null;

        try
        {
            queryObj = new SQLiteQuery(dbConnection, query);
            ret = m_BuildDataTable(queryObj);
        }
        catch (Exception e)
        {
            DebugManager.G_SetDebugError(e);
        }

        if (queryObj != null)
        {
            queryObj.Release();
        }

        return ret;
    }
}
