/*
 * Opens the DCON_8KAI dialog the way the example host does, on modules built by Host.FindModule,
 * and checks its controls against what the in-memory I8KModule holds. Execute blocks until the
 * dialog closes, so each test drives the dialog from a Windows Forms timer that runs on the same
 * message loop. Run finds the form by its name, waits until it is active, runs one step per tick
 * and then clicks Exit, which ends Execute. Tests run one at a time because they share static
 * state: EventCenter's events, Utility.UseLanguage, OffLineIO and the Language and log_report
 * folders.
 */
using System;
using System.IO;
using System.Windows.Forms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace LANNOTRA
{
    public class DialogTests
    {
        // Opens the dialog as the example host does, runs one step a timer tick once its monitor loop has run a while, then presses Exit.
        static void Run(CIO io, bool offline, params Action<Form>[] steps)
        {
            // Exceptions thrown inside the timer tick are kept here and rethrown after Execute
            // returns, so that the dialog is always closed first.
            Exception failure = null;
            // next starts at -1 so that the first tick after activation runs no step and only lets
            // the monitor loop run once; waited counts ticks spent waiting for activation.
            int next = -1, waited = 0;
            Timer timer = new Timer();
            timer.Interval = 300;
            timer.Tick += delegate
            {
                Form f = Application.OpenForms["frmRemote8KAI"];
                // waited grows only once the form exists but is not active; after 50 ticks, about
                // 15 s at 300 ms, the tick goes on and fails below.
                if (f == null || (Form.ActiveForm != f && ++waited < 50)) return;
                // The timer is stopped while a step runs so that a step that opens or waits on
                // other windows does not get a second tick in the middle.
                timer.Stop();
                try
                {
                    if (Form.ActiveForm != f) throw new Exception("the dialog was not activated: is a window manager running?");
                    if (next < steps.Length)
                    {
                        // With two steps the ticks go: next -1 becomes 0 with no step, then step 1
                        // (next 1), then step 2 (next 2), then a tick with next equal to the step
                        // count clicks Exit. Each step therefore sees the dialog one tick after
                        // the step before it.
                        if (next++ >= 0) steps[next - 1](f);
                        timer.Start();
                        return;
                    }
                }
                catch (Exception ex)
                {
                    failure = ex;
                }
                Click(f, "btnExit");
            };
            timer.Start();
            new DCON_8KAI().Execute(io, offline);
            timer.Dispose();
            // After the increment, next is the 1-based number of the step that threw.
            if (failure != null) throw new Exception("step " + next + " failed", failure);
            // Fails when Exit came before every step ran.
            Assert.Equal(steps.Length, next);
        }
        static CIO Module(params string[] args)
        {
            return Host.FindModule(args);
        }
        static T Find<T>(Form f, string name) where T : Control
        {
            // The search goes through nested containers; a missing name throws because the result
            // is empty.
            return (T)f.Controls.Find(name, true)[0];
        }
        // as a user would: shows the button's tab, then clicks it
        static void Click(Form f, string name)
        {
            Button button = Find<Button>(f, name);
            // Button.PerformClick does nothing while the button cannot be selected, so every
            // TabPage that holds it is made the selected tab first.
            for (Control c = button.Parent; c != null; c = c.Parent)
                if (c is TabPage) ((TabControl)c.Parent).SelectedTab = (TabPage)c;
            button.PerformClick();
        }
        static string Tabs(Form f)
        {
            string tabs = string.Empty;
            foreach (TabPage t in Find<TabControl>(f, "tabAI").TabPages) tabs += t.Text + ";";
            return tabs;
        }

        [Fact]
        public void OpensFromHostWithTitleAndTabsAndExitEndsMonitorLoop()
        {
            int readings = 0;
            // Counts GetAI log entries, so that the step can prove the monitor loop has read the
            // module before the step runs.
            EventCenter.ConfigEventHandler count = delegate(int grade, string title, string message) { if (title == "GetAI") readings++; };
            EventCenter.doConfigEvent += count;
            Form shown = null;
            Run(Module("8017", "B202", "--debug"), false, delegate(Form f)
            {
                shown = f;
                Assert.Equal("8017 Firmware[B202]", f.Text);
                Assert.Equal("Configuration;AI;DO/Alarm;Event Log;About;", Tabs(f));
                Assert.True(readings > 0);
            });
            EventCenter.doConfigEvent -= count;
            // After Exit the dialog is disposed, not just hidden.
            Assert.True(shown.IsDisposed);

            // Without --debug the Event Log tab is not there.
            Run(Module("8017", "B202"), false, delegate(Form f) { Assert.Equal("Configuration;AI;DO/Alarm;About;", Tabs(f)); });
            Run(Module("8017", "B202", "--offline"), true, delegate(Form f) { Assert.Equal("8017 [Offline Configuration]", f.Text); });
            Run(Module("8017", "B202", "--remote"), false, delegate(Form f) { Assert.Equal("8017 Firmware[B202] [Offline Configuration]", f.Text); });

            string failed = null;
            EventCenter.ExceptionHandler report = delegate(string source, string msg) { failed = source; };
            EventCenter.ExceptionEvent += report;
            // A null ID makes loading fail, so the failure comes through ExceptionEvent and
            // Execute returns with no dialog; that is why Run is not used here.
            CIO broken = Module("8017", "B202");
            broken.module.ID = null;
            new DCON_8KAI().Execute(broken, false);
            EventCenter.ExceptionEvent -= report;
            Assert.Equal("Load Form Failed", failed);
        }

        [Fact]
        public void ConfigurationTabFollowsModuleAndFirmware()
        {
            Run(Module("8017", "B202"), false, delegate(Form f)
            {
                ComboBox types = Find<ComboBox>(f, "cboTypeCode");
                // For 8017 with firmware B202 the list has 8 type codes, the last being 1A; with
                // B201 it starts at 08 instead.
                Assert.Equal(8, types.Items.Count);
                Assert.Equal("[1A] 0 ~ +20 mA", types.Items[7]);
                Assert.Equal(2, Find<ComboBox>(f, "cboDataFormat").Items.Count);
                Assert.True(Find<ComboBox>(f, "cboFastMode").Visible);
            });
            Run(Module("8017", "B201"), false, delegate(Form f) { Assert.Equal("[08] -10V ~ +10V", Find<ComboBox>(f, "cboTypeCode").Items[0]); });
            Run(Module("8018", "B305"), false, delegate(Form f)
            {
                Assert.Equal(18, Find<ComboBox>(f, "cboTypeCode").Items.Count);
                Assert.False(Find<ComboBox>(f, "cboFastMode").Visible);
            });
            Run(Module("8018", "B304"), false, delegate(Form f) { Assert.Equal(16, Find<ComboBox>(f, "cboTypeCode").Items.Count); });
            Run(Module("8013", "B305"), false, delegate(Form f)
            {
                Assert.Equal(16, Find<ComboBox>(f, "cboTypeCode").Items.Count);
                Assert.Equal("Ohms", Find<ComboBox>(f, "cboDataFormat").Items[2]);
            });
            // For 8019 the single type code list is hidden and each channel has its own list
            // (cboType0 with 27 entries).
            Run(Module("8019", "B207"), false, delegate(Form f)
            {
                Assert.False(Find<ComboBox>(f, "cboTypeCode").Visible);
                Assert.Equal(27, Find<ComboBox>(f, "cboType0").Items.Count);
            });
            // With module type 2 the Configuration tab is left out and type codes are chosen per
            // channel.
            Run(Module("8017", "B202", "--moduletype", "2"), false, delegate(Form f)
            {
                Assert.Equal("AI;DO/Alarm;About;", Tabs(f));
                Assert.Equal("[05] -2.5 ~ +2.5 V", Find<ComboBox>(f, "cboType0").Items[0]);
            });
        }

        [Fact]
        public void LoadShowsModuleConfiguration()
        {
            CIO io = Module("8017", "B202", "--type", "0A");
            // FF 0xA1 is 0x01 + 0x20 + 0x80: bits 0-1 hold data format 1, 0x20 gives fast mode
            // index 1 and 0x80 gives input filter index 1, as the asserts below read back.
            io.device.FF = 0x01 + 0x20 + 0x80;
            Run(io, false, delegate(Form f)
            {
                Assert.Equal("[0A] -1V ~ +1V", Find<ComboBox>(f, "cboTypeCode").SelectedItem);
                Assert.Equal(1, Find<ComboBox>(f, "cboDataFormat").SelectedIndex);
                Assert.Equal(1, Find<ComboBox>(f, "cboFastMode").SelectedIndex);
                Assert.Equal(1, Find<ComboBox>(f, "cboInputFilter").SelectedIndex);
            });
        }

        [Fact]
        public void WriteReachesModuleAndIsReadBack()
        {
            CIO io = Module("8017", "B202");
            Run(io, false, delegate(Form f)
            {
                Find<ComboBox>(f, "cboTypeCode").SelectedIndex = 6;
                Find<ComboBox>(f, "cboDataFormat").SelectedIndex = 1;
                Find<ComboBox>(f, "cboFastMode").SelectedIndex = 1;
                Find<ComboBox>(f, "cboInputFilter").SelectedIndex = 1;
                // Type index 6 and the three index-1 settings are written as TT 0x0D and FF 0xA1,
                // on both the module and the CIO.
                Click(f, "btnSetting");
                Assert.Equal(0x0D, io.device.TT);
                Assert.Equal(0xA1, io.device.FF);
                Assert.Equal(0xA1, io.FF);
                Assert.Equal(6, Find<ComboBox>(f, "cboTypeCode").SelectedIndex);

                // A data format text that is not in the list leaves FF as it was when written.
                Find<ComboBox>(f, "cboDataFormat").Text = "Hex";
                Click(f, "btnSetting");
                Assert.Equal(0xA1, io.device.FF);
            });

            // a type code the list lacks: the load's message is answered, nothing is selected, the write keeps the module's type code
            io = Module("8017", "B202", "--type", "05");
            // The load shows an "Error" message box for type code 05; this timer closes it so that
            // the dialog can become active.
            Timer answer = new Timer();
            answer.Tick += delegate { if (Form.ActiveForm != null && Form.ActiveForm.Text == "Error") Form.ActiveForm.Close(); };
            answer.Start();
            Run(io, false, delegate(Form f)
            {
                Assert.Equal(-1, Find<ComboBox>(f, "cboTypeCode").SelectedIndex);
                Find<ComboBox>(f, "cboDataFormat").SelectedIndex = 1;
                Click(f, "btnSetting");
                Assert.Equal(0x05, io.device.TT);
                // Only data format 1 is set; the other FF bits stay 0 because the module started
                // with FF 0.
                Assert.Equal(0x01, io.device.FF);
            });
            answer.Dispose();
        }

        [Fact]
        public void AITabShowsReadingsAndWritesTypeCodeAndEnable()
        {
            CIO io = Module("8017", "B202", "--inputs", "1.5,-2.25");
            CmdDebug Cmd = new CmdDebug("test");
            Run(io, false, delegate(Form f)
            {
                // In engineering units the readings are shown with three decimals.
                Assert.Equal("1.500", Find<TextBox>(f, "txtAI0").Text);
                Assert.Equal("-2.250", Find<TextBox>(f, "txtAI1").Text);
                // Switches the module itself to data format 2 (2's complement), behind the
                // dialog's back.
                i8KProtocol.Set8KConfig(io, ref Cmd, -1, io.TT, 0x02);
                Find<CheckBox>(f, "ckCH1").Checked = false;
            }, delegate(Form f)
            {
                // Type 08 has a full scale of 10, so 1.5 / 10 = 0.15, and 0.15 * 32767 = 4915.05
                // rounds to 4915, which is 0x1333 and is shown as the hex text 1333.
                Assert.Equal("1333", Find<TextBox>(f, "txtAI0").Text);
                // Channel 1 was disabled in the step before, so its reading is left empty.
                Assert.Equal(string.Empty, Find<TextBox>(f, "txtAI1").Text);
                Assert.False(io.device.enable[1]);
            });

            // 8018Z counts as multi-type, so each channel's own type code is written; the next
            // tick sees code 01 on channel 3.
            io = Module("8018Z", "B305");
            Run(io, false, delegate(Form f) { Find<ComboBox>(f, "cboType3").SelectedIndex = 1; },
                delegate(Form f) { Assert.Equal(0x01, io.device.typeCode[3]); });
        }

        [Fact]
        public void SingleEndedOrDifferentialSetsChannels()
        {
            // 8017Z single-ended gives 20 channels, and the single-ended choice is stored in
            // OffLineIO under slot 2.
            CIO io = Module("8017Z", "B202", "--single", "--slot", "2");
            Run(io, false, delegate(Form f)
            {
                Assert.Equal(20, io.module.aiCh);
                Assert.Equal("Single-Ended", Find<Label>(f, "lbSingleEnd").Text);
                Assert.Single(f.Controls.Find("txtAI19", true));
                Assert.Equal(true, OffLineIO.singleEndedSlots[2]);
            });
            io = Module("8017Z", "B202");
            Run(io, false, delegate(Form f)
            {
                Assert.Equal(10, io.module.aiCh);
                Assert.Equal("Differential", Find<Label>(f, "lbSingleEnd").Text);
                // Differential 8017Z has 10 channels, so no txtAI10 exists.
                Assert.Empty(f.Controls.Find("txtAI10", true));
            });
        }

        [Fact]
        public void CJCShownOnlyForThermocouple()
        {
            // Type 0F is a thermocouple, so the CJC temperature is shown; with type 05 the box
            // stays empty.
            CIO io = Module("8018", "B305", "--type", "0F", "--cjc", "27.5");
            Run(io, false, delegate(Form f) { Assert.Equal("27.5 \u00B0C", Find<TextBox>(f, "txtCJC").Text); });
            io = Module("8018", "B305", "--type", "05");
            Run(io, false, delegate(Form f) { Assert.Equal(string.Empty, Find<TextBox>(f, "txtCJC").Text); });
        }

        [Fact]
        public void TemperatureOffsetReachesModuleForTemperatureTypesOnly()
        {
            // 8019 starts every channel at type 0F (a temperature code); channel 1 is then changed
            // to 08, a voltage code, so its offset box is disabled.
            CIO io = Module("8019", "B307", "--inputs", "100,5");
            io.device.typeCode[1] = 0x08;
            Run(io, false, delegate(Form f)
            {
                Assert.False(Find<TextBox>(f, "txtOffset1").Enabled);
                Find<TextBox>(f, "txtOffset0").Text = "2.5";
                Click(f, "btnSetOffset");
                Assert.Equal(2.5f, io.device.offset[0]);
            }, delegate(Form f) { Assert.Equal("102.500", Find<TextBox>(f, "txtAI0").Text); });
        }

        [Fact]
        public void AlarmStateFollowsLimits()
        {
            // Inputs 5, -5, 0 and 1 on channels 0-3; channel 4 reads 0 and keeps its default
            // limits.
            Run(Module("8017", "B202", "--inputs", "5,-5,0,1"), false, delegate(Form f)
            {
                Find<TextBox>(f, "txtHigh0").Text = "4";
                Find<TextBox>(f, "txtLow1").Text = "-4";
                Find<TextBox>(f, "txtHigh2").Text = "1";
                Find<TextBox>(f, "txtLow2").Text = "-1";
                Find<CheckBox>(f, "ckCH3").Checked = false;
            }, delegate(Form f)
            {
                Assert.Equal("High", Find<Label>(f, "lbAlarm0").Text);
                Assert.Equal("Low", Find<Label>(f, "lbAlarm1").Text);
                Assert.Equal("Normal", Find<Label>(f, "lbAlarm2").Text);
                // Channel 3 is disabled, so no alarm state is shown.
                Assert.Equal(string.Empty, Find<Label>(f, "lbAlarm3").Text);
                Assert.Equal("Normal", Find<Label>(f, "lbAlarm4").Text);
            });
        }

        [Fact]
        public void EventLogShowsSavesAndClears()
        {
            string log = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "log_report", "8017.log");
            // Removes the log so that the file read below holds only this run's lines.
            File.Delete(log);
            Run(Module("8017", "B202", "--debug"), false, delegate(Form f)
            {
                ListBox list = Find<ListBox>(f, "lstEvent");
                // With ckLogOption off an event only reaches the status bar, not the list.
                EventCenter.ConfigEvent(0, "Test", "unlogged");
                Assert.Equal("Test==>unlogged", f.Controls.Find("statusBar", true)[0].Text);
                Assert.False(list.Items.Contains("Test==>unlogged"));
                Find<CheckBox>(f, "ckLogOption").Checked = true;
                EventCenter.ConfigEvent(0, "Test", "logged");
                Assert.True(list.Items.Contains("Test==>logged"));
                Click(f, "btnSaveEvent");
                Assert.Contains("Test==>logged", File.ReadAllText(log));
                Click(f, "btnClear");
                Assert.Empty(list.Items);
            });
        }

        [Fact]
        public void LanguageFileSavedAndUsed()
        {
            string folder = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Language");
            Directory.CreateDirectory(folder);
            // Deleting the English file shows that opening the dialog writes it anew.
            File.Delete(Path.Combine(folder, "8017_English.txt"));
            Run(Module("8017", "B202"), false, delegate(Form f) { });
            Assert.Contains("btnExit\tExit", File.ReadAllLines(Path.Combine(folder, "8017_English.txt")));

            // Only two texts are given, so the other controls keep their English text.
            File.WriteAllLines(Path.Combine(folder, "8017_Deutsch.txt"), new string[] { "tbAI\tAnalog", "btnExit\tBeenden" });
            try
            {
                Run(Module("8017", "B202", "--language", "Deutsch"), false, delegate(Form f)
                {
                    Assert.Equal("Configuration;Analog;DO/Alarm;About;", Tabs(f));
                    Assert.Equal("Beenden", Find<Button>(f, "btnExit").Text);
                });
            }
            finally
            {
                // UseLanguage is static and shared with the other tests; it is restored even when
                // a step fails.
                Utility.UseLanguage = "English";
            }
        }

        [Fact]
        public void AboutListsAssemblies()
        {
            Run(Module("8017", "B202"), false, delegate(Form f)
            {
                ListBox about = Find<ListBox>(f, "lstAbout");
                // The first About entry is the plug-in's own assembly; the third is the one that
                // Utility reports.
                Assert.Equal("REMOTE_8KAI.dll Version :1.0.0.0", about.Items[0]);
                Assert.Equal(Utility.assemName + ".dll Version :" + Utility.assemVer, about.Items[2]);
            });
        }
    }
}
