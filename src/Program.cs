/*
 * Starts the paging program. A second start only brings the running window forward. The first
 * start builds the main frame, its child view and menu, writes default SNPP settings when none
 * exist, and starts the call thread with the configured log file. Each pin and text pair on the
 * command line is cleaned and sent straight to the configured SNPP server, and its outcome is
 * printed. Exit is then picked, messages are pumped until the main window is gone, and the call
 * thread is stopped.
 */
using System;
using System.Diagnostics;
using Microsoft.Win32;

namespace PageMaster;

internal partial class Module1
{
    /// <summary>The program's start: the module loads as the C++/CLI runtime loads it, then the application runs.</summary>
    internal static unsafe int Main(string[] args)
    {
        CrtImplementationDetails.LanguageSupport languageSupport;
        ConstructLanguageSupport(&languageSupport);
        InitializeLanguageSupport(&languageSupport);
        int result = RunApplication(args);
        DestructLanguageSupport(&languageSupport);
        return result;
    }

    /// <summary>
    /// One instance only: where the program's main window exists, it is restored when minimized, its last active
    /// pop-up is brought to the foreground and the start ends (1). Else the main frame and its view are made, the call
    /// thread runs, and the pages given as pin and text pairs go to the SNPP server of the settings; then Exit is
    /// picked from the frame's menu, and the loop runs until the main window is closed (0).
    /// </summary>
    internal static unsafe int RunApplication(string[] args)
    {
        CPageMasterApp* app = (CPageMasterApp*)NewObject("App");
        // The frame made below takes the window name "PageMaster", so a second start finds the
        // first instance's frame here.
        CWnd* running = Wnd_FindWindow(null, Ansi("PageMaster"));
        if (running != null)
        {
            CWnd* popup = Wnd_GetLastActivePopup(running);
            if (Wnd_IsIconic(running) != 0)
            {
                // WM_SYSCOMMAND with SC_RESTORE brings a minimized window back before its last
                // active pop-up is brought forward.
                CWnd_SendMessage(running, 274, 0xF120, 0);
            }
            SetForegroundWindow((int)Wnd_GetSafeHwnd(popup));
            return 1;
        }
        g_appObject = (int)app;

        CMainFrame* frame = (CMainFrame*)NewObject("MainFrame");
        // Offset 36 of CREATESTRUCTA is the window name, the one a later start searches for.
        tagCREATESTRUCTA frameCreate = default;
        *(sbyte**)((int)&frameCreate + 36) = Ansi("PageMaster");
        MainFrame_PreCreateWindow(frame, &frameCreate);
        CreateWindowObject(frame, &frameCreate);
        // The frame's HWND sits at +32. It becomes the view's parent, and the menu and the message
        // loop use it.
        g_hMainWindow = *(int*)((int)frame + 32);
        Wnd_SetIcon((CWnd*)frame, WinAppLoadIcon((CWinApp*)app, 128), 1);
        Wnd_SetIcon((CWnd*)frame, WinAppLoadIcon((CWinApp*)app, 128), 0);
        CChildView* view = (CChildView*)NewObject("ChildView");
        // Offsets 8 and 12 of this CREATESTRUCTA are the view's child id and its parent window.
        tagCREATESTRUCTA viewCreate = default;
        *(int*)((int)&viewCreate + 8) = 59648;
        *(int*)((int)&viewCreate + 12) = g_hMainWindow;
        PreCreateChildView(view, &viewCreate);
        // Once the view exists, the frame keeps the view's pointer at +236.
        CreateWindowObject(view, &viewCreate);
        *(CChildView**)((int)frame + 236) = view;
        CWnd_SetFocus(frame);
        CMenu* menu = (CMenu*)calloc(1, 8);
        Menu_LoadMenu(menu, 128);
        // The CMenu holds its menu handle at +4.
        SetMenu(g_hMainWindow, *(int*)((int)menu + 4));
        Menu_EnableMenuItem(Menu_GetSubMenu(menu, 0), 57665, 0);

        sbyte* key = Ansi(@"Software\PageMaster");
        // When SnppServer is absent, all three values are written, which replaces any SnppPort or
        // LogFile already stored.
        if (Registry.GetValue(@"HKEY_CURRENT_USER\Software\PageMaster", "SnppServer", null) == null)
        {
            App_WriteRegistryValue(app, 0, key, Ansi("SnppServer"), Ansi("127.0.0.1"));
            App_WriteRegistryValue(app, 0, key, Ansi("SnppPort"), Ansi("4444"));
            App_WriteRegistryValue(app, 0, key, Ansi("LogFile"), Ansi("PageMaster.log"));
        }
        RegistryKey settings = Registry.CurrentUser.OpenSubKey(@"Software\PageMaster");
        App_LogEvent(app, EventLogEntryType.Information, 1, "PageMaster started");

        CLogFile* log = ConstructLogFile((CLogFile*)calloc(1, (uint)sizeof(CLogFile)), Ansi((string)settings.GetValue("LogFile")));
        // CallThread begins with the CallList fields, so the same block is passed as a CallList to
        // set the log file at +56.
        CallThread* calls = (CallThread*)calloc(1, (uint)sizeof(CallThread));
        SetLogFile((CallList*)calls, log);
        SetModemList(calls, (CModemList*)calloc(1, (uint)sizeof(CModemList)));
        CallThreadStart(calls);

        CPageEngineSNPP* snpp = ConstructSnppEngine((CPageEngineSNPP*)calloc(1, (uint)sizeof(CPageEngineSNPP)));
        // The port is stored as text and parsed here with int.Parse, which throws when the text is
        // not a number.
        SetSnppServer(snpp, Ansi((string)settings.GetValue("SnppServer")), int.Parse((string)settings.GetValue("SnppPort")));
        *(CLogFile**)((int)snpp + 356) = log;
        // Arguments are read as pin and text pairs, and a trailing odd argument is ignored. For
        // example, {"123","hi","456"} sends one page, with id 1, to pin 123.
        for (int i = 0; i + 1 < args.Length; i += 2)
        {
            MessageQueueStru* message = (MessageQueueStru*)calloc(1, (uint)sizeof(MessageQueueStru));
            *(int*)message = i / 2 + 1;
            *(ATL.CStringT**)((int)message + 24) = (ATL.CStringT*)calloc(1, 4);
            MessageList_AppendTextWithoutControlChars(null, message, Ansi(args[i + 1]));
            MessageList_ReplaceAccentedChars(null, message);
            ATL.CStringT* none = (ATL.CStringT*)calloc(1, 4);
            // A handle other than -1 at +36 means an open connection, which is reused. Otherwise
            // the engine connects first, and a failed connect counts the page as not sent without
            // trying it.
            int sent = *(int*)((int)snpp + 36) != -1 || SnppConnect(snpp) != 0
                ? SnppSendPage(snpp, (uint)(i / 2 + 1), Ansi(args[i]), CString_GetString((ATL.CSimpleStringT*)*(ATL.CStringT**)((int)message + 24)), 0, none, none, none, (CStringList*)calloc(1, 28), 0, 1)
                : 0;
            // A failed page prints the engine's status at +0, its last reply code.
            Console.WriteLine("page " + (i / 2 + 1) + " to " + args[i] + ": " + (sent != 0 ? "sent" : "not sent, status " + *(int*)snpp));
        }
        DeleteSnppEngine(snpp, 1);

        UserPickMenuItem(g_hMainWindow, 57665);
        while (W(g_hMainWindow) != null && PumpMessage() != 0)
        {
        }
        // The call thread runs for as long as the message loop does, so it is stopped only after
        // the main window is gone.
        StopCallThread(calls);
        App_LogEvent(app, EventLogEntryType.Information, 2, "PageMaster stopped");
        return 0;
    }
}
