/*
 * Shows one temperature read from the module with AIProtocol.GetCJC in a read-only box. It is
 * formatted to one decimal place with a degree Celsius suffix. The box is blanked when the module
 * lacks the reading, the control is offline, or the read fails.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
namespace LANNOTRA
{
    public class mCJCCtrl : System.Windows.Forms.UserControl
    {
        #region Compnents
        private System.Windows.Forms.Label lbCJC;
        private System.Windows.Forms.TextBox txtCJC;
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
            this.lbCJC = new System.Windows.Forms.Label();
            this.txtCJC = new System.Windows.Forms.TextBox();
            this.SuspendLayout();
            // 
            // lbCJC
            // 
            this.lbCJC.Location = new System.Drawing.Point(5, 8);
            this.lbCJC.Name = "lbCJC";
            this.lbCJC.Size = new System.Drawing.Size(120, 16);
            this.lbCJC.Text = "CJC Temperature";
            // 
            // txtCJC
            // 
            this.txtCJC.Location = new System.Drawing.Point(130, 5);
            this.txtCJC.Name = "txtCJC";
            this.txtCJC.ReadOnly = true;
            this.txtCJC.Size = new System.Drawing.Size(90, 23);
            // 
            // mCJCCtrl
            // 
            this.Controls.Add(this.lbCJC);
            this.Controls.Add(this.txtCJC);
            this.Name = "mCJCCtrl";
            this.Size = new System.Drawing.Size(230, 32);
            this.ResumeLayout(false);
        }
        #endregion
        #region variables
        CIO gIO = null;
        private bool OfflineFlag = false;
        #endregion
        #region Constructor
        public mCJCCtrl(CIO io, bool offline)
        {
            gIO = io;
            OfflineFlag = offline;
            InitializeComponent();
        }
        #endregion
        #region Monitor
        /// <summary>
        /// GetCJC is called only when hasCJC is true and the control is online. A reading of 25.04,
        /// for example, displays as "25.0 °C".
        /// </summary>
        public void UpdateCJCTemper(bool hasCJC)
        {
            float temper = 0;
            CmdDebug Cmd = new CmdDebug("GetCJC");
            if (hasCJC && !OfflineFlag && AIProtocol.GetCJC(gIO, ref Cmd, ref temper) == 0)
                txtCJC.Text = temper.ToString("0.0") + " \u00B0C";
            else
                txtCJC.Text = string.Empty;
        }
        #endregion
    }
}
