/*
 * Shows one editable temperature offset box per analog input channel, stacked in a single column,
 * and sends edits to the module. Offsets are read with AIProtocol.GetTemperOffset when the control
 * is built and again after each Set Offset click. The offsets array is the baseline for spotting
 * which boxes were edited. UpdateCHTemperEnable disables boxes whose channel type code is outside
 * the temperature ranges, and the click handler skips disabled boxes.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
namespace LANNOTRA
{
    public class TemperOffsetCtrl : System.Windows.Forms.UserControl
    {
        #region Compnents
        private System.Windows.Forms.Label lbOffset;
        private System.Windows.Forms.Button btnSetOffset;
        private System.Windows.Forms.TextBox[] txtOffset;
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
            this.lbOffset = new System.Windows.Forms.Label();
            this.btnSetOffset = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // lbOffset
            // 
            this.lbOffset.Location = new System.Drawing.Point(15, 15);
            this.lbOffset.Name = "lbOffset";
            this.lbOffset.Size = new System.Drawing.Size(140, 16);
            this.lbOffset.Text = "Temperature Offset";
            // 
            // btnSetOffset
            // 
            this.btnSetOffset.Name = "btnSetOffset";
            this.btnSetOffset.Size = new System.Drawing.Size(120, 24);
            this.btnSetOffset.Text = "Set Offset";
            this.btnSetOffset.Click += new System.EventHandler(this.btnSetOffset_Click);
            // 
            // TemperOffsetCtrl
            // 
            this.Controls.Add(this.lbOffset);
            this.Controls.Add(this.btnSetOffset);
            this.Name = "TemperOffsetCtrl";
            this.ResumeLayout(false);
        }
        #endregion
        #region variables
        CIO gIO = null;
        private bool OfflineFlag = false;
        /// <summary>
        /// Holds the last values read from the module. After a failed read it keeps its earlier
        /// contents, which start as zeros.
        /// </summary>
        float[] offsets = null;
        #endregion
        #region Constructor
        public TemperOffsetCtrl(CIO io, bool offline)
        {
            gIO = io;
            OfflineFlag = offline;
            InitializeComponent();
            txtOffset = new TextBox[io.module.aiCh];
            offsets = new float[io.module.aiCh];
            for (int i = 0; i < txtOffset.Length; i++)
            {
                Label lbCH = new Label();
                lbCH.Location = new Point(15, i * 25 + 38);
                lbCH.Size = new Size(45, 16);
                lbCH.Text = "CH" + i;
                txtOffset[i] = new TextBox();
                txtOffset[i].Location = new Point(65, i * 25 + 35);
                txtOffset[i].Name = "txtOffset" + i;
                txtOffset[i].Size = new Size(70, 23);
                Controls.Add(lbCH);
                Controls.Add(txtOffset[i]);
            }
            // The button sits below the last row. With 8 channels it is at y = 240 and the control
            // is 270 high.
            btnSetOffset.Location = new Point(15, txtOffset.Length * 25 + 40);
            Size = new Size(160, txtOffset.Length * 25 + 70);
            LoadOffset();
        }
        #endregion
        #region Sub Functions
        /// <summary>
        /// Offline, or when the read returns nonzero, the boxes keep whatever text they had.
        /// </summary>
        void LoadOffset()
        {
            if (OfflineFlag) return;
            CmdDebug Cmd = new CmdDebug("GetTemperOffset");
            if (AIProtocol.GetTemperOffset(gIO, ref Cmd, offsets) != 0) return;
            for (int i = 0; i < txtOffset.Length; i++) txtOffset[i].Text = offsets[i].ToString();
        }
        /// <summary>
        /// A code counts as a temperature type only if it falls in one of three inclusive ranges.
        /// </summary>
        static bool IsTemperType(byte code)
        {
            return (code >= 0x0E && code <= 0x19) || (code >= 0x20 && code <= 0x2F) || (code >= 0x80 && code <= 0x85);
        }
        public void UpdateCHTemperEnable(bool multiTypeCode, byte[] typeCodes)
        {
            for (int i = 0; i < txtOffset.Length; i++)
                txtOffset[i].Enabled = IsTemperType(multiTypeCode ? typeCodes[i] : typeCodes[0]);
        }
        #endregion
        private void btnSetOffset_Click(object sender, System.EventArgs e)
        {
            float value;
            for (int i = 0; i < txtOffset.Length; i++)
            {
                // Unparsable text is skipped without notice. So is a value exactly equal to the
                // stored offset, meaning only real edits are sent.
                if (!txtOffset[i].Enabled || !float.TryParse(txtOffset[i].Text, out value) || value == offsets[i]) continue;
                CmdDebug Cmd = new CmdDebug("SetTemperOffset");
                AIProtocol.SetTemperOffset(gIO, ref Cmd, i, value);
            }
            // Re-reading shows the values the module now holds, including any write it rejected.
            LoadOffset();
        }
    }
}
