/*
 * Names database tables by pairing a table name with the row type stored in it; KVTABLESTRING maps
 * the table kv to SWDBKVItem.
 */
using System;
using UnityEngine;
namespace MITEVEX.Kernel
{
    public class SWDBTableDefine
    {
        /// <summary>
        /// An SWDBKVItem is constructed only to read its runtime type.
        /// </summary>
        public static MITEVEX.Common.SWDBTableItem KVTABLESTRING = new MITEVEX.Common.SWDBTableItem("kv", new MITEVEX.Common.SWDBKVItem().GetType());
        public SWDBTableDefine()
        {
        }
    }
}
namespace MITEVEX.Common
{
    public class SWDBTableItem
    {
        public string mTableName;
        public Type mType;
        public SWDBTableItem(string name, Type typeData)
        {
            mTableName = name;
            mType = typeData;
        }
    }
}
