/*
 * Serves the security policy page. Each load writes one info log entry recording the visit,
 * configuring log4net from XML before the entry and shutting its repository down afterwards.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using log4net;

namespace Cysafen.Knight.KnightWeb.Policy
{
    public partial class Policy : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            ILog log = LogManager.GetLogger(typeof(Policy));
            log4net.Config.XmlConfigurator.Configure();

            log.Info("访问安全策略页面");
            log.Logger.Repository.Shutdown();
        }
    }
}
