using System;
using System.Collections.Generic;
using System.IO;
using MITEVEX.Common;
using MITEVEX.Kernel;
using UnityEngine;

/// <summary>
/// Loads downloaded outfit bundles from the folder SWDressDownTask writes them into
/// (SWEquipService.getEquipBundlePath), with their assets, and holds each one by bundle name.
/// </summary>
public class SWLoadAssetBundle
{
    private static SWLoadAssetBundle instance;

    private Dictionary<string, AssetBundle> loadedBundles = new Dictionary<string, AssetBundle>();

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
    /// Loads the bundle and all its assets on the main thread, where AvatarClothes finds them; onDone
    /// runs later on the main thread, with false when the file is missing or no bundle. A reload
    /// replaces what was held; the assets loaded before stay in memory.
    /// </summary>
    public void LoadAssetBundle(string bundleName, Action<bool> onDone)
    {
        string path = Path.Combine(SWEquipService.getEquipBundlePath(), bundleName);
        SWServiceManager.getInstance().ThreadMgr.MainThread.Post(() =>
        {
            AssetBundle held;
            if (loadedBundles.TryGetValue(bundleName, out held))
            {
                held.Unload(false);
                loadedBundles.Remove(bundleName);
            }
            AssetBundle bundle = AssetBundle.LoadFromFile(path);
            bool suc = bundle != null;
            if (suc)
            {
                bundle.LoadAllAssets();
                loadedBundles[bundleName] = bundle;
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
    }
}
