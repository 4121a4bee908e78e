// The program's own dialog helpers and globals that the dialog and control code calls.
namespace PageMaster;

internal partial class Module1
{
    /// <summary>The state of the coloured check box clicked last; dragging copies it onto other boxes.</summary>
    internal static int m_ccbGlobalState;

    /// <summary>The main frame's window (set when the frame is created).</summary>
    internal static int g_hMainWindow;

    /// <summary>The View Devices shortcut table (+2532): a count, then key and message pairs; null when the key has no entry.</summary>
    internal static unsafe CMessage* ViewDevices_LookupShortcut(void* table, uint key)
    {
        int* t = (int*)table;
        for (int i = 0; t != null && i < t[0]; i++)
            if ((uint)t[1 + 2 * i] == key) return (CMessage*)t[2 + 2 * i];
        return null;
    }

    private static unsafe void ShowLength(CWnd* dialog, int textField, int countField)
    {
        sbyte* n = Ansi(CString_GetLength((void*)((int)dialog + textField)).ToString());
        CString_Assign((ATL.CStringT*)((int)dialog + countField), n);
        System.Runtime.InteropServices.Marshal.FreeHGlobal((System.IntPtr)n);
        CWnd_UpdateData(dialog, 0);
    }

    /// <summary>Message Prompt, text changed: the length of the text (+236) is shown in 1040 (+216), and OK follows the text (MessagePrompt_EnableOK).</summary>
    internal static unsafe void MessagePrompt_UpdateTextLength(CDlgMessagePrompt* d)
    {
        ShowLength((CWnd*)d, 236, 216);
        MessagePrompt_EnableOK(d);
    }

    /// <summary>Message Prompt: OK (+556) only while there is a text (+236).</summary>
    internal static unsafe void MessagePrompt_EnableOK(CDlgMessagePrompt* d) => CWnd_EnableWindow((CWnd*)((int)d + 556), *CString_GetString((ATL.CSimpleStringT*)((int)d + 236)) != 0 ? 1 : 0);

    /// <summary>Message Prompt: the edit 1038 (+124) follows the check 1033 (+220).</summary>
    internal static unsafe void MessagePrompt_EnableEdit(CDlgMessagePrompt* d) => CWnd_EnableWindow((CWnd*)((int)d + 124), *(int*)((int)d + 220));

    /// <summary>Message Prompt: the button 1088 (+724) follows the check 1034 (+224).</summary>
    internal static unsafe void MessagePrompt_EnableButton(CDlgMessagePrompt* d) => CWnd_EnableWindow((CWnd*)((int)d + 724), *(int*)((int)d + 224));

    /// <summary>Message Prompt: the button 5 (+640) follows the check 1099 (+808).</summary>
    internal static unsafe void MessagePrompt_EnableOptionButton(CDlgMessagePrompt* d) => CWnd_EnableWindow((CWnd*)((int)d + 640), *(int*)((int)d + 808));

    /// <summary>Pre-defined Messages, text changed: the length of the text (+404) is shown in 1038 (+376).</summary>
    internal static unsafe void PreDefinedMessages_UpdateTextLength(CDlgPreDefinedMessages* d) => ShowLength((CWnd*)d, 404, 376);

    /// <summary>Preferences Logging: a setting changed, so the page is marked modified.</summary>
    internal static unsafe void PreferencesLogging_SetModified(CDlgPreferencesLogging* d) => CPropertyPage_SetModified((CPropertyPage*)d, 1);

    /// <summary>View Scheduled Messages, a column clicked: the report (+120) is redrawn in its new order.</summary>
    internal static unsafe void ViewScheduledMessages_Redraw(CDlgViewScheduledMessages* d) => Wnd_UpdateWindow((CWnd*)((int)d + 120));

    /// <summary>Activate via Phone: the first option is taken when none is chosen, and the fields are shown.</summary>
    internal static unsafe void fww(CDlgActivateViaPhone* d)
    {
        if (*(int*)((int)d + 120) < 0) *(int*)((int)d + 120) = 0;
        CWnd_UpdateData((CWnd*)d, 0);
    }
}
