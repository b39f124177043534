/*
 * Builds and runs a window that configures and monitors one analog-input I/O module held in a CIO
 * object. The constructor hooks EventCenter events and builds the controls. ConfigID then uses the
 * module type, ID string and firmware number to choose which settings to offer and which type
 * codes the child controls (AICtrl, alarm8KCtrl, mCJCCtrl, TemperOffsetCtrl) may use. On load the
 * form stores and applies UI text and reads the module's configuration into the combo boxes. On
 * first activation it enters RunMonitor, a polling loop on the UI thread that runs until runFlag
 * is cleared; btnSetting packs the combo choices into one config value, writes it, then reads it
 * back.
 */
using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using System.Threading;
namespace LANNOTRA
{
    /// <summary>
    /// Dialog for one module; its behaviour depends on the shared gIO object passed in, and the
    /// child controls it creates all receive that same object.
    /// </summary>
    public class frmRemote8KAI : System.Windows.Forms.Form
    {
        #region Compnents
        /// <summary>
        /// txtDSub, lbDSub and ckSoftWDT are created hidden, and nothing here makes them visible.
        /// </summary>
        private System.Windows.Forms.TextBox txtDSub;
        private System.Windows.Forms.TabControl tabAI;
        private System.Windows.Forms.TabPage tbConfiguration;
        private System.Windows.Forms.Label lbDSub;
        private System.Windows.Forms.Button btnSetting;
        /// <summary>
        /// Hidden at design time and never shown by the code here.
        /// </summary>
        private System.Windows.Forms.CheckBox ckSoftWDT;
        private System.Windows.Forms.Label lbDataFormat;
        /// <summary>
        /// For the module IDs handled here, the list holds either the first two entries of
        /// Var.formatString, or entries 0, 1 and 3. With entries 0, 1 and 3, combo index 2 stands
        /// for format 3, so btnSetting and LoadConfig translate between the two.
        /// </summary>
        private System.Windows.Forms.ComboBox cboDataFormat;
        private System.Windows.Forms.Label lbFastMode;
        /// <summary>
        /// Only meaningful when the ID contains "17": only then does btnSetting read it and
        /// LoadConfig select from it.
        /// </summary>
        private System.Windows.Forms.ComboBox cboFastMode;
        private System.Windows.Forms.Label lbFilter;
        /// <summary>
        /// Index 0 maps to filter bit clear and index 1 to bit 0x80 in the config word.
        /// </summary>
        private System.Windows.Forms.ComboBox cboInputFilter;
        private System.Windows.Forms.Label lbTypeCode;
        /// <summary>
        /// Each item's text begins with "[" and two hex digits, which btnSetting and LoadConfig
        /// parse back into the type code.
        /// </summary>
        private System.Windows.Forms.ComboBox cboTypeCode;
        /// <summary>
        /// AI page; ConfigID adds the AICtrl and any CJC or temperature-offset controls to it at
        /// run time.
        /// </summary>
        private System.Windows.Forms.TabPage tbAI;
        /// <summary>
        /// Filled at run time with an alarm8KCtrl.
        /// </summary>
        private System.Windows.Forms.TabPage tabAlarm;
        /// <summary>
        /// Removed in ConfigID when gIO.ifDebug is 0.
        /// </summary>
        private System.Windows.Forms.TabPage tbEvent;
        /// <summary>
        /// When unchecked, grade 0 and 4 events only reach the status bar and grade 2 events are
        /// not logged.
        /// </summary>
        private System.Windows.Forms.CheckBox ckLogOption;
        private System.Windows.Forms.ListBox lstEvent;
        private System.Windows.Forms.Button btnSaveEvent;
        private System.Windows.Forms.Button btnClear;
        private System.Windows.Forms.TabPage tbAbout;
        private System.Windows.Forms.ListBox lstAbout;
        /// <summary>
        /// Shown only for the 8017Z/8017D branch, where GetSingleMode sets its text to the wiring
        /// mode read from the module.
        /// </summary>
        private System.Windows.Forms.Label lbSingleEnd;
        /// <summary>
        /// OnConfigEvent writes grade 0 and 4 messages here, and btnSaveEvent_Click reports success
        /// here.
        /// </summary>
        private System.Windows.Forms.StatusBar statusBar;
        private System.Windows.Forms.Button btnExit;
        #endregion
        /// <summary>
        /// Stays null here, because InitializeComponent creates no components through it, so the
        /// guarded Dispose call is skipped.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        /// <summary>
        /// Disposes the designer container only on an explicit dispose, then lets the base form
        /// release its controls.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if ((disposing) && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        #region Windows Form Designer generated code
        /// <summary>
        /// Designer layout: five tab pages in fixed order (Configuration, AI, DO/Alarm, Event Log,
        /// About) plus Exit, status bar and the single-ended label. ConfigID relies on this order
        /// when it indexes TabPages.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmRemote8KAI));
            this.txtDSub = new System.Windows.Forms.TextBox();
            this.tabAI = new System.Windows.Forms.TabControl();
            this.tbConfiguration = new System.Windows.Forms.TabPage();
            this.lbDSub = new System.Windows.Forms.Label();
            this.btnSetting = new System.Windows.Forms.Button();
            this.ckSoftWDT = new System.Windows.Forms.CheckBox();
            this.lbDataFormat = new System.Windows.Forms.Label();
            this.cboDataFormat = new System.Windows.Forms.ComboBox();
            this.lbFastMode = new System.Windows.Forms.Label();
            this.cboFastMode = new System.Windows.Forms.ComboBox();
            this.lbFilter = new System.Windows.Forms.Label();
            this.cboInputFilter = new System.Windows.Forms.ComboBox();
            this.lbTypeCode = new System.Windows.Forms.Label();
            this.cboTypeCode = new System.Windows.Forms.ComboBox();
            this.tbAI = new System.Windows.Forms.TabPage();
            this.tabAlarm = new System.Windows.Forms.TabPage();
            this.tbEvent = new System.Windows.Forms.TabPage();
            this.ckLogOption = new System.Windows.Forms.CheckBox();
            this.lstEvent = new System.Windows.Forms.ListBox();
            this.btnSaveEvent = new System.Windows.Forms.Button();
            this.btnClear = new System.Windows.Forms.Button();
            this.tbAbout = new System.Windows.Forms.TabPage();
            this.lstAbout = new System.Windows.Forms.ListBox();
            this.lbSingleEnd = new System.Windows.Forms.Label();
            this.statusBar = new System.Windows.Forms.StatusBar();
            this.btnExit = new System.Windows.Forms.Button();
            this.tabAI.SuspendLayout();
            this.tbConfiguration.SuspendLayout();
            this.tbEvent.SuspendLayout();
            this.tbAbout.SuspendLayout();
            this.SuspendLayout();
            // 
            // txtDSub
            // 
            this.txtDSub.Location = new System.Drawing.Point(114, 313);
            this.txtDSub.Name = "txtDSub";
            this.txtDSub.Size = new System.Drawing.Size(94, 23);
            this.txtDSub.TabIndex = 112;
            this.txtDSub.Text = "0";
            this.txtDSub.Visible = false;
            // 
            // tabAI
            // 
            this.tabAI.Controls.Add(this.tbConfiguration);
            this.tabAI.Controls.Add(this.tbAI);
            this.tabAI.Controls.Add(this.tabAlarm);
            this.tabAI.Controls.Add(this.tbEvent);
            this.tabAI.Controls.Add(this.tbAbout);
            this.tabAI.Location = new System.Drawing.Point(1, 1);
            this.tabAI.Name = "tabAI";
            this.tabAI.SelectedIndex = 0;
            this.tabAI.Size = new System.Drawing.Size(554, 386);
            this.tabAI.TabIndex = 60;
            // 
            // tbConfiguration
            // 
            this.tbConfiguration.Controls.Add(this.txtDSub);
            this.tbConfiguration.Controls.Add(this.lbDSub);
            this.tbConfiguration.Controls.Add(this.btnSetting);
            this.tbConfiguration.Controls.Add(this.ckSoftWDT);
            this.tbConfiguration.Controls.Add(this.lbDataFormat);
            this.tbConfiguration.Controls.Add(this.cboDataFormat);
            this.tbConfiguration.Controls.Add(this.lbFastMode);
            this.tbConfiguration.Controls.Add(this.cboFastMode);
            this.tbConfiguration.Controls.Add(this.lbFilter);
            this.tbConfiguration.Controls.Add(this.cboInputFilter);
            this.tbConfiguration.Controls.Add(this.lbTypeCode);
            this.tbConfiguration.Controls.Add(this.cboTypeCode);
            this.tbConfiguration.Location = new System.Drawing.Point(4, 25);
            this.tbConfiguration.Name = "tbConfiguration";
            this.tbConfiguration.Size = new System.Drawing.Size(546, 357);
            this.tbConfiguration.Text = "Configuration";
            // 
            // lbDSub
            // 
            this.lbDSub.Location = new System.Drawing.Point(8, 313);
            this.lbDSub.Name = "lbDSub";
            this.lbDSub.Size = new System.Drawing.Size(109, 19);
            this.lbDSub.Text = "DSub Connector";
            this.lbDSub.Visible = false;
            // 
            // btnSetting
            // 
            this.btnSetting.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Bold);
            this.btnSetting.Location = new System.Drawing.Point(27, 147);
            this.btnSetting.Name = "btnSetting";
            this.btnSetting.Size = new System.Drawing.Size(234, 27);
            this.btnSetting.TabIndex = 106;
            this.btnSetting.Text = "Set Module Configurations";
            this.btnSetting.Click += new System.EventHandler(this.btnSetting_Click);
            // 
            // ckSoftWDT
            // 
            this.ckSoftWDT.Location = new System.Drawing.Point(7, 288);
            this.ckSoftWDT.Name = "ckSoftWDT";
            this.ckSoftWDT.Size = new System.Drawing.Size(292, 22);
            this.ckSoftWDT.TabIndex = 101;
            this.ckSoftWDT.Text = "Enable Check Command Received Timeout";
            this.ckSoftWDT.Visible = false;
            // 
            // lbDataFormat
            // 
            this.lbDataFormat.Location = new System.Drawing.Point(20, 24);
            this.lbDataFormat.Name = "lbDataFormat";
            this.lbDataFormat.Size = new System.Drawing.Size(90, 16);
            this.lbDataFormat.Text = "Data Format";
            // 
            // cboDataFormat
            // 
            this.cboDataFormat.Location = new System.Drawing.Point(137, 19);
            this.cboDataFormat.Name = "cboDataFormat";
            this.cboDataFormat.Size = new System.Drawing.Size(124, 23);
            this.cboDataFormat.TabIndex = 78;
            // 
            // lbFastMode
            // 
            this.lbFastMode.Location = new System.Drawing.Point(19, 101);
            this.lbFastMode.Name = "lbFastMode";
            this.lbFastMode.Size = new System.Drawing.Size(110, 16);
            this.lbFastMode.Text = "Fast Mode";
            // 
            // cboFastMode
            // 
            this.cboFastMode.Location = new System.Drawing.Point(136, 96);
            this.cboFastMode.Name = "cboFastMode";
            this.cboFastMode.Size = new System.Drawing.Size(124, 23);
            this.cboFastMode.TabIndex = 75;
            // 
            // lbFilter
            // 
            this.lbFilter.Location = new System.Drawing.Point(19, 50);
            this.lbFilter.Name = "lbFilter";
            this.lbFilter.Size = new System.Drawing.Size(110, 16);
            this.lbFilter.Text = "60/50 Hz";
            // 
            // cboInputFilter
            // 
            this.cboInputFilter.Location = new System.Drawing.Point(136, 45);
            this.cboInputFilter.Name = "cboInputFilter";
            this.cboInputFilter.Size = new System.Drawing.Size(124, 23);
            this.cboInputFilter.TabIndex = 72;
            // 
            // lbTypeCode
            // 
            this.lbTypeCode.Location = new System.Drawing.Point(19, 75);
            this.lbTypeCode.Name = "lbTypeCode";
            this.lbTypeCode.Size = new System.Drawing.Size(76, 16);
            this.lbTypeCode.Text = "Type Code";
            // 
            // cboTypeCode
            // 
            this.cboTypeCode.Location = new System.Drawing.Point(136, 70);
            this.cboTypeCode.Name = "cboTypeCode";
            this.cboTypeCode.Size = new System.Drawing.Size(124, 23);
            this.cboTypeCode.TabIndex = 69;
            // 
            // tbAI
            // 
            this.tbAI.Location = new System.Drawing.Point(4, 25);
            this.tbAI.Name = "tbAI";
            this.tbAI.Size = new System.Drawing.Size(546, 357);
            this.tbAI.Text = "AI";
            // 
            // tabAlarm
            // 
            this.tabAlarm.Location = new System.Drawing.Point(4, 25);
            this.tabAlarm.Name = "tabAlarm";
            this.tabAlarm.Size = new System.Drawing.Size(546, 357);
            this.tabAlarm.Text = "DO/Alarm";
            // 
            // tbEvent
            // 
            this.tbEvent.Controls.Add(this.ckLogOption);
            this.tbEvent.Controls.Add(this.lstEvent);
            this.tbEvent.Controls.Add(this.btnSaveEvent);
            this.tbEvent.Controls.Add(this.btnClear);
            this.tbEvent.Location = new System.Drawing.Point(4, 25);
            this.tbEvent.Name = "tbEvent";
            this.tbEvent.Size = new System.Drawing.Size(546, 357);
            this.tbEvent.Text = "Event Log";
            // 
            // ckLogOption
            // 
            this.ckLogOption.Location = new System.Drawing.Point(315, 283);
            this.ckLogOption.Name = "ckLogOption";
            this.ckLogOption.Size = new System.Drawing.Size(147, 15);
            this.ckLogOption.TabIndex = 110;
            this.ckLogOption.Text = "Log All Commands";
            // 
            // lstEvent
            // 
            this.lstEvent.Location = new System.Drawing.Point(3, 3);
            this.lstEvent.Name = "lstEvent";
            this.lstEvent.Size = new System.Drawing.Size(539, 258);
            this.lstEvent.TabIndex = 109;
            // 
            // btnSaveEvent
            // 
            this.btnSaveEvent.Location = new System.Drawing.Point(3, 281);
            this.btnSaveEvent.Name = "btnSaveEvent";
            this.btnSaveEvent.Size = new System.Drawing.Size(177, 23);
            this.btnSaveEvent.TabIndex = 108;
            this.btnSaveEvent.Text = "Save to path\\log_report\\";
            this.btnSaveEvent.Click += new System.EventHandler(this.btnSaveEvent_Click);
            // 
            // btnClear
            // 
            this.btnClear.Location = new System.Drawing.Point(198, 280);
            this.btnClear.Name = "btnClear";
            this.btnClear.Size = new System.Drawing.Size(102, 23);
            this.btnClear.TabIndex = 107;
            this.btnClear.Text = "Clear";
            this.btnClear.Click += new System.EventHandler(this.btnClear_Click);
            // 
            // tbAbout
            // 
            this.tbAbout.Controls.Add(this.lstAbout);
            this.tbAbout.Location = new System.Drawing.Point(4, 25);
            this.tbAbout.Name = "tbAbout";
            this.tbAbout.Size = new System.Drawing.Size(546, 357);
            this.tbAbout.Text = "About";
            // 
            // lstAbout
            // 
            this.lstAbout.Location = new System.Drawing.Point(8, 8);
            this.lstAbout.Name = "lstAbout";
            this.lstAbout.Size = new System.Drawing.Size(535, 338);
            this.lstAbout.TabIndex = 0;
            // 
            // lbSingleEnd
            // 
            this.lbSingleEnd.Location = new System.Drawing.Point(96, 397);
            this.lbSingleEnd.Name = "lbSingleEnd";
            this.lbSingleEnd.Size = new System.Drawing.Size(108, 20);
            this.lbSingleEnd.Text = "SingleEnd";
            this.lbSingleEnd.Visible = false;
            // 
            // statusBar
            // 
            this.statusBar.Location = new System.Drawing.Point(0, 431);
            this.statusBar.Name = "statusBar";
            this.statusBar.Size = new System.Drawing.Size(557, 24);
            this.statusBar.ParentChanged += new System.EventHandler(this.statusBar_ParentChanged);
            // 
            // btnExit
            // 
            this.btnExit.Location = new System.Drawing.Point(6, 393);
            this.btnExit.Name = "btnExit";
            this.btnExit.Size = new System.Drawing.Size(74, 24);
            this.btnExit.TabIndex = 59;
            this.btnExit.Text = "Exit";
            this.btnExit.Click += new System.EventHandler(this.btnExit_Click);
            // 
            // frmRemote8KAI
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.AutoScroll = true;
            this.ClientSize = new System.Drawing.Size(557, 455);
            this.Controls.Add(this.tabAI);
            this.Controls.Add(this.lbSingleEnd);
            this.Controls.Add(this.statusBar);
            this.Controls.Add(this.btnExit);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmRemote8KAI";
            this.Text = "frmRemote8KAI";
            this.Load += new System.EventHandler(this.frmRemote8KAI_Load);
            this.Activated += new System.EventHandler(this.frmRemote8KAI_Activated);
            this.Click += new System.EventHandler(this.frmRemote8KAI_Click);
            this.Closing += new System.ComponentModel.CancelEventHandler(this.frmRemote8KAI_Closing);
            this.tabAI.ResumeLayout(false);
            this.tbConfiguration.ResumeLayout(false);
            this.tbEvent.ResumeLayout(false);
            this.tbAbout.ResumeLayout(false);
            this.ResumeLayout(false);
        }
        #endregion
        #region System Properties
        /// <summary>
        /// Module handle shared with every child control; LoadConfig overwrites its FF and TT
        /// fields with values read from the module.
        /// </summary>
        CIO gIO = null;
        /// <summary>
        /// AI grid; ConfigID creates it in every path it handles, and RunMonitor polls it for
        /// channel type codes and readings.
        /// </summary>
        AICtrl ai = null;
        alarm8KCtrl alarm = null;
        /// <summary>
        /// Exists only for the 8018/8019 families; RunMonitor uses it only when the ID contains
        /// "18" or "19".
        /// </summary>
        mCJCCtrl moduleCJC = null;
        /// <summary>
        /// Exists for the "15" branch and for 8019 models; RunMonitor calls it only when the ID
        /// contains "19".
        /// </summary>
        TemperOffsetCtrl temper = null;
        #endregion
        #region variables
        /// <summary>
        /// Passed to child controls and protocol helpers to pick offline behaviour.
        /// </summary>
        private bool OfflineFlag = false;
        /// <summary>
        /// Per-channel buffers sized by aiCh when RunMonitor starts; ai.GetAIStatus fills them and
        /// alarm.UpdateAlarmStatus reads them on each pass.
        /// </summary>
        byte[] channelEnableBit = null;
        /// <summary>
        /// Set on first activation; nothing here reads it.
        /// </summary>
        private bool frmActivated = false;
        /// <summary>
        /// Guards the monitor loop against re-entry on later Activated events, and gates the
        /// EventCenter handlers so they act only while the form is running.
        /// </summary>
        private bool activated = false;
        /// <summary>
        /// Loop condition for RunMonitor; cleared by Exit, Closing, a grade 2 config event or a
        /// loop exception.
        /// </summary>
        private bool runFlag = false;
        public string assemName = String.Empty;
        public string assemVer = String.Empty;
        short[] hArray = null;
        float[] fArray = null;
        /// <summary>
        /// Data-format bits (FF &amp; 3) from the last LoadConfig; passed by ref to ai.GetAIStatus
        /// on each poll.
        /// </summary>
        short useDataFormat = 0;
        /// <summary>
        /// True when each channel carries its own type code, so the module-wide type-code combo is
        /// hidden and btnSetting sends 0 as the type code.
        /// </summary>
        bool multiTypeCode = false;
        bool supportModuleTypeCode = false;
        /// <summary>
        /// Type codes in use: slot 0 holds the module-wide code, or one slot per channel. ConfigID
        /// may replace the initial 256-byte array, and RunMonitor replaces it on every pass with
        /// ai.UpdateAI's result.
        /// </summary>
        byte[] useChannelTypeCode = new byte[256];
        /// <summary>
        /// List of type codes the AI control may offer; ConfigID rebuilds it for each module family
        /// and firmware range.
        /// </summary>
        byte[] supportChannelTypeCode = new byte[256];
        /// <summary>
        /// When false, LoadConfig leaves the filter combo unselected.
        /// </summary>
        bool hasFilter = true;
        /// <summary>
        /// Wiring mode read by GetSingleMode; it also decides the channel count written into
        /// gIO.module.aiCh.
        /// </summary>
        bool isSingleEnded = false;
        #endregion
        #region Constructor
        /// <summary>
        /// Order matters: the EventCenter handlers are attached first, InitializeComponent must
        /// build the controls before ConfigID populates and rearranges them, and the assembly name
        /// and version are kept for the About tab.
        /// </summary>
        public frmRemote8KAI(CIO io, bool ifOffline)
        {
            gIO = io;
            OfflineFlag = ifOffline;
            System.Reflection.Assembly oAssembly = System.Reflection.Assembly.GetExecutingAssembly();
            System.Reflection.AssemblyName oAsmName = oAssembly.GetName();
            assemName = oAsmName.Name;
            assemVer = oAsmName.Version.ToString();
            // These static subscriptions are removed only after RunMonitor returns in the
            // Activated handler.
            EventCenter.doConfigEvent += new LANNOTRA.EventCenter.ConfigEventHandler(OnConfigEvent);
            EventCenter.ExceptionEvent += new LANNOTRA.EventCenter.ExceptionHandler(OnExceptionMessage);
            InitializeComponent();
            ConfigID();
        }
        #endregion
        #region Initial GUI
        /// <summary>
        /// Chooses the UI and child controls for the module. Module type 2 loses the Configuration
        /// tab. Otherwise the ID string picks a family ("15", 8013, 8017 variants, 8018/8019
        /// variants), and the firmware number picks which type codes are listed. Because tab
        /// indexes shift when a page is removed, AI goes on page 1 and alarms on page 2, except for
        /// type 2, where they are pages 0 and 1.
        /// </summary>
        private void ConfigID()
        {
            byte i;

            // Removing tab 0 drops Configuration, so the remaining pages shift down by one.
            if (gIO.module.moduleType == 2)
            {
                tabAI.TabPages.RemoveAt(0);
                supportModuleTypeCode = false;
                hasFilter = false;
                supportChannelTypeCode = new byte[5];
                // Supported codes are 5 through 9, five entries.
                for (i = 5; i <= 9; i++) supportChannelTypeCode[i - 5] = i;
                ai = new AICtrl(gIO, OfflineFlag, true, supportChannelTypeCode, useChannelTypeCode);
                tabAI.TabPages[0].Controls.Add(ai);

                alarm = new alarm8KCtrl(gIO);
                tabAI.TabPages[1].Controls.Add(alarm);
            }
            else
            {
                // Any ID containing "F", "R", "A5" or "8017" keeps the fast-mode combo. A later
                // family branch (e.g. 8018R) can still hide it again.
                if (ID.IndexOf("F") >= 0 || ID.IndexOf("R") >= 0 || ID.IndexOf("A5") >= 0 || ID.IndexOf("8017") >= 0)
                {
                    cboFastMode.Enabled = true;
                }
                else
                {
                    cboFastMode.Visible = false;
                    lbFastMode.Visible = false;
                    cboFastMode.Enabled = false;
                }

                // Any ID containing "15" takes this branch before the exact-match 8013/8017/8018
                // checks. It uses per-channel type codes, so useChannelTypeCode gets one slot per
                // AI channel.
                if (ID.IndexOf("15") >= 0)
                {
                    supportModuleTypeCode = false;
                    multiTypeCode = true;
                    useChannelTypeCode = new byte[AICh];
                    cboInputFilter.Items.Add("60Hz");
                    cboInputFilter.Items.Add("50Hz");
                    // Newest range: codes 32..47 in slots 0..15, then 128..133 in slots 16..21, 22
                    // entries.
                    if (Firmware >= 45577)
                    {
                        supportChannelTypeCode = new byte[22];
                        for (i = 32; i <= 47; i++) supportChannelTypeCode[i - 32] = i;
                        supportChannelTypeCode[16] = 128;
                        supportChannelTypeCode[17] = 129;
                        supportChannelTypeCode[18] = 130;
                        supportChannelTypeCode[19] = 131;
                        supportChannelTypeCode[20] = 132;
                        supportChannelTypeCode[21] = 133;
                    }
                    else if ((Firmware >= 41481 && Firmware < 45577) || Firmware == 0)
                    {
                        supportChannelTypeCode = new byte[20];
                        for (i = 32; i <= 47; i++) supportChannelTypeCode[i - 32] = i;
                        supportChannelTypeCode[16] = 128;
                        supportChannelTypeCode[17] = 129;
                        supportChannelTypeCode[18] = 130;
                        supportChannelTypeCode[19] = 131;
                    }
                    else if (Firmware >= 41216 && Firmware < 41481)
                    {
                        supportChannelTypeCode = new byte[18];
                        for (i = 32; i <= 47; i++) supportChannelTypeCode[i - 32] = i;
                        supportChannelTypeCode[16] = 128;
                        supportChannelTypeCode[17] = 129;
                    }
                    else
                        if (Firmware < 41216)
                        {
                            // Oldest range lists only 32..45, 14 entries.
                            supportChannelTypeCode = new byte[14];
                            for (i = 32; i <= 45; i++) supportChannelTypeCode[i - 32] = i;
                        }
                        

                    cboTypeCode.Visible = false;
                    lbTypeCode.Visible = false;
                    for (i = 0; i <= 3; i++)
                    {
                        if (i != 2) //index 2 is NOP, don't appear for 15
                            cboDataFormat.Items.Add(Var.formatString[i]);
                    }
                    // The temperature-offset control sits to the right of the AI grid, overlapping
                    // it by 10 pixels.
                    ai = new AICtrl(gIO, OfflineFlag, true, supportChannelTypeCode, useChannelTypeCode);
                    tabAI.TabPages[1].Controls.Add(ai);
                    ai.Top = 10;

                    temper = new TemperOffsetCtrl(gIO, OfflineFlag);
                    tabAI.TabPages[1].Controls.Add(temper);
                    temper.Location = new Point(ai.Left + ai.Width - 10, 0);

                    alarm = new alarm8KCtrl(gIO);
                    tabAI.TabPages[2].Controls.Add(alarm);
                }
                else
                {
                    // 8013 uses one module-wide type code (slot 0 of a 1-byte array). The combo
                    // items are built alongside supportChannelTypeCode so both list the same codes
                    // in the same order.
                    if (ID == "8013")
                    {
                        supportModuleTypeCode = true; //type code set by other command
                        cboInputFilter.Items.Add("60Hz");
                        cboInputFilter.Items.Add("50Hz");
                        for (i = 0; i <= 3; i++)
                        {
                            if (i != 2) //index 2 is NOP, don't appear for 13
                                cboDataFormat.Items.Add(Var.formatString[i]);
                        }
                        useChannelTypeCode = new byte[1];
                        for (i = 32; i <= 42; i++)
                        {
                            cboTypeCode.Items.Add("[" + Utility.Hex(i, 2) + "] " + Var.gsRangeCode[i]);
                        }
                        // Here a firmware of 0 is not treated as newest; it falls to the final
                        // else with codes 32..42 only.
                        if (Firmware >= 45317)
                        {
                            // 16 entries: 32..42 in slots 0..10, then 46, 47, 128, 129, 130.
                            supportChannelTypeCode = new byte[16];
                            for (i = 32; i <= 42; i++) supportChannelTypeCode[i - 32] = i;
                            supportChannelTypeCode[11] = 46;
                            supportChannelTypeCode[12] = 47;
                            supportChannelTypeCode[13] = 128;
                            supportChannelTypeCode[14] = 129;
                            supportChannelTypeCode[15] = 130;
                            cboTypeCode.Items.Add("[" + Utility.Hex(46, 2) + "] " + Var.gsRangeCode[46]);
                            cboTypeCode.Items.Add("[" + Utility.Hex(47, 2) + "] " + Var.gsRangeCode[47]);
                            cboTypeCode.Items.Add("[" + Utility.Hex(128, 2) + "] " + Var.gsRangeCode[128]);
                            cboTypeCode.Items.Add("[" + Utility.Hex(129, 2) + "] " + Var.gsRangeCode[129]);
                            cboTypeCode.Items.Add("[" + Utility.Hex(130, 2) + "] " + Var.gsRangeCode[130]);
                        }
                        else if (Firmware >= 45315 && Firmware < 45317)
                        {
                            supportChannelTypeCode = new byte[15];
                            for (i = 32; i <= 42; i++) supportChannelTypeCode[i - 32] = i;
                            supportChannelTypeCode[11] = 46;
                            supportChannelTypeCode[12] = 47;
                            supportChannelTypeCode[13] = 128;
                            supportChannelTypeCode[14] = 129;
                            cboTypeCode.Items.Add("[" + Utility.Hex(46, 2) + "] " + Var.gsRangeCode[46]);
                            cboTypeCode.Items.Add("[" + Utility.Hex(47, 2) + "] " + Var.gsRangeCode[47]);
                            cboTypeCode.Items.Add("[" + Utility.Hex(128, 2) + "] " + Var.gsRangeCode[128]);
                            cboTypeCode.Items.Add("[" + Utility.Hex(129, 2) + "] " + Var.gsRangeCode[129]);
                        }
                        else
                        {
                            supportChannelTypeCode = new byte[11];
                            for (i = 32; i <= 42; i++) supportChannelTypeCode[i - 32] = i;
                        }

                       
                        ai = new AICtrl(gIO, OfflineFlag, false, supportChannelTypeCode, useChannelTypeCode);
                        tabAI.TabPages[1].Controls.Add(ai);
                        alarm = new alarm8KCtrl(gIO);
                        tabAI.TabPages[2].Controls.Add(alarm);
                    }
                    else if (gIO.module.ID == "8017" || gIO.module.ID == "8017R" || gIO.module.ID == "8017RC" ||
                        gIO.module.ID == "8017Z" || gIO.module.ID == "8017D")
                    {
                        // Only the first two data formats are offered for these models, so combo
                        // index equals format number.
                        for (i = 0; i <= 1; i++)
                            cboDataFormat.Items.Add(Var.formatString[i]);
                        cboInputFilter.Items.Add("60Hz");
                        cboInputFilter.Items.Add("50Hz");
                        cboFastMode.Items.Add("Normal Mode");
                        cboFastMode.Items.Add("Fast Mode");
                        // 8017Z/8017D take per-channel codes 7..13 plus 26. GetSingleMode must run
                        // before the AICtrl is built, because it sets aiCh from the wiring mode.
                        if (ID == "8017Z" || ID=="8017D")
                        {
                            multiTypeCode = true;
                            supportModuleTypeCode = false;
                            cboTypeCode.Enabled = false;
                            supportChannelTypeCode = new byte[8];
                            for (i = 7; i <= 13; i++) supportChannelTypeCode[i - 7] = i;
                            supportChannelTypeCode[7] = 26;
                            lbSingleEnd.Visible = true;
                            GetSingleMode(); //mode will be set in this function
                            ai = new AICtrl(gIO, OfflineFlag, true, supportChannelTypeCode, useChannelTypeCode);
                            tabAI.TabPages[1].Controls.Add(ai);
                            // Resized after the AICtrl was built, with one slot per channel count
                            // just set by GetSingleMode.
                            useChannelTypeCode = new byte[AICh]; //enable all channel
                            UpdateSingleEndedUI();
                        }
                        else
                        {
                            supportModuleTypeCode = true; //type code set by other command
                            // "C" variants get 7, 13 and 26 on newer firmware or firmware 0,
                            // otherwise 13 alone.
                            if (ID.IndexOf("C") >= 0)
                            {
                                if (Firmware >= 45570 || Firmware == 0)
                                {
                                    supportChannelTypeCode = new byte[3];
                                    supportChannelTypeCode[0] = 7;
                                    supportChannelTypeCode[1] = 13;
                                    supportChannelTypeCode[2] = 26;
                                    cboTypeCode.Items.Add("[" + Utility.Hex(7, 2) + "] " + Var.gsRangeCode[7]);
                                    cboTypeCode.Items.Add("[" + Utility.Hex(13, 2) + "] " + Var.gsRangeCode[13]);
                                    cboTypeCode.Items.Add("[" + Utility.Hex(26, 2) + "] " + Var.gsRangeCode[26]);
                                }
                                else
                                {
                                    supportChannelTypeCode = new byte[1];
                                    supportChannelTypeCode[0] = 13;
                                    cboTypeCode.Items.Add("[" + Utility.Hex(13, 2) + "] " + Var.gsRangeCode[13]);
                                }
                            }
                            else
                            {
                                // ML and E5 variants: 8 and 27 on newer firmware or firmware 0,
                                // otherwise 27 and 28.
                                if (ID.IndexOf("ML") >= 0 || ID.IndexOf("E5") >= 0)
                                {
                                    if (Firmware >= 45320 || Firmware == 0)
                                    {
                                        supportChannelTypeCode = new byte[2];
                                        supportChannelTypeCode[0] = 8;
                                        supportChannelTypeCode[1] = 27;
                                        cboTypeCode.Items.Add("[" + Utility.Hex(8, 2) + "] " + Var.gsRangeCode[8]);
                                        cboTypeCode.Items.Add("[" + Utility.Hex(27, 2) + "] " + Var.gsRangeCode[27]);
                                    }
                                    else
                                    {
                                        supportChannelTypeCode = new byte[2];
                                        supportChannelTypeCode[0] = 27;
                                        supportChannelTypeCode[1] = 28;
                                        for (i = 27; i <= 28; i++) cboTypeCode.Items.Add("[" + Utility.Hex(i, 2) + "] " + Var.gsRangeCode[i]);
                                    }
                                }
                                else if (ID.IndexOf("A5") >= 0)
                                {
                                    supportChannelTypeCode = new byte[2];
                                    supportChannelTypeCode[0] = 27;
                                    supportChannelTypeCode[1] = 28;
                                    for (i = 27; i <= 28; i++) cboTypeCode.Items.Add("[" + Utility.Hex(i, 2) + "] " + Var.gsRangeCode[i]);
                                }
                                else
                                {
                                    // Plain 8017 models: firmware 0 is below 45570, so it gets the
                                    // 6-code list 8..13; newer firmware gets 7..13 plus 26.
                                    if (Firmware >= 45570)
                                    {
                                        supportChannelTypeCode = new byte[8];
                                        for (i = 7; i <= 13; i++) supportChannelTypeCode[i - 7] = i;
                                        supportChannelTypeCode[7] = 26;
                                        for (i = 7; i <= 13; i++) cboTypeCode.Items.Add("[" + Utility.Hex(i, 2) + "] " + Var.gsRangeCode[i]);
                                        cboTypeCode.Items.Add("[" + Utility.Hex(26, 2) + "] " + Var.gsRangeCode[26]);

                                    }
                                    else
                                    {
                                        supportChannelTypeCode = new byte[6];
                                        for (i = 8; i <= 13; i++) supportChannelTypeCode[i-8] = i;
                                        for (i = 8; i <= 13; i++) cboTypeCode.Items.Add("[" + Utility.Hex(i, 2) + "] " + Var.gsRangeCode[i]); 
                                    }
                                }
                            }                           
                            ai = new AICtrl(gIO, OfflineFlag, false, supportChannelTypeCode, useChannelTypeCode); 
                            tabAI.TabPages[1].Controls.Add(ai);
                        }
                        alarm = new alarm8KCtrl(gIO);
                        tabAI.TabPages[2].Controls.Add(alarm);                        
                    }
                    else if (gIO.module.ID == "8018" || gIO.module.ID == "8018R" || gIO.module.ID == "8018P" ||
                        gIO.module.ID == "8018Z" || gIO.module.ID == "8019R" || gIO.module.ID == "8019" || gIO.module.ID=="8019Z")
                    {
                        cboFastMode.Visible = false;
                        lbFastMode.Visible = false;
                        for (i = 0; i <= 1; i++)
                            cboDataFormat.Items.Add(Var.formatString[i]);
                        cboInputFilter.Items.Add("60Hz");
                        cboInputFilter.Items.Add("50Hz");
                        cboInputFilter.Visible = true;

                        // 8018Z, any "19" ID and 8018P use per-channel codes. Other 8018 models
                        // use one module-wide code chosen from the type-code combo.
                        if (ID.IndexOf("18Z") >= 0 || (ID.IndexOf("19") >= 0) || ID == "8018P")
                        {
                            supportModuleTypeCode = false;
                            multiTypeCode = true;
                            //have Fixed 8018H, 8018L, 8019H, 8019L
                            if (ID.IndexOf("18") >= 0)
                            {
                                if (Firmware >= 45829 || Firmware == 0)
                                {
                                    // 21 entries: 0..7 in slots 0..7, then 14..26 placed at i-6,
                                    // so 14 lands in slot 8 and 26 in slot 20.
                                    supportChannelTypeCode = new byte[21];
                                    for (i = 0; i <= 7; i++) supportChannelTypeCode[i] = i;
                                    for (i = 14; i <= 26; i++) supportChannelTypeCode[i - 6] = i;//Fixed 8018H, 8018L, 8019H, 8019L
                                    
                                }
                                else {
                                    // 19 entries: 0..6, then 14..25 placed at i-7, so 14 lands in
                                    // slot 7 and 25 in slot 18.
                                    supportChannelTypeCode = new byte[19];
                                    for (i = 0; i <= 6; i++) supportChannelTypeCode[i] = i;
                                    for (i = 14; i <= 25; i++) supportChannelTypeCode[i - 7] = i;
                                }

                                ai = new AICtrl(gIO, OfflineFlag, multiTypeCode, supportChannelTypeCode, useChannelTypeCode);
                                tabAI.TabPages[1].Controls.Add(ai);
                                ai.Top = 10;

                                moduleCJC = new mCJCCtrl(gIO, OfflineFlag);
                                tabAI.TabPages[1].Controls.Add(moduleCJC);
                                // The CJC control is placed directly under the AI grid.
                                moduleCJC.Location = new Point(ai.Left, ai.Top + ai.Height);
                            }
                            else
                            {   
                                if (Firmware >= 45575 || Firmware == 0)
                                {
                                    supportChannelTypeCode = new byte[27];
                                    for (i = 0; i <= 26; i++) supportChannelTypeCode[i] = i;
                                    
                                }else
                                {
                                    // Code 7 is skipped: 0..6 fill slots 0..6 and 8..25 are
                                    // shifted down one (8 at slot 7, 25 at slot 24), 25 entries.
                                    supportChannelTypeCode = new byte[25];
                                    for (i = 0; i <= 6; i++) supportChannelTypeCode[i] = i;
                                    for (i = 8; i <= 25; i++) supportChannelTypeCode[i - 1] = i;
                                }

                                ai = new AICtrl(gIO, OfflineFlag, multiTypeCode, supportChannelTypeCode, useChannelTypeCode);
                                tabAI.TabPages[1].Controls.Add(ai);
                                ai.Top = 10;

                                temper = new TemperOffsetCtrl(gIO, OfflineFlag);
                                tabAI.TabPages[1].Controls.Add(temper);
                                temper.Location = new Point(ai.Left + ai.Width, 0);

                                moduleCJC = new mCJCCtrl(gIO, OfflineFlag);
                                tabAI.TabPages[1].Controls.Add(moduleCJC);
                                moduleCJC.Location = new Point(ai.Left, ai.Top + ai.Height);
                                // Firmware 0 keeps the code list of newer firmware but loses the
                                // filter here, because this test has no zero case.
                                if (Firmware >= 45575) hasFilter = true;
                                else hasFilter = false;
                                lbFilter.Visible = hasFilter;
                                cboInputFilter.Visible = hasFilter;
                            }


                        }
                        else
                        {
                            supportModuleTypeCode = true; //type code set by other command
                            multiTypeCode = false;
                            useChannelTypeCode = new byte[1];
                            // Seeded from gIO.TT; before the first LoadConfig this is whatever
                            // value gIO already held.
                            useChannelTypeCode[0] = (byte)gIO.TT;
                            if (Firmware >= 45829)
                            {
                                // 18 entries: 0..7, then 14..22 at i-6 (slots 8..16), then 26 in
                                // slot 17.
                                supportChannelTypeCode = new byte[18];
                                for (i = 0; i <= 7; i++) {
                                    supportChannelTypeCode[i] = i;
                                    cboTypeCode.Items.Add("[" + Utility.Hex(i, 2) + "] " + Var.gsRangeCode[i]);
                                }
                                    
                                for (i = 14; i <= 22; i++) {
                                    supportChannelTypeCode[i - 6] = i;
                                    cboTypeCode.Items.Add("[" + Utility.Hex(i, 2) + "] " + Var.gsRangeCode[i]);
                                }
                                    
                                supportChannelTypeCode[17] = 26;
                                cboTypeCode.Items.Add("[" + Utility.Hex(26, 2) + "] " + Var.gsRangeCode[26]);
                            }
                            else
                            {
                                // 16 entries: 0..6, then 14..22 at i-7 (slots 7..15).
                                supportChannelTypeCode = new byte[16];
                                for (i = 0; i <= 6; i++) {
                                    supportChannelTypeCode[i] = i;
                                    cboTypeCode.Items.Add("[" + Utility.Hex(i, 2) + "] " + Var.gsRangeCode[i]);
                                }                                   
                                for (i = 14; i <= 22; i++) {
                                    supportChannelTypeCode[i - 7] = i;
                                    cboTypeCode.Items.Add("[" + Utility.Hex(i, 2) + "] " + Var.gsRangeCode[i]);
                                }
                            }
                               

                            ai = new AICtrl(gIO, OfflineFlag, multiTypeCode, supportChannelTypeCode, useChannelTypeCode);
                            tabAI.TabPages[1].Controls.Add(ai);
                            ai.Top = 10;

                            moduleCJC = new mCJCCtrl(gIO, OfflineFlag);
                            tabAI.TabPages[1].Controls.Add(moduleCJC);
                            moduleCJC.Location = new Point(ai.Left, ai.Top + ai.Height + 10);

                        }

                        alarm = new alarm8KCtrl(gIO);
                        tabAI.TabPages[2].Controls.Add(alarm);
                    }
                }
            }            

            // Remote or slotted modules are written through another path, so the button is
            // relabelled accordingly.
            if (gIO.isRemote || gIO.slotLocate >=0)
            {
                btnSetting.Text = "Write Configurations to I/O Module";
            }
            // Wide channel counts (over 10) stretch the tab control and form to the AI grid's
            // width.
            if (gIO.module.aiCh > 10)
            {
                tabAI.Width = ai.Width +10;
                Width = ai.Width + 20;
            }
            
            if (gIO.ifDebug==0)
            {
                int i2 = 0;
                // Finds the Event Log page by name, since earlier removals may have shifted its
                // index. The break avoids continuing the foreach after the collection changes.
                foreach (TabPage t in tabAI.TabPages)
                {
                    if (t.Name == "tbEvent")
                    {
                        tabAI.TabPages.RemoveAt(i2);
                        break;
                    }
                    i2++;
                }
            }
        }
        #endregion

        #region Sub Functions
        /// <summary>
        /// Hands the wiring mode and the current code list to the AI control so it can redraw its
        /// channels.
        /// </summary>
        void UpdateSingleEndedUI()
        {
            ai.UpdateUI(isSingleEnded, supportChannelTypeCode);
        }
        /// <summary>
        /// Reads the 8017Z/8017D wiring mode from the module. On success (0) it sets isSingleEnded,
        /// aiCh and the label: 17Z gets 10 differential or 20 single-ended channels, other IDs 8 or
        /// 16. Any other return leaves all state unchanged and is passed back to the caller.
        /// </summary>
        public short GetSingleMode()
        {
            short found = -1;
            byte i = 0;
            string ID = gIO.module.ID;
            CmdDebug Cmd = new CmdDebug("GetSingleMode");
            found = AIProtocol.Get17ZSingleEnded(gIO, ref Cmd,ref i);
            if (found ==0)
            {
                if (i == 0)
                {
                    isSingleEnded = false;
                    if (ID.IndexOf("17Z") >= 0) gIO.module.aiCh = 10; else gIO.module.aiCh = 8;
                    lbSingleEnd.Text = "Differential";
                }
                else { 
                    isSingleEnded = true;
                    if (ID.IndexOf("17Z") >= 0) gIO.module.aiCh = 20; else gIO.module.aiCh = 16;
                    lbSingleEnd.Text = "Single-Ended";
                }
                // Slotted modules also get their offline command set switched to match the mode
                // read.
                if (gIO.slotLocate >= 0)
                {
                    OffLineIO.ChangeSingle_DifferentConfigCmd(gIO, isSingleEnded);
                }
                
            }
            return found;
        }
        #endregion
        #region Load Form
        /// <summary>
        /// Startup order: the About list first, then the current English texts are saved before a
        /// translation may overwrite them, then the module configuration is read. A failure in any
        /// of these is raised as an event, and the title and tab selection are still set.
        /// </summary>
        private void frmRemote8KAI_Load(System.Object sender, System.EventArgs e)
        {
            try
            {
                LoadVer();
                SaveUILanguage();
                LoadUILanguage();
                LoadConfig(gIO);
            }
            catch (Exception ex)
            {
                EventCenter.Raise(ex.Message, "Exception at FormLoad");
            }
            // Firmware is shown as four hex digits, e.g. 45577 shows as B209. Remote modules add
            // the offline marker, and non-remote offline modules omit the firmware part.
            if (gIO.isRemote)
                this.Text = ID + " Firmware[" + string.Format("{0:X4}", Firmware) + "] " + "[Offline Configuration]";
            else if (gIO.isOffline && !gIO.isRemote) this.Text = ID + " [Offline Configuration]";
            else this.Text = ID + " Firmware[" + string.Format("{0:X4}", Firmware) + "]";

            tabAI.SelectedIndex = 0;
            // Reports the window handle under the module ID once the form is ready.
            EventCenter.ActivatedEvent(ID, this.Handle);
        }

        #endregion
        /// <summary>
        /// Packs the selections into one config word: data format in bits 0-1, fast mode 32 (ID
        /// containing "17" only), filter 128. For example, format index 1, Fast Mode and 50Hz give
        /// 1+32+128 = 161. LoadConfig then runs, so the combos show what the module actually holds.
        /// </summary>
        private void btnSetting_Click(object sender, System.EventArgs e)
        {
            short typeCode = 0, config = 0;
            byte DataFormat = 0, fastMode = 0, filter = 0;
            string item;
            // With no type-code selection the last value read (gIO.TT) is resent. For an item
            // "[0D] ..." the hex "0D" becomes 13. With multiTypeCode set, typeCode stays 0.
            if (multiTypeCode == false && cboTypeCode.SelectedIndex == -1)
                typeCode = gIO.TT;
            else if (multiTypeCode == false)
            {
                item = (string)(cboTypeCode.Items[cboTypeCode.SelectedIndex]);
                typeCode = Convert.ToByte(item.Substring(1, 2), 16);
            }
            // Combo index 2 appears only where format list entry 2 was skipped, so it means format
            // 3. With nothing selected, the format bits already read are kept.
            if (cboDataFormat.SelectedIndex == 2)
                DataFormat = 3;
            else if (cboDataFormat.SelectedIndex == -1)
                DataFormat = (byte)(gIO.FF & 0x0003);
            else
                DataFormat = (byte)cboDataFormat.SelectedIndex;
            if (ID.IndexOf("17") >= 0)
            {
                // No selection counts as Normal Mode, so fastMode is 0.
                if (cboFastMode.SelectedIndex == 0 || cboFastMode.SelectedIndex == -1)
                    fastMode = 0;
                else
                    fastMode = 32;
            }
            // No selection counts as 60Hz, so filter is 0, including for modules whose filter
            // combo is hidden.
            if (cboInputFilter.SelectedIndex == 0 || cboInputFilter.SelectedIndex == -1)
                filter = 0;
            else
                filter = 128;
            config = (short)(DataFormat + fastMode + filter);
            CmdDebug Cmd = new CmdDebug("Set8KConfig");
            i8KProtocol.Set8KConfig(gIO,  ref Cmd, -1, typeCode, config);

            LoadConfig(gIO);
        }
        /// <summary>
        /// Reads type and format from the module into gIO.TT and gIO.FF, then mirrors the FF bits
        /// into the combos. Bits 0-1 give the format, bit 5 (0x20) fast mode and bit 7 (0x80) the
        /// filter. For example, FF = 0xA1 selects format 1, Fast Mode and 50Hz.
        /// </summary>
        private void LoadConfig(CIO io)
        {
            bool found = false;
            gIO = io;
            short tempType=0, m_FF=0;
            CmdDebug Cmd = new CmdDebug("Get8KConfig");
            i8KProtocol.Get8KConfig(gIO,  ref Cmd, -1, ref tempType, ref m_FF);
            gIO.FF = m_FF;
            gIO.TT = tempType;
            if (gIO.module.moduleType == 1)
            {
                // Format 3 maps back to combo index 2, matching btnSetting's reverse mapping.
                if ((gIO.FF & 0x0003) == 0x0003)
                    cboDataFormat.SelectedIndex = 2;
                else
                    cboDataFormat.SelectedIndex = (gIO.FF & 0x0003);
                useDataFormat = (short)(gIO.FF & 0x0003);
            }
            if (gIO.module.ID.IndexOf("17") >= 0 && gIO.module.moduleType == 1)
            {
                if (gIO.module.ID.IndexOf("17") >= 0) cboFastMode.SelectedIndex = (gIO.FF & 0x20) >> 5;
            }
            if (hasFilter)
            {
                cboInputFilter.SelectedIndex = (gIO.FF & 0x80) >> 7;
            }
           // Selects the combo item whose hex prefix equals gIO.TT; every match is checked and the
           // last one wins. If none match, an error box names the module and the type in two-digit
           // hex.
           if (multiTypeCode == false)
            {
                if (cboTypeCode.Items.Count > 0)
                {
                    for (int i = 0; i < cboTypeCode.Items.Count; i++)
                    {
                        string item = (string)(cboTypeCode.Items[i]);
                        if (Convert.ToByte(item.Substring(1, 2), 16) == gIO.TT)
                        {
                            useChannelTypeCode[0] = (byte)gIO.TT;
                            cboTypeCode.SelectedIndex = i;
                            found = true;
                        }
                    }
                    if (!found) MessageBox.Show(gIO.module.ID + "has not type " + string.Format("{0:X2}h", gIO.TT), "Error");
                }
            }
            else
            {
                // Per-channel modules hide the module-wide type selector here as well.
                lbTypeCode.Visible = false;
                cboTypeCode.Visible = false;
            }

        

        }

        /// <summary>
        /// Converted from the module's firmware field by Utility.ToFirmware. The ConfigID branches
        /// compare this number against fixed ranges, and a value of 0 is handled separately in some
        /// of them.
        /// </summary>
        public int Firmware
        {
            get
            {
                return Utility.ToFirmware(gIO.module.Firmware);
            }
        }
        void LoadVer()
        {
            lstAbout.Items.Add(assemName + ".dll Version :" + assemVer);
            lstAbout.Items.Add(IOModule.assemName + ".dll Version :" + IOModule.assemVer);
            lstAbout.Items.Add(Utility.assemName + ".dll Version :" + Utility.assemVer);
        }
        /// <summary>
        /// Module ID used for branching, titles, language files and logs; only "8017H/HS" is
        /// rewritten, to "8017H_HS".
        /// </summary>
        public string ID
        {
            get
            {
                if (gIO.module.ID == "8017H/HS") return "8017H_HS";
                else return gIO.module.ID;
            }
        }
        public short DOCh
        {
            get
            {
                return gIO.module.doCh;
            }
        }
        public short DICh
        {
            get
            {
                return gIO.module.diCh;
            }
        }
        public short AICh
        {
            get
            {
                return gIO.module.aiCh;
            }
        }
        #region Monitor/Control

        /// <summary>
        /// Polling loop that runs on the UI thread and stays responsive through
        /// Application.DoEvents. Each pass refreshes the type codes in use, updates CJC and
        /// temperature controls for 18/19 modules, fills the reading buffers from the AI control,
        /// and feeds them to the alarm control. It ends when runFlag is cleared or on the first
        /// exception, which is shown in a message box.
        /// </summary>
        private void RunMonitor()
        {
            int step = 0;
            bool hasCJC = false;
            // The buffers are sized once from aiCh at loop start.
            channelEnableBit = new byte[gIO.module.aiCh];
            hArray = new short[gIO.module.aiCh];
            fArray = new float[gIO.module.aiCh];
            while (runFlag)
            {
                try
                {
                    // The array from ai.UpdateAI replaces useChannelTypeCode each pass, so the CJC
                    // and alarm steps below see the latest selection.
                    useChannelTypeCode = ai.UpdateAI();
                    if (ID.IndexOf("18") >= 0 || ID.IndexOf("19") >= 0)
                    {
                        
                        // CJC display is switched on when any channel (or the single module-wide
                        // code) is in 14..25; for example, codes {0, 15, 3} turn it on.
                        if (multiTypeCode == true )
                        {
                            hasCJC = false;
                            for (int i = 0; i < useChannelTypeCode.Length; i++)
                            {
                                if (useChannelTypeCode[i] >=14 && useChannelTypeCode[i] <=25) hasCJC= true;
                            }
                        }                        
                        else
                        {
                            if (useChannelTypeCode[0] >= 14 && useChannelTypeCode[0] <= 25) hasCJC = true; else hasCJC = false;
                        }
                        moduleCJC.UpdateCJCTemper(hasCJC);
                        if (ID.IndexOf("19") >= 0)
                            temper.UpdateCHTemperEnable(multiTypeCode, useChannelTypeCode);

                    }
                    // Readings and enable bits must be filled here before the alarm control reads
                    // them on the next line.
                    ai.GetAIStatus(fArray, hArray, channelEnableBit, ref useDataFormat);
                    Thread.Sleep(2);
                    alarm.UpdateAlarmStatus(fArray, hArray, useChannelTypeCode, channelEnableBit);
                    Thread.Sleep(2);
                    // Lets Exit, Closing and config events run between passes; those handlers
                    // clear runFlag to stop this loop.
                    System.Windows.Forms.Application.DoEvents();
                }
                catch (Exception ex)
                {
                    System.Windows.Forms.MessageBox.Show(ex.Message, "Exception happened at Step " + step.ToString());
                    runFlag = false;
                    return;
                }
            }

        }

        #endregion

        /// <summary>
        /// Shows exceptionSource as the message text with msg as the caption, only while the form
        /// is active.
        /// </summary>
        private void OnExceptionMessage(string exceptionSource, string msg)
        {
            if (activated)
            {
                MessageBox.Show(exceptionSource, msg);
            }
        }
        /// <summary>
        /// Dispatches module events by grade. Grades 0 and 4 go to the status bar and to the log if
        /// "Log All Commands" is checked. Grades 1, 3, 5 and 6 show a box and always log. Grade 2
        /// logs only if that option is checked, then shows a box, stops monitoring and closes the
        /// form. Other grades are ignored.
        /// </summary>
        private void OnConfigEvent(int grade, string title, string message)
        {
            if (activated)
            {
                switch (grade)
                {
                    case 0:
                    case 4:
                        if (ckLogOption.Checked)
                        {
                            lstEvent.Items.Add(title + "==>" + message);
                        }
                        statusBar.Text = title + "==>" + message;
                        break;
                    case 1:
                        MessageBox.Show(message, title);
                        lstEvent.Items.Add(title + "==>" + message);
                        break;
                    case 2:
                        if (ckLogOption.Checked) lstEvent.Items.Add(title + "==>" + message);
                        MessageBox.Show(Var.communicationConfigInfo, message);
                        // Clearing runFlag before Close lets the RunMonitor loop exit after this
                        // handler returns through DoEvents.
                        runFlag = false;
                        Close();
                        break;
                    case 3:
                        lstEvent.Items.Add(title + "==>" + message);
                        MessageBox.Show(Var.communicationConfigError, message);
                        break;
                    case 5:
                        MessageBox.Show(Var.possibleInitConfigInfo,title);
                        lstEvent.Items.Add(title + "==>" + message);
                        break;
                    case 6:
                        MessageBox.Show(Var.ZTConfigInfo, title);
                        lstEvent.Items.Add(title + "==>" + message);
                        break;
                }
                System.Windows.Forms.Application.DoEvents();
            }


        }
        /// <summary>
        /// Collects name/text pairs of the form's controls and of one level inside each tab page,
        /// skipping combo, text and list boxes and empty texts. Tab pages are always recorded, even
        /// with empty text. The pairs are stored as the "English" set for this module ID.
        /// </summary>
        private void SaveUILanguage()
        {
            string tag = string.Empty;
            string value = string.Empty;
            System.Collections.ArrayList tagArray = new System.Collections.ArrayList();
            System.Collections.ArrayList valueArray = new System.Collections.ArrayList();
            try
            {
                foreach (Control ctTemp in this.Controls)
                {
                    if (ctTemp is ComboBox) continue;
                    if (ctTemp is TextBox) continue;
                    if (ctTemp is TabControl)
                    {
                        TabControl tbTemp = (TabControl)ctTemp;
                        for (int i = 0; i < tbTemp.TabPages.Count; i++)
                        {
                            tag = tbTemp.TabPages[i].Name;
                            value = tbTemp.TabPages[i].Text;
                            tagArray.Add(tag);
                            valueArray.Add(value);
                            foreach (Control c1 in tbTemp.TabPages[i].Controls)
                            {
                                if (c1 is ComboBox) continue;
                                if (c1 is TextBox) continue;
                                if (c1 is System.Windows.Forms.ListBox) continue;
                                tag = c1.Name;
                                value = c1.Text;
                                if (value != "" && value != null)
                                {
                                    tagArray.Add(tag);
                                    valueArray.Add(value);
                                }
                            }
                        }
                    }
                    else
                    {
                        if (ctTemp is System.Windows.Forms.ListBox) continue;
                        tag = ctTemp.Name;
                        value = ctTemp.Text;
                        if (value != "" && value != null)
                        {
                            tagArray.Add(tag);
                            valueArray.Add(value);

                        }
                    }
                }
                Document.SaveUILanguage(ID, "English", tagArray, valueArray, false);
            }
            catch (Exception ex)
            {
                EventCenter.Raise(ex.Message, "Exception at SaveUILanguage");
            }

        }
        /// <summary>
        /// Applies the language set for this ID and Utility.UseLanguage by matching control names
        /// against tagArray, with the first match winning. It walks the same one level inside tab
        /// pages as SaveUILanguage. If no set loads, the texts are left untouched.
        /// </summary>
        private void LoadUILanguage()
        {
            System.Collections.ArrayList tagArray = new System.Collections.ArrayList();
            System.Collections.ArrayList valueArray = new System.Collections.ArrayList();
            try
            {
                if (Document.LoadLanguage(ID, Utility.UseLanguage, ref tagArray, ref valueArray))
                {
                    foreach (Control ctTemp in Controls)
                    {
                        if (ctTemp is System.Windows.Forms.ComboBox) continue;
                        if(ctTemp is TabControl)
                        {
                            TabControl tbTemp = (TabControl)ctTemp;
                            for (int i = 0; i < tbTemp.TabPages.Count; i++)
                            {
                                for (int i2 = 0; i2 < tagArray.Count; i2++)
                                {
                                    if (tbTemp.TabPages[i].Name == (string)tagArray[i2])
                                    {
                                        tbTemp.TabPages[i].Text = (string)valueArray[i2]; break;
                                    }
                                }
                                foreach (Control c1 in tbTemp.TabPages[i].Controls)
                                {
                                    if (c1 is System.Windows.Forms.ListBox) continue;
                                    if (c1 is System.Windows.Forms.ComboBox) continue;
                                    for (int i2 = 0; i2 < tagArray.Count; i2++)
                                    {
                                        if (c1.Name == (string)tagArray[i2])
                                        {
                                            c1.Text = (string)valueArray[i2]; break;
                                        }
                                    }
                                }
                            }
                        }else
                        {
                            if (ctTemp is System.Windows.Forms.ListBox) continue;
                            for (int i = 0; i < tagArray.Count; i++)
                            {
                                if (ctTemp.Name == (string)tagArray[i])
                                {
                                    ctTemp.Text = (string)valueArray[i]; break;
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                EventCenter.Raise(ex.Message, "Exception at LoadUILanguage");
            }

        }
        private void frmRemote8KAI_Click(System.Object sender, System.EventArgs e)
        {
        }
        private void btnExit_Click(System.Object sender, System.EventArgs e)
        {
            runFlag = false;
            this.Close();
        }

        /// <summary>
        /// Writes each log line in order through Document.TLog under this module ID; the list is
        /// not cleared afterwards.
        /// </summary>
        private void btnSaveEvent_Click(System.Object sender, System.EventArgs e)
        {
            try
            {
                for (int i = 0; i < lstEvent.Items.Count; i++)
                {
                    Document.TLog(ID, lstEvent.Items[i].ToString());

                }
                statusBar.Text = "Save Event Log OK";
            }
            catch (Exception ex)
            {
                EventCenter.Raise(ex.Message, "Exception at SaveEventMessage");
            }

        }

        private void btnClear_Click(System.Object sender, System.EventArgs e)
        {
            lstEvent.Items.Clear();
        }

        /// <summary>
        /// Stops the monitor loop and disarms the EventCenter handlers; the close itself is never
        /// cancelled.
        /// </summary>
        private void frmRemote8KAI_Closing(System.Object sender, System.ComponentModel.CancelEventArgs e)
        {
            runFlag = false;
            activated = false;
        }

        /// <summary>
        /// Runs only on the first activation. RunMonitor blocks here until runFlag is cleared, and
        /// the EventCenter handlers are detached only after it returns. If RunMonitor throws, the
        /// handlers stay attached but remain inert once activated is cleared by Closing.
        /// </summary>
        private void frmRemote8KAI_Activated(System.Object sender, System.EventArgs e)
        {
            if (!activated)
            {
                frmActivated = true;
                runFlag = true;
                activated = true;
                try
                {
                    RunMonitor();
                    EventCenter.doConfigEvent -= new LANNOTRA.EventCenter.ConfigEventHandler(OnConfigEvent);
                    EventCenter.ExceptionEvent -= new LANNOTRA.EventCenter.ExceptionHandler(OnExceptionMessage);
                }
                catch (Exception ex)
                {
                    runFlag = false;
                    EventCenter.Raise(ex.Message, "Run Monitor Error");
                }
            }
        }

        private void statusBar_ParentChanged(System.Object sender, System.EventArgs e)
        {

        }
    }
}
