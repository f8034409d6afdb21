/*
 * A dialog that builds one IPsec TCP filter from a typed IPv4 address and port, and submits it to
 * a white list or a black list through the service object. The string passed to the constructor
 * picks the mode: on load only the matching group box is enabled, and the Add handler reads only
 * that group's controls. Add checks the address, fills the shared filter, writes a log entry and
 * calls AddFilter. It closes the form on success and leaves it open on failure.
 */
namespace Cysafen.Knight.Main4.KnightUserControls.SecurityStrategy
{
    using Cysafen.Knight.WebServicesHelp;
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Text.RegularExpressions;
    using System.Windows.Forms;

    public class AddPolicy : Form
    {
        /// <summary>
        /// Created on the first Add that reaches it and reused on later clicks, with each attempt
        /// overwriting its fields.
        /// </summary>
        private Core.Common.Utility.IPsec.IpsecFilter filter;
        private CheckBox chkWhitePort;
        private Label label11;
        private GroupBox grpWhite;
        private NumericUpDown nudWPort;
        private Label label3;
        private Label label2;
        private TextBox txtWIP;
        private Label label1;
        private GroupBox grpBlack;
        private NumericUpDown nudBPort;
        private Label label4;
        private Label label5;
        private TextBox txtBIP;
        private Label label6;
        private CheckBox chkBlackPort;
        private Label label7;
        private Button btnAdd;
        private Button btnCancel;
        private SS _Sec = new SS();
        private IS service = new IS();
        /// <summary>
        /// Only the white-list string selects white-list behaviour; any other value, including this
        /// empty default, means black list.
        /// </summary>
        private string _Name = string.Empty;
        /// <summary>
        /// Matches one octet from 0 to 255: 250–255, 200–249, any three digits 000–199, or one or
        /// two digits with no leading zero. For example, "256" and "07" fail, while "255" and "099"
        /// pass.
        /// </summary>
        private string octet = @"(25[0-5]|2[0-4]\d|[0-1]\d{2}|[1-9]?\d)";
        private string strIP = string.Empty;
        private IContainer components = null;

        /// <summary>
        /// Leaves _Name empty, so this dialog opens in black-list mode.
        /// </summary>
        public AddPolicy()
        {
            this.InitializeComponent();
        }

        public AddPolicy(string name)
        {
            this.InitializeComponent();
            this._Name = name;
        }

        private void AddPolicy_Load(object sender, EventArgs e)
        {
            if (this._Name == "添加白名单")
            {
                this.grpWhite.Enabled = true;
                this.grpBlack.Enabled = false;
            }
            else
            {
                this.grpBlack.Enabled = true;
                this.grpWhite.Enabled = false;
            }
        }

        private void btnAdd_Click(object sender, EventArgs e)
        {
            if (this._Name == "添加白名单")
            {
                // The raw text is tested here, so whitespace-only input passes this check and is
                // then rejected by the IP pattern after trimming.
                if (string.IsNullOrEmpty(this.txtWIP.Text))
                {
                    MessageBox.Show("IP不能为空");
                    this.txtWIP.Focus();
                }
                else
                {
                    if (this.filter == null)
                    {
                        this.filter = new Core.Common.Utility.IPsec.IpsecFilter();
                    }
                    this.filter.SrcAddr = this.txtWIP.Text.Trim();
                    this.strIP = this.txtWIP.Text.Trim();
                    if (!Regex.IsMatch(this.strIP, @"^" + this.octet + @"\." + this.octet + @"\." + this.octet + @"\." + this.octet + "$"))
                    {
                        MessageBox.Show("IP输入不合法，请重新输入");
                    }
                    else
                    {
                        this.filter.OwnerFilterList = "whiteFilterList";
                        if (this.chkWhitePort.Checked)
                        {
                            // A checked "all" box sends port 0; otherwise the spinner value
                            // (0–65535) is sent as text.
                            this.filter.Dstport = "0";
                        }
                        else
                        {
                            this.filter.Dstport = this.nudWPort.Value.ToString();
                        }
                        this.filter.DstAddr = "me";
                        this.filter.Protocol = "TCP";
                        this.filter.FilterDescription = this.filter.SrcAddr;
                        // White-list filters are mirrored ("yes"); black-list filters are not
                        // ("no").
                        this.filter.Mirrored = "yes";
                        this.filter.Srcport = "0";
                        // The log entry is written before the call, so it is recorded whether or
                        // not AddFilter succeeds.
                        this._Sec.AppendLog("添加IP白名单");
                        if (this.service.AddFilter(this.filter))
                        {
                            MessageBox.Show("添加成功");
                            base.Close();
                        }
                        else
                        {
                            MessageBox.Show("添加失败");
                        }
                    }
                }
            }
            else if (string.IsNullOrEmpty(this.txtBIP.Text))
            {
                MessageBox.Show("IP不能为空");
                this.txtBIP.Focus();
            }
            else
            {
                this.strIP = this.txtBIP.Text.Trim();
                if (!Regex.IsMatch(this.strIP, @"^" + this.octet + @"\." + this.octet + @"\." + this.octet + @"\." + this.octet + "$"))
                {
                    MessageBox.Show("IP输入不合法，请重新输入");
                }
                else
                {
                    if (this.filter == null)
                    {
                        this.filter = new Core.Common.Utility.IPsec.IpsecFilter();
                    }
                    this.filter.SrcAddr = this.txtBIP.Text.Trim();
                    this.filter.OwnerFilterList = "blackFilterList";
                    this.filter.Dstport = "0";
                    if (this.chkBlackPort.Checked)
                    {
                        this.filter.Dstport = "0";
                    }
                    else
                    {
                        this.filter.Dstport = this.nudBPort.Value.ToString();
                    }
                    this.filter.DstAddr = "me";
                    this.filter.Protocol = "TCP";
                    this.filter.FilterDescription = this.filter.SrcAddr;
                    this.filter.Mirrored = "no";
                    this.filter.Srcport = "0";
                    this._Sec.AppendLog("添加IP黑名单");
                    if (this.service.AddFilter(this.filter))
                    {
                        MessageBox.Show("添加成功");
                        base.Close();
                    }
                    else
                    {
                        MessageBox.Show("添加失败");
                    }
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
        /// Both groups get identical controls; the port spinners are capped at 65535 and start at
        /// 1, and the Add, Cancel and Load handlers are wired here.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager manager = new ComponentResourceManager(typeof(AddPolicy));
            this.chkWhitePort = new CheckBox();
            this.label11 = new Label();
            this.grpWhite = new GroupBox();
            this.nudWPort = new NumericUpDown();
            this.label3 = new Label();
            this.label2 = new Label();
            this.txtWIP = new TextBox();
            this.label1 = new Label();
            this.grpBlack = new GroupBox();
            this.nudBPort = new NumericUpDown();
            this.label4 = new Label();
            this.label5 = new Label();
            this.txtBIP = new TextBox();
            this.label6 = new Label();
            this.chkBlackPort = new CheckBox();
            this.label7 = new Label();
            this.btnAdd = new Button();
            this.btnCancel = new Button();
            this.grpWhite.SuspendLayout();
            this.nudWPort.BeginInit();
            this.grpBlack.SuspendLayout();
            this.nudBPort.BeginInit();
            base.SuspendLayout();
            this.chkWhitePort.AutoSize = true;
            this.chkWhitePort.Location = new Point(238, 49);
            this.chkWhitePort.Name = "chkWhitePort";
            this.chkWhitePort.Size = new Size(48, 16);
            this.chkWhitePort.TabIndex = 5;
            this.chkWhitePort.Text = "所有";
            this.chkWhitePort.UseVisualStyleBackColor = true;
            this.label11.AutoSize = true;
            this.label11.Location = new Point(287, 51);
            this.label11.Name = "label11";
            this.label11.Size = new Size(29, 12);
            this.label11.TabIndex = 6;
            this.label11.Text = "端口";
            this.grpWhite.Controls.Add(this.nudWPort);
            this.grpWhite.Controls.Add(this.label3);
            this.grpWhite.Controls.Add(this.label2);
            this.grpWhite.Controls.Add(this.txtWIP);
            this.grpWhite.Controls.Add(this.label1);
            this.grpWhite.Controls.Add(this.chkWhitePort);
            this.grpWhite.Controls.Add(this.label11);
            this.grpWhite.Location = new Point(8, 11);
            this.grpWhite.Name = "grpWhite";
            this.grpWhite.Size = new Size(337, 84);
            this.grpWhite.TabIndex = 72;
            this.grpWhite.TabStop = false;
            this.grpWhite.Text = "白名单";
            this.nudWPort.Location = new Point(126, 47);
            this.nudWPort.Maximum = new decimal(new int[] { 65535, 0, 0, 0 });
            this.nudWPort.Name = "nudWPort";
            this.nudWPort.Size = new Size(100, 21);
            this.nudWPort.TabIndex = 4;
            this.nudWPort.Value = new decimal(new int[] { 1, 0, 0, 0 });
            this.label3.AutoSize = true;
            this.label3.Location = new Point(234, 18);
            this.label3.Name = "label3";
            this.label3.Size = new Size(17, 12);
            this.label3.TabIndex = 2;
            this.label3.Text = "IP";
            this.label2.AutoSize = true;
            this.label2.Location = new Point(26, 51);
            this.label2.Name = "label2";
            this.label2.Size = new Size(65, 12);
            this.label2.TabIndex = 3;
            this.label2.Text = "访问本机的";
            this.txtWIP.Location = new Point(126, 16);
            this.txtWIP.Name = "txtWIP";
            this.txtWIP.Size = new Size(100, 21);
            this.txtWIP.TabIndex = 1;
            this.label1.AutoSize = true;
            this.label1.Location = new Point(25, 19);
            this.label1.Name = "label1";
            this.label1.Size = new Size(95, 12);
            this.label1.TabIndex = 0;
            this.label1.Text = "禁止所有IP,允许";
            this.grpBlack.Controls.Add(this.nudBPort);
            this.grpBlack.Controls.Add(this.label4);
            this.grpBlack.Controls.Add(this.label5);
            this.grpBlack.Controls.Add(this.txtBIP);
            this.grpBlack.Controls.Add(this.label6);
            this.grpBlack.Controls.Add(this.chkBlackPort);
            this.grpBlack.Controls.Add(this.label7);
            this.grpBlack.Location = new Point(8, 116);
            this.grpBlack.Name = "grpBlack";
            this.grpBlack.Size = new Size(337, 84);
            this.grpBlack.TabIndex = 73;
            this.grpBlack.TabStop = false;
            this.grpBlack.Text = "黑名单";
            this.nudBPort.Location = new Point(126, 47);
            this.nudBPort.Maximum = new decimal(new int[] { 65535, 0, 0, 0 });
            this.nudBPort.Name = "nudBPort";
            this.nudBPort.Size = new Size(100, 21);
            this.nudBPort.TabIndex = 4;
            this.nudBPort.Value = new decimal(new int[] { 1, 0, 0, 0 });
            this.label4.AutoSize = true;
            this.label4.Location = new Point(234, 18);
            this.label4.Name = "label4";
            this.label4.Size = new Size(17, 12);
            this.label4.TabIndex = 2;
            this.label4.Text = "IP";
            this.label5.AutoSize = true;
            this.label5.Location = new Point(26, 51);
            this.label5.Name = "label5";
            this.label5.Size = new Size(65, 12);
            this.label5.TabIndex = 3;
            this.label5.Text = "访问本机的";
            this.txtBIP.Location = new Point(126, 16);
            this.txtBIP.Name = "txtBIP";
            this.txtBIP.Size = new Size(100, 21);
            this.txtBIP.TabIndex = 1;
            this.label6.AutoSize = true;
            this.label6.Location = new Point(25, 19);
            this.label6.Name = "label6";
            this.label6.Size = new Size(95, 12);
            this.label6.TabIndex = 0;
            this.label6.Text = "允许所有IP,禁止";
            this.chkBlackPort.AutoSize = true;
            this.chkBlackPort.Location = new Point(238, 49);
            this.chkBlackPort.Name = "chkBlackPort";
            this.chkBlackPort.Size = new Size(48, 16);
            this.chkBlackPort.TabIndex = 5;
            this.chkBlackPort.Text = "所有";
            this.chkBlackPort.UseVisualStyleBackColor = true;
            this.label7.AutoSize = true;
            this.label7.Location = new Point(287, 51);
            this.label7.Name = "label7";
            this.label7.Size = new Size(29, 12);
            this.label7.TabIndex = 6;
            this.label7.Text = "端口";
            this.btnAdd.Location = new Point(149, 213);
            this.btnAdd.Name = "btnAdd";
            this.btnAdd.Size = new Size(75, 23);
            this.btnAdd.TabIndex = 7;
            this.btnAdd.Text = "添加";
            this.btnAdd.UseVisualStyleBackColor = true;
            this.btnAdd.Click += new EventHandler(this.btnAdd_Click);
            this.btnCancel.Location = new Point(270, 213);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new Size(75, 23);
            this.btnCancel.TabIndex = 10;
            this.btnCancel.Text = "取消";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new EventHandler(this.btnCancel_Click);
            this.AutoScaleDimensions = new SizeF(6f, 12f);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            base.ClientSize = new Size(354, 245);
            base.Controls.Add(this.btnCancel);
            base.Controls.Add(this.btnAdd);
            base.Controls.Add(this.grpBlack);
            base.Controls.Add(this.grpWhite);
            this.DoubleBuffered = true;
            base.Icon = (Icon)manager.GetObject("$this.Icon");
            base.MaximizeBox = false;
            base.MinimizeBox = false;
            base.Name = "AddPolicy";
            base.SizeGripStyle = SizeGripStyle.Hide;
            base.StartPosition = FormStartPosition.CenterParent;
            this.Text = "添加IP黑白名单";
            base.Load += new EventHandler(this.AddPolicy_Load);
            this.grpWhite.ResumeLayout(false);
            this.grpWhite.PerformLayout();
            this.nudWPort.EndInit();
            this.grpBlack.ResumeLayout(false);
            this.grpBlack.PerformLayout();
            this.nudBPort.EndInit();
            base.ResumeLayout(false);
        }
    }
}
