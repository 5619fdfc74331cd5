/*
 * Base MonoBehaviour that finds a component instance by object name and records its hierarchy
 * root. It also tracks renderer visibility and runs delayed actions through coroutines.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using MITEVEX.App.UIAdapter;

public class SWBaseMononBehaviour : MonoBehaviour
{
    private String mTag;

    protected bool isVisible;

    private Transform mRootTrans;
    public Transform RootTrans
    {
        get { return mRootTrans; }
        set { mRootTrans = value; }
    }

    /// <summary>
    /// Searches the scene for findName, which defaults to T's class name. Only when no such object
    /// exists does it look for a direct child of rootTran named after T, ignoring findName there.
    /// On success RootTrans becomes the found object's topmost transform; otherwise the failure is
    /// logged and null is returned.
    /// </summary>
    public static T InitInstance<T>(String findName = null, Transform rootTran = null) where T : SWBaseMononBehaviour
    {
        Type type = typeof(T);
        if (String.IsNullOrEmpty(findName))
        {
            findName = type.Name;
        }

        var obj = GameObject.Find(findName);

        T t = null;
        if (obj != null)
        {
            t = obj.GetComponent<T>();
        }
        else if (null != rootTran)
        {
            Transform find = rootTran.Find(type.Name);
            if(null != find)
            {
                t = find.GetComponent<T>();
            }
        }

        if (null == t)
        {
            SWLogUtil.Error(string.Format("{0}{1}", "get null instance of type:", type.ToString()));
        }
        else
        {
            t.RootTrans = t.gameObject.transform.root;
        }
        return t;
    }


    public String TAG
    {
        get
        {
            // Built once as "[TypeName] " from the runtime type, then cached.
            return mTag != null ? mTag : (mTag = "[" + this.GetType().ToString() + "] ");
        }
    }

    /// <summary>
    /// Unity calls this only on objects that have a Renderer.
    /// </summary>
    private void OnBecameVisible()
    {
        isVisible = true;
    }

    private void OnBecameInvisible()
    {
        isVisible = false;
    }

    void OnDisable()
    {

    }

    void OnDestroy()
    {

    }

    /// <summary>
    /// Runs action after delaySeconds of scaled game time. The coroutine stops if the GameObject is
    /// deactivated or destroyed first, and a null action is skipped.
    /// </summary>
    public void DoDelayTask(Action action, float delaySeconds)
    {
        StartCoroutine(DelayToInvokeDo(action, delaySeconds));
    }

    IEnumerator DelayToInvokeDo(Action action, float delaySeconds)
    {
        yield return new WaitForSeconds(delaySeconds);
        if (null != action)
        {
            action();
        }
    }
}
