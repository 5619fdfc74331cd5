namespace MITEVEX.Common
{   
    /// <summary>
    /// The constructor ignores the path.
    /// </summary>
    public class SWBaseDBHelper
    {
        public delegate string GetKey();

        public SWBaseDBHelper(string fullpath)
        {

        }


    }
}
