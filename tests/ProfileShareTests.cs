/*
 * Drives the own profile's emotion share and checks what reaches the app. StartLaughing triggers
 * the laughing emotion and runs a few frames; AnimationAt jumps the body's animator to a
 * normalized time and calls ShareAnimationBehaviour.OnStateMove by hand, so the recording check
 * runs at exactly that point. Each test then reads the commands the module sent to the Java side.
 * Dispose resets the camera manager's static scene type after each test.
 */
using System.Collections.Generic;
using System.IO;
using EldeBex;
using MITEVEX.Common;
using UnityEngine;
using Xunit;

public class ProfileShareTests : System.IDisposable
{
    /// <summary>
    /// currentType is static, so without this reset the next test would start on the screen this
    /// one left.
    /// </summary>
    public void Dispose() { WXCCameraManager.currentType = SWAppSceneType.UnUsed; }

    static Animator StartLaughing(ProfileSceneController c)
    {
        var body = GameObject.Find("boy_stand").GetComponent<Animator>();
        c.OnClickEmotion((int)ESWMemberEmotionType.E_Laughing);
        Module.Frames(3);
        return body;
    }

    static void AnimationAt(Animator body, float time)
    {
        // Normalized time counts loops: 0.99 falls in the first loop's last frames, 0.5 in its
        // middle, and 1.5 in the second loop.
        body.Play("emoji_langhing_boy", 0, time);
        // Called directly so that the check runs for the state just set, with no frames needed in
        // between.
        new ShareAnimationBehaviour().OnStateMove(body, body.GetCurrentAnimatorStateInfo(0), 0);
    }

    // An emotion is recorded as a series, handed to the app to save and share; the app's ShareFinish restores the screen.
    [Fact]
    public void EmotionIsCapturedSavedSharedAndScreenRestoredOnShareFinish()
    {
        Module.Start();
        var c = AvatarScreens.EnterProfile();

        AnimationAt(StartLaughing(c), 0.99f);

        var files = Module.Last<RPCMessageStringList>(EmRpcCmd.Cmd_Share_U2N_SaveShareImages).paraStrList;
        Assert.NotEmpty(files);
        Assert.All(files, f => Assert.True(File.Exists(f)));
        Assert.Equal(((int)EMConversationDetailMenuIndex.EM_CONVERSATION_DETAIL_MENU_SHARE).ToString(), Module.Last<RPCMessageThreeString>(EmRpcCmd.Cmd_Share_U2N_ShowShareSheet).paraStrOne);
        Assert.False(c.uiNormalProfile.gameObject.activeSelf);

        Module.Send(EmRpcCmd.Cmd_Share_N2U_ShareFinish, new RPCMessageBool { paraBool = true });
        Module.Frames(1);

        Assert.True(c.uiNormalProfile.gameObject.activeSelf);
        Assert.False(c.captureCamera.gameObject.activeSelf);
        Assert.True(GameObject.Find("ProfileRoot/Plane").GetComponent<MeshRenderer>().enabled);
    }

    // Rule: recording stops only in the last frames of the emotion's first loop.
    [Theory]
    [InlineData(0.5f)]
    [InlineData(1.5f)]
    public void RecordingGoesOnOutsideTheLastFramesOfTheFirstLoop(float time)
    {
        Module.Start();
        var c = AvatarScreens.EnterProfile();

        AnimationAt(StartLaughing(c), time);

        Assert.Empty(Module.Sent(EmRpcCmd.Cmd_Share_U2N_SaveShareImages));
    }

    // Rule: the same emotion again reuses the saved clip: the share sheet reopens without a new recording.
    [Fact]
    public void SameEmotionAgainReopensTheShareSheetWithoutRecording()
    {
        Module.Start();
        var c = AvatarScreens.EnterProfile();
        AnimationAt(StartLaughing(c), 0.99f);
        // No payload: this only restores the screen before the second laugh.
        Module.Send(EmRpcCmd.Cmd_Share_N2U_ShareFinish);

        AnimationAt(StartLaughing(c), 0.99f);

        // The second laugh saved no new images but still opened the sheet.
        Assert.Single(Module.Sent(EmRpcCmd.Cmd_Share_U2N_SaveShareImages));
        Assert.Equal(2, Module.Sent(EmRpcCmd.Cmd_Share_U2N_ShowShareSheet).Count);
    }
}
