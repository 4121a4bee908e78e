/*
 * Runs the whole program start against a local SNPP server and checks what it leaves behind: the
 * page the server receives, the log file, the messages the frame and its view receive, and the
 * event-log entries. A second test checks how the start handles a minimized program window that
 * already exists with a popup. A third checks which registry root a settings write goes to. The
 * tests delete the registry keys they write before they end.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using Microsoft.Win32;
using Xunit;

namespace PageMaster.Tests;

public unsafe class ApplicationTests
{
    /// <summary>
    /// The first test fills this path with the server address, the port and the log file, and
    /// deletes it as a tree at its end.
    /// </summary>
    const string Settings = @"HKEY_CURRENT_USER\Software\PageMaster";

    // The main frame's and its view's windows, as they are while a page arrives at the server.
    sealed class WindowsAtAPage : StringWriter
    {
        internal Win Frame, View;
        /// <summary>
        /// Each line the server writes marks a page arriving; ??= keeps the first windows seen, so
        /// later lines leave both captures as they were at the first page.
        /// </summary>
        public override void WriteLine(string value)
        {
            Frame ??= Module1.W(Module1.g_hMainWindow);
            View ??= Module1.Children(Module1.g_hMainWindow)[0];
        }
    }

    [Fact]
    public void TheStartSendsEachPageWithPlainLettersLogsItAndClosesTheFrame()
    {
        var windows = new WindowsAtAPage();
        using var server = new SnppServer(0, "1234") { Out = windows };
        string log = Path.GetFullPath("start-test.log");
        File.Delete(log);
        Registry.SetValue(Settings, "SnppServer", "127.0.0.1");
        Registry.SetValue(Settings, "SnppPort", server.Port.ToString());
        Registry.SetValue(Settings, "LogFile", log);
        // Counts the Application entries that already exist, so that only the entries this run
        // adds are compared below.
        int before = EventLog.Exists("Application") ? new EventLog("Application").Entries.Count : 0;

        // These are two pin and text pairs. The log below expects the first to get code 0 and the
        // second code 550.
        int result = Module1.RunApplication(new[] { "1234", "Café à Noël", "999", "wrong pin" });

        Assert.Equal(0, result);
        Assert.Equal(("1234", "Cafe a Noel"), (server.Pages.Single().Pin, server.Pages.Single().Text));
        string[] lines = File.ReadAllLines(log);
        // Everything up to the first tab of each log line is dropped, so only the fields after it
        // are compared.
        Assert.Equal(new[] { "1\t0\t127.0.0.1\t1", "2\t550\t127.0.0.1\t1" }, lines.Select(l => l.Substring(l.IndexOf('\t') + 1)));
        // A null from W means the main window no longer exists when the run returns.
        Assert.Null(Module1.W(Module1.g_hMainWindow));
        Assert.Equal(new uint[] { 1, 5 }, windows.View.Log.Take(2)); // made through WM_CREATE and WM_SIZE
        Assert.Equal(new uint[] { 1, 5 }, windows.Frame.Log.Take(2));
        Assert.Equal(new uint[] { 273, 274, 16, 2 }, windows.Frame.Log.Skip(windows.Frame.Log.Count - 4)); // Exit, SC_CLOSE, WM_CLOSE, WM_DESTROY
        Assert.Equal(new[] { "PageMaster started", "PageMaster stopped" },
            new EventLog("Application").Entries.Cast<EventLogEntry>().Skip(before).Select(e => e.ReplacementStrings.Single()));
        Registry.CurrentUser.DeleteSubKeyTree(@"Software\PageMaster");
    }

    [Fact]
    public void AMinimizedMainWindowOfTheProgramIsRestoredItsPopupBroughtForwardAndTheStartEnds()
    {
        // Makes a window with the program's class and title, sends it 274 with 0xF020 to minimize
        // it, and creates an About box as its child.
        int running = Module1.CreateWindowRecord("Afx:PageMaster", "PageMaster", 0, 0);
        Module1.SendMessageA((HWND__*)running, 274, 0xF020, 0);
        void* about = Module1.NewObject("AboutBox");
        Module1.DialogCreate((CDialog*)about, Module1.IddOf("AboutBox"), Module1.CWnd_FromHandle((HWND__*)running));

        int result = Module1.RunApplication(new[] { "1234", "hello" });

        // Expects result 1, the window no longer iconic, and the foreground set to the About box's
        // handle, which is read at offset 32.
        Assert.Equal((1, false, *(int*)((int)about + 32)), (result, Module1.W(running).Iconic, Module1.s_foreground));
        Module1.DestroyWindowRecord(running);
    }

    [Fact]
    public void SettingsGoToTheUsersKeyOrToTheKeyForAllUsers()
    {
        sbyte* key = Module1.Ansi(@"Software\PageMaster\Test"), name = Module1.Ansi("Value");

        // The second argument picks the root: 0 writes under HKEY_CURRENT_USER and 1 under
        // HKEY_LOCAL_MACHINE, as the reads below show. "Zürich" checks that a non-ASCII value
        // comes back unchanged.
        Assert.Equal(1, Module1.App_WriteRegistryValue(null, 0, key, name, Module1.Ansi("Zürich")));
        Assert.Equal(1, Module1.App_WriteRegistryValue(null, 1, key, name, Module1.Ansi("all")));

        Assert.Equal("Zürich", Registry.GetValue(@"HKEY_CURRENT_USER\Software\PageMaster\Test", "Value", null));
        Assert.Equal("all", Registry.GetValue(@"HKEY_LOCAL_MACHINE\Software\PageMaster\Test", "Value", null));
        Registry.CurrentUser.DeleteSubKeyTree(@"Software\PageMaster");
        Registry.LocalMachine.DeleteSubKeyTree(@"Software\PageMaster");
    }
}
