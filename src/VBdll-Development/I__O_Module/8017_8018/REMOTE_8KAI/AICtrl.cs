/*
 * Builds a per-channel analog input panel for gIO.module.aiCh channels, laid out in columns of ten
 * rows. Each row has an enable checkbox and a read-only value box, plus a type-code dropdown when
 * multiTypeCode is set. UpdateUI reads the current enable flags and type codes through AIProtocol
 * and rebuilds every row, and later edits only raise dirty flags. UpdateAI writes the dirty type
 * codes and enable flags back and returns the codes now in use. GetAIStatus polls readings into
 * the value boxes and reports which rows are checked.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
namespace LANNOTRA
{
    public class AICtrl : System.Windows.Forms.UserControl
    {
        #region Compnents
        private System.Windows.Forms.Label lbChannel;
        private System.Windows.Forms.Label lbValue;
        private System.Windows.Forms.Label lbType;
        /// <summary>
        /// These start as empty arrays so the dispose loop in the first UpdateUI call runs zero
        /// times.
        /// </summary>
        private System.Windows.Forms.CheckBox[] ckEnable = new System.Windows.Forms.CheckBox[0];
        private System.Windows.Forms.TextBox[] txtAI = new System.Windows.Forms.TextBox[0];
        private System.Windows.Forms.ComboBox[] cboType = new System.Windows.Forms.ComboBox[0];
        #endregion
        private System.ComponentModel.IContainer components = null;
        protected override void Dispose(bool disposing)
        {
            if ((disposing) && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        #region Component Designer generated code
        private void InitializeComponent()
        {
            this.lbChannel = new System.Windows.Forms.Label();
            this.lbValue = new System.Windows.Forms.Label();
            this.lbType = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // lbChannel
            // 
            this.lbChannel.Location = new System.Drawing.Point(5, 5);
            this.lbChannel.Name = "lbChannel";
            this.lbChannel.Size = new System.Drawing.Size(65, 16);
            this.lbChannel.Text = "Channel";
            // 
            // lbValue
            // 
            this.lbValue.Location = new System.Drawing.Point(75, 5);
            this.lbValue.Name = "lbValue";
            this.lbValue.Size = new System.Drawing.Size(90, 16);
            this.lbValue.Text = "Value";
            // 
            // lbType
            // 
            this.lbType.Location = new System.Drawing.Point(170, 5);
            this.lbType.Name = "lbType";
            this.lbType.Size = new System.Drawing.Size(190, 16);
            this.lbType.Text = "Type Code";
            // 
            // AICtrl
            // 
            this.Controls.Add(this.lbChannel);
            this.Controls.Add(this.lbValue);
            this.Controls.Add(this.lbType);
            this.Name = "AICtrl";
            this.ResumeLayout(false);
        }
        #endregion
        #region variables
        CIO gIO = null;
        private bool OfflineFlag = false;
        /// <summary>
        /// When false, no dropdowns are built and the cboType entries stay null.
        /// </summary>
        bool multiTypeCode = false;
        /// <summary>
        /// Dropdown items are added in this array's order, so a dropdown's SelectedIndex indexes
        /// straight back into it to recover the code.
        /// </summary>
        byte[] supportChannelTypeCode = null;
        /// <summary>
        /// One dirty flag per channel, set by cboType_SelectedIndexChanged and cleared in UpdateAI
        /// once that channel's code has been sent.
        /// </summary>
        bool[] typeChanged = new bool[0];
        bool enableChanged = false;
        /// <summary>
        /// While true, both change handlers ignore events, so rebuilding the rows does not count as
        /// an edit.
        /// </summary>
        bool loading = false;
        const int rowsPerColumn = 10;
        #endregion
        #region Constructor
        /// <summary>
        /// The header labels come from InitializeComponent, and the rows come from UpdateUI using
        /// the supported code list.
        /// </summary>
        public AICtrl(CIO io, bool offline, bool multiTypeCode, byte[] supportTypeCodes, byte[] useTypeCodes)
        {
            gIO = io;
            OfflineFlag = offline;
            this.multiTypeCode = multiTypeCode;
            InitializeComponent();
            lbType.Visible = multiTypeCode;
            UpdateUI(false, supportTypeCodes);
        }
        #endregion
        #region Sub Functions
        /// <summary>
        /// Disposes the previous rows, which also removes them from Controls. It then reads enable
        /// flags and, in multi-code mode, per-channel codes from the module. Finally it creates
        /// fresh rows and resizes the control to fit.
        /// </summary>
        public void UpdateUI(bool isSingleEnded, byte[] supportTypeCodes)
        {
            int columnWidth = multiTypeCode ? 370 : 175;
            int i;
            loading = true;
            supportChannelTypeCode = supportTypeCodes;
            for (i = 0; i < ckEnable.Length; i++)
            {
                ckEnable[i].Dispose();
                txtAI[i].Dispose();
                // In single-code mode the cboType entries are null, so only the other two controls
                // are disposed.
                if (multiTypeCode) cboType[i].Dispose();
            }
            ckEnable = new CheckBox[gIO.module.aiCh];
            txtAI = new TextBox[gIO.module.aiCh];
            cboType = new ComboBox[gIO.module.aiCh];
            typeChanged = new bool[gIO.module.aiCh];
            byte[] enable = new byte[gIO.module.aiCh];
            byte[] codes = new byte[gIO.module.aiCh];
            CmdDebug Cmd = new CmdDebug("GetChannelEnable");
            AIProtocol.GetChannelEnable(gIO, ref Cmd, enable);
            if (multiTypeCode)
            {
                Cmd = new CmdDebug("GetChannelTypeCode");
                AIProtocol.GetChannelTypeCode(gIO, ref Cmd, codes);
            }
            for (i = 0; i < gIO.module.aiCh; i++)
            {
                // The column is i / 10 and the row is i % 10. For example, channel 13 in
                // multi-code mode gets x = 1*370+5 = 375 and y = 3*25+25 = 100.
                int x = (i / rowsPerColumn) * columnWidth + 5;
                int y = (i % rowsPerColumn) * 25 + 25;
                ckEnable[i] = new CheckBox();
                ckEnable[i].Location = new Point(x, y);
                ckEnable[i].Name = "ckCH" + i;
                ckEnable[i].Size = new Size(65, 22);
                ckEnable[i].Text = "CH" + i;
                // The handler is attached only after Checked is set, so this initial value never
                // marks the enable flags dirty.
                ckEnable[i].Checked = enable[i] != 0;
                ckEnable[i].CheckedChanged += new EventHandler(ckEnable_CheckedChanged);
                txtAI[i] = new TextBox();
                txtAI[i].Location = new Point(x + 70, y);
                txtAI[i].Name = "txtAI" + i;
                txtAI[i].ReadOnly = true;
                txtAI[i].Size = new Size(90, 23);
                Controls.Add(ckEnable[i]);
                Controls.Add(txtAI[i]);
                if (multiTypeCode)
                {
                    cboType[i] = new ComboBox();
                    cboType[i].DropDownStyle = ComboBoxStyle.DropDownList;
                    cboType[i].DropDownWidth = 300;
                    cboType[i].Location = new Point(x + 165, y);
                    cboType[i].Name = "cboType" + i;
                    cboType[i].Size = new Size(195, 23);
                    cboType[i].Tag = i;
                    foreach (byte code in supportChannelTypeCode)
                    {
                        // If the module's current code for this channel is not in the supported
                        // list, no item matches and SelectedIndex stays -1.
                        cboType[i].Items.Add("[" + Utility.Hex(code, 2) + "] " + Var.gsRangeCode[code]);
                        if (code == codes[i]) cboType[i].SelectedIndex = cboType[i].Items.Count - 1;
                    }
                    cboType[i].SelectedIndexChanged += new EventHandler(cboType_SelectedIndexChanged);
                    Controls.Add(cboType[i]);
                }
            }
            // Width is the rounded-up column count times the column width, and height covers at
            // most ten rows. For example, 16 channels in multi-code mode give (16+9)/10 = 2
            // columns, so 745 wide, and min(16,10)*25+30 = 280 high.
            Size = new Size(((gIO.module.aiCh + rowsPerColumn - 1) / rowsPerColumn) * columnWidth + 5,
                Math.Min((int)gIO.module.aiCh, rowsPerColumn) * 25 + 30);
            loading = false;
        }
        /// <summary>
        /// Sends changed type codes first, then the enable flags, then reads the codes back. The
        /// result is the module's per-channel codes, or in single-code mode a one-element array
        /// holding gIO.TT.
        /// </summary>
        public byte[] UpdateAI()
        {
            CmdDebug Cmd;
            for (int i = 0; i < typeChanged.Length; i++)
            {
                if (!typeChanged[i]) continue;
                typeChanged[i] = false;
                Cmd = new CmdDebug("SetChannelTypeCode");
                // The dirty flag is only set by a selection change, so SelectedIndex is a valid
                // item here.
                AIProtocol.SetChannelTypeCode(gIO, ref Cmd, i, supportChannelTypeCode[cboType[i].SelectedIndex]);
            }
            if (enableChanged)
            {
                enableChanged = false;
                byte[] enable = new byte[ckEnable.Length];
                // All channels are sent together, not just the rows that changed.
                for (int i = 0; i < ckEnable.Length; i++) enable[i] = (byte)(ckEnable[i].Checked ? 1 : 0);
                Cmd = new CmdDebug("SetChannelEnable");
                AIProtocol.SetChannelEnable(gIO, ref Cmd, enable);
            }
            if (!multiTypeCode) return new byte[] { (byte)gIO.TT };
            byte[] codes = new byte[gIO.module.aiCh];
            Cmd = new CmdDebug("GetChannelTypeCode");
            AIProtocol.GetChannelTypeCode(gIO, ref Cmd, codes);
            return codes;
        }
        /// <summary>
        /// Offline, or when GetAI returns nonzero, nothing is written to the boxes or to enable.
        /// The enable output reflects the checkboxes, not a fresh read from the module.
        /// </summary>
        public void GetAIStatus(float[] values, short[] hex, byte[] enable, ref short dataFormat)
        {
            if (OfflineFlag) return;
            CmdDebug Cmd = new CmdDebug("GetAI");
            if (AIProtocol.GetAI(gIO, ref Cmd, values, hex, ref dataFormat) != 0) return;
            for (int i = 0; i < txtAI.Length; i++)
            {
                enable[i] = (byte)(ckEnable[i].Checked ? 1 : 0);
                // With dataFormat 2 the raw word is shown as four unsigned hex digits (for example
                // -1 shows as FFFF). Otherwise the float is shown with three decimals.
                if (enable[i] == 0) txtAI[i].Text = string.Empty;
                else if (dataFormat == 2) txtAI[i].Text = ((ushort)hex[i]).ToString("X4");
                else txtAI[i].Text = values[i].ToString("0.000");
            }
        }
        #endregion
        private void ckEnable_CheckedChanged(object sender, System.EventArgs e)
        {
            if (!loading) enableChanged = true;
        }
        private void cboType_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            // Tag holds the channel index set when the dropdown was built.
            if (!loading) typeChanged[(int)((ComboBox)sender).Tag] = true;
        }
    }
}
