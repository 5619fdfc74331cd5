namespace MITEVEX.Common
{
    /// <summary>
    /// One row of the "kv" table (SWDBTableDefine.KVTABLESTRING); the column names are these field names.
    /// </summary>
    public class SWDBKVItem
    {
        public string key;
        public string value;
    }
}
