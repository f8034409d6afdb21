/*
 * Changes an administrator's password from a form. The name and both password entries are trimmed.
 * The change is sent through inservice only when the two entries match, and the outcome appears in
 * lbMsg.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

using Cysafen.Knight.WebServicesHelp;
using Cysafen.Knight.Core;
using Cysafen.Knight.InnerService;

namespace Cysafen.Knight.KnightWeb
{
    public partial class ModifyPwd : System.Web.UI.Page
    {
        IS inservice = InnerSvrCls.Instance;

        protected void Page_Load(object sender, EventArgs e)
        {
            // Clears any earlier result on every request, so a message shows only for the click
            // that produced it.
            lbMsg.Text = string.Empty;
        }
        protected void btnOK_Click(object sender, EventArgs e)
        {
            string name=txtName.Text.Trim();
            string pwd1 = txtPwd1.Text.Trim();
            string pwd2 = txtPwd2.Text.Trim();

            // Compared after trimming, so entries that differ only by leading or trailing spaces
            // count as equal.
            if (pwd1 == pwd2)
            {
                // The trimmed password is what is stored, not the raw text that was typed.
                if (inservice.AdminEdit(name,pwd1))
                {
                    lbMsg.ForeColor = System.Drawing.Color.Green;
                    lbMsg.Text = "操作成功";
                }
                else
                {
                    lbMsg.ForeColor = System.Drawing.Color.Red;
                    lbMsg.Text = "操作失败";
                }
            }
            else
            {
                lbMsg.ForeColor = System.Drawing.Color.Red;
                lbMsg.Text = "两次密码输入不一致！";
            }
        }
        
    }
}
