using System.Reflection;
using System.Runtime.InteropServices;

[assembly: AssemblyTitle("Zalvelor.GuiComponents")]
[assembly: AssemblyProduct("Zalvelor")]
[assembly: AssemblyCopyright("")]
[assembly: ComVisible(false)]
[assembly: AssemblyVersion("2.1.0.0")]
[assembly: AssemblyFileVersion("2.1.0.0")]
