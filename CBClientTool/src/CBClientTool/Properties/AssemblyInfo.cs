using System.Reflection;

// The client tool's version: CBClientTool.Version gives 900056, the version the CB network install
// (CBCommonCodes.cClientTool) expects of an installed client tool.
[assembly: AssemblyTitle("CBClientTool")]
[assembly: AssemblyVersion("9.0.0.56")]
