// The program's devices, groups and messages, sized for the raw offsets their code reads.
using System.Runtime.InteropServices;

namespace PageMaster;

[StructLayout(LayoutKind.Sequential, Size = 300)] internal unsafe struct CDevice { }
[StructLayout(LayoutKind.Sequential, Size = 64)] internal unsafe struct CDeviceList { }
[StructLayout(LayoutKind.Sequential, Size = 60)] internal unsafe struct CGroup { }
[StructLayout(LayoutKind.Sequential, Size = 64)] internal unsafe struct CGroupList { }
[StructLayout(LayoutKind.Sequential, Size = 128)] internal unsafe struct CMessage { }
[StructLayout(LayoutKind.Sequential, Size = 64)] internal unsafe struct CPDMList { }
[StructLayout(LayoutKind.Sequential, Size = 64)] internal unsafe struct CPMEXServiceList { }
[StructLayout(LayoutKind.Sequential, Size = 64)] internal unsafe struct DNStru { }
[StructLayout(LayoutKind.Sequential, Size = 140)] internal unsafe struct MessageList { }
[StructLayout(LayoutKind.Sequential, Size = 64)] internal unsafe struct PagerBlob { }
[StructLayout(LayoutKind.Sequential, Size = 40)] internal unsafe struct ServicelistStru { internal int reserved; internal int service_id; }
