/*
 * Abstract base for services that hold an SWBaseServiceContext and notify listeners through
 * OnServiceDataUpdate whenever RaiseServiceDataUpdate is called.
 */
namespace MITEVEX.Common
{
    public abstract class SWBaseService
    {
        public delegate void ServiceDataUpdateHandler();
        public SWBaseServiceContext mContext;
        public event ServiceDataUpdateHandler OnServiceDataUpdate;


        public SWBaseService(SWBaseServiceContext context)
        {
            mContext = context;
            // InitService is virtual and is called from the base constructor, so a derived
            // override runs before the derived constructor's body.
            InitService();
        }

        /// <summary>
        /// Leaves mContext null until ResetService(context) sets it.
        /// </summary>
        public SWBaseService()
        {
            InitService();
        }


        public virtual void InitService()
        {

        }

        public virtual void ResetService()
        {

        }

        public virtual void ResetService(SWBaseServiceContext context)
        {
            mContext = context;
        }

        public virtual void UnInitService()
        {

        }

        public void RaiseServiceDataUpdate()
        {
            if (OnServiceDataUpdate != null)
            {
                OnServiceDataUpdate();
            }
        }

    }
}
