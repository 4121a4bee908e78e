// Stand-in: the 32-bit layouts of the ATL types these files name (CString is a 4-byte pointer).
using System.Runtime.InteropServices;

namespace ATL;

/// <summary>
/// Empty structs that carry only the 32-bit sizes of the ATL types. Unlike ATL, they have no
/// members or behaviour.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 4)] internal unsafe struct CStringT { }
[StructLayout(LayoutKind.Sequential, Size = 4)] internal unsafe struct CSimpleStringT { }
[StructLayout(LayoutKind.Sequential, Size = 260)] internal unsafe struct CA2WEX { }
[StructLayout(LayoutKind.Sequential, Size = 4)] internal unsafe struct CComBSTR { }
[StructLayout(LayoutKind.Sequential, Size = 8)] internal unsafe struct CTime { }
[StructLayout(LayoutKind.Sequential, Size = 8)] internal unsafe struct CTimeSpan { }
[StructLayout(LayoutKind.Sequential, Size = 4)] internal unsafe struct IAtlStringMgr { }
[StructLayout(LayoutKind.Sequential, Size = 12)] internal unsafe struct COleDateTime { internal enum DateTimeStatus { error = -1, valid = 0, invalid = 1, @null = 2 } }
internal unsafe struct _ATL_SAFE_ALLOCA_IMPL { internal struct CAtlSafeAllocBufferManager { [StructLayout(LayoutKind.Sequential, Size = 8)] internal struct CAtlSafeAllocBufferNode { } } }
