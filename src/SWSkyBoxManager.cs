using UnityEngine;

/// <summary>
/// Switches the scene's skybox among the materials at Resources/SkyBoxes/skybox_&lt;id&gt; and turns
/// it about the vertical axis. The skybox in place before the first switch is the default one.
/// </summary>
public static class SWSkyBoxManager
{
    // Camera background while the sky is cleared to a colour.
    public static readonly Color defaultSkyColor = new Color(0.85f, 0.9f, 0.95f, 1f);

    private static Material defaultSkybox;
    private static bool hasDefaultSkybox = false;

    /// <summary>
    /// An id with no material leaves the current skybox.
    /// </summary>
    public static void ChangeToSkyBox(int id)
    {
        Material skybox = Resources.Load<Material>("SkyBoxes/skybox_" + id);
        if (skybox == null)
        {
            SWLogUtil.Warn("SWSkyBoxManager no skybox " + id);
            return;
        }
        if (!hasDefaultSkybox)
        {
            defaultSkybox = RenderSettings.skybox;
            hasDefaultSkybox = true;
        }
        RenderSettings.skybox = skybox;
    }

    public static void RevertToDefaultSkybox()
    {
        if (hasDefaultSkybox)
        {
            RenderSettings.skybox = defaultSkybox;
        }
        RevertSkyBoxRotate();
    }

    /// <summary>
    /// Turns the current skybox by angle degrees about the vertical axis.
    /// </summary>
    public static void ChangeSkyBoxRotate(float angle)
    {
        Material skybox = RenderSettings.skybox;
        if (skybox != null)
        {
            skybox.SetFloat("_Rotation", angle);
        }
    }

    public static void RevertSkyBoxRotate()
    {
        ChangeSkyBoxRotate(0);
    }
}
