/*
 * Manages the local MySQL service. Without MySQL only the install panel is shown. Otherwise the
 * page shows version, path and port, enables start or stop according to the running state, and can
 * change the listening port, the root password, or both. SetControl and Display are called again
 * after each action so the page reflects the service's new state.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using Cysafen.Knight.Core;

namespace Cysafen.Knight.KnightWeb.ServerBuild
{
    public partial class MysqlSetting : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            // The check runs on every request, postbacks included, so the setting panel disappears
            // as soon as MySQL is no longer detected.
            if (InnerSvrCls.Instance.MySQLExist())
            {
                pnlInstall.Visible = false;
                pnlSetting.Visible = true;
            }
            else
            {
                pnlInstall.Visible = true;
                pnlSetting.Visible = false;
                // Returning here skips reading the service state and details, which exist only
                // when MySQL is installed.
                return;
            }
            // On postbacks the button handlers refresh the controls themselves, so only the first
            // load fills them here.
            if (!IsPostBack)
            {
                
                SetControl();
                Display();
            }
        }

        /// <summary>
        /// 更新MYSQL基本信息.
        /// </summary>
        private void Display()
        {
            if (InnerSvrCls.Instance.MySQLExist())
            {
                litVer.Text = InnerSvrCls.Instance.MySqlVer();
                litPath.Text = InnerSvrCls.Instance.MySqlPath();
                txtPort.Text = InnerSvrCls.Instance.MySqlListenPort().ToString();
            }
        }

        /// <summary>
        /// 控制按钮状态
        /// </summary>
        private void SetControl()
        {
            // Only one button is enabled at a time: stop while the service is running, start while
            // it is stopped.
            if (InnerSvrCls.Instance.MySQLState())
            {
                lbtnStart.Enabled = false;
                lbtnStop.Enabled = true;
            }
            else
            {
                lbtnStart.Enabled = true;
                lbtnStop.Enabled = false;
            }
        }
        /// <summary>
        /// 重设端口
        /// </summary>
        /// <returns></returns>
        private bool ResetPort()
        {
            int port;
            // The service is not contacted when the port text is not an integer; "3306a" fails at
            // TryParse.
            if (int.TryParse(txtPort.Text.Trim(), out port) && InnerSvrCls.Instance.MySqlListenPortSetting(port))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// 修改Root密码
        /// </summary>
        /// <returns></returns>
         private bool ResetPwd()
        {
            // Only the first password box is sent to the service.
            if (InnerSvrCls.Instance.MySQLPwdReSet(txtPwd1.Text.Trim()))
            {
                return true;
            }

            return false;
        }

        protected void btnOK_Click(object sender, EventArgs e)
        {
            // Exactly one of the following branches runs for each of the four checkbox
            // combinations, and this one covers neither being checked.
            if (!cbxPwd.Checked && !cbxPort.Checked)
            {
                litTip.Visible = true;
                litTip.Text = "没有更改相关信息";
                return;
            }

            if ((cbxPwd.Checked == true) && (cbxPort.Checked == false))
            {
                if (ResetPwd())
                {
                    litTip.Visible = true;
                    litTip.Text = "修改成功";
                }
                else
                {
                    litTip.Visible = true;
                    litTip.Text = "修改失败";
                }
            }

            if ((cbxPwd.Checked == false) && (cbxPort.Checked == true))
            {
                if (ResetPort())
                {
                    litTip.Visible = true;
                    litTip.Text = "修改成功";
                }
                else
                {
                    litTip.Visible = true;
                    litTip.Text = "修改失败";
                }
            }

            if ((cbxPwd.Checked == true) && (cbxPort.Checked == true))
            {
                // The port change runs first; because && short-circuits, a failed port change
                // means the password is not changed.
                if (ResetPort() && ResetPwd())
                {
                    litTip.Visible = true;
                    litTip.Text = "修改成功";
                }
                else
                {
                    litTip.Visible = true;
                    litTip.Text = "修改失败";
                }
            }

            // Refreshes state after any attempt, so the port box shows the value the service
            // reports rather than the typed one.
            SetControl();
            Display();
        }

        protected void lbtnStart_Click(object sender, EventArgs e)
        {

            // true asks the service to start MySQL and false to stop it; the controls are
            // refreshed only when the call succeeds.
            if (InnerSvrCls.Instance.DatabaseStatus(DatabaseType.MySQL, true))
            {
                SetControl();
                Display();
            }
        }

        protected void lbtnStop_Click(object sender, EventArgs e)
        {
            if (InnerSvrCls.Instance.DatabaseStatus(DatabaseType.MySQL, false))
            {
                SetControl();
                Display();
            }
        }

    }
}
