using System.Reflection;

// The product's version, as the client tool (003) carries it: the CB add-in starts the network folder's
// CBMonitoring.exe only when its file's product version is 8 or more.
[assembly: AssemblyTitle("CBMonitoring")]
[assembly: AssemblyVersion("9.0.0.56")]
