using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using Microsoft.Win32;
using Xunit;

namespace PageMaster.Tests;

public unsafe class ApplicationTests
{
    const string Settings = @"HKEY_CURRENT_USER\Software\PageMaster";

    [Fact]
    public void TheStartSendsEachPageWithPlainLettersLogsItAndClosesTheFrame()
    {
        using var server = new SnppServer(0, "1234");
        string log = Path.GetFullPath("start-test.log");
        File.Delete(log);
        Registry.SetValue(Settings, "SnppServer", "127.0.0.1");
        Registry.SetValue(Settings, "SnppPort", server.Port.ToString());
        Registry.SetValue(Settings, "LogFile", log);
        int before = EventLog.Exists("Application") ? new EventLog("Application").Entries.Count : 0;

        int result = Module1.RunApplication(new[] { "1234", "Café à Noël", "999", "wrong pin" });

        Assert.Equal(0, result);
        Assert.Equal(("1234", "Cafe a Noel"), (server.Pages.Single().Pin, server.Pages.Single().Text));
        string[] lines = File.ReadAllLines(log);
        Assert.Equal(new[] { "1\t0\t127.0.0.1\t1", "2\t550\t127.0.0.1\t1" }, lines.Select(l => l.Substring(l.IndexOf('\t') + 1)));
        Assert.Null(Module1.W(Module1.g_hMainWindow));
        Assert.Equal(new[] { "PageMaster started", "PageMaster stopped" },
            new EventLog("Application").Entries.Cast<EventLogEntry>().Skip(before).Select(e => e.ReplacementStrings.Single()));
        Registry.CurrentUser.DeleteSubKeyTree(@"Software\PageMaster");
    }

    [Fact]
    public void AnotherMainWindowOfTheProgramEndsTheStart()
    {
        using var server = new SnppServer(0, "1234");
        Registry.SetValue(Settings, "SnppServer", "127.0.0.1");
        Registry.SetValue(Settings, "SnppPort", server.Port.ToString());
        int running = Module1.CreateWindowRecord("Afx:PageMaster", "PageMaster", 0, 0);

        int result = Module1.RunApplication(new[] { "1234", "hello" });

        Assert.Equal(1, result);
        Assert.Empty(server.Pages);
        Module1.DestroyWindowRecord(running);
        Registry.CurrentUser.DeleteSubKeyTree(@"Software\PageMaster");
    }

    [Fact]
    public void SettingsGoToTheUsersKeyOrToTheKeyForAllUsers()
    {
        sbyte* key = Module1.Ansi(@"Software\PageMaster\Test"), name = Module1.Ansi("Value");

        Assert.Equal(1, Module1.hdm(null, 0, key, name, Module1.Ansi("user")));
        Assert.Equal(1, Module1.hdm(null, 1, key, name, Module1.Ansi("all")));

        Assert.Equal("user", Registry.GetValue(@"HKEY_CURRENT_USER\Software\PageMaster\Test", "Value", null));
        Assert.Equal("all", Registry.GetValue(@"HKEY_LOCAL_MACHINE\Software\PageMaster\Test", "Value", null));
        Registry.CurrentUser.DeleteSubKeyTree(@"Software\PageMaster");
        Registry.LocalMachine.DeleteSubKeyTree(@"Software\PageMaster");
    }
}
