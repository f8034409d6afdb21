/*
 * Handles a web request that installs or uninstalls a comma-separated list of software for one web
 * server type ("iis", "apache" or "nginx") through the InnerSvrCls singleton. ProcessRequest reads
 * the parameters, parses the port and dispatches on srv and opr to InstallSoftware or
 * UninstallSoftware. Those two methods write a plain-text result into the response kept in the
 * instance fields. Each operation is logged by configuring log4net from XML, writing one entry and
 * shutting the repository down again. An unknown srv or opr writes nothing and leaves the body
 * empty.
 */
using System;
using System.Web;
using System.Web.SessionState;
using Cysafen.Knight.Core;
using Cysafen.Knight.InnerService;

namespace Cysafen.Knight.KnightWeb.Ashx
{
    public class Software : IHttpHandler, IRequiresSessionState
    {
        /// <summary>
        /// ProcessRequest sets these first, and InstallSoftware and UninstallSoftware write through
        /// response, so they only work once ProcessRequest has run. IsReusable returns false, so
        /// each request gets its own instance and these fields are not shared.
        /// </summary>
        HttpRequest request;
        HttpResponse response;
        public void ProcessRequest(HttpContext context)
        {
            context.Response.ContentType = "text/plain";
            request = context.Request;
            response = context.Response;
            // The HttpRequest indexer looks in the query string, form, cookies and server
            // variables in turn, so every parameter can arrive by GET or POST.
            string opr = request["opr"];
            // A missing sftname becomes an empty string so the Split calls below still work.
            // "".Split(',') gives one empty name, not an empty array.
            string sftName = request["sftname"] == null ? "" : request["sftname"];
            string path = request["path"];
            int port = 0;
            try
            {
                // Convert.ToInt32 turns a missing port into 0. It throws on text like "abc" or on
                // values beyond int range, and the catch maps those to 0 as well.
                port = System.Convert.ToInt32(request["port"]);
            }
            catch
            {
                port = 0;
            }
           
            string srv = request["srv"];
            string uninstallsrv = request["uninstallsrv"];
            // srv is compared exactly, so "IIS" or "Nginx" fall to default and nothing is written.
            switch (srv)
            {
                case "iis":
                    if (opr == "install")
                    {
                        // The info entry below is written after InstallSoftware returns, whatever
                        // it wrote, including "usedport" or a failure.
                        InstallSoftware(WebSvrType.IISSrv, sftName.Split(','), path, port);
                        // log4net is configured from the XML configuration just before the entry
                        // and its repository is shut down just after, so appenders are opened and
                        // closed around each single entry.
                        log4net.ILog log = log4net.LogManager.GetLogger(typeof(Software));
                        log4net.Config.XmlConfigurator.Configure();
                        log.Info(string.Format("--iis安装软件{0}", sftName));
                        log.Logger.Repository.Shutdown();
                    }
                    else if (opr == "uninstall")
                    {
                        // Only the exact string "true" passes true; "True", "1" or a missing value
                        // pass false.
                        if (uninstallsrv == "true")
                        {
                            UninstallSoftware(WebSvrType.IISSrv, sftName.Split(','), true);
                        }
                        else
                        {
                            UninstallSoftware(WebSvrType.IISSrv, sftName.Split(','), false);
                        }
                        log4net.ILog log = log4net.LogManager.GetLogger(typeof(Software));
                        log4net.Config.XmlConfigurator.Configure();
                        log.Info(string.Format("--iis卸载软件{0}", sftName));
                        log.Logger.Repository.Shutdown();
                    }
                    break;
                case "apache":
                    if (opr == "install")
                    {
                        InstallSoftware(WebSvrType.ApacheSrv, sftName.Split(','), path, port);
                        log4net.ILog log = log4net.LogManager.GetLogger(typeof(Software));
                        log4net.Config.XmlConfigurator.Configure();
                        log.Info(string.Format("Apache安装软件{0}", sftName));
                        log.Logger.Repository.Shutdown();
                    }
                    else if (opr == "uninstall")
                    {
                        if (uninstallsrv == "true")
                        {
                            UninstallSoftware(WebSvrType.ApacheSrv, sftName.Split(','), true);
                        }
                        else
                        {
                            UninstallSoftware(WebSvrType.ApacheSrv, sftName.Split(','), false);
                        }
                        log4net.ILog log = log4net.LogManager.GetLogger(typeof(Software));
                        log4net.Config.XmlConfigurator.Configure();
                        log.Info(string.Format("Apache卸载软件{0}", sftName));
                        log.Logger.Repository.Shutdown();
                    }
                    break;
                case "nginx":
                    if (opr == "install")
                    {
                        InstallSoftware(WebSvrType.NginxSrv, sftName.Split(','), path, port);
                        log4net.ILog log = log4net.LogManager.GetLogger(typeof(Software));
                        log4net.Config.XmlConfigurator.Configure();
                        log.Info(string.Format("Nginx安装软件{0}", sftName));
                        log.Logger.Repository.Shutdown();
                    }
                    else if (opr == "uninstall")
                    {
                        if (uninstallsrv == "true")
                        {
                            UninstallSoftware(WebSvrType.NginxSrv, sftName.Split(','), true);
                        }
                        else
                        {
                            UninstallSoftware(WebSvrType.NginxSrv, sftName.Split(','), false);
                        }
                        log4net.ILog log = log4net.LogManager.GetLogger(typeof(Software));
                        log4net.Config.XmlConfigurator.Configure();
                        log.Info(string.Format("Nginx卸载软件{0}", sftName));
                        log.Logger.Repository.Shutdown();
                    }
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// 远程安装软件
        /// </summary>
        public void InstallSoftware(WebSvrType webSvr, string[] sftNames, string path, int port)
        {
            // The port is only checked when the web server is not present yet. If the server
            // already exists, any port, including 0, goes straight to SoftsInstall.
            if (!InnerSvrCls.Instance.WebSvrExist(webSvr))
            {
                if (InnerSvrCls.Instance.IsUsedPort(port))
                {
                    // Returns without installing, so the client sees "usedport" instead of
                    // "complete".
                    response.Write("usedport");
                    return;
                }
            }
            try
            {
                InnerSvrCls.Instance.SoftsInstall(webSvr, new System.Collections.ArrayList(sftNames), path, port, null);
                response.Write("complete");
            }
            catch (Exception err)
            {
                log4net.ILog log = log4net.LogManager.GetLogger(typeof(Software));
                log4net.Config.XmlConfigurator.Configure();
                log.Error(string.Format("安装软件异常:{0}",err.ToString()));
                log.Logger.Repository.Shutdown();
                // On failure the body is the literal text {success:false}, and the full exception
                // text goes to the error log.
                response.Write("{success:false}");
            }
        }

        /// <summary>
        /// 远程卸载软件
        /// </summary>
        public void UninstallSoftware(WebSvrType webSvr, string[] sftNames, bool uninstallSrv)
        {
            try
            {
                // uninstallSrv is passed on unchanged. Success writes "complete"; any exception is
                // logged and answered with {success:false}.
                InnerSvrCls.Instance.SoftsUnInstall(webSvr, new System.Collections.ArrayList(sftNames), uninstallSrv);
                response.Write("complete");
            }
            catch (Exception err)
            {
                log4net.ILog log = log4net.LogManager.GetLogger(typeof(Software));
                log4net.Config.XmlConfigurator.Configure();
                log.Error(string.Format("卸载软件异常:{0}", err.ToString()));
                log.Logger.Repository.Shutdown();
                response.Write("{success:false}");
            }
        }

        public bool IsReusable
        {
            get
            {
                return false;
            }
        }
    }
}
