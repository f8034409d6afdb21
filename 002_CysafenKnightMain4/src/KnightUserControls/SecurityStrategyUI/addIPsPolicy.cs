/*
 * A Windows Forms dialog takes a start IP, an end IP and a local port and turns them into one
 * IpsecFilter. The Add handler first checks for empty input, then checks both addresses against a
 * four-octet pattern. It then fills the filter, writes a log entry through SS and hands the filter
 * to IS.AddFilter. The caption passed to the constructor is kept and later picks the filter list,
 * and success closes the dialog.
 */
namespace Cysafen.Knight.Main4.KnightUserControls.SecurityStrategyUI
{
    using Cysafen.Knight.Core.Common.Utility.IPsec;
    using Cysafen.Knight.WebServicesHelp;
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Text.RegularExpressions;
    using System.Windows.Forms;

    /// <summary>
    /// Dialog that adds a range of source IPs to the allow list or the deny list; the caption
    /// "添加白名单" selects the allow list, any other the deny list (as in AddPolicy).
    /// </summary>
    public class addIPsPolicy : Form
    {
        private GroupBox grpIPs;
        private Label label1;
        private TextBox txtStartIP;
        private Label label2;
        private TextBox txtEndIP;
        private Label label3;
        private NumericUpDown nudPort;
        private CheckBox chkAllPort;
        private Button btnAdd;
        private Button btnCancel;
        private SS _Sec = new SS();
        private IS service = new IS();
        private string _Name = string.Empty;
        /// <summary>
        /// Matches one value from 0 to 255: 250-255, 200-249, any three digits starting with 0 or 1
        /// (so "099" passes), or one or two digits without a leading zero. "256" fails.
        /// </summary>
        private string octet = @"(25[0-5]|2[0-4]\d|[0-1]\d{2}|[1-9]?\d)";
        private IContainer components = null;

        public addIPsPolicy(string caption)
        {
            this.InitializeComponent();
            this._Name = caption;
            this.Text = caption;
            this.grpIPs.Text = caption == "添加白名单" ? "白名单IP段" : "黑名单IP段";
        }

        private void btnAdd_Click(object sender, EventArgs e)
        {
            string start = this.txtStartIP.Text.Trim();
            string end = this.txtEndIP.Text.Trim();
            string ipPattern = @"^" + this.octet + @"\." + this.octet + @"\." + this.octet + @"\." + this.octet + "$";
            // Empty input gets its own message before any pattern check.
            if (string.IsNullOrEmpty(start) || string.IsNullOrEmpty(end))
            {
                MessageBox.Show("IP不能为空");
            }
            else if (!Regex.IsMatch(start, ipPattern) || !Regex.IsMatch(end, ipPattern))
            {
                MessageBox.Show("IP输入不合法，请重新输入");
            }
            else
            {
                bool white = this._Name == "添加白名单";
                IpsecFilter filter = new IpsecFilter();
                // netsh takes a source range as "start-end"
                filter.SrcAddr = start + "-" + end;
                filter.OwnerFilterList = white ? "whiteFilterList" : "blackFilterList";
                // Port "0" is sent when All is checked; otherwise the spinner value is sent, which
                // ranges from 0 to 65535 and starts at 1.
                filter.Dstport = this.chkAllPort.Checked ? "0" : this.nudPort.Value.ToString();
                filter.DstAddr = "me";
                filter.Protocol = "TCP";
                filter.FilterDescription = filter.SrcAddr;
                // Allow-list filters are mirrored; deny-list filters are not.
                filter.Mirrored = white ? "yes" : "no";
                filter.Srcport = "0";
                // The log entry is written before AddFilter, so it appears whether or not the add
                // succeeds.
                this._Sec.AppendLog(white ? "添加IP段白名单" : "添加IP段黑名单");
                if (this.service.AddFilter(filter))
                {
                    MessageBox.Show("添加成功");
                    // On failure, the dialog stays open with the input kept.
                    base.Close();
                }
                else
                {
                    MessageBox.Show("添加失败");
                }
            }
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            base.Close();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Lays out the controls and wires the Add and Cancel buttons to their handlers.
        /// </summary>
        private void InitializeComponent()
        {
            this.grpIPs = new GroupBox();
            this.label1 = new Label();
            this.txtStartIP = new TextBox();
            this.label2 = new Label();
            this.txtEndIP = new TextBox();
            this.label3 = new Label();
            this.nudPort = new NumericUpDown();
            this.chkAllPort = new CheckBox();
            this.btnAdd = new Button();
            this.btnCancel = new Button();
            this.grpIPs.SuspendLayout();
            this.nudPort.BeginInit();
            base.SuspendLayout();
            this.grpIPs.Controls.Add(this.label1);
            this.grpIPs.Controls.Add(this.txtStartIP);
            this.grpIPs.Controls.Add(this.label2);
            this.grpIPs.Controls.Add(this.txtEndIP);
            this.grpIPs.Controls.Add(this.label3);
            this.grpIPs.Controls.Add(this.nudPort);
            this.grpIPs.Controls.Add(this.chkAllPort);
            this.grpIPs.Location = new Point(8, 11);
            this.grpIPs.Name = "grpIPs";
            this.grpIPs.Size = new Size(338, 112);
            this.grpIPs.TabIndex = 0;
            this.grpIPs.TabStop = false;
            this.label1.AutoSize = true;
            this.label1.Location = new Point(25, 22);
            this.label1.Name = "label1";
            this.label1.Text = "起始IP";
            this.txtStartIP.Location = new Point(126, 19);
            this.txtStartIP.Name = "txtStartIP";
            this.txtStartIP.Size = new Size(120, 21);
            this.txtStartIP.TabIndex = 1;
            this.label2.AutoSize = true;
            this.label2.Location = new Point(25, 50);
            this.label2.Name = "label2";
            this.label2.Text = "结束IP";
            this.txtEndIP.Location = new Point(126, 47);
            this.txtEndIP.Name = "txtEndIP";
            this.txtEndIP.Size = new Size(120, 21);
            this.txtEndIP.TabIndex = 2;
            this.label3.AutoSize = true;
            this.label3.Location = new Point(25, 78);
            this.label3.Name = "label3";
            this.label3.Text = "访问本机的端口";
            this.nudPort.Location = new Point(126, 75);
            this.nudPort.Maximum = new decimal(new int[] { 65535, 0, 0, 0 });
            this.nudPort.Name = "nudPort";
            this.nudPort.Size = new Size(100, 21);
            this.nudPort.TabIndex = 3;
            this.nudPort.Value = new decimal(new int[] { 1, 0, 0, 0 });
            this.chkAllPort.AutoSize = true;
            this.chkAllPort.Location = new Point(256, 77);
            this.chkAllPort.Name = "chkAllPort";
            this.chkAllPort.TabIndex = 4;
            this.chkAllPort.Text = "所有";
            this.chkAllPort.UseVisualStyleBackColor = true;
            this.btnAdd.Location = new Point(149, 135);
            this.btnAdd.Name = "btnAdd";
            this.btnAdd.Size = new Size(75, 23);
            this.btnAdd.TabIndex = 5;
            this.btnAdd.Text = "添加";
            this.btnAdd.UseVisualStyleBackColor = true;
            this.btnAdd.Click += new EventHandler(this.btnAdd_Click);
            this.btnCancel.Location = new Point(270, 135);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new Size(75, 23);
            this.btnCancel.TabIndex = 6;
            this.btnCancel.Text = "取消";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new EventHandler(this.btnCancel_Click);
            this.AutoScaleDimensions = new SizeF(6f, 12f);
            this.AutoScaleMode = AutoScaleMode.Font;
            base.ClientSize = new Size(354, 170);
            base.Controls.Add(this.btnCancel);
            base.Controls.Add(this.btnAdd);
            base.Controls.Add(this.grpIPs);
            base.MaximizeBox = false;
            base.MinimizeBox = false;
            base.Name = "addIPsPolicy";
            base.StartPosition = FormStartPosition.CenterParent;
            this.grpIPs.ResumeLayout(false);
            this.grpIPs.PerformLayout();
            this.nudPort.EndInit();
            base.ResumeLayout(false);
        }
    }
}
