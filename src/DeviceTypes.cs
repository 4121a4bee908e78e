// The program's devices, groups and messages, sized for the raw offsets their code reads.
// CDevice: +4 name (CString), +8 the CDeviceList that holds it, +276 its groups (CPtrList*), +296 its call
//   counter, +320 the changed flag.
// CDeviceList: a CPtrList of devices at 0, +28 the device view, +36 the no-rebuild flag, +44 the view mode,
//   +52 the filter text (CString). The device view (raw, 12 bytes): +0 its report control, +4 the local
//   group, +8 the global group.
// CGroup: +44 and +48 GUID string lists (CStringList*), +52 its devices, +56 its groups (CPtrList*).
// CGroupList, CPDMList, CPMEXServiceList: a CPtrList at 0; CPMEXServiceList +32 the lowest free service id.
// CMessage: +84..+100 numbers, +104 text, +108, +112 name, +116 (CStrings).
using System.Runtime.InteropServices;

namespace PageMaster;

[StructLayout(LayoutKind.Sequential, Size = 324)] internal unsafe struct CDevice { }
[StructLayout(LayoutKind.Sequential, Size = 64)] internal unsafe struct CDeviceList { }
[StructLayout(LayoutKind.Sequential, Size = 60)] internal unsafe struct CGroup { }
[StructLayout(LayoutKind.Sequential, Size = 64)] internal unsafe struct CGroupList { }
[StructLayout(LayoutKind.Sequential, Size = 128)] internal unsafe struct CMessage { }
[StructLayout(LayoutKind.Sequential, Size = 64)] internal unsafe struct CPDMList { }
[StructLayout(LayoutKind.Sequential, Size = 64)] internal unsafe struct CPMEXServiceList { }
[StructLayout(LayoutKind.Sequential, Size = 64)] internal unsafe struct DNStru { }
[StructLayout(LayoutKind.Sequential, Size = 140)] internal unsafe struct MessageList { }
[StructLayout(LayoutKind.Sequential, Size = 56)] internal unsafe struct PagerBlob { }
[StructLayout(LayoutKind.Sequential, Size = 40)] internal unsafe struct ServicelistStru { internal int reserved; internal int service_id; }
