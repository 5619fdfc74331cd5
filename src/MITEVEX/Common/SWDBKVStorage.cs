using MITEVEX.Kernel;

namespace MITEVEX.Common
{
    /// <summary>
    /// String key-value store kept across runs in the SQLite file &lt;root&gt;/&lt;uuid&gt;/&lt;name&gt;.db (see
    /// SWFilePathUtil), one SWDBKVItem row per key in the "kv" table.
    /// </summary>
    public class SWDBKVStorage : SWBaseStorage
    {
        private string mTable = SWDBTableDefine.KVTABLESTRING.mTableName;

        public SWDBKVStorage(string name, string uuid) : base(SWFilePathUtil.GetFilePath(uuid, name + ".db"))
        {
            GetDBHelper().Execute("CREATE TABLE IF NOT EXISTS " + mTable + " (key TEXT PRIMARY KEY, value TEXT)");
        }

        /// <summary>
        /// Returns null when the key is not stored.
        /// </summary>
        public string GetValue(string key)
        {
            return GetDBHelper().QueryScalar("SELECT value FROM " + mTable + " WHERE key = @p0", key) as string;
        }

        public void SetValue(string key, string value)
        {
            GetDBHelper().Execute("INSERT OR REPLACE INTO " + mTable + " (key, value) VALUES (@p0, @p1)", key, value);
        }

        public void DeleteValue(string key)
        {
            GetDBHelper().Execute("DELETE FROM " + mTable + " WHERE key = @p0", key);
        }
    }
}
