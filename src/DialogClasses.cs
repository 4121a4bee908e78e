// The program's classes of windows: for each, its class table (message map, DoDataExchange, OnInitDialog,
// PreTranslateMessage, OnSetActive, OnApply: the virtual functions that MFC reaches through the object), its
// size, and for a dialog its template in the plainest working form: the controls that its code looks up, by
// the ids in the code (E edit, C check box, R radio group, B button, L list box, M combo box, D date-time,
// X report, K colour picker, S static; a combo box's entries follow its id, each after ':'); OK (1) and
// Cancel (2) are added, but not to a property page. The dialog's template id is 100 + its place in the table (IddOf).
using System.Collections.Generic;

namespace PageMaster;

internal partial class Module1
{
    /// <summary>
    /// Each entry gives one class's name, its template string (null for a window class that is not
    /// a dialog), the native object size and the class table pointer stored as an int; IddOf(void*)
    /// finds an entry by Table alone, so each registered class needs its own table.
    /// </summary>
    internal sealed class WndClassInfo
    {
        internal string Name, Template;
        internal int Size, Table;
    }

    /// <summary>
    /// Filled once by Classes() and returned from then on, so every lookup sees the same order and
    /// therefore the same template ids.
    /// </summary>
    private static List<WndClassInfo> s_classList;

    /// <summary>
    /// The object size comes from sizeof(T). PreTranslateMessage is chosen three ways: a given pre
    /// is used as it is; a class without a template keeps null; a dialog without one gets
    /// CDialog_PreTranslateMessage. For example, AboutBox gets the default, ColoredCheckBox keeps
    /// null and ViewDevices keeps its own.
    /// </summary>
    private static unsafe void Reg<T>(List<WndClassInfo> l, string name, string template, delegate*<T*, AFX_MSGMAP*> map, delegate*<T*, CDataExchange*, void> ddx = null,
        delegate*<T*, int> init = null, delegate*<T*, tagMSG*, int> pre = null, delegate*<T*, int> active = null, delegate*<T*, int> apply = null) where T : unmanaged
        => l.Add(new WndClassInfo { Name = name, Template = template, Size = sizeof(T), Table = ClassTable(map, ddx, init, pre != null || template == null ? pre : (delegate*<CDialog*, tagMSG*, int>)&CDialog_PreTranslateMessage, active, apply) });

    /// <summary>
    /// Each entry's place in the list is its template id less 100, so a new entry inserted anywhere
    /// shifts the id of every entry after it; adding new entries at the end keeps existing ids.
    /// </summary>
    private static unsafe List<WndClassInfo> Classes()
    {
        if (s_classList != null) return s_classList;
        var l = new List<WndClassInfo>();
        // Index 0, so AboutBox's template id is 100; the 38 dialog entries down to WCTPProps take
        // 100 to 137.
        Reg<CDlgAboutBox>(l, "AboutBox", "S1039 S1038 S1040", &AboutBoxGetMessageMap, &AboutBoxDoDataExchange);
        Reg<CDlgActivateViaInternet>(l, "ActivateViaInternet", "E1028 C1033 E1037 E1038 C1034 E1039 E1093", &ActivateViaInternetGetMessageMap, &ActivateViaInternetDoDataExchange, &ActivateViaInternetOnInitDialog);
        Reg<CDlgActivateViaPhone>(l, "ActivateViaPhone", "E1009 R1094,1095 E1028 E1010", &ActivateViaPhoneGetMessageMap, &ActivateViaPhoneDoDataExchange, &ActivateViaPhoneOnInitDialog);
        Reg<CDlgAddServer>(l, "AddServer", "E1028", &AddServerGetMessageMap, &AddServerDoDataExchange, &AddServerOnInitDialog);
        Reg<CDlgCallComplete>(l, "CallComplete", "E1038 E1028", &CallCompleteGetMessageMap, &CallCompleteDoDataExchange);
        Reg<CDlgCCProperties>(l, "CCProperties", "X1011", &CCPropertiesGetMessageMap, &CCPropertiesDoDataExchange);
        Reg<CDlgConnectionProgress>(l, "ConnectionProgress", "E1053 E1028 P1052", &ConnectionProgress_GetMessageMap, &ConnectionProgress_DoDataExchange);
        Reg<CDlgDeactivateViaInternet>(l, "DeactivateViaInternet", "C1033 E1037 E1038 C1034 E1039 E1093", &DeactivateViaInternet_GetMessageMap, &DeactivateViaInternet_DoDataExchange, &DeactivateViaInternet_OnInitDialog);
        Reg<CDlgDeactivateViaPhone>(l, "DeactivateViaPhone", "E1028", &DeactivateViaPhone_GetMessageMap, &DeactivateViaPhone_DoDataExchange);
        // M1140:1 is a combo box 1140 holding one entry, and R1016,1017,1018 is one radio group of
        // three buttons.
        Reg<CDlgDeviceProperties>(l, "DeviceProperties", "E1001 M1140:1 E1002 E1003 E1004 E1020 E1021 E1022 E1031 E1033 C1000 B1008 B1009 B1012 B1011 B1007 L1153 B1055 B1056 E1019 E1104 C1044 R1016,1017,1018 E1006 B1030 B1139 E1046 E1047 E1005 E1013", &DeviceProperties_GetMessageMap, &DeviceProperties_DoDataExchange);
        Reg<CDlgDTMFProps>(l, "DTMFProps", "E1103 E1021 E1107 E1108", &DTMFProps_GetMessageMap, &DTMFProps_DoDataExchange);
        // An empty template is still a dialog, unlike null: it gets the default
        // PreTranslateMessage and a template with only the added buttons.
        Reg<CDlgFieldChooser>(l, "FieldChooser", "", &FieldChooser_GetMessageMap, &FieldChooser_DoDataExchange);
        Reg<CDlgGroupMembership>(l, "GroupMembership", "X1008", &GroupMembership_GetMessageMap, &GroupMembership_DoDataExchange);
        Reg<CDlgGroupProperties>(l, "GroupProperties", "E1001 X1011 X1012 K1101 C1033", &GroupProperties_GetMessageMap, &GroupProperties_DoDataExchange);
        Reg<CDlgMessagePrompt>(l, "MessagePrompt", "E1038 E1039 E1040 C1033 C1034 C1035 C1036 E1037 M1026 M1027 B5 B1088 C1099", &MessagePrompt_GetMessageMap, &MessagePrompt_DoDataExchange);
        Reg<CDlgMessageRecipients>(l, "MessageRecipients", "X6 X5", &MessageRecipients_GetMessageMap, &MessageRecipients_DoDataExchange);
        Reg<CDlgPassword>(l, "Password", "E1028 E1029 E1031", &Password_GetMessageMap, &Password_DoDataExchange);
        Reg<CDlgPreDefinedMessages>(l, "PreDefinedMessages", "L1040 E1112 B1041 E1038 E1039 C1033 C1034 C1035 C1036 E1037", &PreDefinedMessages_GetMessageMap, &PreDefinedMessages_DoDataExchange);
        // The sheet has no DoDataExchange and only button 12321 in its template; its five pages
        // are created and added in NewObject.
        Reg<CDlgPreferences>(l, "Preferences", "B12321", &Preferences_GetMessageMap);
        Reg<CDlgPreferencesConnectivity>(l, "PreferencesConnectivity", "B1030 B1055 B1056 R1018,1019 B1025 B1036 M1026 M1027 E1028 C1033 M1057:1 E1037 E1039 C1034 C1035", &PreferencesConnectivity_GetMessageMap, &PreferencesConnectivity_DoDataExchange);
        Reg<CDlgPreferencesContent>(l, "PreferencesContent", "C1033 C1034 C1035 C1036 E1037 E1043 E1045 E1038 C1039 C1099", &PreferencesContent_GetMessageMap, &PreferencesContent_DoDataExchange, &PreferencesContent_OnInitDialog);
        // Named arguments skip init, pre and active, so only OnApply is set beyond the map and
        // data exchange.
        Reg<CDlgPreferencesDatabase>(l, "PreferencesDatabase", "R1018,1019,1022,1024,1042,1043 M1016 E1020 E1015 E1025 B1021 B1023 E1027 E1028 M1026 M1031 M1032 E1048 E1049 E1050 M1041 M1029 E1037 E1040 C1033 C1039 E1030 C1034 B1038 E1036", &PreferencesDatabase_GetMessageMap, &PreferencesDatabase_DoDataExchange, apply: &PreferencesDatabase_OnApply);
        Reg<CDlgPreferencesLogging>(l, "PreferencesLogging", "C1034 M1033:1:2:3 R1042,1043 C1035 M1032:1:2:3 C1036 E1037 C1038 E1039 E1030 E1040 C1044 C1041", &PreferencesLogging_GetMessageMap, &PreferencesLogging_DoDataExchange, &PreferencesLogging_OnInitDialog);
        Reg<CDlgPreferencesOptions>(l, "PreferencesOptions", "C1042 E1028 E1029 E1030 C1043 C1044 C1045 R1031,1032 C1046 C1089 C1047 C1048", &PreferencesOptions_GetMessageMap, &PreferencesOptions_DoDataExchange, active: &PreferencesOptions_OnSetActive);
        Reg<CDlgProductActivation>(l, "ProductActivation", "E1053 R1035,1036", &glg, &glf);
        Reg<CDlgProductEvaluation>(l, "ProductEvaluation", "E1053", &glp, &glo);
        Reg<CDlgProductLicensing>(l, "ProductLicensing", "E1053 R1096,1097", &glz, &gly);
        Reg<CDlgScheduleDelivery>(l, "ScheduleDelivery", "D1078 D1079 R1082,1087 E1116 M1032:1 C1149 E1117 C1144 B1080 C1145", &ScheduleDelivery_GetMessageMap, &ScheduleDelivery_DoDataExchange);
        Reg<CDlgSelectProtocol>(l, "SelectProtocol", "R1154,1155,1156,1157,1158,1159", &SelectProtocol_GetMessageMap, &SelectProtocol_DoDataExchange, &SelectProtocol_OnInitDialog);
        Reg<CDlgServiceProviderProperties>(l, "ServiceProviderProperties", "E1001 M1140:1 L1153 B1055 B1056 B1030 E1028", &ServiceProviderProperties_GetMessageMap, &ServiceProviderProperties_DoDataExchange);
        Reg<CDlgSMPPProps>(l, "SMPPProps", "E1006 E1007 E1004 E1009 E1010 E1012 E1037", &SMPPProps_GetMessageMap, &SMPPProps_DoDataExchange);
        Reg<CDlgSMTPProps>(l, "SMTPProps", "E1005 E1029", &SMTPProps_GetMessageMap, &SMTPProps_DoDataExchange);
        Reg<CDlgSNPPProps>(l, "SNPPProps", "E1152 E1153 C1019 C1006 E1015 E1016 E1017 E1018", &SNPPProps_GetMessageMap, &SNPPProps_DoDataExchange, &SNPPProps_OnInitDialog);
        Reg<CDlgTAPProps>(l, "TAPProps", "M1140 E1074 E1021 E1022 C1023 E1024", &TAPProps_GetMessageMap, &TAPProps_DoDataExchange, &TAPProps_OnInitDialog);
        Reg<CDlgValidatePassword>(l, "ValidatePassword", "E1028", &ValidatePassword_GetMessageMap, &ValidatePassword_DoDataExchange);
        Reg<CDlgViewDevices>(l, "ViewDevices", "X1011 X1012", &ViewDevices_GetMessageMap, &ViewDevices_DoDataExchange, pre: &ViewDevices_PreTranslateMessage);
        Reg<CDlgViewScheduledMessages>(l, "ViewScheduledMessages", "X1081", &ViewScheduledMessages_GetMessageMap, &ViewScheduledMessages_DoDataExchange);
        Reg<CDlgWCTPProps>(l, "WCTPProps", "E1013 E1012 C1011 E1008 E1009 E1010 E1014", &WCTPProps_GetMessageMap, &WCTPProps_DoDataExchange);
        // From here on the template is null: window and application classes that still get an
        // index and a class table but no dialog template.
        Reg<CColoredCheckBox>(l, "ColoredCheckBox", null, &GetCheckBoxMessageMap);
        Reg<CCtrlFind>(l, "CtrlFind", null, &CtrlFindGetMessageMap);
        Reg<CCtrlToolbarEdit>(l, "CtrlToolbarEdit", null, &ToolbarEditGetMessageMap);
        Reg<CChildView>(l, "ChildView", null, &GetChildViewMessageMap);
        Reg<CMainFrame>(l, "MainFrame", null, &MainFrame_GetMessageMap);
        Reg<CPageMasterApp>(l, "App", null, &App_GetMessageMap);
        Reg<CCPSink>(l, "CPSink", null, &CPSinkGetMessageMap);
        return s_classList = l;
    }

    /// <summary>
    /// The program's other resources by type (RT_BITMAP 2, RT_MENU 4, RT_GROUP_ICON 14) and id; null for one that it
    /// does not hold. IDR_MAINFRAME (128) is the main frame's icon, its toolbar bitmap (blank art: width and height)
    /// and its menu (pop-ups separated by '|', each the ids of the items that the code uses).
    /// </summary>
    internal static string Resource(int type, int id)
    {
        // Only IDR_MAINFRAME (128) is held; any other id returns null whatever the type.
        if (id != 128)
        {
            return null;
        }
        switch (type)
        {
            case 2:
                // The toolbar bitmap's width and height.
                return "16 15";
            case 4:
                // The menu's one pop-up, holding the single item id that the code uses.
                return "57665";
            case 14:
                // An empty string, not null, so the icon counts as present though it has no
                // content.
                return "";
        }
        return null;
    }

    /// <summary>
    /// An unknown name makes FindIndex return -1, which gives 99, below every registered id.
    /// </summary>
    internal static ushort IddOf(string name) => (ushort)(100 + Classes().FindIndex(c => c.Name == name));

    /// <summary>The template id of an object's class (a property page's, when its sheet shows it).</summary>
    internal static unsafe ushort IddOf(void* obj)
    {
        // The first int of an object is the class table that NewObject wrote at offset 0.
        int table = *(int*)obj;
        // An object whose table matches no entry gives 99, as in the name lookup.
        return (ushort)(100 + Classes().FindIndex(c => c.Table == table));
    }

    /// <summary>
    /// Ids below 100 or at 100 + count and above give null. Within range, a class registered with a
    /// null template also gives null; for example, 144 is CCPSink, the last entry.
    /// </summary>
    internal static string DialogTemplate(ushort id) => id >= 100 && id - 100 < Classes().Count ? Classes()[id - 100].Template : null;

    /// <summary>The constructor: a zeroed object (empty strings, controls not yet attached) with its class table.</summary>
    internal static unsafe void* NewObject(string name)
    {
        // The name must be registered: for an unknown name Find returns null, and reading c.Size
        // then throws.
        WndClassInfo c = Classes().Find(k => k.Name == name);
        // Zero-filled memory is what gives empty strings, null pointers and unattached controls,
        // so nothing else has to be cleared here.
        void* p = calloc(1, (uint)c.Size);
        *(int*)p = c.Table;
        // The shortcut table takes 4 + 8 * 64 = 516 bytes: a count, then 64 key and message pairs,
        // the layout that ViewDevices_LookupShortcut reads. Its count starts at 0, so every lookup
        // returns null until entries are written.
        if (name == "ViewDevices") *(void**)((int)p + 2532) = calloc(1, 4 + 8 * 64);
        if (name == "Preferences")
        {
            // The database and options pages are made before any page is added, so the database
            // page's link to the options page at +1180 is set beforehand.
            void* database = NewObject("PreferencesDatabase");
            void* options = NewObject("PreferencesOptions");
            *(void**)((int)database + 1180) = options;
            // Pages are added in this order: connectivity, content, database, logging, options.
            // Each one is built by this same method and so has its own class table.
            PropertySheetAddPage((CPropertySheet*)p, (CPropertyPage*)NewObject("PreferencesConnectivity"));
            PropertySheetAddPage((CPropertySheet*)p, (CPropertyPage*)NewObject("PreferencesContent"));
            PropertySheetAddPage((CPropertySheet*)p, (CPropertyPage*)database);
            PropertySheetAddPage((CPropertySheet*)p, (CPropertyPage*)NewObject("PreferencesLogging"));
            PropertySheetAddPage((CPropertySheet*)p, (CPropertyPage*)options);
        }
        return p;
    }
}
