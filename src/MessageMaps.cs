// The program's message maps, one per class: the handlers that the files have for the class, each keyed by
// the control that its code reads and the notification that a user's action on it sends; a class without
// handlers of its own answers its base's map.
namespace PageMaster;

internal partial class Module1
{
    private static int s_ffb, s_fgw, s_foz, s_fwg, s_fzf, s_gab, s_gaz, s_ger, s_ggd, s_ggp, s_ghv, s_gis, s_gjf, s_gkc,
        s_gmn, s_gnr, s_goc, s_gpn, s_gpv, s_gqr, s_gsk, s_gwl, s_hco, s_edit;

    internal static unsafe AFX_MSGMAP* ffb() => new MsgMap<CChildView>().Add(1, 0, 5, (delegate*<CChildView*, tagCREATESTRUCTA*, int>)&OnCreateChildView)
        .Add(5, 0, 6, (delegate*<CWnd*, uint, int, int, void>)&OnSizeDefault).End(ref s_ffb, &WndMap);
    internal static unsafe AFX_MSGMAP* fgw() => new MsgMap<CColoredCheckBox>().Mouse(0x201, &OnCheckBoxClick).Mouse(0x200, &OnCheckBoxMouseMove).End(ref s_fgw, &WndMap);
    internal static unsafe AFX_MSGMAP* foi() => CmdTargetMap();
    internal static unsafe AFX_MSGMAP* foz() => new MsgMap<CCtrlFind>().Add(258, 0, 3, (delegate*<CCtrlFind*, uint, uint, uint, void>)&CtrlFindOnChar).End(ref s_foz, &WndMap);
    internal static unsafe AFX_MSGMAP* ToolbarEditGetMessageMap(CCtrlToolbarEdit* edit) => new MsgMap<CCtrlToolbarEdit>().Add(0xBC00 + 273, 0x300, 0, (delegate*<CCtrlToolbarEdit*, void>)&CtrlToolbarEditOnChange).End(ref s_edit, &WndMap);
    internal static unsafe AFX_MSGMAP* fvm() => DialogMap();
    internal static unsafe AFX_MSGMAP* fwg() => new MsgMap<CDlgActivateViaInternet>().Click(&ActivateViaInternetOnProxyUsedChanged, 1033).Click(&ActivateViaInternetOnProxyAuthChanged, 1034).End(ref s_fwg, &DialogMap);
    internal static unsafe AFX_MSGMAP* fwv() => DialogMap();
    internal static unsafe AFX_MSGMAP* fxp() => DialogMap();
    internal static unsafe AFX_MSGMAP* fya() => DialogMap();
    internal static unsafe AFX_MSGMAP* fyk() => DialogMap();
    internal static unsafe AFX_MSGMAP* fzf() => new MsgMap<CDlgConnectionProgress>().Click(&ConnectionProgress_OnCancel, 2).Click(&ConnectionProgress_OnDefault, 1)
        .Add(0x46, 0, 2, (delegate*<CDlgConnectionProgress*, tagWINDOWPOS*, void>)&ConnectionProgress_OnWindowPosChanging).End(ref s_fzf, &DialogMap);
    internal static unsafe AFX_MSGMAP* gab() => new MsgMap<CDlgDeactivateViaInternet>().Click(&DeactivateViaInternet_OnPrimaryCheckClicked, 1033).Click(&DeactivateViaInternet_OnSecondaryCheckClicked, 1034).End(ref s_gab, &DialogMap);
    internal static unsafe AFX_MSGMAP* gao() => DialogMap();
    internal static unsafe AFX_MSGMAP* gaz() => new MsgMap<CDlgDeviceProperties>().Click(&DeviceProperties_SyncFieldValues, 1000).Change(&DeviceProperties_SyncFieldValues, 1020)
        .On(2, &DeviceProperties_OnDestroy).Click(&DeviceProperties_OnFirstRadioClicked, 1016).Click(&DeviceProperties_OnSecondRadioClicked, 1017)
        .Click(&DeviceProperties_OnThirdRadioClicked, 1018).SelChange(&DeviceProperties_OnListSelectionChanged, 1153).End(ref s_gaz, &DialogMap);
    internal static unsafe AFX_MSGMAP* gct() => DialogMap();
    internal static unsafe AFX_MSGMAP* gdg() => DialogMap();
    internal static unsafe AFX_MSGMAP* gds() => DialogMap();
    internal static unsafe AFX_MSGMAP* gee() => DialogMap();
    internal static unsafe AFX_MSGMAP* ger() => new MsgMap<CDlgMessagePrompt>().Change(&MessagePrompt_OnTextChanged, 1037).SelChange(&MessagePrompt_OnFirstListSelChange, 1026)
        .SelChange(&MessagePrompt_OnSecondListSelChange, 1027).End(ref s_ger, &DialogMap);
    internal static unsafe AFX_MSGMAP* gfq() => DialogMap();
    internal static unsafe AFX_MSGMAP* ggd() => new MsgMap<CDlgPassword>().Change(&Password_OnEditChanged, 1028).End(ref s_ggd, &DialogMap);
    internal static unsafe AFX_MSGMAP* ggp() => new MsgMap<CDlgPreDefinedMessages>().Change(&PreDefinedMessages_OnNameChanged, 1112).Change(&PreDefinedMessages_OnTextChanged, 1037).End(ref s_ggp, &DialogMap);
    internal static unsafe AFX_MSGMAP* ghm() => SheetMap();
    internal static unsafe AFX_MSGMAP* ghv() => new MsgMap<CDlgPreferencesConnectivity>().Click(&PreferencesConnectivity_OnSettingClicked, 1018, 1019, 1033).End(ref s_ghv, &DialogMap);
    internal static unsafe AFX_MSGMAP* gis() => new MsgMap<CDlgPreferencesContent>().Click(&PreferencesContent_OnCheckClicked, 1035).End(ref s_gis, &DialogMap);
    internal static unsafe AFX_MSGMAP* gjf() => new MsgMap<CDlgPreferencesDatabase>().Click(&gjh, 1018, 1019, 1022, 1024, 1042, 1043).Click(&gjo, 1033).Click(&gjp, 1039)
        .Change(&gjm, 1020, 1015, 1025, 1027, 1028, 1037, 1040, 1030, 1036).SelChange(&gjn, 1016, 1026, 1031, 1032, 1041, 1029).End(ref s_gjf, &DialogMap);
    internal static unsafe AFX_MSGMAP* gkc() => new MsgMap<CDlgPreferencesLogging>().Click(&gkd, 1034).Click(&gke, 1042, 1043).Click(&gkh, 1035, 1036, 1038, 1044, 1041)
        .Change(&gki, 1037, 1039, 1030, 1040).SelChange(&gki, 1033, 1032).End(ref s_gkc, &DialogMap);
    internal static unsafe AFX_MSGMAP* gku() => DialogMap();
    internal static unsafe AFX_MSGMAP* glh() => DialogMap();
    internal static unsafe AFX_MSGMAP* glq() => DialogMap();
    internal static unsafe AFX_MSGMAP* gma() => DialogMap();
    internal static unsafe AFX_MSGMAP* gmn() => new MsgMap<CDlgScheduleDelivery>().Click(&gmp, 1082, 1087).Click(&gmq, 1145).End(ref s_gmn, &DialogMap);
    internal static unsafe AFX_MSGMAP* gnr() => new MsgMap<CDlgSelectProtocol>().Click(&gnt, 1154, 1155, 1156, 1157, 1158, 1159).End(ref s_gnr, &DialogMap);
    internal static unsafe AFX_MSGMAP* goc() => new MsgMap<CDlgServiceProviderProperties>().SelChange(&goj, 1153).On(2, &gok).End(ref s_goc, &DialogMap);
    internal static unsafe AFX_MSGMAP* gov() => DialogMap();
    internal static unsafe AFX_MSGMAP* gpe() => DialogMap();
    internal static unsafe AFX_MSGMAP* gpn() => new MsgMap<CDlgSNPPProps>().Click(&gpp, 1006).End(ref s_gpn, &DialogMap);
    internal static unsafe AFX_MSGMAP* gpv() => new MsgMap<CDlgTAPProps>().Click(&gpx, 1023).End(ref s_gpv, &DialogMap);
    internal static unsafe AFX_MSGMAP* gqg() => DialogMap();
    internal static unsafe AFX_MSGMAP* gqr() => new MsgMap<CDlgViewDevices>().Click(&gqs, 1).Click(&grq, 2).End(ref s_gqr, &DialogMap);
    internal static unsafe AFX_MSGMAP* gsk() => new MsgMap<CDlgViewScheduledMessages>().Add(78, unchecked((uint)-2), 4, (delegate*<CDlgViewScheduledMessages*, tagNMHDR*, int*, void>)&gsp, 1081).End(ref s_gsk, &DialogMap);
    internal static unsafe AFX_MSGMAP* gta() => DialogMap();
    internal static unsafe AFX_MSGMAP* gwl() => new MsgMap<CMainFrame>().Add(7, 0, 7, (delegate*<CMainFrame*, CWnd*, void>)&gxa).Add(0x11, 0, 8, (delegate*<CMainFrame*, int>)&gzc)
        .Add(0x16, 0, 9, (delegate*<CMainFrame*, int, void>)&gzd).Change(&gzb, 0xE124).End(ref s_gwl, &FrameMap);
    internal static unsafe AFX_MSGMAP* hco() => new MsgMap<CPageMasterApp>().Click(&hcy, 57665).End(ref s_hco, &CmdTargetMap);
    internal static unsafe CRuntimeClass* RuntimeClassCCPSink() => RuntimeClass(7, "CCPSink", 64, RuntimeClassCCmdTarget());
}
