/*
 * Serves the disk-usage chart text from InnerSvrCls.Instance.GetDiskUsedChart as a plain-text
 * response, with one call per request.
 */
using System.Web;
using System.Web.SessionState;
using Cysafen.Knight.Core;
using Cysafen.Knight.InnerService;

namespace Cysafen.Knight.KnightWeb.Ashx
{
    /// <summary>
    /// Summary description for DiskChart
    /// </summary>
    public class DiskChart : IHttpHandler, IRequiresSessionState
    {

        public void ProcessRequest(HttpContext context)
        {
            context.Response.ContentType = "text/plain";

            string strChart = InnerSvrCls.Instance.GetDiskUsedChart();
            context.Response.Write(strChart);
        }


        /// <summary>
        /// False makes ASP.NET create a new handler object for each request instead of reusing one.
        /// </summary>
        public bool IsReusable
        {
            get
            {
                return false;
            }
        }



    }
}
