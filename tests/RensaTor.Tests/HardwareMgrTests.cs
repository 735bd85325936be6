using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Threading;
using System.Windows.Forms;
using System.Xml.Linq;
using RensaTor.Common.Base;
using RensaTor.Common.Datatypes;
using RensaTor.Common.Hardware;
using RensaTor.DongleCommunicator;
using RensaTor.Framework;
using RensaTor.HardwareMgr;
using RensaTor.HardwareMgr.Targets.Dongle;
using Xunit;

namespace RensaTor.Tests
{
    /// <summary>
    /// The hardware manager and dongle transport plugins, run by rensator.exe from a copy of the
    /// install folder out/ whose plugin file lists the plugins of conf/rensator.plugins up to the
    /// stand-in dongle plugin, followed by <see cref="HardwareMgrProbePlugin"/>, which prints what
    /// it finds and does.
    /// </summary>
    public class HardwareMgrTests
    {
        private const string STAND_IN_PLUGIN = "RensaTorStandInDonglePlugin.dll";

        private static readonly Dictionary<Process, string> s_installs = new Dictionary<Process, string>();

        // The test assembly may run from a shadow copy; its code base is tests/RensaTor.Tests/bin/.
        private static readonly string TestBin = Path.GetDirectoryName(new Uri(typeof(HardwareMgrTests).Assembly.CodeBase).LocalPath);
        private static readonly string OutDir = Path.GetFullPath(Path.Combine(TestBin, "..", "..", "..", "out"));

        /// <summary>
        /// Copies out/ to a new folder with this assembly in its bin, lets edit change the copied
        /// device filter, starts rensator.exe there with the probe action and the given arguments
        /// and returns the running process.
        /// </summary>
        private static Process Start(string action, Action<XDocument> edit, params string[] args)
        {
            string install = Path.Combine(Path.GetTempPath(), "rensator-hwmgr-" + Guid.NewGuid().ToString("N"));
            foreach (string dir in new[] { "bin", "conf", "dtd" })
            {
                Directory.CreateDirectory(Path.Combine(install, dir));
                foreach (string file in Directory.GetFiles(Path.Combine(OutDir, dir)))
                {
                    File.Copy(file, Path.Combine(install, dir, Path.GetFileName(file)));
                }
            }
            // The probe's assembly with the assemblies it refers to (the framework's type mapper loads them).
            foreach (string file in Directory.GetFiles(TestBin, "xunit.*.dll").Concat(new[] { Path.Combine(TestBin, "RensaTor.Tests.dll") }))
            {
                File.Copy(file, Path.Combine(install, "bin", Path.GetFileName(file)), true);
            }

            if (edit != null)
            {
                string filter = Path.Combine(install, "conf", "rensator_device_filter.xml");
                XDocument doc = XDocument.Load(filter);
                edit(doc);
                doc.Save(filter);
            }

            // The plugins of the program's plugin file up to the stand-in dongle plugin, then the probe.
            XDocument plugins = XDocument.Load(Path.Combine(OutDir, "conf", "rensator.plugins"));
            XElement root = plugins.Root;
            List<XElement> entries = root.Elements().ToList();
            int standIn = entries.FindIndex(e => (string)e.Attribute("assembly") == STAND_IN_PLUGIN);
            Assert.True(standIn >= 0, "the stand-in dongle plugin is listed");
            foreach (XElement entry in entries.Skip(standIn + 1))
            {
                entry.Remove();
            }
            root.Add(new XElement(root.Name.Namespace + "plugin",
                new XAttribute("assembly", "RensaTor.Tests.dll"),
                new XAttribute("classname", typeof(HardwareMgrProbePlugin).FullName)));
            string pluginFile = Path.Combine(install, "conf", "hwmgrtest.plugins");
            plugins.Save(pluginFile);

            string exe = Path.Combine(install, "bin", "rensator.exe");
            string quoted = String.Join(" ", new[] { "-nographics", "-f", pluginFile }.Concat(args).Select(a => "\"" + a + "\""));
            bool mono = Type.GetType("Mono.Runtime") != null;
            ProcessStartInfo info = mono
                ? new ProcessStartInfo("mono", "\"" + exe + "\" " + quoted)
                : new ProcessStartInfo(exe, quoted);
            info.UseShellExecute = false;
            info.RedirectStandardOutput = true;
            info.EnvironmentVariables["RENSATOR_PROBE"] = action;
            info.EnvironmentVariables["MONO_IOMAP"] = "all";
            Process p = Process.Start(info);
            s_installs[p] = install;
            return p;
        }

        /// <summary>Waits for the run to end and returns all it wrote.</summary>
        private static string Output(Process p)
        {
            using (p)
            {
                System.Threading.Tasks.Task<string> output = p.StandardOutput.ReadToEndAsync();
                if (!p.WaitForExit(120000))
                {
                    p.Kill();
                    p.WaitForExit();
                }
                Directory.Delete(s_installs[p], true);
                Assert.True(p.HasExited && output.Wait(10000), "rensator.exe did not end");
                return output.Result;
            }
        }

        /// <summary>The probe's lines of an output (without their "PROBE|" prefix).</summary>
        private static List<string> ProbeLines(string output)
        {
            return output.Split('\n')
                .Where(l => l.StartsWith("PROBE|"))
                .Select(l => l.Substring("PROBE|".Length).TrimEnd('\r'))
                .ToList();
        }

        private static List<string> Probe(Process p)
        {
            return ProbeLines(Output(p));
        }

        private static List<string> Run(string action, Action<XDocument> edit, params string[] args)
        {
            return Probe(Start(action, edit, args));
        }

        private static List<string> Targets(List<string> lines)
        {
            return lines.Where(l => l.StartsWith("TARGET|")).ToList();
        }

        /// <summary>Sets the minimum firmware version of the given device id in the filter.</summary>
        private static Action<XDocument> MinimumFirmware(uint deviceId, string minimum)
        {
            return doc =>
            {
                XElement firmware = doc.Descendants().Single(e => e.Name.LocalName == "Firmware" && (string)e.Attribute("DeviceId") == deviceId.ToString()
                    && (string)e.Parent.Attribute("Name") == "BLE Dongle");
                firmware.Descendants().Single(e => e.Attribute("Minimum") != null).SetAttributeValue("Minimum", minimum);
            };
        }

        [Fact]
        public void StandInDonglesAreTargetsAfterStart()
        {
            string output = Output(Start("", null));
            List<string> targets = Targets(ProbeLines(output));

            // The plugins load without a message.
            Assert.DoesNotContain("Warning: ", output);
            Assert.DoesNotContain("Error: ", output);
            Assert.Equal(3, targets.Count);
            Assert.Contains(targets, t => t.StartsWith("TARGET|BelmeRixDongleTarget|BLE 4.1 stand-in dongle (STANDIN1)|"));
            Assert.Contains(targets, t => t.StartsWith("TARGET|BelmeRixDongleTarget|BLE 4.2 stand-in dongle (STANDIN2)|"));
            Assert.Contains(targets, t => t.StartsWith("TARGET|BelmeRixDongleTarget|BLE 4.1 stand-in dongle (STANDIN3)|"));
        }

        [Fact]
        public void SelectingATargetAcquiresItsChannelAndReleasingFreesIt()
        {
            List<string> lines = Run("select", null);

            Assert.Equal(new[]
            {
                "CHANGED|new=BLE 4.1 stand-in dongle (STANDIN1)|old=",
                "SELECT|ok=True|selected=True|acquired=True",
                "CHANGED|new=|old=BLE 4.1 stand-in dongle (STANDIN1)",
                "RELEASE|ok=True|selected=False|acquired=False",
            }, lines.Where(l => !l.StartsWith("TARGET|")));
        }

        [Fact]
        public void FirmwareOlderThanTheMinimumIsReportedAndDisableDongleFilterSkipsTheCheck()
        {
            Process filtered = Start("", MinimumFirmware(1, "9.0.0.0"));
            Process unfiltered = Start("", MinimumFirmware(1, "9.0.0.0"), "-.disableDongleFilter");
            List<string> targets = Targets(Probe(filtered));
            List<string> unfilteredTargets = Targets(Probe(unfiltered));

            string old = targets.Single(t => t.Contains("(STANDIN1)"));
            Assert.StartsWith("TARGET|BelmeRixUnsupportedDongleTarget|BLE 4.1 stand-in dongle (STANDIN1)|", old);
            Assert.Contains("Dongle is not supported by tool", old);
            Assert.Contains(targets, t => t.StartsWith("TARGET|BelmeRixDongleTarget|BLE 4.2 stand-in dongle (STANDIN2)|"));

            // Without the filter no firmware minimum applies, and the description is the generic one.
            Assert.Equal(3, unfilteredTargets.Count(t => t.StartsWith("TARGET|BelmeRixDongleTarget|") && t.EndsWith("|Generic dongle to be used for prototyping")));
        }

        [Fact]
        public void SetCmdLogLevelChoosesWhatTheCommandLogShows()
        {
            Process none = Start("log", null, "-.setCmdLogLevel", "0");
            Process outOfRange = Start("log", null, "-.setCmdLogLevel", "7");
            Process all = Start("log", null, "-.setCmdLogLevel", "3");
            Process repeated = Start("log", null, "-.setCmdLogLevel", "0", "-.setCmdLogLevel", "3");
            string noneLog = Output(none);
            string typicalLog = Output(outOfRange);
            string allLog = Output(all);
            string repeatedLog = Output(repeated);

            // Command log entries carry a time stamp; at level 3 the raw frames follow them, the
            // requests starting with their header bytes 43 59.
            Regex entry = new Regex(@"\[\d\d:\d\d:\d\d:\d\d\d\] : ");
            Assert.False(entry.IsMatch(noneLog));
            Assert.True(entry.IsMatch(typicalLog));
            Assert.DoesNotContain("43 59 ", typicalLog);
            Assert.Contains("43 59 ", allLog);
            // A flag given twice is no error; the last level counts.
            Assert.Contains("43 59 ", repeatedLog);
        }

        [Fact]
        public void DisableHostRequestTimeoutKeepsUnansweredRequestsWaiting()
        {
            Process timeouts = Start("timeout", null);
            Process noTimeouts = Start("timeout", null, "-.disableHostRequestTimeout");
            List<string> withTimeouts = Probe(timeouts);
            List<string> withoutTimeouts = Probe(noTimeouts);

            Assert.Contains(withTimeouts, l => l.StartsWith("TIMEOUT|sent=True|result=error:"));
            Assert.Contains("TIMEOUT|sent=True|result=none", withoutTimeouts);
        }

        [Fact]
        public void TheProfilesCommunicatorTalksToTheSelectedTarget()
        {
            List<string> lines = Run("session", null);

            // Init, scan, connect and discovery reach the selected stand-in dongle and come back.
            Assert.Equal(new[]
            {
                "SESSION|select=True|active=True",
                "SESSION|init=OK",
                "SESSION|scan=Stand-in Peripheral A",
                "SESSION|connect=OK",
                "SESSION|services=True",
            }, lines.Where(l => l.StartsWith("SESSION|")));
        }
    }

    /// <summary>
    /// A plugin listed after the hardware plugins by the tests above: after the plugins are loaded
    /// it prints every target, then does what RENSATOR_PROBE asks, and closes the window at the
    /// first idle.
    /// </summary>
    public class HardwareMgrProbePlugin : IBelmeRixPlugin
    {
        private static readonly Guid GUID = new Guid("{6B0C3E2A-5D41-4F7B-9E1C-2A8D7F4B3C10}");
        private readonly BelmeRixPluginInfo m_pluginInfo;
        private JalriDex m_framework;

        public HardwareMgrProbePlugin()
        {
            m_pluginInfo = new BelmeRixPluginInfo(GetType(), GUID, new Version(1, 0), "Hardware manager probe", "RensaTor", "Test probe");
        }

        public BelmeRixPluginInfo PluginInfo
        {
            get { return m_pluginInfo; }
        }

        public void Init(JalriDex framework)
        {
            m_framework = framework;

            // As the host emulator's log does: the dongle plugin's command log is on, so the
            // dongles' probing is logged at the level given on the command line.
            if (Environment.GetEnvironmentVariable("RENSATOR_PROBE") == "log")
            {
                BelmeRixDongleTransportPlugin.GetAppPlugin().UpdateTextLogger(true);
            }
        }

        private static void Print(string line)
        {
            Console.WriteLine("PROBE|" + line);
        }

        private static string Name(IBelmeRixTransportTarget target)
        {
            return target == null ? "" : target.DisplayName;
        }

        public void PostPluginsLoadedInit()
        {
            LanneRio hwm = LanneRioPlugin.GetAppPlugin().HardwareMgr;
            IBelmeRixTransportTarget first = null;
            foreach (IBelmeRixChannelMgr channelMgr in hwm.ChannelManagers)
            {
                foreach (IBelmeRixTransportChannel channel in channelMgr.Channels)
                {
                    foreach (IBelmeRixTransportTarget target in channel.Targets)
                    {
                        Print("TARGET|" + target.GetType().Name + "|" + target.DisplayName + "|" + target.Description.Replace(Environment.NewLine, " "));
                        if (first == null && target is IBelmeRixDongleTarget)
                        {
                            first = target;
                        }
                    }
                }
            }

            switch (Environment.GetEnvironmentVariable("RENSATOR_PROBE"))
            {
                case "select":
                    if (first == null)
                    {
                        Print("SELECT|no dongle target");
                        break;
                    }
                    hwm.TargetChanged += (s, e) => Print("CHANGED|new=" + Name(e.NewTarget) + "|old=" + Name(e.OldTarget));
                    CyErr err = hwm.SelectTarget(first);
                    Print("SELECT|ok=" + err.IsOk + "|selected=" + (hwm.SelectedTarget == first) + "|acquired=" + first.Channel.IsAcquired);
                    err = hwm.ReleaseTarget();
                    Print("RELEASE|ok=" + err.IsOk + "|selected=" + (hwm.SelectedTarget != null) + "|acquired=" + first.Channel.IsAcquired);
                    break;

                case "timeout":
                    ProbeTimeout(hwm);
                    break;

                case "session":
                    ProbeSession(hwm, first);
                    break;
            }

            // The command log is written from the window's message loop; give it two seconds.
            System.Windows.Forms.Timer close = new System.Windows.Forms.Timer();
            close.Interval = Environment.GetEnvironmentVariable("RENSATOR_PROBE") == "log" ? 2000 : 1;
            close.Tick += (s, e) =>
            {
                close.Stop();
                m_framework.Form.Close();
            };
            close.Start();
        }

        /// <summary>
        /// Sends GetFirmwareVersion with the hardware manager's communicator on a channel that never
        /// answers, and prints how the request ended after the command's timeout (5 s) and a margin.
        /// </summary>
        private static void ProbeTimeout(LanneRio hwm)
        {
            ISolviTra communicator = hwm.GetCommunicator<ISolviTra>();
            SilentChannel channel = new SilentChannel();
            channel.AcquireChannel();
            communicator.StartSession(channel, channel);

            string result = "none";
            communicator.GetFirmwareVersion<object>(channel, new BelmeRixCmdGetFirmwareVersion(), (r, err) =>
            {
                if (err.IsNotOK)
                {
                    result = "error:" + err.Message;
                }
            }, null, false);

            Thread.Sleep(7000);
            Print("TIMEOUT|sent=" + channel.Sent + "|result=" + result);
        }

        /// <summary>
        /// Selects the target and, as the generic profile does, takes the transport manager's
        /// communicator for the profile's protocol version, starts its session on the target's
        /// channel and runs init, scan, connect and service discovery through it.
        /// </summary>
        private static void ProbeSession(LanneRio hwm, IBelmeRixTransportTarget target)
        {
            CyErr err = hwm.SelectTarget(target);
            ISolviTra communicator = BelmeRixTransportMgrPlugin.GetAppPlugin().TransportMgr.GetCommunicator<ISolviTra>(SolviTraFactory.PROTOCOL_VERSION_1_2);
            SilentChannel client = new SilentChannel();
            communicator.StartSession(client, target.Channel as IBelmeRixDongleChannel);
            Print("SESSION|select=" + err.IsOk + "|active=" + communicator.IsSessionActive);

            // The result is taken from the final, completed pass, which must reach the callback.
            string init = "none";
            communicator.InitializeBleStack<object>(client, new BelmeRixCmdInitBleStack(), (r, e) => { if (r.IsRequestCompleted) { init = e.IsOK ? "OK" : e.Message; } }, null, true);
            Print("SESSION|init=" + init);

            BelmeRixBdAddr peer = null;
            ManualResetEvent found = new ManualResetEvent(false);
            communicator.StartScan<object>(client, new BelmeRixCmdStartScan(), (r, e) =>
            {
                if (e.IsOK && r.IsValueValid)
                {
                    foreach (BelmeRixScanProgressResultRsp.Record record in r.Value.Records)
                    {
                        if (peer == null && System.Text.Encoding.UTF8.GetString(record.EventData).Contains("Stand-in Peripheral A"))
                        {
                            peer = record.PeerBdAddr;
                            found.Set();
                        }
                    }
                }
            }, null, false);
            Print("SESSION|scan=" + (found.WaitOne(10000) ? "Stand-in Peripheral A" : "none"));
            communicator.StopScan<object>(client, new BelmeRixCmdStopScan(), (r, e) => { }, null, true);

            BelmeRixConnectionCompleteRsp connection = null;
            string connect = "none";
            communicator.EstablishConnection<object>(client, new BelmeRixCmdEstablishConnection(peer), (r, e) =>
            {
                connect = e.IsOK ? "OK" : e.Message;
                if (e.IsOK && r.IsValueValid)
                {
                    connection = r.Value;
                }
            }, null, true);
            Print("SESSION|connect=" + connect);

            int services = 0;
            communicator.DiscoverAllPrimaryServices<object>(client, new BelmeRixCmdDiscoverAllPrimaryServices(new BelmeRixWord(connection.ConnectionHandle)), (r, e) =>
            {
                if (e.IsOK && r.IsValueValid)
                {
                    services += r.Value.PrimaryServices.Count();
                }
            }, null, true);
            Print("SESSION|services=" + (services > 0));
            communicator.StopSession();
        }

        public CyClosingResult Closing()
        {
            return CyClosingResult.CanClose;
        }

        public void Closed()
        {
        }

        /// <summary>
        /// A dongle channel whose dongle takes every request and answers none.
        /// </summary>
        private class SilentChannel : IBelmeRixDongleChannel, ISolviTraClient
        {
            private bool m_acquired;

            public bool Sent { get; private set; }

            public event EventHandler<BelmeRixDongleChannelDataReceivedEventArgs> OnDataReceived;

            public CyErr SendData(BelmeRixDonglePacket packet)
            {
                Sent = true;
                return CyErr.OK;
            }

            public void RegisterForChannelClosingEvent(object client, Action<IBelmeRixDongleChannel> cb)
            {
            }

            public void UnRegisterForChannelClosingEvent(object client)
            {
            }

            public string Name
            {
                get { return "SILENT"; }
            }

            public bool IsAcquired
            {
                get { return m_acquired; }
            }

            public IBelmeRixChannelMgr ChannelMgr
            {
                get { return null; }
            }

            public IEnumerable<IBelmeRixTransportTarget> Targets
            {
                get { return new IBelmeRixTransportTarget[0]; }
            }

            public bool EnumerateDevices()
            {
                return true;
            }

            public CyErr AcquireChannel()
            {
                m_acquired = true;
                return CyErr.OK;
            }

            public CyErr UnAcquireChannel()
            {
                m_acquired = false;
                return CyErr.OK;
            }

            public void ChannelClosingCb(IBelmeRixDongleChannel channel)
            {
            }

            public void Dispose()
            {
            }
        }
    }
}
