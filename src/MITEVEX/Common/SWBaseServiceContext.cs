/*
 * Read-only holder for an account uuid and a device id; both are set once in the constructor.
 */
namespace MITEVEX.Common
{
    public class SWBaseServiceContext
    {
        private uint mUuid;
        private string mDeviceId;

        public SWBaseServiceContext(uint accountUuid, string deviceId)
        {
            mUuid = accountUuid;
            mDeviceId = deviceId;
        }

        public uint AccountUuid
        {
            get
            {
                return mUuid;
            }

        }

        public string deviceId
        {
            get
            {
                return mDeviceId;
            }
        }
    }
}
