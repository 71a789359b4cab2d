// Stand-in for the game's server: the master database, built from master.sql, served as a password zip.
using System;
using System.Collections.Generic;
using System.IO;
using ICSharpCode.SharpZipLib.Checksum;
using ICSharpCode.SharpZipLib.Zip;
using Microsoft.Data.Sqlite;

namespace GameServer
{
    public class MasterDatabase
    {
        // The password the game opens the zip with (SocialHelper.g_ZipPass).
        public const string ZipPassword = "YOUR_ZIP_PASSWORD";
        public const string EntryName = "montak_master.db";

        public byte[] Zip { get; private set; }
        public string AppVersion { get; private set; }
        public string ServerVersion { get; private set; }

        private readonly string connection;

        public MasterDatabase(string sqlPath, string folder)
        {
            string file = Path.Combine(folder, EntryName);
            File.Delete(file);
            using (SqliteConnection db = new SqliteConnection("Data Source=" + file + ";Pooling=False"))
            {
                db.Open();
                using (SqliteCommand command = db.CreateCommand())
                {
                    command.CommandText = File.ReadAllText(sqlPath);
                    command.ExecuteNonQuery();
                }
            }
            Zip = MakeZip(File.ReadAllBytes(file));
            connection = "Data Source=" + file + ";Mode=ReadOnly;Pooling=False";
            Dictionary<string, object> version = Rows("SELECT bundle_version, server_version FROM app_version ORDER BY bundle_type LIMIT 1")[0];
            AppVersion = (string)version["bundle_version"];
            ServerVersion = (string)version["server_version"];
        }

        // One deflated entry, ZipCrypto (what ZipInputStream with Password reads; it reads no AES), size and CRC known up front.
        private static byte[] MakeZip(byte[] data)
        {
            Crc32 crc = new Crc32();
            crc.Update(data);
            MemoryStream output = new MemoryStream();
            using (ZipOutputStream zip = new ZipOutputStream(output))
            {
                zip.IsStreamOwner = false;
                zip.Password = ZipPassword;
                ZipEntry entry = new ZipEntry(EntryName);
                entry.Size = data.Length;
                entry.Crc = crc.Value;
                entry.DateTime = DateTime.Now;
                zip.PutNextEntry(entry);
                zip.Write(data, 0, data.Length);
                zip.CloseEntry();
            }
            return output.ToArray();
        }

        // Runs a query with parameters @p0, @p1, ... and returns the rows as column -> value.
        public List<Dictionary<string, object>> Rows(string sql, params object[] args)
        {
            List<Dictionary<string, object>> rows = new List<Dictionary<string, object>>();
            using (SqliteConnection db = new SqliteConnection(connection))
            {
                db.Open();
                using (SqliteCommand command = db.CreateCommand())
                {
                    command.CommandText = sql;
                    for (int i = 0; i < args.Length; i++)
                    {
                        command.Parameters.AddWithValue("@p" + i, args[i]);
                    }
                    using (SqliteDataReader reader = command.ExecuteReader())
                    {
                        while (reader.Read())
                        {
                            Dictionary<string, object> row = new Dictionary<string, object>();
                            for (int i = 0; i < reader.FieldCount; i++)
                            {
                                row[reader.GetName(i)] = reader.IsDBNull(i) ? null : reader.GetValue(i);
                            }
                            rows.Add(row);
                        }
                    }
                }
            }
            return rows;
        }

        public int Int(string sql, params object[] args)
        {
            List<Dictionary<string, object>> rows = Rows(sql, args);
            if (rows.Count == 0)
            {
                return 0;
            }
            foreach (object value in rows[0].Values)
            {
                return value == null ? 0 : Convert.ToInt32(value);
            }
            return 0;
        }
    }
}
