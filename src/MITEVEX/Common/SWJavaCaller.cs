/*
 * Bridges C# to a Java proxy object on Android through Unity's JNI wrappers. The Stub property
 * fetches the proxy once through a static getProxy call and caches it in mStub, and every other
 * method calls one named Java method on it. SendMsg and GetTask return null on other platforms
 * without touching Java.
 */
using UnityEngine;

namespace MITEVEX.Common
{
    public class SWJavaCaller
    {
        static SWJavaCaller()
        {
        }

        public static byte[] SendMsg(byte[] msg)
        {
            if (Application.platform == RuntimePlatform.Android) 
            {
                // A null message is sent as an empty array, so the Java side always receives a
                // byte array.
                if (msg == null) {
                    msg = new byte[0];
                }
                return Stub.Call<byte[]> ("doCsToJavaHandleCmdSync", new object[] { msg });
            }
            return null;
        }

        public static byte[] GetTask(long taskId)
        {
            if (Application.platform == RuntimePlatform.Android) 
            {
                // The task id is passed as its decimal string, not as a long.
                return Stub.Call<byte[]>("getCsToJavaReqBuffer", new object[] { taskId.ToString() });
            }
            return null;
        }

        /// <summary>
        /// Created lazily on first use and cached in mStub, so later calls reuse the same proxy.
        /// </summary>
        private static AndroidJavaObject Stub
        {
            get
            {
                if (mStub == null) {
                    AndroidJavaClass androidClass = new AndroidJavaClass ("com.tencent.secondw3d.rpc.CSharpProxy");
                    mStub = androidClass.CallStatic<AndroidJavaObject> ("getProxy", new object[] { });
                }
                return mStub;
            }
        }

        /// <summary>
        /// Unlike SendMsg and GetTask, these helpers do not check the platform. They reach Stub and
        /// JNI directly, so they only work when called on Android.
        /// </summary>
        internal static string GetRootDir()
        {
            return Stub.Call<string> ("GetRootDir", new object[] { });
        }

        internal static string GetTmpDir()
        {
            return Stub.Call<string> ("GetTmpDir", new object[] { });
        }

        internal static int DeviceInfo_CurrentClientVersion()
        {
            return Stub.Call<int> ("DeviceInfo_CurrentClientVersion", new object[]{ });
        }

        internal static string DeviceInfo_CurrentOSVersion()
        {
            return Stub.Call<string> ("DeviceInfo_CurrentOSVersion", new object[]{ });
        }

        internal static string DeviceInfo_CurrentSoftwareVersion()
        {
            return Stub.Call<string> ("DeviceInfo_CurrentSoftwareVersion", new object[]{ });
        }

        internal static string GetImei()
        {
            return Stub.Call<string> ("GetImei", new object[]{ });
        }

        private static AndroidJavaObject mStub;
    }
}
