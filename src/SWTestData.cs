using System.Collections.Generic;
using EldeBex;
using MITEVEX.App.UIAdapter;
using MITEVEX.Kernel;

/// <summary>
/// Friends for testing in the desktop editor, where there is no native app to ask.
/// </summary>
public static class SWTestData
{
    // One friend a line: uuid,name,model.
    private const string FRIENDS_LIST = "10001,张三,boy0\n10002,李四,girl0\n10003,王五,boy0\n10004,赵六,girl0\n"
        + "10005,Alice,girl0\n10006,Bob,boy0\n10007,陈小明,boy0\n10008,007,girl0";

    /// <summary>
    /// Builds the list the way the friends cache does: letters computed, sorted, and the PM last.
    /// An empty string gives the built-in friends.
    /// </summary>
    public static List<TalkMember> FriendsListStringToArray(string friendsString)
    {
        if (string.IsNullOrEmpty(friendsString))
        {
            friendsString = FRIENDS_LIST;
        }
        List<SWUserData> users = new List<SWUserData>();
        foreach (string line in friendsString.Split('\n'))
        {
            string[] fields = line.Split(',');
            int uuid;
            if (fields.Length < 3 || !int.TryParse(fields[0], out uuid))
            {
                continue;
            }
            SWUserData user = new SWUserData();
            user.uuid = uuid;
            user.name = fields[1];
            user.modelId = fields[2];
            users.Add(user);
        }
        List<TalkMember> result = SWUserDataHelper.ConvertUserListToTalkMemberList(users, true);
        result.Add(SWDataAdapterUtil.GetPMInfo());
        return result;
    }
}
