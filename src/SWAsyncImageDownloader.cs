/*
 * Sets a UI Image from a URL through a lazily created MonoBehaviour that persists across scenes.
 * It shows the placeholder first, then loads the cached PNG from persistentDataPath/ImageCache if
 * one exists; otherwise it downloads the image with WWW, caches it as PNG and assigns the sprite.
 * Cache files are named by the URL's hash code.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.IO;
using System.Collections.Generic;

/// <summary>
/// download image async and cache locally to read from local
/// </summary>
public class SWAsyncImageDownloader : MonoBehaviour {
    private static SWAsyncImageDownloader _instance;
    public Sprite placeholder;  // placeholder will be used when image not load

    public static SWAsyncImageDownloader GetInstance()
    {
        return Instance;
    }

    public static SWAsyncImageDownloader Instance
    {
        get
        {
            // The first access creates a GameObject that is kept across scene loads, adds this
            // component and runs Init, so the cache folder exists before any load.
            if (_instance == null)
            {
                GameObject go = new GameObject("SWAsyncImageDownloader");
                _instance = go.AddComponent<SWAsyncImageDownloader>();
                DontDestroyOnLoad(go);
                _instance.Init();

            }
            return _instance;
        }
    }

    public bool Init()
    {
        if (!Directory.Exists(Application.persistentDataPath + "/ImageCache/"))
        {
            Directory.CreateDirectory(Application.persistentDataPath + "/ImageCache/");
        }

        // placeholder texture
        if (placeholder == null)
        {

        }


        return true;
    }
    /// <summary>
    /// request async load and set image
    /// </summary>
    /// <param name="url">image download path</param>
    /// <param name="image">image assianed </param>
    public void SetAsyncImage(string url, Image image)
    {
        if (string.IsNullOrEmpty(url))
        {
            return;
        }
        if (placeholder != null && image!=null)
        {
            image.sprite = placeholder;
        }

        // The cache file name is url.GetHashCode() appended to the folder, so a hash of -12345
        // gives ImageCache/-12345. URLs with equal hashes share one file.
        if (File.Exists(path + url.GetHashCode()))
        {
            // load from local
            StartCoroutine(LoadLocalImage(url, image));
        }
        else
        {
            // download
            StartCoroutine(DownloadImage(url, image));
        }
    }

    private IEnumerator DownloadImage(string url, Image image)
    {
        SWLogUtil.Info("downloading new image" + url + " " + path + url.GetHashCode());
        WWW www = new WWW(url);
        yield return www;
        if (www.error != null)
        {
            SWLogUtil.Error("DownloadImage error " + www.error);
            www.Dispose();
        }
        else
        {
            // cache image to local
            Texture2D tex2d = www.texture;
            www.Dispose();
            var pngData = tex2d.EncodeToPNG();
            // PNG data of 122 bytes or fewer counts as a failed download: nothing is cached and
            // the image keeps its placeholder.
            if (pngData == null || pngData.Length == 0 || pngData.Length <= 122)
            {
                SWLogUtil.Info("DownloadImage fail " + (pngData == null ? 0 : pngData.Length));
                yield break;
            }
            // The file is written before the sprite is set, so later calls for the same URL take
            // the local path.
            File.WriteAllBytes(path + url.GetHashCode(), pngData);

            // The sprite covers the whole texture, with its pivot at the bottom-left corner.
            Sprite sprite = Sprite.Create(tex2d, new Rect(0, 0, tex2d.width, tex2d.height), new Vector2(0, 0));
            if (image != null && sprite != null)
            {
                image.sprite = sprite;
            }
        }
    }

    private IEnumerator LoadLocalImage(string url, Image image)
    {
        // Builds a file URL for WWW; Android puts two slashes before the path instead of three.
        string filePath = "file:///" + path + url.GetHashCode();
        if (Application.platform == RuntimePlatform.Android)
        {
            filePath = "file://" + path + url.GetHashCode();
        }
        SWLogUtil.Debug("getting local image:" + filePath);
        WWW www = new WWW(filePath);
	    yield return www;

        Texture2D texture = www.texture;
        www.Dispose();
        Sprite sprite = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0, 0));
        if (image != null && sprite != null)
        {
            image.sprite = sprite;
        }
    }

    public string path
    {
        get
        {
			return Application.persistentDataPath + "/ImageCache/";
        }
    }
}
