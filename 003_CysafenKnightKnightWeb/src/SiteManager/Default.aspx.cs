/*
 * Returns the directory tree as JSON for a "path" parameter, on first load only. An empty path or
 * "root" lists the top level. Any other path is URL-decoded and its child nodes are listed, each
 * through DirAccess.GetList and JsonOper.ArrayListJson.
 */
using System;
using System.Collections.Generic;
using System.Web;
using System.Web.UI;
using Cysafen.Knight.Entity;

namespace Cysafen.Knight.KnightWeb.SiteManager
{
    public partial class Default : System.Web.UI.Page
    {
        private DirAccess FileAccess = new DirAccess();
        private JsonOper Json = new JsonOper();
        protected void Page_Load(object sender, EventArgs e) {
            if (!this.Page.IsPostBack) {
                string name = Request["path"];
                //加载盘符列表
                if (string.IsNullOrEmpty(name) || "root".Equals(name)) {
                    // The raw value, null or "root", is passed to GetList unchanged.
                    IList<Node> hdlist = FileAccess.GetList(name);
                    Response.Write(Json.ArrayListJson(hdlist));

                    return;
                }

                name = Server.UrlDecode(name);
                //加载子节点
                IList<Node> childnodes = FileAccess.GetList(name);
                Response.Write(Json.ArrayListJson(childnodes));
                return;
            }
        }
    }
}
