/*
 * Serves one plain-text server statistic per request. The query or form value "monitor" picks
 * which InnerSvrCls.Instance method supplies the text, and that text is written as the whole
 * response body. The handler keeps no state between requests.
 */
using System;
using System.Web;
using System.Web.SessionState;
using Cysafen.Knight.InnerService;
namespace Cysafen.Knight.KnightWeb.Ashx
{
    /// <summary>
    /// Summary description for ServerMonitor
    /// </summary>
    public class ServerMonitor : IHttpHandler, IRequiresSessionState
    {
        public void ProcessRequest(HttpContext context)
        {
            context.Response.ContentType = "text/plain";

            HttpRequest request = context.Request;
            HttpResponse response = context.Response;

            // request[...] looks in the query string, form, cookies and server variables in turn,
            // so the parameter may arrive by GET or POST; when it is absent the Trim call below
            // throws before anything is written.
            string monitorType = request["monitor"];

            // Stays empty when the trimmed value matches no case, so an unknown monitor name gives
            // an empty body rather than an error.
            string str = "";

            //服务器监控
            switch (monitorType.Trim())
            {
                case "cpu":
                    str = InnerSvrCls.Instance.CpuUsage();
                    break;
                case "memory":
                    str = InnerSvrCls.Instance.PhyMemoryRecord();
                    break;
                case "diskread":
                    str = InnerSvrCls.Instance.DiskReadRecord();
                    break;
                case "diskwrite":
                    str = InnerSvrCls.Instance.DiskWriteRecord();
                    break;
                case "netsend":
                    str =InnerSvrCls.Instance.NetSentRecord();
                    break;
                case "netrecv":
                    str = InnerSvrCls.Instance.NetRecvRecord();
                    break;
                case "virtualmemory":
                    str = InnerSvrCls.Instance.VirtualMemoryRecord();
                    break;
            }
            // Whatever string the chosen method returned is written unchanged as the plain-text
            // body.
            response.Write(str); 
        }
            
        public bool IsReusable
        {
            get
            {
                // false makes ASP.NET create a new handler instance for every request instead of
                // pooling one.
                return false;
            }
        }
    }
}
