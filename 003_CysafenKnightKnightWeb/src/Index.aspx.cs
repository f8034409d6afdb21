/*
 * Handles two actions named by the "act" query value. "RebootOS" asks the inner service to reboot
 * the machine. "exit" logs the sign-out and clears the user name from session and application
 * state. Each action writes "sucess" and ends the response; any other or missing value lets the
 * page render normally.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using Cysafen.Knight.InnerService;
using log4net;
using log4net.Config;

namespace Cysafen.Knight.KnightWeb
{
    public partial class Index : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e) {
            string action = string.Empty;
            if (Request.QueryString["act"] != null) {
                action = Request.QueryString["act"];
            }

            if (!string.IsNullOrEmpty(action)) {
                switch (action) {
                    case "RebootOS":
                        SystemReboot();
                        break;
                    case "exit":
                        SecurityExit();
                        break;
                }
            }

        }

        private void SystemReboot() {
            InnerSvrCls.Instance.SystemReboot();
            // Callers receive this exact spelling, and Response.End stops the page from rendering
            // after it.
            Response.Write("sucess");
            Response.End();
        }

        private void SecurityExit() {

            ILog log = LogManager.GetLogger(typeof(Index));
            log4net.Config.XmlConfigurator.Configure();
            // Session["UserName"] must be set, or ToString throws before either state is cleared.
            log.Info(string.Format("[{0}]-->退出系统", Session["UserName"].ToString()));
            log.Logger.Repository.Shutdown();
            Session["UserName"] = null;
            // Application state is shared by all sessions, so this clears the value for every
            // user, not only this one.
            Application["UserName"] = null;
            Response.Write("sucess");
            Response.End();
        }

      
    }
}
