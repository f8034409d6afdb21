/*
 * Shows whether Remote Desktop is on and which port it uses, and lets the user toggle it or change
 * the port. Page_Load hides both tip literals and redraws through Display on every request, before
 * any click handler runs. So the btnState caption that the handler reads matches the current
 * state, and toggle outcomes are logged under the session user name.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using log4net;
using log4net.Config;
using Cysafen.Knight.Core;
using Cysafen.Knight.InnerService;
using Cysafen.Knight.WebServicesHelp;

namespace Cysafen.Knight.KnightWeb.ServerManager
{
    public partial class RemoteDesktop : System.Web.UI.Page
    {
        #region 全局变量

        /// <summary>
        /// Read from InnerSvrCls.Instance once per page object; every service call on this page
        /// goes through it.
        /// </summary>
        IS inservice = InnerSvrCls.Instance;

        #endregion

        #region 事件
        protected void Page_Load(object sender, EventArgs e)
        {
            this.liChange.Visible = false;
            this.liStateTip.Visible = false;

            this.Display();
        }

        protected void btnSave_Click(object sender, EventArgs e)
        {
            this.liChange.Visible = true;

            int nport;
            // A port that does not parse changes nothing and sets no new message.
            if (int.TryParse(this.txtPort.Text.Trim(), out nport))
            {
                if (this.RemoteDesktopPortEdit(nport))
                {
                    this.liChange.Text = "修改成功";
                    this.Display();
                }
                else
                {
                    this.liChange.Text = "修改失败";
                    return;
                }
            }
        }

        protected void btnState_Click(object sender, EventArgs e)
        {
            // The caption doubles as the command. Display sets it to 关闭 while the service is on
            // and 开启 while it is off, and RemoteDesktopConfig maps those to false and true.
            string strOperation = btnState.Text;
            if (RemoteDesktopConfig(strOperation))
            {
                Display();
                liStateTip.Visible = true;
                liStateTip.Text = strOperation + "成功";
                ILog log = LogManager.GetLogger(typeof(FirewalManager));
                XmlConfigurator.Configure();
                // Session["UserName"] must be present, or ToString throws after the change has
                // already been applied.
                log.Info(string.Format("[{0}] --{1}远程桌面成功", Session["UserName"].ToString(), strOperation));
                log.Logger.Repository.Shutdown();
            }
            else
            {
                liStateTip.Visible = true;
                liStateTip.Text = strOperation + "失败";
                ILog log = LogManager.GetLogger(typeof(FirewalManager));
                XmlConfigurator.Configure();
                log.Info(string.Format("[{0}] --{1}远程桌面失败", Session["UserName"].ToString(), strOperation));
                log.Logger.Repository.Shutdown();
            }
        }
        #endregion

        #region 方法
        private void Display()
        {
            if (inservice.RemoteDesktopState())
            {
                liState.Text = "开启";
                btnState.Text = "关闭";
            }
            else
            {
                liState.Text = "关闭";
                btnState.Text = "开启";
            }

            liPort.Text = inservice.RemoteDesktopPort().ToString();
        }

        private bool RemoteDesktopConfig(string msg)
        {
            if (msg == "开启")
            {
                return (inservice.RemoteDesktopConfig(true));
            }
            else if (msg == "关闭")
            {
                return (inservice.RemoteDesktopConfig(false));
            }

            // Any caption other than the two expected strings counts as failure, and the service
            // is not called.
            return false;
        }

        private bool RemoteDesktopPortEdit(int port)
        {
            if (inservice.RemoteDesktopPortEdt(port))
            {
                return true;
            }

            return false;
        }

        #endregion
    }
}
