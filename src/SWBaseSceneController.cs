/*
 * Base scene controller that shows its hierarchy root when a scene is entered or resumed and hides
 * it on exit. Its other hooks are empty for subclasses to override.
 */
using System;
using UnityEngine;
using MITEVEX.App.UIAdapter;

public class SWBaseSceneController : SWBaseMononBehaviour, IWXCSceneChange
{
    public SceneControlerClosedHandler OnSceneClosed;
    public delegate void SceneControlerClosedHandler();

    public virtual void WillEnterScene()
    {
        UpdateSceneRootShowStatus(true);
    }

    public virtual void OnSceneResumed()
    {
        UpdateSceneRootShowStatus(true);
    }

    public virtual void WillExitScene()
    {
        UpdateSceneRootShowStatus(false);
    }

    public virtual void AfterEnterScene()
    {

    }

    public virtual void OnSceneDataUpdateDetail(SWDataUpdateType dataType, String dataJson)
    {
    }

    /// <summary>
    /// Toggles the whole root hierarchy that InitInstance recorded. With no RootTrans nothing
    /// changes, and the log reports valid as false.
    /// </summary>
    public virtual void UpdateSceneRootShowStatus(bool show)
    {
        bool valid = false;
        if (null != RootTrans)
        {
            RootTrans.gameObject.SetActive(show);
            valid = true;
        }
        SWLogUtil.Debug(String.Format("{0} UpdateSceneRootShowStatus show status:{1}, valid:{2} ", TAG, show, valid));
    }

    public virtual void OnAndroidBackClick()
    {
    }
}
