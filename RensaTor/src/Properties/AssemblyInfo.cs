using System.Reflection;
using System.Runtime.InteropServices;

[assembly: AssemblyTitle("RensaTor")]
[assembly: AssemblyDescription("Desktop tool that drives a Bluetooth LE USB dongle.")]
[assembly: AssemblyCompany("Example Devices Inc.")]
[assembly: AssemblyProduct("RensaTor")]
[assembly: AssemblyCopyright("Copyright © Example Devices Inc.")]
[assembly: ComVisible(false)]
