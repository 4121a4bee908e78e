// Stand-in for the user32/kernel32 calls of these files. A window is a record (Win) that remembers what the
// messages and calls set and read: enabled, visible, check, text, list/combo items with item data and
// selection, rect, icon, parent, id. SendMessageA delivers at once through the window's procedure (Proc; the
// MFC stand-in routes it through the object's message map) or else through the control's own behaviour
// (DefProc); PostMessageA queues, DispatchMessageA delivers. As in Windows, a click (BM_CLICK), a text
// change of an edit (WM_SETTEXT, WM_CHAR) and a user's selection (UserSelect) notify the parent with
// WM_COMMAND (BN_CLICKED, EN_CHANGE, LBN_SELCHANGE, CBN_SELCHANGE).
using System;
using System.Collections.Generic;

namespace PageMaster;

internal sealed class Win
{
    internal int Handle, Id, Parent, Owner, Kind, Check, Sel = -1, Image, Pos, Lo, Hi = 100, Step = 10, Redraws, Result, Menu;
    internal string Class = "", Text = "";
    internal bool Enabled = true, Visible, Group, Iconic, Modified, Active;
    internal long Time;
    internal uint Color;
    internal int L, T, R = 100, B = 20;
    internal readonly List<KeyValuePair<string, uint>> Items = new();
    internal readonly List<uint> Log = new();
    internal readonly int[] Icons = new int[2];
    internal nint Obj, TempObj;
    internal Func<Win, uint, uint, int, int> Proc;
}

internal partial class Module1
{
    internal const int BS_CHECK = 3, BS_RADIO = 9;
    private static readonly Dictionary<int, Win> s_windows = new();
    private static readonly Queue<int[]> s_posted = new();
    private static readonly short[] s_keys = new short[256];
    private static readonly HashSet<int> s_icons = new(), s_events = new();
    private static readonly Dictionary<int, int[]> s_bitmaps = new();
    private static readonly Dictionary<int, Dictionary<uint, uint>> s_menus = new();
    private static int s_nextHandle = 0x1000, s_capture;
    internal static int s_foreground;

    internal static Win W(int h) { lock (s_windows) return s_windows.TryGetValue(h, out Win w) ? w : null; }

    internal static int NewHandle() { lock (s_windows) return s_nextHandle += 4; }

    /// <summary>Creates a window record with the control's own behaviour (DefProc) until an object is attached.</summary>
    internal static int CreateWindowRecord(string cls, string text, int parent, int id, int kind = 0)
    {
        var w = new Win { Handle = NewHandle(), Class = cls, Text = text, Parent = parent, Id = id, Kind = kind };
        lock (s_windows) s_windows[w.Handle] = w;
        return w.Handle;
    }

    /// <summary>DestroyWindow: WM_DESTROY goes to the window, then to its children; the records go.</summary>
    internal static void DestroyWindowRecord(int h)
    {
        Win w = W(h);
        if (w == null) return;
        Deliver(w, 2, 0, 0);
        foreach (Win c in Children(h)) DestroyWindowRecord(c.Handle);
        lock (s_windows) s_windows.Remove(h);
    }

    internal static List<Win> Children(int parent)
    {
        lock (s_windows) { var l = new List<Win>(); foreach (Win w in s_windows.Values) if (w.Parent == parent && parent != 0) l.Add(w); l.Sort((a, b) => a.Handle - b.Handle); return l; }
    }

    internal static Win Child(int parent, int id) => Children(parent).Find(c => c.Id == id);

    internal static void SetKeyState(int vk, bool down) => s_keys[vk & 255] = down ? unchecked((short)0x8000) : (short)0;

    /// <summary>ANSI is the machine's single-byte code page, ISO-8859-1.</summary>
    internal static readonly System.Text.Encoding s_ansi = System.Text.Encoding.GetEncoding(28591);

    internal static unsafe string Str(sbyte* s) => s == null ? null : new string(s, 0, (int)strlen(s), s_ansi);

    private static unsafe int CopyOut(string s, int buf, int size)
    {
        int n = Math.Max(0, Math.Min(s.Length, size - 1));
        for (int i = 0; i < n; i++) ((byte*)buf)[i] = (byte)s[i];
        if (size > 0) ((byte*)buf)[n] = 0;
        return n;
    }

    internal static int Deliver(Win w, uint m, uint wp, int lp)
    {
        if (w == null) return 0;
        lock (w.Log) w.Log.Add(m);
        if (m == 256 || m == 257)
        {
            SetKeyState((int)wp, m == 256);
            if (wp == 16 || wp == 17)
            {
                // The side of Shift is in the scan code (0x36 the right one), the side of Ctrl in the extended-key bit.
                SetKeyState(wp == 16 ? (((lp >> 16) & 0xFF) == 0x36 ? 161 : 160) : ((lp & 0x1000000) != 0 ? 163 : 162), m == 256);
            }
        }
        return w.Proc != null ? w.Proc(w, m, wp, lp) : DefProc(w, m, wp, lp);
    }

    /// <summary>Tells the parent of a control what a user did (WM_COMMAND with the notification code).</summary>
    internal static void Notify(Win w, int code) => Deliver(W(w.Parent), 273, (uint)(code << 16 | (w.Id & 0xFFFF)), w.Handle);

    /// <summary>A user picks row index of a list or combo box: the selection changes and the parent hears of it.</summary>
    internal static void UserSelect(int h, int index)
    {
        Win w = W(h);
        SetSel(w, index);
        Notify(w, 1);
    }

    private static int Find(Win w, string s, int after, bool exact)
    {
        for (int k = 0; k < w.Items.Count; k++)
        {
            int i = (after + 1 + k) % w.Items.Count;
            string t = w.Items[i].Key;
            if (exact ? string.Equals(t, s, StringComparison.OrdinalIgnoreCase) : t.StartsWith(s, StringComparison.OrdinalIgnoreCase)) return i;
        }
        return -1;
    }

    private static int SetSel(Win w, int i)
    {
        bool ok = i >= 0 && i < w.Items.Count;
        w.Sel = ok ? i : -1;
        if (w.Class == "ComboBox") w.Text = ok ? w.Items[i].Key : "";
        return w.Sel;
    }

    /// <summary>The behaviour of the window classes that these files use.</summary>
    internal static unsafe int DefProc(Win w, uint m, uint wp, int lp)
    {
        int n = w.Items.Count, i = (int)wp;
        bool combo = w.Class == "ComboBox";
        switch (m)
        {
            case 12: // WM_SETTEXT
                w.Text = Str((sbyte*)lp) ?? "";
                if (combo) w.Sel = Find(w, w.Text, -1, true);
                if (w.Class == "Edit") Notify(w, 0x300);
                return 1;
            case 13: return CopyOut(WindowText(w), lp, i); // WM_GETTEXT
            case 14: return WindowText(w).Length;
            case 128: // WM_SETICON: the big (1) and the small (0) icon are kept apart
                int oldIcon = w.Icons[i & 1];
                w.Icons[i & 1] = lp;
                return oldIcon;
            case 274: // WM_SYSCOMMAND
                return SysCommand(w, wp & 0xFFF0);
            case 16: DestroyWindowRecord(w.Handle); return 0; // WM_CLOSE
            case 258: // WM_CHAR
                if (w.Class != "Edit") return 0;
                w.Text = wp == 8 ? (w.Text.Length > 0 ? w.Text.Substring(0, w.Text.Length - 1) : "") : w.Text + (char)wp;
                Notify(w, 0x300);
                return 0;
            case 0x201: s_capture = w.Handle; return 0; // WM_LBUTTONDOWN
        }
        if (w.Class == "Button")
            switch (m)
            {
                case 0xF0: return w.Check;
                case 0xF1: w.Check = i; return 0;
                case 0xF5: // BM_CLICK
                    if (!w.Enabled) return 0;
                    if (w.Kind == BS_CHECK) w.Check ^= 1;
                    if (w.Kind == BS_RADIO) { foreach (Win r in RadioGroup(w)) r.Check = 0; w.Check = 1; }
                    Notify(w, 0);
                    return 0;
                case 0xF7: { int old = w.Image; w.Image = lp; return old; }
            }
        if (w.Class == "ListBox" || combo)
        {
            if (combo) m = m switch { 0x143 => 0x180, 0x144 => 0x182, 0x146 => 0x18B, 0x147 => 0x188, 0x148 => 0x189, 0x149 => 0x18A, 0x14A => 0x181, 0x14B => 0x184, 0x14C => 0x18F, 0x14D => 0x18C, 0x14E => 0x186, 0x150 => 0x199, 0x151 => 0x19A, _ => 0 };
            bool ok = i >= 0 && i < n;
            switch (m)
            {
                case 0x180: w.Items.Add(new(Str((sbyte*)lp), 0)); return n;
                case 0x181: if (i > n) return -1; if (i < 0) i = n; w.Items.Insert(i, new(Str((sbyte*)lp), 0)); if (w.Sel >= i) w.Sel++; return i;
                case 0x182: if (!ok) return -1; w.Items.RemoveAt(i); w.Sel = w.Sel == i ? -1 : w.Sel > i ? w.Sel - 1 : w.Sel; return n - 1;
                case 0x184: w.Items.Clear(); w.Sel = -1; if (combo) w.Text = ""; return 0;
                case 0x186: return SetSel(w, i);
                case 0x188: return w.Sel;
                case 0x189: return ok ? CopyOut(w.Items[i].Key, lp, int.MaxValue) : -1;
                case 0x18A: return ok ? w.Items[i].Key.Length : -1;
                case 0x18B: return n;
                case 0x18F: return Find(w, Str((sbyte*)lp), i, false);
                case 0x18C: { int f = Find(w, Str((sbyte*)lp), i, false); return f >= 0 ? SetSel(w, f) : -1; }
                case 0x199: return ok ? (int)w.Items[i].Value : -1;
                case 0x19A: if (!ok) return -1; w.Items[i] = new(w.Items[i].Key, (uint)lp); return 0;
            }
        }
        if (w.Class == "msctls_progress32")
            switch (m)
            {
                case 1025: { int old = w.Lo | w.Hi << 16; w.Lo = lp & 0xFFFF; w.Hi = (lp >> 16) & 0xFFFF; w.Pos = InRange(w, w.Pos); return old; }
                case 1026: { int old = w.Pos; w.Pos = InRange(w, i); return old; }
                case 1028: { int old = w.Step; w.Step = i; return old; }
                case 1029: { int old = w.Pos; w.Pos += w.Step; if (w.Pos > w.Hi) w.Pos = w.Lo + (w.Pos - w.Hi); w.Pos = InRange(w, w.Pos); return old; }
            }
        return 0;
    }

    /// <summary>SC_CLOSE sends WM_CLOSE; SC_MINIMIZE and SC_RESTORE set and clear the minimized state.</summary>
    private static int SysCommand(Win w, uint command)
    {
        if (command == 0xF060)
        {
            return Deliver(w, 16, 0, 0);
        }
        if (command == 0xF020 || command == 0xF120)
        {
            w.Iconic = command == 0xF020;
        }
        return 0;
    }

    /// <summary>A progress bar's position stays in its range.</summary>
    private static int InRange(Win w, int pos)
    {
        return Math.Max(w.Lo, Math.Min(w.Hi, pos));
    }

    private static string WindowText(Win w) => w.Class == "ComboBox" && w.Sel >= 0 ? w.Items[w.Sel].Key : w.Text;

    /// <summary>The radio buttons of w's group: back to the button that starts the group, then on while radios follow.</summary>
    internal static List<Win> RadioGroup(Win w)
    {
        List<Win> all = Children(w.Parent), g = new();
        int k = all.IndexOf(w);
        while (k > 0 && !all[k].Group && all[k - 1].Kind == BS_RADIO) k--;
        for (int j = k; j < all.Count && all[j].Kind == BS_RADIO && (j == k || !all[j].Group); j++) g.Add(all[j]);
        return g;
    }

    /// <summary>ShowWindow: a window that is shown first hears WM_WINDOWPOSCHANGING and may drop the show.</summary>
    internal static unsafe void ShowWindowRecord(int h)
    {
        Win w = W(h);
        if (w == null) return;
        int* pos = stackalloc int[7];
        pos[0] = h; pos[6] = 0x40 | 3; // SWP_SHOWWINDOW | SWP_NOSIZE | SWP_NOMOVE
        Deliver(w, 0x46, 0, (int)pos);
        if ((pos[6] & 0x40) != 0) w.Visible = true;
    }

    internal static unsafe int SendMessageA(HWND__* h, uint m, uint w, int l) => Deliver(W((int)h), m, w, l);

    internal static int PostMessageA(int h, uint m, uint w, int l)
    {
        if (W(h) == null) return 0;
        lock (s_posted) s_posted.Enqueue(new[] { h, (int)m, (int)w, l });
        return 1;
    }

    /// <summary>GetMessage without waiting: takes the oldest posted message; 0 when none is queued.</summary>
    internal static unsafe int TakePostedMessage(tagMSG* msg)
    {
        int[] q;
        lock (s_posted) { if (s_posted.Count == 0) return 0; q = s_posted.Dequeue(); }
        for (int i = 0; i < 4; i++) ((int*)msg)[i] = q[i];
        return 1;
    }

    internal static unsafe int DispatchMessageA(tagMSG* msg) => Deliver(W(*(int*)msg), *(uint*)((int)msg + 4), *(uint*)((int)msg + 8), *(int*)((int)msg + 12));

    internal static int EnableWindow(int h, int enable)
    {
        Win w = W(h) ?? throw new InvalidOperationException("EnableWindow on no window");
        bool was = w.Enabled;
        w.Enabled = enable != 0;
        return was ? 0 : 1;
    }

    internal static unsafe int RedrawWindow(int h, tagRECT* r, HRGN__* rgn, uint flags) { Win w = W(h); if (w != null) w.Redraws++; return w != null ? 1 : 0; }

    internal static unsafe int UpdateWindow(int h) => RedrawWindow(h, null, null, 0);

    internal static unsafe int GetClientRect(int h, tagRECT* r)
    {
        Win w = W(h);
        if (w == null) return 0;
        int* p = (int*)r; p[0] = 0; p[1] = 0; p[2] = w.R - w.L; p[3] = w.B - w.T;
        return 1;
    }

    internal static unsafe int GetWindowRectManaged(HWND__* h, tagRECT* r)
    {
        Win w = W((int)h);
        if (w == null) return 0;
        int* p = (int*)r; p[0] = w.L; p[1] = w.T; p[2] = w.R; p[3] = w.B;
        return 1;
    }

    internal static unsafe int IsIconic(void* h) => W((int)h)?.Iconic == true ? 1 : 0;

    internal static unsafe HWND__* FindWindowA(sbyte* cls, sbyte* title)
    {
        string c = Str(cls), t = Str(title);
        lock (s_windows)
            foreach (Win w in s_windows.Values)
                if (w.Parent == 0 && (c == null || w.Class == c) && (t == null || w.Text == t)) return (HWND__*)w.Handle;
        return null;
    }

    /// <summary>The most recently created visible window owned by h, or h itself.</summary>
    internal static unsafe HWND__* GetLastActivePopup(void* h)
    {
        int found = (int)h;
        lock (s_windows)
            foreach (Win w in s_windows.Values)
                if (w.Owner == (int)h && w.Visible && w.Handle > found) found = w.Handle;
        return (HWND__*)found;
    }

    internal static short GetKeyState(int vk) => s_keys[vk & 255];

    internal static int ReleaseCapture() { s_capture = 0; return 1; }

    internal static int GetCapture() => s_capture;

    internal static unsafe int MessageBoxA(HWND__* h, sbyte* text, sbyte* caption, uint type)
    {
        Console.WriteLine("[" + Str(caption) + "] " + Str(text));
        return 1;
    }

    /// <summary>An icon of the program's resources (src/DialogClasses.cs); null for an id that it does not hold.</summary>
    internal static unsafe HICON__* LoadIconA(HINSTANCE__* inst, ushort id)
    {
        if (Resource(14, id) == null)
        {
            return null;
        }
        int h = NewHandle();
        lock (s_icons)
        {
            s_icons.Add(h);
        }
        return (HICON__*)h;
    }

    internal static unsafe int DestroyIconManaged(HICON__* h) { lock (s_icons) return s_icons.Remove((int)h) ? 1 : 0; }

    internal static unsafe int LoadCursorA(HINSTANCE__* inst, ushort id) => 0x10000 + id;

    /// <summary>A bitmap of the program's resources, blank, of the width and height that it declares; null for another id.</summary>
    internal static unsafe HBITMAP__* LoadBitmapA(void* inst, ushort id)
    {
        string size = Resource(2, id);
        if (size == null)
        {
            return null;
        }
        int h = NewHandle();
        lock (s_bitmaps)
        {
            s_bitmaps[h] = Array.ConvertAll(size.Split(' '), int.Parse);
        }
        return (HBITMAP__*)h;
    }

    /// <summary>GetObject on a bitmap: a BITMAP of its own size at 32 bits per pixel; 0 for a handle that is no bitmap.</summary>
    internal static unsafe int GetObjectA(void* h, int size, void* buffer)
    {
        int[] bitmap;
        lock (s_bitmaps)
        {
            s_bitmaps.TryGetValue((int)h, out bitmap);
        }
        if (bitmap == null || size < 24)
        {
            return 0;
        }
        int* b = (int*)buffer;
        b[0] = 0;
        b[1] = bitmap[0];
        b[2] = bitmap[1];
        b[3] = bitmap[0] * 4;
        b[4] = 1 | 32 << 16;
        b[5] = 0;
        return 24;
    }

    /// <summary>A menu of the program's resources with its pop-ups and their items, all enabled; 0 for another id.</summary>
    internal static unsafe int LoadMenuA(HINSTANCE__* inst, ushort id)
    {
        string popups = Resource(4, id);
        if (popups == null)
        {
            return 0;
        }
        int h = NewHandle();
        lock (s_menus)
        {
            s_menus[h] = new();
            string[] each = popups.Split('|');
            for (int pos = 0; pos < each.Length; pos++)
            {
                int sub = NewHandle();
                s_menus[sub] = new();
                foreach (string item in each[pos].Split(' '))
                {
                    s_menus[sub][uint.Parse(item)] = 0;
                }
                s_menus[h][0x80000000u | (uint)pos] = (uint)sub;
            }
        }
        return h;
    }

    /// <summary>The pop-up at position pos; 0 for no menu or past its last pop-up.</summary>
    internal static int GetSubMenu(int menu, int pos)
    {
        lock (s_menus)
        {
            if (!s_menus.TryGetValue(menu, out var items) || !items.TryGetValue(0x80000000u | (uint)pos, out uint sub))
            {
                return 0;
            }
            return (int)sub;
        }
    }

    /// <summary>Sets MF_GRAYED/MF_DISABLED of an item; returns its former state, -1 for an item that the menu lacks.</summary>
    internal static int EnableMenuItem(int menu, uint id, uint flags)
    {
        lock (s_menus)
        {
            if (!s_menus.TryGetValue(menu, out var items) || !items.TryGetValue(id, out uint old))
            {
                return -1;
            }
            items[id] = flags & 3;
            return (int)old;
        }
    }

    internal static int SetMenu(int h, int menu)
    {
        W(h).Menu = menu;
        return 1;
    }

    /// <summary>A user picks the item id from a pop-up of the window's menu: WM_COMMAND is posted; 0 when the item is missing or grayed.</summary>
    internal static int UserPickMenuItem(int h, uint id)
    {
        lock (s_menus)
        {
            foreach (KeyValuePair<uint, uint> popup in s_menus[W(h).Menu])
            {
                if (s_menus[(int)popup.Value].TryGetValue(id, out uint state) && state == 0)
                {
                    return PostMessageA(h, 273, id, 0);
                }
            }
        }
        return 0;
    }

    internal static int SetForegroundWindow(int h)
    {
        s_foreground = h;
        return 1;
    }

    internal static int SetEventManaged(int hEvent) { if (hEvent == 0) return 0; lock (s_events) s_events.Add(hEvent); return 1; }

    internal static bool EventIsSet(int hEvent) { lock (s_events) return s_events.Contains(hEvent); }
}
