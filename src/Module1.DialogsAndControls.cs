/*
 * Supplies the MFC plumbing for a family of dialogs and property pages, plus thin wrappers over
 * list-box, combo-box, button and window calls. Each DoDataExchange binds control IDs to fields at
 * fixed byte offsets inside the dialog object, so the handlers and the exchange routine must agree
 * on those offsets. Most handlers follow the same path: call CWnd_UpdateData with 1 to pull
 * control values into the fields, then enable or disable dependent controls or copy values into a
 * message object. Some handlers then call CWnd_UpdateData with 0 to push the fields back to the
 * screen. The control wrappers all read the window handle stored at offset 32 of the wrapper
 * object and pass the request to SendMessage.
 */
namespace PageMaster;
using System.Runtime.InteropServices;
using Microsoft.VisualC;
using ATL;

internal partial class Module1
{
    [DllImport("msvcr80.dll")]
    private static extern unsafe byte* _mbschr(byte* _Str, uint _Ch);
    [DllImport("user32.dll")]
    private static extern unsafe int GetWindowRect(HWND__* hWnd, tagRECT* lpRect);
    [DllImport("kernel32.dll")]
    private static extern unsafe int SetEvent(int hEvent);
    [DllImport("user32.dll")]
    private static extern unsafe int DestroyIcon(HICON__* hIcon);
    [DllImport("mfc80u.dll")]
    private static extern unsafe void AfxThrowInvalidArgException();

    /// <summary>
    /// Returns the shared CDialog runtime class rather than a class of its own, as do the other
    /// dialog GetRuntimeClass helpers here, so MFC run-time type checks see this dialog only as a
    /// CDialog.
    /// </summary>
    internal static unsafe CRuntimeClass* ConnectionProgress_GetRuntimeClass()
    {
        return RuntimeClassCDialog();
    }

    /// <summary>
    /// Calls the base DoDataExchange first, then binds two text fields and two control wrappers.
    /// Control ID 2 is bound to the wrapper at offset 136, and that ID is the one MFC uses for the
    /// Cancel button.
    /// </summary>
    internal static unsafe void ConnectionProgress_DoDataExchange(CDlgConnectionProgress* dialog, CDataExchange* pDX)
    {
        byte* fields = (byte*)dialog;
        DoDataExchange((CWnd*)dialog, pDX);
        DDX_Text(pDX, 1053, (ATL.CStringT*)(fields + 116));
        DDX_Text(pDX, 1028, (ATL.CStringT*)(fields + 120));
        DDX_Control(pDX, 2, (CWnd*)(fields + 136));
        DDX_Control(pDX, 1052, (CWnd*)(fields + 232));
    }

    internal static unsafe AFX_MSGMAP* ConnectionProgress_GetMessageMap(CDlgConnectionProgress* dialog)
    {
        return ConnectionProgress_GetThisMessageMap();
    }

    internal static unsafe void ConnectionProgress_OnCancel(CDlgConnectionProgress* dialog)
    {
        byte* fields = (byte*)dialog;
        // When the flag at offset 124 is non-zero, Cancel only signals the event handle stored at
        // offset 316 and leaves the dialog to CDialog_OnCancel in the other case. Whatever waits on that event
        // decides what happens next.
        if (*(int*)(fields + 124) != 0)
        {
            SetEvent(*(int*)(fields + 316));
        }
        else
        {
            CDialog_OnCancel((CDialog*)dialog);
        }
    }

    /// <summary>
    /// Keeps the dialog from being shown while the int at offset 220 is zero. The show bit is
    /// cleared in the flags field at offset 24 of the WINDOWPOS structure before default processing
    /// runs.
    /// </summary>
    internal static unsafe void ConnectionProgress_OnWindowPosChanging(CDlgConnectionProgress* dialog, tagWINDOWPOS* lpwndpos)
    {
        const int SwpShowWindow = 0x40;
        if (*(int*)((byte*)dialog + 220) == 0)
        {
            *(int*)((byte*)lpwndpos + 24) &= ~SwpShowWindow;
        }
        // The change to lpwndpos is made in place, because the next call hands only the window to
        // CWnd_Default and not the structure.
        Wnd_OnWindowPosChanging((CWnd*)dialog, lpwndpos);
    }

    internal static unsafe void ConnectionProgress_OnDefault(CDlgConnectionProgress* dialog)
    {
        Wnd_OnDefault((CWnd*)dialog);
    }

    internal static unsafe void Wnd_OnDefault(CWnd* window)
    {
        CWnd_Default(window);
    }

    /// <summary>
    /// Ignores lpwndpos and simply runs default message processing for the window.
    /// </summary>
    internal static unsafe void Wnd_OnWindowPosChanging(CWnd* window, tagWINDOWPOS* lpwndpos)
    {
        CWnd_Default(window);
    }

    internal static unsafe CRuntimeClass* DeactivateViaInternet_GetRuntimeClass()
    {
        return RuntimeClassCDialog();
    }

    /// <summary>
    /// Links each check box to the controls it governs. The check at offset 120 (ID 1033) gates the
    /// controls for IDs 1037, 1038 and 1034, and the check at offset 300 (ID 1034) gates those for
    /// IDs 1039 and 1093. IDs 1037, 1038, 1039 and 1093 are each bound twice, once as a value and
    /// once as a control wrapper.
    /// </summary>
    internal static unsafe void DeactivateViaInternet_DoDataExchange(CDlgDeactivateViaInternet* dialog, CDataExchange* pDX)
    {
        byte* fields = (byte*)dialog;
        DoDataExchange((CWnd*)dialog, pDX);
        DDX_Check(pDX, 1033, (int*)(fields + 120));
        DDX_Text(pDX, 1037, (ATL.CStringT*)(fields + 124));
        DDX_Control(pDX, 1037, (CWnd*)(fields + 128));
        DDX_Text(pDX, 1038, (int*)(fields + 212));
        DDX_Control(pDX, 1038, (CWnd*)(fields + 216));
        DDX_Check(pDX, 1034, (int*)(fields + 300));
        DDX_Text(pDX, 1039, (ATL.CStringT*)(fields + 304));
        DDX_Text(pDX, 1093, (ATL.CStringT*)(fields + 308));
        DDX_Control(pDX, 1034, (CWnd*)(fields + 312));
        DDX_Control(pDX, 1039, (CWnd*)(fields + 396));
        DDX_Control(pDX, 1093, (CWnd*)(fields + 480));
    }

    internal static unsafe AFX_MSGMAP* DeactivateViaInternet_GetMessageMap(CDlgDeactivateViaInternet* dialog)
    {
        return gab();
    }

    /// <summary>
    /// Pulls the check states first so that the enable decisions use what is on screen. The first
    /// three wrappers follow the primary check alone, and the last two need both checks. For
    /// example, primary 1 and secondary 0 gives secondaryEnabled = 1 &amp; 0 = 0, so only the
    /// wrappers at 128, 216 and 312 are enabled. With primary 0, all five are disabled whatever the
    /// secondary check says.
    /// </summary>
    internal static unsafe void DeactivateViaInternet_OnPrimaryCheckClicked(CDlgDeactivateViaInternet* dialog)
    {
        byte* fields = (byte*)dialog;
        CWnd_UpdateData((CWnd*)dialog, 1);
        int enabled = *(int*)(fields + 120);
        int secondaryEnabled = enabled & *(int*)(fields + 300);
        CWnd_EnableWindow((CWnd*)(fields + 128), enabled);
        CWnd_EnableWindow((CWnd*)(fields + 216), enabled);
        CWnd_EnableWindow((CWnd*)(fields + 312), enabled);
        CWnd_EnableWindow((CWnd*)(fields + 396), secondaryEnabled);
        CWnd_EnableWindow((CWnd*)(fields + 480), secondaryEnabled);
    }

    /// <summary>
    /// Shares the primary handler, because the enable rule depends on both checks together.
    /// </summary>
    internal static unsafe void DeactivateViaInternet_OnSecondaryCheckClicked(CDlgDeactivateViaInternet* dialog)
    {
        DeactivateViaInternet_OnPrimaryCheckClicked(dialog);
    }

    /// <summary>
    /// Runs the base initialisation first, because the enable handlers call CWnd_UpdateData and use
    /// control wrappers that are bound during that step. Returning 1 tells MFC to let the system
    /// set the initial focus.
    /// </summary>
    internal static unsafe int DeactivateViaInternet_OnInitDialog(CDlgDeactivateViaInternet* dialog)
    {
        CDialog_OnInitDialog((CDialog*)dialog);
        DeactivateViaInternet_OnPrimaryCheckClicked(dialog);
        DeactivateViaInternet_OnSecondaryCheckClicked(dialog);
        return 1;
    }

    internal static unsafe CRuntimeClass* DeactivateViaPhone_GetRuntimeClass()
    {
        return RuntimeClassCDialog();
    }

    internal static unsafe void DeactivateViaPhone_DoDataExchange(CDlgDeactivateViaPhone* dialog, CDataExchange* pDX)
    {
        DoDataExchange((CWnd*)dialog, pDX);
        DDX_Text(pDX, 1028, (ATL.CStringT*)((byte*)dialog + 116));
    }

    internal static unsafe AFX_MSGMAP* DeactivateViaPhone_GetMessageMap(CDlgDeactivateViaPhone* dialog)
    {
        return gao();
    }

    internal static unsafe CRuntimeClass* DeviceProperties_GetRuntimeClass()
    {
        return RuntimeClassCDialog();
    }

    /// <summary>
    /// Binds the largest field set in this file. A combo index at offset 120, a radio group
    /// starting at ID 1016 into offset 1276, an unsigned number at offset 1268 and many text fields
    /// sit alongside control wrappers spaced 84 bytes apart, for example 164, 248 and 332. The
    /// wrapper at offset 1004 (ID 1153) is the list used by
    /// DeviceProperties_OnListSelectionChanged.
    /// </summary>
    internal static unsafe void DeviceProperties_DoDataExchange(CDlgDeviceProperties* dialog, CDataExchange* pDX)
    {
        byte* fields = (byte*)dialog;
        DoDataExchange((CWnd*)dialog, pDX);
        DDX_Text(pDX, 1001, (ATL.CStringT*)(fields + 116));
        DDX_CBIndex(pDX, 1140, (int*)(fields + 120));
        DDX_Text(pDX, 1002, (ATL.CStringT*)(fields + 124));
        DDX_Text(pDX, 1003, (ATL.CStringT*)(fields + 128));
        DDX_Text(pDX, 1004, (ATL.CStringT*)(fields + 132));
        DDX_Text(pDX, 1020, (ATL.CStringT*)(fields + 140));
        DDX_Text(pDX, 1021, (ATL.CStringT*)(fields + 144));
        DDX_Text(pDX, 1022, (ATL.CStringT*)(fields + 148));
        DDX_Text(pDX, 1031, (ATL.CStringT*)(fields + 152));
        DDX_Text(pDX, 1033, (ATL.CStringT*)(fields + 156));
        DDX_Check(pDX, 1000, (int*)(fields + 160));
        DDX_Control(pDX, 1020, (CWnd*)(fields + 164));
        DDX_Control(pDX, 1021, (CWnd*)(fields + 248));
        DDX_Control(pDX, 1022, (CWnd*)(fields + 332));
        DDX_Control(pDX, 1031, (CWnd*)(fields + 416));
        DDX_Control(pDX, 1033, (CWnd*)(fields + 500));
        DDX_Control(pDX, 1008, (CWnd*)(fields + 584));
        DDX_Control(pDX, 1009, (CWnd*)(fields + 668));
        DDX_Control(pDX, 1012, (CWnd*)(fields + 836));
        DDX_Control(pDX, 1011, (CWnd*)(fields + 752));
        DDX_Control(pDX, 1007, (CWnd*)(fields + 920));
        DDX_Control(pDX, 1153, (CWnd*)(fields + 1004));
        DDX_Control(pDX, 1055, (CWnd*)(fields + 1096));
        DDX_Control(pDX, 1056, (CWnd*)(fields + 1180));
        DDX_Text(pDX, 1019, (ATL.CStringT*)(fields + 1264));
        DDX_TextUnsigned(pDX, 1104, (int*)(fields + 1268));
        DDX_Check(pDX, 1044, (int*)(fields + 1272));
        DDX_Radio(pDX, 1016, (int*)(fields + 1276));
        DDX_Control(pDX, 1019, (CWnd*)(fields + 1280));
        DDX_Text(pDX, 1006, (ATL.CStringT*)(fields + 1364));
        DDX_Control(pDX, 1030, (CWnd*)(fields + 1372));
        DDX_Control(pDX, 1139, (CWnd*)(fields + 1456));
        DDX_Text(pDX, 1046, (ATL.CStringT*)(fields + 1552));
        DDX_Text(pDX, 1047, (ATL.CStringT*)(fields + 1556));
        DDX_Text(pDX, 1005, (ATL.CStringT*)(fields + 1560));
        DDX_Text(pDX, 1013, (ATL.CStringT*)(fields + 1564));
    }

    internal static unsafe AFX_MSGMAP* DeviceProperties_GetMessageMap(CDlgDeviceProperties* dialog)
    {
        return DeviceProperties_GetThisMessageMap();
    }

    /// <summary>
    /// While the check at offset 160 is clear, mirrors the text at offset 140 into the four fields
    /// at 144, 148, 152 and 156. For example, if the field at 140 holds "A", all five fields hold
    /// "A" after this runs. When the check is set, the fields are read from the controls and left
    /// as they are.
    /// </summary>
    internal static unsafe void DeviceProperties_SyncFieldValues(CDlgDeviceProperties* dialog)
    {
        byte* fields = (byte*)dialog;
        CWnd_UpdateData((CWnd*)dialog, 1);
        if (*(int*)(fields + 160) == 0)
        {
            ATL.CStringT* source = (ATL.CStringT*)(fields + 140);
            CString_Assign((ATL.CStringT*)(fields + 144), source);
            CString_Assign((ATL.CStringT*)(fields + 148), source);
            CString_Assign((ATL.CStringT*)(fields + 152), source);
            CString_Assign((ATL.CStringT*)(fields + 156), source);
            // This CWnd_UpdateData call comes after the copies, so it works on the values as they stand once
            // they have been made equal.
            CWnd_UpdateData((CWnd*)dialog, 0);
        }
    }

    /// <summary>
    /// Runs the base OnDestroy first, then releases the two icon handles held at offsets 1088 and
    /// 1092. Those handles must have been set before the dialog is destroyed, because nothing here
    /// checks them.
    /// </summary>
    internal static unsafe void DeviceProperties_OnDestroy(CDlgDeviceProperties* dialog)
    {
        byte* fields = (byte*)dialog;
        CWnd_OnDestroy((CWnd*)dialog);
        DestroyIcon(*(HICON__**)(fields + 1088));
        DestroyIcon(*(HICON__**)(fields + 1092));
    }

    /// <summary>
    /// Together with the next two handlers, drives the control at offset 1280 (ID 1019) from the
    /// radio group. The first two buttons disable it and the third enables it.
    /// </summary>
    internal static unsafe void DeviceProperties_OnFirstRadioClicked(CDlgDeviceProperties* dialog)
    {
        CWnd_EnableWindow((CWnd*)((byte*)dialog + 1280), 0);
    }

    internal static unsafe void DeviceProperties_OnSecondRadioClicked(CDlgDeviceProperties* dialog)
    {
        CWnd_EnableWindow((CWnd*)((byte*)dialog + 1280), 0);
    }

    internal static unsafe void DeviceProperties_OnThirdRadioClicked(CDlgDeviceProperties* dialog)
    {
        CWnd_EnableWindow((CWnd*)((byte*)dialog + 1280), 1);
    }

    /// <summary>
    /// A current selection of -1 means nothing is selected, so the control at offset 1372 (ID 1030)
    /// is enabled only while the list at offset 1004 has a selected item.
    /// </summary>
    internal static unsafe void DeviceProperties_OnListSelectionChanged(CDlgDeviceProperties* dialog)
    {
        byte* fields = (byte*)dialog;
        bool hasSelection = ListBox_GetCurSel((CListBox*)(fields + 1004)) != -1;
        CWnd_EnableWindow((CWnd*)(fields + 1372), hasSelection ? 1 : 0);
    }

    /// <summary>
    /// Returns the same pointer it was given, whether or not the storage was released.
    /// </summary>
    internal static unsafe void* Message_Destroy(CMessage* message, uint flags)
    {
        Message_Destruct(message);
        // Bit 1 of flags asks for the memory to be freed as well as cleaned up. Without it, only
        // Message_Destruct runs and the caller keeps ownership of the storage.
        if ((flags & 1u) != 0u)
        {
            delete(message);
        }
        return message;
    }

    /// <summary>
    /// All list-box, combo-box and button wrappers below follow this pattern. They read the handle
    /// at offset 32 of the wrapper and send the control message named by the method. Any item index
    /// goes in wParam, and any string or item data goes in the 32-bit lParam.
    /// </summary>
    internal static unsafe void ListBox_ResetContent(CListBox* listBox)
    {
        SendMessage(*(HWND__**)((byte*)listBox + 32), 0x184u, 0u, 0);
    }

    internal static unsafe int ListBox_SetCurSel(CListBox* listBox, int nSelect)
    {
        return SendMessage(*(HWND__**)((byte*)listBox + 32), 0x186u, (uint)nSelect, 0);
    }

    /// <summary>
    /// An nIndex of -1 appends the string at the end of the list. The return value is the index
    /// where it landed, or a negative error code.
    /// </summary>
    internal static unsafe int ListBox_InsertString(CListBox* listBox, int nIndex, sbyte* lpszItem)
    {
        return SendMessage(*(HWND__**)((byte*)listBox + 32), 0x181u, (uint)nIndex, (int)lpszItem);
    }

    internal static unsafe int ListBox_DeleteString(CListBox* listBox, uint nIndex)
    {
        return SendMessage(*(HWND__**)((byte*)listBox + 32), 0x182u, nIndex, 0);
    }

    internal static unsafe int ListBox_GetCurSel(CListBox* listBox)
    {
        return SendMessage(*(HWND__**)((byte*)listBox + 32), 0x188u, 0u, 0);
    }

    internal static unsafe int ComboBox_SetItemData(CComboBox* comboBox, int nIndex, uint dwItemData)
    {
        return SendMessage(*(HWND__**)((byte*)comboBox + 32), 0x151u, (uint)nIndex, (int)dwItemData);
    }

    internal static unsafe int ComboBox_AddString(CComboBox* comboBox, sbyte* lpszString)
    {
        return SendMessage(*(HWND__**)((byte*)comboBox + 32), 0x143u, 0u, (int)lpszString);
    }

    internal static unsafe int ComboBox_SetCurSel(CComboBox* comboBox, int nSelect)
    {
        return SendMessage(*(HWND__**)((byte*)comboBox + 32), 0x14Eu, (uint)nSelect, 0);
    }

    internal static unsafe int ListBox_AddString(CListBox* listBox, sbyte* lpszItem)
    {
        return SendMessage(*(HWND__**)((byte*)listBox + 32), 0x180u, 0u, (int)lpszItem);
    }

    /// <summary>
    /// Returns the icon handle that the button reports from the message, cast back to an icon
    /// pointer.
    /// </summary>
    internal static unsafe HICON__* Button_SetIcon(CButton* button, HICON__* hIcon)
    {
        return (HICON__*)SendMessage(*(HWND__**)((byte*)button + 32), 0xF7u, 1u, (int)hIcon);
    }

    /// <summary>
    /// Reads the instance handle stored at offset 8 of the current MFC module state.
    /// </summary>
    internal static unsafe HINSTANCE__* AfxGetInstanceHandle()
    {
        return *(HINSTANCE__**)(AfxGetModuleState() + 8);
    }

    internal static unsafe int ListBox_GetCount(CListBox* listBox)
    {
        return SendMessage(*(HWND__**)((byte*)listBox + 32), 0x18Bu, 0u, 0);
    }

    internal static unsafe uint ComboBox_GetItemData(CComboBox* comboBox, int nIndex)
    {
        return (uint)SendMessage(*(HWND__**)((byte*)comboBox + 32), 0x150u, (uint)nIndex, 0);
    }

    /// <summary>
    /// Forwards to the ANSI SendMessageA, so the sbyte* strings passed by the wrappers above are
    /// treated as multibyte text.
    /// </summary>
    internal static unsafe int SendMessage(HWND__* hWnd, uint Msg, uint wParam, int lParam)
    {
        return SendMessageA(hWnd, Msg, wParam, lParam);
    }

    internal static unsafe int ComboBox_GetCurSel(CComboBox* comboBox)
    {
        return SendMessage(*(HWND__**)((byte*)comboBox + 32), 0x147u, 0u, 0);
    }

    internal static unsafe void DTMFProps_DoDataExchange(CDlgDTMFProps* dialog, CDataExchange* pDX)
    {
        byte* fields = (byte*)dialog;
        DoDataExchange((CWnd*)dialog, pDX);
        DDX_Text(pDX, 1103, (ATL.CStringT*)(fields + 116));
        DDX_Text(pDX, 1021, (ATL.CStringT*)(fields + 120));
        DDX_Text(pDX, 1107, (ATL.CStringT*)(fields + 124));
        DDX_Text(pDX, 1108, (ATL.CStringT*)(fields + 128));
    }

    internal static unsafe AFX_MSGMAP* DTMFProps_GetMessageMap(CDlgDTMFProps* dialog)
    {
        return DTMFProps_GetThisMessageMap();
    }

    /// <summary>
    /// Searches str for character _c with the multibyte _mbschr and returns a pointer to the first
    /// match, or null when there is none.
    /// </summary>
    internal static unsafe sbyte* _tcschr(sbyte* str, uint _c)
    {
        return (sbyte*)_mbschr((byte*)str, _c);
    }

    internal static unsafe CRuntimeClass* FieldChooser_GetRuntimeClass()
    {
        return RuntimeClassCDialog();
    }

    internal static unsafe void FieldChooser_DoDataExchange(CDlgFieldChooser* dialog, CDataExchange* pDX)
    {
        DoDataExchange((CWnd*)dialog, pDX);
    }

    internal static unsafe AFX_MSGMAP* FieldChooser_GetMessageMap(CDlgFieldChooser* dialog)
    {
        return FieldChooser_GetThisMessageMap();
    }

    internal static unsafe void Wnd_GetWindowRect(CWnd* window, tagRECT* lpRect)
    {
        GetWindowRect(*(HWND__**)((byte*)window + 32), lpRect);
    }

    /// <summary>
    /// Returns its argument unchanged.
    /// </summary>
    internal static unsafe CRect* Rect_AsPointer(CRect* rect)
    {
        return rect;
    }

    internal static unsafe CRuntimeClass* GroupMembership_GetRuntimeClass()
    {
        return RuntimeClassCDialog();
    }

    internal static unsafe void GroupMembership_DoDataExchange(CDlgGroupMembership* dialog, CDataExchange* pDX)
    {
        DoDataExchange((CWnd*)dialog, pDX);
        DDX_Control(pDX, 1008, (CWnd*)((byte*)dialog + 120));
    }

    internal static unsafe AFX_MSGMAP* GroupMembership_GetMessageMap(CDlgGroupMembership* dialog)
    {
        return GroupMembership_GetThisMessageMap();
    }

    internal static unsafe CRuntimeClass* GroupProperties_GetRuntimeClass()
    {
        return RuntimeClassCDialog();
    }

    /// <summary>
    /// IDs 1001 and 1033 are each bound both as a value and as a control wrapper. ID 1101 is bound
    /// as a control wrapper at offset 2452 and also as a colour value at offset 2660 through
    /// DDX_XTColorPicker.
    /// </summary>
    internal static unsafe void GroupProperties_DoDataExchange(CDlgGroupProperties* dialog, CDataExchange* pDX)
    {
        byte* fields = (byte*)dialog;
        DoDataExchange((CWnd*)dialog, pDX);
        DDX_Text(pDX, 1001, (ATL.CStringT*)(fields + 128));
        DDX_Control(pDX, 1011, (CWnd*)(fields + 144));
        DDX_Control(pDX, 1012, (CWnd*)(fields + 1256));
        DDX_Control(pDX, 1001, (CWnd*)(fields + 2368));
        DDX_Control(pDX, 1101, (CWnd*)(fields + 2452));
        DDX_Check(pDX, 1033, (int*)(fields + 2664));
        DDX_Control(pDX, 1033, (CWnd*)(fields + 2668));
        DDX_XTColorPicker(pDX, 1101, (uint*)(fields + 2660));
    }

    internal static unsafe AFX_MSGMAP* GroupProperties_GetMessageMap(CDlgGroupProperties* dialog)
    {
        return GroupProperties_GetThisMessageMap();
    }

    internal static unsafe CRuntimeClass* MessagePrompt_GetRuntimeClass()
    {
        return RuntimeClassCDialog();
    }

    /// <summary>
    /// Lays out the fields that MessagePrompt_LoadSelectedMessage fills: text at offsets 116 and
    /// 236, and checks at offsets 220, 224, 228, 232 and 808. The combo wrappers at offsets 388 (ID
    /// 1026) and 472 (ID 1027) are the two lists whose item data points at message objects.
    /// </summary>
    internal static unsafe void MessagePrompt_DoDataExchange(CDlgMessagePrompt* dialog, CDataExchange* pDX)
    {
        byte* fields = (byte*)dialog;
        DoDataExchange((CWnd*)dialog, pDX);
        DDX_Text(pDX, 1038, (ATL.CStringT*)(fields + 116));
        DDX_Text(pDX, 1039, (ATL.CStringT*)(fields + 120));
        DDX_Control(pDX, 1038, (CWnd*)(fields + 124));
        DDX_Text(pDX, 1040, (ATL.CStringT*)(fields + 216));
        DDX_Check(pDX, 1033, (int*)(fields + 220));
        DDX_Check(pDX, 1034, (int*)(fields + 224));
        DDX_Check(pDX, 1035, (int*)(fields + 228));
        DDX_Check(pDX, 1036, (int*)(fields + 232));
        DDX_Text(pDX, 1037, (ATL.CStringT*)(fields + 236));
        DDX_Control(pDX, 1037, (CWnd*)(fields + 240));
        DDX_Control(pDX, 1026, (CWnd*)(fields + 388));
        DDX_Control(pDX, 1027, (CWnd*)(fields + 472));
        DDX_Control(pDX, 1, (CWnd*)(fields + 556));
        DDX_Control(pDX, 5, (CWnd*)(fields + 640));
        DDX_Control(pDX, 1088, (CWnd*)(fields + 724));
        DDX_Check(pDX, 1099, (int*)(fields + 808));
        DDX_Control(pDX, 1099, (CWnd*)(fields + 812));
    }

    internal static unsafe AFX_MSGMAP* MessagePrompt_GetMessageMap(CDlgMessagePrompt* dialog)
    {
        return MessagePrompt_GetThisMessageMap();
    }

    /// <summary>
    /// Requires a non-null message object pointer at offset 208. The edit text at offset 236 is
    /// written into that object at offset 104 after the controls have been read. The length display
    /// is then refreshed.
    /// </summary>
    internal static unsafe void MessagePrompt_OnTextChanged(CDlgMessagePrompt* dialog)
    {
        byte* fields = (byte*)dialog;
        CWnd_UpdateData((CWnd*)dialog, 1);
        byte* message = *(byte**)(fields + 208);
        CString_Assign((ATL.CStringT*)(message + 104), (ATL.CStringT*)(fields + 236));
        MessagePrompt_UpdateTextLength(dialog);
    }

    internal static unsafe void MessagePrompt_OnFirstListSelChange(CDlgMessagePrompt* dialog)
    {
        MessagePrompt_LoadSelectedMessage(dialog, (CComboBox*)((byte*)dialog + 388));
    }

    internal static unsafe void MessagePrompt_OnSecondListSelChange(CDlgMessagePrompt* dialog)
    {
        MessagePrompt_LoadSelectedMessage(dialog, (CComboBox*)((byte*)dialog + 472));
    }

    /// <summary>
    /// Shared by both combo handlers. It stops quietly when there is no selection (a negative
    /// index) or when the item carries no data pointer. Otherwise it treats the item data as a
    /// message object and copies its text at offsets 116 and 104 and its flags at offsets 84
    /// through 100 into the dialog fields.
    /// </summary>
    private static unsafe void MessagePrompt_LoadSelectedMessage(CDlgMessagePrompt* dialog, CComboBox* comboBox)
    {
        byte* fields = (byte*)dialog;
        CWnd_UpdateData((CWnd*)dialog, 1);
        int selection = ComboBox_GetCurSel(comboBox);
        if (selection < 0)
        {
            return;
        }
        byte* message = (byte*)ComboBox_GetItemData(comboBox, selection);
        if (message == null)
        {
            return;
        }
        CString_Assign((ATL.CStringT*)(fields + 116), (ATL.CStringT*)(message + 116));
        *(int*)(fields + 220) = *(int*)(message + 84);
        *(int*)(fields + 224) = *(int*)(message + 88);
        *(int*)(fields + 228) = *(int*)(message + 92);
        CString_Assign((ATL.CStringT*)(fields + 236), (ATL.CStringT*)(message + 104));
        *(int*)(fields + 232) = *(int*)(message + 96);
        *(int*)(fields + 808) = *(int*)(message + 100);
        // The copy into the dialog fields comes before this CWnd_UpdateData call and before the refresh
        // helpers that follow it.
        CWnd_UpdateData((CWnd*)dialog, 0);
        MessagePrompt_EnableOK(dialog);
        MessagePrompt_EnableEdit(dialog);
        MessagePrompt_EnableOptionButton(dialog);
        MessagePrompt_EnableButton(dialog);
        // This last call reads the controls again and copies the loaded text into the object held
        // at offset 208, which may differ from the object just selected.
        MessagePrompt_OnTextChanged(dialog);
    }

    /// <summary>
    /// Reads the status int at offset 8 of the date object and casts it to DateTimeStatus.
    /// </summary>
    internal static unsafe ATL.COleDateTime.DateTimeStatus OleDateTime_GetStatus(ATL.COleDateTime* dateTime)
    {
        return (ATL.COleDateTime.DateTimeStatus)(*(int*)((byte*)dateTime + 8));
    }

    /// <summary>
    /// Walks one step backward. It reads the previous-node pointer at offset 4 of the current node
    /// into rPosition and returns the address of the data slot at offset 8. A null position raises
    /// an invalid-argument exception through MFC instead of being dereferenced.
    /// </summary>
    internal static unsafe void** PtrList_GetPrev(CPtrList* list, __POSITION** rPosition)
    {
        byte* node = (byte*)*rPosition;
        if (node == null)
        {
            AfxThrowInvalidArgException();
        }
        *rPosition = *(__POSITION**)(node + 4);
        return (void**)(node + 8);
    }

    /// <summary>
    /// Reads the tail node pointer at offset 8 of the list. An empty list gives null, which ends a
    /// backward walk that starts here.
    /// </summary>
    internal static unsafe __POSITION* PtrList_GetTailPosition(CPtrList* list)
    {
        return *(__POSITION**)((byte*)list + 8);
    }

    internal static unsafe CRuntimeClass* MessageRecipients_GetRuntimeClass()
    {
        return RuntimeClassCDialog();
    }

    /// <summary>
    /// Binds only two control wrappers, IDs 6 and 5. These wrappers are 1112 bytes apart, so they
    /// are larger objects than the 84-byte wrappers used elsewhere.
    /// </summary>
    internal static unsafe void MessageRecipients_DoDataExchange(CDlgMessageRecipients* dialog, CDataExchange* pDX)
    {
        byte* fields = (byte*)dialog;
        DoDataExchange((CWnd*)dialog, pDX);
        DDX_Control(pDX, 6, (CWnd*)(fields + 120));
        DDX_Control(pDX, 5, (CWnd*)(fields + 1232));
    }

    internal static unsafe AFX_MSGMAP* MessageRecipients_GetMessageMap(CDlgMessageRecipients* dialog)
    {
        return MessageRecipients_GetThisMessageMap();
    }

    internal static unsafe CRuntimeClass* Password_GetRuntimeClass()
    {
        return RuntimeClassCDialog();
    }

    /// <summary>
    /// Binds three text fields and the control with ID 1, which MFC uses for the OK button.
    /// Password_OnEditChanged enables or disables that button.
    /// </summary>
    internal static unsafe void Password_DoDataExchange(CDlgPassword* dialog, CDataExchange* pDX)
    {
        byte* fields = (byte*)dialog;
        DoDataExchange((CWnd*)dialog, pDX);
        DDX_Text(pDX, 1028, (ATL.CStringT*)(fields + 116));
        DDX_Text(pDX, 1029, (ATL.CStringT*)(fields + 120));
        DDX_Text(pDX, 1031, (ATL.CStringT*)(fields + 124));
        DDX_Control(pDX, 1028, (CWnd*)(fields + 128));
        DDX_Control(pDX, 1, (CWnd*)(fields + 212));
    }

    internal static unsafe AFX_MSGMAP* Password_GetMessageMap(CDlgPassword* dialog)
    {
        return Password_GetThisMessageMap();
    }

    /// <summary>
    /// Reads the controls first, so the comparison below uses the text as currently typed.
    /// </summary>
    internal static unsafe void Password_OnEditChanged(CDlgPassword* dialog)
    {
        byte* fields = (byte*)dialog;
        CWnd_UpdateData((CWnd*)dialog, 1);
        // CString_Compare returns zero on a match, so the control at offset 212 is enabled only while the
        // stored text at offset 296 equals the text in the field at offset 116.
        bool matches = CString_Compare((ATL.CStringT*)(fields + 296), CString_GetString((ATL.CSimpleStringT*)(fields + 116))) == 0;
        CWnd_EnableWindow((CWnd*)(fields + 212), matches ? 1 : 0);
    }

    internal static unsafe CRuntimeClass* PreDefinedMessages_GetRuntimeClass()
    {
        return RuntimeClassCDialog();
    }

    /// <summary>
    /// The list at offset 120 (ID 1040) holds the message entries. The name field is at offset 204,
    /// the body text at offset 404, and the current message object pointer at offset 380.
    /// </summary>
    internal static unsafe void PreDefinedMessages_DoDataExchange(CDlgPreDefinedMessages* dialog, CDataExchange* pDX)
    {
        byte* fields = (byte*)dialog;
        DoDataExchange((CWnd*)dialog, pDX);
        DDX_Control(pDX, 1040, (CWnd*)(fields + 120));
        DDX_Text(pDX, 1112, (ATL.CStringT*)(fields + 204));
        DDX_Control(pDX, 1112, (CWnd*)(fields + 208));
        DDX_Control(pDX, 1041, (CWnd*)(fields + 292));
        DDX_Text(pDX, 1038, (ATL.CStringT*)(fields + 376));
        DDX_Text(pDX, 1039, (ATL.CStringT*)(fields + 384));
        DDX_Check(pDX, 1033, (int*)(fields + 388));
        DDX_Check(pDX, 1034, (int*)(fields + 392));
        DDX_Check(pDX, 1035, (int*)(fields + 396));
        DDX_Check(pDX, 1034, (int*)(fields + 392));
        DDX_Check(pDX, 1035, (int*)(fields + 396));
        DDX_Check(pDX, 1036, (int*)(fields + 400));
        DDX_Text(pDX, 1037, (ATL.CStringT*)(fields + 404));
        DDX_Control(pDX, 1037, (CWnd*)(fields + 408));
        DDX_Control(pDX, 1033, (CWnd*)(fields + 492));
        DDX_Control(pDX, 1034, (CWnd*)(fields + 576));
        DDX_Control(pDX, 1035, (CWnd*)(fields + 660));
        DDX_Control(pDX, 1036, (CWnd*)(fields + 744));
        DDX_Control(pDX, 1038, (CWnd*)(fields + 828));
    }

    internal static unsafe AFX_MSGMAP* PreDefinedMessages_GetMessageMap(CDlgPreDefinedMessages* dialog)
    {
        return PreDefinedMessages_GetThisMessageMap();
    }

    /// <summary>
    /// Renames the selected entry by deleting it and appending the new name. The entry therefore
    /// moves to the end of the list. For example, renaming item 2 of 5 leaves it at index 4. The
    /// object pointer at offset 380 is attached as item data again, receives the new name at offset
    /// 112, and the new index is reselected. Nothing happens without a selection or without a
    /// current object.
    /// </summary>
    internal static unsafe void PreDefinedMessages_OnNameChanged(CDlgPreDefinedMessages* dialog)
    {
        byte* fields = (byte*)dialog;
        CListBox* list = (CListBox*)(fields + 120);
        CWnd_UpdateData((CWnd*)dialog, 1);
        int selection = ListBox_GetCurSel(list);
        byte* message = *(byte**)(fields + 380);
        if (selection != -1 && message != null)
        {
            ListBox_DeleteString(list, (uint)selection);
            selection = ListBox_InsertString(list, -1, CString_GetString((ATL.CSimpleStringT*)(fields + 204)));
            ListBox_SetItemData(list, selection, (uint)message);
            CString_Assign((ATL.CStringT*)(message + 112), (ATL.CStringT*)(fields + 204));
            ListBox_SetCurSel(list, selection);
        }
    }

    /// <summary>
    /// Reads the controls first, so the body text at offset 404 reflects the edit before it is
    /// stored in the object at offset 104.
    /// </summary>
    internal static unsafe void PreDefinedMessages_OnTextChanged(CDlgPreDefinedMessages* dialog)
    {
        byte* fields = (byte*)dialog;
        CWnd_UpdateData((CWnd*)dialog, 1);
        byte* message = *(byte**)(fields + 380);
        // Without a current message object the edit is not stored anywhere, but PreDefinedMessages_UpdateTextLength still runs.
        if (message != null)
        {
            CString_Assign((ATL.CStringT*)(message + 104), (ATL.CStringT*)(fields + 404));
        }
        PreDefinedMessages_UpdateTextLength(dialog);
    }

    internal static unsafe void ComboBox_ResetContent(CComboBox* comboBox)
    {
        SendMessage(*(HWND__**)((byte*)comboBox + 32), 0x14Bu, 0u, 0);
    }

    /// <summary>
    /// Returns the item data as an unsigned 32-bit value. Callers in this file use it to hold
    /// message object pointers.
    /// </summary>
    internal static unsafe uint ListBox_GetItemData(CListBox* listBox, int nIndex)
    {
        return (uint)SendMessage(*(HWND__**)((byte*)listBox + 32), 0x199u, (uint)nIndex, 0);
    }

    internal static unsafe int ListBox_SetItemData(CListBox* listBox, int nIndex, uint dwItemData)
    {
        return SendMessage(*(HWND__**)((byte*)listBox + 32), 0x19Au, (uint)nIndex, (int)dwItemData);
    }

    /// <summary>
    /// Reports the MFC property-sheet runtime class, because this dialog is the sheet that hosts
    /// the preferences pages.
    /// </summary>
    internal static unsafe CRuntimeClass* Preferences_GetRuntimeClass()
    {
        return RuntimeClassCPropertySheet();
    }

    internal static unsafe AFX_MSGMAP* Preferences_GetMessageMap(CDlgPreferences* dialog)
    {
        return Preferences_GetThisMessageMap();
    }

    internal static unsafe CRuntimeClass* PreferencesConnectivity_GetRuntimeClass()
    {
        return RuntimeClassCPropertyPage();
    }

    /// <summary>
    /// The radio group starting at ID 1018 stores its chosen index at offset 396.
    /// PreferencesConnectivity_UpdateControls uses that index to decide which wrappers are enabled,
    /// and the check at offset 904 (ID 1033) governs the dependent set.
    /// </summary>
    internal static unsafe void PreferencesConnectivity_DoDataExchange(CDlgPreferencesConnectivity* page, CDataExchange* pDX)
    {
        byte* fields = (byte*)page;
        DoDataExchange((CWnd*)page, pDX);
        DDX_Control(pDX, 1030, (CWnd*)(fields + 136));
        DDX_Control(pDX, 1055, (CWnd*)(fields + 228));
        DDX_Control(pDX, 1056, (CWnd*)(fields + 312));
        DDX_Radio(pDX, 1018, (int*)(fields + 396));
        DDX_Control(pDX, 1025, (CWnd*)(fields + 400));
        DDX_Control(pDX, 1036, (CWnd*)(fields + 484));
        DDX_Control(pDX, 1026, (CWnd*)(fields + 568));
        DDX_Control(pDX, 1027, (CWnd*)(fields + 652));
        DDX_Control(pDX, 1028, (CWnd*)(fields + 736));
        DDX_Control(pDX, 1033, (CWnd*)(fields + 820));
        DDX_Check(pDX, 1033, (int*)(fields + 904));
        DDX_Text(pDX, 1028, (ATL.CStringT*)(fields + 936));
        DDX_CBString(pDX, 1026, (ATL.CStringT*)(fields + 940));
        DDX_CBString(pDX, 1027, (ATL.CStringT*)(fields + 944));
        DDX_CBIndex(pDX, 1057, (int*)(fields + 948));
        DDX_Control(pDX, 1057, (CWnd*)(fields + 952));
        DDX_TextUnsigned(pDX, 1037, (int*)(fields + 1036));
        DDX_Check(pDX, 1034, (int*)(fields + 1040));
        DDX_Text(pDX, 1039, (ATL.CStringT*)(fields + 1044));
        DDX_Control(pDX, 1037, (CWnd*)(fields + 1048));
        DDX_Control(pDX, 1039, (CWnd*)(fields + 1132));
        DDX_Control(pDX, 1034, (CWnd*)(fields + 1216));
        DDX_Check(pDX, 1035, (int*)(fields + 1300));
    }

    internal static unsafe AFX_MSGMAP* PreferencesConnectivity_GetMessageMap(CDlgPreferencesConnectivity* page)
    {
        return PreferencesConnectivity_GetThisMessageMap();
    }

    /// <summary>
    /// The two offset tables list control wrappers that DoDataExchange bound. In mode 0, the mode
    /// controls are disabled and every dependent control is enabled. In mode 1, the mode controls
    /// are enabled and the dependents follow the check at offset 904. Any other radio value, such
    /// as -1 when no button is chosen, leaves every enable state unchanged.
    /// </summary>
    internal static unsafe void PreferencesConnectivity_UpdateControls(CDlgPreferencesConnectivity* page)
    {
        byte* fields = (byte*)page;
        int[] modeControls = { 136, 228, 312, 400, 484, 820 };
        int[] dependentControls = { 568, 652, 736, 952, 1048, 1132, 1216 };
        CWnd_UpdateData((CWnd*)page, 1);
        int mode = *(int*)(fields + 396);
        if (mode == 0 || mode == 1)
        {
            foreach (int offset in modeControls)
            {
                CWnd_EnableWindow((CWnd*)(fields + offset), mode);
            }
            // For example, with mode 1 and the check at 904 clear, this evaluates to 0, so the
            // seven dependent controls are disabled while the six mode controls are enabled.
            int dependentState = mode == 0 ? 1 : *(int*)(fields + 904);
            foreach (int offset in dependentControls)
            {
                CWnd_EnableWindow((CWnd*)(fields + offset), dependentState);
            }
        }
        // Pushes the fields back to the controls after the enable changes.
        CWnd_UpdateData((CWnd*)page, 0);
        // CPropertyPage_SetModified is called with 1 on every click, whether or not mode 0 or 1 changed any control.
        CPropertyPage_SetModified((CPropertyPage*)page, 1);
    }

    /// <summary>
    /// Shared by all the connectivity settings, so any click repeats the full enable pass and marks
    /// the page changed.
    /// </summary>
    internal static unsafe void PreferencesConnectivity_OnSettingClicked(CDlgPreferencesConnectivity* page)
    {
        PreferencesConnectivity_UpdateControls(page);
    }

    /// <summary>
    /// Starting the search after nStartAfter selects the first item that begins with lpszString.
    /// The return value is the index chosen, or a negative error code.
    /// </summary>
    internal static unsafe int ComboBox_SelectString(CComboBox* comboBox, int nStartAfter, sbyte* lpszString)
    {
        return SendMessage(*(HWND__**)((byte*)comboBox + 32), 0x14Du, (uint)nStartAfter, (int)lpszString);
    }

    internal static unsafe CRuntimeClass* PreferencesContent_GetRuntimeClass()
    {
        return RuntimeClassCPropertyPage();
    }

    /// <summary>
    /// The check at offset 144 (ID 1035) gates the edit control at offset 156 (ID 1037).
    /// PreferencesContent_OnCheckClicked applies that rule.
    /// </summary>
    internal static unsafe void PreferencesContent_DoDataExchange(CDlgPreferencesContent* page, CDataExchange* pDX)
    {
        byte* fields = (byte*)page;
        DoDataExchange((CWnd*)page, pDX);
        DDX_Check(pDX, 1033, (int*)(fields + 136));
        DDX_Check(pDX, 1034, (int*)(fields + 140));
        DDX_Check(pDX, 1035, (int*)(fields + 144));
        DDX_Check(pDX, 1036, (int*)(fields + 148));
        DDX_Text(pDX, 1037, (ATL.CStringT*)(fields + 152));
        DDX_Control(pDX, 1037, (CWnd*)(fields + 156));
        DDX_Text(pDX, 1043, (ATL.CStringT*)(fields + 240));
        DDX_Text(pDX, 1045, (ATL.CStringT*)(fields + 244));
        DDX_Text(pDX, 1038, (ATL.CStringT*)(fields + 248));
        DDX_Check(pDX, 1039, (int*)(fields + 252));
        DDX_Check(pDX, 1099, (int*)(fields + 256));
    }

    internal static unsafe AFX_MSGMAP* PreferencesContent_GetMessageMap(CDlgPreferencesContent* page)
    {
        return PreferencesContent_GetThisMessageMap();
    }

    /// <summary>
    /// The check value itself is passed as the enable state, so the edit at offset 156 is usable
    /// only while the check at offset 144 is set.
    /// </summary>
    internal static unsafe void PreferencesContent_OnCheckClicked(CDlgPreferencesContent* page)
    {
        byte* fields = (byte*)page;
        CWnd_UpdateData((CWnd*)page, 1);
        CWnd_EnableWindow((CWnd*)(fields + 156), *(int*)(fields + 144));
    }
}
