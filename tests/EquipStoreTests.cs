using System;
using EldeBex;
using MITEVEX.Common;
using MITEVEX.Kernel;
using Xunit;

public class EquipStoreTests
{
    // The key/value store keeps a value across two openings of the same store file.
    [Fact]
    public void KeyValueStoreKeepsAValueAcrossOpenings()
    {
        Module.Start();
        string name = "t2-kv-" + Guid.NewGuid().ToString("N");
        new SWDBKVStorage(name, "0").SetValue("outfit", "boy0_coat-1");

        var reopened = new SWDBKVStorage(name, "0");

        Assert.Equal("boy0_coat-1", reopened.GetValue("outfit"));
        Assert.Null(reopened.GetValue("missing"));
    }

    // A user's outfit becomes the JSON text SWEquipService writes, and SimpleJSON reads every id back intact.
    [Fact]
    public void UserOutfitJsonReadsBackThroughSimpleJson()
    {
        var info = new SWEquipInfo { hairId = "boy0_hair-1", suitId = "", topsId = "boy0_\"coat\"\\1", bottomsId = "男裤", shoesId = "boy0_shoes-2" };
        TalkMember member = SWUserDataHelper.ConvertUserToTalkMember(new SWUserData { uuid = 7, modelId = "boy0", name = "A", equipInfo = info });

        SimpleJSON.JSONNode js = SimpleJSON.JSON.Parse(member.equipJsonString);

        Assert.Equal("boy0_hair-1", js["hairs"].Value);
        Assert.Equal("", js["suit"].Value);
        Assert.Equal("boy0_\"coat\"\\1", js["coats"].Value);
        Assert.Equal("男裤", js["pants"].Value);
        Assert.Equal("boy0_shoes-2", js["shoes"].Value);
    }
}
