/*
 * Manages local IIS through InnerSvrCls.Instance. When IIS is missing, only the install panel is
 * shown. On the first load, SetControl sets the start and stop links from the running state and
 * shows the version items for installed MySQL, PHP and phpMyAdmin. Display then fills the
 * default-document list, the .NET version dropdown and the version text. Each action handler calls
 * the service and on success runs SetControl then Display again. Display must follow SetControl
 * because it reads the visibility that SetControl sets.
 */
using System;
using System.Web;
using Cysafen.Knight.Core;
using Cysafen.Knight.KnightWeb.Common;
using Cysafen.Knight.WebServicesHelp;
using Cysafen.Knight.Core.KnightConfig;

namespace Cysafen.Knight.KnightWeb.ServerBuild
{
    public partial class IisSetting : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            // This check runs on every request, postbacks included, and the return skips the
            // first-load setup.
            if (InnerSvrCls.Instance.WebSvrExist(WebSvrType.IIS))
            {
                pnlSetting.Visible = true;
                pnlInstall.Visible = false;
            }
            else
            {
                pnlSetting.Visible = false;
                pnlInstall.Visible = true;
                return;
            }

            if (!IsPostBack)
            {
                SetControl();
                Display();
            }
        }

        private void SetControl()
        {
            // Exactly one of the start and stop links stays enabled, matching the reported running
            // state.
            if (InnerSvrCls.Instance.WebSvrStatus(WebSvrType.IIS))
            {
                lbtnStart.Enabled = false;
                lbtnStop.Enabled = true;
            }
            else
            {
                lbtnStart.Enabled = true;
                lbtnStop.Enabled = false;
            }
            // Hides the result message so that an earlier save result does not linger after a
            // refresh.
            Literal1.Visible = false;

            // These checks only ever set Visible to true; nothing here hides an item again.
            if (InnerSvrCls.Instance.MySQLExist())
            {
                litMysql.Visible = true;
            }
            if (InnerSvrCls.Instance.PhpExist(WebSvrType.IIS))
            {
                litPHP.Visible = true;
                lbtnPHP.Visible= true;
            }
            if (InnerSvrCls.Instance.PhpMyAdminExist(WebSvrType.IIS))
            {
                litphpMyAdmin.Visible = true;
            }
        }
        private void Display()
        {
            // The default documents come back as one space-separated string; index.html
            // default.aspx becomes two list items. Clearing first keeps repeat calls from adding
            // the entries twice.
            string defDoc = InnerSvrCls.Instance.DefDocument(WebSvrType.IIS);
            if (!string.IsNullOrEmpty(defDoc))
            {
                string[] arrDefDoc = defDoc.Split(' ');
                lbxDefDoc.Items.Clear();
                for (int i = 0; i < arrDefDoc.Length; i++)
                {
                    lbxDefDoc.Items.Add(arrDefDoc[i]);
                }

            }
            string[] arrDotNet = InnerSvrCls.Instance.DotNetVer();
            droASP.Items.Clear();
            for (int i = 0; i < arrDotNet.Length; i++)
            {
                droASP.Items.Add(arrDotNet[i]);
            }
            litIIS.Text = "<li>IIS " + InnerSvrCls.Instance.WebSvrVer(WebSvrType.IIS) + "</li>";
            // Version text is fetched only for items that SetControl made visible.
            if (litMysql.Visible)
            {
                litMysql.Text = "<li>Mysql " + InnerSvrCls.Instance.MySqlVer() + "</li>";
            }
            if (litPHP.Visible)
            {
                litPHP.Text = "<li>PHP " + InnerSvrCls.Instance.PhpVersion(WebSvrType.IIS) + "</li>";
            }
            if (litphpMyAdmin.Visible)
            {
                litphpMyAdmin.Text = "<li>phpMyAdmin " + InnerSvrCls.Instance.PhpMyAdminVersion() + "</li>";
            }


        }

        protected void btnSet_Click(object sender, EventArgs e)
        {

            // The hidden field's raw value is passed as the new default-document setting.
            if (InnerSvrCls.Instance.DefDocumentEdt(WebSvrType.IIS, hiddenDefDoc.Value))
            {
                SetControl();
                Display();
                Literal1.Visible = true;
                Literal1.Text = "修改成功";
            }
            else
            {
                // On failure the controls are not refreshed; only the message is shown.
                Literal1.Visible = true;
                Literal1.Text = "修改失败";
            }
        }


        protected void lbtnStart_Click(object sender, EventArgs e)
        {
            // If the call fails, nothing on the page changes and no message is shown.
            if (InnerSvrCls.Instance.WebSvrStart(WebSvrType.IIS))
            {
                SetControl();
                Display();
            }
        }

        protected void lbtnStop_Click(object sender, EventArgs e)
        {
            if (InnerSvrCls.Instance.WebSvrStop(WebSvrType.IIS))
            {
                SetControl();
                Display();
            }
        }

        protected void lbtnReStart_Click(object sender, EventArgs e)
        {
            if (InnerSvrCls.Instance.WebSvrRestart(WebSvrType.IIS))
            {
                SetControl();
                Display();
            }
        }

        protected void lbtnPHP_Click(object sender, EventArgs e)
        {
            // The type parameter tells PhpSetting.aspx to work on the IIS PHP setup.
            Response.Redirect("PhpSetting.aspx?type=IIS");
        }
    }
}
