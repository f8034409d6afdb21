/*
 * Decides which install or uninstall panel shows for each IIS-hosted component by asking
 * InnerSvrCls.Instance what is present, and fills version and path literals for installed ones.
 * PageInit runs on every request in a fixed order: MySQL and FTP, then IIS, phpMyAdmin, PHP and
 * Zend. IIS and PHP act as gates: when one is missing, the dependent panels are forced to their
 * install state and the method returns before the later checks.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using Cysafen.Knight.Core;
using Cysafen.Knight.InnerService;

namespace Cysafen.Knight.KnightWeb.ServerBuild
{
    public partial class IisInstall : System.Web.UI.Page
    {
        #region 事件
        protected void Page_Load(object sender, EventArgs e)
        {
            PageInit();
        }
        #endregion

        #region 初始化
        public void PageInit()
        {
            // MySQL and FTP are checked before IIS, but their panels are overwritten further down
            // when IIS is absent. Their results therefore show only while IIS is installed.
            if (InnerSvrCls.Instance.MySQLExist() == true)
            {
                this.pnlMysqlInstall.Visible = false;
                this.pnlMysqlUninstall.Visible = true;

                this.ltrMysqlVersion.Text = InnerSvrCls.Instance.MySqlVer();
                this.ltrMysqlPath.Text = InnerSvrCls.Instance.MySqlPath();
            }
            else
            {
                this.pnlMysqlInstall.Visible = true;
                this.pnlMysqlUninstall.Visible = false;
            }

            if (InnerSvrCls.Instance.FtpExist() == true)
            {
                this.pnlServUInstall.Visible = false;
                this.pnlServUUninstall.Visible = true;

                this.ltrServUVersion.Text = InnerSvrCls.Instance.FtpVer();
                this.ltrServUPath.Text = InnerSvrCls.Instance.FtpPath();
            }
            else
            {
                this.pnlServUInstall.Visible = true;
                this.pnlServUUninstall.Visible = false;
            }

            if (InnerSvrCls.Instance.WebSvrExist(WebSvrType.IIS) == true)
            {
                this.pnlServerInstall.Visible = false;
                this.pnlServerUninstall.Visible = true;

                this.ltrServerVersion.Text = InnerSvrCls.Instance.WebSvrVer(WebSvrType.IIS);
                this.ltrPort.Text = InnerSvrCls.Instance.WebSvrPort(WebSvrType.IIS).ToString();
                this.btnAllUninstall.Enabled = true;
            }
            else
            {
                this.pnlServerInstall.Visible = true;
                this.pnlServerUninstall.Visible = false;

                // Without IIS, every component shows as installable regardless of the earlier
                // checks; for example, an existing MySQL still gets its install panel. phpMyAdmin,
                // PHP and Zend are not queried at all.
                this.btnAllUninstall.Enabled = false;

                this.pnlPhpMyAdminInstall.Visible = true;
                this.pnlPhpMyAdminUninstall.Visible = false;

                this.pnlPHPInstall.Visible = true;
                this.pnlPHPUninstall.Visible = false;

                this.pnlMysqlInstall.Visible = true;
                this.pnlMysqlUninstall.Visible = false;

                this.pnlServUInstall.Visible = true;
                this.pnlServUUninstall.Visible = false;

                this.pnlZendInstall.Visible = true;
                this.pnlZendUninstall.Visible = false;

                return;
            }

            if (InnerSvrCls.Instance.PhpMyAdminExist(WebSvrType.IIS) == true)
            {
                this.pnlPhpMyAdminInstall.Visible = false;
                this.pnlPhpMyAdminUninstall.Visible = true;

                this.ltrPhpMyAdminPath.Text = InnerSvrCls.Instance.PhpMyAdminPath(WebSvrType.IIS);
            }
            else
            {
                this.pnlPhpMyAdminInstall.Visible = true;
                this.pnlPhpMyAdminUninstall.Visible = false;
            }

            if (InnerSvrCls.Instance.PhpExist(WebSvrType.IIS) == true)
            {
                this.pnlPHPInstall.Visible = false;
                this.pnlPHPUninstall.Visible = true;

                this.ltrPhpPath.Text = InnerSvrCls.Instance.PhpRootPath(WebSvrType.IIS);
                this.ltrPhpVersion.Text = InnerSvrCls.Instance.PhpVersion(WebSvrType.IIS);
            }
            else
            {
                // Zend is gated on PHP: with PHP missing, its install panel shows and ZendVer is
                // never called.
                this.pnlPHPInstall.Visible = true;
                this.pnlPHPUninstall.Visible = false;

                this.pnlZendInstall.Visible = true;
                this.pnlZendUninstall.Visible = false;
                return;
            }

            this.ltrZendVersion.Text = InnerSvrCls.Instance.ZendVer(WebSvrType.IIS);
            // The install panel shows only when the version text equals 未安装 exactly. Any other
            // text, including an empty one, counts as installed and shows the uninstall panel.
            this.pnlZendInstall.Visible = this.ltrZendVersion.Text == "未安装";
            this.pnlZendUninstall.Visible = !this.pnlZendInstall.Visible;

        }
        #endregion
    }
}
