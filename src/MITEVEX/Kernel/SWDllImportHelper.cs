namespace MITEVEX.Kernel
{
    public static class SWDllImportHelper
    {
        public const string K_NETLIB_NAME = "libWXCLibNet";
        public const string K_PALTFORMLIB =
#if UNITY_ANDROID
            "SWOCLib";
#elif UNITY_IPHONE
            "__Internal";
#else
            "SWOCLib";
#endif
    }
}
