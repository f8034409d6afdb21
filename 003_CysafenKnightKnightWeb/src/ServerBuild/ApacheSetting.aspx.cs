/*
 * Shows and edits the Apache settings through InnerSvrCls.Instance with WebSvrType.Apache. When
 * Apache is absent, only the install panel shows and nothing else runs. Otherwise the first
 * request fills the controls with SetControl and then Display. The start, stop, restart and save
 * handlers repeat that pair after a successful call so the page reflects the new state. Display
 * depends on SetControl having already set which component literals are visible.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using Cysafen.Knight.Core;
using Cysafen.Knight.InnerService;

namespace Cysafen.Knight.KnightWeb.ServerBuild
{
    public partial class ApacheSetting : System.Web.UI.Page
    {
        #region Events

        protected void Page_Load(object sender, EventArgs e)
        {
            if (InnerSvrCls.Instance.WebSvrExist(WebSvrType.Apache))
            {
                this.pnlSetting.Visible = true;
                this.pnlInstall.Visible = false;
            }
            else
            {
                pnlSetting.Visible = false;
                pnlInstall.Visible = true;

                return;
            }

            // On postbacks the list box, port box and literals keep their view-state values and
            // are refreshed only by the handlers.
            if (!IsPostBack)
            {
                SetControl();
                Display();
            }
        }

        #endregion

        /// <summary>
        /// 设置apache服务器
        /// </summary>
        private void SetControl()
        {
            // Start and stop are enabled opposite to each other, so only the action that fits the
            // current state can be clicked. The MySQL, PHP and phpMyAdmin controls are only ever
            // switched on here, never off.
            bool state = InnerSvrCls.Instance.WebSvrStatus(WebSvrType.Apache);
            if (state)
            {
                lbtnStart.Enabled = false;
                lbtnStop.Enabled = true;
            }
            else
            {
                lbtnStart.Enabled = true;
                lbtnStop.Enabled = false;
            }

            this.Literal1.Visible = false;

            if (InnerSvrCls.Instance.MySQLExist())
            {
                this.litMysql.Visible = true;
            }

            if (InnerSvrCls.Instance.PhpExist(WebSvrType.Apache))
            {
                this.litPHP.Visible = true;
                this.lbtnPHP.Visible = true;
            }

            if (InnerSvrCls.Instance.PhpMyAdminExist(WebSvrType.Apache))
            {
                this.litphpMyAdmin.Visible = true;
            }
        }

        /// <summary>
        /// 显示内容
        /// </summary>
        private void Display()
        {
            // The default documents arrive as one space-separated string, so "index.php
            // index.html" fills two list items. Repeated spaces produce empty items, and a null or
            // empty string leaves the list untouched.
            string doc = InnerSvrCls.Instance.DefDocument(WebSvrType.Apache);
            if (!string.IsNullOrEmpty(doc))
            {
                string[] docs = doc.Split(' ');
                this.lbxDefDoc.Items.Clear();
                for (int i = 0; i < docs.Length; i++)
                {
                    this.lbxDefDoc.Items.Add(docs[i]);
                }
            }
            this.txtPort.Text = InnerSvrCls.Instance.WebSvrPort(WebSvrType.Apache).ToString();
            this.litApache.Text = "<li>Apache " + InnerSvrCls.Instance.WebSvrVer(WebSvrType.Apache) + "</li>";
            // Each version line is written only if SetControl or the markup made its literal
            // visible.
            if (this.litMysql.Visible)
            {
                this.litMysql.Text = "<li>Mysql " + InnerSvrCls.Instance.MySqlVer() + "</li>";
            }
            if (this.litPHP.Visible)
            {
                this.litPHP.Text = "<li>PHP " + InnerSvrCls.Instance.PhpVersion(WebSvrType.Apache) + "</li>";
            }
            if (this.litphpMyAdmin.Visible)
            {
                this.litphpMyAdmin.Text = "<li>phpMyAdmin" + InnerSvrCls.Instance.PhpMyAdminVersion() + "</li>";
            }
            if (this.litZend.Visible)
            {//添加zend 服务显示
                this.litZend.Text = "<li>Zend " + InnerSvrCls.Instance.ZendVer(WebSvrType.Apache) + "</li>";
            }
        }

        protected void lbtnStart_Click(object sender, EventArgs e)
        {
            if (InnerSvrCls.Instance.WebSvrStart(WebSvrType.Apache))
            {
                SetControl();
                Display();
            }
        }

        protected void lbtnStop_Click(object sender, EventArgs e)
        {
            if (InnerSvrCls.Instance.WebSvrStop(WebSvrType.Apache))
            {
                SetControl();
                Display();
            }
        }

        protected void lbtnReStart_Click(object sender, EventArgs e)
        {
            if (InnerSvrCls.Instance.WebSvrRestart(WebSvrType.Apache))
            {
                SetControl();
                Display();
            }
        }

        protected void btnSet_Click(object sender, EventArgs e)
        {
            int port;
            // Validation stops at the first problem and reports it in Literal1: first a port that
            // does not parse, then a port that IsUsedPort reports as taken.
            if (!int.TryParse(txtPort.Text, out port))
            {
                Literal1.Visible = true;
                Literal1.Text = "端口输入不正确";
                return;
            }
            bool used = InnerSvrCls.Instance.IsUsedPort(port);//判断端口是否被占用

            if (used)
            {
                Literal1.Visible = true;
                Literal1.Text = "端口被占用，请切换端口。";
                return;
            }

            bool edtD = InnerSvrCls.Instance.DefDocumentEdt(WebSvrType.Apache,hiddenDefDoc.Value);
            // The port is written only if the default documents were saved. If the documents save
            // but the port edit fails, the document change stays in place while the page reports
            // failure.
            bool edtP = edtD && InnerSvrCls.Instance.WebSvrPortEdt(WebSvrType.Apache, port);

            if (edtD && edtP)
            {
                this.SetControl();
                this.Display();
                this.Literal1.Visible = true;
                this.Literal1.Text = ("修改成功");
            }
            else
            {
                this.Literal1.Visible = true;
                this.Literal1.Text = ("修改失败");
            }
        }

        protected void lbtnPHP_Click(object sender, EventArgs e)
        {
            // Hands over to PhpSetting.aspx with type=Apache in the query string.
            Response.Redirect("PhpSetting.aspx?type=Apache");
        }
    }
}
