/*
 * Lays out, for each analog input channel, a high limit box, a low limit box and an alarm label.
 * Rows sit in columns of ten, each column 290 pixels wide. Limits live only in the text boxes.
 * UpdateAlarmStatus compares each reading against them and writes High, Low, Normal or blank,
 * without contacting the module.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
namespace LANNOTRA
{
    public class alarm8KCtrl : System.Windows.Forms.UserControl
    {
        #region Compnents
        private System.Windows.Forms.Label lbChannel;
        private System.Windows.Forms.Label lbHigh;
        private System.Windows.Forms.Label lbLow;
        private System.Windows.Forms.Label lbState;
        private System.Windows.Forms.TextBox[] txtHigh;
        private System.Windows.Forms.TextBox[] txtLow;
        private System.Windows.Forms.Label[] lbAlarm;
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
            this.lbHigh = new System.Windows.Forms.Label();
            this.lbLow = new System.Windows.Forms.Label();
            this.lbState = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // lbChannel
            // 
            this.lbChannel.Location = new System.Drawing.Point(5, 5);
            this.lbChannel.Name = "lbChannel";
            this.lbChannel.Size = new System.Drawing.Size(50, 16);
            this.lbChannel.Text = "Channel";
            // 
            // lbHigh
            // 
            this.lbHigh.Location = new System.Drawing.Point(60, 5);
            this.lbHigh.Name = "lbHigh";
            this.lbHigh.Size = new System.Drawing.Size(75, 16);
            this.lbHigh.Text = "High Limit";
            // 
            // lbLow
            // 
            this.lbLow.Location = new System.Drawing.Point(140, 5);
            this.lbLow.Name = "lbLow";
            this.lbLow.Size = new System.Drawing.Size(75, 16);
            this.lbLow.Text = "Low Limit";
            // 
            // lbState
            // 
            this.lbState.Location = new System.Drawing.Point(220, 5);
            this.lbState.Name = "lbState";
            this.lbState.Size = new System.Drawing.Size(60, 16);
            this.lbState.Text = "Alarm";
            // 
            // alarm8KCtrl
            // 
            this.Controls.Add(this.lbChannel);
            this.Controls.Add(this.lbHigh);
            this.Controls.Add(this.lbLow);
            this.Controls.Add(this.lbState);
            this.Name = "alarm8KCtrl";
            this.ResumeLayout(false);
        }
        #endregion
        #region variables
        const int rowsPerColumn = 10;
        #endregion
        #region Constructor
        public alarm8KCtrl(CIO io)
        {
            // Only the channel count is taken from io, and the reference is not kept.
            int n = io.module.aiCh;
            InitializeComponent();
            txtHigh = new TextBox[n];
            txtLow = new TextBox[n];
            lbAlarm = new Label[n];
            for (int i = 0; i < n; i++)
            {
                // Channel 12, for example, lands in the second column at x = 295, y = 75.
                int x = (i / rowsPerColumn) * 290 + 5;
                int y = (i % rowsPerColumn) * 25 + 25;
                Label lbCH = new Label();
                lbCH.Location = new Point(x, y + 3);
                lbCH.Size = new Size(50, 16);
                lbCH.Text = "CH" + i;
                txtHigh[i] = new TextBox();
                txtHigh[i].Location = new Point(x + 55, y);
                txtHigh[i].Name = "txtHigh" + i;
                txtHigh[i].Size = new Size(75, 23);
                txtLow[i] = new TextBox();
                txtLow[i].Location = new Point(x + 135, y);
                txtLow[i].Name = "txtLow" + i;
                txtLow[i].Size = new Size(75, 23);
                lbAlarm[i] = new Label();
                lbAlarm[i].Location = new Point(x + 215, y + 3);
                lbAlarm[i].Name = "lbAlarm" + i;
                lbAlarm[i].Size = new Size(60, 16);
                Controls.Add(lbCH);
                Controls.Add(txtHigh[i]);
                Controls.Add(txtLow[i]);
                Controls.Add(lbAlarm[i]);
            }
            // For 16 channels this gives 2 columns, so 585 wide and 280 high.
            Size = new Size(((n + rowsPerColumn - 1) / rowsPerColumn) * 290 + 5, Math.Min(n, rowsPerColumn) * 25 + 30);
        }
        #endregion
        #region Monitor
        /// <summary>
        /// The loop stops at the shorter of the label array and values, and enable must be at least
        /// that long.
        /// </summary>
        public void UpdateAlarmStatus(float[] values, short[] hex, byte[] typeCodes, byte[] enable)
        {
            float limit;
            for (int i = 0; i < lbAlarm.Length && i < values.Length; i++)
            {
                // The high limit is tested before the low one. A blank or unparsable limit is
                // simply skipped, so a channel with no limits reads Normal. With a high of 10 and
                // a low of 0, a reading of 12 gives High and -1 gives Low.
                if (enable[i] == 0)
                    lbAlarm[i].Text = string.Empty;
                else if (float.TryParse(txtHigh[i].Text, out limit) && values[i] > limit)
                    lbAlarm[i].Text = "High";
                else if (float.TryParse(txtLow[i].Text, out limit) && values[i] < limit)
                    lbAlarm[i].Text = "Low";
                else
                    lbAlarm[i].Text = "Normal";
            }
        }
        #endregion
    }
}
