/*
 * Static factory that holds a log tag. A nested private class holds the names of the root objects
 * for the profile, friend profile, main, friends, talk, guide, recommend and login scenes.
 */
using UnityEngine;

using EldeBex;

public static class SWFactory {
    private const string TAG = "[SWFactory]";

    private static class SWPath
    {
        private const string ScenePath_ProfileScene = "ProfileSceneRoot";
        private const string ScenePath_FriendProfileScene = "FriendProfileSceneRoot";
        private const string ScenePath_MainScene = "MainSceneRoot";
        private const string ScenePath_FriendsScene = "FriendsSceneRoot";
        private const string ScenePath_TalkScene = "TalkSceneRoot";
        private const string ScenePath_GuideScene = "GuideSceneRoot";
        private const string ScenePath_RecommondScene = "RecommondSceneRoot";
        private const string ScenePath_LoginScene = "LoginSceneRoot";
    }
}
