/*
 * Holds one process-wide set of services and the app's background state. getInstance builds the
 * manager on first use and runs initService, which calls SWUnityCallee.Init and
 * SWNativeCaller.Init and initializes the thread manager before it creates the default store and
 * the image cache, equip and user-data services. OnAppEnterBackground and OnAppEnterForground
 * record the state and raise events to subscribers, and UnitServices shuts the services down.
 */
using MITEVEX.Common;

//单例服务管理

namespace MITEVEX.Kernel
{
    public class SWServiceManager
    {
        private SWThreadMgr mThreadMgr = null;

        private SWDBKVStorage mDefaultKVStroage = null;

        private SWUserDataService mUserDataService = null;

        private SWImageCacheService mImageCacheService = null;//图片缓存服务

        private SWEquipService mEquipService = null;

        private SWServiceManager()
        {

        }

        /// <summary>
        /// volatile, so the unlocked first check in getInstance sees the fully built instance once
        /// another thread publishes it.
        /// </summary>
        private static volatile SWServiceManager mServiceMgr = null;
        private static object mLock = new object();

        private bool mIsAppInBackGround = false;

        public delegate void OnAppEnterBackgroundCallback();
        public event OnAppEnterBackgroundCallback onEnterBackgroundHandlers;
        public delegate void OnAppEnterForgroundCallback();
        public event OnAppEnterForgroundCallback onEnterForgroundHandlers;

        //图片缓存服务
        public SWImageCacheService ImageCacheService
        {
            get
            {
                return mImageCacheService;
            }
        }
        //默认存储服务
        public SWDBKVStorage DefaultKVStroage
        {
            get
            {
                return mDefaultKVStroage;
            }
        }
        public SWThreadMgr ThreadMgr
        {
            get
            {
                return mThreadMgr;
            }
        }

        public SWEquipService EquipService
        {
            get
            {
                return mEquipService;
            }
        }

        public SWUserDataService UserDataService
        {
            get
            {
                return mUserDataService;
            }
        }

        /// <summary>
        /// Double-checked lock, so only one instance is built. initService runs inside the lock
        /// before the instance is published, so no thread gets it half set up.
        /// </summary>
        public static SWServiceManager getInstance()
        {
            if (mServiceMgr == null)
            {
                lock (mLock)
                {
                    if (mServiceMgr == null)
                    {
                        SWServiceManager serviceMgr = new SWServiceManager();
                        serviceMgr.initService();
                        mServiceMgr = serviceMgr;
                    }
                }
            }
            return mServiceMgr;
        }

        /// <summary>
        /// Tears down the thread manager first, then the image cache, equip and user-data services.
        /// The default store is left alone and the singleton is kept, so getInstance afterward
        /// returns this same shut-down instance.
        /// </summary>
        public void UnitServices()
        {
            mThreadMgr.UnInit();
            mImageCacheService.UnInitService();
            mEquipService.UnInitService();
            mUserDataService.UnInitService();
        }
        /// <summary>
        /// The flag is set before the handlers run, so a handler that calls IsAppInBackground
        /// already sees the new state; the null check skips raising the event when nobody has
        /// subscribed.
        /// </summary>
        public void OnAppEnterBackground()
        {
            mIsAppInBackGround = true;
            if (onEnterBackgroundHandlers != null)
            {
                onEnterBackgroundHandlers();
            }
 
        }
        public void OnAppEnterForground()
        {
            mIsAppInBackGround = false;
            if (onEnterForgroundHandlers != null)
            {
                onEnterForgroundHandlers();
            }
        }

        public bool IsAppInBackground()
        {
            return mIsAppInBackGround;
        }

        /// <summary>
        /// Runs once, inside getInstance's lock and before the instance is visible to other
        /// threads; the thread manager is initialized before any service is constructed.
        /// </summary>
        private void initService()
        {
            SWUnityCallee.Init();
            SWNativeCaller.Init();

            mThreadMgr = new SWThreadMgr();
            mThreadMgr.Init();
            mDefaultKVStroage = new SWDBKVStorage("DefaultStroage", "0");//默认0账号数据库

            mImageCacheService = new SWImageCacheService();

            mEquipService = new SWEquipService();

            mUserDataService = new SWUserDataService();

        }


        /// <summary>
        /// Only the equip service is reset; the other services keep their state.
        /// </summary>
        private void resetServices()
        {
            mEquipService.ResetService();
        }

        public void DOTest()
        {
        }

    }
}
