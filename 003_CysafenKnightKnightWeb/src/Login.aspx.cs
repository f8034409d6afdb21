/*
 * Renders the login page. Each load turns the result of Configuration.GetMAC into the string
 * "True" or "False" in _IsMAC for the markup to read, and logs the visit.
 */
using System;
using System.Configuration;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using Cysafen.Knight.WebServicesHelp;
using log4net;
using log4net.Config;

namespace Cysafen.Knight.KnightWeb
{
    public partial class Login : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            _IsMAC = Configuration.GetMAC();
            // Any non-empty value becomes "True", and null or empty becomes "False".
            _IsMAC = (!string.IsNullOrEmpty(_IsMAC)).ToString();

            ILog log = LogManager.GetLogger(typeof(Login));
            XmlConfigurator.Configure();
            log.Info("访问登录页面");
            log.Logger.Repository.Shutdown();
        }

        IS inservice = InnerSvrCls.Instance;
        SO inService = InnerSvrCls.Ins;
        public string _IsMAC =string.Empty;
    }
}
