/// <summary>
/// Feature switches, set as the module ships: cloud outfits and live face expression in the
/// profile on, the profile skybox debug layout off.
/// </summary>
public static class SWDebugSettings
{
    public static bool EquipUseCloud = true;
    public static bool ProfileFaceExpressionEnable = true;
    public static bool ProfileSkyBoxDebug = false;
    // Likes per row of the likes list.
    public static int UpVoteRowItemNum = 3;
}
