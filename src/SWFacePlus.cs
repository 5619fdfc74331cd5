/*
 * Wraps a native face-expression library and calls into it only on iOS and Android players; on any
 * other platform each member returns a fixed fallback value or does nothing. Callers push remote
 * or realtime expression arrays for a member id into the library and pull current output or
 * realtime vectors into arrays they supply. The library reports locally detected expressions
 * through one static callback, which copies the raw bytes into a managed array, converts them to
 * floats and forwards them to the public delegate field. The local and realtime registration
 * methods share that one field, so the most recently set delegate receives reports from both
 * sources. Teardown clears both registrations before shutting the native side down.
 */
using System;
using System.Runtime.InteropServices;
using AOT;
using System.Linq.Expressions;
using Assets.Common.Ultilities;
using UnityEngine;

public static class SWFacePlus
{

    [DllImport("wxcfaceengine")]
    private static extern IntPtr faceplus_get_error_message();

    [DllImport("wxcfaceengine")]
    private static extern bool faceplus_init(string video_source);

    [DllImport("wxcfaceengine")]
    private static extern bool faceplus_teardown(bool isSync = false);

    [DllImport("wxcfaceengine")]
    private static extern int faceplus_output_channels_count();

    [DllImport("wxcfaceengine")]
    private static extern IntPtr faceplus_output_channel_name(int index);

    [DllImport("wxcfaceengine")]
    private static extern bool faceplus_current_output_vector(int uuid,[Out] float[] vector);

	[DllImport("wxcfaceengine")]
	private static extern bool faceplus_current_realtime_vector(int uuid,[Out] float[] vector);

    [DllImport("wxcfaceengine")]
    private static extern bool faceplus_is_realtime_ready(int uuid);

    [DllImport("wxcfaceengine")]
    private static extern bool wxcface_on_recv_remote_face(int uuid , float[] data , int errCode);
    
	[DllImport("wxcfaceengine")]
	private static extern bool wxcface_on_recv_realtime_face(int uuid , float[] data , int errCode);

	[DllImport("wxcfaceengine")]
	private static extern bool wxcface_on_realtime_member_exit(int uuid);

    [DllImport("wxcfaceengine")]
    private static extern bool wxcface_set_local_face_callback(OnLocalFaceExpessionDetectedInternal callback);

    [DllImport("wxcfaceengine")]
    private static extern bool wxcface_set_realtime_face_callback(OnLocalFaceExpessionDetectedInternal callback);

    public delegate void OnLocalFaceExpessionDetected(float[] data , int errCode);

    /// <summary>
    /// Shared by both registration methods; assigning it directly changes who is notified but
    /// registers nothing with the native side.
    /// </summary>
    public static OnLocalFaceExpessionDetected OnLocalFaceExpessionDetected_;

    private unsafe delegate void OnLocalFaceExpessionDetectedInternal(byte* data, int len, int errCode);

    /// <summary>
    /// The delegate handed to native code, held here so it is never collected while native code
    /// keeps its pointer.
    /// </summary>
    private static unsafe readonly OnLocalFaceExpessionDetectedInternal sNativeCallback = OnLocalFaceExpessionDetectedInternalCallBack;

    /// <summary>
    /// The attribute lets the AOT build expose this static method to native code as a callable
    /// function pointer.
    /// </summary>
    [MonoPInvokeCallback(typeof(OnLocalFaceExpessionDetectedInternal))]
    static unsafe void OnLocalFaceExpessionDetectedInternalCallBack(byte* data, int len, int errCode)
    {
        // With no delegate set, the reported bytes are dropped without being copied.
        if(OnLocalFaceExpessionDetected_ != null)
        {
            var dataBytes = new byte[len];
            // Copies exactly len bytes out of native memory into a new managed array; for len 8,
            // eight bytes are copied before conversion to floats.
            Marshal.Copy((IntPtr)data, dataBytes, 0, len);
            OnLocalFaceExpessionDetected_(dataBytes.GetFloatDatasFromByteDatas(), errCode);
        }
    }

    /// <summary>
    /// Off-device this returns false without touching the native library.
    /// </summary>
    public static bool Init(string source)
    {
        if(Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.Android)
        {
            SWLogUtil.Debug("SWFacePlus Init:" + source);
            bool result = faceplus_init(source);
            SWLogUtil.Debug("SWFacePlus source:" + source + ",Result: " + result);
            return result;
        }

        return false;
    }

    public static bool Teardown()
    {   
        // Both calls clear the shared delegate, and on device they also unregister the native
        // callbacks, before shutdown is requested.
        SetRealtimeLocalExpressionDetectedCallback(null);
        SetLocalExpressionDetectedCallback(null);
        if (Application.platform != RuntimePlatform.IPhonePlayer && Application.platform != RuntimePlatform.Android)
        {
            return true;
        }
        // The extern's default argument applies here, so shutdown is requested with isSync false.
        return faceplus_teardown();
    }

	public static int ChannelCount
	{
		get
		{
			if (Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.Android)
			{
				return faceplus_output_channels_count(); 
			}
			else
			{
				return 0;
			}
		}
	}

	public static string GetChannelName(int index)
	{
		if(Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.Android)
		{
			// ChannelCount queries the native library on every read, so this check calls it once
			// or twice; with a count of 4, index 4 or -1 throws.
			if(index < 0 || index >= ChannelCount)
			{
                SWLogUtil.Debug("SWFacePlus GetChannelName index:" + index + ",count:" + ChannelCount);
				throw new IndexOutOfRangeException();
			}

			// Marshal.PtrToStringAnsi returns null when the native side hands back a null pointer.
			return Marshal.PtrToStringAnsi(faceplus_output_channel_name(index));
		}
        return String.Empty;
	}

	/// <summary>
	/// The native side writes into the caller's array in place; the caller chooses its length, and
	/// the bool reports the native result.
	/// </summary>
	public static bool GetLiveCurrentVector(int uuid , float[] vector)
	{
		if(Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.Android)
		{
			return faceplus_current_output_vector(uuid, vector);
		}

		return false;
    }

    public static bool GetRealtimeCurrentVector(int uuid, float[] vector)
    {
        if (Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.Android)
        {
            return faceplus_current_realtime_vector(uuid, vector);
        }

        return false;
    }

    public static bool GetRealtimeIsReady(int uuid)
    {
        if (Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.Android)
        {
            return faceplus_is_realtime_ready(uuid);
        }
        return false;
    }

    public static void ApplyRemoteFaceExpression(int uuid , float[] data, int errCode)
    {
        if (Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.Android)
        {
            // The native return value is discarded, so callers get no success indication.
            wxcface_on_recv_remote_face(uuid, data, errCode);
        }
    }
    
    public static void ApplyRealtimeFaceExpression(int uuid, float[] data, int errCode = 0)
    {
        if (Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.Android)
        {
            wxcface_on_recv_realtime_face(uuid, data, errCode);
        }
    }

	public static void RealTimeTalkMemberExit(int uuid)
	{
		if (Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.Android)
		{
			wxcface_on_realtime_member_exit(uuid);
		}
	}

    public static unsafe void SetLocalExpressionDetectedCallback(OnLocalFaceExpessionDetected callback)
    {
        // Set before the platform check, so the managed delegate changes on every platform even
        // though native registration happens only on device.
        OnLocalFaceExpessionDetected_ = callback;

        if (Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.Android)
        {
            if (callback != null)
            {
                // Passes the long-lived static delegate rather than a new one, so the pointer the
                // native side keeps stays valid.
                wxcface_set_local_face_callback(sNativeCallback);
            }
            else
            {
                wxcface_set_local_face_callback(null);
            }
        }
    }

    public static unsafe void SetRealtimeLocalExpressionDetectedCallback(OnLocalFaceExpessionDetected callback)
    {
        // Overwrites the same field used by the local setter, replacing whichever delegate was set
        // there.
        OnLocalFaceExpessionDetected_ = callback;

        if (Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.Android)
        {
            if (callback != null)
            {
                wxcface_set_realtime_face_callback(sNativeCallback);
            }
            else
            {
                wxcface_set_realtime_face_callback(null);
            }
        }
    }

    public static bool GetLocalHasDetectFace()
    {
        if (Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.Android)
        {
            // Only a non-null message other than "ExpErrorOK" counts as no face; a null message,
            // and every off-device call, report true.
            var result = Marshal.PtrToStringAnsi(faceplus_get_error_message());
            if(result != null && result != "ExpErrorOK")
            {
                return false;
            }
        }

        return true;
    }
}
