using System.Reflection;
using System.Runtime.CompilerServices;
using HandyOutliner;

[assembly: AssemblyTitle(VersionInfo.AssemblyProduct)]
[assembly: AssemblyProduct(VersionInfo.AssemblyProduct)]
[assembly: AssemblyCopyright(VersionInfo.AssemblyCopyright)]
[assembly: AssemblyVersion(VersionInfo.AssemblyVersion)]
[assembly: AssemblyFileVersion(VersionInfo.AssemblyVersion)]
[assembly: InternalsVisibleTo("HandyOutliner.Tests")]
