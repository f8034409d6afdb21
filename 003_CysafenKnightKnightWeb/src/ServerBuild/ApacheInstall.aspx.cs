/*
 * Shows which components of an Apache-based stack are installed by toggling paired install and
 * uninstall panels and filling version and path literals from InnerSvrCls.Instance. PageInit runs
 * on every load and checks MySQL and the FTP server first, then Apache. The phpMyAdmin and PHP
 * checks run only when Apache is installed, and Zend is checked only when PHP is also installed.
 * Each early return leaves the remaining panels in their install state.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using Cysafen.Knight.Core;

namespace Cysafen.Knight.KnightWeb.ServerBuild
{
    public partial class ApacheInstall : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            PageInit();
        }

        /// <summary>
        /// 页面初始化
        /// </summary>
        public void PageInit() 
        {
            //判断服务安装状态
            if(InnerSvrCls.Instance.MySQLExist()) 
            {
                pnlMysqlInstall.Visible = false;
                pnlMysqlUninstall.Visible = true;
                this.ltrMysqlVersion.Text = InnerSvrCls.Instance.MySqlVer();//获取mysql版本号
                this.ltrMysqlPath.Text = InnerSvrCls.Instance.MySqlPath();//获取mysql安装路径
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
                this.ltrServUVersion.Text = InnerSvrCls.Instance.FtpVer();//获取serv-u版本号
                this.ltrServUPath.Text = InnerSvrCls.Instance.FtpPath();//获取serv-u安装路径
            }
            else {
                pnlServUInstall.Visible = true;
                pnlServUUninstall.Visible = false;
            }

            if (InnerSvrCls.Instance.WebSvrExist(WebSvrType.Apache))//服务器已安装
            {
                pnlServerInstall.Visible = false;
                pnlServerUninstall.Visible = true;
                this.ltrServerVersion.Text = InnerSvrCls.Instance.WebSvrVer(WebSvrType.Apache);//获取服务器版本
                this.ltrPort.Text = InnerSvrCls.Instance.WebSvrPort(WebSvrType.Apache).ToString();//获取端口值
                // The whole-stack uninstall button is enabled only while Apache is detected.
                btnAllUninstall.Enabled = true;
            }
            else//服务器未安装
            {
                // Without Apache, every panel is reset to install, including MySQL and FTP whose
                // detected state above is discarded. The method then returns before the
                // phpMyAdmin, PHP and Zend checks.
                pnlServerInstall.Visible = true;
                pnlServerUninstall.Visible = false;
                btnAllUninstall.Enabled = false;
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

            //判断phpmyadmin安装状态
            if (InnerSvrCls.Instance.PhpMyAdminExist(WebSvrType.Apache))
            {
                pnlPhpMyAdminInstall.Visible = false;
                pnlPhpMyAdminUninstall.Visible = true;
                this.ltrPhpMyAdminPath.Text = InnerSvrCls.Instance.PhpMyAdminPath(WebSvrType.Apache);
            }
            else
            {
                pnlPhpMyAdminInstall.Visible = true;
                pnlPhpMyAdminUninstall.Visible = false;

            }

            //判断php是否安装
            if (InnerSvrCls.Instance.PhpExist(WebSvrType.Apache))
            {
                pnlPHPInstall.Visible = false;
                pnlPHPUninstall.Visible = true;
                this.ltrPhpPath.Text = InnerSvrCls.Instance.PhpRootPath(WebSvrType.Apache);
                this.ltrPhpVersion.Text = InnerSvrCls.Instance.PhpVersion(WebSvrType.Apache);
            }
            else
            {
                // Zend depends on PHP here: when PHP is absent, Zend is shown as installable
                // without querying its version.
                pnlPHPInstall.Visible = true;
                pnlPHPUninstall.Visible = false;
                pnlZendInstall.Visible = true;
                pnlZendUninstall.Visible = false;
                return;
            }

            // Zend's state comes from the version text: the 未安装 marker shows the install panel,
            // and any other text shows the uninstall panel.
            ltrZendVersion.Text = InnerSvrCls.Instance.ZendVer(WebSvrType.Apache);
            pnlZendInstall.Visible = ltrZendVersion.Text == "未安装";
            pnlZendUninstall.Visible = !pnlZendInstall.Visible;
        }

    }
}
