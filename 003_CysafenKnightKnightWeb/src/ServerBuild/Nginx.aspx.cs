/*
 * Manages the Nginx web server. When Nginx is absent it shows an install panel; otherwise it shows
 * a settings panel with start, stop and restart buttons, the port, default documents and versions
 * of related components. SetControl sets button states and literal visibility from the service,
 * and Display fills texts only for visible literals, so SetControl must run first. Every
 * successful action calls both in that order. Default documents travel as one space-separated
 * string: they are read from the service into the list box and written back from the posted
 * hiddenDefDoc value.
 */
using System;
using System.Data.SqlClient;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using Cysafen.Knight.Core;
using Cysafen.Knight.WebServicesHelp;

namespace Cysafen.Knight.KnightWeb.ServerBuild
{
    public partial class Nginx : System.Web.UI.Page
    {

        protected void Page_Load(object sender, EventArgs e)
        {
            if (InnerSvrCls.Instance.WebSvrExist(Core.WebSvrType.Nginx))
            {
                pnlSetting.Visible = true;
                pnlInstall.Visible = false;
            }
            else
            {

                pnlSetting.Visible = false;
                pnlInstall.Visible = true;
                // Returning here keeps the rest of the load from querying a server that is not
                // installed.
                return;
            }

            // Runs only on first load; postbacks keep control state through view state, and the
            // event handlers refresh after a successful action.
            if (!IsPostBack)
            {
                SetControl();
                Display();
            }
        }

        //控件的状态等显示
        void SetControl()
        {

            //启动和停止按钮的状态
            if (InnerSvrCls.Instance.WebSvrStatus(Core.WebSvrType.Nginx))
            {
                // Start is enabled only while Nginx is stopped, and Stop only while it runs.
                lbtnStart.Enabled = false;
                lbtnStop.Enabled = true;
            }
            else
            {
                lbtnStart.Enabled = true;
                lbtnStop.Enabled = false;
            }

            // Hidden on each refresh; btnSet_Click shows it again with its result.
            Literal1.Visible = false;

            //显示的软件状态设置
            if (InnerSvrCls.Instance.MySQLExist())
            {
                // These checks only ever make literals visible and never hide them. litZend is not
                // touched here, so its visibility comes from the markup.
                litMysql.Visible = true;
            }
            if (InnerSvrCls.Instance.PhpExist(Core.WebSvrType.Nginx))
            {
                litPHP.Visible = true;
                lbtnPHP.Visible = true;
            }
            if (InnerSvrCls.Instance.PhpMyAdminExist(Core.WebSvrType.Nginx))
            {
                litphpMyAdmin.Visible = true;
            }


        }

        void Display()
        {
            //端口、默认文档
            string doc = InnerSvrCls.Instance.DefDocument(WebSvrType.Nginx);
            if (!string.IsNullOrEmpty(doc))
            {
                // For example, "index.html index.htm" gives two items. Two spaces in a row produce
                // an empty item, and the list is cleared first so items are not duplicated.
                string[] tmpArr = doc.Split(' ');
                lbxDefDoc.Items.Clear();
                for (int i = 0; i < tmpArr.Length; i++)
                {
                    lbxDefDoc.Items.Add(tmpArr[i]);
                }
            }

            txtPort.Text = InnerSvrCls.Instance.WebSvrPort(Core.WebSvrType.Nginx).ToString();


            //软件状态显示
            litNginx.Text = "<li>Nginx " + InnerSvrCls.Instance.WebSvrVer(Core.WebSvrType.Nginx) + "</li>";
            // Depends on SetControl having run first, since Display tests only visibility.
            if (litMysql.Visible)
                litMysql.Text = "<li>Mysql" + InnerSvrCls.Instance.MySqlVer() + "</li>";
            if(litPHP.Visible)
                litPHP.Text = "<li>PHP "+InnerSvrCls.Instance.PhpVersion(Core.WebSvrType.Nginx)+"</li>";
            if (litphpMyAdmin.Visible)
                litphpMyAdmin.Text = "<li>phpMyAdmin"+InnerSvrCls.Instance.PhpMyAdminVersion()+"</li>";
            if (litZend.Visible)
                litZend.Text = "<li>Zend "+InnerSvrCls.Instance.ZendVer(Core.WebSvrType.Nginx) +"</li>";
        }

        //启动nginx
        protected void lbtnStart_Click(object sender, EventArgs e)
        {
            // On failure nothing is refreshed or reported, and the page keeps its current state.
            if (InnerSvrCls.Instance.WebSvrStart(Core.WebSvrType.Nginx))
            {
                SetControl();
                Display();
            }
        }

        //停止Nginx
        protected void lbtnStop_Click(object sender, EventArgs e)
        {
            if (InnerSvrCls.Instance.WebSvrStop(Core.WebSvrType.Nginx))
            {
                SetControl();
                Display();
            }
        }

        //重启Nginx
        protected void lbtnReStart_Click(object sender, EventArgs e)
        {
            if (InnerSvrCls.Instance.WebSvrRestart(Core.WebSvrType.Nginx))
            {
                SetControl();
                Display();
            }
        }


        //修改nginx的属性
        protected void btnSet_Click(object sender, EventArgs e)
        {
            int port;
            // The steps are: parse the port, check whether it is in use, then save. For example,
            // "80a" fails the parse, and "8080" that IsUsedPort reports as taken stops at the
            // second step.
            if (!int.TryParse(txtPort.Text, out port))
            {
                Literal1.Visible = true;
                Literal1.Text = "端口输入不正确";
            }
            else if (InnerSvrCls.Instance.IsUsedPort(port))
            {
                Literal1.Visible = true;
                Literal1.Text = "端口被占用，请切换端口。";
            }
            else
            {
                // Because && short-circuits, the port is written only if the document update
                // succeeded. A failed port write after a successful document write still reports
                // failure.
                if (InnerSvrCls.Instance.DefDocumentEdt(WebSvrType.Nginx, hiddenDefDoc.Value) && InnerSvrCls.Instance.WebSvrPortEdt(Core.WebSvrType.Nginx, port))
                {
                    SetControl();
                    Display();
                    Literal1.Visible = true;
                    Literal1.Text = "修改成功";
                }
                else
                {
                    Literal1.Visible = true;
                    Literal1.Text = "修改失败";
                }
            }

        }

        //读取php.ini
        protected void lbtnPHP_Click(object sender, EventArgs e)
        {
            // The type=Nginx query value tells the PHP settings page which server's configuration
            // to open.
            Response.Redirect("PhpSetting.aspx?type=Nginx");
        }
    }
}
