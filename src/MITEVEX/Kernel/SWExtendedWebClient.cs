/*
 * Web client that sets the HTTP connection limit of each request it makes to ConnectionLimit,
 * which starts at SWDownloadTaskManager.MAX_WEB_CLIENT_REQUEST.
 */
using System;
using System.Net;

namespace MITEVEX.Kernel
{
    public class SWExtendedWebClient : System.Net.WebClient
    {
        public SWExtendedWebClient()
            : base()
        {
            ConnectionLimit = SWDownloadTaskManager.MAX_WEB_CLIENT_REQUEST;
        }
        public int ConnectionLimit
        {
            get;
            set;
        }

        protected override WebRequest GetWebRequest(Uri address)
        {

            HttpWebRequest request = base.GetWebRequest(address) as HttpWebRequest;
            if (request != null)
            {
                // ServicePoint is shared per host, so this limit applies to all requests to that
                // host.
                request.ServicePoint.ConnectionLimit = ConnectionLimit;
            }
            return request;
        }
    }
}
