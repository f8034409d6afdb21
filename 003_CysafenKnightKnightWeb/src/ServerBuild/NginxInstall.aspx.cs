/*
 * PageInit runs on every load and sets each component's install or uninstall panel from
 * InnerSvrCls.Instance, then fills the version, path and port text. MySQL and the FTP server are
 * checked first. When Nginx is missing, every panel pair, those two included, is forced to install
 * and the method returns. phpMyAdmin and PHP are checked only when Nginx exists, and the Zend
 * accelerator only when PHP also exists.
 */
using System;
using System.Web;
using System.Web.UI.WebControls;
using Cysafen.Knight.WebServicesHelp;
using Cysafen.Knight.Core.KnightConfig;
using Cysafen.Knight.KnightWeb.Common;
using Cysafen.Knight.Core;

namespace Cysafen.Knight.KnightWeb.ServerBuild
{
    public partial class NginxInstall : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            // Runs on postbacks too, so the panels are rebuilt from the current state on every
            // request.
            PageInit();           
        }

        public void PageInit()
        {
            // This result and the FTP result below are overridden to install when Nginx is
            // missing.
            if (InnerSvrCls.Instance.MySQLExist())
            {
                pnlMysqlInstall.Visible = false;
                pnlMysqlUninstall.Visible = true;
                ltrMysqlVersion.Text = InnerSvrCls.Instance.MySqlVer();
                ltrMysqlPath.Text = InnerSvrCls.Instance.MySqlPath();

            }
            else
            {
                pnlMysqlInstall.Visible = true;
                pnlMysqlUninstall.Visible = false;
            }
            if (InnerSvrCls.Instance.FtpExist())
            {
                pnlServUInstall.Visible = false;
                pnlServUUninstall.Visible = true;
                ltrServUVersion.Text = InnerSvrCls.Instance.FtpVer();
                ltrServUPath.Text = InnerSvrCls.Instance.FtpPath();

            }
            else
            {
                pnlServUInstall.Visible = true;
                pnlServUUninstall.Visible = false;
            }

            if (InnerSvrCls.Instance.WebSvrExist(WebSvrType.Nginx))
            {
                pnlServerInstall.Visible = false;
                pnlServerUninstall.Visible = true;
                ltrServerVersion.Text = InnerSvrCls.Instance.WebSvrVer(WebSvrType.Nginx);
                ltrPort.Text = InnerSvrCls.Instance.WebSvrPort(WebSvrType.Nginx).ToString();
                // Uninstall-all is enabled only while Nginx is present.
                btnAllUninstall.Enabled = true;
            }
            else
            {
                pnlServerInstall.Visible = true;
                pnlServerUninstall.Visible = false;
                btnAllUninstall.Enabled = false;

                // Any text already written for MySQL or the FTP server stays in the literals, but
                // their panels are now hidden.
                pnlPhpMyAdminInstall.Visible = true;
                pnlPhpMyAdminUninstall.Visible = false;

                pnlPHPInstall.Visible = true;
                pnlPHPUninstall.Visible = false;

                pnlMysqlInstall.Visible = true;
                pnlMysqlUninstall.Visible = false;

                pnlServUInstall.Visible = true;
                pnlServUUninstall.Visible = false;

                pnlZendInstall.Visible = true;
                pnlZendUninstall.Visible = false;

                return;
            }

            if (InnerSvrCls.Instance.PhpMyAdminExist(WebSvrType.Nginx))
            {
                pnlPhpMyAdminInstall.Visible = false;
                pnlPhpMyAdminUninstall.Visible = true;
                ltrPhpMyAdminPath.Text = InnerSvrCls.Instance.PhpMyAdminPath(WebSvrType.Nginx);
               
            }
            else
            {
                pnlPhpMyAdminInstall.Visible = true;
                pnlPhpMyAdminUninstall.Visible = false;

            }

            // Without PHP, Zend is always offered for install, whatever its own state.
            if (InnerSvrCls.Instance.PhpExist(WebSvrType.Nginx))
            {
                pnlPHPInstall.Visible = false;
                pnlPHPUninstall.Visible = true;
                ltrPhpPath.Text = InnerSvrCls.Instance.PhpRootPath(WebSvrType.Nginx);
                ltrPhpVersion.Text = InnerSvrCls.Instance.PhpVersion(WebSvrType.Nginx);
            }
            else
            {
                pnlPHPInstall.Visible = true;
                pnlPHPUninstall.Visible = false;
                pnlZendInstall.Visible = true;
                pnlZendUninstall.Visible = false;

                return;
            }

            // With the web server and PHP both present, the accelerator shows the panel of its state.
            ltrZendVersion.Text = InnerSvrCls.Instance.ZendVer(WebSvrType.Nginx);
            // Zend counts as installed unless ZendVer returns exactly 未安装, and the two Zend panels
            // always show opposite states.
            pnlZendInstall.Visible = ltrZendVersion.Text == "未安装";
            pnlZendUninstall.Visible = !pnlZendInstall.Visible;

        }
    }
}
