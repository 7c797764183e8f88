using System.Reflection;
using System.Resources;
using System.Runtime.InteropServices;

[assembly: AssemblyTitle("torvoro")]
[assembly: AssemblyDescription("")]
[assembly: AssemblyProduct("torvoro")]
[assembly: ComVisible(false)]
[assembly: Guid("6f1c2b4e-8d3a-4f57-9b1e-2a7c5d9e0f13")]
// Keep in step with Version in WMAppManifest.xml, which the game shows (Main.appVersion).
[assembly: AssemblyVersion("1.0.0.0")]
[assembly: AssemblyFileVersion("1.0.0.0")]
[assembly: NeutralResourcesLanguageAttribute("en-US")]
