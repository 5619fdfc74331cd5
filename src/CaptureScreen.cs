using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using MITEVEX.Common;
using MITEVEX.App.UIAdapter;

/// <summary>
/// Renders targetCamera into PNG images of the screen's size: one profile image of the user, or a
/// series for sharing, which goes to the ProfileSceneController on the same object when it stops.
/// Each image is taken at the end of a frame, so that frame's animation and eye state are in it.
/// </summary>
public class CaptureScreen : SWBaseMononBehaviour
{
    public Camera targetCamera;
    // Milliseconds between two images of a series.
    public int interalTime = 300;
    public event OnCaptureHeadFinishedHandler OnCaptureProfileFinished;

    private Coroutine seriesCoroutine;
    private List<string> seriesFiles = new List<string>();

    /// <summary>
    /// Writes the user's profile image where SWFilePathUtil keeps it, then raises
    /// OnCaptureProfileFinished with the user's uuid and that path.
    /// </summary>
    public void CaptureStaticProfile()
    {
        StartCoroutine(captureProfile());
    }

    /// <summary>
    /// Starts a new series: an image now, then one every interalTime milliseconds until StopCapture.
    /// </summary>
    public void StartCapture()
    {
        if (seriesCoroutine != null)
        {
            StopCoroutine(seriesCoroutine);
        }
        seriesFiles.Clear();
        seriesCoroutine = StartCoroutine(captureSeries());
    }

    /// <summary>
    /// Ends the series and hands its files to ProfileSceneController.GenGifFinish. Does nothing when
    /// no series is running.
    /// </summary>
    public void StopCapture()
    {
        if (seriesCoroutine == null)
        {
            return;
        }
        StopCoroutine(seriesCoroutine);
        seriesCoroutine = null;
        ProfileSceneController scene = GetComponent<ProfileSceneController>();
        if (scene != null && seriesFiles.Count > 0)
        {
            scene.GenGifFinish(new List<string>(seriesFiles));
        }
    }

    private IEnumerator captureProfile()
    {
        yield return new WaitForEndOfFrame();
        TalkMember self = SWDataAdapterUtil.GetSelfTalkMember();
        int uuid = (self == null) ? 0 : self.memberUuid;
        string path = SWFilePathUtil.PathForSelfProfileImage(uuid.ToString());
        if (saveImage(path) && OnCaptureProfileFinished != null)
        {
            OnCaptureProfileFinished(this, new SWCaptureHeadEventArgs(uuid, path));
        }
    }

    /// <summary>
    /// The series is numbered from 0 in the folder of the temporary snapshot, so each series
    /// overwrites the images of the one before.
    /// </summary>
    private IEnumerator captureSeries()
    {
        string folder = Path.GetDirectoryName(SWFilePathUtil.PathForTmpSnapImage());
        while (true)
        {
            yield return new WaitForEndOfFrame();
            string path = SWFilePathUtil.GetFilePath(folder, string.Format("capture_{0}.png", seriesFiles.Count));
            if (saveImage(path))
            {
                seriesFiles.Add(path);
            }
            yield return new WaitForSeconds(interalTime / 1000f);
        }
    }

    private bool saveImage(string path)
    {
        if (targetCamera == null || string.IsNullOrEmpty(path))
        {
            SWLogUtil.Error(string.Format("{0}saveImage no camera or path:{1}", TAG, path));
            return false;
        }
        int width = Screen.width;
        int height = Screen.height;
        RenderTexture target = new RenderTexture(width, height, 24);
        RenderTexture oldTarget = targetCamera.targetTexture;
        RenderTexture oldActive = RenderTexture.active;
        targetCamera.targetTexture = target;
        targetCamera.Render();
        RenderTexture.active = target;
        Texture2D image = new Texture2D(width, height);
        image.ReadPixels(new Rect(0, 0, width, height), 0, 0);
        image.Apply();
        targetCamera.targetTexture = oldTarget;
        RenderTexture.active = oldActive;
        Destroy(target);
        try
        {
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            File.WriteAllBytes(path, image.EncodeToPNG());
            return true;
        }
        catch (Exception e)
        {
            SWLogUtil.Error(string.Format("{0}saveImage {1} failed:{2}", TAG, path, e.Message));
            return false;
        }
        finally
        {
            Destroy(image);
        }
    }
}
