// Stand-in for the System.Security.Cryptography.ProtectedData package on .NET Framework: the framework
// (System.Security.dll; under Mono, Mono's DPAPI) holds the types, so this build only forwards to them.
using System.Runtime.CompilerServices;
using System.Security.Cryptography;

[assembly: TypeForwardedTo(typeof(ProtectedData))]
[assembly: TypeForwardedTo(typeof(DataProtectionScope))]
