// Stand-in wiring for the native library of stubs/native.c: the managed stand-ins that its Windows exports
// (GetWindowRect, DestroyIcon, SetEvent, AfxThrowInvalidArgException) call are registered once, before
// Module1 is first used.
using System;
using System.Runtime.InteropServices;

namespace PageMaster;

internal partial class Module1
{
    private unsafe delegate int NativeRectFunction(HWND__* hWnd, tagRECT* lpRect);
    private delegate int NativeHandleFunction(int handle);
    private delegate void NativeThrowFunction();

    private static readonly unsafe NativeRectFunction s_getWindowRect = GetWindowRectManaged;
    private static readonly unsafe NativeHandleFunction s_destroyIcon = icon => DestroyIconManaged((HICON__*)icon);
    private static readonly NativeHandleFunction s_setEvent = SetEventManaged;
    private static readonly NativeThrowFunction s_throwInvalidArg = AfxThrowInvalidArgExceptionManaged;

    [DllImport("libpagemaster_native.so")]
    private static extern void pm_register(NativeRectFunction rect, NativeHandleFunction icon, NativeHandleFunction setEvent, NativeThrowFunction invalidArg);

    static Module1()
    {
        pm_register(s_getWindowRect, s_destroyIcon, s_setEvent, s_throwInvalidArg);
    }
}
