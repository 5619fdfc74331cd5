/*
 * Wraps one file path for whole-file writes, reads and deletion through System.IO.File. Save logs
 * an error and returns without writing when the path is empty or the bytes are null; otherwise it
 * overwrites the file. The two read methods return null for an empty path or a missing file
 * instead of throwing.
 */
using System.IO;
namespace MITEVEX.Common
{
    public class SWBaseFile
    {
        private string mFilePath;
        public SWBaseFile(string _filePath)
        {
            mFilePath = _filePath;
        }

        public void Save(byte[] bytes)
        {
            if (string.IsNullOrEmpty(mFilePath))
            {
                SWLogUtil.Error("filePath is null or empty");
                return;
            }

            if (bytes == null)
            {
                SWLogUtil.Error("file content invalid");
                return;
            }

            File.WriteAllBytes(mFilePath, bytes);
          
          
        }

        public bool Delete()
        {
            // Returns false when there was nothing to delete, and true after removing the file.
            if (File.Exists(mFilePath))
            {
                File.Delete(mFilePath);
                return true;
            }
            return false;
        }


        public byte[] GetFileContentBytes()
        {
            if (string.IsNullOrEmpty(mFilePath))
            {
                return null;
            }

            if (!File.Exists(mFilePath))
            {
                return null;
            }

            return File.ReadAllBytes(mFilePath);
        }

   
        public string GetFileContentString()
        {
            if (string.IsNullOrEmpty(mFilePath))
            {
                return null;
            }

            if (!File.Exists(mFilePath))
            {
                return null;
            }

            // ReadAllText detects a byte order mark and otherwise decodes the file as UTF-8.
            return File.ReadAllText(mFilePath);

        }


    }
}
