/*
 * Startup component whose Awake enables logging, initialises the global manager, applies the iOS
 * keyboard patch and turns on the gyroscope, in that order.
 */
using UnityEngine;

public class SWInitEntrance : MonoBehaviour
{
    /// <summary>
    /// 启动页开始时执行
    /// </summary>
    void Awake()
    {
        Debug.logger.logEnabled = true;
        
        #region SW全局管理类初始化
        SWGlobalManager.GetInstance().Init();
        #endregion

        #region iOSKeyboardPatch初始化
        iOSKeyboardPatch.Apply();
        #endregion

        #region 启动陀螺仪
        SWSensorHelper.EnableGyroscope(true);
        #endregion
    }
}
