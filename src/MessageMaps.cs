// The program's message maps, one per class: the handlers that the files have for the class, each keyed by
// the control that its code reads and the notification that a user's action on it sends; a class without
// handlers of its own answers its base's map.
namespace PageMaster;

internal partial class Module1
{
    /// <summary>
    /// Each field here is passed by reference to End by exactly one map builder below. s_fwg
    /// belongs to fwg, s_gab to gab and s_edit to the toolbar edit's map.
    /// </summary>
    private static int s_childViewMap, s_checkBoxMap, s_ctrlFindMap, s_fwg, s_connectionProgressMap, s_gab, s_devicePropertiesMap, s_messagePromptMap, s_passwordMap, s_preDefinedMessagesMap, s_preferencesConnectivityMap, s_preferencesContentMap, s_preferencesDatabaseMap, s_preferencesLoggingMap,
        s_scheduleDeliveryMap, s_selectProtocolMap, s_serviceProviderPropertiesMap, s_snppPropsMap, s_tapPropsMap, s_viewDevicesMap, s_viewScheduledMessagesMap, s_mainFrameMap, s_appMap, s_edit;

    /// <summary>
    /// The first argument of Add is the window message: 1 is WM_CREATE and 5 is WM_SIZE. Each
    /// handler's delegate type must match the parameters that its entry passes.
    /// </summary>
    internal static unsafe AFX_MSGMAP* GetChildViewThisMessageMap() => new MsgMap<CChildView>().Add(1, 0, 5, (delegate*<CChildView*, tagCREATESTRUCTA*, int>)&OnCreateChildView)
        .Add(5, 0, 6, (delegate*<CWnd*, uint, int, int, void>)&OnSizeDefault).End(ref s_childViewMap, &WndMap);
    /// <summary>
    /// 0x201 is WM_LBUTTONDOWN and 0x200 is WM_MOUSEMOVE. Unhandled messages fall through to the
    /// window map.
    /// </summary>
    internal static unsafe AFX_MSGMAP* GetCheckBoxThisMessageMap() => new MsgMap<CColoredCheckBox>().Mouse(0x201, &OnCheckBoxClick).Mouse(0x200, &OnCheckBoxMouseMove).End(ref s_checkBoxMap, &WndMap);
    /// <summary>
    /// CCPSink has no handlers, so it returns the command-target map, the same base that its
    /// runtime class names.
    /// </summary>
    internal static unsafe AFX_MSGMAP* CPSinkGetThisMessageMap() => CmdTargetMap();
    /// <summary>
    /// 258 is WM_CHAR. The handler gets the character, the repeat count and the flags as three
    /// uints.
    /// </summary>
    internal static unsafe AFX_MSGMAP* CtrlFindGetThisMessageMap() => new MsgMap<CCtrlFind>().Add(258, 0, 3, (delegate*<CCtrlFind*, uint, uint, uint, void>)&CtrlFindOnChar).End(ref s_ctrlFindMap, &WndMap);
    /// <summary>
    /// 0xBC00 is MFC's reflection base, so 0xBC00 + 273 is a reflected WM_COMMAND, and 0x300 is
    /// EN_CHANGE. The edit thus handles its own change notification when the parent reflects it
    /// back.
    /// </summary>
    internal static unsafe AFX_MSGMAP* ToolbarEditGetMessageMap(CCtrlToolbarEdit* edit) => new MsgMap<CCtrlToolbarEdit>().Add(0xBC00 + 273, 0x300, 0, (delegate*<CCtrlToolbarEdit*, void>)&CtrlToolbarEditOnChange).End(ref s_edit, &WndMap);
    internal static unsafe AFX_MSGMAP* AboutBoxGetThisMessageMap() => DialogMap();
    /// <summary>
    /// Controls 1033 and 1034 each route their click to a separate handler. Everything else goes to
    /// the dialog map.
    /// </summary>
    internal static unsafe AFX_MSGMAP* fwg() => new MsgMap<CDlgActivateViaInternet>().Click(&ActivateViaInternetOnProxyUsedChanged, 1033).Click(&ActivateViaInternetOnProxyAuthChanged, 1034).End(ref s_fwg, &DialogMap);
    internal static unsafe AFX_MSGMAP* fwv() => DialogMap();
    internal static unsafe AFX_MSGMAP* AddServerGetThisMessageMap() => DialogMap();
    internal static unsafe AFX_MSGMAP* CallCompleteGetThisMessageMap() => DialogMap();
    internal static unsafe AFX_MSGMAP* CCPropertiesGetThisMessageMap() => DialogMap();
    /// <summary>
    /// Control IDs 1 and 2 are the standard IDOK and IDCANCEL, so both buttons are overridden. 0x46
    /// is WM_WINDOWPOSCHANGING, whose handler receives the WINDOWPOS to adjust.
    /// </summary>
    internal static unsafe AFX_MSGMAP* ConnectionProgress_GetThisMessageMap() => new MsgMap<CDlgConnectionProgress>().Click(&ConnectionProgress_OnCancel, 2).Click(&ConnectionProgress_OnDefault, 1)
        .Add(0x46, 0, 2, (delegate*<CDlgConnectionProgress*, tagWINDOWPOS*, void>)&ConnectionProgress_OnWindowPosChanging).End(ref s_connectionProgressMap, &DialogMap);
    /// <summary>
    /// This map uses the same control IDs, 1033 and 1034, as fwg's map.
    /// </summary>
    internal static unsafe AFX_MSGMAP* gab() => new MsgMap<CDlgDeactivateViaInternet>().Click(&DeactivateViaInternet_OnPrimaryCheckClicked, 1033).Click(&DeactivateViaInternet_OnSecondaryCheckClicked, 1034).End(ref s_gab, &DialogMap);
    internal static unsafe AFX_MSGMAP* gao() => DialogMap();
    /// <summary>
    /// A click on 1000 and a change in 1020 both run the same sync handler. On(2, ...) hooks
    /// WM_DESTROY. Radios 1016 to 1018 each have their own handler.
    /// </summary>
    internal static unsafe AFX_MSGMAP* DeviceProperties_GetThisMessageMap() => new MsgMap<CDlgDeviceProperties>().Click(&DeviceProperties_SyncFieldValues, 1000).Change(&DeviceProperties_SyncFieldValues, 1020)
        .On(2, &DeviceProperties_OnDestroy).Click(&DeviceProperties_OnFirstRadioClicked, 1016).Click(&DeviceProperties_OnSecondRadioClicked, 1017)
        .Click(&DeviceProperties_OnThirdRadioClicked, 1018).SelChange(&DeviceProperties_OnListSelectionChanged, 1153).End(ref s_devicePropertiesMap, &DialogMap);
    internal static unsafe AFX_MSGMAP* DTMFProps_GetThisMessageMap() => DialogMap();
    internal static unsafe AFX_MSGMAP* FieldChooser_GetThisMessageMap() => DialogMap();
    internal static unsafe AFX_MSGMAP* GroupMembership_GetThisMessageMap() => DialogMap();
    internal static unsafe AFX_MSGMAP* GroupProperties_GetThisMessageMap() => DialogMap();
    /// <summary>
    /// A change in edit 1037 and selection changes in lists 1026 and 1027 each have one handler.
    /// </summary>
    internal static unsafe AFX_MSGMAP* MessagePrompt_GetThisMessageMap() => new MsgMap<CDlgMessagePrompt>().Change(&MessagePrompt_OnTextChanged, 1037).SelChange(&MessagePrompt_OnFirstListSelChange, 1026)
        .SelChange(&MessagePrompt_OnSecondListSelChange, 1027).End(ref s_messagePromptMap, &DialogMap);
    internal static unsafe AFX_MSGMAP* MessageRecipients_GetThisMessageMap() => DialogMap();
    /// <summary>
    /// Only edit 1028's change notification is handled here.
    /// </summary>
    internal static unsafe AFX_MSGMAP* Password_GetThisMessageMap() => new MsgMap<CDlgPassword>().Change(&Password_OnEditChanged, 1028).End(ref s_passwordMap, &DialogMap);
    internal static unsafe AFX_MSGMAP* PreDefinedMessages_GetThisMessageMap() => new MsgMap<CDlgPreDefinedMessages>().Change(&PreDefinedMessages_OnNameChanged, 1112).Change(&PreDefinedMessages_OnTextChanged, 1037).End(ref s_preDefinedMessagesMap, &DialogMap);
    /// <summary>
    /// Preferences is a property sheet, so it answers the sheet map.
    /// </summary>
    internal static unsafe AFX_MSGMAP* Preferences_GetThisMessageMap() => SheetMap();
    /// <summary>
    /// Each listed ID, 1018, 1019 and 1033, routes its click to the same single handler.
    /// </summary>
    internal static unsafe AFX_MSGMAP* PreferencesConnectivity_GetThisMessageMap() => new MsgMap<CDlgPreferencesConnectivity>().Click(&PreferencesConnectivity_OnSettingClicked, 1018, 1019, 1033).End(ref s_preferencesConnectivityMap, &DialogMap);
    internal static unsafe AFX_MSGMAP* PreferencesContent_GetThisMessageMap() => new MsgMap<CDlgPreferencesContent>().Click(&PreferencesContent_OnCheckClicked, 1035).End(ref s_preferencesContentMap, &DialogMap);
    /// <summary>
    /// Six IDs send clicks to the source-type handler, nine edits share one change handler and six
    /// lists share one selection handler. Checks 1033 and 1039 keep separate handlers.
    /// </summary>
    internal static unsafe AFX_MSGMAP* PreferencesDatabase_GetThisMessageMap() => new MsgMap<CDlgPreferencesDatabase>().Click(&PreferencesDatabase_OnSourceTypeClicked, 1018, 1019, 1022, 1024, 1042, 1043).Click(&PreferencesDatabase_OnFirstCheckClicked, 1033).Click(&PreferencesDatabase_OnSecondCheckClicked, 1039)
        .Change(&PreferencesDatabase_OnSettingChanged, 1020, 1015, 1025, 1027, 1028, 1037, 1040, 1030, 1036).SelChange(&PreferencesDatabase_OnSelectionChanged, 1016, 1026, 1031, 1032, 1041, 1029).End(ref s_preferencesDatabaseMap, &DialogMap);
    /// <summary>
    /// The setting-changed handler serves both the edit changes (1037, 1039, 1030, 1040) and the
    /// selection changes (1033, 1032).
    /// </summary>
    internal static unsafe AFX_MSGMAP* PreferencesLogging_GetThisMessageMap() => new MsgMap<CDlgPreferencesLogging>().Click(&PreferencesLogging_OnLoggingClicked, 1034).Click(&PreferencesLogging_OnModeClicked, 1042, 1043).Click(&PreferencesLogging_OnSettingClicked, 1035, 1036, 1038, 1044, 1041)
        .Change(&PreferencesLogging_OnSettingChanged, 1037, 1039, 1030, 1040).SelChange(&PreferencesLogging_OnSettingChanged, 1033, 1032).End(ref s_preferencesLoggingMap, &DialogMap);
    internal static unsafe AFX_MSGMAP* PreferencesOptions_GetThisMessageMap() => DialogMap();
    internal static unsafe AFX_MSGMAP* glh() => DialogMap();
    internal static unsafe AFX_MSGMAP* glq() => DialogMap();
    internal static unsafe AFX_MSGMAP* gma() => DialogMap();
    /// <summary>
    /// IDs 1082 and 1087 share the mode handler, and check 1145 has its own.
    /// </summary>
    internal static unsafe AFX_MSGMAP* ScheduleDelivery_GetThisMessageMap() => new MsgMap<CDlgScheduleDelivery>().Click(&ScheduleDelivery_OnModeClicked, 1082, 1087).Click(&ScheduleDelivery_OnScheduleCheckClicked, 1145).End(ref s_scheduleDeliveryMap, &DialogMap);
    /// <summary>
    /// The six contiguous IDs 1154 to 1159 all route to the one protocol handler.
    /// </summary>
    internal static unsafe AFX_MSGMAP* SelectProtocol_GetThisMessageMap() => new MsgMap<CDlgSelectProtocol>().Click(&SelectProtocol_OnProtocolClicked, 1154, 1155, 1156, 1157, 1158, 1159).End(ref s_selectProtocolMap, &DialogMap);
    /// <summary>
    /// List 1153 and WM_DESTROY are handled, as in the device properties map.
    /// </summary>
    internal static unsafe AFX_MSGMAP* ServiceProviderProperties_GetThisMessageMap() => new MsgMap<CDlgServiceProviderProperties>().SelChange(&ServiceProviderProperties_OnListSelectionChanged, 1153).On(2, &ServiceProviderProperties_OnDestroy).End(ref s_serviceProviderPropertiesMap, &DialogMap);
    internal static unsafe AFX_MSGMAP* SMPPProps_GetThisMessageMap() => DialogMap();
    internal static unsafe AFX_MSGMAP* SMTPProps_GetThisMessageMap() => DialogMap();
    internal static unsafe AFX_MSGMAP* SNPPProps_GetThisMessageMap() => new MsgMap<CDlgSNPPProps>().Click(&SNPPProps_OnCheckClicked, 1006).End(ref s_snppPropsMap, &DialogMap);
    internal static unsafe AFX_MSGMAP* TAPProps_GetThisMessageMap() => new MsgMap<CDlgTAPProps>().Click(&TAPProps_OnCheckClicked, 1023).End(ref s_tapPropsMap, &DialogMap);
    internal static unsafe AFX_MSGMAP* ValidatePassword_GetThisMessageMap() => DialogMap();
    /// <summary>
    /// IDOK and IDCANCEL both go to this dialog's own handlers instead of the dialog defaults.
    /// </summary>
    internal static unsafe AFX_MSGMAP* ViewDevices_GetThisMessageMap() => new MsgMap<CDlgViewDevices>().Click(&ViewDevices_OnOK, 1).Click(&ViewDevices_OnCancel, 2).End(ref s_viewDevicesMap, &DialogMap);
    /// <summary>
    /// 78 is WM_NOTIFY and the code -2 is NM_CLICK, both taken from control 1081. The handler gets
    /// the NMHDR and the result pointer.
    /// </summary>
    internal static unsafe AFX_MSGMAP* ViewScheduledMessages_GetThisMessageMap() => new MsgMap<CDlgViewScheduledMessages>().Add(78, unchecked((uint)-2), 4, (delegate*<CDlgViewScheduledMessages*, tagNMHDR*, int*, void>)&ViewScheduledMessages_OnReportClick, 1081).End(ref s_viewScheduledMessagesMap, &DialogMap);
    internal static unsafe AFX_MSGMAP* WCTPProps_GetThisMessageMap() => DialogMap();
    /// <summary>
    /// 7 is WM_SETFOCUS, 0x11 is WM_QUERYENDSESSION and 0x16 is WM_ENDSESSION. The base is the
    /// frame map, not the dialog map.
    /// </summary>
    internal static unsafe AFX_MSGMAP* MainFrame_GetThisMessageMap() => new MsgMap<CMainFrame>().Add(7, 0, 7, (delegate*<CMainFrame*, CWnd*, void>)&MainFrame_OnSetFocus).Add(0x11, 0, 8, (delegate*<CMainFrame*, int>)&MainFrame_OnQueryEndSession)
        .Add(0x16, 0, 9, (delegate*<CMainFrame*, int, void>)&MainFrame_OnEndSession).Change(&MainFrame_OnFindEditChange, 0xE124).End(ref s_mainFrameMap, &FrameMap);
    /// <summary>
    /// 57665 is MFC's ID_APP_EXIT command. The application is a command target, so its base is the
    /// command-target map.
    /// </summary>
    internal static unsafe AFX_MSGMAP* App_GetThisMessageMap() => new MsgMap<CPageMasterApp>().Click(&App_OnAppExit, 57665).End(ref s_appMap, &CmdTargetMap);
    /// <summary>
    /// The 64 passed here must equal sizeof(CCPSink). CCmdTarget's runtime class is its base.
    /// </summary>
    internal static unsafe CRuntimeClass* RuntimeClassCCPSink() => RuntimeClass(7, "CCPSink", 64, RuntimeClassCCmdTarget());
}
