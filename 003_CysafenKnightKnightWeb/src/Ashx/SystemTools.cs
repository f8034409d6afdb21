/*
 * Serves system tools over HTTP: it lists services, processes and installed software, starts or
 * stops services and kills processes, all through the InnerSvrCls singleton. ProcessRequest stores
 * the request and response in instance fields and dispatches on the lower-cased opr to one method.
 * That method reads its own parameters and writes plain text to the response. The list methods
 * build JavaScript-style literals by hand, with unquoted keys and single-quoted strings. Services
 * and processes are paged by start and limit, and processes can also be sorted by an integer
 * property. Start, stop and kill act on comma-separated lists and log each item.
 */
using System;
using System.Collections;
using System.Linq;
using System.Text;
using System.Web;
using System.Web.SessionState;
using Cysafen.Knight.Entity;
using ProcessInfo = Cysafen.Knight.Entity.ProcessInfo;
using Cysafen.Knight.InnerService;

namespace Cysafen.Knight.KnightWeb.Ashx
{
    public class SystemTools : IHttpHandler, IRequiresSessionState
    {
        HttpRequest request;
        HttpResponse response;

        public bool IsReusable
        {
            get
            {
                return false;
            }
        }

        public void ProcessRequest(HttpContext context)
        {
            context.Response.ContentType = "text/plain";
            request = context.Request;
            response = context.Response;
            string opr = request["opr"];
            // opr is lower-cased before matching, so "Services" and "SERVICES" both work. A
            // request without opr makes ToLower throw before any output is written.
            switch (opr.ToLower())
            {
                case "services": //服务列表
                    GetServices();
                    break;
                case "processes":
                    GetProcesses();
                    break;
                case "startservices":
                    StartServices();
                    break;
                case "stopservices":
                    StopServices();
                    break;
                case "killprocess":
                    KillProcess();
                    break;
                case "softwares":
                    GetSoftware();
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// 获取计算机服务列表
        /// </summary>
        public void GetServices()
        {
            // start is a row offset, not a page number. Convert.ToInt32 turns a missing value into
            // 0, so a missing limit gives an empty page while totalProperty still reports the full
            // count.
            int page = System.Convert.ToInt32(request["start"]);
            int limit = System.Convert.ToInt32(request["limit"]);
            ArrayList iList = InnerSvrCls.Instance.OsSvrList();
            ArrayList iSubList = new ArrayList();
            // Copies at most limit rows from the offset and stops at the end of the list. With 25
            // services, start=20 and limit=10 give rows 20 to 24, and start=30 gives none.
            for (int i = 0; i < limit; i++)
            {
                if (page + i >= iList.Count)
                {
                    break;
                }
                iSubList.Add(iList[page + i]);
            }
            StringBuilder sb = new StringBuilder();
            sb.Append("{");
            // totalProperty is the size of the whole list, not of the page, so the client can work
            // out the page count.
            sb.AppendFormat("totalProperty:{0},", iList.Count);
            sb.Append("successProperty:true,");
            sb.Append("root:[");
            for (int i = 0; i < iSubList.Count; i++)
            {
                ServiceInfo model = (ServiceInfo)iSubList[i];
                sb.Append("{");
                // JavaScriptStringEncode escapes quotes and backslashes so the text can sit inside
                // single quotes. State is written as its ToString form in lower case.
                sb.AppendFormat("'ServiceName':'{0}','DisplayName':'{1}','StartType':'{2}','State':'{3}'", HttpUtility.JavaScriptStringEncode(model.ServiceName), HttpUtility.JavaScriptStringEncode(model.DisplayName), HttpUtility.JavaScriptStringEncode(model.StartType), model.State.ToString().ToLower());
                // A comma follows every object except the last, so an empty page yields root:[].
                if (i < iSubList.Count - 1)
                {
                    sb.Append("},");
                }
                else
                {
                    sb.Append("}");
                }
            }
            sb.Append("]}");
            response.Write(sb.ToString());
        }

        /// <summary>
        /// 停止源自服务
        /// </summary>
        public void StopServices()
        {
            // arrsrv holds service names separated by commas. Each one is stopped and logged in
            // order, and nothing is written to the response.
            string arrSrv = request["arrsrv"];
            foreach (string str in arrSrv.Split(','))
            {
                InnerSvrCls.Instance.OsSvrStop(str);
                log4net.ILog log = log4net.LogManager.GetLogger(typeof(SystemTools));
                log4net.Config.XmlConfigurator.Configure();
                log.Info(string.Format("关闭计算机服务{0}", str));
                log.Logger.Repository.Shutdown();
            }
        }

        /// <summary>
        /// 运行原生服务
        /// </summary>
        public void StartServices()
        {
            // Same flow as StopServices, but each named service is started.
            string arrSrv = request["arrsrv"];
            foreach (string str in arrSrv.Split(','))
            {
                InnerSvrCls.Instance.OsSvrStart(str);
                log4net.ILog log = log4net.LogManager.GetLogger(typeof(SystemTools));
                log4net.Config.XmlConfigurator.Configure();
                log.Info(string.Format("启动计算机服务{0}", str));
                log.Logger.Repository.Shutdown();
            }
        }
        /// <summary>
        /// 获取进程列表
        /// </summary>
        public void GetProcesses()
        {
            int page = System.Convert.ToInt32(request["start"]);
            int limit = System.Convert.ToInt32(request["limit"]);
            ArrayList iList = InnerSvrCls.Instance.ProcList();
            string sort = request["sort"];
            string dir = request["dir"];
            // Sorting runs on the whole list before the page is cut, so the pages follow the
            // chosen order. If sort or dir is missing, the list keeps the order ProcList returned.
            if (!string.IsNullOrEmpty(sort) && !string.IsNullOrEmpty(dir))
            {
                SortByInt(iList, sort, dir);
            }
            ArrayList iSubList = new ArrayList();
            for (int i = 0; i < limit; i++)
            {
                if (page + i >= iList.Count)
                {
                    break;
                }
                iSubList.Add(iList[page + i]);
            }
            StringBuilder sb = new StringBuilder();
            sb.Append("{");
            sb.AppendFormat("totalProperty:{0},", iList.Count);
            sb.Append("successProperty:true,");
            sb.Append("root:[");
           
            for (int i = 0; i < iSubList.Count; i++)
            {
                ProcessInfo model = (ProcessInfo)iSubList[i];
                sb.Append("{");
                // PID, MemoryUsed and StartTime are written with their default ToString forms;
                // only the two text fields are escaped.
                sb.AppendFormat("'PID':'{0}','ProcessName':'{1}','MemoryUsed':'{2}','StartTime':'{3}','Description':'{4}'", model.PID, HttpUtility.JavaScriptStringEncode(model.ProcessName), model.MemoryUsed, model.StartTime, HttpUtility.JavaScriptStringEncode(model.Description));
                if (i < iSubList.Count - 1)
                {
                    sb.Append("},");
                }
                else
                {
                    sb.Append("}");
                }
            }
            sb.Append("]}");
            response.Write(sb.ToString());
        }

        /// <summary>
        /// 杀死指定进程
        /// </summary>
        public void KillProcess()
        {
            // Each comma-separated item is converted with Convert.ToInt32 and killed in order. A
            // non-numeric item throws at that point, after the earlier items have already been
            // killed and logged.
            string arrPid = request["arrpid"];
            foreach (string str in arrPid.Split(','))
            {
                InnerSvrCls.Instance.ProcKill(System.Convert.ToInt32(str));
                log4net.ILog log = log4net.LogManager.GetLogger(typeof(SystemTools));
                log4net.Config.XmlConfigurator.Configure();
                log.Info(string.Format("关闭计算机进程{0}", str));
                log.Logger.Repository.Shutdown();
            }
        }

        /// <summary>
        /// 数据排序方法
        /// </summary>
        /// <param name="arr"></param>
        /// <param name="sort"></param>
        /// <param name="dir"></param>
        public void SortByInt(ArrayList arr, string sort, string dir)
        {
            // Bubble-sorts arr in place on the property named by sort, read by reflection and
            // parsed as int. Each outer pass moves the largest value (ascending) or the smallest
            // (descending) to the end, so the inner bound shrinks by i.
            int sort1 = 0;
            int sort2 = 0;
            object obj = null;
            for (int i = 0; i < arr.Count; i++)
            {
                for (int j = 0; j < arr.Count - i - 1; j++)
                {
                    // Every element must have the named property, and its value's ToString must
                    // parse as int. Otherwise the null from GetProperty or int.Parse throws out of
                    // the request.
                    sort1 = int.Parse(arr[j].GetType().GetProperty(sort).GetValue(arr[j], null).ToString());
                    sort2 = int.Parse(arr[j + 1].GetType().GetProperty(sort).GetValue(arr[j + 1], null).ToString());
                    // dir is matched case-insensitively: "asc" sorts ascending and any other value
                    // sorts descending. Equal keys are never swapped, so they keep their order.
                    // For PIDs 3,1,2 ascending, the first pass gives 1,3,2 and then 1,2,3.
                    if (dir.ToLower() == "asc")
                    {
                        if (sort1 > sort2)
                        {
                            obj = arr[j];
                            arr[j] = arr[j + 1];
                            arr[j + 1] = obj;
                        }
                    }
                    else
                    {
                        if (sort1 < sort2)
                        {
                            obj = arr[j];
                            arr[j] = arr[j + 1];
                            arr[j + 1] = obj;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// 获取计算机已经安装软件
        /// </summary>
        public void GetSoftware()
        {
            // Returns every installed program with no paging, as an array of five-element arrays:
            // name, publisher, version, install date as yyyy-MM-dd HH:mm:ss, and comments. An
            // empty list gives [].
            ArrayList list = InnerSvrCls.Instance.OsSoftList();
            StringBuilder sb = new StringBuilder();
            sb.Append("[");
            for (int i = 0; i < list.Count; i++)
            {
                SoftwareInfo model = (SoftwareInfo)list[i];
                sb.Append("[");
                sb.AppendFormat("'{0}','{1}','{2}','{3}','{4}'", HttpUtility.JavaScriptStringEncode(model.DisplayName), HttpUtility.JavaScriptStringEncode(model.Publisher), HttpUtility.JavaScriptStringEncode(model.Version), model.InstallDate.ToString("yyyy-MM-dd HH:mm:ss"), HttpUtility.JavaScriptStringEncode(model.Comments));
                if (i < list.Count - 1)
                {
                    sb.Append("],");
                }
                else
                {
                    sb.Append("]");
                }
            }
            sb.Append("]");
            response.Write(sb.ToString());
        }
    }
}
