/*
 * Empties the quest database file to zero length, then deletes it, and logs any IOException from
 * the delete.
 */
using System.IO;
using System.Collections.Generic;

public class RepairSQLite
{
    public RepairSQLite()
    {
    }

    // sqliteの物理削除
    public static void RestoreExecute(List<int> _monsterIds)
    {
		ModelQuestData modelQuestData = new ModelQuestData();
		// Truncate requires the file to exist; a missing file throws here, outside the try.
		using (var stream = new FileStream(modelQuestData.m_databasePath, FileMode.Truncate, FileAccess.Write, FileShare.ReadWrite)) {}

        // 物理削除
        try
        {
            File.Delete(modelQuestData.m_databasePath);
        }
        catch (IOException e)
        {
			DebugManager.G_SetDebugError(e);
        }
        finally
        {
            
        }
    }
}
