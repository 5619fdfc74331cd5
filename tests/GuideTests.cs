using EldeBex;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class GuideTests
{
    static GuideSceneController OpenGuide()
    {
        Module.Start();
        Screens.CameraManager();
        AvatarScreens.Controller<MainSceneController>();
        AvatarScreens.Controller<FriendProfileSceneController>();
        var guide = AvatarScreens.Controller<GuideSceneController>();
        guide.mActionBtn = AvatarScreens.Child<Button>(guide.transform, "ActionBtn");
        guide.mActionBtn.gameObject.SetActive(false);
        Screens.OpenUnity(EmUiSwitchType.Em_UiSwitchTypeIntruction);
        Module.Frames(2);
        return guide;
    }

    // The app opens the introduction; the guide shows the sample avatar, and skip asks the app for the face scan.
    [Fact]
    public void IntroductionShowsTheSampleAvatarAndSkipAsksForTheFaceScan()
    {
        var guide = OpenGuide();

        GameObject pm = GameObject.Find("girl0(Clone)");
        Assert.Equal(SWAppSceneType.Guide, WXCCameraManager.currentType);
        Assert.NotNull(pm.GetComponent<PMController>());
        Assert.Equal(new Vector3(0f, 0.37f, 15f), pm.transform.localPosition);
        Assert.Equal(LayerMask.NameToLayer("GuideScene"), pm.layer);
        Assert.True(guide.mActionBtn.gameObject.activeSelf);

        guide.OnClickSkip();
        Module.Frames(2);

        Assert.NotEmpty(Module.Sent(EmRpcCmd.Cmd_U2N_Instruction_2_Scan_Face));
        Assert.Equal(SWAppSceneType.MainScene, WXCCameraManager.currentType);
        Assert.Null(GameObject.Find("girl0(Clone)"));
    }

    // Once the guide has played, opening it again puts the avatar closer, with the talk animations.
    [Fact]
    public void SecondOpeningPlacesTheAvatarCloserWithTheTalkAnimator()
    {
        var guide = OpenGuide();
        guide.OnClickSkip();
        Module.Frames(2);

        Screens.OpenUnity(EmUiSwitchType.Em_UiSwitchTypeIntruction);

        GameObject pm = GameObject.Find("girl0(Clone)");
        Assert.Equal(new Vector3(0f, 0.22f, 9.5f), pm.transform.localPosition);
        Assert.Same(SWUtility.GetTalkAnimationController(), pm.GetComponent<Animator>().runtimeAnimatorController);
    }

    // Back from the guide with no friend profile behind it asks the app to close the module.
    [Fact]
    public void BackFromTheGuideClosesTheModule()
    {
        var guide = OpenGuide();

        guide.onClickBack();
        Module.Frames(2);

        Assert.NotEmpty(Module.Sent(EmRpcCmd.Cmd_CommonCloseUnity));
        Assert.Null(GameObject.Find("girl0(Clone)"));
    }
}
