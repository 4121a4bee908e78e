// Stand-in: the Xtreme Toolkit report control and the MAPI folder and address book, opaque, only what these files call.
using System.Runtime.InteropServices;

namespace PageMaster;

[StructLayout(LayoutKind.Sequential, Size = 84)] internal unsafe struct CXTPReportControl { }
[StructLayout(LayoutKind.Sequential, Size = 4)] internal unsafe struct IMAPIFolder { }
[StructLayout(LayoutKind.Sequential, Size = 4)] internal unsafe struct IAddrBook { }
[StructLayout(LayoutKind.Sequential, Size = 4)] internal unsafe struct CXTPReportColumn { }
[StructLayout(LayoutKind.Sequential, Size = 24)] internal unsafe struct XTP_NM_REPORTRECORDITEM { }
