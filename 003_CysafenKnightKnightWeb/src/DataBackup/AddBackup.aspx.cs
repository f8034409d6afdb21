/*
 * Collects the settings for a scheduled database backup and saves them as a TimingBackupInfo
 * record. On the first load the database-type list holds only the engines that inner reports as
 * present, and the database list is filled for the first of them. Changing the backup type swaps
 * which time controls are visible. The add button reads whichever controls belong to the chosen
 * type and builds ExecTime from them.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using Cysafen.Knight.WebServicesHelp;
using Cysafen.Knight.Core.KnightConfig;
using Cysafen.Knight.Core;
namespace Cysafen.Knight.KnightWeb.DataBackup
{
    public partial class AddBackup : System.Web.UI.Page
    {
        IS inner = new IS();
        protected void Page_Load(object sender, EventArgs e)
        {
            if (!IsPostBack)
            {
             // The first backup type (index 0) uses the hour and minute lists, so the calendar and
             // weekday list start hidden.
             txtExeTime.Visible = false;
             drSelect.Visible = false;
             drDbType.Items.Clear();
             if (inner.MsSQLExist())
             {
                 drDbType.Items.Add("MSSQL");
             }
             if (inner.MySQLExist())
             {
                 drDbType.Items.Add("MySQL");
             }
             // Without at least one engine there is no selected item to fill the database list
             // from, so the fill is skipped.
             if (drDbType.Items.Count > 0)
             {
                 drDbType_SelectedIndexChanged(drDbType, e);
             }
            }
        }

        /// <summary>
        /// Each index shows only its own time inputs: 0 shows the hour and minute lists, 1 shows
        /// drSelect, and 2 shows the date calendar.
        /// </summary>
        protected void drBackupType_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (drBackupType.SelectedIndex == 0)
            {
                drSelect.Visible = false;
                txtExeTime.Visible = false;
                lblHour.Visible = true;
                lblMinit.Visible = true;
                drHour.Visible = true;
                DropDownList1.Visible = true;
            }
            if (drBackupType.SelectedIndex == 1)
            {
                drHour.Visible = false;
                lblHour.Visible = false;
                lblMinit.Visible = false;
                DropDownList1.Visible = false;
                txtExeTime.Visible = false;
                drSelect.Visible = true;
            }
            if (drBackupType.SelectedIndex == 2)
            {
                drSelect.Visible = false;
                lblMinit.Visible = false;
                lblHour.Visible = false;
                drHour.Visible = false;
                DropDownList1.Visible = false;
                txtExeTime.Visible = true;

            }
        }

        protected void btnAdd_Click(object sender, EventArgs e)
        {
            DB db = new DB();
            TimingBackupInfo model = new TimingBackupInfo();
            //模型赋值        
            string dataName = drDbList.SelectedValue;
            string startTime;
            startTime = System.DateTime.Now.ToString();
            // A trailing backslash is appended to the typed folder; for example "D:\Bak" becomes
            // "D:\Bak\".
            model.Command = txtPath.Text + "\\";
            model.DBName = dataName;
            model.EndTime = System.DateTime.Now.ToString();
            if (chkLocal.Checked)
            {
                model.LocalBackup = 1;
            }
            else
            {
                model.LocalBackup = 0;
            }
            // Names the job after the database plus the current local time, e.g. "shop " followed
            // by the timestamp.
            model.Name = dataName + " " + System.DateTime.Now.ToString();
            model.StartTime = startTime;
            model.State = 0;
            // The displayed item text is mapped to a DatabaseType value, so the strings here must
            // match those added in Page_Load.
            switch (drDbType.SelectedItem.Text)
            {
                case "MySQL":
                    model.DbType = (int)DatabaseType.MySql;
                    break;
                case "MSSQL":
                    model.DbType = (int)DatabaseType.MsSql;
                    break;
            }

            // The cases match the three item texts of drBackupType, in order: daily, weekly and
            // specific date.
            switch (drBackupType.SelectedItem.Text)
            {
                case "每天":
                    model.BackUpType = (int)KnightConstant.BackUpType.Day;
                    // Only the time part is used for daily jobs; a fixed date is placed before it,
                    // so hour "03" and minute "15" give that date followed by "03:15:00".
                    model.ExecTime = "2011-12-26 " + drHour.SelectedItem.Text + ":" + DropDownList1.SelectedItem.Text + ":00";
                    break;
                case "每周":
                    model.BackUpType = (int)KnightConstant.BackUpType.Week;
                    model.ExecTime = drSelect.SelectedValue;
                    break;
                case "指定某个时间":
                    model.BackUpType = (int)KnightConstant.BackUpType.Date;
                    // The calendar posts yyyy-MM-dd, so the job runs at midnight of the chosen
                    // day.
                    model.ExecTime = txtExeTime.Text + " 00:00:00";
                    break;

            }

            model.IsBackUp = 0;
            // The page redirects only on success; on failure it stays on the page and shows no
            // message.
            if (db.InsertBackInfo(model))
            {
                Response.Redirect("BackupList.aspx");
                
            }

        }

        protected void btnCancel_Click(object sender, EventArgs e)
        {
            Response.Redirect("BackupList.aspx");
        }

        protected void drDbType_SelectedIndexChanged(object sender, EventArgs e)
        {
            DataSet ds = null;
            // The list is cleared first so that switching engines does not mix database names.
            drDbList.Items.Clear();


            switch (drDbType.SelectedItem.ToString())
            {
                case "MSSQL":
                    ds = inner.Databases(DatabaseType.MsSQL);
                    break;
                case "MySQL":
                    ds = inner.Databases(DatabaseType.MySQL);
                    break;
            }
                // ds stays null if the selected text matches neither case, and then this loop
                // throws.
                foreach (DataRow dr in ds.Tables[0].Rows)
                {
                    // Skips MySQL's system schemas, so only user databases can be chosen.
                    if (dr[0] != null && !"information_schema".Equals(dr[0].ToString()) && !"mysql".Equals(dr[0].ToString()))
                    {
                        ListItem listItem = new ListItem();
                        listItem.Text = dr[0].ToString();
                        listItem.Value = dr[0].ToString();

                        drDbList.Items.Add(listItem);
                    }
                }
        }
    }
}
