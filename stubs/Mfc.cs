// Stand-in for MFC's window classes (32-bit layouts: the class table pointer at +0, CWnd's HWND at +32). An
// object's class table holds its virtual functions: [0] GetMessageMap, [1] DoDataExchange, [2] OnInitDialog,
// [3] PreTranslateMessage, [4] OnSetActive, [5] OnApply. A window attached to an object has MfcWndProc as its
// procedure: the message goes through the class's message map and its base maps (AFX_MSGMAP: base-map
// function at +0, entries at +4; an entry is message, code, first id, last id, signature, handler, 24 bytes),
// else to the window's own behaviour, as MFC's AfxWndProc does. CDialog Create builds the dialog from its
// template (src/DialogClasses.cs) and sends WM_INITDIALOG; UpdateData runs the object's DoDataExchange with
// the dialog's notifications locked out, as MFC does.
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace PageMaster;

/// <summary>BEGIN_MESSAGE_MAP ... END_MESSAGE_MAP for class T: each call adds one entry.</summary>
internal sealed unsafe class MsgMap<T> where T : unmanaged
{
    private readonly List<int> e = new();

    internal MsgMap<T> Add(uint msg, uint code, int sig, void* f, params int[] ids)
    {
        foreach (int id in ids.Length == 0 ? new[] { 0 } : ids) e.AddRange(new[] { (int)msg, (int)code, id, id, sig, (int)f });
        return this;
    }

    internal MsgMap<T> Click(delegate*<T*, void> f, params int[] ids) => Add(273, 0, 0, f, ids);
    internal MsgMap<T> Change(delegate*<T*, void> f, params int[] ids) => Add(273, 0x300, 0, f, ids);
    internal MsgMap<T> SelChange(delegate*<T*, void> f, params int[] ids) => Add(273, 1, 0, f, ids);
    internal MsgMap<T> On(uint msg, delegate*<T*, void> f) => Add(msg, 0, 0, f);
    internal MsgMap<T> Mouse(uint msg, delegate*<T*, uint, CPoint, void> f) => Add(msg, 0, 1, f);

    internal AFX_MSGMAP* End(ref int cache, delegate*<AFX_MSGMAP*> baseMap)
    {
        if (cache != 0) return (AFX_MSGMAP*)cache;
        int* p = (int*)Module1.calloc((uint)(e.Count + 8), 4);
        for (int i = 0; i < e.Count; i++) p[i + 2] = e[i];
        p[0] = (int)baseMap;
        p[1] = (int)(p + 2);
        cache = (int)p;
        return (AFX_MSGMAP*)p;
    }
}

internal partial class Module1
{
    private static int s_lockout, s_wndTable, s_wndMap, s_frameMap, s_dlgMap, s_cmdMap, s_moduleState;
    internal static int s_focus, g_appObject;
    private static readonly Dictionary<int, nint> s_gdi = new(), s_menuObjects = new(), s_rtc = new();
    private static readonly Dictionary<int, int> s_selected = new();
    private static readonly Dictionary<int, List<int>> s_imageLists = new();
    private static readonly Dictionary<string, nint> s_wndClasses = new();
    [ThreadStatic] private static Stack<int[]> s_current;

    private sealed class DdxFail : Exception { }

    internal static unsafe sbyte* Ansi(string s)
    {
        if (s == null) return null;
        byte[] bytes = s_ansi.GetBytes(s + "\0");
        IntPtr p = Marshal.AllocHGlobal(bytes.Length);
        Marshal.Copy(bytes, 0, p, bytes.Length);
        return (sbyte*)p;
    }

    /// <summary>A class table: the virtual functions of a class; null takes the MFC base's.</summary>
    internal static unsafe int ClassTable(void* map, void* ddx = null, void* init = null, void* pre = null, void* active = null, void* apply = null)
    {
        void** t = (void**)calloc(6, 4);
        t[0] = map != null ? map : (delegate*<void*, AFX_MSGMAP*>)&WndGetMessageMap;
        t[1] = ddx != null ? ddx : (delegate*<CWnd*, CDataExchange*, void>)&DoDataExchange;
        t[2] = init != null ? init : (delegate*<CDialog*, int>)&CDialog_OnInitDialog;
        t[3] = pre != null ? pre : (delegate*<CWnd*, tagMSG*, int>)&WndPreTranslateMessage;
        t[4] = active != null ? active : (delegate*<CPropertyPage*, int>)&CPropertyPage_OnSetActive;
        t[5] = apply != null ? apply : (delegate*<CPropertyPage*, int>)&CPropertyPage_OnApply;
        return (int)t;
    }

    private static unsafe void* Slot(void* obj, int i) => ((void**)*(int*)obj)[i];

    private static unsafe int WndTable() => s_wndTable != 0 ? s_wndTable : s_wndTable = ClassTable(null);

    private static unsafe AFX_MSGMAP* WndGetMessageMap(void* window) => WndMap();
    internal static unsafe AFX_MSGMAP* WndMap() => new MsgMap<CWnd>().End(ref s_wndMap, null);
    internal static unsafe AFX_MSGMAP* CmdTargetMap() => new MsgMap<CCmdTarget>().End(ref s_cmdMap, null);
    internal static unsafe AFX_MSGMAP* FrameMap() => new MsgMap<CFrameWnd>().On(16, &FrameOnClose).End(ref s_frameMap, &WndMap);

    /// <summary>CFrameWnd::OnClose: the frame is destroyed.</summary>
    private static unsafe void FrameOnClose(CFrameWnd* f)
    {
        DestroyWindowRecord((int)Wnd_GetSafeHwnd((CWnd*)f));
    }

    internal static unsafe AFX_MSGMAP* DialogMap() => new MsgMap<CDialog>().Click(&DialogOnOK, 1).Click(&CDialog_OnCancel, 2).End(ref s_dlgMap, &WndMap);

    private static unsafe void DialogOnOK(CDialog* d) { if (CWnd_UpdateData((CWnd*)d, 1) != 0) EndDialog((CWnd*)d, 1); }

    internal static unsafe void EndDialog(CWnd* d, int result) { Win w = W(*(int*)((int)d + 32)); w.Result = result; w.Visible = false; }

    /// <summary>AfxWndProc: the message goes to the object's message map, else to the window's own behaviour.</summary>
    internal static int MfcWndProc(Win w, uint m, uint wp, int lp)
    {
        (s_current ??= new()).Push(new[] { w.Handle, (int)m, (int)wp, lp });
        try { return w.Obj != 0 && OnWndMsg(w.Obj, w, m, wp, lp, out int r) ? r : DefProc(w, m, wp, lp); }
        finally { s_current.Pop(); }
    }

    private static unsafe bool OnWndMsg(nint obj, Win w, uint m, uint wp, int lp, out int r)
    {
        r = 0;
        uint code = 0, id = 0;
        if (m == 0x110) { r = ((delegate*<void*, int>)Slot((void*)obj, 2))((void*)obj); return true; }
        if (m == 273)
        {
            code = wp >> 16; id = wp & 0xFFFF;
            if (lp != 0 && s_lockout == w.Handle) return true; // notifications are locked out during UpdateData
            Win c = lp != 0 ? W(lp) : null;
            if (c != null && c.Obj != 0 && Dispatch(c.Obj, 0xBC00 + 273, code, 0, wp, lp, out r)) return true; // reflected to the control
        }
        if (m == 78)
        {
            id = (uint)*(int*)(lp + 4); code = *(uint*)(lp + 8);
            if (code == 0xFFFFFF37)
            {
                r = CWnd_UpdateData((CWnd*)obj, 1) != 0 ? 0 : 1; // PSN_KILLACTIVE: CPropertyPage::OnKillActive, UpdateData(TRUE); 1 keeps the page
                return true;
            }
            if (code == 0xFFFFFF38 || code == 0xFFFFFF36) { r = ((delegate*<void*, int>)Slot((void*)obj, code == 0xFFFFFF38 ? 4 : 5))((void*)obj) != 0 ? 0 : -1; return true; } // PSN_SETACTIVE, PSN_APPLY
        }
        if (Dispatch(obj, m, code, id, wp, lp, out r)) return true;
        return m == 273 && w.Parent == 0 && g_appObject != 0 && Dispatch(g_appObject, m, code, id, wp, lp, out r); // commands go on to the application
    }

    private static unsafe bool Dispatch(nint obj, uint m, uint code, uint id, uint wp, int lp, out int r)
    {
        r = 0;
        bool keyed = m == 273 || m == 78 || m == 0xBC00 + 273;
        for (int* map = (int*)((delegate*<void*, AFX_MSGMAP*>)Slot((void*)obj, 0))((void*)obj); map != null; map = map[0] == 0 ? null : (int*)((delegate*<AFX_MSGMAP*>)map[0])())
            for (int* e = (int*)map[1]; e[5] != 0; e += 6)
            {
                if (e[0] != (int)m || keyed && (e[1] != (int)code || id < (uint)e[2] || id > (uint)e[3])) continue;
                void* f = (void*)e[5], o = (void*)obj;
                switch (e[4])
                {
                    case 0: ((delegate*<void*, void>)f)(o); break;
                    case 1: CPoint pt; ((int*)&pt)[0] = (short)lp; ((int*)&pt)[1] = lp >> 16; ((delegate*<void*, uint, CPoint, void>)f)(o, wp, pt); break;
                    case 2: ((delegate*<void*, tagWINDOWPOS*, void>)f)(o, (tagWINDOWPOS*)lp); break;
                    case 3: ((delegate*<void*, uint, uint, uint, void>)f)(o, wp, (uint)lp & 0xFFFF, (uint)lp >> 16); break;
                    case 4: int res = 0; ((delegate*<void*, tagNMHDR*, int*, void>)f)(o, (tagNMHDR*)lp, &res); r = res; break;
                    case 5: r = ((delegate*<void*, tagCREATESTRUCTA*, int>)f)(o, (tagCREATESTRUCTA*)lp); break;
                    case 6: ((delegate*<void*, uint, int, int, void>)f)(o, wp, (short)lp, lp >> 16); break;
                    case 7: ((delegate*<void*, CWnd*, void>)f)(o, CWnd_FromHandle((HWND__*)wp)); break;
                    case 8: r = ((delegate*<void*, int>)f)(o); break;
                    case 9: ((delegate*<void*, int, void>)f)(o, (int)wp); break;
                }
                return true;
            }
        return false;
    }

    /// <summary>
    /// CWinThread::PumpMessage: takes the oldest posted message (0 when none is queued); PreTranslateMessage of the
    /// target window's object and then of its parents' may take it, else it is dispatched.
    /// </summary>
    internal static unsafe int PumpMessage()
    {
        tagMSG msg;
        if (TakePostedMessage(&msg) == 0)
        {
            return 0;
        }
        for (Win w = W(*(int*)&msg); w != null; w = W(w.Parent))
        {
            if (w.Obj != 0 && ((delegate*<void*, tagMSG*, int>)Slot((void*)w.Obj, 3))((void*)w.Obj, &msg) != 0)
            {
                return 1;
            }
        }
        DispatchMessageA(&msg);
        return 1;
    }

    /// <summary>
    /// CWnd::CreateEx: the window of the class (+40), name (+36), parent (+12) and id (+8) of cs for the object, which
    /// hears WM_CREATE and then WM_SIZE through its message map; 0 when WM_CREATE refuses it (-1).
    /// </summary>
    internal static unsafe int CreateWindowObject(void* obj, tagCREATESTRUCTA* cs)
    {
        int* c = (int*)cs;
        int h = CreateWindowRecord(Str((sbyte*)c[10]), Str((sbyte*)c[9]) ?? "", c[3], c[2]);
        Attach(obj, h);
        if (Deliver(W(h), 1, 0, (int)cs) == -1)
        {
            DestroyWindowRecord(h);
            return 0;
        }
        Deliver(W(h), 5, 0, (W(h).R - W(h).L) | (W(h).B - W(h).T) << 16);
        return 1;
    }

    /// <summary>Attaches the object to the window: its messages go through the object's message map.</summary>
    internal static unsafe void Attach(void* obj, int h)
    {
        if (*(int*)obj == 0) *(int*)obj = WndTable(); // an object not made by its constructor is a plain CWnd
        *(int*)((int)obj + 32) = h;
        Win w = W(h);
        w.Obj = (nint)obj;
        w.Proc = MfcWndProc;
    }

    // ---- CWnd ----
    internal static unsafe int CWnd_SendMessage(CWnd* w, uint m, uint wp, int lp) => SendMessageA(Wnd_GetSafeHwnd(w), m, wp, lp);
    internal static unsafe int CWnd_SendMessage(CWnd* w, uint m, uint wp, void* lp) => CWnd_SendMessage(w, m, wp, (int)lp);
    internal static unsafe int CWnd_EnableWindow(CWnd* w, int enable) => EnableWindow((int)Wnd_GetSafeHwnd(w), enable);
    internal static unsafe int CWnd_MessageBox(CWnd* w, sbyte* text, sbyte* caption, uint type) => MessageBoxA(Wnd_GetSafeHwnd(w), text, caption != null ? caption : AfxGetAppName(), type);

    /// <summary>CWnd::SetFocus: the window hears WM_SETFOCUS with the one that had the focus, which is returned.</summary>
    internal static unsafe CWnd* CWnd_SetFocus(void* w)
    {
        int old = s_focus;
        s_focus = (int)Wnd_GetSafeHwnd((CWnd*)w);
        Deliver(W(s_focus), 7, (uint)old, 0);
        return CWnd_FromHandle((HWND__*)old);
    }
    internal static unsafe void CWnd_OnDestroy(CWnd* w) => CWnd_Default(w);

    /// <summary>CWnd::PreTranslateMessage: a window that is no dialog takes no message.</summary>
    private static unsafe int WndPreTranslateMessage(CWnd* w, tagMSG* msg)
    {
        return 0;
    }

    /// <summary>CWnd::Default: the current message goes to the window's own behaviour.</summary>
    internal static unsafe int CWnd_Default(CWnd* w)
    {
        if (s_current == null || s_current.Count == 0) return 0;
        int[] c = s_current.Peek();
        return DefProc(W(c[0]), (uint)c[1], (uint)c[2], c[3]);
    }

    /// <summary>CWnd::FromHandle: the attached object, else a temporary CWnd kept with the window.</summary>
    internal static unsafe CWnd* CWnd_FromHandle(HWND__* h)
    {
        Win w = W((int)h);
        if (w == null) return null;
        if (w.Obj != 0) return (CWnd*)w.Obj;
        if (w.TempObj == 0) { void* o = calloc(1, 84); *(int*)o = WndTable(); *(int*)((int)o + 32) = w.Handle; w.TempObj = (nint)o; }
        return (CWnd*)w.TempObj;
    }

    internal static unsafe int CWnd_PreCreateWindow(CWnd* w, tagCREATESTRUCTA* cs) { if (*(int*)((int)cs + 40) == 0) *(int*)((int)cs + 40) = (int)Ansi("AfxWnd"); return 1; }

    /// <summary>CFrameWnd::PreCreateWindow: the frame class and a sunken client edge.</summary>
    internal static unsafe int CFrameWnd_PreCreateWindow(CFrameWnd* f, tagCREATESTRUCTA* cs)
    {
        if (*(int*)((int)cs + 40) == 0) *(int*)((int)cs + 40) = (int)Ansi("AfxFrameOrView");
        *(int*)((int)cs + 44) |= 0x200;
        return 1;
    }

    internal static unsafe void CFrameWnd_OnEndSession(CFrameWnd* f, int ending) { if (ending != 0) DestroyWindowRecord((int)Wnd_GetSafeHwnd((CWnd*)f)); }
    internal static unsafe void CCommonDialog_Destroy(CCommonDialog* d) => DestroyWindowRecord((int)Wnd_GetSafeHwnd((CWnd*)d));
    internal static unsafe void CCmdTarget_OnFinalRelease(CCmdTarget* t) => delete(t);

    // ---- CDialog, CPropertyPage ----
    /// <summary>CDialog::Create: the dialog and its controls from the template (a property page without OK and Cancel),
    /// then WM_INITDIALOG and show.</summary>
    internal static unsafe int CDialog_Create(CDialog* d, ushort id, CWnd* parent, bool page = false)
    {
        string t = DialogTemplate(id);
        if (t == null) return 0;
        int h = CreateWindowRecord("#32770", "", (int)Wnd_GetSafeHwnd(parent), 0);
        W(h).Owner = (int)Wnd_GetSafeHwnd(parent);
        foreach (string tok in (page ? t : t + " B1 B2").Trim().Split(' '))
        {
            string[] entries = tok.Split(':');
            string[] ids = entries[0].Substring(1).Split(',');
            for (int i = 0; i < ids.Length; i++)
            {
                string cls = "Edit"; int kind = 0;
                switch (tok[0])
                {
                    case 'C': cls = "Button"; kind = BS_CHECK; break;
                    case 'R': cls = "Button"; kind = BS_RADIO; break;
                    case 'B': cls = "Button"; break;
                    case 'L': cls = "ListBox"; break;
                    case 'M': cls = "ComboBox"; break;
                    case 'D': cls = "SysDateTimePick32"; break;
                    case 'P': cls = "msctls_progress32"; break;
                    case 'S': cls = "Static"; break;
                    case 'X': cls = "XTPReport"; break;
                    case 'K': cls = "XTColorPicker"; break;
                }
                Win c = W(CreateWindowRecord(cls, "", h, int.Parse(ids[i]), kind));
                c.Group = i == 0;
                c.Visible = true;
                for (int e = 1; e < entries.Length; e++)
                {
                    c.Items.Add(new(entries[e], 0));
                }
            }
        }
        Attach(d, h);
        Deliver(W(h), 0x110, 0, 0);
        ShowWindowRecord(h);
        return 1;
    }

    internal static unsafe int CDialog_OnInitDialog(CDialog* d) { CWnd_UpdateData((CWnd*)d, 0); return 1; }
    internal static unsafe void CDialog_OnCancel(CDialog* d) => EndDialog((CWnd*)d, 2);

    /// <summary>CDialog::PreTranslateMessage (IsDialogMessage): Enter is OK while OK is enabled, Escape is Cancel.</summary>
    internal static unsafe int CDialog_PreTranslateMessage(CDialog* d, tagMSG* msg)
    {
        int* m = (int*)msg, h = (int*)((int)d + 32);
        Win w = W(m[0]);
        if (m[1] != 256 || w == null || w.Handle != *h && w.Parent != *h || m[2] != 13 && m[2] != 27) return 0;
        int id = m[2] == 13 ? 1 : 2;
        if (id == 1 && Child(*h, 1)?.Enabled == false)
        {
            return 1;
        }
        SendMessageA((HWND__*)*h, 273, (uint)id, Child(*h, id)?.Handle ?? 0);
        return 1;
    }

    /// <summary>CWnd::UpdateData: the object's DoDataExchange, the dialog's notifications locked out.</summary>
    internal static unsafe int CWnd_UpdateData(CWnd* w, int save)
    {
        int* dx = stackalloc int[3];
        dx[0] = save; dx[1] = (int)w;
        int old = s_lockout;
        s_lockout = (int)Wnd_GetSafeHwnd(w);
        try { ((delegate*<void*, CDataExchange*, void>)Slot(w, 1))(w, (CDataExchange*)dx); return 1; }
        catch (DdxFail) { return 0; }
        finally { s_lockout = old; }
    }

    internal static unsafe int CPropertyPage_OnSetActive(CPropertyPage* p)
    {
        Win w = W((int)Wnd_GetSafeHwnd((CWnd*)p));
        if (w.Active) CWnd_UpdateData((CWnd*)p, 0);
        w.Active = true;
        return 1;
    }

    internal static unsafe int CPropertyPage_OnApply(CPropertyPage* p) { W((int)Wnd_GetSafeHwnd((CWnd*)p)).Modified = false; return 1; }
    internal static unsafe void CPropertyPage_SetModified(CPropertyPage* p, int changed) => W((int)Wnd_GetSafeHwnd((CWnd*)p)).Modified = changed != 0;

    // ---- CPropertySheet: its pages (m_pages, a CPtrArray at +84: data +88, count +92); the window's Sel is the page shown ----
    private static int s_sheetMap;

    /// <summary>CPropertySheet's map: OK, Cancel, Apply (ID_APPLY_NOW) and PSM_SETCURSEL (a tab picked).</summary>
    internal static unsafe AFX_MSGMAP* SheetMap()
    {
        return new MsgMap<CPropertySheet>().Click(&SheetOnOK, 1).Click(&SheetOnCancel, 2).Click(&SheetOnApply, 0x3021)
            .Add(0x465, 0, 9, (delegate*<CPropertySheet*, int, void>)&SheetSetCurSel).End(ref s_sheetMap, &WndMap);
    }

    /// <summary>CPropertySheet::AddPage.</summary>
    internal static unsafe void PropertySheetAddPage(CPropertySheet* s, CPropertyPage* page)
    {
        int* pages = (int*)((int)s + 84);
        pages[1] = (int)_recalloc((void*)pages[1], (uint)pages[2] + 1, 4);
        ((int*)pages[1])[pages[2]] = (int)page;
        pages[2] += 1;
    }

    /// <summary>CPropertySheet::Create: the sheet from its template (OK, Cancel and Apply), showing its first page.</summary>
    internal static unsafe int PropertySheetCreate(CPropertySheet* s, CWnd* parent)
    {
        if (CDialog_Create((CDialog*)s, IddOf(s), parent) == 0)
        {
            return 0;
        }
        CWnd_SendMessage((CWnd*)s, 0x465, 0, 0);
        return 1;
    }

    private static unsafe void* SheetPage(CPropertySheet* s, int index)
    {
        return (void*)(*(int**)((int)s + 88))[index];
    }

    /// <summary>A PSN_ notification from the sheet to a page; a page not yet made hears nothing (0).</summary>
    private static unsafe int SheetNotify(CPropertySheet* s, int index, int code)
    {
        int* hdr = stackalloc int[3];
        hdr[0] = (int)Wnd_GetSafeHwnd((CWnd*)s);
        hdr[2] = code;
        return CWnd_SendMessage((CWnd*)SheetPage(s, index), 78, 0, (int)hdr);
    }

    /// <summary>PSM_SETCURSEL: the page shown lets go (PSN_KILLACTIVE; a refusal keeps it) and is hidden; the page
    /// picked is made from its template as a child of the sheet when first shown, hears PSN_SETACTIVE and shows.</summary>
    private static unsafe void SheetSetCurSel(CPropertySheet* s, int index)
    {
        Win w = W((int)Wnd_GetSafeHwnd((CWnd*)s));
        if (w.Sel >= 0)
        {
            if (SheetNotify(s, w.Sel, -201) != 0)
            {
                return;
            }
            W((int)Wnd_GetSafeHwnd((CWnd*)SheetPage(s, w.Sel))).Visible = false;
        }
        void* page = SheetPage(s, index);
        if ((int)Wnd_GetSafeHwnd((CWnd*)page) == 0)
        {
            CDialog_Create((CDialog*)page, IddOf(page), (CWnd*)s, true);
        }
        w.Sel = index;
        SheetNotify(s, index, -200);
        W((int)Wnd_GetSafeHwnd((CWnd*)page)).Visible = true;
    }

    /// <summary>OK and Apply: the page shown lets go (PSN_KILLACTIVE; a refusal stops here), then each page made hears PSN_APPLY.</summary>
    private static unsafe int SheetApply(CPropertySheet* s)
    {
        if (SheetNotify(s, W((int)Wnd_GetSafeHwnd((CWnd*)s)).Sel, -201) != 0)
        {
            return 0;
        }
        for (int i = 0; i < *(int*)((int)s + 92); i++)
        {
            SheetNotify(s, i, -202);
        }
        return 1;
    }

    private static unsafe void SheetOnOK(CPropertySheet* s)
    {
        if (SheetApply(s) != 0)
        {
            EndDialog((CWnd*)s, 1);
        }
    }

    private static unsafe void SheetOnApply(CPropertySheet* s)
    {
        SheetApply(s);
    }

    private static unsafe void SheetOnCancel(CPropertySheet* s)
    {
        EndDialog((CWnd*)s, 2);
    }

    // ---- DDX ----
    private static unsafe Win Ctl(CDataExchange* pDX, int id)
    {
        ((int*)pDX)[2] = id;
        return Child((int)Wnd_GetSafeHwnd((CWnd*)((int*)pDX)[1]), id) ?? throw new InvalidOperationException("The dialog has no control " + id + ".");
    }

    private static unsafe bool Saving(CDataExchange* pDX) => *(int*)pDX != 0;

    private static unsafe string GetText(Win c) { sbyte* b = stackalloc sbyte[1024]; Deliver(c, 13, 1024, (int)b); return Str(b); }

    private static unsafe void SetText(Win c, string s) { if (GetText(c) == s) return; sbyte* a = Ansi(s); Deliver(c, 12, 0, (int)a); Marshal.FreeHGlobal((IntPtr)a); }

    private static unsafe void Fail(Win c, string text) { sbyte* a = Ansi(text); MessageBoxA((HWND__*)c.Handle, a, AfxGetAppName(), 0x30); Marshal.FreeHGlobal((IntPtr)a); throw new DdxFail(); }

    internal static unsafe void DDX_Control(CDataExchange* pDX, int id, CWnd* control) { if ((int)Wnd_GetSafeHwnd(control) == 0) Attach(control, Ctl(pDX, id).Handle); }

    internal static unsafe void DDX_Text(CDataExchange* pDX, int id, ATL.CStringT* value)
    {
        Win c = Ctl(pDX, id);
        if (!Saving(pDX)) { SetText(c, Str(CString_GetString((ATL.CSimpleStringT*)value))); return; }
        sbyte* a = Ansi(GetText(c)); CString_Assign(value, a); Marshal.FreeHGlobal((IntPtr)a);
    }

    internal static unsafe void DDX_Text(CDataExchange* pDX, int id, int* value)
    {
        Win c = Ctl(pDX, id);
        if (!Saving(pDX)) SetText(c, (*value).ToString());
        else if (!int.TryParse(GetText(c).Trim(), out *value)) Fail(c, "Please enter an integer.");
    }

    /// <summary>DDX_Text for an unsigned number.</summary>
    internal static unsafe void DDX_TextUnsigned(CDataExchange* pDX, int id, int* value)
    {
        Win c = Ctl(pDX, id);
        if (!Saving(pDX)) SetText(c, ((uint)*value).ToString());
        else if (uint.TryParse(GetText(c).Trim(), out uint u)) *value = (int)u;
        else Fail(c, "Please enter a positive integer.");
    }

    internal static unsafe void DDX_Check(CDataExchange* pDX, int id, int* value)
    {
        Win c = Ctl(pDX, id);
        if (Saving(pDX)) { *value = Deliver(c, 0xF0, 0, 0); return; }
        if (*value < 0 || *value > 2) *value = 0;
        Deliver(c, 0xF1, (uint)*value, 0);
    }

    /// <summary>The index of the checked button of the group that starts at id; -1 when none is.</summary>
    internal static unsafe void DDX_Radio(CDataExchange* pDX, int id, int* value)
    {
        List<Win> g = RadioGroup(Ctl(pDX, id));
        if (Saving(pDX)) *value = g.FindIndex(r => Deliver(r, 0xF0, 0, 0) != 0);
        else for (int i = 0; i < g.Count; i++) Deliver(g[i], 0xF1, i == *value ? 1u : 0u, 0);
    }

    internal static unsafe void DDX_CBIndex(CDataExchange* pDX, int id, int* value)
    {
        Win c = Ctl(pDX, id);
        if (Saving(pDX)) *value = Deliver(c, 0x147, 0, 0);
        else Deliver(c, 0x14E, (uint)*value, 0);
    }

    internal static unsafe void DDX_CBString(CDataExchange* pDX, int id, ATL.CStringT* value)
    {
        Win c = Ctl(pDX, id);
        if (Saving(pDX)) { DDX_Text(pDX, id, value); return; }
        sbyte* s = CString_GetString((ATL.CSimpleStringT*)value);
        if (*s == 0 || Deliver(c, 0x14D, uint.MaxValue, (int)s) < 0) Deliver(c, 12, 0, (int)s);
    }

    internal static unsafe void DDX_DateTimeCtrl(CDataExchange* pDX, int id, ATL.CTime* value)
    {
        Win c = Ctl(pDX, id);
        if (Saving(pDX)) *(long*)value = c.Time; else c.Time = *(long*)value;
    }

    internal static unsafe void DDX_XTColorPicker(CDataExchange* pDX, int id, uint* value)
    {
        Win c = Ctl(pDX, id);
        if (Saving(pDX)) *value = c.Color; else c.Color = *value;
    }

    // ---- menus, GDI objects, image lists ----
    private static unsafe void* HandleObject(Dictionary<int, nint> map, int h)
    {
        if (h == 0) return null;
        lock (map) { if (!map.TryGetValue(h, out nint o)) { o = (nint)calloc(1, 8); *(int*)(o + 4) = h; map[h] = o; } return (void*)o; }
    }

    internal static unsafe CMenu* CMenu_FromHandle(int menu) => (CMenu*)HandleObject(s_menuObjects, menu);
    internal static unsafe int CMenu_Attach(CMenu* m, int menu) { if (menu == 0) return 0; *(int*)((int)m + 4) = menu; return 1; }
    internal static unsafe CGdiObject* CGdiObject_FromHandle(void* h) => (CGdiObject*)HandleObject(s_gdi, (int)h);
    internal static unsafe int CGdiObject_Attach(CGdiObject* o, void* h) { if (h == null) return 0; *(int*)((int)o + 4) = (int)h; return 1; }

    /// <summary>CDC::SelectObject: the object that the device context held before.</summary>
    internal static unsafe CGdiObject* CDC_SelectObject(int hdc, void* h)
    {
        lock (s_selected) { s_selected.TryGetValue(hdc, out int old); s_selected[hdc] = (int)h; return CGdiObject_FromHandle((void*)old); }
    }

    internal static unsafe int AfxImageList_ReplaceIcon(int list, int index, HICON__* icon)
    {
        lock (s_imageLists)
        {
            if (!s_imageLists.TryGetValue(list, out var l)) s_imageLists[list] = l = new();
            if (index == -1) { l.Add((int)icon); return l.Count - 1; }
            if (index < 0 || index >= l.Count) return -1;
            l[index] = (int)icon;
            return index;
        }
    }

    // ---- module state, resources, window classes, runtime classes ----
    internal static unsafe byte* AfxGetModuleState()
    {
        if (s_moduleState == 0) { int* s = (int*)calloc(16, 4); s[2] = 0x400000; s[4] = (int)Ansi("PageMaster"); s_moduleState = (int)s; }
        return (byte*)s_moduleState;
    }

    internal static unsafe HINSTANCE__* AfxFindResourceHandle(ushort id, int type) => *(HINSTANCE__**)(AfxGetModuleState() + 8);

    /// <summary>Registers (once) and names a window class as MFC does: Afx:instance:style:cursor:brush:icon.</summary>
    internal static unsafe int AfxRegisterWndClass(uint style, int cursor, int brush, int icon)
    {
        string name = string.Format("Afx:{0:x8}:{1:x}:{2:x8}:{3:x8}:{4:x8}", (int)AfxFindResourceHandle(0, 0), style, cursor, brush, icon);
        lock (s_wndClasses) { if (!s_wndClasses.TryGetValue(name, out nint p)) s_wndClasses[name] = p = (nint)Ansi(name); return (int)p; }
    }

    internal static unsafe int AfxRegisterWndClass(uint style, int cursor, int brush, void* icon) => AfxRegisterWndClass(style, cursor, brush, (int)icon);

    /// <summary>A CRuntimeClass: name +0, object size +4, schema +8, base class +16.</summary>
    internal static unsafe CRuntimeClass* RuntimeClass(int key, string name, int size, CRuntimeClass* baseClass)
    {
        lock (s_rtc)
        {
            if (s_rtc.TryGetValue(key, out nint c)) return (CRuntimeClass*)c;
            int* p = (int*)calloc(6, 4);
            p[0] = (int)Ansi(name); p[1] = size; p[2] = 0xFFFF; p[4] = (int)baseClass;
            s_rtc[key] = (nint)p;
            return (CRuntimeClass*)p;
        }
    }

    internal static unsafe CRuntimeClass* RuntimeClassCCmdTarget() => RuntimeClass(1, "CCmdTarget", 32, null);
    private static unsafe CRuntimeClass* WndClass() => RuntimeClass(2, "CWnd", 84, RuntimeClassCCmdTarget());
    internal static unsafe CRuntimeClass* RuntimeClassCDialog() => RuntimeClass(3, "CDialog", 116, WndClass());
    internal static unsafe CRuntimeClass* RuntimeClassCPropertyPage() => RuntimeClass(4, "CPropertyPage", 136, RuntimeClassCDialog());
    internal static unsafe CRuntimeClass* RuntimeClassCPropertySheet() => RuntimeClass(5, "CPropertySheet", 116, WndClass());
    internal static unsafe CRuntimeClass* RuntimeClassCFrameWnd() => RuntimeClass(6, "CFrameWnd", 240, WndClass());
}
