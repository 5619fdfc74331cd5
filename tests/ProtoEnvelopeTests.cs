/*
 * Round-trips the protobuf envelopes through SWProtoUtil, reading them back as the native side
 * would, and checks that Deserialize gives null for input it cannot read.
 */
using EldeBex;
using MITEVEX.Common;
using ProtoBuf;
using Xunit;

public class ProtoEnvelopeTests
{
    // The request envelope the module hands the native side, read back as the native side reads it.
    [Fact]
    public void RequestEnvelopeCarriesCommandPayloadFlagAndTaskId()
    {
        var inner = new RPCMessageString { paraStr = "hello" };
        // The inner message is serialized on its own, so param holds nested bytes that need a
        // second Deserialize to read.
        var msg = new RPCMessage { cmd = EmRpcCmd.Cmd_CommonU2NShowToast, param = SWProtoUtil.Serialize<IExtensible>(inner), flag = 1, taskId = 42 };

        var read = SWProtoUtil.Deserialize<RPCMessage>(SWProtoUtil.Serialize(msg));

        Assert.Equal(EmRpcCmd.Cmd_CommonU2NShowToast, read.cmd);
        Assert.Equal(1, read.flag);
        Assert.Equal(42L, read.taskId);
        Assert.Equal("hello", SWProtoUtil.Deserialize<RPCMessageString>(read.param).paraStr);
    }

    [Fact]
    public void ResultEnvelopeCarriesDataAndType()
    {
        var result = new PRCMessageResult { data = SWProtoUtil.Serialize(new RPCMessageInt { paraInt = 7 }), type = 123 };

        var read = SWProtoUtil.Deserialize<PRCMessageResult>(SWProtoUtil.Serialize(result));

        Assert.Equal(123, read.type);
        Assert.Equal(7, SWProtoUtil.Deserialize<RPCMessageInt>(read.data).paraInt);
    }

    [Fact]
    public void DeserializeOfNullEmptyOrBrokenInputGivesNull()
    {
        // Null, empty and unreadable bytes each give null rather than an exception, so callers
        // must check the result for null.
        Assert.Null(SWProtoUtil.Deserialize<PRCMessageResult>(null));
        Assert.Null(SWProtoUtil.Deserialize<PRCMessageResult>(new byte[0]));
        Assert.Null(SWProtoUtil.Deserialize<PRCMessageResult>(new byte[] { 0x0a, 0x05, 0x01 }));
    }
}
