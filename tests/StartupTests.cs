using System.Threading;
using EldeBex;
using MITEVEX.Kernel;
using UnityEngine;
using Xunit;

public class StartupTests
{
    // SWInitScene → SWInitEntrance → SWGlobalManager.Init: the splash closes, the global objects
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

    // The IO worker runs a burst of more than 1000 tasks posted while it is busy.
    [Fact]
    public void IoWorkerRunsABurstPostedWhileItIsBusy()
    {
        Module.Start();
        var io = SWServiceManager.getInstance().ThreadMgr.IOThread;
        var started = new ManualResetEvent(false);
        var busy = new ManualResetEvent(false);
        int ran = 0;
        io.Post(() => { started.Set(); busy.WaitOne(); });
        started.WaitOne();
        try { for (int i = 0; i < 1001; i++) io.Post(() => Interlocked.Increment(ref ran)); }
        finally { busy.Set(); }

        Assert.True(SpinWait.SpinUntil(() => Volatile.Read(ref ran) == 1001, 5000));
    }

    // A second thread asking for the services while the first one is still setting them up gets them all.
    [Fact]
    public void ServicesAskedForFromTwoThreadsAtFirstUseAreAllThere()
    {
        Module.Start();
        var field = typeof(SWServiceManager).GetField("mServiceMgr", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static);
        SWServiceManager.getInstance().UnitServices();
        field.SetValue(null, null);

        var first = new Thread(() => SWServiceManager.getInstance());
        first.Start();
        SpinWait.SpinUntil(() => field.GetValue(null) != null, 5000);
        var services = SWServiceManager.getInstance();
        bool complete = services.UserDataService != null;
        first.Join();

        Assert.True(complete);
    }
}
