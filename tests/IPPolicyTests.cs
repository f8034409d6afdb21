/*
 * Drives the real IPPolicy window in-process. Buttons are pressed with PerformClick, and each
 * dialog that opens is answered by a timer callback that reads a message box's text or fills an
 * input form through reflection on private fields. Answered texts collect in shown, in order, and
 * the security log's last entry is checked after each change. The service is called directly to
 * add rules and check assignment, and Dispose removes every filter whose source address starts
 * with 10.20., the range the tests' addresses come from.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using System.Xml;
using Cysafen.Knight.Core.Common.Utility.IPsec;
using Cysafen.Knight.Core.Database;
using Cysafen.Knight.Main4.KnightUserControls.SecurityStrategy;
using Cysafen.Knight.WebServicesHelp;
using Xunit;

namespace Knight.Tests
{
    /// <summary>The desktop IPPolicy window under Xvfb, its dialogs answered by a timer.</summary>
    public class IPPolicyTests : IDisposable
    {
        readonly IS service = new IS();
        readonly IPPolicy window = new IPPolicy(delegate { });
        readonly List<string> shown = new List<string>();   // the texts of the message boxes answered

        public IPPolicyTests() { window.Show(); }

        public void Dispose()
        {
            window.Close();
            foreach (bool black in new[] { false, true })
                foreach (IpsecFilter f in service.ReloadFilterList(black).Where(f => f.SrcAddr.StartsWith("10.20.")))
                    service.DeleteFilter(f.OwnerFilterList, f.SrcAddr, f.Dstport, f.DstAddr);
        }

        static T Get<T>(object o, string name)
        {
            // Reads a private instance field by name; if no such field exists GetField returns
            // null and the call throws, failing the test.
            return (T)o.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(o);
        }

        /// <summary>Runs click; each dialog that comes on top is handed to the next step.</summary>
        void Run(Action click, params Action<Form>[] steps)
        {
            int next = 0;
            Form seen = null;
            // A Windows Forms timer ticks on the UI thread, so it keeps running while click is
            // blocked inside a modal dialog's message loop.
            using (Timer timer = new Timer { Interval = 100 })
            {
                timer.Tick += delegate
                {
                    // The form opened last is taken as the one on top.
                    Form top = Application.OpenForms[Application.OpenForms.Count - 1];
                    // seen keeps a dialog from being handled twice while it is still open on a
                    // later tick.
                    if (top == window || top == seen) return;
                    seen = top;
                    // Dialogs beyond the given steps are closed but still counted, so the final
                    // assert fails.
                    Action<Form> step = next < steps.Length ? steps[next] : f => f.Close();
                    next++;
                    top.BeginInvoke(step, top);   // the step may open a dialog: leave the tick first
                };
                timer.Start();
                // Returns only after every dialog opened by the click has closed, because modal
                // dialogs block it.
                click();
            }
            // Exactly as many dialogs as steps must have appeared.
            Assert.Equal(steps.Length, next);
        }

        void Ok(Form box)
        {
            shown.Add(Get<string>(box, "msgbox_text"));
            // The tests use buttons[0] to accept a box; No below picks buttons[1] to refuse one.
            Get<Button[]>(box, "buttons")[0].PerformClick();
        }

        void No(Form box)
        {
            shown.Add(Get<string>(box, "msgbox_text"));
            Get<Button[]>(box, "buttons")[1].PerformClick();
        }

        static Action<Form> Enter(params string[] boxesAndTexts)
        {
            return f =>
            {
                // Takes pairs of field name and text, fills each named TextBox and then presses
                // btnAdd, so the argument count must be even.
                for (int i = 0; i < boxesAndTexts.Length; i += 2) Get<TextBox>(f, boxesAndTexts[i]).Text = boxesAndTexts[i + 1];
                Get<Button>(f, "btnAdd").PerformClick();
            };
        }

        void Click(string button, params Action<Form>[] steps)
        {
            Run(() => Get<Button>(window, button).PerformClick(), steps);
        }

        string[] Listed(string view)
        {
            return Get<ListView>(window, view).Items.Cast<ListViewItem>().Select(i => i.Text).ToArray();
        }

        static string LastLog()
        {
            XmlDocument doc = new XmlDocument();
            doc.Load(Path.Combine(SqlHelper.cfgPath, "SecurityLog.xml"));
            // The newest entry is the root's last child, and its text is the operation's name.
            return doc.DocumentElement.LastChild.InnerText;
        }

        [Fact]
        public void AllowAndDenyAddressesAreListed()
        {
            Click("btnAddWhite", Enter("txtWIP", "10.20.0.1"), Ok);
            Assert.Equal("添加IP白名单", LastLog());
            Click("btnAddBlack", Enter("txtBIP", "10.20.0.2"), Ok);
            Assert.Equal("添加IP黑名单", LastLog());
            Assert.Equal(new[] { "添加成功", "添加成功" }, shown);
            Assert.Contains("10.20.0.1", Listed("lvwWhite"));
            Assert.Contains("10.20.0.2", Listed("lvwBlack"));
        }

        [Fact]
        public void EmptyAndMalformedAddressesAreRefused()
        {
            // After each refused address the add form is on top again and differs from the last
            // box seen, so it receives the next step; the last step cancels it.
            Click("btnAddWhite", Enter("txtWIP", ""), Ok, Enter("txtWIP", "10.20.0.256"), Ok,
                f => Get<Button>(f, "btnCancel").PerformClick());
            Assert.Equal(new[] { "IP不能为空", "IP输入不合法，请重新输入" }, shown);
            Assert.DoesNotContain(Listed("lvwWhite"), ip => ip.StartsWith("10.20."));
        }

        [Fact]
        public void RangeIsAddedThroughAddIPsPolicy()
        {
            Click("btnAddBlackIPs", Enter("txtStartIP", "10.20.1.1", "txtEndIP", "10.20.1.9"), Ok);
            Assert.Equal("添加成功", shown.Single());
            Assert.Contains("10.20.1.1-10.20.1.9", Listed("lvwBlack"));
            Assert.Equal("添加IP段黑名单", LastLog());
        }

        [Fact]
        public void DenyPolicyIsAssignedThenUnassigned()
        {
            // Choosing the deny radio button assigns that policy at once and shows a confirmation.
            Run(() => Get<RadioButton>(window, "rdoAppointBlack").PerformClick(), Ok);
            Assert.Equal("黑名单--(已指派)", Get<GroupBox>(window, "grpBlack").Text);
            Assert.True(service.PolicyIsActivated(true));
            Assert.False(service.PolicyIsActivated(false));
            // the white one, refused at its prompt: the black policy is still shown assigned and can be stopped
            Run(() => Get<RadioButton>(window, "rdoAppointWhite").PerformClick(), No);
            Assert.Equal("黑名单--(已指派)", Get<GroupBox>(window, "grpBlack").Text);
            Click("btnNoAppoint", Ok);
            Assert.Equal(new[] { "黑名单指派成功", "确定你本机的ip在白名单中吗?为了您工作的方便,请添加本地ip白名单", "操作成功" }, shown);
            Assert.Equal("黑名单--(未指派)", Get<GroupBox>(window, "grpBlack").Text);
            Assert.False(service.PolicyIsActivated(true));
        }

        [Fact]
        public void RuleIsDeleted()
        {
            Assert.True(service.AddFilter(new IpsecFilter { OwnerFilterList = "whiteFilterList", SrcAddr = "10.20.2.1",
                DstAddr = "me", Srcport = "0", Dstport = "80", Protocol = "TCP", Mirrored = "yes", FilterDescription = "10.20.2.1" }));
            // The rule was added through the service, so the list view is reloaded before an item
            // is selected.
            window.GetWhiteInfo();
            ListView view = Get<ListView>(window, "lvwWhite");
            view.Items.Cast<ListViewItem>().Single(i => i.Text == "10.20.2.1").Selected = true;
            // Two boxes: the delete confirmation, answered with the first button, then the success
            // message.
            Run(() => Get<ToolStripMenuItem>(window, "toolStripMenuItem2").PerformClick(), Ok, Ok);
            Assert.Equal(new[] { "是否要删除此IP安全规则", "删除成功" }, shown);
            Assert.DoesNotContain("10.20.2.1", Listed("lvwWhite"));
            Assert.Equal("删除IP安全策略", LastLog());
        }
    }
}
