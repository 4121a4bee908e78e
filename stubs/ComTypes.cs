// Stand-in: the 32-bit layouts of the COM, Win32 value and MFC collection types these files name.
using System.Runtime.InteropServices;

namespace PageMaster;

/// <summary>
/// Empty structs that carry only the 32-bit sizes of the COM, Win32 value and MFC collection types.
/// Unlike the real types, they have no fields, methods, smart-pointer reference counting or list
/// operations, so only their byte counts match.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 12)] internal unsafe struct CException { }
[StructLayout(LayoutKind.Sequential, Size = 20)] internal unsafe struct CWordArray { }
[StructLayout(LayoutKind.Sequential, Size = 4)] internal unsafe struct __POSITION { }
[StructLayout(LayoutKind.Sequential, Size = 16)] internal unsafe struct tagVARIANT { }
[StructLayout(LayoutKind.Sequential, Size = 16)] internal unsafe struct _SYSTEMTIME { }
[StructLayout(LayoutKind.Sequential, Size = 16)] internal unsafe struct _GUID { }
[StructLayout(LayoutKind.Sequential, Size = 4)] internal unsafe struct IUnknown { }
[StructLayout(LayoutKind.Sequential, Size = 4)] internal unsafe struct IClassFactory { }
[StructLayout(LayoutKind.Sequential, Size = 16)] internal unsafe struct _com_error { }
[StructLayout(LayoutKind.Sequential, Size = 16)] internal unsafe struct _variant_t { }
[StructLayout(LayoutKind.Sequential, Size = 4)] internal unsafe struct _Connection { }
[StructLayout(LayoutKind.Sequential, Size = 4)] internal unsafe struct _Recordset { }
[StructLayout(LayoutKind.Sequential, Size = 4)] internal unsafe struct Fields { }
[StructLayout(LayoutKind.Sequential, Size = 4)] internal unsafe struct Field { }
[StructLayout(LayoutKind.Sequential, Size = 4)] internal unsafe struct FieldPtr { }
[StructLayout(LayoutKind.Sequential, Size = 4)] internal unsafe struct _ConnectionPtr { }
[StructLayout(LayoutKind.Sequential, Size = 4)] internal unsafe struct _RecordsetPtr { }
[StructLayout(LayoutKind.Sequential, Size = 4)] internal unsafe struct FieldsPtr { }
[StructLayout(LayoutKind.Sequential, Size = 4)] internal unsafe struct iv { }
[StructLayout(LayoutKind.Sequential, Size = 4)] internal unsafe struct ISSCProtector { }
[StructLayout(LayoutKind.Sequential, Size = 28)] internal unsafe struct CPtrList { [StructLayout(LayoutKind.Sequential, Size = 12)] internal struct CNode { } }
[StructLayout(LayoutKind.Sequential, Size = 28)] internal unsafe struct CStringList { [StructLayout(LayoutKind.Sequential, Size = 12)] internal struct CNode { } }
[StructLayout(LayoutKind.Sequential, Size = 4)] internal unsafe struct _bstr_t { [StructLayout(LayoutKind.Sequential, Size = 12)] internal struct Data_t { } }
