using System;
using System.Collections.Generic;
using System.IO;
using MITEVEX.Common;
using MITEVEX.Kernel;

/// <summary>
/// Loads downloaded outfit bundles from the folder SWDressDownTask writes them into
/// (SWEquipService.getEquipBundlePath) and holds each one's bytes by bundle name.
/// </summary>
public class SWLoadAssetBundle
{
    private static SWLoadAssetBundle instance;

    private Dictionary<string, byte[]> loadedBundles = new Dictionary<string, byte[]>();

    public static SWLoadAssetBundle GetInstance()
    {
        if (instance == null)
        {
            instance = new SWLoadAssetBundle();
        }
        return instance;
    }

    /// <summary>
    /// The bundle folder on Android: "Raw" under the native app's root folder.
    /// </summary>
    public static string GetAssetDownloadPath()
    {
        return SWFilePathUtil.GetFilePath(string.Empty, "Raw");
    }

    /// <summary>
    /// Reads the file on the IO thread; onDone runs later on the main thread, with false when the
    /// file is missing or empty. A reload replaces what was held.
    /// </summary>
    public void LoadAssetBundle(string bundleName, Action<bool> onDone)
    {
        string path = Path.Combine(SWEquipService.getEquipBundlePath(), bundleName);
        SWThreadMgr threadMgr = SWServiceManager.getInstance().ThreadMgr;
        threadMgr.IOThread.Post(() =>
        {
            byte[] data = File.Exists(path) ? File.ReadAllBytes(path) : null;
            threadMgr.MainThread.Post(() =>
            {
                bool suc = data != null && data.Length > 0;
                if (suc)
                {
                    loadedBundles[bundleName] = data;
                }
                else
                {
                    SWLogUtil.Error("LoadAssetBundle fail " + path);
                }
                if (onDone != null)
                {
                    onDone(suc);
                }
            });
        });
    }
}
