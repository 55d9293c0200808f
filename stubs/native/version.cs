// Stand-in (plain) for the Windows version resource of the vendor DLLs that the code reads with
// FileVersionInfo: SeaorySDK.dll and the 64-bit JVC PCP21CT64.dll / PCP25CT64.dll (ExtLibrary's
// LibPath, named by the kernel32 stand-in; Cx7000Sdk checks that ProductName starts with the
// model) and SmartComm70.dll (IdpS70Sdk.GetSdkVersion, read from the application folder). Compiled
// by the Makefile with mcs once per file, -define:<file name>; the assembly only carries the
// resource, the calls go to lib<name>.so (Mono skips this file when it loads the library).
using System.Reflection;

[assembly: AssemblyFileVersion("1.0.0.0")]
#if SeaorySDK
[assembly: AssemblyProduct("Seaory SDK stand-in")]
#elif PCP21CT64
[assembly: AssemblyProduct("CX 7000 stand-in")]
#elif PCP25CT64
[assembly: AssemblyProduct("CX 7600 stand-in")]
#elif SmartComm70
[assembly: AssemblyProduct("SMART-70 stand-in")]
#endif
