/*
 * Shows a settings dialog that loads the goods keywords, the sender's contact fields and the
 * output-column choice from the static UserSetting, lets the user edit them, and writes them back
 * on OK. On Load it fills the text boxes and splits SourceColumns between two list boxes: lstLeft
 * holds the available columns and lstRight the chosen ones. The four arrow buttons move
 * KeyValuePair items between the lists, and the "all" buttons select every item, then reuse the
 * single-move handler. SourceColumns must be set before the form loads, because Load enumerates
 * it.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;
using System.Drawing;
using WSHelper.Helper;

namespace WSHelper
{
    /// <summary>
    /// 设置窗口
    /// </summary>
    public class DlgWSSetting : Form
    {
        private TabControl tabControl1;
        private TabPage tabGeneral;
        private TabPage tabOutput;
        private Panel panel1;
        private GroupBox groupBox2;
        private Label label4;
        private Label label5;
        private Label label8;
        private Label label2;
        private GroupBox groupBox1;
        private TextBox txtKeywords;
        private TextBox txtProvince;
        private TextBox txtCompany;
        private TextBox txtTown;
        private TextBox txtCity;
        private Label label11;
        private Label label10;
        private TextBox txtAddress;
        private Label label12;
        private TextBox txtPostCode;
        private TextBox txtMobile;
        private TextBox txtTel;
        private TextBox txtSender;
        private Label label3;
        private Label label1;
        protected TableLayoutPanel pnlButtonBar;
        private FlowLayoutPanel flowLayoutPanel1;
        protected Button btnOK;
        protected Button btnCancel;
        private GroupBox groupBox3;
        private Panel panel2;
        private ListBox lstLeft;
        private Label label6;
        private Panel panel3;
        private Button btnToRight;
        private Panel panel4;
        private ListBox lstRight;
        private Label label7;
        private Button btnAllToLeft;
        private Button btnToLeft;
        private Button btnAllToRight;

        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Each pair is a column key, which is what ShowColumns stores, and a Value, which is the
        /// text both list boxes display.
        /// </summary>
        private List<KeyValuePair<string, string>> sourceColumns;
        /// <summary>
        /// Read only in Load, so it must be set before the dialog is shown; the default 0 opens the
        /// general tab.
        /// </summary>
        private int selectedTabIndex = 0;

        /// <summary>
        /// 构造方法
        /// </summary>
        public DlgWSSetting()
        {
            InitializeComponent();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the control tree with layout suspended until the end. Controls docked to the same
        /// edge are laid out in reverse order of adding, so groupBox1 sits on top, panel1 is a
        /// 17-pixel spacer, then groupBox2; on the output tab panel2, panel3 and panel4 run left to
        /// right. btnCancel carries DialogResult.Cancel and closes the form, while btnOK has none
        /// and only runs its handler.
        /// </summary>
        private void InitializeComponent()
        {
            tabControl1 = new TabControl();
            tabGeneral = new TabPage();
            groupBox2 = new GroupBox();
            txtTown = new TextBox();
            txtCity = new TextBox();
            txtMobile = new TextBox();
            txtTel = new TextBox();
            txtSender = new TextBox();
            txtPostCode = new TextBox();
            txtProvince = new TextBox();
            txtAddress = new TextBox();
            txtCompany = new TextBox();
            label11 = new Label();
            label10 = new Label();
            label12 = new Label();
            label4 = new Label();
            label3 = new Label();
            label5 = new Label();
            label1 = new Label();
            label8 = new Label();
            label2 = new Label();
            panel1 = new Panel();
            groupBox1 = new GroupBox();
            txtKeywords = new TextBox();
            tabOutput = new TabPage();
            groupBox3 = new GroupBox();
            panel4 = new Panel();
            lstRight = new ListBox();
            label7 = new Label();
            panel3 = new Panel();
            btnAllToLeft = new Button();
            btnToLeft = new Button();
            btnAllToRight = new Button();
            btnToRight = new Button();
            panel2 = new Panel();
            lstLeft = new ListBox();
            label6 = new Label();
            pnlButtonBar = new TableLayoutPanel();
            flowLayoutPanel1 = new FlowLayoutPanel();
            btnOK = new Button();
            btnCancel = new Button();
            tabControl1.SuspendLayout();
            tabGeneral.SuspendLayout();
            groupBox2.SuspendLayout();
            groupBox1.SuspendLayout();
            tabOutput.SuspendLayout();
            groupBox3.SuspendLayout();
            panel4.SuspendLayout();
            panel3.SuspendLayout();
            panel2.SuspendLayout();
            pnlButtonBar.SuspendLayout();
            flowLayoutPanel1.SuspendLayout();
            SuspendLayout();
            // tabControl1
            tabControl1.Controls.Add(tabGeneral);
            tabControl1.Controls.Add(tabOutput);
            tabControl1.Dock = DockStyle.Fill;
            tabControl1.Location = new Point(8, 8);
            tabControl1.Name = "tabControl1";
            tabControl1.SelectedIndex = 0;
            tabControl1.Size = new Size(407, 332);
            tabControl1.TabIndex = 0;
            // tabGeneral
            tabGeneral.Controls.Add(groupBox2);
            tabGeneral.Controls.Add(panel1);
            tabGeneral.Controls.Add(groupBox1);
            tabGeneral.Location = new Point(4, 22);
            tabGeneral.Name = "tabGeneral";
            tabGeneral.Padding = new Padding(8);
            tabGeneral.Size = new Size(399, 306);
            tabGeneral.TabIndex = 0;
            tabGeneral.Text = "常规设置";
            tabGeneral.UseVisualStyleBackColor = true;
            // groupBox2
            groupBox2.Controls.Add(txtTown);
            groupBox2.Controls.Add(txtCity);
            groupBox2.Controls.Add(txtMobile);
            groupBox2.Controls.Add(txtTel);
            groupBox2.Controls.Add(txtSender);
            groupBox2.Controls.Add(txtPostCode);
            groupBox2.Controls.Add(txtProvince);
            groupBox2.Controls.Add(txtAddress);
            groupBox2.Controls.Add(txtCompany);
            groupBox2.Controls.Add(label11);
            groupBox2.Controls.Add(label10);
            groupBox2.Controls.Add(label12);
            groupBox2.Controls.Add(label4);
            groupBox2.Controls.Add(label3);
            groupBox2.Controls.Add(label5);
            groupBox2.Controls.Add(label1);
            groupBox2.Controls.Add(label8);
            groupBox2.Controls.Add(label2);
            groupBox2.Dock = DockStyle.Top;
            groupBox2.Location = new Point(8, 126);
            groupBox2.Name = "groupBox2";
            groupBox2.Size = new Size(383, 171);
            groupBox2.TabIndex = 2;
            groupBox2.TabStop = false;
            groupBox2.Text = "寄件人资料";
            // txtTown
            txtTown.Location = new Point(295, 47);
            txtTown.Name = "txtTown";
            txtTown.Size = new Size(66, 21);
            txtTown.TabIndex = 3;
            // txtCity
            txtCity.Location = new Point(181, 47);
            txtCity.Name = "txtCity";
            txtCity.Size = new Size(66, 21);
            txtCity.TabIndex = 2;
            // txtMobile
            txtMobile.Location = new Point(71, 132);
            txtMobile.Name = "txtMobile";
            txtMobile.Size = new Size(105, 21);
            txtMobile.TabIndex = 7;
            // txtTel
            txtTel.Location = new Point(256, 132);
            txtTel.Name = "txtTel";
            txtTel.Size = new Size(105, 21);
            txtTel.TabIndex = 8;
            // txtSender
            txtSender.Location = new Point(71, 103);
            txtSender.Name = "txtSender";
            txtSender.Size = new Size(105, 21);
            txtSender.TabIndex = 5;
            // txtPostCode
            txtPostCode.Location = new Point(256, 103);
            txtPostCode.Name = "txtPostCode";
            txtPostCode.Size = new Size(105, 21);
            txtPostCode.TabIndex = 6;
            // txtProvince
            txtProvince.Location = new Point(71, 47);
            txtProvince.Name = "txtProvince";
            txtProvince.Size = new Size(66, 21);
            txtProvince.TabIndex = 1;
            // txtAddress
            txtAddress.Location = new Point(71, 74);
            txtAddress.Name = "txtAddress";
            txtAddress.Size = new Size(290, 21);
            txtAddress.TabIndex = 4;
            // txtCompany
            txtCompany.Location = new Point(71, 20);
            txtCompany.Name = "txtCompany";
            txtCompany.Size = new Size(290, 21);
            txtCompany.TabIndex = 0;
            // label11
            label11.AutoSize = true;
            label11.BackColor = Color.Transparent;
            label11.Location = new Point(253, 52);
            label11.Name = "label11";
            label11.Size = new Size(47, 12);
            label11.TabIndex = 28;
            label11.Text = "区/县：";
            // label10
            label10.AutoSize = true;
            label10.BackColor = Color.Transparent;
            label10.Location = new Point(143, 52);
            label10.Name = "label10";
            label10.Size = new Size(41, 12);
            label10.TabIndex = 28;
            label10.Text = "城市：";
            // label12
            label12.AutoSize = true;
            label12.BackColor = Color.Transparent;
            label12.Location = new Point(6, 78);
            label12.Name = "label12";
            label12.Size = new Size(65, 12);
            label12.TabIndex = 28;
            label12.Text = "街道地址：";
            // label4
            label4.AutoSize = true;
            label4.BackColor = Color.Transparent;
            label4.Location = new Point(30, 52);
            label4.Name = "label4";
            label4.Size = new Size(41, 12);
            label4.TabIndex = 28;
            label4.Text = "省份：";
            // label3
            label3.AutoSize = true;
            label3.Location = new Point(191, 136);
            label3.Name = "label3";
            label3.Size = new Size(65, 12);
            label3.TabIndex = 29;
            label3.Text = "固定电话：";
            // label5
            label5.AutoSize = true;
            label5.Location = new Point(6, 23);
            label5.Name = "label5";
            label5.Size = new Size(65, 12);
            label5.TabIndex = 27;
            label5.Text = "公司名称：";
            // label1
            label1.AutoSize = true;
            label1.Location = new Point(18, 136);
            label1.Name = "label1";
            label1.Size = new Size(53, 12);
            label1.TabIndex = 30;
            label1.Text = "手机号：";
            // label8
            label8.AutoSize = true;
            label8.Location = new Point(215, 107);
            label8.Name = "label8";
            label8.Size = new Size(41, 12);
            label8.TabIndex = 29;
            label8.Text = "邮编：";
            // label2
            label2.AutoSize = true;
            label2.Location = new Point(18, 107);
            label2.Name = "label2";
            label2.Size = new Size(53, 12);
            label2.TabIndex = 30;
            label2.Text = "寄件人：";
            // panel1
            panel1.Dock = DockStyle.Top;
            panel1.Location = new Point(8, 109);
            panel1.Name = "panel1";
            panel1.Size = new Size(383, 17);
            panel1.TabIndex = 1;
            // groupBox1
            groupBox1.Controls.Add(txtKeywords);
            groupBox1.Dock = DockStyle.Top;
            groupBox1.Location = new Point(8, 8);
            groupBox1.Name = "groupBox1";
            groupBox1.Padding = new Padding(6);
            groupBox1.Size = new Size(383, 101);
            groupBox1.TabIndex = 0;
            groupBox1.TabStop = false;
            groupBox1.Text = "货品关键字";
            // txtKeywords
            txtKeywords.Dock = DockStyle.Fill;
            txtKeywords.Location = new Point(6, 20);
            txtKeywords.Multiline = true;
            txtKeywords.Name = "txtKeywords";
            txtKeywords.ScrollBars = ScrollBars.Vertical;
            txtKeywords.Size = new Size(371, 75);
            txtKeywords.TabIndex = 0;
            // tabOutput
            tabOutput.Controls.Add(groupBox3);
            tabOutput.Location = new Point(4, 22);
            tabOutput.Name = "tabOutput";
            tabOutput.Padding = new Padding(8);
            tabOutput.Size = new Size(399, 306);
            tabOutput.TabIndex = 2;
            tabOutput.Text = "输出列";
            tabOutput.UseVisualStyleBackColor = true;
            // groupBox3
            groupBox3.Controls.Add(panel4);
            groupBox3.Controls.Add(panel3);
            groupBox3.Controls.Add(panel2);
            groupBox3.Dock = DockStyle.Fill;
            groupBox3.Location = new Point(8, 8);
            groupBox3.Name = "groupBox3";
            groupBox3.Padding = new Padding(10, 6, 6, 6);
            groupBox3.Size = new Size(383, 290);
            groupBox3.TabIndex = 1;
            groupBox3.TabStop = false;
            groupBox3.Text = "选择输出列";
            // panel4
            panel4.Controls.Add(lstRight);
            panel4.Controls.Add(label7);
            panel4.Dock = DockStyle.Left;
            panel4.Location = new Point(237, 20);
            panel4.Name = "panel4";
            panel4.Size = new Size(126, 264);
            panel4.TabIndex = 2;
            // lstRight
            lstRight.Dock = DockStyle.Fill;
            lstRight.FormattingEnabled = true;
            lstRight.ItemHeight = 12;
            lstRight.Location = new Point(0, 25);
            lstRight.Name = "lstRight";
            lstRight.SelectionMode = SelectionMode.MultiExtended;
            lstRight.Size = new Size(126, 232);
            lstRight.TabIndex = 2;
            // label7
            label7.Dock = DockStyle.Top;
            label7.Location = new Point(0, 0);
            label7.Name = "label7";
            label7.Padding = new Padding(6);
            label7.Size = new Size(126, 25);
            label7.TabIndex = 1;
            label7.Text = "输出列";
            label7.TextAlign = ContentAlignment.MiddleCenter;
            // panel3
            panel3.Controls.Add(btnAllToLeft);
            panel3.Controls.Add(btnToLeft);
            panel3.Controls.Add(btnAllToRight);
            panel3.Controls.Add(btnToRight);
            panel3.Dock = DockStyle.Left;
            panel3.Location = new Point(136, 20);
            panel3.Name = "panel3";
            panel3.Size = new Size(101, 264);
            panel3.TabIndex = 1;
            // btnAllToLeft
            btnAllToLeft.Anchor = AnchorStyles.None;
            btnAllToLeft.Location = new Point(12, 180);
            btnAllToLeft.Name = "btnAllToLeft";
            btnAllToLeft.Size = new Size(75, 23);
            btnAllToLeft.TabIndex = 0;
            btnAllToLeft.Text = "<<";
            btnAllToLeft.UseVisualStyleBackColor = true;
            btnAllToLeft.Click += new EventHandler(btnAllToLeft_Click);
            // btnToLeft
            btnToLeft.Anchor = AnchorStyles.None;
            btnToLeft.Location = new Point(12, 151);
            btnToLeft.Name = "btnToLeft";
            btnToLeft.Size = new Size(75, 23);
            btnToLeft.TabIndex = 0;
            btnToLeft.Text = "<";
            btnToLeft.UseVisualStyleBackColor = true;
            btnToLeft.Click += new EventHandler(btnToLeft_Click);
            // btnAllToRight
            btnAllToRight.Anchor = AnchorStyles.None;
            btnAllToRight.Location = new Point(12, 87);
            btnAllToRight.Name = "btnAllToRight";
            btnAllToRight.Size = new Size(75, 23);
            btnAllToRight.TabIndex = 0;
            btnAllToRight.Text = ">>";
            btnAllToRight.UseVisualStyleBackColor = true;
            btnAllToRight.Click += new EventHandler(btnAllToRight_Click);
            // btnToRight
            btnToRight.Anchor = AnchorStyles.None;
            btnToRight.Location = new Point(12, 58);
            btnToRight.Name = "btnToRight";
            btnToRight.Size = new Size(75, 23);
            btnToRight.TabIndex = 0;
            btnToRight.Text = ">";
            btnToRight.UseVisualStyleBackColor = true;
            btnToRight.Click += new EventHandler(btnToRight_Click);
            // panel2
            panel2.Controls.Add(lstLeft);
            panel2.Controls.Add(label6);
            panel2.Dock = DockStyle.Left;
            panel2.Location = new Point(10, 20);
            panel2.Name = "panel2";
            panel2.Size = new Size(126, 264);
            panel2.TabIndex = 0;
            // lstLeft
            lstLeft.Dock = DockStyle.Fill;
            lstLeft.FormattingEnabled = true;
            lstLeft.ItemHeight = 12;
            lstLeft.Location = new Point(0, 25);
            lstLeft.Name = "lstLeft";
            lstLeft.SelectionMode = SelectionMode.MultiExtended;
            lstLeft.Size = new Size(126, 232);
            lstLeft.TabIndex = 2;
            // label6
            label6.Dock = DockStyle.Top;
            label6.Location = new Point(0, 0);
            label6.Name = "label6";
            label6.Padding = new Padding(6);
            label6.Size = new Size(126, 25);
            label6.TabIndex = 1;
            label6.Text = "数据源";
            label6.TextAlign = ContentAlignment.MiddleCenter;
            // pnlButtonBar
            pnlButtonBar.ColumnCount = 1;
            pnlButtonBar.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 50F));
            pnlButtonBar.Controls.Add(flowLayoutPanel1, 0, 0);
            pnlButtonBar.Dock = DockStyle.Bottom;
            pnlButtonBar.Location = new Point(8, 340);
            pnlButtonBar.Name = "pnlButtonBar";
            pnlButtonBar.RightToLeft = RightToLeft.No;
            pnlButtonBar.RowCount = 1;
            pnlButtonBar.RowStyles.Add(new RowStyle(SizeType.Percent, 50F));
            pnlButtonBar.RowStyles.Add(new RowStyle(SizeType.Absolute, 59F));
            pnlButtonBar.RowStyles.Add(new RowStyle(SizeType.Absolute, 59F));
            pnlButtonBar.RowStyles.Add(new RowStyle(SizeType.Absolute, 59F));
            pnlButtonBar.RowStyles.Add(new RowStyle(SizeType.Absolute, 59F));
            pnlButtonBar.Size = new Size(407, 59);
            pnlButtonBar.TabIndex = 7;
            // flowLayoutPanel1
            flowLayoutPanel1.Anchor = AnchorStyles.None;
            flowLayoutPanel1.AutoSize = true;
            flowLayoutPanel1.Controls.Add(btnOK);
            flowLayoutPanel1.Controls.Add(btnCancel);
            flowLayoutPanel1.Location = new Point(94, 10);
            flowLayoutPanel1.Name = "flowLayoutPanel1";
            flowLayoutPanel1.Size = new Size(218, 38);
            flowLayoutPanel1.TabIndex = 0;
            // btnOK
            btnOK.Anchor = AnchorStyles.None;
            btnOK.AutoSize = true;
            btnOK.ImageAlign = ContentAlignment.MiddleLeft;
            btnOK.Location = new Point(10, 0);
            btnOK.Margin = new Padding(10, 0, 10, 0);
            btnOK.Name = "btnOK";
            btnOK.Size = new Size(89, 38);
            btnOK.TabIndex = 11;
            btnOK.Text = "确定(&A)";
            btnOK.TextImageRelation = TextImageRelation.ImageBeforeText;
            btnOK.UseVisualStyleBackColor = true;
            btnOK.Click += new EventHandler(btnOK_Click);
            // btnCancel
            btnCancel.Anchor = AnchorStyles.None;
            btnCancel.AutoSize = true;
            btnCancel.DialogResult = DialogResult.Cancel;
            btnCancel.ImageAlign = ContentAlignment.MiddleLeft;
            btnCancel.Location = new Point(119, 0);
            btnCancel.Margin = new Padding(10, 0, 10, 0);
            btnCancel.Name = "btnCancel";
            btnCancel.Size = new Size(89, 38);
            btnCancel.TabIndex = 12;
            btnCancel.TabStop = false;
            btnCancel.Text = "取消(&C)";
            btnCancel.TextImageRelation = TextImageRelation.ImageBeforeText;
            btnCancel.UseVisualStyleBackColor = true;
            // DlgWSSetting
            AcceptButton = btnOK;
            AutoScaleDimensions = new SizeF(6F, 12F);
            AutoScaleMode = AutoScaleMode.Font;
            CancelButton = btnCancel;
            ClientSize = new Size(423, 407);
            Controls.Add(tabControl1);
            Controls.Add(pnlButtonBar);
            Name = "DlgWSSetting";
            Padding = new Padding(8);
            StartPosition = FormStartPosition.CenterScreen;
            Text = "设置";
            Load += new EventHandler(DlgWSSetting_Load);
            tabControl1.ResumeLayout(false);
            tabGeneral.ResumeLayout(false);
            groupBox2.ResumeLayout(false);
            groupBox2.PerformLayout();
            groupBox1.ResumeLayout(false);
            groupBox1.PerformLayout();
            tabOutput.ResumeLayout(false);
            groupBox3.ResumeLayout(false);
            panel4.ResumeLayout(false);
            panel3.ResumeLayout(false);
            panel2.ResumeLayout(false);
            pnlButtonBar.ResumeLayout(false);
            pnlButtonBar.PerformLayout();
            flowLayoutPanel1.ResumeLayout(false);
            flowLayoutPanel1.PerformLayout();
            ResumeLayout(false);
        }

        /// <summary>
        /// 原始列列表
        /// </summary>
        public List<KeyValuePair<string, string>> SourceColumns
        {
            get { return sourceColumns; }
            set { sourceColumns = value; }
        }

        /// <summary>
        /// 被选中的TAB索引
        /// </summary>
        public int SelectedTabIndex
        {
            get { return selectedTabIndex; }
            set { selectedTabIndex = value; }
        }

        /// <summary>
        /// 窗体载入时
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void DlgWSSetting_Load(object sender, EventArgs e)
        {
            tabControl1.SelectedIndex = SelectedTabIndex;
            txtKeywords.Text = UserSetting.WareKeywords;
            
            txtCompany.Text = UserSetting.Sender.Company;
            txtProvince.Text = UserSetting.Sender.Province;
            txtCity.Text = UserSetting.Sender.City;
            txtTown.Text = UserSetting.Sender.Town;
            txtAddress.Text = UserSetting.Sender.Address;
            txtSender.Text = UserSetting.Sender.Name;
            txtPostCode.Text = UserSetting.Sender.PostCode;
            txtMobile.Text = UserSetting.Sender.Mobile;
            txtTel.Text = UserSetting.Sender.Tel;

            // Items are the pairs themselves; the DisplayMember set below makes the list show
            // Value while Key stays available for saving.
            foreach (KeyValuePair<string, string> item in SourceColumns)
            {
                lstLeft.Items.Add(item);
            }
            lstLeft.DisplayMember = "Value";
            lstLeft.ValueMember = "Key";
            // The right list follows the order stored in ShowColumns, and its columns leave the left
            // list. Keys with no exact, case-sensitive match in SourceColumns are dropped.
            string[] ss = UserSetting.ShowColumns.Split(',');
            // Example: SourceColumns (a,A),(b,B),(c,C) with ShowColumns "c,a" gives a right list
            // of C, A and leaves B on the left.
            foreach (string s in ss)
            {
                foreach (KeyValuePair<string, string> item in SourceColumns)
                {
                    if(item.Key.Equals(s))
                    {
                        lstLeft.Items.Remove(item);
                        lstRight.Items.Add(item);
                        break;
                    }
                }
            }
            lstRight.DisplayMember = "Value";
            lstRight.ValueMember = "Key";
        }

        /// <summary>
        /// 保存时
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnOK_Click(object sender, EventArgs e)
        {
            // Full-width commas become ASCII ones, so "杯，碗" is stored as "杯,碗".
            UserSetting.WareKeywords = txtKeywords.Text.Replace("，", ",");
            UserSetting.Sender.Company = txtCompany.Text;
            UserSetting.Sender.Province = txtProvince.Text;
            UserSetting.Sender.City = txtCity.Text;
            UserSetting.Sender.Town = txtTown.Text;
            UserSetting.Sender.Address = txtAddress.Text;
            UserSetting.Sender.Name = txtSender.Text;
            UserSetting.Sender.PostCode = txtPostCode.Text;
            UserSetting.Sender.Mobile = txtMobile.Text;
            UserSetting.Sender.Tel = txtTel.Text;

            StringBuilder sb = new StringBuilder();
            // Joins keys in list order with a comma only between items, so a right list of
            // (c,C),(a,A) yields "c,a".
            foreach (KeyValuePair<string, string> item in lstRight.Items)
            {
                if (sb.Length > 0)
                {
                    sb.Append(",");
                }
                sb.Append(item.Key);
            }
            // The sender and keyword fields are already assigned above, so they are read back from
            // the saved file. Returning here skips Save and keeps the dialog open.
            if (sb.Length <= 0)
            {
                UserSetting.Load();
                MessageBox.Show("输出列不能为空");
                tabControl1.SelectedTab = tabOutput;
                return;
            }
            // The comparison is on the whole string, so reordering alone counts as a change: "a,c"
            // against a stored "c,a" triggers the restart message.
            if (!UserSetting.ShowColumns.Equals(sb.ToString()))
            {
                UserSetting.ShowColumns = sb.ToString();
                MessageBox.Show("输出设置已改变，需重启应用后生效");
            }
            // Runs whether or not the columns changed, so the sender and keyword edits are
            // persisted too.
            UserSetting.Save();
            // Closes the modal dialog with OK; since btnOK has no DialogResult of its own, this is
            // the only way OK closes it.
            DialogResult = DialogResult.OK;
        }

        private List<KeyValuePair<string, string>> SelectedItems(ListBox lst)
        {
            List<KeyValuePair<string, string>> rs = new List<KeyValuePair<string, string>>();
            // Copies the selection into a new list so the move handlers can remove items from the
            // same ListBox without enumerating a selection that changes under them.
            foreach (KeyValuePair<string, string> item in lst.SelectedItems)
            {
                rs.Add(item);
            }
            return rs;
        }

        /// <summary>
        /// 选中项到右
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnToRight_Click(object sender, EventArgs e)
        {
            List<KeyValuePair<string, string>> items = SelectedItems(lstLeft);
            foreach (KeyValuePair<string, string> item in items)
            {
                lstLeft.Items.Remove(item);
                // Moved items go to the end of the right list, and that order becomes the
                // ShowColumns order when OK is pressed.
                lstRight.Items.Add(item);
            }
        }

        /// <summary>
        /// 全部到右
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnAllToRight_Click(object sender, EventArgs e)
        {
            // Selecting every index works because the list uses MultiExtended selection; with
            // single selection only the last item would stay selected and be moved.
            for (int i = 0; i < lstLeft.Items.Count; i++)
            {
                lstLeft.SetSelected(i, true);
            }
            btnToRight_Click(sender, e);
        }

        /// <summary>
        /// 选中项到左
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnToLeft_Click(object sender, EventArgs e)
        {
            List<KeyValuePair<string, string>> items = SelectedItems(lstRight);
            foreach (KeyValuePair<string, string> item in items)
            {
                lstRight.Items.Remove(item);
                // Returned columns are appended to the end of the left list rather than put back
                // in their original SourceColumns position.
                lstLeft.Items.Add(item);
            }
        }

        /// <summary>
        /// 全到左
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnAllToLeft_Click(object sender, EventArgs e)
        {
            // Mirrors btnAllToRight_Click: every right-hand item is selected, then the single-move
            // handler carries them all across.
            for (int i = 0; i < lstRight.Items.Count; i++)
            {
                lstRight.SetSelected(i, true);
            }
            btnToLeft_Click(sender, e);
        }
    }
}
