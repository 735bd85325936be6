using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using RensaTor.Bootloader;
using RensaTor.Common;
using RensaTor.Common.Base;
using RensaTor.Framework;
using RensaTor.Stubs.Dongle;
using Xunit;

namespace RensaTor.Tests
{
    /// <summary>
    /// Runs rensator.exe once (as PeerDisplayRun does) with the driver plugin below, which selects
    /// the stand-in BLE 4.2 dongle and the generic profile, scans, and then runs the firmware
    /// update wizard from the profile's Update Firmware button on the stand-in peripherals,
    /// writing what it sees to result.txt.
    /// </summary>
    public class FirmwareUpdateRun : ProgramRun
    {
        public FirmwareUpdateRun()
            : base("ota", typeof(FirmwareUpdateTestDriverPlugin))
        {
            File.WriteAllText(Path.Combine(Install, "data.dir"), Path.Combine(Repo, "tests/RensaTor.Tests/data/ota"));
            Run();
        }
    }

    public class FirmwareUpdateWizardTests : IClassFixture<FirmwareUpdateRun>
    {
        private readonly FirmwareUpdateRun m_run;

        public FirmwareUpdateWizardTests(FirmwareUpdateRun run)
        {
            m_run = run;
        }

        [Fact]
        public void EachUpdateTypeProgramsThePeerAndReportsSuccess()
        {
            m_run.Expect("wizard", "True");
            foreach (string job in new[] { "combined", "app", "stack" })
            {
                m_run.Expect(job + ".report", job == "stack" ? "Update BLE Stack Firmware: Success|Update Application Firmware: Success"
                    : (job == "app" ? "Update Application Firmware: Success" : "Update Stack and Application Firmware: Success"));
                m_run.Expect(job + ".progress", "100");
                m_run.Expect(job + ".peerHoldsRows", "True");
                m_run.Expect(job + ".buttonAfter", "Firmware Update");
            }
        }

        [Fact]
        public void ASecurityKeyWithASymbolKeepsNextDisabled()
        {
            m_run.Expect("key.next", "False True");
        }

        [Fact]
        public void StopAbortsTheUpdateInProgress()
        {
            m_run.Expect("abort.report", "Update Stack and Application Firmware: Fail: Bootloader Aborted [Firmware update failed.]");
            m_run.Expect("abort.rowsBeforeEnd", "True");
        }

        [Fact]
        public void AMissingFileOrAPeerWithoutBootloaderEndsInTheReportsError()
        {
            m_run.Expect("missing.report", "Update Stack and Application Firmware: Fail: Could not find file");
            m_run.Expect("noService.report", "Update Stack and Application Firmware: Fail: Bootloader Service not found on peer device [Firmware update failed.]");
        }
    }

    /// <summary>
    /// Drives the running program on its own thread; UI work goes to the GUI thread. The
    /// profile's classes are internal, so they are reached by reflection.
    /// </summary>
    public class FirmwareUpdateTestDriverPlugin : ProgramDriverPlugin
    {
        public FirmwareUpdateTestDriverPlugin()
            : base("{7C0E4F52-2B8D-4E5A-9A41-3D6F0B1C2E77}", "OtaDriver", "Firmware update driver plugin")
        {
        }
        private string m_data;

        public override void Init(JalriDex framework)
        {
            base.Init(framework);
            m_data = File.ReadAllText(Path.Combine(m_install, "data.dir"));
        }

        private Control m_view;
        private BelmeRixStandInDongle m_dongle;

        protected override void Drive()
        {
            // The target the start asks for; the generic profile's view then fills the window.
            PickTarget("STANDIN2");

            // The stand-in dongle behind the selected target, to read the rows its peer holds.
            Type transport = Type.GetType("RensaTor.HardwareMgr.Targets.Dongle.BelmeRixDongleTransportPlugin, RensaTorHardwareMgrTargetsDongle", true);
            object channels = Get(Get(transport.GetMethod("GetAppPlugin").Invoke(null, null), "m_dongleChannelMgr"), "m_channels");
            m_dongle = ((IEnumerable)Get(channels, "Values")).Cast<object>().Select(c => Get(c, "m_channelImpl")).OfType<BelmeRixStandInDongle>()
                .First(d => d.Name == BelmeRixStandInDongleFactory.GetChannelName(BelmeRixStandInDongleFactory.BLE_4_2_DEVICE_ID));

            WaitFor(() => (m_view = Ui(() => All(m_fmk.Form).FirstOrDefault(c => c.GetType().Name == "CyneRenView"))) != null, 10000);
            object cyneRen = Get(m_view, "m_profile");

            // Scan until both stand-in peripherals are listed.
            Ui(() => ((ToolStripItem)Get(m_view, "m_scanButton")).PerformClick());
            WaitFor(() => Ui(() => ((IEnumerable)Get(cyneRen, "DiscoveredDevices")).Cast<object>().Count()) >= 2, 10000);
            Ui(() => ((ToolStripItem)Get(m_view, "m_scanButton")).PerformClick());
            WaitFor(() => !(bool)Get(cyneRen, "IsScanInProgress"), 5000);

            BelmeRixStandInPeripheral a = m_dongle.Peripherals.First(p => p.Name == "Stand-in Peripheral A");
            string cyacd = Path.Combine(m_data, "tiny.cyacd");
            string cyacd2 = Path.Combine(m_data, "tiny.cyacd2");

            // A peer without the bootloader service (no update reaches its rows).
            Record("noService.report", RunWizard("Stand-in Peripheral B", "m_appStackCombinedRadioBtn", cyacd, null, false));

            // Each update type: the combined image, the application only, the stack and then the application.
            Record("combined.report", RunWizard("Stand-in Peripheral A", "m_appStackCombinedRadioBtn", cyacd, null, false));
            Record("combined.progress", m_progress);
            Record("combined.peerHoldsRows", Holds(a, cyacd));
            Record("combined.buttonAfter", Ui(() => ((ToolStripItem)Get(m_view, "m_firmwareUpdateBtn")).Text.Replace("&", "").Trim()));

            // A file that is gone by the time Update is clicked.
            string gone = Path.Combine(m_install, "gone.cyacd");
            File.Copy(cyacd, gone);
            Record("missing.report", RunWizard("Stand-in Peripheral A", "m_appStackCombinedRadioBtn", gone, null, true));

            // Stop at a quarter of a long update (300 rows, the format of stubs/galnozautils/PROTOCOL.md),
            // clicked once the peer holds 75 rows, with the Log panel near its limit (1 MB) as after
            // a long session, so that it drops its oldest text during the update.
            string longFile = Path.Combine(m_install, "long.cyacd");
            File.WriteAllLines(longFile, new[] { "0A1B2C3D0100" }.Concat(Enumerable.Range(0, 300).Select(r =>
            {
                byte[] rec = new byte[] { 0, (byte)(r >> 8), (byte)r, 0, 128 }.Concat(Enumerable.Range(0, 128).Select(i => (byte)(r * 7 + i))).ToArray();
                return ":" + BitConverter.ToString(rec).Replace("-", "") + ((byte)-rec.Sum(b => b)).ToString("X2");
            })));
            string line = new string('-', 98) + "\r\n";
            int held = ((string)Get(Ui(() => All(m_fmk.Form).First(c => c.GetType().Name == "BelmeRixLogViewer")), "Log")).Length;
            MelreLinUtils.LogMessage(string.Concat(Enumerable.Repeat(line, (1000 * 1024 - held) / line.Length)));
            a.Bootloader.Rows.Clear();
            new Thread(() =>
            {
                if (WaitFor(() => a.Bootloader.Rows.Count >= 75, 20000)) Ui(() => ((Button)Get(m_wizard, "m_cancelButton")).PerformClick());
            }) { IsBackground = true }.Start();
            Record("abort.report", RunWizard("Stand-in Peripheral A", "m_appStackCombinedRadioBtn", longFile, null, false));
            Record("abort.rowsBeforeEnd", a.Bootloader.Rows.Count < 150);

            Record("app.report", RunWizard("Stand-in Peripheral A", "m_appOnlyRadioBtn", cyacd2, null, false));
            Record("app.progress", m_progress);
            Record("app.peerHoldsRows", Holds(a, cyacd2));
            Record("app.buttonAfter", Ui(() => ((ToolStripItem)Get(m_view, "m_firmwareUpdateBtn")).Text.Replace("&", "").Trim()));

            a.Bootloader.Rows.Clear();
            Record("stack.report", RunWizard("Stand-in Peripheral A", "m_appStackRadioBtn", cyacd, cyacd2, false));
            Record("stack.progress", m_progress);
            Record("stack.peerHoldsRows", Holds(a, cyacd) && Holds(a, cyacd2));
            Record("stack.buttonAfter", Ui(() => ((ToolStripItem)Get(m_view, "m_firmwareUpdateBtn")).Text.Replace("&", "").Trim()));

            // A security key typed with a symbol in it (Shift and a top-row digit), then one of hex digits.
            Record("key.next", NextWithKeys("Stand-in Peripheral A", cyacd, "12!456789ABC", "123456789ABC"));
        }

        /// <summary>
        /// Opens the wizard as RunWizard does, picks the combined image and the file, and types each
        /// security key into its field, character by character as key presses bring them, then
        /// leaves the field; returns whether Next was enabled after each key, and cancels.
        /// </summary>
        private string NextWithKeys(string peerName, string file, params string[] keys)
        {
            Form wizard = OpenWizard(peerName);
            List<string> next = new List<string>();
            Ui(() =>
            {
                ((RadioButton)All(wizard).First(c => c.Name == "m_appStackCombinedRadioBtn")).Checked = true;
                ((Button)Get(wizard, "m_nextButton")).PerformClick();
                Control page = All(wizard).First(c => c.GetType().Name == "BelmeRixSelectFirmwareImagePage");
                TextBox path = (TextBox)Get(page, "m_fwFile1PathTxtBox");
                path.Text = file;
                Call(page, "FilePathValidating", path, new CancelEventArgs());
                ((CheckBox)Get(page, "m_securityKeyFieldChkBox")).Checked = true;
                MaskedTextBox box = (MaskedTextBox)Get(page, "m_securityKeyFieldTxtBox");
                foreach (string key in keys)
                {
                    box.Text = string.Empty;
                    box.SelectionStart = 0;
                    foreach (char c in key)
                    {
                        Call(box, "WndProc", Message.Create(box.Handle, 0x0102 /* WM_CHAR */, (IntPtr)c, IntPtr.Zero));
                    }
                    Call(page, "m_securityKeyFieldTxtBox_Validating", box, new CancelEventArgs());
                    next.Add(((Button)Get(wizard, "m_nextButton")).Enabled.ToString());
                }
                ((Button)Get(wizard, "m_cancelButton")).PerformClick();
            });
            WaitFor(() => AnswerDialogs() && Ui(() => wizard.IsDisposed || !wizard.Visible), 5000);
            return string.Join(" ", next);
        }

        /// <summary>
        /// Selects the peer in the discovered devices list and clicks Update Firmware; returns the
        /// wizard that opens (null if none does), also kept in m_wizard.
        /// </summary>
        private Form OpenWizard(string peerName)
        {
            Ui(() =>
            {
                object table = Get(Get(m_view, "m_discoveredDevicesView"), "m_tableView");
                object row = ((IEnumerable)Get(table, "Rows")).Cast<object>()
                    .First(r => Get(r, "Tag") != null && Get(Get(r, "Tag"), "DeviceBdAddr").Equals(m_dongle.Peripherals.First(p => p.Name == peerName).Address));
                table.GetType().GetProperty("CurrentCell").SetValue(table, ((IList)Get(row, "Cells"))[0], null);
            });
            WaitFor(() => Ui(() => ((ToolStripItem)Get(m_view, "m_firmwareUpdateBtn")).Enabled), 5000);
            m_fmk.Form.BeginInvoke(new Action(() => ((ToolStripItem)Get(m_view, "m_firmwareUpdateBtn")).PerformClick()));
            Form previous = m_wizard;
            m_wizard = null;
            WaitFor(() => (m_wizard = Ui(() => Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.GetType().Name == "BelmeRixFirmwareUpdateWizard" && f != previous && f.Visible))) != null, 10000);
            return m_wizard;
        }

        private Form m_wizard;
        private int m_progress;

        /// <summary>
        /// Selects the peer in the discovered devices list, clicks Update Firmware, picks the
        /// update type and the files, clicks Update and waits for the report page; returns the
        /// report's rows (title: result) and closes the wizard.
        /// </summary>
        private string RunWizard(string peerName, string typeButton, string file1, string file2, bool deleteFile1)
        {
            m_message = null;
            OpenWizard(peerName);
            Record("wizard", m_wizard != null);
            if (m_wizard == null) throw new InvalidOperationException("no wizard");
            Form wizard = m_wizard;
            Func<string, Control> control = name => Ui(() => All(wizard).First(c => c.Name == name));

            Ui(() => ((RadioButton)control(typeButton)).Checked = true);
            Ui(() => ((Button)Get(wizard, "m_nextButton")).PerformClick());

            Ui(() =>
            {
                Control page = All(wizard).First(c => c.GetType().Name == "BelmeRixSelectFirmwareImagePage");
                foreach (var box in new[] { Tuple.Create("m_fwFile1PathTxtBox", file1), Tuple.Create("m_fwFile2PathTxtBox", file2) })
                {
                    if (box.Item2 == null) continue;
                    TextBox t = (TextBox)Get(page, box.Item1);
                    t.Text = box.Item2;
                    // What leaving the box does (its Validating and Validated events).
                    Call(page, "FilePathValidating", t, new CancelEventArgs());
                    Call(page, "FilePathValidated", t, EventArgs.Empty);
                }
            });
            if (deleteFile1) File.Delete(file1);
            m_progress = 0;
            Ui(() => ((Button)Get(wizard, "m_nextButton")).PerformClick());

            Control report = null;
            // A failed or stopped update stays on the progress page (Next, Close) once its worker is done.
            object progressPage = Get(Get(wizard, "m_stateMachineMgr"), "m_firmwareUpdatePage");
            WaitFor(() => AnswerDialogs() && (report = Ui(() => All(wizard).FirstOrDefault(c => c.GetType().Name == "BelmeRixFirmwareUpdateReportPage" && c.Visible))) != null
                || Ui(() => ((Button)Get(wizard, "m_cancelButton")).Text == "&Close" && Get(progressPage, "m_worker") == null), 20000);
            if (report == null)
            {
                // Next, once no error message box holds the wizard.
                WaitFor(() => AnswerDialogs() && Ui(() => { ((Button)Get(wizard, "m_nextButton")).PerformClick(); return true; })
                    && (report = Ui(() => All(wizard).FirstOrDefault(c => c.GetType().Name == "BelmeRixFirmwareUpdateReportPage"))) != null, 5000);
            }
            if (report == null)
            {
                Record("page", Ui(() => string.Join(",", All(wizard).Select(c => c.GetType().Name + ":" + c.Text))));
                throw new InvalidOperationException("no report page for " + file1);
            }
            m_progress = Ui(() => ((ProgressBar)Get(progressPage, "m_progressBar")).Value);
            string text = Ui(() => string.Join("|", ((ListView)Get(report, "m_resultsView")).Items.Cast<ListViewItem>()
                .Select(i => i.SubItems[0].Text + ": " + i.SubItems[1].Text)));
            Ui(() => ((Button)Get(wizard, "m_cancelButton")).PerformClick());
            WaitFor(() => AnswerDialogs() && Ui(() => wizard.IsDisposed || !wizard.Visible), 5000);
            if (m_message != null) text += " [" + m_message + "]";
            WaitFor(() => Ui(() => ((ToolStripItem)Get(m_view, "m_firmwareUpdateBtn")).Enabled), 5000);
            // Only the start of the error text (a path follows it).
            return text.Contains("Could not find file") ? text.Substring(0, text.IndexOf("Could not find file") + "Could not find file".Length) : text;
        }

        private string m_message;

        /// <summary>
        /// Enters the stand-in peer's passkey when pairing asks for it, and notes and closes the
        /// message box a failed update shows; always true.
        /// </summary>
        private bool AnswerDialogs()
        {
            Ui(() =>
            {
                foreach (Form box in Application.OpenForms.Cast<Form>().Where(f => f.GetType().Name == "MessageBoxForm" || f.GetType().Name == "CyMessageBox").ToList())
                {
                    if (box.GetType().Name == "MessageBoxForm") m_message = box.Text;
                    box.Close();
                }
                Form passkey = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Text == "Passkey Entry");
                if (passkey != null)
                {
                    All(passkey).OfType<TextBoxBase>().First().Text = "123456";
                    All(passkey).OfType<Button>().First(b => b.Text == "&OK").PerformClick();
                }
            });
            return true;
        }

        private static bool Holds(BelmeRixStandInPeripheral peer, string file)
        {
            bool v2 = file.EndsWith(".cyacd2");
            foreach (string line in File.ReadAllLines(file).Skip(1))
            {
                byte[] b = Enumerable.Range(0, (line.Length - 1) / 2).Select(i => Convert.ToByte(line.Substring(1 + 2 * i, 2), 16)).ToArray();
                uint address = v2 ? (uint)(b[0] << 24 | b[1] << 16 | b[2] << 8 | b[3]) : (uint)(b[0] << 16 | b[1] << 8 | b[2]);
                byte[] data = v2 ? b.Skip(4).Take(b.Length - 5).ToArray() : b.Skip(5).Take(b.Length - 6).ToArray();
                byte[] held;
                if (!peer.Bootloader.Rows.TryGetValue(address, out held) || !held.SequenceEqual(data)) return false;
            }
            return true;
        }
    }
}
