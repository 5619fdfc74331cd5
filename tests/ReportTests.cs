using System;
using EldeBex;
using MITEVEX.App.UIAdapter;
using UnityEngine;
using Xunit;

public class ReportTests
{
    // A toast the module asks the app to show (confirming a friend pick with nobody picked).
    [Fact]
    public void ConfirmingWithNobodyPickedAsksTheAppForAToast()
    {
        Module.Start();
        var friends = new GameObject("FriendsSceneController").AddComponent<FriendsSceneController>();
        new GameObject("FriendsListController").AddComponent<FriendsListController>();

        friends.OnClickConfirmBtn();

        Assert.Equal("请选择好友", Module.Last<RPCMessageToastParam>(EmRpcCmd.Cmd_CommonU2NShowToast).tips);
    }

    // Click and value reports reach the app with page, action, count and value.
    [Fact]
    public void ClickAndValueReportsReachTheApp()
    {
        Module.Start();

        SWDataAdapterUtil.AddClientClickReport(Em_RPC_WapID.SPECIAL_PAGE, Em_RPC_ActionID.ARIntropageEnter, 2);
        SWDataAdapterUtil.AddClientValueReport(Em_RPC_WapID.SPECIAL_PAGE, Em_RPC_ActionID.ARCloud3DDressUp, "fail");

        var click = Module.Last<RPC_ClientClickReport>(EmRpcCmd.Cmd_Common_U2N_ClientClickReport);
        var value = Module.Last<RPC_ClientValueReport>(EmRpcCmd.Cmd_Common_U2N_ClientValueReport);
        Assert.Equal(Em_RPC_WapID.SPECIAL_PAGE, click.wapID);
        Assert.Equal(Em_RPC_ActionID.ARIntropageEnter, click.actionID);
        Assert.Equal(2, click.clickCnt);
        Assert.Equal(Em_RPC_ActionID.ARCloud3DDressUp, value.actionID);
        Assert.Equal("fail", value.strValue);
    }

    // The log hook SWGlobalManager sets up reports a logged exception, once, with its stack to the app.
    [Fact]
    public void LoggedExceptionIsReportedToTheApp()
    {
        Module.Start();
        try { throw new InvalidOperationException("boom"); }
        catch (Exception e) { Debug.LogException(e); }

        var report = Module.Payload<PRCMessageException>(Assert.Single(Module.Sent(EmRpcCmd.Cmd_Common_U2N_ExceptionReport)));
        Assert.Contains("boom", report.message);
        Assert.Contains(nameof(LoggedExceptionIsReportedToTheApp), report.stacktrace);
    }

    // SWGlobalManager.logCallBack: errors, warnings and plain logs are not reported.
    [Fact]
    public void LoggedErrorIsNotReported()
    {
        Module.Start();

        Debug.LogError("not an exception");

        Assert.Empty(Module.Sent(EmRpcCmd.Cmd_Common_U2N_ExceptionReport));
    }

    // SWDataAdapterUtil.ReportException: nothing goes out only when message and stack are both empty.
    [Theory]
    [InlineData("", "", false)]
    [InlineData("", "at Somewhere()", true)]
    public void ExceptionReportNeedsAMessageOrAStack(string message, string stack, bool sent)
    {
        Module.Start();

        SWDataAdapterUtil.ReportException(message, stack);

        Assert.Equal(sent, Module.Sent(EmRpcCmd.Cmd_Common_U2N_ExceptionReport).Count > 0);
    }

    // Asking the app whether the own 3D profile is set up; no readable answer counts as not set up.
    [Theory]
    [InlineData(true, true)]
    [InlineData(false, false)]
    public void SelfProfileCheckReadsTheAppsAnswer(bool answered, bool expected)
    {
        Module.Start();
        if (answered) Module.Reply(EmRpcCmd.Cmd_Profile_U2N_Check_Self_Set_3D, new RPCMessageBool { paraBool = true });

        bool result = SWDataAdapterUtil.CheckAndSetupSelf3DTalkProfile(true, CheckSelf3DTalkFromType.Invite);

        var asked = Module.Last<RPCMessageIntAndBool>(EmRpcCmd.Cmd_Profile_U2N_Check_Self_Set_3D);
        Assert.True(asked.paraBool);
        Assert.Equal((int)CheckSelf3DTalkFromType.Invite, asked.paraInt);
        Assert.Equal(expected, result);
    }
}
