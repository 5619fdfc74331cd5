/*
 * Singleton controller for the main scene that, on each entry, unloads unused assets and forces a
 * garbage collection to free memory; exiting and after-enter only call the base.
 */
using UnityEngine;

public class MainSceneController : SWBaseSceneController
{
    private static MainSceneController instance;

    public static MainSceneController GetInstance()
    {
        if (instance == null)
        {
            instance = SWBaseMononBehaviour.InitInstance<MainSceneController>(null, null);
        }
        return instance;
    }

    void OnDestroy()
    {
        instance = null;
    }

    public override void WillEnterScene()
    {
        base.WillEnterScene();

        // 主界面要回收内存
        Resources.UnloadUnusedAssets();
        System.GC.Collect();
    }
    
    public override void WillExitScene ()
    {
        base.WillExitScene();
    }
    
    public override void AfterEnterScene ()
    {
        base.AfterEnterScene();

    }
}
