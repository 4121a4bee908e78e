/*
 * Exercises the program's dialogs, property pages and controls through their native objects. A
 * test makes the object, writes fields at fixed offsets, and creates the window from its template.
 * It then sends the messages that clicks, typing, selections and keys would send, and checks
 * enabled states, texts, check states, results and stored fields. Small helpers hide the pointer
 * work: H reads the window handle at offset 32, C finds a child by control id, and S and SetS read
 * and write CString fields. The Preferences sheet is driven tab by tab, and its page objects come
 * from the array whose pointer is stored at offset 88.
 */
using System.Linq;
using Xunit;
using static PageMaster.Module1;

namespace PageMaster.Tests;

// Dialogs and controls: each dialog is made by its constructor, created through
// DialogCreate with its template, and driven by the messages that a user's actions send.
public unsafe class DialogTests
{
    /// <summary>
    /// Fields are written before DialogCreate so that the dialog's initialisation sees them. The
    /// assertion fails the test if creation returns anything but 1.
    /// </summary>
    static void* Open(string cls, params (int off, int value)[] fields)
    {
        void* d = NewObject(cls);
        foreach (var f in fields) *(int*)((int)d + f.off) = f.value;
        Assert.Equal(1, DialogCreate((CDialog*)d, IddOf(cls), null));
        return d;
    }
    static int H(void* d) => *(int*)((int)d + 32);
    static Win C(void* d, int id) => Child(H(d), id);
    /// <summary>
    /// Click sends 0xF5 to the child and Type sends 12 with the ANSI text as lParam. Both use
    /// SendMessageA, so the dialog's handlers have run when the helper returns.
    /// </summary>
    static void Click(void* d, int id) => SendMessageA((HWND__*)C(d, id).Handle, 0xF5, 0, 0);
    static void Type(void* d, int id, string s) => SendMessageA((HWND__*)C(d, id).Handle, 12, 0, (int)Ansi(s));
    static string S(void* d, int off) => Str(CString_GetString((ATL.CSimpleStringT*)((int)d + off)));
    static void SetS(void* d, int off, string s) => CString_Assign((ATL.CStringT*)((int)d + off), Ansi(s));
    static bool On(void* d, int id) => C(d, id).Enabled;
    /// <summary>
    /// Posts 256 with the key code and lParam, then pumps until PumpMessage returns 0, so any
    /// follow-up messages posted on the way are also handled.
    /// </summary>
    static void Key(int h, uint vk, int lp = 0)
    {
        PostMessageA(h, 256, vk, lp);
        while (PumpMessage() != 0) { }
    }
    static void* Sheet()
    {
        void* s = NewObject("Preferences");
        Assert.Equal(1, PropertySheetCreate((CPropertySheet*)s, null));
        return s;
    }
    static void* Tab(void* s, int i) // the user picks tab i (PSM_SETCURSEL); its page
    {
        SendMessageA((HWND__*)H(s), 0x465, (uint)i, 0);
        // The page object is read from the array whether or not the switch was accepted; a refused
        // switch leaves the page without a window, so H of it is 0.
        return (void*)(*(int**)((int)s + 88))[i];
    }
    static int Notify(void* d, int id, int code)
    {
        // The first three ints form the notification header: sending window, control id and code.
        int* hdr = stackalloc int[6];
        hdr[0] = H(d); hdr[1] = id; hdr[2] = code;
        return SendMessageA((HWND__*)H(d), 78, (uint)id, (int)hdr);
    }

    [Fact]
    public void DataExchangeOnlyDialogsLoadAndSaveTheirFields()
    {
        // Each entry names a dialog, the id of its edit and the offset of the CString it exchanges
        // with. The text set before creation must appear in the edit, and typed text must come
        // back through UpdateData(1).
        var cases = new (string cls, int id, int off)[] { ("CallComplete", 1038, 116), ("DeactivateViaPhone", 1028, 116), ("DTMFProps", 1107, 124),
            ("ProductActivation", 1053, 116), ("ProductEvaluation", 1053, 116), ("ProductLicensing", 1053, 116), ("SMPPProps", 1012, 136),
            ("SMTPProps", 1005, 116), ("ValidatePassword", 1028, 116), ("WCTPProps", 1010, 136), ("GroupProperties", 1001, 128) };
        foreach (var (cls, id, off) in cases)
        {
            void* d = NewObject(cls);
            SetS(d, off, "in " + cls);
            Assert.Equal(1, DialogCreate((CDialog*)d, IddOf(cls), null));
            Assert.Equal("in " + cls, C(d, id).Text);
            Type(d, id, "out");
            Assert.Equal(1, CWnd_UpdateData((CWnd*)d, 1));
            Assert.Equal("out", S(d, off));
        }
        // These dialogs only need to open and become visible.
        foreach (string cls in new[] { "AboutBox", "CCProperties", "FieldChooser", "GroupMembership", "MessageRecipients", "ViewScheduledMessages" })
            Assert.True(W(H(Open(cls))).Visible);
    }

    [Theory]
    [InlineData("ActivateViaInternet")]
    [InlineData("DeactivateViaInternet")]
    public void ProxyChecksEnableTheProxyFields(string cls)
    {
        // With 1 at offset 300 all five proxy fields start disabled. Checking 1033 enables all
        // five, 1034 then disables 1039 and 1093 but not 1037, and clearing 1033 disables 1037 and
        // 1034.
        void* d = Open(cls, (300, 1));
        Assert.False(On(d, 1037) || On(d, 1038) || On(d, 1034) || On(d, 1039) || On(d, 1093));
        Click(d, 1033);
        Assert.True(On(d, 1037) && On(d, 1038) && On(d, 1034) && On(d, 1039) && On(d, 1093));
        Click(d, 1034);
        Assert.True(On(d, 1037) && !On(d, 1039) && !On(d, 1093));
        Click(d, 1033);
        Assert.False(On(d, 1037) || On(d, 1034));
    }

    [Fact]
    public void ActivateViaPhoneAndAddServerInitialise()
    {
        // Initialisation must reset the 7 written at 140 to 0 and check 1094. AddServer must give
        // the focus to 1028.
        void* p = Open("ActivateViaPhone", (120, -1), (140, 7));
        Assert.Equal(0, *(int*)((int)p + 140));
        Assert.Equal(1, C(p, 1094).Check);
        void* a = Open("AddServer");
        Assert.Equal(C(a, 1028).Handle, s_focus);
    }

    [Fact]
    public void ConnectionProgressCancelsOrSignalsAndStaysHidden()
    {
        // Without the fields at 220, 124 and 316 the dialog stays hidden. With them it shows, and
        // 316 names the event that Cancel sets.
        void* hidden = Open("ConnectionProgress");
        Assert.False(W(H(hidden)).Visible);
        void* d = Open("ConnectionProgress", (220, 1), (124, 1), (316, 0x7731));
        Assert.True(W(H(d)).Visible);
        Click(d, 2);
        Assert.True(EventIsSet(0x7731));
        // While 124 is 1, Cancel only signals and the result stays 0, and 273 with id 1 does not
        // end the dialog either. Once 124 is 0, Cancel ends it with result 2 and hides it.
        Assert.Equal(0, W(H(d)).Result);
        SendMessageA((HWND__*)H(d), 273, 1, 0); // Enter does not close it
        Assert.Equal(0, W(H(d)).Result);
        *(int*)((int)d + 124) = 0;
        Click(d, 2);
        Assert.Equal(2, W(H(d)).Result);
        Assert.False(W(H(d)).Visible);
    }

    [Fact]
    public void DevicePropertiesRadiosListCopyAndIcons()
    {
        void* d = Open("DeviceProperties");
        // Radio 1018 enables 1019 and radio 1017 disables it. A list selection enables 1030, and
        // selecting nothing disables it.
        Click(d, 1018);
        Assert.True(On(d, 1019));
        Click(d, 1017);
        Assert.False(On(d, 1019));
        SendMessageA((HWND__*)C(d, 1153).Handle, 0x180, 0, (int)Ansi("row"));
        UserSelect(C(d, 1153).Handle, 0);
        Assert.True(On(d, 1030));
        UserSelect(C(d, 1153).Handle, -1);
        Assert.False(On(d, 1030));
        Type(d, 1020, "555");
        // Typing in 1020 copies the text into the four fields until 1000 is clicked. After that
        // they keep "555" when "666" is typed.
        Assert.Equal(new[] { "555", "555", "555", "555" }, new[] { 1021, 1022, 1031, 1033 }.Select(i => C(d, i).Text));
        Click(d, 1000);
        Type(d, 1020, "666");
        Assert.Equal("555", C(d, 1021).Text);
        HICON__* i1 = LoadIconA(null, 128), i2 = LoadIconA(null, 128);
        *(HICON__**)((int)d + 1088) = i1; *(HICON__**)((int)d + 1092) = i2;
        DestroyWindowRecord(H(d));
        // The two icons were handed to the dialog at 1088 and 1092, and the test expects 0 from
        // both calls once its window is destroyed.
        Assert.Equal(0, DestroyIconManaged(i1) + DestroyIconManaged(i2));
    }

    [Fact]
    public void MessagePromptLoadsThePickedMessage()
    {
        // Both records are zeroed 128-byte blocks. picked carries the text at 104, the subject at
        // 116 and 1 in the ints at 84 and 100. current is the record the dialog edits, passed at
        // offset 208.
        byte* picked = (byte*)calloc(1, 128), current = (byte*)calloc(1, 128);
        CString_Assign((ATL.CStringT*)(picked + 104), Ansi("hello"));
        CString_Assign((ATL.CStringT*)(picked + 116), Ansi("subject"));
        *(int*)(picked + 84) = 1; *(int*)(picked + 100) = 1;
        void* d = Open("MessagePrompt", (208, (int)current));
        int combo = C(d, 1026).Handle;
        ComboBox_SetItemData((CComboBox*)((int)d + 388), ComboBox_AddString((CComboBox*)((int)d + 388), Ansi("first")), (uint)picked);
        // SelectString finds "first" by its prefix "fir" and returns index 0.
        Assert.Equal(0, ComboBox_SelectString((CComboBox*)((int)d + 388), -1, Ansi("fir")));
        Assert.Equal(0, W(combo).Sel);
        UserSelect(combo, 0);
        Assert.Equal("subject", C(d, 1038).Text);
        Assert.Equal("hello", C(d, 1037).Text);
        Assert.Equal(1, C(d, 1033).Check);
        Assert.Equal("hello", Str(CString_GetString((ATL.CSimpleStringT*)(current + 104))));
        // 1040 follows the text length: 5 for "hello" here, and 3 after "hey" is typed.
        Assert.Equal("5", C(d, 1040).Text);
        Assert.True(On(d, 1) && On(d, 1038) && !On(d, 1088) && On(d, 5));
        Type(d, 1037, "hey");
        Assert.Equal("hey", Str(CString_GetString((ATL.CSimpleStringT*)(current + 104))));
        Assert.Equal("3", C(d, 1040).Text);
        CString_Assign((ATL.CStringT*)(picked + 104), Ansi(""));
        UserSelect(combo, 0);
        // With an empty picked text, OK stays disabled until something is typed.
        Assert.False(On(d, 1));
        Type(d, 1037, "x");
        Assert.True(On(d, 1));
    }

    [Fact]
    public void PasswordEnablesOkOnlyWhileTheTextsMatch()
    {
        void* d = NewObject("Password");
        // The expected password goes to 296 before creation. OK is enabled only while 1028 holds
        // exactly that text.
        SetS(d, 296, "secret");
        DialogCreate((CDialog*)d, IddOf("Password"), null);
        Type(d, 1028, "secr");
        Assert.False(On(d, 1));
        Key(C(d, 1028).Handle, 13); // Enter through a disabled OK leaves the dialog open
        Assert.True(W(H(d)).Visible);
        Type(d, 1028, "secret");
        Assert.True(On(d, 1));
        // With matching text, Enter ends the dialog with result 1.
        Key(C(d, 1028).Handle, 13);
        Assert.Equal(1, W(H(d)).Result);
    }

    [Fact]
    public void PreDefinedMessagesRenamesTheSelectedRowAndKeepsItSelected()
    {
        byte* m = (byte*)calloc(1, 128);
        void* d = Open("PreDefinedMessages");
        // The list object lives inside the dialog at offset 120, and its window is child 1040.
        var list = (CListBox*)((int)d + 120);
        foreach (string s in new[] { "a", "b", "c" }) ListBox_AddString(list, Ansi(s));
        ListBox_SetItemData(list, 0, (uint)m);
        ListBox_SetCurSel(list, 0);
        *(byte**)((int)d + 380) = m;
        Type(d, 1112, "renamed");
        // The renamed row leaves index 0 and reappears at index 2. It stays selected with its item
        // data, and the name is written at 112 of the record.
        Assert.Equal(new[] { "b", "c", "renamed" }, C(d, 1040).Items.Select(i => i.Key));
        Assert.Equal(2, ListBox_GetCurSel(list));
        Assert.Equal((uint)m, ListBox_GetItemData(list, 2));
        Assert.Equal("renamed", Str(CString_GetString((ATL.CSimpleStringT*)(m + 112))));
        Type(d, 1037, "text");
        Assert.Equal("text", Str(CString_GetString((ATL.CSimpleStringT*)(m + 104))));
        // The text goes to 104 of the record, and 1038 shows its length, 4 for "text".
        Assert.Equal("4", C(d, 1038).Text);
    }

    [Fact]
    public void PreferencesConnectivityModeAndCheckSetTheControls()
    {
        void* d = Open("PreferencesConnectivity");
        // Radio 1019 enables 1030 and 1033, disables 1026 and 1034, and marks the page modified.
        // Checking 1033 enables 1026 and 1057, and radio 1018 turns 1030 and 1033 off again.
        Click(d, 1019);
        Assert.True(On(d, 1030) && On(d, 1033) && !On(d, 1026) && !On(d, 1034));
        Assert.True(W(H(d)).Modified);
        Click(d, 1033);
        Assert.True(On(d, 1026) && On(d, 1057));
        Click(d, 1018);
        Assert.True(!On(d, 1030) && !On(d, 1033) && On(d, 1026));
    }

    [Fact]
    public void PreferencesContentEditFollowsItsCheck()
    {
        // With 1 at 144 the edit 1037 starts enabled, and clearing 1035 disables it.
        void* d = Open("PreferencesContent", (144, 1));
        Assert.True(On(d, 1037));
        Click(d, 1035);
        Assert.False(On(d, 1037));
    }

    [Fact]
    public void PreferencesSheetShowsOnePageAtATime()
    {
        void* s = Sheet();
        void* connectivity = Tab(s, 0);
        // The page has no child with id 1, so C returns null.
        Assert.True(W(H(connectivity)).Visible && C(connectivity, 1) == null);
        Type(connectivity, 1037, "-3");
        Assert.Equal(0, H(Tab(s, 1))); // refused: the page stays
        // After the -3 is refused, a value of 3 lets the switch go through and hides the
        // connectivity page.
        Type(connectivity, 1037, "3");
        void* content = Tab(s, 1);
        Assert.True(W(H(content)).Visible && !W(H(connectivity)).Visible);
    }

    [Fact]
    public void PreferencesSheetSavesTwoPagesOnOk()
    {
        void* s = Sheet(), connectivity = Tab(s, 0);
        Type(connectivity, 1028, "COM2");
        void* options = Tab(s, 4);
        Type(options, 1028, "me");
        // OK saves each visited page: the text typed on the connectivity page lands at 936, and
        // the text on the options page lands at 140.
        Click(s, 1);
        Assert.Equal(1, W(H(s)).Result);
        Assert.Equal("COM2", S(connectivity, 936));
        Assert.Equal("me", S(options, 140));
    }

    [Fact]
    public void PreferencesDatabaseServerModeAndApply()
    {
        void* s = Sheet();
        void* options = Tab(s, 4);
        // The options page is filled first. Its texts show up in 1048 to 1050 of the database page
        // only after Apply.
        foreach (int i in new[] { 1028, 1029, 1030 }) Type(options, i, "t" + i);
        void* d = Tab(s, 2);
        UserSelect(C(d, 1016).Handle, -1);
        Click(d, 1042); // the radio at index 4
        // Selecting nothing in 1016 and clicking 1042 enables these nine controls and disables the
        // eleven below.
        Assert.True(new[] { 1027, 1028, 1026, 1031, 1032, 1033, 1039, 1025, 1030 }.All(i => On(d, i)));
        Assert.True(new[] { 1020, 1015, 1021, 1023, 1016, 1040, 1041, 1038, 1036, 1037, 1029 }.All(i => !On(d, i)));
        Click(d, 1033);
        Assert.True(On(d, 1037) && On(d, 1029));
        Assert.True(W(H(d)).Modified);
        // Apply copies the option texts and clears the page's modified state.
        Click(s, 0x3021); // Apply
        Assert.Equal(new[] { "t1028", "t1029", "t1030" }, new[] { 1048, 1049, 1050 }.Select(i => C(d, i).Text));
        Assert.False(W(H(d)).Modified);
    }

    [Fact]
    public void PreferencesLoggingEnablesByLoggingAndMode()
    {
        // Mode 2 at 140 selects item 2 of 1033, but with logging off all four controls are
        // disabled. Checking 1034 enables three of them, and 1043 enables 1035.
        void* d = Open("PreferencesLogging", (140, 2));
        Assert.Equal(2, C(d, 1033).Sel);
        Assert.False(On(d, 1033) || On(d, 1042) || On(d, 1030) || On(d, 1035));
        Click(d, 1034);
        Assert.True(On(d, 1033) && On(d, 1042) && On(d, 1030) && !On(d, 1035));
        Click(d, 1043);
        Assert.True(On(d, 1035));
        W(H(d)).Modified = false;
        Type(d, 1037, "5");
        Assert.True(W(H(d)).Modified);
        // Typing in 1037 marks the page modified but leaves the mode at 140 as it was.
        Assert.Equal(2, *(int*)((int)d + 140));
    }

    [Fact]
    public void PreferencesOptionsReloadsOnEveryLaterActivation()
    {
        void* d = Open("PreferencesOptions");
        SetS(d, 140, "x");
        Notify(d, 0, unchecked((int)0xFFFFFF38)); // PSN_SETACTIVE, the first
        Assert.Equal("", C(d, 1028).Text);
        // The string at 140 was changed after creation. The first activation still shows "", and
        // only this second one reloads "x".
        Notify(d, 0, unchecked((int)0xFFFFFF38));
        Assert.Equal("x", C(d, 1028).Text);
    }

    [Fact]
    public void ScheduleDeliveryEnablesItsFiveControlsOnlyForMode1WithTheCheck()
    {
        int[] five = { 1116, 1032, 1080, 1149, 1117 };
        // With mode 1 at 576 the five controls follow check 1087, and radio 1082 turns them off.
        // After 1145 they stay off, along with 1078, 1079, 1082, 1087 and 1144.
        void* d = Open("ScheduleDelivery", (576, 1));
        Click(d, 1087);
        Assert.True(five.All(i => On(d, i)));
        Click(d, 1082);
        Assert.True(five.All(i => !On(d, i)));
        Click(d, 1087);
        Click(d, 1145);
        Assert.True(five.All(i => !On(d, i)));
        Assert.True(new[] { 1078, 1079, 1082, 1087, 1144 }.All(i => !On(d, i)));
    }

    [Fact]
    public void SelectProtocolStartsFromItsMode()
    {
        void* a = Open("SelectProtocol");
        // By default 1157 starts checked; with 1 at 624, 1154 is checked and 1157 disabled.
        Assert.Equal(1, C(a, 1157).Check);
        void* b = Open("SelectProtocol", (624, 1));
        Assert.True(C(b, 1154).Check == 1 && !On(b, 1157));
    }

    [Fact]
    public void ServiceProviderSelectionAndIcons()
    {
        void* d = Open("ServiceProviderProperties");
        // The list at offset 124 is child 1153, and selecting its row enables 1030. The icon at
        // 292 is expected to be gone once the window is destroyed.
        ListBox_AddString((CListBox*)((int)d + 124), Ansi("p"));
        UserSelect(C(d, 1153).Handle, 0);
        Assert.True(On(d, 1030));
        HICON__* i = LoadIconA(null, 128);
        *(HICON__**)((int)d + 292) = i;
        DestroyWindowRecord(H(d));
        Assert.Equal(0, DestroyIconManaged(i));
    }

    [Fact]
    public void SnppAndTapChecksEnableTheirField()
    {
        void* s = Open("SNPPProps");
        // 1015 starts disabled and 1006 enables it. In TAP, 1 at 132 makes 1024 start enabled, and
        // 1023 disables it.
        Assert.False(On(s, 1015));
        Click(s, 1006);
        Assert.True(On(s, 1015));
        void* t = Open("TAPProps", (132, 1));
        Assert.True(On(t, 1024));
        Click(t, 1023);
        Assert.False(On(t, 1024));
    }

    [Fact]
    public void ViewScheduledMessagesRedrawsOnAColumnClick()
    {
        void* d = Open("ViewScheduledMessages");
        int* nm = stackalloc int[6];
        // The header sent to the dialog holds window, id 1081 and code -2. With the int at index 3
        // still 0, nothing is redrawn.
        nm[0] = C(d, 1081).Handle; nm[1] = 1081; nm[2] = -2;
        SendMessageA((HWND__*)H(d), 78, 1081, (int)nm);
        Assert.Equal(0, C(d, 1081).Redraws);
        nm[3] = 1; // a column
        SendMessageA((HWND__*)H(d), 78, 1081, (int)nm);
        Assert.Equal(1, C(d, 1081).Redraws);
    }

    // ---- controls ----
    [Fact]
    public void ViewDevicesShortcutsFoldCtrlIntoTheKeysThatTheLoopPumps()
    {
        void* d = Open("ViewDevices");
        int* table = *(int**)((int)d + 2532);
        // The shortcut table at 2532 gets a count of 1, then one entry with key value 0x20000041
        // and command 0x5150.
        table[0] = 1; table[1] = 0x20000041; table[2] = 0x5150;
        CWnd_SetFocus(CWnd_FromHandle((HWND__*)C(d, 1011).Handle));
        // The log is cleared after the focus change so that only the keys' effects are counted.
        W(H(d)).Log.Clear();
        Key(s_focus, 'A');
        Key(s_focus, 17, 0x1000000); // the right Ctrl
        Key(s_focus, 'A');
        SendMessageA((HWND__*)s_focus, 257, 17, 0x1000000);
        // Only the 'A' pressed while the right Ctrl is down may produce 1025, exactly once; the
        // bare 'A' before it must not.
        Assert.Equal(1, W(H(d)).Log.Count(m => m == 1025));
    }

    [Fact]
    public void ColoredCheckBoxClickTogglesAndDragCopies()
    {
        int parent = CreateWindowRecord("#32770", "", 0, 0);
        void* a = NewObject("ColoredCheckBox"), b = NewObject("ColoredCheckBox");
        Attach(a, CreateWindowRecord("Button", "", parent, 1, BS_CHECK));
        Attach(b, CreateWindowRecord("Button", "", parent, 2, BS_CHECK));
        // A press on a sets it to 1 and stores 1 in the shared m_ccbGlobalState. A move over b
        // with wParam 0 leaves b unchanged, wParam 1 copies the state, and nothing keeps the mouse
        // captured.
        SendMessageA((HWND__*)H(a), 0x201, 1, 0);
        Assert.Equal(1, GetCheckState((CColoredCheckBox*)a));
        Assert.Equal(1, m_ccbGlobalState);
        SendMessageA((HWND__*)H(b), 0x200, 0, 0);
        Assert.Equal(0, GetCheckState((CColoredCheckBox*)b));
        SendMessageA((HWND__*)H(b), 0x200, 1, 0);
        Assert.Equal(1, GetCheckState((CColoredCheckBox*)b));
        Assert.Equal(0, GetCapture());
        // A second press sets a back to 0, so dragging onto b copies 0.
        SendMessageA((HWND__*)H(a), 0x201, 1, 0);
        SendMessageA((HWND__*)H(b), 0x200, 1, 0);
        Assert.Equal(0, GetCheckState((CColoredCheckBox*)b));
        // The global state outlives this test, so it is reset here.
        m_ccbGlobalState = 0;
    }

    [Fact]
    public void ToolbarEditChangeReachesTheMainFrame()
    {
        int frame = CreateWindowRecord("AfxFrameOrView", "PageMaster", 0, 0);
        void* mainFrame = NewObject("MainFrame");
        Attach(mainFrame, frame);
        int old = g_hMainWindow;
        // The frame window becomes g_hMainWindow for this test. The old value is restored at the
        // end.
        g_hMainWindow = frame;
        void* edit = NewObject("CtrlToolbarEdit");
        // The edit gets id 0xE124 inside the frame. The log is cleared after its text is set, so
        // 1027 must arrive while the queue is pumped.
        Attach(edit, CreateWindowRecord("Edit", "", frame, 0xE124));
        SendMessageA((HWND__*)H(edit), 12, 0, (int)Ansi("pager"));
        W(frame).Log.Clear();
        while (PumpMessage() != 0) { }
        Assert.Contains(1027u, W(frame).Log);
        g_hMainWindow = old;
        DestroyWindowRecord(frame);
    }
}
