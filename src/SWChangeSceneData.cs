using System.Collections;
using System.Collections.Generic;

/// <summary>
/// One entry of the camera manager's scene stack: the scene and the data it was pushed with.
/// </summary>
public class SWChangeSceneData
{
    public SWAppSceneType sceneType;

    private IDictionary<string, ArrayList> sceneData;

    public SWChangeSceneData(SWAppSceneType _sceneType)
    {
        sceneType = _sceneType;
    }

    public SWChangeSceneData(SWAppSceneType _sceneType, IDictionary<string, ArrayList> _sceneData)
    {
        sceneType = _sceneType;
        sceneData = _sceneData;
    }
}
