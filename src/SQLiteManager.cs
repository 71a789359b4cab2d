/*
 * Keeps one SQLiteAsync per name inside a single component that survives scene loads. The
 * component is found or created the first time Instance is read.
 */
using UnityEngine;
using System.Collections.Generic;

public class SQLiteManager : MonoBehaviour
{
    private Dictionary<string, SQLiteAsync> dbs = new Dictionary<string, SQLiteAsync>();

    private SQLiteManager()
    {

    }

    private static SQLiteManager instance = null;
    public SQLiteAsync GetSQLiteAsync(string name)
    {
        // An unknown name gets a new SQLiteAsync, so repeated requests for the same name return
        // the same object.
        if (!dbs.ContainsKey(name))
        {
            dbs[name] = new SQLiteAsync();
        }

        return dbs[name];
    }

    public static SQLiteManager Instance
    {
        get
        {
            if (instance == null)
            {
                // Reuses a scene object named SQLiteManager or creates one, and adds the component
                // only if it is missing.
                GameObject gb = GameObject.Find("SQLiteManager");
                if (gb == null)
                {
                    gb = new GameObject("SQLiteManager");
                }

                instance = gb.GetComponent<SQLiteManager>();
                if (instance == null)
                {
                    instance = gb.AddComponent("SQLiteManager") as SQLiteManager;
                }
            }

            return instance;
        }
    }

    void Start()
    {
        DontDestroyOnLoad(this.gameObject);
    }
}
