/*
 * Shows whether the firewall is on and toggles it with one button. The button's text carries the
 * state between requests: "关闭" means the firewall is on and a click turns it off, while any other
 * text turns it on. The label and button change, and the action is logged with the session's user
 * name, only when FirewallConfig returns true.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using log4net;
using Cysafen.Knight.InnerService;

namespace Cysafen.Knight.KnightWeb.ServerManager
{
    public partial class FirewalManager : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            if (!IsPostBack) {
                // The state is read from the service only on first load; postbacks rely on the
                // button text instead.
                bool IsEnable = InnerSvrCls.Instance.FirewallEnable();
                lState.Text = IsEnable ? "已启用" : "未启用";
                btnOpen.Text = IsEnable ? "关闭" : "开启";
            }
        }

        protected void btnOpen_Click(object sender, EventArgs e)
        {
            if (btnOpen.Text.Equals("关闭")) {
                if (InnerSvrCls.Instance.FirewallConfig(false)) {
                    btnOpen.Text = "开启";
                    lState.Text = "未启用";
                    ILog log = LogManager.GetLogger(typeof(FirewalManager));
                    log4net.Config.XmlConfigurator.Configure();
                    // Session["UserName"] must be set, because ToString is called on it directly.
                    log.Info(string.Format("[{0}] --关闭防火墙", Session["UserName"].ToString()));
                    log.Logger.Repository.Shutdown();
                }
            }
            else {

                if (InnerSvrCls.Instance.FirewallConfig(true)) {
                    btnOpen.Text = "关闭";
                    lState.Text = "已启用";
                    ILog log = LogManager.GetLogger(typeof(FirewalManager));
                    log4net.Config.XmlConfigurator.Configure();
                    log.Info(string.Format("[{0}] --开启防火墙", Session["UserName"].ToString()));
                    log.Logger.Repository.Shutdown();
                }

            }

        }
    }
}
