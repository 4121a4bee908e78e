/*
 * Holds the dialog-data-exchange bindings and enable/disable logic for a set of preference
 * property pages, product dialogs, a delivery-schedule dialog, a protocol chooser and several
 * protocol property dialogs, each reached through a pointer to its native dialog object. Members
 * are read and written at fixed byte offsets, so every offset here must match the layout of the
 * matching dialog class. The usual flow is that UpdateData(TRUE) pulls control values into those
 * members, a handler reads them to enable or disable other controls, and UpdateData(FALSE) pushes
 * members back into controls. Property-page handlers also flag the page as modified so the sheet's
 * Apply button becomes available. A few small helpers wrap time-span, date-time and combo-box
 * operations.
 */
namespace PageMaster;
using System;

internal partial class Module1
{
    /// <summary>
    /// Runs the base CDialog initialisation first so the controls exist and hold the bound member
    /// values, then applies the content page's check-box-driven enabling once so the initial state
    /// matches the stored settings; returning 1 lets Windows place the default focus.
    /// </summary>
    internal static unsafe int PreferencesContent_OnInitDialog(CDlgPreferencesContent* dialog)
    {
        CDialog_OnInitDialog((CDialog*)dialog);
        PreferencesContent_OnCheckClicked(dialog);
        return 1;
    }

    /// <summary>
    /// Returns CPropertyPage's runtime class, not one of its own, so runtime type checks on this
    /// page see only a CPropertyPage.
    /// </summary>
    internal static unsafe CRuntimeClass* PreferencesDatabase_GetRuntimeClass()
    {
        return RuntimeClassCPropertyPage();
    }

    /// <summary>
    /// Binds the database page's controls to members; control objects sit 84 bytes apart and string
    /// or int members take 4 bytes each, so a change to any offset must follow the native layout
    /// exactly.
    /// </summary>
    internal static unsafe void PreferencesDatabase_DoDataExchange(CDlgPreferencesDatabase* dialog, CDataExchange* pDX)
    {
        DoDataExchange((CWnd*)dialog, pDX);
        // The radio group starting at control 1018 stores the zero-based selected button in the
        // int at offset 644, which OnSourceTypeClicked switches on (0 to 5).
        DDX_Radio(pDX, 1018, (int*)((nint)dialog + 644));
        DDX_Control(pDX, 1016, (CWnd*)((nint)dialog + 136));
        DDX_Control(pDX, 1020, (CWnd*)((nint)dialog + 220));
        DDX_Control(pDX, 1015, (CWnd*)((nint)dialog + 304));
        DDX_Control(pDX, 1025, (CWnd*)((nint)dialog + 388));
        DDX_Control(pDX, 1021, (CWnd*)((nint)dialog + 472));
        DDX_Control(pDX, 1023, (CWnd*)((nint)dialog + 556));
        DDX_Text(pDX, 1020, (ATL.CStringT*)((nint)dialog + 704));
        DDX_Text(pDX, 1015, (ATL.CStringT*)((nint)dialog + 708));
        DDX_CBString(pDX, 1016, (ATL.CStringT*)((nint)dialog + 712));
        DDX_Text(pDX, 1025, (ATL.CStringT*)((nint)dialog + 720));
        DDX_Text(pDX, 1027, (ATL.CStringT*)((nint)dialog + 728));
        DDX_Control(pDX, 1027, (CWnd*)((nint)dialog + 732));
        DDX_Text(pDX, 1028, (ATL.CStringT*)((nint)dialog + 816));
        DDX_Control(pDX, 1028, (CWnd*)((nint)dialog + 820));
        DDX_CBString(pDX, 1026, (ATL.CStringT*)((nint)dialog + 904));
        DDX_Control(pDX, 1026, (CWnd*)((nint)dialog + 916));
        DDX_CBString(pDX, 1031, (ATL.CStringT*)((nint)dialog + 908));
        DDX_Control(pDX, 1031, (CWnd*)((nint)dialog + 1000));
        DDX_CBString(pDX, 1032, (ATL.CStringT*)((nint)dialog + 912));
        DDX_Control(pDX, 1032, (CWnd*)((nint)dialog + 1084));
        // The strings at 1168, 1172 and 1176 bound to controls 1048 to 1050 are the ones OnApply
        // passes to CString_Assign before writing the controls back.
        DDX_Text(pDX, 1048, (ATL.CStringT*)((nint)dialog + 1168));
        DDX_Text(pDX, 1049, (ATL.CStringT*)((nint)dialog + 1172));
        DDX_Text(pDX, 1050, (ATL.CStringT*)((nint)dialog + 1176));
        DDX_Control(pDX, 1041, (CWnd*)((nint)dialog + 1268));
        DDX_Control(pDX, 1029, (CWnd*)((nint)dialog + 1184));
        DDX_CBString(pDX, 1029, (ATL.CStringT*)((nint)dialog + 1352));
        DDX_Control(pDX, 1037, (CWnd*)((nint)dialog + 1356));
        DDX_Control(pDX, 1040, (CWnd*)((nint)dialog + 1440));
        DDX_Text(pDX, 1037, (ATL.CStringT*)((nint)dialog + 1524));
        DDX_Control(pDX, 1033, (CWnd*)((nint)dialog + 1528));
        DDX_Control(pDX, 1039, (CWnd*)((nint)dialog + 1612));
        // The check values at 1696 (control 1033) and 1964 (control 1039) gate two pairs of
        // controls both here and in the two check-click handlers below.
        DDX_Check(pDX, 1033, (int*)((nint)dialog + 1696));
        DDX_Text(pDX, 1030, (ATL.CStringT*)((nint)dialog + 1700));
        DDX_Control(pDX, 1030, (CWnd*)((nint)dialog + 1704));
        DDX_Check(pDX, 1034, (int*)((nint)dialog + 1788));
        DDX_Control(pDX, 1038, (CWnd*)((nint)dialog + 1792));
        DDX_Control(pDX, 1036, (CWnd*)((nint)dialog + 1876));
        DDX_Text(pDX, 1036, (ATL.CStringT*)((nint)dialog + 1960));
        DDX_Check(pDX, 1039, (int*)((nint)dialog + 1964));
        DDX_Text(pDX, 1040, (ATL.CStringT*)((nint)dialog + 1968));
        DDX_CBString(pDX, 1041, (ATL.CStringT*)((nint)dialog + 1972));
    }

    /// <summary>
    /// Returns the class's static message map; the dialog pointer is not used.
    /// </summary>
    internal static unsafe AFX_MSGMAP* PreferencesDatabase_GetMessageMap(CDlgPreferencesDatabase* dialog)
    {
        return PreferencesDatabase_GetThisMessageMap();
    }

    /// <summary>
    /// Enables exactly the controls that belong to the chosen source type and disables the rest,
    /// then marks the page modified. Each case sets every control explicitly, so switching from any
    /// mode to any other leaves no stale enabled control.
    /// </summary>
    internal static unsafe void PreferencesDatabase_OnSourceTypeClicked(CDlgPreferencesDatabase* dialog)
    {
        // Reads the controls first so the radio index at 644 and the check values at 1696 and 1964
        // reflect what the user just clicked.
        CWnd_UpdateData((CWnd*)dialog, 1);
        // A value outside 0 to 5 (for example -1 when no radio button is set) matches no case, so
        // no control changes, but the write-back and SetModified below still run.
        switch (*(int*)((nint)dialog + 644))
        {
            // Mode 0 disables every dependent control and clears the selection in combo box 1016.
            case 0:
                CWnd_EnableWindow((CWnd*)((nint)dialog + 220), 0);
                CWnd_EnableWindow((CWnd*)((nint)dialog + 304), 0);
                CWnd_EnableWindow((CWnd*)((nint)dialog + 472), 0);
                CWnd_EnableWindow((CWnd*)((nint)dialog + 556), 0);
                ComboBox_SetCurSel((CComboBox*)((nint)dialog + 136), -1);
                CWnd_EnableWindow((CWnd*)((nint)dialog + 136), 0);
                CWnd_EnableWindow((CWnd*)((nint)dialog + 732), 0);
                CWnd_EnableWindow((CWnd*)((nint)dialog + 820), 0);
                CWnd_EnableWindow((CWnd*)((nint)dialog + 916), 0);
                CWnd_EnableWindow((CWnd*)((nint)dialog + 1000), 0);
                CWnd_EnableWindow((CWnd*)((nint)dialog + 1084), 0);
                CWnd_EnableWindow((CWnd*)((nint)dialog + 1528), 0);
                CWnd_EnableWindow((CWnd*)((nint)dialog + 1356), 0);
                CWnd_EnableWindow((CWnd*)((nint)dialog + 1184), 0);
                CWnd_EnableWindow((CWnd*)((nint)dialog + 1612), 0);
                CWnd_EnableWindow((CWnd*)((nint)dialog + 1440), 0);
                CWnd_EnableWindow((CWnd*)((nint)dialog + 1268), 0);
                CWnd_EnableWindow((CWnd*)((nint)dialog + 388), 0);
                CWnd_EnableWindow((CWnd*)((nint)dialog + 1704), 0);
                CWnd_EnableWindow((CWnd*)((nint)dialog + 1792), 0);
                CWnd_EnableWindow((CWnd*)((nint)dialog + 1876), 0);
                break;

            // Mode 1 enables only controls 1020 and 1021.
            case 1:
                CWnd_EnableWindow((CWnd*)((nint)dialog + 220), 1);
                CWnd_EnableWindow((CWnd*)((nint)dialog + 304), 0);
                CWnd_EnableWindow((CWnd*)((nint)dialog + 472), 1);
                CWnd_EnableWindow((CWnd*)((nint)dialog + 556), 0);
                ComboBox_SetCurSel((CComboBox*)((nint)dialog + 136), -1);
                CWnd_EnableWindow((CWnd*)((nint)dialog + 136), 0);
                CWnd_EnableWindow((CWnd*)((nint)dialog + 732), 0);
                CWnd_EnableWindow((CWnd*)((nint)dialog + 820), 0);
                CWnd_EnableWindow((CWnd*)((nint)dialog + 916), 0);
                CWnd_EnableWindow((CWnd*)((nint)dialog + 1000), 0);
                CWnd_EnableWindow((CWnd*)((nint)dialog + 1084), 0);
                CWnd_EnableWindow((CWnd*)((nint)dialog + 1528), 0);
                CWnd_EnableWindow((CWnd*)((nint)dialog + 1356), 0);
                CWnd_EnableWindow((CWnd*)((nint)dialog + 1184), 0);
                CWnd_EnableWindow((CWnd*)((nint)dialog + 1612), 0);
                CWnd_EnableWindow((CWnd*)((nint)dialog + 1440), 0);
                CWnd_EnableWindow((CWnd*)((nint)dialog + 1268), 0);
                CWnd_EnableWindow((CWnd*)((nint)dialog + 388), 0);
                CWnd_EnableWindow((CWnd*)((nint)dialog + 1704), 0);
                CWnd_EnableWindow((CWnd*)((nint)dialog + 1792), 0);
                CWnd_EnableWindow((CWnd*)((nint)dialog + 1876), 0);
                break;

            // Mode 2 enables controls 1015, 1023 and 1025.
            case 2:
                CWnd_EnableWindow((CWnd*)((nint)dialog + 220), 0);
                CWnd_EnableWindow((CWnd*)((nint)dialog + 304), 1);
                CWnd_EnableWindow((CWnd*)((nint)dialog + 472), 0);
                CWnd_EnableWindow((CWnd*)((nint)dialog + 556), 1);
                ComboBox_SetCurSel((CComboBox*)((nint)dialog + 136), -1);
                CWnd_EnableWindow((CWnd*)((nint)dialog + 136), 0);
                CWnd_EnableWindow((CWnd*)((nint)dialog + 732), 0);
                CWnd_EnableWindow((CWnd*)((nint)dialog + 820), 0);
                CWnd_EnableWindow((CWnd*)((nint)dialog + 916), 0);
                CWnd_EnableWindow((CWnd*)((nint)dialog + 1000), 0);
                CWnd_EnableWindow((CWnd*)((nint)dialog + 1084), 0);
                CWnd_EnableWindow((CWnd*)((nint)dialog + 1528), 0);
                CWnd_EnableWindow((CWnd*)((nint)dialog + 1356), 0);
                CWnd_EnableWindow((CWnd*)((nint)dialog + 1184), 0);
                CWnd_EnableWindow((CWnd*)((nint)dialog + 1612), 0);
                CWnd_EnableWindow((CWnd*)((nint)dialog + 1440), 0);
                CWnd_EnableWindow((CWnd*)((nint)dialog + 1268), 0);
                CWnd_EnableWindow((CWnd*)((nint)dialog + 388), 1);
                CWnd_EnableWindow((CWnd*)((nint)dialog + 1704), 0);
                CWnd_EnableWindow((CWnd*)((nint)dialog + 1792), 0);
                CWnd_EnableWindow((CWnd*)((nint)dialog + 1876), 0);
                break;

            // Mode 3 enables combo box 1016 (with its selection cleared) and control 1025.
            case 3:
                CWnd_EnableWindow((CWnd*)((nint)dialog + 220), 0);
                CWnd_EnableWindow((CWnd*)((nint)dialog + 304), 0);
                CWnd_EnableWindow((CWnd*)((nint)dialog + 472), 0);
                CWnd_EnableWindow((CWnd*)((nint)dialog + 556), 0);
                ComboBox_SetCurSel((CComboBox*)((nint)dialog + 136), -1);
                CWnd_EnableWindow((CWnd*)((nint)dialog + 136), 1);
                CWnd_EnableWindow((CWnd*)((nint)dialog + 732), 0);
                CWnd_EnableWindow((CWnd*)((nint)dialog + 820), 0);
                CWnd_EnableWindow((CWnd*)((nint)dialog + 916), 0);
                CWnd_EnableWindow((CWnd*)((nint)dialog + 1000), 0);
                CWnd_EnableWindow((CWnd*)((nint)dialog + 1084), 0);
                CWnd_EnableWindow((CWnd*)((nint)dialog + 1528), 0);
                CWnd_EnableWindow((CWnd*)((nint)dialog + 1356), 0);
                CWnd_EnableWindow((CWnd*)((nint)dialog + 1184), 0);
                CWnd_EnableWindow((CWnd*)((nint)dialog + 1612), 0);
                CWnd_EnableWindow((CWnd*)((nint)dialog + 1440), 0);
                CWnd_EnableWindow((CWnd*)((nint)dialog + 1268), 0);
                CWnd_EnableWindow((CWnd*)((nint)dialog + 388), 1);
                CWnd_EnableWindow((CWnd*)((nint)dialog + 1704), 0);
                CWnd_EnableWindow((CWnd*)((nint)dialog + 1792), 0);
                CWnd_EnableWindow((CWnd*)((nint)dialog + 1876), 0);
                break;

            // Mode 4 enables the largest group, but the two gated pairs follow their check boxes
            // rather than being forced on.
            case 4:
                CWnd_EnableWindow((CWnd*)((nint)dialog + 220), 0);
                CWnd_EnableWindow((CWnd*)((nint)dialog + 304), 0);
                CWnd_EnableWindow((CWnd*)((nint)dialog + 472), 0);
                CWnd_EnableWindow((CWnd*)((nint)dialog + 556), 0);
                ComboBox_SetCurSel((CComboBox*)((nint)dialog + 136), -1);
                CWnd_EnableWindow((CWnd*)((nint)dialog + 136), 0);
                CWnd_EnableWindow((CWnd*)((nint)dialog + 732), 1);
                CWnd_EnableWindow((CWnd*)((nint)dialog + 820), 1);
                CWnd_EnableWindow((CWnd*)((nint)dialog + 916), 1);
                CWnd_EnableWindow((CWnd*)((nint)dialog + 1000), 1);
                CWnd_EnableWindow((CWnd*)((nint)dialog + 1084), 1);
                CWnd_EnableWindow((CWnd*)((nint)dialog + 1528), 1);
                // Controls 1037 and 1029 take the check value at 1696 as their enable flag, so
                // with check 1033 cleared (0) they stay disabled even in mode 4;
                // OnFirstCheckClicked applies the same rule.
                CWnd_EnableWindow((CWnd*)((nint)dialog + 1356), *(int*)((nint)dialog + 1696));
                CWnd_EnableWindow((CWnd*)((nint)dialog + 1184), *(int*)((nint)dialog + 1696));
                CWnd_EnableWindow((CWnd*)((nint)dialog + 1612), 1);
                // Controls 1040 and 1041 follow the check at 1964 in the same way;
                // OnSecondCheckClicked keeps them in step.
                CWnd_EnableWindow((CWnd*)((nint)dialog + 1440), *(int*)((nint)dialog + 1964));
                CWnd_EnableWindow((CWnd*)((nint)dialog + 1268), *(int*)((nint)dialog + 1964));
                CWnd_EnableWindow((CWnd*)((nint)dialog + 388), 1);
                CWnd_EnableWindow((CWnd*)((nint)dialog + 1704), 1);
                CWnd_EnableWindow((CWnd*)((nint)dialog + 1792), 0);
                CWnd_EnableWindow((CWnd*)((nint)dialog + 1876), 0);
                break;

            // Mode 5 enables controls 1025, 1038 and 1036 only.
            case 5:
                CWnd_EnableWindow((CWnd*)((nint)dialog + 220), 0);
                CWnd_EnableWindow((CWnd*)((nint)dialog + 304), 0);
                CWnd_EnableWindow((CWnd*)((nint)dialog + 472), 0);
                CWnd_EnableWindow((CWnd*)((nint)dialog + 556), 0);
                ComboBox_SetCurSel((CComboBox*)((nint)dialog + 136), -1);
                CWnd_EnableWindow((CWnd*)((nint)dialog + 136), 0);
                CWnd_EnableWindow((CWnd*)((nint)dialog + 732), 0);
                CWnd_EnableWindow((CWnd*)((nint)dialog + 820), 0);
                CWnd_EnableWindow((CWnd*)((nint)dialog + 916), 0);
                CWnd_EnableWindow((CWnd*)((nint)dialog + 1000), 0);
                CWnd_EnableWindow((CWnd*)((nint)dialog + 1084), 0);
                CWnd_EnableWindow((CWnd*)((nint)dialog + 1528), 0);
                CWnd_EnableWindow((CWnd*)((nint)dialog + 1356), 0);
                CWnd_EnableWindow((CWnd*)((nint)dialog + 1184), 0);
                CWnd_EnableWindow((CWnd*)((nint)dialog + 1612), 0);
                CWnd_EnableWindow((CWnd*)((nint)dialog + 1440), 0);
                CWnd_EnableWindow((CWnd*)((nint)dialog + 1268), 0);
                CWnd_EnableWindow((CWnd*)((nint)dialog + 388), 1);
                CWnd_EnableWindow((CWnd*)((nint)dialog + 1704), 0);
                CWnd_EnableWindow((CWnd*)((nint)dialog + 1792), 1);
                CWnd_EnableWindow((CWnd*)((nint)dialog + 1876), 1);
                break;
        }

        // Writes the members back into the controls after the enable changes and the cleared combo
        // selection.
        CWnd_UpdateData((CWnd*)dialog, 0);
        // Any change of source type counts as an edit, enabling the sheet's Apply button.
        CPropertyPage_SetModified((CPropertyPage*)dialog, 1);
    }

    /// <summary>
    /// Reads the controls, pairs three string members with strings held by another object, writes
    /// the members back to the controls and then returns the base CPropertyPage apply result.
    /// </summary>
    internal static unsafe int PreferencesDatabase_OnApply(CDlgPreferencesDatabase* dialog)
    {
        CWnd_UpdateData((CWnd*)dialog, 1);
        // CString_Assign takes the member at 1168, 1172 or 1176 as first argument and the string
        // at offset 140, 144 or 148 of the object whose address is held at offset 1180 as second,
        // so that address must be set before Apply runs.
        CString_Assign((ATL.CStringT*)((nint)dialog + 1168), (ATL.CStringT*)(*(int*)((nint)dialog + 1180) + 140));
        CString_Assign((ATL.CStringT*)((nint)dialog + 1172), (ATL.CStringT*)(*(int*)((nint)dialog + 1180) + 144));
        CString_Assign((ATL.CStringT*)((nint)dialog + 1176), (ATL.CStringT*)(*(int*)((nint)dialog + 1180) + 148));
        // Writes the members back so controls 1048 to 1050 show the member values after the three
        // CString_Assign calls.
        CWnd_UpdateData((CWnd*)dialog, 0);
        return CPropertyPage_OnApply((CPropertyPage*)dialog);
    }

    /// <summary>
    /// Any edit in a bound field only flags the page as modified; the values are read at Apply
    /// time.
    /// </summary>
    internal static unsafe void PreferencesDatabase_OnSettingChanged(CDlgPreferencesDatabase* dialog)
    {
        CPropertyPage_SetModified((CPropertyPage*)dialog, 1);
    }

    internal static unsafe void PreferencesDatabase_OnSelectionChanged(CDlgPreferencesDatabase* dialog)
    {
        CPropertyPage_SetModified((CPropertyPage*)dialog, 1);
    }

    /// <summary>
    /// Re-reads the controls, then enables controls 1037 and 1029 exactly when check 1033 is
    /// nonzero, matching the mode-4 rule above.
    /// </summary>
    internal static unsafe void PreferencesDatabase_OnFirstCheckClicked(CDlgPreferencesDatabase* dialog)
    {
        CWnd_UpdateData((CWnd*)dialog, 1);
        CWnd_EnableWindow((CWnd*)((nint)dialog + 1356), *(int*)((nint)dialog + 1696));
        CWnd_EnableWindow((CWnd*)((nint)dialog + 1184), *(int*)((nint)dialog + 1696));
        CPropertyPage_SetModified((CPropertyPage*)dialog, 1);
    }

    /// <summary>
    /// Same pattern for check 1039, which drives controls 1040 and 1041.
    /// </summary>
    internal static unsafe void PreferencesDatabase_OnSecondCheckClicked(CDlgPreferencesDatabase* dialog)
    {
        CWnd_UpdateData((CWnd*)dialog, 1);
        CWnd_EnableWindow((CWnd*)((nint)dialog + 1440), *(int*)((nint)dialog + 1964));
        CWnd_EnableWindow((CWnd*)((nint)dialog + 1268), *(int*)((nint)dialog + 1964));
        CPropertyPage_SetModified((CPropertyPage*)dialog, 1);
    }

    /// <summary>
    /// Sends message 330 to the combo box's window with the index as wParam and the string pointer
    /// as lParam, and returns whatever SendMessage returns.
    /// </summary>
    internal static unsafe int ComboBox_InsertString(CComboBox* comboBox, int nIndex, sbyte* lpszString)
    {
        // The value at offset 32 of the combo-box object is used as its window handle, so the
        // control must already be created and attached.
        return SendMessage((HWND__*)*(int*)((nint)comboBox + 32), 330u, (uint)nIndex, (int)lpszString);
    }

    /// <summary>
    /// Like the database page, reports the base CPropertyPage runtime class.
    /// </summary>
    internal static unsafe CRuntimeClass* PreferencesLogging_GetRuntimeClass()
    {
        return RuntimeClassCPropertyPage();
    }

    /// <summary>
    /// Binds the logging page; the check at 136 (control 1034) is the master switch and the radio
    /// group starting at 1042 stores its index at 144.
    /// </summary>
    internal static unsafe void PreferencesLogging_DoDataExchange(CDlgPreferencesLogging* dialog, CDataExchange* pDX)
    {
        DoDataExchange((CWnd*)dialog, pDX);
        DDX_Check(pDX, 1034, (int*)((nint)dialog + 136));
        DDX_CBIndex(pDX, 1033, (int*)((nint)dialog + 140));
        // OnModeClicked enables control 1035 only when this radio index equals 1.
        DDX_Radio(pDX, 1042, (int*)((nint)dialog + 144));
        DDX_Check(pDX, 1035, (int*)((nint)dialog + 148));
        DDX_CBIndex(pDX, 1032, (int*)((nint)dialog + 152));
        DDX_Check(pDX, 1036, (int*)((nint)dialog + 156));
        DDX_Text(pDX, 1037, (int*)((nint)dialog + 160));
        DDX_Check(pDX, 1038, (int*)((nint)dialog + 164));
        DDX_Text(pDX, 1039, (int*)((nint)dialog + 168));
        DDX_Text(pDX, 1030, (ATL.CStringT*)((nint)dialog + 172));
        DDX_Control(pDX, 1030, (CWnd*)((nint)dialog + 176));
        DDX_Control(pDX, 1038, (CWnd*)((nint)dialog + 260));
        DDX_Control(pDX, 1039, (CWnd*)((nint)dialog + 344));
        DDX_Control(pDX, 1033, (CWnd*)((nint)dialog + 428));
        DDX_Control(pDX, 1035, (CWnd*)((nint)dialog + 512));
        DDX_Control(pDX, 1042, (CWnd*)((nint)dialog + 596));
        DDX_Control(pDX, 1036, (CWnd*)((nint)dialog + 680));
        DDX_Text(pDX, 1040, (ATL.CStringT*)((nint)dialog + 764));
        DDX_Check(pDX, 1044, (int*)((nint)dialog + 768));
        DDX_Check(pDX, 1041, (int*)((nint)dialog + 772));
    }

    internal static unsafe AFX_MSGMAP* PreferencesLogging_GetMessageMap(CDlgPreferencesLogging* dialog)
    {
        return PreferencesLogging_GetThisMessageMap();
    }

    /// <summary>
    /// Enables or disables the six logging controls together from the master check at 136, then
    /// re-evaluates the mode-dependent control, then calls PreferencesLogging_SetModified.
    /// </summary>
    internal static unsafe void PreferencesLogging_OnLoggingClicked(CDlgPreferencesLogging* dialog)
    {
        CWnd_UpdateData((CWnd*)dialog, 1);
        CWnd_EnableWindow((CWnd*)((nint)dialog + 428), *(int*)((nint)dialog + 136));
        CWnd_EnableWindow((CWnd*)((nint)dialog + 596), *(int*)((nint)dialog + 136));
        CWnd_EnableWindow((CWnd*)((nint)dialog + 680), *(int*)((nint)dialog + 136));
        CWnd_EnableWindow((CWnd*)((nint)dialog + 260), *(int*)((nint)dialog + 136));
        CWnd_EnableWindow((CWnd*)((nint)dialog + 344), *(int*)((nint)dialog + 136));
        CWnd_EnableWindow((CWnd*)((nint)dialog + 176), *(int*)((nint)dialog + 136));
        // Must run after the master switch is applied, because control 1035 additionally depends
        // on that switch; with logging off it is disabled whatever the radio index.
        PreferencesLogging_OnModeClicked(dialog);
        PreferencesLogging_SetModified(dialog);
    }

    /// <summary>
    /// Enables control 1035 only when logging is on and radio index 1 is chosen; for example check
    /// 1 with index 0 disables it, and check 0 with index 1 also disables it.
    /// </summary>
    internal static unsafe void PreferencesLogging_OnModeClicked(CDlgPreferencesLogging* dialog)
    {
        CWnd_UpdateData((CWnd*)dialog, 1);
        if (*(int*)((nint)dialog + 136) != 0 && *(int*)((nint)dialog + 144) == 1)
        {
            CWnd_EnableWindow((CWnd*)((nint)dialog + 512), 1);
        }
        else
        {
            CWnd_EnableWindow((CWnd*)((nint)dialog + 512), 0);
        }

        PreferencesLogging_SetModified(dialog);
    }

    /// <summary>
    /// After base initialisation has shown the member values, reads them back from the controls and
    /// runs the logging handler so the enabled state matches the stored settings from the first
    /// display.
    /// </summary>
    internal static unsafe int PreferencesLogging_OnInitDialog(CDlgPreferencesLogging* dialog)
    {
        CDialog_OnInitDialog((CDialog*)dialog);
        CWnd_UpdateData((CWnd*)dialog, 1);
        PreferencesLogging_OnLoggingClicked(dialog);
        return 1;
    }

    /// <summary>
    /// Both this and OnSettingChanged only call PreferencesLogging_SetModified; bound values are
    /// read later through data exchange.
    /// </summary>
    internal static unsafe void PreferencesLogging_OnSettingClicked(CDlgPreferencesLogging* dialog)
    {
        PreferencesLogging_SetModified(dialog);
    }

    internal static unsafe void PreferencesLogging_OnSettingChanged(CDlgPreferencesLogging* dialog)
    {
        PreferencesLogging_SetModified(dialog);
    }

    /// <summary>
    /// Reports the base CPropertyPage runtime class, as the other preference pages do.
    /// </summary>
    internal static unsafe CRuntimeClass* PreferencesOptions_GetRuntimeClass()
    {
        return RuntimeClassCPropertyPage();
    }

    /// <summary>
    /// Plain bindings for the options page: check boxes into ints, three text fields into strings
    /// and the radio group starting at 1031 into the int at 164; no handler here enables or
    /// disables controls.
    /// </summary>
    internal static unsafe void PreferencesOptions_DoDataExchange(CDlgPreferencesOptions* dialog, CDataExchange* pDX)
    {
        DoDataExchange((CWnd*)dialog, pDX);
        DDX_Check(pDX, 1042, (int*)((nint)dialog + 136));
        DDX_Text(pDX, 1028, (ATL.CStringT*)((nint)dialog + 140));
        DDX_Text(pDX, 1029, (ATL.CStringT*)((nint)dialog + 144));
        DDX_Text(pDX, 1030, (ATL.CStringT*)((nint)dialog + 148));
        DDX_Check(pDX, 1043, (int*)((nint)dialog + 152));
        DDX_Check(pDX, 1044, (int*)((nint)dialog + 156));
        DDX_Check(pDX, 1045, (int*)((nint)dialog + 160));
        DDX_Radio(pDX, 1031, (int*)((nint)dialog + 164));
        DDX_Check(pDX, 1046, (int*)((nint)dialog + 168));
        DDX_Check(pDX, 1089, (int*)((nint)dialog + 172));
        DDX_Check(pDX, 1047, (int*)((nint)dialog + 176));
        DDX_Check(pDX, 1048, (int*)((nint)dialog + 180));
    }

    internal static unsafe AFX_MSGMAP* PreferencesOptions_GetMessageMap(CDlgPreferencesOptions* dialog)
    {
        return PreferencesOptions_GetThisMessageMap();
    }

    /// <summary>
    /// Adds nothing to page activation and returns the base result unchanged.
    /// </summary>
    internal static unsafe int PreferencesOptions_OnSetActive(CDlgPreferencesOptions* dialog)
    {
        return CPropertyPage_OnSetActive((CPropertyPage*)dialog);
    }

    /// <summary>
    /// Returns the base CDialog runtime class; gli and gls below do the same.
    /// </summary>
    internal static unsafe CRuntimeClass* gkz()
    {
        CRuntimeClass* runtimeClass = RuntimeClassCDialog();
        return runtimeClass;
    }

    /// <summary>
    /// Binds text control 1053 to the string at 116 and the radio group starting at 1035 to the int
    /// at 120 of the activation dialog.
    /// </summary>
    internal static unsafe void glf(CDlgProductActivation* dialog, CDataExchange* pDX)
    {
        DoDataExchange((CWnd*)dialog, pDX);
        DDX_Text(pDX, 1053, (ATL.CStringT*)((nint)dialog + 116));
        DDX_Radio(pDX, 1035, (int*)((nint)dialog + 120));
    }

    internal static unsafe AFX_MSGMAP* glg(CDlgProductActivation* dialog)
    {
        AFX_MSGMAP* result = glh();
        return result;
    }

    internal static unsafe CRuntimeClass* gli()
    {
        CRuntimeClass* runtimeClass = RuntimeClassCDialog();
        return runtimeClass;
    }

    /// <summary>
    /// Binds only text control 1053 to the string at 116 of the evaluation dialog.
    /// </summary>
    internal static unsafe void glo(CDlgProductEvaluation* dialog, CDataExchange* pDX)
    {
        DoDataExchange((CWnd*)dialog, pDX);
        DDX_Text(pDX, 1053, (ATL.CStringT*)((nint)dialog + 116));
    }

    internal static unsafe AFX_MSGMAP* glp(CDlgProductEvaluation* dialog)
    {
        AFX_MSGMAP* result = glq();
        return result;
    }

    internal static unsafe CRuntimeClass* gls()
    {
        CRuntimeClass* runtimeClass = RuntimeClassCDialog();
        return runtimeClass;
    }

    /// <summary>
    /// Binds text control 1053 to the string at 116, the radio group starting at 1096 to the int at
    /// 124, and attaches a control object at 128 to control ID 1; offset 120 is not bound here.
    /// </summary>
    internal static unsafe void gly(CDlgProductLicensing* dialog, CDataExchange* pDX)
    {
        DoDataExchange((CWnd*)dialog, pDX);
        DDX_Text(pDX, 1053, (ATL.CStringT*)((nint)dialog + 116));
        DDX_Radio(pDX, 1096, (int*)((nint)dialog + 124));
        DDX_Control(pDX, 1, (CWnd*)((nint)dialog + 128));
    }

    internal static unsafe AFX_MSGMAP* glz(CDlgProductLicensing* dialog)
    {
        AFX_MSGMAP* result = gma();
        return result;
    }

    /// <summary>
    /// CTimeSpan keeps a 64-bit count of seconds, so dividing by 86400 yields whole days; integer
    /// division truncates toward zero, so 172800 gives 2, 86399 gives 0 and -90000 gives -1.
    /// </summary>
    internal static unsafe long TimeSpan_GetDays(ATL.CTimeSpan* span)
    {
        return *(long*)span / 86400L;
    }

    /// <summary>
    /// Stores the raw second count directly as the span value and returns the same pointer, so it
    /// can be used inline in an expression.
    /// </summary>
    internal static unsafe ATL.CTimeSpan* ConstructTimeSpan(ATL.CTimeSpan* span, long time)
    {
        *(long*)span = time;
        return span;
    }

    /// <summary>
    /// Returns the base CDialog runtime class.
    /// </summary>
    internal static unsafe CRuntimeClass* ScheduleDelivery_GetRuntimeClass()
    {
        return RuntimeClassCDialog();
    }

    /// <summary>
    /// The two date-time pickers exchange into 8-byte CTime members at 116 and 124; the radio group
    /// starting at 1082 stores its index at 132 and the check at 576 (control 1145) turns
    /// scheduling on or off.
    /// </summary>
    internal static unsafe void ScheduleDelivery_DoDataExchange(CDlgScheduleDelivery* dialog, CDataExchange* pDX)
    {
        DoDataExchange((CWnd*)dialog, pDX);
        DDX_DateTimeCtrl(pDX, 1078, (ATL.CTime*)((nint)dialog + 116));
        DDX_DateTimeCtrl(pDX, 1079, (ATL.CTime*)((nint)dialog + 124));
        DDX_Radio(pDX, 1082, (int*)((nint)dialog + 132));
        DDX_TextUnsigned(pDX, 1116, (int*)((nint)dialog + 136));
        DDX_CBIndex(pDX, 1032, (int*)((nint)dialog + 140));
        DDX_Check(pDX, 1149, (int*)((nint)dialog + 144));
        DDX_TextUnsigned(pDX, 1117, (int*)((nint)dialog + 148));
        DDX_Check(pDX, 1144, (int*)((nint)dialog + 152));
        DDX_Control(pDX, 1116, (CWnd*)((nint)dialog + 156));
        DDX_Control(pDX, 1032, (CWnd*)((nint)dialog + 240));
        DDX_Control(pDX, 1149, (CWnd*)((nint)dialog + 324));
        DDX_Control(pDX, 1117, (CWnd*)((nint)dialog + 408));
        DDX_Control(pDX, 1080, (CWnd*)((nint)dialog + 492));
        DDX_Check(pDX, 1145, (int*)((nint)dialog + 576));
        DDX_Control(pDX, 1078, (CWnd*)((nint)dialog + 580));
        DDX_Control(pDX, 1079, (CWnd*)((nint)dialog + 664));
        DDX_Control(pDX, 1144, (CWnd*)((nint)dialog + 748));
        DDX_Control(pDX, 1082, (CWnd*)((nint)dialog + 832));
        DDX_Control(pDX, 1087, (CWnd*)((nint)dialog + 916));
        DDX_Control(pDX, 1145, (CWnd*)((nint)dialog + 1008));
    }

    internal static unsafe AFX_MSGMAP* ScheduleDelivery_GetMessageMap(CDlgScheduleDelivery* dialog)
    {
        return ScheduleDelivery_GetThisMessageMap();
    }

    /// <summary>
    /// Enables the five mode-specific controls (1116, 1032, 1080, 1149 and 1117) only when radio
    /// index 1 is chosen and scheduling is checked; for example index 0 with the check on, or index
    /// 1 with the check off, disables all five.
    /// </summary>
    internal static unsafe void ScheduleDelivery_OnModeClicked(CDlgScheduleDelivery* dialog)
    {
        CWnd_UpdateData((CWnd*)dialog, 1);
        int fifthEnabled;
        int fourthEnabled;
        int thirdEnabled;
        int secondEnabled;
        int firstEnabled;

        // The same two-part test is repeated for each control, so all five always end up in the
        // same state.
        if (*(int*)((nint)dialog + 132) == 1 && *(int*)((nint)dialog + 576) != 0)
        {
            firstEnabled = 1;
        }
        else
        {
            firstEnabled = 0;
        }

        CWnd_EnableWindow((CWnd*)((nint)dialog + 156), firstEnabled);
        if (*(int*)((nint)dialog + 132) == 1 && *(int*)((nint)dialog + 576) != 0)
        {
            secondEnabled = 1;
        }
        else
        {
            secondEnabled = 0;
        }

        CWnd_EnableWindow((CWnd*)((nint)dialog + 240), secondEnabled);
        if (*(int*)((nint)dialog + 132) == 1 && *(int*)((nint)dialog + 576) != 0)
        {
            thirdEnabled = 1;
        }
        else
        {
            thirdEnabled = 0;
        }

        CWnd_EnableWindow((CWnd*)((nint)dialog + 492), thirdEnabled);
        if (*(int*)((nint)dialog + 132) == 1 && *(int*)((nint)dialog + 576) != 0)
        {
            fourthEnabled = 1;
        }
        else
        {
            fourthEnabled = 0;
        }

        CWnd_EnableWindow((CWnd*)((nint)dialog + 324), fourthEnabled);
        if (*(int*)((nint)dialog + 132) == 1 && *(int*)((nint)dialog + 576) != 0)
        {
            fifthEnabled = 1;
        }
        else
        {
            fifthEnabled = 0;
        }

        CWnd_EnableWindow((CWnd*)((nint)dialog + 408), fifthEnabled);
    }

    /// <summary>
    /// Reads the controls, then enables the scheduling controls 1078, 1079, 1082, 1087 and 1144
    /// from the check at 576.
    /// </summary>
    internal static unsafe void ScheduleDelivery_OnScheduleCheckClicked(CDlgScheduleDelivery* dialog)
    {
        CWnd_UpdateData((CWnd*)dialog, 1);
        CWnd_EnableWindow((CWnd*)((nint)dialog + 580), *(int*)((nint)dialog + 576));
        CWnd_EnableWindow((CWnd*)((nint)dialog + 664), *(int*)((nint)dialog + 576));
        CWnd_EnableWindow((CWnd*)((nint)dialog + 832), *(int*)((nint)dialog + 576));
        CWnd_EnableWindow((CWnd*)((nint)dialog + 916), *(int*)((nint)dialog + 576));
        CWnd_EnableWindow((CWnd*)((nint)dialog + 748), *(int*)((nint)dialog + 576));
        // Called last so the mode-specific controls are also gated by the check; clearing it
        // therefore disables both groups.
        ScheduleDelivery_OnModeClicked(dialog);
    }

    /// <summary>
    /// Writes the converted value into the double that begins the COleDateTime and returns the
    /// conversion result from AtlConvertSystemTimeToVariantTime.
    /// </summary>
    internal static unsafe int OleDateTime_ConvertSystemTimeToVariantTime(ATL.COleDateTime* dateTime, _SYSTEMTIME* systimeSrc)
    {
        return AtlConvertSystemTimeToVariantTime(systimeSrc, (double*)dateTime);
    }

    /// <summary>
    /// Sets the date and time through COleDateTime_SetDateTime and returns the same pointer for
    /// inline use.
    /// </summary>
    internal static unsafe ATL.COleDateTime* OleDateTime_Construct(ATL.COleDateTime* dateTime, int nYear, int nMonth, int nDay, int nHour, int nMin, int nSec)
    {
        COleDateTime_SetDateTime(dateTime, nYear, nMonth, nDay, nHour, nMin, nSec);
        return dateTime;
    }

    /// <summary>
    /// Returns true only when the date is valid and VariantTimeToSystemTime succeeds; a non-valid
    /// status short-circuits the test, so in that case this method does not call the conversion or
    /// write sysTime.
    /// </summary>
    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static unsafe bool OleDateTime_GetAsSystemTime(ATL.COleDateTime* dateTime, _SYSTEMTIME* sysTime)
    {
        int converted;
        if (OleDateTime_GetStatus(dateTime) == ATL.COleDateTime.DateTimeStatus.valid && VariantTimeToSystemTime(*(double*)dateTime, sysTime) != 0)
        {
            converted = 1;
        }
        else
        {
            converted = 0;
        }

        return converted != 0;
    }

    /// <summary>
    /// Attaches six control objects for IDs 1154 to 1159 and stores the radio index of the group
    /// starting at 1154 in the int at 620; IDs 1156 and 1157 map to offsets 368 and 284, out of ID
    /// order.
    /// </summary>
    internal static unsafe void SelectProtocol_DoDataExchange(CDlgSelectProtocol* dialog, CDataExchange* pDX)
    {
        DoDataExchange((CWnd*)dialog, pDX);
        DDX_Control(pDX, 1154, (CWnd*)((nint)dialog + 116));
        DDX_Control(pDX, 1155, (CWnd*)((nint)dialog + 200));
        DDX_Control(pDX, 1156, (CWnd*)((nint)dialog + 368));
        DDX_Control(pDX, 1157, (CWnd*)((nint)dialog + 284));
        DDX_Control(pDX, 1158, (CWnd*)((nint)dialog + 452));
        DDX_Control(pDX, 1159, (CWnd*)((nint)dialog + 536));
        DDX_Radio(pDX, 1154, (int*)((nint)dialog + 620));
    }

    internal static unsafe AFX_MSGMAP* SelectProtocol_GetMessageMap(CDlgSelectProtocol* dialog)
    {
        return SelectProtocol_GetThisMessageMap();
    }

    /// <summary>
    /// Chooses the initial radio selection from the int at 624, which no data exchange here binds
    /// and which must be set before the dialog opens.
    /// </summary>
    internal static unsafe int SelectProtocol_OnInitDialog(CDlgSelectProtocol* dialog)
    {
        CDialog_OnInitDialog((CDialog*)dialog);
        // Reads the current radio state first so any value other than 0 or 1 at 624 keeps whatever
        // the controls already showed.
        CWnd_UpdateData((CWnd*)dialog, 1);
        int mode = *(int*)((nint)dialog + 624);
        switch (mode)
        {
            // Mode 0 preselects radio index 3.
            case 0:
                *(int*)((nint)dialog + 620) = 3;
                break;

            // Mode 1 disables the control at offset 284 (ID 1157) and preselects index 0.
            case 1:
                CWnd_EnableWindow((CWnd*)((nint)dialog + 284), 0);
                *(int*)((nint)dialog + 620) = 0;
                break;
        }

        // Writes the chosen radio index back so the selection becomes visible.
        CWnd_UpdateData((CWnd*)dialog, 0);
        return 1;
    }

    internal static unsafe void SelectProtocol_OnProtocolClicked(CDlgSelectProtocol* dialog)
    {
    }

    internal static unsafe CRuntimeClass* ServiceProviderProperties_GetRuntimeClass()
    {
        return RuntimeClassCDialog();
    }

    /// <summary>
    /// Binds a text field, a combo-box index, and control objects for IDs 1153, 1055, 1056 and
    /// 1030; the object at 208 spans 92 bytes, not 84, before the next one at 300.
    /// </summary>
    internal static unsafe void ServiceProviderProperties_DoDataExchange(CDlgServiceProviderProperties* dialog, CDataExchange* pDX)
    {
        DoDataExchange((CWnd*)dialog, pDX);
        DDX_Text(pDX, 1001, (ATL.CStringT*)((nint)dialog + 116));
        DDX_CBIndex(pDX, 1140, (int*)((nint)dialog + 120));
        DDX_Control(pDX, 1153, (CWnd*)((nint)dialog + 124));
        DDX_Control(pDX, 1055, (CWnd*)((nint)dialog + 208));
        DDX_Control(pDX, 1056, (CWnd*)((nint)dialog + 300));
        DDX_Control(pDX, 1030, (CWnd*)((nint)dialog + 388));
        DDX_Text(pDX, 1028, (ATL.CStringT*)((nint)dialog + 472));
    }

    internal static unsafe AFX_MSGMAP* ServiceProviderProperties_GetMessageMap(CDlgServiceProviderProperties* dialog)
    {
        return ServiceProviderProperties_GetThisMessageMap();
    }

    /// <summary>
    /// Enables control 1030 only while list 1153 has a selection; a current selection of -1 means
    /// none, for example after the list is emptied.
    /// </summary>
    internal static unsafe void ServiceProviderProperties_OnListSelectionChanged(CDlgServiceProviderProperties* dialog)
    {
        if (ListBox_GetCurSel((CListBox*)((nint)dialog + 124)) == -1)
        {
            CWnd_EnableWindow((CWnd*)((nint)dialog + 388), 0);
        }
        else
        {
            CWnd_EnableWindow((CWnd*)((nint)dialog + 388), 1);
        }
    }

    /// <summary>
    /// Runs the base window cleanup first, then releases the two icon handles stored at 292 and
    /// 296, so the dialog must own both and they must not be destroyed elsewhere.
    /// </summary>
    internal static unsafe void ServiceProviderProperties_OnDestroy(CDlgServiceProviderProperties* dialog)
    {
        CWnd_OnDestroy((CWnd*)dialog);
        DestroyIcon((HICON__*)*(int*)((nint)dialog + 292));
        DestroyIcon((HICON__*)*(int*)((nint)dialog + 296));
    }

    internal static unsafe CRuntimeClass* SMPPProps_GetRuntimeClass()
    {
        return RuntimeClassCDialog();
    }

    /// <summary>
    /// Plain bindings: six text fields into strings at 116 to 136 and one unsigned numeric field at
    /// 140.
    /// </summary>
    internal static unsafe void SMPPProps_DoDataExchange(CDlgSMPPProps* dialog, CDataExchange* pDX)
    {
        DoDataExchange((CWnd*)dialog, pDX);
        DDX_Text(pDX, 1006, (ATL.CStringT*)((nint)dialog + 116));
        DDX_Text(pDX, 1007, (ATL.CStringT*)((nint)dialog + 120));
        DDX_Text(pDX, 1004, (ATL.CStringT*)((nint)dialog + 124));
        DDX_Text(pDX, 1009, (ATL.CStringT*)((nint)dialog + 128));
        DDX_Text(pDX, 1010, (ATL.CStringT*)((nint)dialog + 132));
        DDX_Text(pDX, 1012, (ATL.CStringT*)((nint)dialog + 136));
        DDX_TextUnsigned(pDX, 1037, (int*)((nint)dialog + 140));
    }

    internal static unsafe AFX_MSGMAP* SMPPProps_GetMessageMap(CDlgSMPPProps* dialog)
    {
        return SMPPProps_GetThisMessageMap();
    }

    internal static unsafe CRuntimeClass* SMTPProps_GetRuntimeClass()
    {
        return RuntimeClassCDialog();
    }

    /// <summary>
    /// Binds one text field and one unsigned numeric field; no handler here changes control state.
    /// </summary>
    internal static unsafe void SMTPProps_DoDataExchange(CDlgSMTPProps* dialog, CDataExchange* pDX)
    {
        DoDataExchange((CWnd*)dialog, pDX);
        DDX_Text(pDX, 1005, (ATL.CStringT*)((nint)dialog + 116));
        DDX_TextUnsigned(pDX, 1029, (int*)((nint)dialog + 120));
    }

    internal static unsafe AFX_MSGMAP* SMTPProps_GetMessageMap(CDlgSMTPProps* dialog)
    {
        return SMTPProps_GetThisMessageMap();
    }

    internal static unsafe CRuntimeClass* SNPPProps_GetRuntimeClass()
    {
        return RuntimeClassCDialog();
    }

    /// <summary>
    /// Binds the SNPP fields; the check at 128 (control 1006) decides whether numeric control 1015,
    /// whose value is at 132, is editable.
    /// </summary>
    internal static unsafe void SNPPProps_DoDataExchange(CDlgSNPPProps* dialog, CDataExchange* pDX)
    {
        DoDataExchange((CWnd*)dialog, pDX);
        DDX_Text(pDX, 1152, (ATL.CStringT*)((nint)dialog + 116));
        DDX_TextUnsigned(pDX, 1153, (int*)((nint)dialog + 120));
        DDX_Check(pDX, 1019, (int*)((nint)dialog + 124));
        DDX_Check(pDX, 1006, (int*)((nint)dialog + 128));
        DDX_TextUnsigned(pDX, 1015, (int*)((nint)dialog + 132));
        DDX_Text(pDX, 1016, (ATL.CStringT*)((nint)dialog + 136));
        DDX_Text(pDX, 1017, (ATL.CStringT*)((nint)dialog + 140));
        DDX_TextUnsigned(pDX, 1018, (int*)((nint)dialog + 144));
        DDX_Control(pDX, 1015, (CWnd*)((nint)dialog + 148));
    }

    internal static unsafe AFX_MSGMAP* SNPPProps_GetMessageMap(CDlgSNPPProps* dialog)
    {
        return SNPPProps_GetThisMessageMap();
    }

    /// <summary>
    /// Applies the check-driven enabling right after base initialisation so control 1015 starts in
    /// the correct state; returns 1 for default focus.
    /// </summary>
    internal static unsafe int SNPPProps_OnInitDialog(CDlgSNPPProps* dialog)
    {
        CDialog_OnInitDialog((CDialog*)dialog);
        SNPPProps_OnCheckClicked(dialog);
        return 1;
    }

    /// <summary>
    /// Reads the controls, then enables control 1015 when check 1006 is nonzero and disables it
    /// when it is 0.
    /// </summary>
    internal static unsafe void SNPPProps_OnCheckClicked(CDlgSNPPProps* dialog)
    {
        CWnd_UpdateData((CWnd*)dialog, 1);
        if (*(int*)((nint)dialog + 128) != 0)
        {
            CWnd_EnableWindow((CWnd*)((nint)dialog + 148), 1);
        }
        else
        {
            CWnd_EnableWindow((CWnd*)((nint)dialog + 148), 0);
        }
    }

    /// <summary>
    /// Plain bindings for the TAP dialog: combo text, two text fields, unsigned numbers, one check,
    /// and a control object for ID 1024 whose value is also bound at 136.
    /// </summary>
    internal static unsafe void TAPProps_DoDataExchange(CDlgTAPProps* dialog, CDataExchange* pDX)
    {
        DoDataExchange((CWnd*)dialog, pDX);
        DDX_CBString(pDX, 1140, (ATL.CStringT*)((nint)dialog + 116));
        DDX_Text(pDX, 1074, (ATL.CStringT*)((nint)dialog + 120));
        DDX_Text(pDX, 1021, (ATL.CStringT*)((nint)dialog + 124));
        DDX_TextUnsigned(pDX, 1022, (int*)((nint)dialog + 128));
        DDX_Check(pDX, 1023, (int*)((nint)dialog + 132));
        DDX_TextUnsigned(pDX, 1024, (int*)((nint)dialog + 136));
        DDX_Control(pDX, 1024, (CWnd*)((nint)dialog + 140));
    }

    /// <summary>
    /// Returns the class's static message map; the dialog pointer is not used.
    /// </summary>
    internal static unsafe AFX_MSGMAP* TAPProps_GetMessageMap(CDlgTAPProps* dialog)
    {
        return TAPProps_GetThisMessageMap();
    }
}
