/*
 * Page_Load settles the server type and records it, then binds one WebSiteInfo per site name that
 * InnerSvrCls reports to the repeater. When that server is not installed it shows only a message
 * and binds nothing. Q is a helper for the markup that puts a site name into a query string.
 */
using System;
using System.Collections.Generic;
using System.Web;
using Cysafen.Knight.Core;
using Cysafen.Knight.Entity;

namespace Cysafen.Knight.KnightWeb.SiteManager
{
    /// <summary>
    /// 所选服务器 (?type=IIS|Apache|Nginx, 否则上次所选, 起初 IIS) 的站点; 所选的记在 Session["webtype"], View 等页读它
    /// </summary>
    public partial class SiteList : System.Web.UI.Page
    {
        protected WebSvrType type;

        protected void Page_Load(object sender, EventArgs e)
        {
            // Enum.Parse ignores case; an unknown ?type throws before Session is written.
            type = Request.QueryString["type"] != null ? (WebSvrType)Enum.Parse(typeof(WebSvrType), Request.QueryString["type"], true)
                : Session["webtype"] != null ? (WebSvrType)Session["webtype"] : WebSvrType.IIS;
            Session["webtype"] = type;
            if (!InnerSvrCls.Instance.WebSvrExist(type))
            {
                litMsg.Text = type + " 未安装";
                return;
            }
            List<WebSiteInfo> sites = new List<WebSiteInfo>();
            foreach (string name in InnerSvrCls.Instance.Sites(type))
            {
                sites.Add(InnerSvrCls.Instance.SiteInfo(type, name));
            }
            rptSites.DataSource = sites;
            rptSites.DataBind();
        }

        protected string Q(object name)
        {
            return HttpUtility.UrlEncode((string)name);
        }
    }
}
