/*
 * Shows one site's settings, read-only or editable depending on the "opertype" query value, for
 * the site named by "sitename" and the server type held in Session["webtype"]. "view" gives
 * read-only mode and any other value gives edit mode. On first load it fills the ASP.NET version
 * list, loads the site, sets control states and builds the legend from the site name. Domains and
 * default documents are kept as list-box items and joined into space-separated strings on save.
 * btnSet_Click reloads the site from the service, overwrites its fields from the form and, on
 * success, returns to SiteList.aspx.
 */
using System;
using System.Web.UI;
using System.Web.UI.WebControls;
using Cysafen.Knight.Core;
using Cysafen.Knight.Entity;
using Cysafen.Knight.WebServicesHelp;

namespace Cysafen.Knight.KnightWeb.SiteManager
{
    public partial class View : System.Web.UI.Page
    {
        //站点类型
        WebSvrType siteType;
        //操作类型,判断是查看还是添加
        public string opertype;
        //lengend文本
        private string legtxt;

        protected void Page_Load(object sender, EventArgs e)
        {
            // Read on every request, postbacks included, because btnSet_Click needs it. The cast
            // throws if the session holds no WebSvrType.
            siteType = (WebSvrType)Session["webtype"];
            opertype = Request.QueryString["opertype"];
            // List items survive postbacks in view state and SetDomain, SetDefDoc and SetASP add
            // without clearing, so reloading on postback would duplicate every item.
            if (IsPostBack)
                return;
            // SetASP runs before Display so the version text set there can match an existing
            // drop-down item. SetControl runs after Display because it reads
            // cboIsSingleAppPool.Checked, which Display sets.
            SetASP();
            Display();
            SetControl(opertype);

            if (opertype == "view")
            {
                // legtxt already holds the site name set by Display, so the legend shows the name
                // followed by a view or settings suffix.
                legtxt += ":站点信息查看";
            }
            else
            {
                legtxt += ":站点信息高级设置";
            }
            leg.InnerText = legtxt;
        }

        //默认加载数据
        private void Display()
        {
            // legtxt is set before the checks, so the legend still shows the name when the site is
            // not found.
            string sitename = Request.QueryString["sitename"];
            legtxt = sitename;
            if (string.IsNullOrEmpty(sitename))
                return;
            var site = InnerSvrCls.Instance.SiteInfo(siteType, sitename);
            if (site == null)
                return;
            {
                txtSiteName.Text = sitename;
                txtSitePath.Text = site.SiteDir;
                txtLogPath.Text = site.SiteLogDir;

                //加载站点域名
                SetDomain(site.Domain);

                txtPort.Text = site.Port.ToString();
                txtMaxNum.Text = site.ConnLimit.ToString();
                txtMaxWidth.Text = site.BandLimit.ToString();
                // Assigning Text selects the item with that value. For example, NetVer "4.0"
                // selects the item "v4.0", so SetASP must have filled the list first.
                drlASPver.Text = "v" + site.NetVer;

                //加载默认文档
                SetDefDoc(site.DefDoc);

                cboIsSingleAppPool.Checked = site.IsSingleAppPool;
            }
        }

        //设置控件状态
        private void SetControl(string opertype)
        {
            // Anything other than exactly "view", including a missing opertype, enables editing.
            bool ctl = (opertype != "view");
            txtSiteName.Enabled = ctl;
            txtSitePath.Enabled = ctl;
            txtLogPath.Enabled = ctl;

            lbDomain.Enabled = ctl;
            lbDefDoc.Enabled = ctl;

            txtPort.Enabled = ctl;
            txtMaxNum.Enabled = ctl;
            txtMaxWidth.Enabled = ctl;
            drlASPver.Enabled = ctl;
            btnUp.Enabled = ctl;
            btnDown.Enabled = ctl;
            cboIsSingleAppPool.Disabled = !ctl;


            // In edit mode, the version drop-down stays enabled only when the site uses its own
            // application pool.
            if (ctl && !cboIsSingleAppPool.Checked)
                drlASPver.Enabled = false;

            p1.Visible = ctl;
            p2.Visible = ctl;
            btnSet.Visible = ctl;
            btnCancel.Visible = ctl;
            btnScan.Visible = ctl;
            btnLogPath.Visible = ctl;
            btnUp.Visible = ctl;
            btnDown.Visible = ctl;
        }

        //设置域名控件
        private void SetDomain(string domain)
        {
            string[] _domains = domain.Trim().Split(' ');
            for (int i = 0; i < _domains.Length; i++)
            {
                lbDomain.Items.Add(_domains[i]);
            }
            if (_domains.Length > 0)
                txtDomain.Text = _domains[0];
        }

        //获取域名
        private string GetDomain()
        {
            // Joins the list items with single spaces and then appends the text box value if it is
            // not already contained. For example, items "a.com" and "b.com" plus the text "c.com"
            // give "a.com b.com c.com".
            int lbdomNum = lbDomain.Items.Count;
            string domain = string.Empty;
            string addDomain = txtDomain.Text.Trim();

            for (int i = 0; i < lbdomNum; i++)
            {
                domain += lbDomain.Items[i].Text;
                if (i < lbdomNum - 1) domain += " ";
            }

            if (addDomain != "" && !string.IsNullOrEmpty(addDomain) && !domain.Contains(addDomain))
            {
                domain += " ";
                domain += addDomain;
            }
            return domain;
        }

        //加载默认文档
        private void SetDefDoc(string defdoc)
        {
            // Unlike SetDomain, there is no Trim here, so leading or trailing spaces produce empty
            // items.
            string[] _defdocs = defdoc.Split(' ');
            for (int i = 0; i < _defdocs.Length; i++)
            {
                lbDefDoc.Items.Add(_defdocs[i]);
            }
            if (_defdocs.Length > 0)
                txtdefdoc.Text = _defdocs[0];
        }

        //获取默认文档地址
        private string GetDefDoc()
        {
            // Uses the same joining rule as GetDomain, but the text box value is not trimmed.
            int lbnum = lbDefDoc.Items.Count;
            string defdoc = string.Empty;
            string adddoc = txtdefdoc.Text;

            for (int i = 0; i < lbnum; i++)
            {
                defdoc += lbDefDoc.Items[i].Text;
                if (i < lbnum - 1) defdoc += " ";
            }

            if (adddoc != "" && !defdoc.Contains(adddoc))
            {
                defdoc += " ";
                defdoc += adddoc;
            }

            return defdoc;
        }

        //设置ASP.NET版本
        private void SetASP()
        {
            // Items are appended without clearing, which is why this runs only on first load.
            string[] dotnetvers = InnerSvrCls.Instance.DotNetVer();
            for (int i = 0; i < dotnetvers.Length; i++)
            {
                drlASPver.Items.Add(dotnetvers[i]);
            }
        }

        protected void btnSet_Click(object sender, EventArgs e)
        {
            // The site is reloaded from the service, so any property not assigned below keeps its
            // stored value.
            string sitename = Request.QueryString["sitename"];
            WebSiteInfo webinfo = InnerSvrCls.Instance.SiteInfo(siteType, sitename);
            long bandLimit, connLimit;
            int port;
            // A missing site or a non-numeric bandwidth, connection limit or port, such as "100M",
            // shows litFaile and saves nothing.
            if (webinfo == null || !long.TryParse(txtMaxWidth.Text.Trim(), out bandLimit) || !long.TryParse(txtMaxNum.Text.Trim(), out connLimit) || !int.TryParse(txtPort.Text, out port))
            {
                litFaile.Visible = true;
                return;
            }
            webinfo.BandLimit = bandLimit;
            webinfo.ConnLimit = connLimit;
            webinfo.DefDoc = GetDefDoc();
            webinfo.Domain = GetDomain();
            webinfo.IsSingleAppPool = cboIsSingleAppPool.Checked;
            // SiteEdt receives the original name from the query as its key, while Name carries the
            // possibly edited name.
            webinfo.Name = txtSiteName.Text.Trim();
            webinfo.NetVer = drlASPver.SelectedValue;
            webinfo.Port = port;
            webinfo.SiteDir = txtSitePath.Text;
            webinfo.SiteLogDir = txtLogPath.Text;
            // Every saved site is marked with status true, whatever its previous status was.
            webinfo.SiteStatus = true;

            if (InnerSvrCls.Instance.SiteEdt(siteType, sitename, webinfo))
            {

                Response.Redirect("SiteList.aspx");
            }
            else
            {
                litFaile.Visible = true;
            }
        }

        protected void btnCancel_Click(object sender, EventArgs e)
        {
            Response.Redirect("SiteList.aspx");
        }


        protected void lbtnDocAdd_Click(object sender, EventArgs e)
        {

            string doc = txtdefdoc.Text;

            // FindByText needs an exact match, so an existing document is not added twice.
            if (!string.IsNullOrEmpty(doc) && lbDefDoc.Items.FindByText(doc) == null)
            {
                GetDefDoc();
                lbDefDoc.Items.Add(doc);
            }
        }

        protected void lbtnDocRemove_Click(object sender, EventArgs e)
        {
            // SelectedIndex is -1 when nothing is selected, so the click then does nothing.
            if (lbDefDoc.SelectedIndex != -1)
            {
                lbDefDoc.Items.Remove(lbDefDoc.SelectedItem);
            }
        }

        protected void lbtnDomainAdd_Click(object sender, EventArgs e)
        {

            string domain = txtDomain.Text;
            
            // FindByText needs an exact match, so an existing domain is not added twice.
            if (!string.IsNullOrEmpty(domain) && lbDomain.Items.FindByText(domain) == null)
            {
                GetDomain();
                lbDomain.Items.Add(domain);
            }
        }

        protected void lbtnDomainRemove_Click(object sender, EventArgs e)
        {
            if (lbDomain.SelectedIndex != -1)
            {
                lbDomain.Items.Remove(lbDomain.SelectedItem);
            }
        }

        protected void btnUp_Click(object sender, ImageClickEventArgs e)
        {
            int index = lbDefDoc.SelectedIndex;
            // Index 0 cannot move up and -1 means nothing is selected. An item at 2 is removed and
            // reinserted at 1, and the selection follows it.
            if (index > 0)
            {
                ListItem li = lbDefDoc.SelectedItem;
                lbDefDoc.Items.RemoveAt(index);
                lbDefDoc.Items.Insert(index - 1, li);
                lbDefDoc.SelectedIndex = index - 1;
            }
        }

        protected void btnDown_Click(object sender, ImageClickEventArgs e)
        {
            int index = lbDefDoc.SelectedIndex;
            // The last item cannot move down. An item at 1 of 3 moves to 2, and the selection
            // follows it.
            if (index >= 0 && index < lbDefDoc.Items.Count - 1)
            {
                ListItem li = lbDefDoc.SelectedItem;
                lbDefDoc.Items.RemoveAt(index);
                lbDefDoc.Items.Insert(index + 1, li);
                lbDefDoc.SelectedIndex = index + 1;
            }
        }
    }
}
