/*
 * Subclasses SWDBKVStorage without adding members; its constructor only forwards name and uuid to
 * the base.
 */
using MITEVEX.Common;

namespace MITEVEX.Kernel
{
	// 图片路径相关元数据的独立缓存存取类

	public class SWImagePathCacheStore : SWDBKVStorage
	{
		public SWImagePathCacheStore( string name, string uuid ) : base( name, uuid )
		{
		}
	}
}
