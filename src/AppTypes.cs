// The program's application, main frame and COM server classes, sized for their offsets.
using System.Runtime.InteropServices;

namespace PageMaster;

[StructLayout(LayoutKind.Sequential, Size = 16)] internal unsafe struct CFactoryClient { }
[StructLayout(LayoutKind.Sequential, Size = 400)] internal unsafe struct CMainFrame { }
[StructLayout(LayoutKind.Sequential, Size = 32)] internal unsafe struct CPMClient { }
[StructLayout(LayoutKind.Sequential, Size = 512)] internal unsafe struct CPageMasterApp { }
[StructLayout(LayoutKind.Sequential, Size = 4)] internal unsafe struct IPMClient { }
