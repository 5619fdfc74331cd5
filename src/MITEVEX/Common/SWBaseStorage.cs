/*
 * Owns one SWBaseDBHelper opened at the given path; the parameterless constructor leaves it null,
 * so GetDBHelper then returns null.
 */
namespace MITEVEX.Common
{
    public class SWBaseStorage
    {
        private SWBaseDBHelper mDbStore = null;

        public SWBaseStorage(string fullpath)
        {
            mDbStore = new SWBaseDBHelper(fullpath);
        }


        public SWBaseStorage() { }

        public SWBaseDBHelper GetDBHelper()
        {
            return mDbStore;
        }

    }
}
