using System.Linq;
using EldeBex;
using PINWX;
using Prinovio;
using UnityEngine;
using Xunit;

public class UpVoteListTests
{
    // The likes list as its controller reads it (found by name under the profile screen): a table view, an inactive row prototype with Item0..Item2 each holding "New", a scroll bar.
    static WXCUpVoteListController Build()
    {
        Module.Start();
        AvatarScreens.BoyProfile();
        var go = new GameObject("WXCUpVoteListController");
        var list = go.AddComponent<WXCUpVoteListController>();
        list.m_tableView = new GameObject("Table").AddComponent<TableView>();
        list.upvoteScrollBarRect = new GameObject("ScrollBar").AddComponent<RectTransform>();
        var proto = new GameObject("UpVoteCell");
        proto.AddComponent<RectTransform>().sizeDelta = new Vector2(600, 200);
        for (int i = 0; i < 3; i++)
        {
            var item = new GameObject("Item" + i);
            item.transform.SetParent(proto.transform);
            new GameObject("New").transform.SetParent(item.transform);
        }
        proto.SetActive(false);
        list.m_voteCell = proto.AddComponent<UpVoteCell>();
        Module.Frames(1);
        return list;
    }

    static void SendLikes(int count, int newCount = 0)
    {
        var msg = new RPCMessageUpvoteList();
        for (int i = 0; i < count; i++) msg.lists.Add(new RPCMessageUpvoteItemData { isnew = i < newCount });
        Module.Send(EmRpcCmd.Cmd_UpVote_N2U_UpdateSelfList, msg);
    }

    static bool Shown(TableViewCell cell, int item) { return cell.transform.Find("Item" + item).gameObject.activeSelf; }
    static bool IsNew(TableViewCell cell, int item) { return cell.transform.Find("Item" + item + "/New").gameObject.activeSelf; }

    // The app's list of likes is shown in rows of UpVoteRowItemNum, new likes marked.
    [Fact]
    public void SelfListFromTheAppIsShownInRowsOfThreeWithNewLikesMarked()
    {
        var list = Build();

        SendLikes(7, 2);

        var table = list.m_tableView;
        Assert.Null(table.GetCellAtRow(3));
        Assert.True(new[] { 0, 1, 2 }.All(i => Shown(table.GetCellAtRow(0), i) && Shown(table.GetCellAtRow(1), i)));
        Assert.True(Shown(table.GetCellAtRow(2), 0));
        Assert.False(Shown(table.GetCellAtRow(2), 1));
        Assert.True(IsNew(table.GetCellAtRow(0), 1));
        Assert.False(IsNew(table.GetCellAtRow(0), 2));
        Assert.True(list.upvoteScrollBarRect.gameObject.activeSelf);
    }

    // Rule: a count that fills its rows exactly gives no empty trailing row; two rows need no scroll bar.
    [Fact]
    public void ExactMultipleOfTheRowSizeGivesOnlyFullRows()
    {
        var list = Build();

        SendLikes(6);

        Assert.True(Shown(list.m_tableView.GetCellAtRow(1), 2));
        Assert.Null(list.m_tableView.GetCellAtRow(2));
        Assert.False(list.upvoteScrollBarRect.gameObject.activeSelf);
    }

    // Error path: a push without payload counts as an empty list and clears the rows shown.
    [Fact]
    public void PushWithoutPayloadClearsTheList()
    {
        var list = Build();
        SendLikes(7);

        Module.Send(EmRpcCmd.Cmd_UpVote_N2U_UpdateSelfList);

        Assert.Null(list.m_tableView.GetCellAtRow(0));
        Assert.False(list.upvoteScrollBarRect.gameObject.activeSelf);
    }
}
