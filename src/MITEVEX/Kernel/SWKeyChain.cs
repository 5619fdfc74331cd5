/*
 * Stores nothing: SaveData always returns false, LoadData always returns null and Delete does
 * nothing.
 */
namespace MITEVEX.Kernel
{
	public class  SWKeyChain
	{
		public SWKeyChain ()
		{

		}

		public static bool SaveData(string service, string data)
		{
			return false;
		}

		public static string LoadData(string service) {
			return null;
		}

		public static void Delete(string service) {

		}
	}
}
