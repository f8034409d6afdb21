/*
 * Streams a stored backup file to a client that proves admin credentials. The "ty" form field is
 * URL-decoded, Base64-decoded to UTF-8 text, RSA-decrypted and split into user name and password,
 * which go to the admin login service. The "ID" query value selects the backup records. The first
 * record's Command path is sent as the response body, with its LocalBackup marked 2 before the
 * transfer and 3 after it.
 */
using System;
using System.Collections.Generic;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using Cysafen.Knight.Core.KnightConfig;
using System.IO;
using Cysafen.Knight.WebServicesHelp;

namespace Cysafen.Knight.KnightWeb.ClientBackup
{
    public partial class DataBackup2 : System.Web.UI.Page
    {
        /// <summary>
        /// Data access used both to read the backup records and to save their LocalBackup status.
        /// </summary>
        public DB db = new DB();
        public Core.KnightConfig.KnightConfig config = new Core.KnightConfig.KnightConfig();
        protected void Page_Load(object sender, EventArgs e) {

            string ID = Request.QueryString["ID"];
            //用户名和密码
            string uid = Request.Form["ty"];

            if (string.IsNullOrEmpty(ID) || string.IsNullOrEmpty(uid)) {
                Response.Clear();
                Response.Write("error..");
                return;

            }
            bool IsLogin = true;
            //身份认证



            string ts = Common.Decipher.RsaDecrypt(System.Text.Encoding.UTF8.GetString(Convert.FromBase64String( Server.UrlDecode(uid))));
            // A limit of two parts keeps colons in the password: "admin:pa:ss" gives "admin" and
            // "pa:ss".
            string[] vs = ts.Split(new char[] { ':' }, 2);

            // An empty user name or password fails here without calling the login service.
            if (vs == null || vs.Length < 2 || string.IsNullOrEmpty(vs[0]) || string.IsNullOrEmpty(vs[1])) {
                IsLogin = false;
            }
            else {


                IS inner = new IS();


                if (inner.AdminLogin(vs[0], vs[1])) {
                    IsLogin = true;
                }
                else {
                    IsLogin = false;
                }


            }


            int id;
            if (IsLogin && Int32.TryParse(ID, out id)) {
                IList<TimingBackupInfo> list = db.GetBackupInfo(id);
                // Only the first record's path is tested for existence before anything is sent.
                if (list != null && list.Count > 0 && File.Exists(list[0].Command)) {
                    string sqlpathname = null;
                    foreach (TimingBackupInfo model in list) {
                        sqlpathname = model.Command;
                        // Status 2 is saved before the transfer and 3 after it, so a record still
                        // at 2 means the second update was not reached.
                        model.LocalBackup = 2;
                        db.UpdateBackupModel(model);
                        System.IO.FileInfo f = new FileInfo(sqlpathname);
                        Response.Clear();
                        Response.Charset = "utf-8";
                        Response.AddHeader("Content-Length", f.Length.ToString());
                        Response.TransmitFile(f.FullName);
                        model.LocalBackup = 3;
                        db.UpdateBackupModel(model);
                        // Response.End ends the request after the first record, and the break also
                        // limits the loop to one record.
                        Response.End();
                        break;
                    }
                    return;
                }
            }
            // Reached on a failed login, a non-numeric ID, no records, or a missing file.
            Response.Clear();
            Response.Write("error..");
            return;
        }
    }
}
