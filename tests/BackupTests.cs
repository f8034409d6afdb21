/*
 * Checks scheduled database backups against the running panel and MySQL: the pages that add and
 * delete schedules, the DbService SOAP calls that run, list, create and delete backups, and the
 * ClientBackup pages that a backup client reaches with an RSA-encrypted ty. Records are made over
 * SOAP and read or removed directly through KnightConfig. Several tests delete their record before
 * asserting, so a failed assert leaves nothing behind. The constructor saves the MySQL connection
 * again before every test, since xUnit builds a new instance per test.
 */
using System;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Text.RegularExpressions;
using Cysafen.Knight.Core.KnightConfig;
using Xunit;

namespace Knight.Tests
{
    public class BackupTests
    {
        // the public half of web.config's RsaPrivateKey, as README gives it to the backup client
        private const string PublicKey = "<RSAKeyValue><Modulus>powZFXM/EMU5XU0rs8Pv4LBn6NAgz0KUX3FEh4dGpCErfy2A7NUJ1DY6yUEStAEaAJCT7VcGGPBCZFkWDvRoBE/bL5nhI7sylSpHMuOU8pgIgETjqi9aWiIhjjAg8N0bQVDqdf0xuxoWUy5hWI4SZpq4pDSKYAOAMZ+TXftcTPs=</Modulus><Exponent>AQAB</Exponent></RSAKeyValue>";
        private static readonly string Root = Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "../.."));
        private static readonly string Folder = Path.Combine(Root, "runtime", "backup-test");
        private readonly KnightConfig _Config = new KnightConfig();

        public BackupTests()
        {
            // the MySQL connection as a user saves it on MysqlConfig (root / knight, README)
            Assert.True(new Cysafen.Knight.WebServicesHelp.IS().MySqlConfig("127.0.0.1", "root", "knight", 3306, "本机"));
        }

        /// <summary>ty as README builds it, URL-encoded for a form field</summary>
        internal static string Ty(string account)
        {
            // Encrypts with the public key using PKCS#1 v1.5 padding (false selects no OAEP), then
            // Base64-encodes that block and Base64-encodes its text again. UserLogin.Login
            // reverses the outer layers: it URL-decodes, Base64-decodes to the inner Base64 text
            // and passes that to RsaDecrypt.
            using (RSACryptoServiceProvider rsa = new RSACryptoServiceProvider())
            {
                rsa.FromXmlString(PublicKey);
                string block = Convert.ToBase64String(rsa.Encrypt(Encoding.UTF8.GetBytes(account), false));
                // Escaped twice: one layer is removed by form decoding and one by Login's
                // UrlDecode, so the Base64 '+', '/' and '=' arrive intact.
                return Uri.EscapeDataString(Uri.EscapeDataString(Convert.ToBase64String(Encoding.UTF8.GetBytes(block))));
            }
        }

        private static string Soap(string method, string args)
        {
            // Every DbService call here carries the admin/knight SOAP header; without it the
            // service answers with a no-permission message.
            return new Panel().Soap("DbService", method, args, "admin", "knight");
        }

        /// <summary>a backup "once on a date" stored over SOAP; the client wants it (LocalBackup 1)</summary>
        private int InsertBackup(string command, DateTime date, int isBackUp)
        {
            string name = "test-" + Guid.NewGuid().ToString("N");
            // ExecTime is midnight of the given date; InsertBackInfo's reply is ignored and the
            // new Id is found afterwards by the unique GUID name.
            Soap("InsertBackInfo", "<model><Name>" + name + "</Name><DBName>mysql</DBName><Command>" + command + "</Command><EndTime>" + DateTime.Now +
                "</EndTime><ExecTime>" + date.ToString("yyyy-MM-dd") + " 00:00:00</ExecTime><LocalBackup>1</LocalBackup><BackUpType>2</BackUpType><IsBackUp>" + isBackUp + "</IsBackUp></model>");
            // Single fails the test unless the insert landed exactly once.
            return _Config.GetBackUpList().Single(m => m.Name == name).Id;
        }

        private int FinishedBackup(out string file)
        {
            Directory.CreateDirectory(Folder);
            file = Path.Combine(Folder, Guid.NewGuid().ToString("N") + ".sql");
            File.WriteAllText(file, "select 1;");
            // IsBackUp 2 marks the record as done, with Command holding the dump file that
            // DataBackup1 lists and DataBackup2 sends.
            return InsertBackup(file, DateTime.Today, 2);
        }

        [Fact]
        public void AddBackupStoresDailyBackupThatBackupListShowsAndDeletes()
        {
            using (Panel p = Panel.LoggedIn())
            {
                // Takes the value of the first option in the database drop-down, so the form posts
                // a database that the page itself offered.
                string db = Regex.Match(p.Get("/DataBackup/AddBackup.aspx"), "<select name=\"drDbList\"[^>]*>\\s*<option[^>]*value=\"([^\"]*)\"").Groups[1].Value;
                string r = p.PostBack("/DataBackup/AddBackup.aspx", "drDbType=MySQL&drDbList=" + db + "&drBackupType=" + Uri.EscapeDataString("每天") +
                    "&drHour=23&DropDownList1=55&txtPath=" + Uri.EscapeDataString(Folder) + "&btnAdd=" + Uri.EscapeDataString("添加"));
                Assert.Contains("/DataBackup/BackupList.aspx", r);
                TimingBackupInfo added = _Config.GetBackUpList().Last();
                // Hour 23 and minute 55 from the form become the time part of ExecTime.
                Assert.Equal("2011-12-26 23:55:00", added.ExecTime);
                Assert.Equal(db, added.DBName);

                // Finds the grid's Delete$n postback argument in the row whose cell holds the new
                // name; Singleline lets .*? run across the lines between that cell and the link.
                string row = Regex.Match(p.Get("/DataBackup/BackupList.aspx"), "<td>" + added.Name + "</td>.*?Delete\\$(\\d+)", RegexOptions.Singleline).Groups[1].Value;
                Assert.NotEqual("", row);
                // Posting the event target and argument as the link would fires the grid's row
                // Delete command.
                p.PostBack("/DataBackup/BackupList.aspx", "__EVENTTARGET=gvBackup&__EVENTARGUMENT=Delete%24" + row);
                Assert.Null(_Config.GetSingle(added.Id));
            }
        }

        [Fact]
        public void ExecBackupDumpsDueBackupIntoItsFolder()
        {
            // Command is a folder with a trailing backslash and ExecTime is today, so ExecBackup
            // treats the record as due and replaces Command with the dump file it writes there.
            int id = InsertBackup(Folder + "\\", DateTime.Today, 0);
            Soap("ExecBackup", "");
            TimingBackupInfo done = _Config.GetSingle(id);
            _Config.DeleteBackup(id);
            // 2 is the done state, the same value that FinishedBackup stores.
            Assert.Equal(2, done.IsBackUp);
            Assert.Equal(Folder, Path.GetDirectoryName(done.Command));
            Assert.EndsWith(".sql", done.Command);
            Assert.Contains("CREATE TABLE", File.ReadAllText(done.Command));
        }

        [Fact]
        public void ExecBackupLeavesBackupThatIsNotDue()
        {
            // ExecTime tomorrow is not due, so IsBackUp stays 0 and Command is left as given.
            int id = InsertBackup(Folder, DateTime.Today.AddDays(1), 0);
            Soap("ExecBackup", "");
            TimingBackupInfo left = _Config.GetSingle(id);
            _Config.DeleteBackup(id);
            Assert.Equal(0, left.IsBackUp);
            Assert.Equal(Folder, left.Command);
        }

        [Fact]
        public void DataBackup1ListsFinishedBackupsOnlyForTheAdministrator()
        {
            string file;
            int id = FinishedBackup(out file);
            // The same finished backup is requested once with the right password and once with a
            // wrong one; the record is deleted before the asserts.
            string list = new Panel().Post("/ClientBackup/DataBackup1.aspx", "ty=" + Ty("admin:knight"));
            string refused = new Panel().Post("/ClientBackup/DataBackup1.aspx", "ty=" + Ty("admin:wrong"));
            _Config.DeleteBackup(id);
            Assert.Contains("<Items><BackupID>" + id + "</BackupID><FileName>" + Path.GetFileName(file) + "</FileName>", list);
            Assert.Equal("<BackupList><Status>false</Status><Desc>Login is error .</Desc></BackupList>", refused);
        }

        [Fact]
        public void DataBackup2SendsTheBackupFile()
        {
            string file;
            int id = FinishedBackup(out file);
            string body = new Panel().Post("/ClientBackup/DataBackup2.aspx?ID=" + id, "ty=" + Ty("admin:knight"));
            int localBackup = _Config.GetSingle(id).LocalBackup;
            _Config.DeleteBackup(id);
            Assert.Equal("select 1;", body);
            // Sending the file moves LocalBackup from 1 to 3.
            Assert.Equal(3, localBackup);
        }

        [Fact]
        public void MutualBackup1ChecksTheAccount()
        {
            Assert.Equal("<MutualBackup><Status>true</Status></MutualBackup>", new Panel().Post("/ClientBackup/MutualBackup1.aspx", "ty=" + Ty("admin:knight")));
        }

        [Fact]
        public void MutualBackup2ReceivesTheOtherServersBackup()
        {
            string name = Guid.NewGuid().ToString("N") + ".sql";
            // A hand-built multipart body with boundary b and a single file part named file.
            string body = "--b\r\nContent-Disposition: form-data; name=\"file\"; filename=\"" + name + "\"\r\nContent-Type: application/octet-stream\r\n\r\nselect 2;\r\n--b--\r\n";
            Panel.Read(new Panel().Send("/ClientBackup/MutualBackup2.aspx?ty=" + Uri.EscapeDataString(Ty("admin:knight")), "POST", body, "multipart/form-data; boundary=b"));
            string records = Soap("GetBackTb", "<states>2</states><isBack>true</isBack>");
            // The saved name starts with the uploaded name and may carry more, so the group takes
            // the whole Name text.
            string saved = Regex.Match(records, "<Name>(" + name + "[^<]*)</Name>").Groups[1].Value;
            // Takes the upload's record to be the one with the highest id.
            _Config.DeleteMutualBackup(_Config.GetMaxId());
            string path = Path.Combine(Root, "003_CysafenKnightKnightWeb/src/Backup", saved);
            Assert.Equal("select 2;", File.ReadAllText(path));
            File.Delete(path);
        }

        [Fact]
        public void CreateTaskStoresBackupThatDeleteBackupRemovesOverSoap()
        {
            string name = "task-" + Guid.NewGuid().ToString("N");
            Soap("CreateTask", "<model><Name>" + name + "</Name><DBName>mysql</DBName><DbType>0</DbType><BackUpType>1</BackUpType><ExecTime>3</ExecTime><BackupPath>" + Folder + "</BackupPath></model>");
            // Relies on GetBackupList writing Id right before Name to read the new task's id.
            string id = Regex.Match(Soap("GetBackupList", ""), "<Id>(\\d+)</Id><Name>" + name + "</Name>").Groups[1].Value;
            Assert.Contains("<DeleteBackupResult>true</DeleteBackupResult>", Soap("DeleteBackup", "<id>" + id + "</id>"));
            Assert.DoesNotContain(name, Soap("GetBackupList", ""));
        }

        [Fact]
        public void FileBakCopiesTheFileOverSoap()
        {
            string from = Path.Combine(Folder, "from"), to = Path.Combine(Folder, "to");
            Directory.CreateDirectory(from);
            Directory.CreateDirectory(to);
            File.WriteAllText(Path.Combine(from, "a.txt"), "a");
            Assert.Contains("<fileBakResult>true</fileBakResult>", Soap("fileBak", "<strname>a.txt</strname><frompath>" + from + "</frompath><topath>" + to + "</topath>"));
            Assert.Equal("a", File.ReadAllText(Path.Combine(to, "a.txt")));
        }
    }
}
