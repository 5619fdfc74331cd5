using EldeBex;
using UnityEngine;
using Xunit;

public class StartupTests
{
    // Job 1: SWInitScene → SWInitEntrance → SWGlobalManager.Init: the splash closes, the global objects
    // and services come up and the dress-up list is asked for.
    [Fact]
    public void StartingTheModuleSetsUpGlobalsAndAsksForTheDressUpList()
    {
        Module.Start();

        Assert.Equal(EmUiSwitchType.Em_UiSwitchTypeHideAndroidSplash, Module.Last<PRCMessageUiSwitchParam>(EmRpcCmd.Cmd_CommonCloseUnity).switchType);
        Assert.NotNull(GameObject.Find("NativeCallProxy").GetComponent<NativeCallMgr>());
        Assert.NotNull(GameObject.Find("GlobalObj").GetComponent<AvatarClothesInit>());
        Assert.NotEmpty(Module.Sent(EmRpcCmd.Cmd_Equip_U2N_GetDressUpList));
    }
}
