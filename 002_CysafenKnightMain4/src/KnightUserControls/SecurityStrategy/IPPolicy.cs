/*
 * A dialog for viewing and editing two lists of IPsec filters, a white list and a black list. It
 * loads them through one shared IS service instance and shows each filter as a row whose Tag holds
 * the IpsecFilter. Two radio buttons assign either list's policy. The caption of btnNoAppoint
 * doubles as state, recording which policy that button will stop. The add buttons open modal
 * editors and reload the matching list afterwards. The delete menus read the selected row's Tag,
 * call the service, then invoke the GetLogs callback. Many caption changes come from
 * CheckedChanged handlers re-entering each other, so the order of assignments matters.
 */
#region using
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Cysafen.Knight.Core.Common.Utility.IPsec;
using Cysafen.Knight.Main4.KnightUserControls.SecurityStrategyUI;
#endregion
namespace Cysafen.Knight.Main4.KnightUserControls.SecurityStrategy
{
    /// <summary>
    /// IP安全策略框
    /// </summary>
    public class IPPolicy : Form
    {
        #region 控制码
        /// <summary>
        /// This constructor leaves GetLogs unset, but both delete handlers call it, so deleting
        /// needs the constructor that takes the handler.
        /// </summary>
        public IPPolicy()
        {
            
            InitializeComponent();
        }
        /// <summary>
        /// Used only to append a log entry before each confirmed deletion.
        /// </summary>
        Cysafen.Knight.WebServicesHelp.SS _Sec = new Cysafen.Knight.WebServicesHelp.SS();
        /// <summary>
        /// The callback stored here is invoked after every confirmed delete attempt, whether it
        /// succeeded or failed.
        /// </summary>
        public IPPolicy(GetLogsHandler getLogs)
        {
            InitializeComponent();
            GetLogs = getLogs;
        }
        #endregion
        #region 控件
        private GroupBox grpWhite;
        private ListView lvwWhite;
        private ColumnHeader colSrcAddr;
        private ColumnHeader colDstIP;
        private ColumnHeader colSrcPort;
        private ColumnHeader colDstPort;
        private ColumnHeader colProtocal;
        private ColumnHeader colDescription;
        private GroupBox grpBlack;
        private GroupBox grpOper;
        private ListView lvwBlack;
        private ColumnHeader colSrcIPB;
        private ColumnHeader colDstIPB;
        private ColumnHeader colSrcPortB;
        private ColumnHeader colDstPortB;
        private ColumnHeader colProtocalB;
        private ColumnHeader colDescriptionB;
        private RadioButton rdoAppointBlack;
        private RadioButton rdoAppointWhite;
        private Button btnAddBlack;
        private Button btnAddWhite;
        private ContextMenuStrip ctmWhite;
        private ToolStripMenuItem toolStripMenuItem2;
        private ContextMenuStrip ctmBlack;
        private ToolStripMenuItem 删除ToolStripMenuItem;
        private Button btnNoAppoint;
        private IContainer components = null;
        private GroupBox groupBox1;
        private Button btnAddBlackIPs;
        private Button btnAddWhiteIPs;
        private GetLogsHandler GetLogs;

        /// <summary>
        /// components owns the two context menus, so disposing it releases them together with the
        /// form.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Both list views have the same six columns in the same order, and GetWhiteInfo and
        /// GetBlackInfo fill rows in that order. MultiSelect is off, so the delete handlers can
        /// rely on SelectedItems[0].
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(IPPolicy));
            this.grpWhite = new System.Windows.Forms.GroupBox();
            this.lvwWhite = new System.Windows.Forms.ListView();
            this.colSrcAddr = new System.Windows.Forms.ColumnHeader();
            this.colDstIP = new System.Windows.Forms.ColumnHeader();
            this.colSrcPort = new System.Windows.Forms.ColumnHeader();
            this.colDstPort = new System.Windows.Forms.ColumnHeader();
            this.colProtocal = new System.Windows.Forms.ColumnHeader();
            this.colDescription = new System.Windows.Forms.ColumnHeader();
            this.ctmWhite = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.toolStripMenuItem2 = new System.Windows.Forms.ToolStripMenuItem();
            this.grpBlack = new System.Windows.Forms.GroupBox();
            this.lvwBlack = new System.Windows.Forms.ListView();
            this.colSrcIPB = new System.Windows.Forms.ColumnHeader();
            this.colDstIPB = new System.Windows.Forms.ColumnHeader();
            this.colSrcPortB = new System.Windows.Forms.ColumnHeader();
            this.colDstPortB = new System.Windows.Forms.ColumnHeader();
            this.colProtocalB = new System.Windows.Forms.ColumnHeader();
            this.colDescriptionB = new System.Windows.Forms.ColumnHeader();
            this.ctmBlack = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.删除ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.grpOper = new System.Windows.Forms.GroupBox();
            this.btnNoAppoint = new System.Windows.Forms.Button();
            this.rdoAppointBlack = new System.Windows.Forms.RadioButton();
            this.rdoAppointWhite = new System.Windows.Forms.RadioButton();
            this.btnAddBlack = new System.Windows.Forms.Button();
            this.btnAddWhite = new System.Windows.Forms.Button();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.btnAddBlackIPs = new System.Windows.Forms.Button();
            this.btnAddWhiteIPs = new System.Windows.Forms.Button();
            this.grpWhite.SuspendLayout();
            this.ctmWhite.SuspendLayout();
            this.grpBlack.SuspendLayout();
            this.ctmBlack.SuspendLayout();
            this.grpOper.SuspendLayout();
            this.groupBox1.SuspendLayout();
            this.SuspendLayout();
            // 
            // grpWhite
            // 
            this.grpWhite.Controls.Add(this.lvwWhite);
            this.grpWhite.Location = new System.Drawing.Point(10, 10);
            this.grpWhite.Name = "grpWhite";
            this.grpWhite.Size = new System.Drawing.Size(473, 159);
            this.grpWhite.TabIndex = 0;
            this.grpWhite.TabStop = false;
            this.grpWhite.Text = "白名单";
            // 
            // lvwWhite
            // 
            this.lvwWhite.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.colSrcAddr,
            this.colDstIP,
            this.colSrcPort,
            this.colDstPort,
            this.colProtocal,
            this.colDescription});
            this.lvwWhite.ContextMenuStrip = this.ctmWhite;
            this.lvwWhite.FullRowSelect = true;
            this.lvwWhite.GridLines = true;
            this.lvwWhite.Location = new System.Drawing.Point(9, 18);
            this.lvwWhite.MultiSelect = false;
            this.lvwWhite.Name = "lvwWhite";
            this.lvwWhite.Size = new System.Drawing.Size(458, 135);
            this.lvwWhite.TabIndex = 0;
            this.lvwWhite.UseCompatibleStateImageBehavior = false;
            this.lvwWhite.View = System.Windows.Forms.View.Details;
            // 
            // colSrcAddr
            // 
            this.colSrcAddr.Text = "源IP";
            this.colSrcAddr.Width = 70;
            // 
            // colDstIP
            // 
            this.colDstIP.Text = "目标IP";
            this.colDstIP.Width = 79;
            // 
            // colSrcPort
            // 
            this.colSrcPort.Text = "源端口";
            this.colSrcPort.Width = 66;
            // 
            // colDstPort
            // 
            this.colDstPort.Text = "目标端口";
            this.colDstPort.Width = 66;
            // 
            // colProtocal
            // 
            this.colProtocal.Text = "协议";
            this.colProtocal.Width = 67;
            // 
            // colDescription
            // 
            this.colDescription.Text = "描述";
            this.colDescription.Width = 90;
            // 
            // ctmWhite
            // 
            this.ctmWhite.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripMenuItem2});
            this.ctmWhite.Name = "ctmWhite";
            this.ctmWhite.Size = new System.Drawing.Size(95, 26);
            // 
            // toolStripMenuItem2
            // 
            this.toolStripMenuItem2.Name = "toolStripMenuItem2";
            this.toolStripMenuItem2.Size = new System.Drawing.Size(94, 22);
            this.toolStripMenuItem2.Text = "删除";
            this.toolStripMenuItem2.Click += new System.EventHandler(this.toolStripMenuItem2_Click);
            // 
            // grpBlack
            // 
            this.grpBlack.Controls.Add(this.lvwBlack);
            this.grpBlack.Location = new System.Drawing.Point(10, 185);
            this.grpBlack.Name = "grpBlack";
            this.grpBlack.Size = new System.Drawing.Size(473, 158);
            this.grpBlack.TabIndex = 1;
            this.grpBlack.TabStop = false;
            this.grpBlack.Text = "黑名单";
            // 
            // lvwBlack
            // 
            this.lvwBlack.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.colSrcIPB,
            this.colDstIPB,
            this.colSrcPortB,
            this.colDstPortB,
            this.colProtocalB,
            this.colDescriptionB});
            this.lvwBlack.ContextMenuStrip = this.ctmBlack;
            this.lvwBlack.FullRowSelect = true;
            this.lvwBlack.GridLines = true;
            this.lvwBlack.Location = new System.Drawing.Point(8, 17);
            this.lvwBlack.MultiSelect = false;
            this.lvwBlack.Name = "lvwBlack";
            this.lvwBlack.Size = new System.Drawing.Size(459, 135);
            this.lvwBlack.TabIndex = 1;
            this.lvwBlack.UseCompatibleStateImageBehavior = false;
            this.lvwBlack.View = System.Windows.Forms.View.Details;
            // 
            // colSrcIPB
            // 
            this.colSrcIPB.Text = "源IP";
            this.colSrcIPB.Width = 70;
            // 
            // colDstIPB
            // 
            this.colDstIPB.Text = "目标IP";
            this.colDstIPB.Width = 79;
            // 
            // colSrcPortB
            // 
            this.colSrcPortB.Text = "源端口";
            this.colSrcPortB.Width = 66;
            // 
            // colDstPortB
            // 
            this.colDstPortB.Text = "目标端口";
            this.colDstPortB.Width = 66;
            // 
            // colProtocalB
            // 
            this.colProtocalB.Text = "协议";
            this.colProtocalB.Width = 67;
            // 
            // colDescriptionB
            // 
            this.colDescriptionB.Text = "描述";
            this.colDescriptionB.Width = 90;
            // 
            // ctmBlack
            // 
            this.ctmBlack.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.删除ToolStripMenuItem});
            this.ctmBlack.Name = "ctmBlack";
            this.ctmBlack.Size = new System.Drawing.Size(95, 26);
            // 
            // 删除ToolStripMenuItem
            // 
            this.删除ToolStripMenuItem.Name = "删除ToolStripMenuItem";
            this.删除ToolStripMenuItem.Size = new System.Drawing.Size(94, 22);
            this.删除ToolStripMenuItem.Text = "删除";
            this.删除ToolStripMenuItem.Click += new System.EventHandler(this.删除ToolStripMenuItem_Click);
            // 
            // grpOper
            // 
            this.grpOper.Controls.Add(this.btnNoAppoint);
            this.grpOper.Controls.Add(this.rdoAppointBlack);
            this.grpOper.Controls.Add(this.rdoAppointWhite);
            this.grpOper.Controls.Add(this.btnAddBlack);
            this.grpOper.Controls.Add(this.btnAddWhite);
            this.grpOper.Location = new System.Drawing.Point(10, 357);
            this.grpOper.Name = "grpOper";
            this.grpOper.Size = new System.Drawing.Size(473, 71);
            this.grpOper.TabIndex = 2;
            this.grpOper.TabStop = false;
            this.grpOper.Text = "操作IP黑白名单";
            // 
            // btnNoAppoint
            // 
            this.btnNoAppoint.Location = new System.Drawing.Point(370, 31);
            this.btnNoAppoint.Name = "btnNoAppoint";
            this.btnNoAppoint.Size = new System.Drawing.Size(97, 23);
            this.btnNoAppoint.TabIndex = 5;
            this.btnNoAppoint.Text = "不指派";
            this.btnNoAppoint.UseVisualStyleBackColor = true;
            this.btnNoAppoint.Click += new System.EventHandler(this.btnNoAppoint_Click);
            // 
            // rdoAppointBlack
            // 
            this.rdoAppointBlack.AutoSize = true;
            this.rdoAppointBlack.Location = new System.Drawing.Point(276, 34);
            this.rdoAppointBlack.Name = "rdoAppointBlack";
            this.rdoAppointBlack.Size = new System.Drawing.Size(83, 16);
            this.rdoAppointBlack.TabIndex = 3;
            this.rdoAppointBlack.TabStop = true;
            this.rdoAppointBlack.Text = "指派黑名单";
            this.rdoAppointBlack.UseVisualStyleBackColor = true;
            this.rdoAppointBlack.CheckedChanged += new System.EventHandler(this.rdoAppointBlack_CheckedChanged);
            // 
            // rdoAppointWhite
            // 
            this.rdoAppointWhite.AutoSize = true;
            this.rdoAppointWhite.Location = new System.Drawing.Point(182, 34);
            this.rdoAppointWhite.Name = "rdoAppointWhite";
            this.rdoAppointWhite.Size = new System.Drawing.Size(83, 16);
            this.rdoAppointWhite.TabIndex = 2;
            this.rdoAppointWhite.TabStop = true;
            this.rdoAppointWhite.Text = "指派白名单";
            this.rdoAppointWhite.UseVisualStyleBackColor = true;
            this.rdoAppointWhite.CheckedChanged += new System.EventHandler(this.rdoAppointWhite_CheckedChanged);
            // 
            // btnAddBlack
            // 
            this.btnAddBlack.Location = new System.Drawing.Point(97, 31);
            this.btnAddBlack.Name = "btnAddBlack";
            this.btnAddBlack.Size = new System.Drawing.Size(75, 23);
            this.btnAddBlack.TabIndex = 1;
            this.btnAddBlack.Text = "添加黑名单";
            this.btnAddBlack.UseVisualStyleBackColor = true;
            this.btnAddBlack.Click += new System.EventHandler(this.btnAddBlack_Click);
            // 
            // btnAddWhite
            // 
            this.btnAddWhite.Location = new System.Drawing.Point(11, 31);
            this.btnAddWhite.Name = "btnAddWhite";
            this.btnAddWhite.Size = new System.Drawing.Size(75, 23);
            this.btnAddWhite.TabIndex = 0;
            this.btnAddWhite.Text = "添加白名单";
            this.btnAddWhite.UseVisualStyleBackColor = true;
            this.btnAddWhite.Click += new System.EventHandler(this.btnAddWhite_Click);
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.btnAddBlackIPs);
            this.groupBox1.Controls.Add(this.btnAddWhiteIPs);
            this.groupBox1.Location = new System.Drawing.Point(10, 440);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(473, 71);
            this.groupBox1.TabIndex = 3;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "操作IP段黑白名单";
            // 
            // btnAddBlackIPs
            // 
            this.btnAddBlackIPs.Location = new System.Drawing.Point(97, 31);
            this.btnAddBlackIPs.Name = "btnAddBlackIPs";
            this.btnAddBlackIPs.Size = new System.Drawing.Size(75, 23);
            this.btnAddBlackIPs.TabIndex = 1;
            this.btnAddBlackIPs.Text = "添加黑名单";
            this.btnAddBlackIPs.UseVisualStyleBackColor = true;
            this.btnAddBlackIPs.Click += new System.EventHandler(this.btnAddBlackIPs_Click);
            // 
            // btnAddWhiteIPs
            // 
            this.btnAddWhiteIPs.Location = new System.Drawing.Point(11, 31);
            this.btnAddWhiteIPs.Name = "btnAddWhiteIPs";
            this.btnAddWhiteIPs.Size = new System.Drawing.Size(75, 23);
            this.btnAddWhiteIPs.TabIndex = 0;
            this.btnAddWhiteIPs.Text = "添加白名单";
            this.btnAddWhiteIPs.UseVisualStyleBackColor = true;
            this.btnAddWhiteIPs.Click += new System.EventHandler(this.btnAddWhiteIPs_Click);
            // 
            // IPPolicy
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.ClientSize = new System.Drawing.Size(489, 516);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.grpOper);
            this.Controls.Add(this.grpBlack);
            this.Controls.Add(this.grpWhite);
            this.DoubleBuffered = true;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "IPPolicy";
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "安全策略--IP安全策略";
            this.Load += new System.EventHandler(this.IPPolicy_Load);
            this.grpWhite.ResumeLayout(false);
            this.ctmWhite.ResumeLayout(false);
            this.grpBlack.ResumeLayout(false);
            this.ctmBlack.ResumeLayout(false);
            this.grpOper.ResumeLayout(false);
            this.grpOper.PerformLayout();
            this.groupBox1.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion
        /// <summary>
        /// Set from the selected row's Tag inside a delete handler and read only within that same
        /// handler.
        /// </summary>
        IpsecFilter selectedFilter = null;
        /// <summary>
        /// This single instance serves loading, assigning, stopping and deleting.
        /// </summary>
        Cysafen.Knight.WebServicesHelp.IS service = new Cysafen.Knight.WebServicesHelp.IS();
        #region 方法
        /// <summary>
        /// 加载信息
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void IPPolicy_Load(object sender, EventArgs e)
        {
            // White is loaded before black, and each call can overwrite btnNoAppoint.Text. If both
            // policies report active, the button ends up reading "不指派黑名单".
            this.GetWhiteInfo();
            this.GetBlackInfo();
           
        }
        /// <summary>
        /// 获得获取白名单
        /// </summary>
        public void GetWhiteInfo()
        {
            
            // Clearing first lets this method be called again after adds and deletes without
            // duplicating rows.
            lvwWhite.Items.Clear();
            // The argument false selects the white list. A null or empty result leaves the view
            // empty.
            List<IpsecFilter> filters = service.ReloadFilterList(false);
            if (filters != null && filters.Count > 0)
            {
                foreach (IpsecFilter filter in filters)
                {
                    // The cell order matches the column headers. The Tag keeps the whole filter so
                    // deletion can read its addresses and port.
                    ListViewItem li = new ListViewItem(new string[]{filter.SrcAddr.ToString(),
                                                                    filter.DstAddr.ToString(),
                                                                    filter.Srcport.ToString(),
                                                                    filter.Dstport.ToString(),
                                                                    filter.Protocol.ToString(),
                                                                    filter.FilterDescription.ToString()});
                    li.Tag = filter;
                    lvwWhite.Items.Add(li);
                }
            }
            // 验证策略是否激活
            if (service.PolicyIsActivated(false) == true)
            {
                // Only the active case changes the UI. When the policy is inactive, the enabled
                // state and captions left by earlier calls stay as they are. The radio is disabled
                // but not checked here.
                rdoAppointWhite.Enabled = false;
                grpWhite.Text = "白名单--(已指派)";
                btnNoAppoint.Text = "不指派白名单";
            }
        }
        /// <summary>
        /// 获取黑名单
        /// </summary>
        public void GetBlackInfo()
        {
            
            lvwBlack.Items.Clear();
            // The argument true selects the black list.
            List<IpsecFilter> filters = service.ReloadFilterList(true);
            if (filters != null && filters.Count > 0)
            {
                foreach (IpsecFilter filter in filters)
                {
                    ListViewItem li = new ListViewItem(new string[]{filter.SrcAddr.ToString(),
                                                                    filter.DstAddr.ToString(),
                                                                    filter.Srcport.ToString(),
                                                                    filter.Dstport.ToString(),
                                                                    filter.Protocol.ToString(),
                                                                    filter.FilterDescription.ToString()});
                    li.Tag = filter;
                    lvwBlack.Items.Add(li);
                }
            }
            // 验证策略是否激活
            if (service.PolicyIsActivated(true) == true)
            {
                // As with the white list, an inactive black policy leaves the existing captions
                // and radio state untouched.
                rdoAppointBlack.Enabled = false;
                grpBlack.Text = "黑名单--(已指派)";
                btnNoAppoint.Text = "不指派黑名单";
            }
        }
        /// <summary>
        /// 指派黑名单
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void rdoAppointBlack_CheckedChanged(object sender, EventArgs e)
        {
            // This runs both when the user picks black and when code sets Checked to false, for
            // example from the white handler or from btnNoAppoint_Click.
            if (rdoAppointBlack.Checked)
            {
                // The service's return string is shown to the user as is.
                MessageBox.Show(this.service.usedPolicy("b"));
                rdoAppointBlack.Enabled = false;
                rdoAppointWhite.Enabled = true;
                // If white was checked, this re-enters the white handler's else branch, which sets
                // the button to "不指派". The captions below must come after this line so that the
                // black captions win.
                rdoAppointWhite.Checked = false;   // 指派黑名单后则白名单恢复未指派状态
                grpBlack.Text = "黑名单--(已指派)";
                grpWhite.Text = "白名单--(未指派)";
                btnNoAppoint.Text = "不指派黑名单";
            }
            else
            {
                // Reached when black becomes unchecked. Assigning false again raises no event, and
                // re-enabling the radio lets black be assigned again.
                rdoAppointBlack.Checked = false;
                rdoAppointBlack.Enabled = true;
                grpBlack.Text = "黑名单--(未指派)";
                btnNoAppoint.Text = "不指派";
            }   
        }
        /// <summary>
        /// 指派白名单
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void rdoAppointWhite_CheckedChanged(object sender, EventArgs e)
        {
            
            if (rdoAppointWhite.Checked)
            {
                
                // The white policy is applied only after the user confirms; answering No never
                // calls usedPolicy.
                if (DialogResult.Yes == MessageBox.Show("确定你本机的ip在白名单中吗?为了您工作的方便,请添加本地ip白名单","提示",MessageBoxButtons.YesNo,MessageBoxIcon.Asterisk))
                {
                    MessageBox.Show(this.service.usedPolicy("w"));
                    rdoAppointWhite.Enabled = false;
                    rdoAppointBlack.Enabled = true;
                    rdoAppointBlack.Checked = false;  //指派白名单后则黑名单恢复未指派状态
                    grpWhite.Text = "白名单--(已指派)";
                    grpBlack.Text = "黑名单--(未指派)";
                    btnNoAppoint.Text = "不指派白名单";
                }
                else                                        //不接受添加白名单，则释放指派白名单按键
                {
                    // Setting Checked to false re-enters this handler through the else branch,
                    // which also re-enables the radio and resets the white caption. Checking the white
                    // radio unchecked the black one; GetBlackInfo shows the black policy's real state.
                    rdoAppointWhite.Checked = false;
                    btnNoAppoint.Text = "不指派";
                    // Once the cascade has reset the button, GetBlackInfo restores "不指派黑名单" only
                    // if the service reports the black policy as active.
                    GetBlackInfo();
                }
            }
            else
            {
                // Reached whenever white becomes unchecked, including from the black handler, the
                // No answer above and btnNoAppoint_Click.
                rdoAppointWhite.Checked = false;
                rdoAppointWhite.Enabled = true;
                grpWhite.Text = "白名单--(未指派)";
                btnNoAppoint.Text = "不指派";
            }
        }
        /// <summary>
        /// 删除白名单
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void toolStripMenuItem2_Click(object sender, EventArgs e)
        {
            // With single selection, index 0 is the only selected row.
            if (lvwWhite.SelectedItems.Count == 0) return;
            if (MessageBox.Show("是否要删除此IP安全规则", "", MessageBoxButtons.OKCancel, MessageBoxIcon.Exclamation) == DialogResult.OK)
            {
                selectedFilter = (IpsecFilter)lvwWhite.SelectedItems[0].Tag;
                // The log entry is written before the outcome is known, and it is written in both
                // cases.
                _Sec.AppendLog("删除IP安全策略");

                // The filter is identified only by source address, destination port and
                // destination address, inside the list named "whiteFilterList".
                if(service.DeleteFilter("whiteFilterList", selectedFilter.SrcAddr, selectedFilter.Dstport, selectedFilter.DstAddr))
                {
                        MessageBox.Show("删除成功");
                        // Rows are reloaded only on success; after a failure the view keeps its
                        // current rows.
                        GetWhiteInfo();
                }
                else
                {
                        MessageBox.Show("删除失败");      
                }
                GetLogs();
            }
        }    
        /// <summary>
        /// 删除黑名单
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void 删除ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (lvwBlack.SelectedItems.Count == 0) return;
            if (MessageBox.Show("是否要删除此IP安全规则", "", MessageBoxButtons.OKCancel, MessageBoxIcon.Exclamation) == DialogResult.OK)
            {
                // Here the log entry is written before the Tag is read, which is the reverse of
                // the white handler; neither step depends on the other.
                _Sec.AppendLog("删除IP安全策略");
                selectedFilter = (IpsecFilter)lvwBlack.SelectedItems[0].Tag;
                // Same key fields as the white delete, but inside the list named
                // "blackFilterList".
                if(service.DeleteFilter("blackFilterList", selectedFilter.SrcAddr, selectedFilter.Dstport, selectedFilter.DstAddr))
                {

                    MessageBox.Show("删除成功");
                    GetBlackInfo();
                    
                }
                
                else
                {
                         MessageBox.Show("删除失败");
                    
                }
                GetLogs();
            }
            
        }

        

        private void btnAddWhite_Click(object sender, EventArgs e)
        {
           
            // The button caption is passed to the editor; the IP-range buttons pass the same
            // captions to addIPsPolicy.
            AddPolicy f = new AddPolicy(btnAddWhite.Text);
            f.ShowDialog();
            // A form shown with ShowDialog is not disposed when it closes, so it is disposed here
            // before the list is reloaded.
            f.Dispose();
            GetWhiteInfo();
        }

        private void btnAddBlack_Click(object sender, EventArgs e)
        {
            AddPolicy f = new AddPolicy(btnAddBlack.Text);
            f.ShowDialog();
            f.Dispose();
            GetBlackInfo();
        }

        private void btnNoAppoint_Click(object sender, EventArgs e)
        {
            if (btnNoAppoint.Text == "不指派黑名单")
            {
                // "操作成功" is shown without inspecting anything returned by StopPolicy.
                service.StopPolicy("myBlackPolicy");
                MessageBox.Show("操作成功");
                rdoAppointBlack.Checked = false;
                rdoAppointBlack.Enabled = true;
                grpBlack.Text = "黑名单--(未指派)";
            }
            // This is a separate if, not an else, so it sees whatever caption the first branch
            // left behind.
            if (btnNoAppoint.Text == "不指派白名单")
            {
                service.StopPolicy("myWhitePolicy");
                MessageBox.Show("操作成功");
                rdoAppointWhite.Enabled = true;
                rdoAppointWhite.Checked = false;
                grpWhite.Text = "白名单--(未指派)";
            }
        }

        private void btnAddWhiteIPs_Click(object sender, EventArgs e)
        {
            // Same modal pattern as btnAddWhite_Click, but using the IP-range editor.
            addIPsPolicy f=new addIPsPolicy(btnAddWhiteIPs.Text);
            f.ShowDialog();
            f.Dispose();
            GetWhiteInfo();
        }

        private void btnAddBlackIPs_Click(object sender, EventArgs e)
        {
            addIPsPolicy f = new addIPsPolicy(btnAddBlackIPs.Text);
            f.ShowDialog();
            f.Dispose();
            GetBlackInfo();
        }
        #endregion
    }
}
