/*
 * Carries a scene index and a string dictionary between scenes; SetGlobalSceneData replaces both
 * together, and the getters return them as stored.
 */
using System.Collections.Generic;

/// <summary>
/// 全局场景数据 （用于APP各场景数据跳转之间的数据传递）
/// </summary>
public class SWGlobalSceneData
{
    private SWGlobalSceneIndex sceneIndex = SWGlobalSceneIndex.UnknownScene;

    /// <summary>
    /// Holds the caller's dictionary by reference and is null until the first set.
    /// </summary>
    private IDictionary<string, string> dicSceneData;

    public void SetGlobalSceneData(SWGlobalSceneIndex _sceneIndex, IDictionary<string, string> _dicSceneData)
    {
        sceneIndex = _sceneIndex;
        dicSceneData = _dicSceneData;
    }

    public SWGlobalSceneIndex GetSceneIndex()
    {
        return sceneIndex;
    }

    public IDictionary<string, string> GetSceneData()
    {
        return dicSceneData;
    }
}
