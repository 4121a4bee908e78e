// Stand-in: the 32-bit layouts of the MFC, Win32, COM and outside-control types these files name.
using System.Runtime.InteropServices;

namespace PageMaster;

/// <summary>
/// Each struct here keeps only its byte size, with no fields, constructors or methods, unlike the
/// MFC classes and Win32 structures of the same names; their contents are reached by offset, as
/// GetClientRect does when it writes a tagRECT as four ints by index instead of through left, top,
/// right and bottom.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 4)] internal unsafe struct CArchive { }
[StructLayout(LayoutKind.Sequential, Size = 8)] internal unsafe struct CBitmap { }
[StructLayout(LayoutKind.Sequential, Size = 8)] internal unsafe struct CBrush { }
[StructLayout(LayoutKind.Sequential, Size = 84)] internal unsafe struct CButton { }
[StructLayout(LayoutKind.Sequential, Size = 84)] internal unsafe struct CComboBox { }
[StructLayout(LayoutKind.Sequential, Size = 16)] internal unsafe struct CDC { }
[StructLayout(LayoutKind.Sequential, Size = 12)] internal unsafe struct CDataExchange { }
[StructLayout(LayoutKind.Sequential, Size = 116)] internal unsafe struct CDialog { }
[StructLayout(LayoutKind.Sequential, Size = 16)] internal unsafe struct CDllIsolationWrapperBase { }
[StructLayout(LayoutKind.Sequential, Size = 8)] internal unsafe struct CDumpContext { }
[StructLayout(LayoutKind.Sequential, Size = 8)] internal unsafe struct CGdiObject { }
[StructLayout(LayoutKind.Sequential, Size = 8)] internal unsafe struct CImageList { }
[StructLayout(LayoutKind.Sequential, Size = 84)] internal unsafe struct CListBox { }
[StructLayout(LayoutKind.Sequential, Size = 8)] internal unsafe struct CMenu { }
[StructLayout(LayoutKind.Sequential, Size = 4)] internal unsafe struct CObject { }
[StructLayout(LayoutKind.Sequential, Size = 8)] internal unsafe struct CPoint { }
[StructLayout(LayoutKind.Sequential, Size = 512)] internal unsafe struct CPrintDialog { }
[StructLayout(LayoutKind.Sequential, Size = 84)] internal unsafe struct CProgressCtrl { }
[StructLayout(LayoutKind.Sequential, Size = 16)] internal unsafe struct CRect { }
[StructLayout(LayoutKind.Sequential, Size = 8)] internal unsafe struct CRgn { }
[StructLayout(LayoutKind.Sequential, Size = 24)] internal unsafe struct CRuntimeClass { }
[StructLayout(LayoutKind.Sequential, Size = 8)] internal unsafe struct CSize { }
[StructLayout(LayoutKind.Sequential, Size = 196)] internal unsafe struct CWinApp { }
[StructLayout(LayoutKind.Sequential, Size = 256)] internal unsafe struct CWinAppEx { }
[StructLayout(LayoutKind.Sequential, Size = 84)] internal unsafe struct CWnd { }
[StructLayout(LayoutKind.Sequential, Size = 8)] internal unsafe struct AFX_MSGMAP { }
[StructLayout(LayoutKind.Sequential, Size = 64)] internal unsafe partial struct CComCtlWrapper { }
[StructLayout(LayoutKind.Sequential, Size = 4)] internal unsafe struct HBITMAP__ { }
[StructLayout(LayoutKind.Sequential, Size = 4)] internal unsafe struct HBRUSH__ { }
[StructLayout(LayoutKind.Sequential, Size = 4)] internal unsafe struct HICON__ { }
[StructLayout(LayoutKind.Sequential, Size = 4)] internal unsafe struct HINSTANCE__ { }
[StructLayout(LayoutKind.Sequential, Size = 4)] internal unsafe struct HWND__ { }
[StructLayout(LayoutKind.Sequential, Size = 48)] internal unsafe struct tagCREATESTRUCTA { }
[StructLayout(LayoutKind.Sequential, Size = 28)] internal unsafe struct tagMSG { }
[StructLayout(LayoutKind.Sequential, Size = 12)] internal unsafe struct tagNMHDR { }
[StructLayout(LayoutKind.Sequential, Size = 16)] internal unsafe struct tagRECT { }
[StructLayout(LayoutKind.Sequential, Size = 28)] internal unsafe struct tagWINDOWPOS { }

internal unsafe partial struct CComCtlWrapper { [StructLayout(LayoutKind.Sequential, Size = 4)] internal struct ImageList_ReplaceIcon_Type { } }
[StructLayout(LayoutKind.Sequential, Size = 32)] internal unsafe struct CCmdTarget { }
[StructLayout(LayoutKind.Sequential, Size = 136)] internal unsafe struct CPropertyPage { }
[StructLayout(LayoutKind.Sequential, Size = 4)] internal unsafe struct HRGN__ { }
[StructLayout(LayoutKind.Sequential, Size = 240)] internal unsafe struct CFrameWnd { }
[StructLayout(LayoutKind.Sequential, Size = 120)] internal unsafe struct CCommonDialog { }
[StructLayout(LayoutKind.Sequential, Size = 116)] internal unsafe struct CPropertySheet { }
