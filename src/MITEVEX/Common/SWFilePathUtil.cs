using System.IO;
using MITEVEX.Kernel;
using UnityEngine;

namespace MITEVEX.Common
{
    /// <summary>
    /// The module's file paths, under the root and temp folders the native app gives
    /// (Application.persistentDataPath where it gives none, as in the editor). Every folder is
    /// created when its path is asked for.
    /// </summary>
    public static class SWFilePathUtil
    {
        // Read once: Unity allows persistentDataPath only on the main thread, where the services first ask.
        private static string mDefaultRoot;

        /// <summary>
        /// A relative folder is taken under the root folder: GetFilePath("0", "a.db") is &lt;root&gt;/0/a.db.
        /// </summary>
        public static string GetFilePath(string folder, string fileName)
        {
            return Path.Combine(folderUnder(rootDir(), folder), fileName);
        }

        public static string PathForImageFolder(string uuid)
        {
            return folderUnder(rootDir(), Path.Combine(uuid, "images"));
        }

        public static string PathForSelfProfileImage(string uuid)
        {
            return GetFilePath(Path.Combine(uuid, "profile"), "self_profile.png");
        }

        public static string PathForTmpSnapImage()
        {
            string tmpDir = SWFilePathHelper.GetTmpDir();
            return Path.Combine(folderUnder(string.IsNullOrEmpty(tmpDir) ? rootDir() : tmpDir, "snap"), "snap.png");
        }

        public static string PathForUserAvatarSnapImages(string uuid)
        {
            return folderUnder(rootDir(), Path.Combine(uuid, "avatarsnap"));
        }

        private static string rootDir()
        {
            string root = SWFilePathHelper.GetRootDir();
            return string.IsNullOrEmpty(root) ? (mDefaultRoot ?? (mDefaultRoot = Application.persistentDataPath)) : root;
        }

        private static string folderUnder(string parent, string folder)
        {
            string path = Path.Combine(parent, folder);
            Directory.CreateDirectory(path);
            return path;
        }
    }
}
