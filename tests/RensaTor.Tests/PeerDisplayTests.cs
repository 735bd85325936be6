/*
 * Runs the program once for the whole test class: PeerDisplayRun hands the driver plugin type to
 * ProgramRun and calls Run, and xUnit shares that fixture with every PeerDisplayTests test, each
 * of which only compares recorded keys through Expect and Value. Inside the program, Drive picks
 * the dongle, connects to peripheral A and finds its tab, then runs the jobs in a fixed order.
 * Each job leaves state the next one needs: a discovered attribute table, closed message boxes,
 * peer B connected with its notifications on. The program's internal members are reached by name
 * through Get and Call.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using RensaTor.Automation;
using RensaTor.Common.Base;
using RensaTor.Framework;
using Xunit;

namespace RensaTor.Tests
{
    /// <summary>
    /// Runs rensator.exe once (mono, MONO_IOMAP=all, the display of xvfb-run) with the plugins of
    /// the install folder and the driver plugin below. The driver picks the stand-in BLE 4.2
    /// dongle in the start dialog, scans and connects to stand-in peripheral A through the host
    /// emulator's automation interface, and then works the peer display's tab the way a user does
    /// (buttons, menus, the send-command and connection-details tabs), writing what it sees to
    /// result.txt. Each test checks the lines of one job.
    /// </summary>
    public class PeerDisplayRun : ProgramRun
    {
        /// <summary>
        /// The constructor does the whole program run; as a class fixture it is built once, before
        /// the first test of PeerDisplayTests.
        /// </summary>
        public PeerDisplayRun()
            : base("peer", typeof(PeerDisplayTestDriverPlugin))
        {
            Run();
        }
    }

    public class PeerDisplayTests : IClassFixture<PeerDisplayRun>
    {
        private readonly PeerDisplayRun m_run;

        /// <summary>
        /// xUnit passes in the shared fixture, so every test reads the same recorded results.
        /// </summary>
        public PeerDisplayTests(PeerDisplayRun run)
        {
            m_run = run;
        }

        [Fact]
        public void DiscoverAllAttributesFillsTheTableAndTheViewsShowIt()
        {
            // Peripheral A: 5 primary services, 8 characteristics, 4 CCCDs.
            m_run.Expect("discover.services", "5");
            m_run.Expect("discover.characteristics", "8");
            m_run.Expect("discover.cccds", "4");
            // The flat view shows one row per attribute, so its row count must equal the attribute
            // count recorded by DiscoverJob.
            m_run.Expect("discover.flatRows", m_run.Value("discover.attributes"));
            // The categorized list's top level holds one header row per service.
            m_run.Expect("discover.categorizedRows", m_run.Value("discover.services"));
            m_run.Expect("discover.firstHeader", "Primary Service Declaration: Generic Access");
            // After Collapse All, no header row may still be expanded.
            m_run.Expect("discover.collapsedExpanded", "0");
            // After Expand All, every header row counted in DiscoverJob must be expanded.
            m_run.Expect("discover.expandedAfterExpandAll", m_run.Value("discover.headerRows"));
            m_run.Expect("stop.ended", "True");
            // Clearing empties both the controller's attribute table and the view's rows.
            m_run.Expect("clear.attributes", "0");
            m_run.Expect("clear.rows", "0");
        }

        [Fact]
        public void AttributeDetailsReadAndWriteCharacteristicsAndDescriptors()
        {
            // The written value is read back from the model and the read answer from the details
            // text box; both must be the bytes AB:CD.
            m_run.Expect("details.writtenValue", "AB:CD");
            m_run.Expect("details.readValue", "AB:CD");
            // 01:00 is the value written to the descriptor just before it is read.
            m_run.Expect("details.cccdRead", "01:00");
            // Hex turns a single byte 0x64 into the text "64".
            m_run.Expect("readAll.battery", "64");
            m_run.Expect("readAll.descriptorsRead", "True");
        }

        [Fact]
        public void NotificationsOfThePeerAppearInTheTable()
        {
            m_run.Expect("notify.enabledNotifications", "True");
            m_run.Expect("notify.stoppedAfterDisable", "True");
        }

        [Fact]
        public void SendCommandPagesRunAndShowTheirResult()
        {
            // An empty value means every page that was sent, other than the two exempt ones,
            // showed a status text.
            m_run.Expect("send.pagesWithoutResult", "");
            m_run.Expect("send.readValue", "AB:CD");
            // 0x0030 is 48, and 48 connection-interval units of 1.25 ms give 60 ms.
            m_run.Expect("send.gapInterval", "0x0030 (60 ms)");
        }

        [Fact]
        public void L2CapChannelCarriesDataCreditsAndFiles()
        {
            // Value gives null for a key that was never recorded; the ?? "" turns that into a
            // failed assertion that carries the run's description, instead of an exception.
            Assert.True((m_run.Value("l2cap.noPsm") ?? "").Contains("PSM not registered"), m_run.Describe());
            // The registered PSMs are listed in order and joined with "|".
            m_run.Expect("l2cap.registered", "PSM = 0x0080|PSM = 0x0082");
            m_run.Expect("l2cap.afterUnregister", "PSM = 0x0080");
            // TakeMessageBox records the box's title, then its text.
            m_run.Expect("l2cap.refused", "Failed To Add L2CAP Channel|Remote Psm Not Available");
            m_run.Expect("l2cap.added", "1");
            m_run.Expect("l2cap.echo", "01:02:03");
            m_run.Expect("l2cap.fileEcho", "True");
            m_run.Expect("l2cap.saved", "True");
            // Records whether the first channel's auto credits are on, then its credit value,
            // joined with "|".
            m_run.Expect("l2cap.firstAutoCredit", "True|5");
            m_run.Expect("l2cap.removed", "0");
        }

        [Fact]
        public void NotificationsOfASecondPeerReachItsTable()
        {
            m_run.Expect("secondPeer.notifications", "True");
        }

        [Fact]
        public void TwoConnectedPeersEachGetOnlyTheirOwnNotifications()
        {
            m_run.Expect("twoPeers.aHasFff1", "True");
            m_run.Expect("twoPeers.aHasHeartRate", "False");
            // B's notified handles, sorted and joined, must equal the single heart-rate handle, so
            // B was notified of that handle and of no other.
            m_run.Expect("twoPeers.bNotified", m_run.Value("twoPeers.bHeartRate"));
            m_run.Expect("twoPeers.terminateEndsShown", "True");
            m_run.Expect("twoPeers.bStillNotifies", "True");
        }

        [Fact]
        public void AttributeTableExportsToCsv()
        {
            m_run.Expect("csv.header", "Handle,UUID,UUID Description,Value");
            // One CSV line per attribute; CsvJob subtracts the header line before recording.
            m_run.Expect("csv.lines", m_run.Value("discover.attributes"));
        }

        [Fact]
        public void ConnectionDetailsShowParametersAndDataLengthUpdates()
        {
            // These are the texts of the child nodes under the first root of the
            // connection-details tree.
            m_run.Expect("details.tree", "Connection Parameters|Data Length Settings");
            m_run.Expect("send.gapInterval", "0x0030 (60 ms)");
            m_run.Expect("dle.maxTxOctets", "200");
        }
    }

    /// <summary>
    /// Drives the running program on its own thread, as a script does; UI work goes to the GUI
    /// thread. The peer display's classes are internal, so they are reached by reflection.
    /// </summary>
    public class PeerDisplayTestDriverPlugin : ProgramDriverPlugin
    {
        public PeerDisplayTestDriverPlugin()
            : base("{1B3F6C2E-5A44-4C1D-8E0B-7D2A4F9C3E11}", "PeerDriver", "Peer display driver plugin")
        {
        }

        /// <summary>
        /// Null gives an empty string; otherwise each byte becomes two uppercase hex digits joined
        /// by colons, so {0xAB, 0xCD} gives "AB:CD" and an empty array also gives "".
        /// </summary>
        private static string Hex(byte[] data)
        {
            return data == null ? "" : string.Join(":", data.Select(b => b.ToString("X2")));
        }

        protected override void Drive()
        {
            // Target and profile: the start dialog asks for the dongle (with no script attached);
            // the user picks the BLE 4.2 dongle and connects. Until the dialog closes its modal
            // loop keeps the main window disabled, and a disabled button does not click.
            IBelmeRixAutoHostEmulator he = HostEmulatorAutomation();
            // The target list from PickTarget is recorded, joined with " ; ".
            Record("targets", string.Join(" ; ", PickTarget("BLE 4.2")));
            IBelmeRixAutoProfile profile = null;
            // The wait assigns profile as a side effect and records whether a profile was selected
            // within 20 seconds.
            Record("selectProfile", WaitFor(() => (profile = he.ProfileMgr.SelectedProfile) != null, 20000));
            IBelmeRixAutoGenericGapCentralGattClientProfile gp = profile.AsGenericGapCentralGattClientProfile;
            Check(gp.StartScan(), "scan");
            IBelmeRixAutoPeerBleDevice peer = null;
            // Scanning runs until peripheral A appears by name or 10 seconds pass; the scan is
            // stopped either way.
            WaitFor(() => (peer = gp.PeerBleDevices.FirstOrDefault(d => d.DeviceName == "Stand-in Peripheral A")) != null, 10000);
            gp.StopScan();
            IBelmeRixAutoConnectedBleDevice connected;
            Check(gp.EstablishConnectionWithPeerBleDevice(new BelmeRixEstablishConnectionInfo(peer), out connected), "connect");

            // The peer's tab.
            Control peripheral = null;
            // The peer's tab is found by its type name, because the type is internal; the search
            // runs through Ui.
            WaitFor(() => (peripheral = Ui(() => All(m_fmk.Form).FirstOrDefault(c => c.GetType().Name == "BelmeRixPeripheral"))) != null, 10000);
            Record("peripheral", peripheral != null);
            // The tab's controller and its GATT database are private members read by name; the
            // jobs poll the database for the end of discovery.
            object controller = Get(peripheral, "m_controller");
            object gattDb = Get(controller, "Pvt_GattDB");

            // The order matters: DiscoverJob leaves the table filled for DetailsJob, NotifyJob and
            // SendCommandJob, and the message boxes left by the send-command pages are closed
            // before the connection-details and CSV jobs use the main window.
            DiscoverJob(peripheral, controller, gattDb);
            DetailsJob(peripheral, controller, gattDb);
            NotifyJob(peripheral, controller, gattDb);
            SendCommandJob(peripheral, controller, gattDb);
            CloseMessageBoxes();
            ConnectionDetailsJob(peripheral, controller);
            CsvJob(controller);
            CloseMessageBoxes();
            L2CapJob(peripheral, controller);
            // SecondPeerJob leaves peer B connected with notifications on and returns its tab,
            // which TwoPeersJob then runs against.
            TwoPeersJob(gp, SecondPeerJob(gp, peripheral));
        }

        /// <summary>Clicks a button that opens a modal dialog, and gives the dialog.</summary>
        private Form OpenDialog(Func<ToolStripItem> item, string dialog)
        {
            // The click is queued with BeginInvoke so the driver thread does not wait on the modal
            // loop that the click opens; the dialog is then polled for in OpenForms.
            m_fmk.Form.BeginInvoke(new Action(() => item().PerformClick()));
            Form dlg = null;
            // This returns null when no form of the given type name opens within 5 seconds.
            WaitFor(() => (dlg = Ui(() => Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.GetType().Name == dialog))) != null, 5000);
            return dlg;
        }

        private ToolStripItem ToolbarButton(string text)
        {
            // Searches every tool strip in the main window; First throws when no item has the
            // text.
            return All(m_fmk.Form).OfType<ToolStrip>().SelectMany(t => t.Items.Cast<ToolStripItem>()).First(i => i.Text == text);
        }

        /// <summary>The text of the message box shown over the main window, which is then closed.</summary>
        private string TakeMessageBox()
        {
            Form box = null;
            // A modal box disables the main window and other earlier forms, so the last open form
            // that is enabled, other than the main window, is the box on top.
            WaitFor(() => (box = Ui(() => Application.OpenForms.Cast<Form>().LastOrDefault(f => f != m_fmk.Form && f.Enabled))) != null, 5000);
            if (box == null) return null;
            // Mono's message box draws its text itself rather than in a label.
            string text = Ui(() => box.Text + "|" + (box.GetType().Name == "MessageBoxForm" ? Get(box, "msgbox_text")
                : string.Join("|", All(box).Where(c => !(c is Button)).Select(c => c.Text).Where(t => !string.IsNullOrEmpty(t)))));
            // The box is closed with its accept button, or with its first button when it has none.
            Ui(() => ((Button)(box.AcceptButton ?? All(box).OfType<Button>().First())).PerformClick());
            return text;
        }

        /// <summary>
        /// The errors the peer answers (a read that needs authentication, the send-command pages
        /// run with their default values) are shown in message boxes; each keeps the main window
        /// disabled until the user presses OK on it, the last one (the only one enabled) first.
        /// </summary>
        private void CloseMessageBoxes()
        {
            // Each pass closes the top enabled box, which enables the one under it, until no box
            // is left or 20 seconds pass.
            WaitFor(() =>
            {
                Form box = Ui(() => Application.OpenForms.Cast<Form>().LastOrDefault(f => f != m_fmk.Form && f.Enabled));
                if (box != null)
                    Ui(() => ((Button)box.AcceptButton).PerformClick());
                return box == null;
            }, 20000);
        }

        private IEnumerable<IBelmeRixAutoBleAttr> Attributes(object controller)
        {
            // ToList takes a snapshot, so callers enumerate a list of their own while the program
            // goes on changing its table.
            return ((IEnumerable<IBelmeRixAutoBleAttr>)Get(controller, "AttributeTable")).ToList();
        }

        private IBelmeRixAutoBleAttr ValueOf(object controller, ushort uuid)
        {
            // A characteristic is matched when its value's UUID text contains the four hex digits,
            // for example 0xFFF1 gives "FFF1"; the result is the value attribute, not the
            // declaration, and First throws when nothing matches.
            return Attributes(controller).OfType<IBelmeRixAutoBleCharacteristic>()
                .First(c => c.CharacteristicValue.UUID.ToString().ToUpperInvariant().Contains(uuid.ToString("X4"))).CharacteristicValue;
        }

        private int Rows(Control peripheral)
        {
            // Counts the rows of the table control inside the attribute table view.
            return Ui(() => ((ICollection)Get(Get(Get(peripheral, "m_attributeTableView"), "m_tableView"), "Rows")).Count);
        }

        private void Show(Control control)
        {
            Ui(() =>
            {
                // Walks up the parent chain and selects every TabPage it passes in its TabControl,
                // so a page nested in several tab controls ends up visible.
                for (Control c = control; c != null; c = c.Parent)
                {
                    if (c is TabPage) ((TabControl)c.Parent).SelectedTab = (TabPage)c;
                }
            });
        }

        private void Click(Control peripheral, string field)
        {
            // The field holds a toolbar item of the peer's tab, and it is clicked through Ui.
            Ui(() => ((ToolStripItem)Get(peripheral, field)).PerformClick());
        }

        private void DiscoverJob(Control peripheral, object controller, object gattDb)
        {
            Click(peripheral, "m_discoverAllAttributesButton");
            // Discovery runs in the background; the job waits up to 20 seconds for the database to
            // report it complete.
            WaitFor(() => (bool)Get(gattDb, "IsAllAttributesDiscovered"), 20000);
            // The pause gives the view time to take in the discovered attributes before its rows
            // are counted.
            Thread.Sleep(500);
            List<IBelmeRixAutoBleAttr> attrs = Attributes(controller).ToList();
            Record("discover.attributes", attrs.Count);
            Record("discover.services", attrs.OfType<IBelmeRixAutoBlePrimaryService>().Count());
            Record("discover.characteristics", attrs.OfType<IBelmeRixAutoBleCharacteristic>().Count());
            // 0x2902 is the Bluetooth Client Characteristic Configuration descriptor UUID.
            Record("discover.cccds", attrs.OfType<IBelmeRixAutoBleCharacteristicDescriptor>().Count(d => d.UUID.ToString().ToUpperInvariant().Contains("2902")));
            // After a discovery the view shows the categorized list.
            Record("discover.categorizedRows", Rows(peripheral));
            // The header text is the third cell (index 2) of the categorized view's first row.
            Record("discover.firstHeader", Ui(() => Get(((IEnumerable)Get(((IEnumerable)Get(Get(Get(peripheral, "m_attributeTableView"), "m_tableView"), "Rows")).Cast<object>().First(), "Cells")).Cast<object>().ElementAt(2), "Text")));
            ComboBox combo = Ui(() => ((ToolStripComboBox)Get(peripheral, "m_viewProviderComboBox")).ComboBox);
            // Counts the header rows whose Expanded flag is set, read again each time the function
            // runs.
            Func<int> expandedHeaders = () => Ui(() => ((IEnumerable)Get(Get(Get(peripheral, "m_attributeTableView"), "m_tableView"), "Rows")).Cast<object>()
                .Count(r => r.GetType().Name.EndsWith("HeaderRow") && (bool)Get(r, "Expanded")));
            Record("discover.headerRows", Ui(() => ((IEnumerable)Get(Get(Get(peripheral, "m_attributeTableView"), "m_tableView"), "Rows")).Cast<object>().Count(r => r.GetType().Name.EndsWith("HeaderRow"))));
            Click(peripheral, "m_attributesViewCollapseAllButton");
            Record("discover.collapsedExpanded", expandedHeaders());
            Click(peripheral, "m_attributesViewExpandAllButton");
            Record("discover.expandedAfterExpandAll", expandedHeaders());
            // Selecting the first entry of the view combo gives the list counted as
            // discover.flatRows.
            Ui(() => combo.SelectedIndex = 0);
            Thread.Sleep(300);
            Record("discover.flatRows", Rows(peripheral));

            // GATT stop while a discovery runs: the discovery ends and the button offers discovery again.
            Click(peripheral, "m_attributesViewerClearButton");
            // With discovery started by the first click, the second click on the same button stops
            // it.
            Click(peripheral, "m_discoverAllAttributesButton");
            Click(peripheral, "m_discoverAllAttributesButton");
            // The stop counts as ended once the tab no longer reports a command in progress within
            // 10 seconds.
            bool ended = WaitFor(() => !(bool)Get(peripheral, "CommandExecutionInProgress"), 10000);
            Record("stop.ended", ended);

            Click(peripheral, "m_attributesViewerClearButton");
            Thread.Sleep(300);
            Record("clear.attributes", Attributes(controller).Count());
            Record("clear.rows", Rows(peripheral));

            // The table stays filled for the other jobs.
            Click(peripheral, "m_discoverAllAttributesButton");
            WaitFor(() => (bool)Get(gattDb, "IsAllAttributesDiscovered"), 20000);
            Thread.Sleep(500);
        }

        private void DetailsJob(Control peripheral, object controller, object gattDb)
        {
            object details = Get(peripheral, "m_attributeDetailsView");
            // The user opens the attributes tab and its details tab (buttons of a hidden tab do not click).
            Show((Control)details);
            // The value attribute of characteristic 0xFFF1 is loaded into the details view, as
            // selecting it in the table would do.
            IBelmeRixAutoBleAttr value = ValueOf(controller, 0xFFF1);
            Ui(() => Call(details, "UpdateView", value));
            Ui(() => ((TextBox)Get(details, "m_valueTextBox")).Text = "AB:CD");
            Ui(() => ((Button)Get(details, "m_writeButton")).PerformClick());
            Thread.Sleep(500);
            // Emptying the box first means the wait below succeeds only once the read's answer has
            // been written into it.
            Ui(() => ((TextBox)Get(details, "m_valueTextBox")).Text = "");
            Ui(() => ((Button)Get(details, "m_readButton")).PerformClick());
            // The value is already AB:CD from the write; the read's answer shows in the text box.
            WaitFor(() => Ui(() => ((TextBox)Get(details, "m_valueTextBox")).Text) == "AB:CD", 5000);
            // The written value is taken from the model's attribute, not from the text box.
            Record("details.writtenValue", Hex(ValueOf(controller, 0xFFF1).Value));
            Record("details.readValue", Ui(() => ((TextBox)Get(details, "m_valueTextBox")).Text));

            // The CCCD is taken from the descriptors of the characteristic whose value handle is
            // the one just written.
            IBelmeRixAutoBleAttr cccd = Attributes(controller).OfType<IBelmeRixAutoBleCharacteristic>()
                .First(c => c.CharacteristicValue.Handle == value.Handle).Descriptors.First(d => d.UUID.ToString().ToUpperInvariant().Contains("2902"));
            Ui(() => Call(details, "UpdateView", cccd));
            // 01:00 is the little-endian CCCD value 0x0001.
            Ui(() => ((TextBox)Get(details, "m_valueTextBox")).Text = "01:00");
            Ui(() => ((Button)Get(details, "m_writeButton")).PerformClick());
            Thread.Sleep(500);
            Ui(() => ((Button)Get(details, "m_readButton")).PerformClick());
            Thread.Sleep(500);
            // The read result is taken from a fresh snapshot of the table, found by the
            // descriptor's handle.
            Record("details.cccdRead", Hex(Attributes(controller).First(a => a.Handle == cccd.Handle).Value));
            // Writing 00:00 sets the CCCD back to zero before NotifyJob.
            Ui(() => ((TextBox)Get(details, "m_valueTextBox")).Text = "00:00");
            Ui(() => ((Button)Get(details, "m_writeButton")).PerformClick());
            Thread.Sleep(500);

            // Read all characteristic values and all descriptors (the split button's menu).
            Click(peripheral, "m_attributesViewerClearButton");
            Click(peripheral, "m_discoverAllAttributesButton");
            WaitFor(() => (bool)Get(gattDb, "IsAllAttributesDiscovered"), 20000);
            Thread.Sleep(500);
            ToolStripSplitButton readAll = (ToolStripSplitButton)Get(peripheral, "m_readAllValues");
            // The split button's first menu item reads every characteristic value and the second
            // every descriptor; they are chosen by index.
            Ui(() => readAll.DropDownItems[0].PerformClick());
            WaitFor(() => Hex(ValueOf(controller, 0x2A19).Value) == "64", 5000);
            Record("readAll.battery", Hex(ValueOf(controller, 0x2A19).Value));
            Ui(() => readAll.DropDownItems[1].PerformClick());
            // Passes once every descriptor in the table has a non-empty value, or after 5 seconds.
            WaitFor(() => Attributes(controller).OfType<IBelmeRixAutoBleCharacteristicDescriptor>().All(d => d.Value != null && d.Value.Length > 0), 5000);
            Record("readAll.descriptorsRead", Attributes(controller).OfType<IBelmeRixAutoBleCharacteristicDescriptor>().All(d => d.Value != null && d.Value.Length > 0));
        }

        /// <summary>
        /// The count of NOTIFICATION changes seen by OnAttributeValueChanged; it is raised with
        /// Interlocked from the program's thread, and SecondPeerJob sets it back to zero.
        /// </summary>
        private int m_notifications;

        /// <summary>The handles each tracked peer's table was notified of (TwoPeersJob).</summary>
        private readonly Dictionary<object, HashSet<ushort>> m_notified = new Dictionary<object, HashSet<ushort>>();

        /// <summary>
        /// Handler for the controller's AttributeValueChanged event, attached by reflection. For
        /// each modified attribute whose change type is NOTIFICATION, it raises the count and, when
        /// the sender is a controller tracked in m_notified, adds the attribute's handle to that
        /// controller's set.
        /// </summary>
        private void OnAttributeValueChanged(object sender, EventArgs e)
        {
            foreach (object ca in (IEnumerable)Get(e, "ModifiedAttributes"))
            {
                object type = Get(ca, "ChangeType");
                // The enum type is internal, so its NOTIFICATION member is parsed from the runtime
                // type and compared by number.
                if (Convert.ToInt32(type) == Convert.ToInt32(Enum.Parse(type.GetType(), "NOTIFICATION")))
                {
                    Interlocked.Increment(ref m_notifications);
                    HashSet<ushort> handles;
                    // TwoPeersJob adds and reads the sets under the same lock, because this
                    // handler runs on the program's thread.
                    lock (m_notified)
                        if (m_notified.TryGetValue(sender, out handles))
                            handles.Add(((IBelmeRixAutoBleAttr)Get(ca, "Attribute")).Handle);
                }
            }
        }

        private void NotifyJob(Control peripheral, object controller, object gattDb)
        {
            EventInfo ev = controller.GetType().GetEvent("AttributeValueChanged");
            // Binds the private handler method to this instance with the event's own delegate
            // type.
            Delegate handler = Delegate.CreateDelegate(ev.EventHandlerType, this, GetType().GetMethod("OnAttributeValueChanged", BindingFlags.Instance | BindingFlags.NonPublic));
            ev.AddEventHandler(controller, handler);
            Click(peripheral, "m_enableAllNotifications");
            // More than three notifications within 5 seconds count as notifications being on.
            bool got = WaitFor(() => m_notifications > 3, 5000);
            Record("notify.enabledNotifications", got);
            Click(peripheral, "m_disableNotificationsBtn");
            // A one-second pause lets notifications already on their way arrive; the count must
            // then stay the same over the next second.
            Thread.Sleep(1000);
            int after = m_notifications;
            Thread.Sleep(1000);
            Record("notify.stoppedAfterDisable", m_notifications == after);
            // Only this handler is removed; the handlers added later for peers A and B stay
            // attached.
            ev.RemoveEventHandler(controller, handler);
        }

        private void SendCommandJob(Control peripheral, object controller, object gattDb)
        {
            object view = Get(peripheral, "m_sendCommandView");
            TreeView tree = (TreeView)Get(view, "m_commandTree");
            // The page names are collected from the command tree through Ui, depth first.
            List<string> pages = Ui(() => Pages(tree.Nodes).ToList());
            List<string> silent = new List<string>();
            foreach (string page in pages)
            {
                // These two pages are skipped here and sent after the loop, with a real handle and
                // value.
                if (page == "Write Characteristic Value" || page == "Read Characteristic Value")
                    continue;
                Ui(() => Call(view, "SelectPage", page));
                // The send button's click handler is called directly, with the default values of
                // the selected page.
                Ui(() => Call(view, "m_sendButton_Click", null, EventArgs.Empty));
                // A page is listed as silent when no status text appears within 5 seconds; the two
                // GAP and MTU pages make the condition true at once and are never listed.
                if (!WaitFor(() => !string.IsNullOrEmpty(Ui(() => (string)Get(view, "StatusText"))) || page == "Update Connection Parameters" || page == "Exchange GATT MTU", 5000))
                    silent.Add(page);
                Thread.Sleep(200);
            }
            Record("send.pagesWithoutResult", string.Join("|", silent));
            // Discover All Characteristic Descriptors over the whole handle range entered every
            // attribute as a descriptor; the table is discovered again.
            Click(peripheral, "m_attributesViewerClearButton");
            Click(peripheral, "m_discoverAllAttributesButton");
            WaitFor(() => (bool)Get(gattDb, "IsAllAttributesDiscovered"), 20000);
            Thread.Sleep(500);

            ushort handle = ValueOf(controller, 0xFFF1).Handle;
            Ui(() => Call(view, "SelectPage", "Write Characteristic Value"));
            // The handle of characteristic 0xFFF1's value is put into the page's property bag.
            Ui(() => ((CyPropBag)Call(view, "get_SelectedPage")).SetPropertyValue("Attribute Handle", handle));
            // The list type is loaded from the profile assembly by name and closed over byte; with
            // throwOnError true, a missing type throws here.
            Type list = Type.GetType("RensaTor.Profiles.GenericProfile.ConfigurationProvider.BelmeRixClonableList`1, RensaTorProfilesGenericProfile", true).MakeGenericType(typeof(byte));
            Ui(() => ((CyPropBag)Call(view, "get_SelectedPage")).SetPropertyValue("Value", Activator.CreateInstance(list, new List<byte> { 0xAB, 0xCD })));
            Ui(() => Call(view, "m_sendButton_Click", null, EventArgs.Empty));
            Thread.Sleep(500);
            Ui(() => Call(view, "SelectPage", "Read Characteristic Value"));
            Ui(() => ((CyPropBag)Call(view, "get_SelectedPage")).SetPropertyValue("Attribute Handle", handle));
            Ui(() => Call(view, "m_sendButton_Click", null, EventArgs.Empty));
            // The read is checked through the model's value for 0xFFF1, which must become AB:CD.
            WaitFor(() => Hex(ValueOf(controller, 0xFFF1).Value) == "AB:CD", 5000);
            Record("send.readValue", Hex(ValueOf(controller, 0xFFF1).Value));

            // GAP: the connection parameters view follows the update.
            Ui(() => Call(view, "SelectPage", "Update Connection Parameters"));
            CyPropBag gap = Ui(() => (CyPropBag)Call(view, "get_SelectedPage"));
            // The minimum 0x0028 (40 units, 50 ms) and maximum 0x0030 (48 units, 60 ms) are sent,
            // and the view is expected to show the maximum.
            Ui(() => gap.SetPropertyValue("Connection Interval Minimum", (ushort)0x0028));
            Ui(() => gap.SetPropertyValue("Connection Interval Maximum", (ushort)0x0030));
            Ui(() => Call(view, "m_sendButton_Click", null, EventArgs.Empty));
            // The connection parameters view is found in the peer's connection-details tree.
            object paramsView = ParametersView(peripheral, "BelmeRixConnectionParametersView");
            WaitFor(() => Ui(() => (string)Call(paramsView, "GetValue", "Connection Interval")) == "0x0030 (60 ms)", 5000);
            Record("send.gapInterval", Ui(() => (string)Call(paramsView, "GetValue", "Connection Interval")));
        }

        /// <summary>
        /// Yields the InsensitiveName of every node whose Tag type name ends in "Page", depth
        /// first, with each parent before its children.
        /// </summary>
        private static IEnumerable<string> Pages(TreeNodeCollection nodes)
        {
            foreach (TreeNode node in nodes)
            {
                if (node.Tag != null && node.Tag.GetType().Name.EndsWith("Page"))
                    yield return (string)Get(node.Tag, "InsensitiveName");
                foreach (string p in Pages(node.Nodes)) yield return p;
            }
        }

        /// <summary>
        /// Returns null when the tab has no connection-details view; otherwise returns the view of
        /// the given type name from under the first root of its tree, and First throws when no node
        /// has such a view.
        /// </summary>
        private object ParametersView(Control peripheral, string typeName)
        {
            return Ui(() => All(peripheral).FirstOrDefault(c => c.GetType().Name == "BelmeRixConnectionDetailsView"))
                is Control details
                ? Ui(() => ((TreeView)All(details).First(c => c is TreeView)).Nodes[0].Nodes.Cast<TreeNode>()
                    .Select(n => Get(Get(n, "NodeControl"), "View")).First(v => v.GetType().Name == typeName))
                : null;
        }

        private void ConnectionDetailsJob(Control peripheral, object controller)
        {
            Control details = Ui(() => All(peripheral).FirstOrDefault(c => c.GetType().Name == "BelmeRixConnectionDetailsView"));
            // The tree's section names are recorded in order, joined with "|".
            Record("details.tree", Ui(() => string.Join("|", ((TreeView)All(details).First(c => c is TreeView)).Nodes[0].Nodes.Cast<TreeNode>().Select(n => n.Text))));
            object dle = ParametersView(peripheral, "BelmeRixDleSettingsView");
            // Max TX Octets is set to 200, and the view's first button sends it.
            Ui(() => ((NumericUpDown)Get(dle, "m_maxTxOctets")).Value = 200);
            Ui(() => All((Control)dle).OfType<Button>().First().PerformClick());
            // The view shows the value once the data length update has come back, within 5
            // seconds.
            WaitFor(() => Ui(() => (string)Call(dle, "GetValue", "Max TX Octets")) == "200", 5000);
            Record("dle.maxTxOctets", Ui(() => (string)Call(dle, "GetValue", "Max TX Octets")));
        }

        private void L2CapJob(Control peripheral, object controller)
        {
            // No PSM registered yet: adding a channel shows the error.
            m_fmk.Form.BeginInvoke(new Action(() => ((ToolStripItem)Get(peripheral, "m_tsbAddNewChannel")).PerformClick()));
            // TakeMessageBox waits for the error box, records it and closes it.
            Record("l2cap.noPsm", TakeMessageBox());
            // The profile's Manage PSMs dialog registers two PSMs and unregisters the second.
            Form psms = OpenDialog(() => ToolbarButton("Manage PSMs"), "BelmeRixManagePsmsDlg");
            foreach (int psm in new[] { 0x80, 0x82 })
            {
                // PSMs 0x80 and 0x82 are each registered with a watermark of 2.
                Ui(() => ((NumericUpDown)Get(psms, "m_psmUpDown")).Value = psm);
                Ui(() => ((NumericUpDown)Get(psms, "m_watermarkUpDown")).Value = 2);
                Ui(() => ((Button)Get(psms, "m_registerBtn")).PerformClick());
            }
            ListBox list = (ListBox)Get(psms, "m_psmListBox");
            Record("l2cap.registered", Ui(() => string.Join("|", list.Items.Cast<object>().Select(i => list.GetItemText(i)))));
            // Index 1 is 0x0082, the second PSM registered, so only 0x0080 should remain.
            Ui(() => list.SelectedIndex = 1);
            Ui(() => ((Button)Get(psms, "m_unregisterBtn")).PerformClick());
            Record("l2cap.afterUnregister", Ui(() => string.Join("|", list.Items.Cast<object>().Select(i => list.GetItemText(i)))));
            // The dialog is closed with its cancel button.
            Ui(() => ((Button)psms.CancelButton).PerformClick());

            // Add L2CAP Channel asks for the local and the remote PSM; the peer refuses 0x0090.
            Func<ToolStripItem> add = () => (ToolStripItem)Get(peripheral, "m_tsbAddNewChannel");
            Form dlg = OpenDialog(add, "BelmeRixL2CapPsmDlg");
            // Peripheral A refuses remote PSM 0x90, so this attempt ends in an error box.
            Ui(() => ((NumericUpDown)Get(dlg, "m_remotePsmUpDown")).Value = 0x90);
            Ui(() => ((Button)dlg.AcceptButton).PerformClick());
            Record("l2cap.refused", TakeMessageBox());
            dlg = OpenDialog(add, "BelmeRixL2CapPsmDlg");
            Ui(() => ((NumericUpDown)Get(dlg, "m_remotePsmUpDown")).Value = 0x80);
            Ui(() => ((Button)dlg.AcceptButton).PerformClick());
            // One channel to PSM 0x80 must appear in the controller within 5 seconds.
            WaitFor(() => ((IEnumerable)Get(controller, "L2CapChannels")).Cast<object>().Count() == 1, 5000);
            List<object> channels = ((IEnumerable)Get(controller, "L2CapChannels")).Cast<object>().ToList();
            Record("l2cap.added", channels.Count);
            object channel = channels.First();
            // The channel id ties the file operations below to this channel.
            ushort cid = (ushort)Get(Get(channel, "ChannelInfo"), "ChannelID");
            object view = Get(peripheral, "m_l2capChannelsView");
            Show((Control)view);
            // The channel is selected through the property's setter, since the property is not
            // public.
            Ui(() => Call(view, "set_SelectedL2CapChannel", channel));
            Ui(() => Call(Get(view, "m_transmitDataTxtBox"), "SetHexByteStream", new byte[] { 1, 2, 3 }));
            Ui(() => ((Button)Get(view, "m_sendDataBtn")).PerformClick());
            WaitFor(() => Hex((byte[])Get(channel, "ReceivedData")) == "01:02:03", 5000);
            Record("l2cap.echo", Hex((byte[])Get(channel, "ReceivedData")));
            // Two credits are sent on the channel.
            Ui(() => Call(view, "SendCredit", channel, (ushort)2));

            string file = Path.Combine(m_install, "send.bin");
            File.WriteAllBytes(file, new byte[] { 0x10, 0x20, 0x30, 0x40 });
            Type ioType = Type.GetType("RensaTor.Profiles.GenericProfile.Model.BelmeRixL2CapFileIoInfo, RensaTorProfilesGenericProfile", true);
            Type kind = ioType.GetNestedType("IoType");
            // The clear handler runs before the file is sent; the echo check below compares the
            // whole ReceivedData with the file's four bytes.
            Ui(() => Call(view, "m_clearBtn_Click", null, EventArgs.Empty));
            Type commands = Type.GetType("RensaTor.Profiles.PeerDisplays.Generic.TelbeVo+Commands, RensaTorProfilesPeerDisplaysGeneric", true);
            BelmeRixCommandID fileOp = (BelmeRixCommandID)commands.GetField("L2CapFileOperation").GetValue(null);
            // The file operation command is raised with the channel id, the file path and
            // SEND_FILE, as the view's menu would raise it.
            Ui(() => m_fmk.RaiseCommand(fileOp, view, new BelmeRixCommandClickedEventArgs(fileOp, Activator.CreateInstance(ioType, cid, file, Enum.Parse(kind, "SEND_FILE")))));
            bool echoed = WaitFor(() => Hex((byte[])Get(channel, "ReceivedData")) == "10:20:30:40", 5000);
            Record("l2cap.fileEcho", echoed);
            string saved = Path.Combine(m_install, "received.bin");
            // SAVE_TO_FILE writes the channel's received data to the file, which must then hold
            // exactly the echoed bytes.
            Ui(() => m_fmk.RaiseCommand(fileOp, view, new BelmeRixCommandClickedEventArgs(fileOp, Activator.CreateInstance(ioType, cid, saved, Enum.Parse(kind, "SAVE_TO_FILE")))));
            Record("l2cap.saved", File.Exists(saved) && Hex(File.ReadAllBytes(saved)) == "10:20:30:40");

            // The first channel's auto credits stay as set when a second channel connects.
            Ui(() => ((CheckBox)Get(view, "m_autoCreditChkBox")).Checked = true);
            Ui(() => ((NumericUpDown)Get(view, "m_autoCreditNumBox")).Value = 5);
            dlg = OpenDialog(add, "BelmeRixL2CapPsmDlg");
            Ui(() => ((NumericUpDown)Get(dlg, "m_remotePsmUpDown")).Value = 0x80);
            Ui(() => ((Button)dlg.AcceptButton).PerformClick());
            // The second connection shows as a second row in the channel table.
            WaitFor(() => Ui(() => ((IEnumerable)Get(Get(view, "m_tableView"), "Rows")).Cast<object>().Count()) == 2, 5000);
            Record("l2cap.firstAutoCredit", Ui(() => Get(channel, "AutoSendCreditsWhenLow") + "|" + Get(channel, "AutoSendCreditValue")));

            // The selected channel is removed, then the one left is selected and removed, leaving
            // no channels.
            Click(peripheral, "m_tsbRemoveChannel");
            WaitFor(() => ((IEnumerable)Get(controller, "L2CapChannels")).Cast<object>().Count() == 1, 5000);
            Ui(() => Call(view, "set_SelectedL2CapChannel", ((IEnumerable)Get(controller, "L2CapChannels")).Cast<object>().Single()));
            Click(peripheral, "m_tsbRemoveChannel");
            WaitFor(() => !((IEnumerable)Get(controller, "L2CapChannels")).Cast<object>().Any(), 5000);
            Record("l2cap.removed", ((IEnumerable)Get(controller, "L2CapChannels")).Cast<object>().Count());
        }

        /// <summary>
        /// The Terminate Connection button closes A's tab; then peer B's notifications reach B's table.
        /// </summary>
        private Control SecondPeerJob(IBelmeRixAutoGenericGapCentralGattClientProfile gp, Control first)
        {
            // The user goes back to the device list and ends the connection there.
            Ui(() =>
            {
                // Climbs from A's tab to the enclosing TabControl and selects its first page, the
                // device list.
                Control c = first;
                while (!(c is TabControl)) c = c.Parent;
                ((TabControl)c).SelectedIndex = 0;
            });
            Ui(() => ToolbarButton("Terminate Connection").PerformClick());
            // A's tab must leave the main window within 10 seconds after the connection ends.
            WaitFor(() => Ui(() => !All(m_fmk.Form).Contains(first)), 10000);
            // Passing A's old tab keeps ConnectAndDiscover from picking it, in case it is still in
            // the window.
            Control peripheral = ConnectAndDiscover(gp, "B", first);
            object controller = Get(peripheral, "m_controller");
            // Set back to zero, so the check below counts only B's notifications.
            m_notifications = 0;
            EventInfo ev = controller.GetType().GetEvent("AttributeValueChanged");
            // This handler stays attached, so TwoPeersJob keeps seeing B's notifications.
            ev.AddEventHandler(controller, Delegate.CreateDelegate(ev.EventHandlerType, this, GetType().GetMethod("OnAttributeValueChanged", BindingFlags.Instance | BindingFlags.NonPublic)));
            Click(peripheral, "m_enableAllNotifications");
            // More than two notifications within 5 seconds count as a pass.
            Record("secondPeer.notifications", WaitFor(() => m_notifications > 2, 5000));
            return peripheral;
        }

        /// <summary>Scans for stand-in peripheral A or B, connects, and discovers its attributes in its new tab.</summary>
        private Control ConnectAndDiscover(IBelmeRixAutoGenericGapCentralGattClientProfile gp, string name, Control other)
        {
            Check(gp.StartScan(), "scan" + name);
            IBelmeRixAutoPeerBleDevice peer = null;
            WaitFor(() => (peer = gp.PeerBleDevices.FirstOrDefault(d => d.DeviceName == "Stand-in Peripheral " + name)) != null, 10000);
            gp.StopScan();
            IBelmeRixAutoConnectedBleDevice connected;
            Check(gp.EstablishConnectionWithPeerBleDevice(new BelmeRixEstablishConnectionInfo(peer), out connected), "connect" + name);
            Control peripheral = null;
            // The new tab is the peer tab that is not other, so an existing tab is never returned.
            WaitFor(() => (peripheral = Ui(() => All(m_fmk.Form).FirstOrDefault(c => c.GetType().Name == "BelmeRixPeripheral" && c != other))) != null, 10000);
            object controller = Get(peripheral, "m_controller");
            Click(peripheral, "m_discoverAllAttributesButton");
            // The GATT database is read from the controller again, because this is a different
            // peer.
            WaitFor(() => (bool)Get(Get(controller, "Pvt_GattDB"), "IsAllAttributesDiscovered"), 20000);
            Thread.Sleep(500);
            return peripheral;
        }

        /// <summary>
        /// B stays connected with its notifications on, and A connects again: each peer's
        /// notifications reach its own table and not the other's. Then Terminate Connection on A's
        /// tab ends A alone.
        /// </summary>
        private void TwoPeersJob(IBelmeRixAutoGenericGapCentralGattClientProfile gp, Control second)
        {
            Control peripheral = ConnectAndDiscover(gp, "A", second);
            object controller = Get(peripheral, "m_controller"), controllerB = Get(second, "m_controller");
            lock (m_notified)
            {
                // Handles are tracked only for these two controllers; notifications from other
                // senders are counted but not recorded.
                m_notified[controller] = new HashSet<ushort>();
                m_notified[controllerB] = new HashSet<ushort>();
            }
            // B's table is listened to since SecondPeerJob.
            EventInfo ev = controller.GetType().GetEvent("AttributeValueChanged");
            ev.AddEventHandler(controller, Delegate.CreateDelegate(ev.EventHandlerType, this, GetType().GetMethod("OnAttributeValueChanged", BindingFlags.Instance | BindingFlags.NonPublic)));
            Click(peripheral, "m_enableAllNotifications");
            // 0xFFF1 is looked up in A's table and 0x2A37, the heart-rate characteristic, in B's.
            ushort fff1 = ValueOf(controller, 0xFFF1).Handle, heartRate = ValueOf(controllerB, 0x2A37).Handle;
            // The wait passes once A has been notified of 0xFFF1 and B of the heart-rate handle,
            // under the same lock the handler uses.
            WaitFor(() => { lock (m_notified) return m_notified[controller].Contains(fff1) && m_notified[controllerB].Contains(heartRate); }, 5000);
            // One more second collects any stray notifications before the sets are recorded.
            Thread.Sleep(1000);
            lock (m_notified)
            {
                Record("twoPeers.aHasFff1", m_notified[controller].Contains(fff1));
                Record("twoPeers.aHasHeartRate", m_notified[controller].Contains(heartRate));
                // B's handles are sorted and joined, so the test can require exactly the
                // heart-rate handle.
                Record("twoPeers.bNotified", string.Join("|", m_notified[controllerB].OrderBy(h => h)));
                Record("twoPeers.bHeartRate", heartRate);
                // Emptying B's set means the last check sees only notifications that come after
                // A's connection ends.
                m_notified[controllerB].Clear();
            }

            // A's tab is shown: the toolbar's Terminate Connection ends A, and B stays connected.
            Ui(() => ToolbarButton("Terminate Connection").PerformClick());
            // Waits until either tab leaves the window, then records whether exactly A's tab is
            // gone.
            WaitFor(() => Ui(() => !All(m_fmk.Form).Contains(peripheral) || !All(m_fmk.Form).Contains(second)), 10000);
            Record("twoPeers.terminateEndsShown", Ui(() => !All(m_fmk.Form).Contains(peripheral) && All(m_fmk.Form).Contains(second)));
            Record("twoPeers.bStillNotifies", WaitFor(() => { lock (m_notified) return m_notified[controllerB].Contains(heartRate); }, 5000));
        }

        private void CsvJob(object controller)
        {
            string csv = Path.Combine(m_install, "table.csv");
            Type commands = Type.GetType("RensaTor.Profiles.PeerDisplays.Generic.TelbeVo+Commands, RensaTorProfilesPeerDisplaysGeneric", true);
            BelmeRixCommandID export = (BelmeRixCommandID)commands.GetField("ExportAttributeTable").GetValue(null);
            // The export command is raised with the CSV path as its argument.
            Ui(() => m_fmk.RaiseCommand(export, null, new BelmeRixCommandClickedEventArgs(export, csv)));
            // A missing file gives no lines, so the header is recorded as null and the count as 0.
            string[] lines = File.Exists(csv) ? File.ReadAllLines(csv) : new string[0];
            Record("csv.header", lines.FirstOrDefault());
            // Math.Max keeps the count at 0 when there is no header line to subtract.
            Record("csv.lines", Math.Max(0, lines.Length - 1));
        }
    }
}
