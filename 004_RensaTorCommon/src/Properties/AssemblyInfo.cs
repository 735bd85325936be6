using System.Reflection;

// CyApp.AppVersion, the tool version that dongles and kits are checked against, is this assembly's version.
[assembly: AssemblyVersion("1.0.0.0")]
