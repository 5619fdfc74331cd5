using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using EldeBex;
using MITEVEX.Kernel;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// Outfit bundles come from a loopback HTTP server the test starts; nothing reaches the network.
public class DressDownloadTests : IDisposable
{
    readonly HttpListener server = new HttpListener();
    readonly string baseUrl;
    // A top of the male coats, and its bundle: a placeholder bundle holding the top's own assets.
    readonly string name = "boy0_coat-" + Guid.NewGuid().ToString("N").Substring(0, 8);
    readonly byte[] bundle;
    int requests;

    public DressDownloadTests()
    {
        bundle = Encoding.UTF8.GetBytes(name + "\n");
        var probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        baseUrl = "http://127.0.0.1:" + ((IPEndPoint)probe.LocalEndpoint).Port + "/";
        probe.Stop();
        server.Prefixes.Add(baseUrl);
        server.Start();
        new Thread(Serve) { IsBackground = true }.Start();
    }

    void Serve()
    {
        try
        {
            while (true)
            {
                HttpListenerContext ctx = server.GetContext();
                Interlocked.Increment(ref requests);
                ctx.Response.OutputStream.Write(bundle, 0, bundle.Length);
                ctx.Response.Close();
            }
        }
        catch (Exception) { }
    }

    public void Dispose() { server.Close(); }

    static string BundlePath(string name) { return Path.Combine(SWEquipService.getEquipBundlePath(), SWEquipService.getBundleName(name)); }

    // The app's dress-up list: one Android top of the male coats type.
    void ReplyDressUpList(string name, string md5, uint bodymask = 0)
    {
        SWCloud3DDressUpInfo info = Info(name, md5, "id-" + name);
        info.bodymask = bodymask;
        ReplyDressUpList(info);
    }

    // An Android outfit of the list; an outfit of more than one id is a suit of those parts.
    SWCloud3DDressUpInfo Info(string name, string md5, params string[] ids)
    {
        var info = new SWCloud3DDressUpInfo();
        info.idlist.AddRange(ids);
        info.zipinfo.Add(new SWCloud3DDressUpZipInfo { zipname = Encoding.Default.GetBytes(name), ziptype = 2, zipurl = baseUrl + name, zipmd5 = md5 });
        return info;
    }

    // The app's dress-up list: these outfits, all of the male coats type.
    void ReplyDressUpList(params SWCloud3DDressUpInfo[] infos)
    {
        var type = new SWCloud3DDressUpType { name = Encoding.Default.GetBytes("coats"), sex = "male" };
        type.infolist.AddRange(infos);
        var list = new SWCloud3DDressUpList { version = 1 };
        list.infolist.Add(type);
        Module.Reply(EmRpcCmd.Cmd_Equip_U2N_GetDressUpList, new RPCMessageBytes { paraData = MITEVEX.Common.SWProtoUtil.Serialize(list) });
    }

    static SWEquipService Equip { get { return SWServiceManager.getInstance().EquipService; } }

    static void PreDownload(string name)
    {
        Module.Send(EmRpcCmd.Cmd_User_Data_N2U_User_Equip_PreDownload, new RPCMessageString { paraStr = "{\"coats\":\"" + name + "\"}" });
    }

    // The app's pre-download command fetches the outfit, checks its md5, writes the bundle and loads it.
    [Fact]
    public void PreDownloadCommandFetchesChecksWritesAndLoadsTheBundle()
    {
        Module.Start();
        Screens.CameraManager();
        AvatarScreens.Profile();
        ReplyDressUpList(name, SWCryptUtil.MD5Bytes(bundle));

        PreDownload(name);

        Assert.True(AvatarScreens.FramesUntil(() => Equip.hasDownloadByCache(name)));
        Assert.Equal(bundle, File.ReadAllBytes(BundlePath(name)));
        Assert.Equal(1, requests);
    }

    // The dress-up screen with the coats tab open and the outfit's tile showing its download button.
    static Transform OpenCoatsTile(ProfileSceneController profile, string name)
    {
        Toggle tab = AvatarScreens.Tab("coats");
        tab.isOn = true;
        profile.OnEquipmentTypeChanged(tab);
        Transform tile = AvatarScreens.Child(profile.detailToggleGroup, name);
        tile.gameObject.AddComponent<Toggle>();
        AvatarScreens.Child(tile, "bg");
        Transform btn = AvatarScreens.Child(tile, "DownloadBtn");
        AvatarScreens.Child<Image>(btn, "icon");
        AvatarScreens.Child<Text>(btn, "DownloadingTips");
        return tile;
    }

    static void TapDownload(ProfileSceneController profile, string name)
    {
        var label = new GameObject("DownloadLabel").AddComponent<RectTransform>();
        label.gameObject.AddComponent<Text>().text = name;
        profile.onClickDown(label);
    }

    // On the dress-up screen, tapping download fetches the bundle and the tile's download button goes away.
    [Fact]
    public void TappingDownloadOnTheDressUpScreenFetchesTheBundleAndHidesTheButton()
    {
        Module.Start();
        Screens.CameraManager();
        var profile = AvatarScreens.Profile();
        ReplyDressUpList(name, SWCryptUtil.MD5Bytes(bundle));
        Assert.True(Equip.initDressUpList());
        Transform tile = OpenCoatsTile(profile, name);

        TapDownload(profile, name);

        Transform btn = tile.Find("DownloadBtn");
        Assert.True(AvatarScreens.FramesUntil(() => !btn.gameObject.activeSelf));
        Assert.True(Equip.hasDownloadByCache(name));
        Assert.True(File.Exists(BundlePath(name)));
    }

    // A download whose md5 differs from the list's is not used: no bundle is written and the tile offers the download again.
    [Fact]
    public void DownloadWithAnotherMd5IsNotUsed()
    {
        Module.Start();
        Screens.CameraManager();
        var profile = AvatarScreens.Profile();
        ReplyDressUpList(name, SWCryptUtil.Md5String("another bundle"));
        Assert.True(Equip.initDressUpList());
        Transform tile = OpenCoatsTile(profile, name);
        Transform icon = tile.Find("DownloadBtn/icon");
        icon.gameObject.SetActive(false);

        TapDownload(profile, name);

        Assert.True(AvatarScreens.FramesUntil(() => icon.gameObject.activeSelf));
        Assert.Equal(1, requests);
        Assert.False(File.Exists(BundlePath(name)));
        Assert.Equal(SWEquipService.SWDressDownState.NotDownload, Equip.getDressDownStateByCache(name));
    }

    // A bundle already on disk counts as downloaded only when its md5 matches the list; a stale one is replaced.
    [Theory]
    [InlineData(true, 0)]
    [InlineData(false, 1)]
    public void BundleOnDiskIsUsedOnlyWhenItsMd5Matches(bool matches, int expectedRequests)
    {
        Module.Start();
        Screens.CameraManager();
        AvatarScreens.Profile();
        File.WriteAllBytes(BundlePath(name), matches ? bundle : Encoding.UTF8.GetBytes("stale bundle"));
        ReplyDressUpList(name, SWCryptUtil.MD5Bytes(bundle));

        PreDownload(name);

        Assert.True(AvatarScreens.FramesUntil(() => Equip.hasDownloadByCache(name)));
        Assert.Equal(bundle, File.ReadAllBytes(BundlePath(name)));
        Assert.Equal(expectedRequests, requests);
    }

    // The image cache's download queue, once MAX_WEB_CLIENT_REQUEST downloads run: a caller asking again for a URL still
    // queued gets that URL's client, and when it finishes the URL queued after it is next.
    [Fact]
    public void RequestForAQueuedUrlGetsThatUrlsClient()
    {
        var downloads = new SWDownloadTaskManager();
        SWDownloadTaskManager.DownloadSucHandler done = (u, p, d) => { };
        for (int i = 0; i < SWDownloadTaskManager.MAX_WEB_CLIENT_REQUEST; i++) downloads.GetSWExtendWebClient(baseUrl + i, done);
        Assert.Null(downloads.GetSWExtendWebClient(baseUrl + "a", done));
        Assert.Null(downloads.GetSWExtendWebClient(baseUrl + "b", done));
        downloads.NotifyDownloadFinish(baseUrl + "0", string.Empty, null);

        Assert.NotNull(downloads.GetSWExtendWebClient(baseUrl + "a", done));
        downloads.NotifyDownloadFinish(baseUrl + "a", string.Empty, null);

        Assert.Equal(baseUrl + "b", downloads.GetSWExtendWebClientContinue().Key);
    }

    // A dress-up list that cannot be built (two outfits share a zip name) fails init each time, not only the first.
    [Fact]
    public void DressUpListThatCannotBeBuiltFailsInitEachTime()
    {
        Module.Start();
        string md5 = SWCryptUtil.MD5Bytes(bundle);
        ReplyDressUpList(Info(name, md5, "id-1"), Info(name, md5, "id-2"));

        Assert.False(Equip.initDressUpList());
        Assert.False(Equip.initDressUpList());
    }

    // A suit counts as downloaded only when all its parts are: a top that arrives while the suit's trousers still
    // download leaves the suit not downloaded.
    [Fact]
    public void SuitIsNotDownloadedWhileOneOfItsPartsStillDownloads()
    {
        Module.Start();
        Screens.CameraManager();
        AvatarScreens.Profile();
        string md5 = SWCryptUtil.MD5Bytes(bundle), pants = name.Replace("coat", "pants"), suit = name + "_" + pants.Split('_')[1];
        ReplyDressUpList(Info(name, md5, "id-coat"), Info(pants, md5, "id-pants"), Info(suit, md5, "id-coat", "id-pants"));
        Assert.True(Equip.initDressUpList());
        Equip.SetEquipDownloading(pants);   // as the trousers' download button does

        PreDownload(name);

        Assert.True(AvatarScreens.FramesUntil(() => Equip.hasDownloadByCache(name)));
        Assert.Equal(SWEquipService.SWDressDownState.NotDownload, Equip.getDressDownStateByCache(suit));
    }

    // Choosing a top not downloaded yet fetches it, then dresses the avatar: the top's mesh is worn, the body parts
    // under the top are hidden by its mask and the others of the top's area shown.
    [Fact]
    public void ChoosingATopNotDownloadedYetDressesTheAvatarWhenItArrives()
    {
        Module.Start();
        Screens.CameraManager();
        AvatarScreens.Profile();
        ReplyDressUpList(name, SWCryptUtil.MD5Bytes(bundle), 0x0008);
        GameObject avatar = UnityEngine.Object.Instantiate(AvatarClothesInit.getBoyBody());
        avatar.SetActive(true);
        Transform body = avatar.transform.Find("All_Meshes/Body_Meshes");
        body.GetChild(4).gameObject.SetActive(false);

        ProfileManBehaviour.SetEquipmentWithTypeAndDetailCheckType(avatar, "coats", name);

        Assert.True(AvatarScreens.FramesUntil(() => !body.GetChild(3).gameObject.activeSelf));
        Assert.Equal(name, avatar.transform.Find("coat").GetComponent<SkinnedMeshRenderer>().sharedMesh.name);
        Assert.True(body.GetChild(4).gameObject.activeSelf);
        Assert.True(body.GetChild(0).gameObject.activeSelf);
    }
}
