/*
 * Tests the paging code in Module1 against a Modem whose replies each test sets, an SnppServer,
 * and raw loopback TcpListener gateways, and reads back temporary log files as text. Native
 * objects come from calloc at fixed sizes. Their fields are written through pointers and read with
 * F at raw byte offsets, so every offset here must match the layout Module1 uses. Call-thread
 * tests queue a message, poll with WaitFor until the log reaches the expected number of lines, and
 * then stop or delete the thread. The SNPP and WCTP tests count the commands and connections the
 * servers see.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Runtime.InteropServices;
using System.Threading;
using Xunit;

namespace PageMaster.Tests;

public unsafe class PagingTests
{
    /// <summary>
    /// Copies the text into unmanaged memory as a null-terminated ANSI string for the calls that
    /// take sbyte*.
    /// </summary>
    static sbyte* Ansi(string s) => (sbyte*)Marshal.StringToHGlobalAnsi(s);
    /// <summary>
    /// Gives the CString a zeroed 4-byte block, one 32-bit pointer, before assigning the text.
    /// </summary>
    static ATL.CStringT* CString(string s) => Module1.CString_Assign((ATL.CStringT*)Module1.calloc(1, 4), Ansi(s));
    /// <summary>
    /// Reads the 32-bit int at a byte offset from a native object. Pointers are cast to int, so
    /// this assumes 32-bit addresses.
    /// </summary>
    static int F(void* b, int offset) => *(int*)((int)b + offset);

    static void WaitFor(Func<bool> done)
    {
        // Polls at most 100 times, 50 ms apart, which is about 5 seconds. The final assert turns a
        // timeout into a test failure.
        for (int i = 0; i < 100 && !done(); i++) Thread.Sleep(50);
        Assert.True(done());
    }

    static CLogFile* LogFile(out string path)
    {
        path = Path.GetTempFileName();
        // Deletes the reserved temp file so that the log starts absent; Log reads a missing file
        // as zero lines.
        File.Delete(path);
        return Module1.ConstructLogFile((CLogFile*)Module1.calloc(1, 16), Ansi(path));
    }

    /// <summary>
    /// Drops the 20-character prefix of each log line, leaving only the tab-separated fields the
    /// tests compare.
    /// </summary>
    static string[] Log(string path) => File.Exists(path) ? File.ReadAllLines(path).Select(l => l.Substring(20)).ToArray() : new string[0];

    // A call thread with a log, one modem and a device; the message goes to pin 77 at 5550100.
    static CallThread* NewCallThread(Modem modem, out string log, out CDevice* device, out MessageQueueStru* message)
    {
        var thread = (CallThread*)Module1.calloc(1, 120);
        CLogFile* logFile = LogFile(out log);
        Module1.LogFile_SetServerName(logFile, CString("modems"));
        Module1.SetThreadLogFile(thread, logFile);
        var modems = (CModemList*)Module1.calloc(1, 36);
        Module1.CPtrList_AddTail(modems, (void*)modem.Handle);
        Module1.SetModemList(thread, modems);
        device = (CDevice*)Module1.calloc(1, 300);
        message = (MessageQueueStru*)Module1.calloc(1, 32);
        // Message fields by offset: 42 at 0 is the id that opens each log line, the device at 4,
        // the strings "77" at 8 and "5550100" at 12, and the text CString at 24. The first test
        // shows the modem dialing the string at 12 and then sending the string at 8 followed by
        // the text.
        int m = (int)message;
        *(int*)m = 42;
        *(int*)(m + 4) = (int)device;
        *(sbyte**)(m + 8) = Ansi("77");
        *(sbyte**)(m + 12) = Ansi("5550100");
        *(ATL.CStringT**)(m + 24) = CString("call back");
        return thread;
    }

    [Fact]
    public void AQueuedMessageIsTakenByTheRunningCallThreadCountedAndLogged()
    {
        var modem = new Modem();
        var thread = NewCallThread(modem, out string log, out CDevice* device, out MessageQueueStru* message);
        Module1.CallThreadStart(thread);
        Module1.QueueMessage(thread, message, CString("Alice"), null, 1);
        WaitFor(() => Log(log).Length == 1);
        Module1.CallThread_Delete(thread, 1);

        // The fields are the message id, a status of 0, the server name set on the log file, and
        // 1. The final QueueMessage argument is 1 here, while in the retry test it is 0 and so is
        // the last field.
        Assert.Equal(new[] { "42\t0\tmodems\t1" }, Log(log));
        Assert.Equal(new[] { "5550100" }, modem.Dialed);
        Assert.Equal(new[] { "77", "call back" }, modem.Sent);
        // After one successful call, the device's int at 296 is 1.
        Assert.Equal(1, F(device, 296));
    }

    [Fact]
    public void PauseHoldsTheThreadAndStopReturnsAtOnceOrWaitsForIt()
    {
        var modem = new Modem();
        var thread = NewCallThread(modem, out string log, out _, out MessageQueueStru* message);
        var report = (CXTPReportControl*)Module1.calloc(1, 84);
        // Stopping a thread that was never started returns at once and leaves the int at 80 at 0.
        Module1.StopCallThread(thread);
        Assert.Equal(0, F(thread, 80));

        Module1.CallThreadStart(thread);
        // The pause flag is set before queuing, so the message waits: the int at 12 reads 1, the
        // report control gains one row with the caller name, and nothing is dialed.
        Module1.SetPauseFlag(thread, 1);
        Module1.QueueMessage(thread, message, CString("Bob"), report, 0);
        // A fixed sleep is used because the expected result is that nothing happens, which WaitFor
        // cannot wait for.
        Thread.Sleep(400);
        Assert.Equal(1, F(thread, 12));
        Assert.Equal("Bob", Module1.ReportControl_Get(report).Rows.Single().Value);
        Assert.Empty(modem.Dialed);

        // Clearing the pause lets the thread take the message. The int at 76 is 1 while it runs,
        // and by the time Stop returns it is 0 again and the report row is gone.
        Module1.SetPauseFlag(thread, 0);
        WaitFor(() => Log(log).Length == 1);
        Assert.Equal(1, F(thread, 76));
        Module1.StopCallThread(thread);
        Assert.Equal(0, F(thread, 76));
        Assert.Empty(Module1.ReportControl_Get(report).Rows);
    }

    [Fact]
    public void TheThreadKeepsTheDevicesPageLimitAndRequeuesAFailedCallWhileRetriesLast()
    {
        var modem = new Modem("NO ANSWER");
        var thread = NewCallThread(modem, out string log, out CDevice* device, out MessageQueueStru* message);
        Module1.SetRetries(thread, 1);
        // The thread itself is passed as the CallList that receives the page limit of 3.
        Module1.SetMaxPages((CallList*)thread, 3);
        Module1.CallThreadStart(thread);
        Module1.QueueMessage(thread, message, CString("Carol"), null, 0);
        // The modem answers NO ANSWER and one retry is allowed, so the first message makes two
        // attempts and writes two log lines.
        WaitFor(() => Log(log).Length == 2);
        *(int*)((int)device + 296) = 3;
        // The device's int at 296 is raised to the limit of 3 before a second message is queued.
        // That message writes a third log line with a different status, and the modem is not
        // dialed again, since Dialed stays at 2.
        modem.Line = _ => "CONNECT";
        Module1.QueueMessage(thread, message, CString("Carol"), null, 0);
        WaitFor(() => Log(log).Length == 3);
        Module1.StopCallThread(thread);

        Assert.Equal(new[] { "42\t-1073740817\tmodems\t0", "42\t-1073740817\tmodems\t0", "42\t-1073740815\tmodems\t0" }, Log(log));
        Assert.Equal(2, modem.Dialed.Count);
        Assert.Equal(3, F(device, 296));
    }

    [Fact]
    public void PlaceCallRetriesBothBusyResultsThreeTimesAtMostPassingTheTriesLeft()
    {
        var modems = (CModemList*)Module1.calloc(1, 36);
        var answers = new Queue<string>(new[] { "BUSY", "NO DIALTONE", "BUSY" });
        var triesLeft = new List<int>();
        // Before each answer, the callback records the int at offset 32 of the modem list, so the
        // test sees it count down 2, 1, 0.
        var modem = new Modem { Line = _ => { triesLeft.Add(F(modems, 32)); return answers.Dequeue(); } };
        Module1.CPtrList_AddTail(modems, (void*)modem.Handle);
        var call = (CallStru*)Module1.calloc(1, 52);
        *(sbyte**)((int)call + 16) = Ansi("5550100");

        // BUSY and NO DIALTONE are both retried, and the call stops after the third try. A fourth
        // dial would throw, because the queue holds only three answers.
        Assert.Equal(-1073740819, Module1.PlaceCall(modems, call));
        Assert.Equal(new[] { 2, 1, 0 }, triesLeft);
    }

    [Fact]
    public void PlaceCallStopsAtOnceOnSuccessNoAnswerOrABadCall()
    {
        var modems = (CModemList*)Module1.calloc(1, 36);
        var modem = new Modem("NO ANSWER");
        Module1.CPtrList_AddTail(modems, (void*)modem.Handle);
        var call = (CallStru*)Module1.calloc(1, 52);

        // A null call and a call with no number at offset 16 both return the same status without
        // dialing.
        Assert.Equal(-1073740816, Module1.PlaceCall(modems, null));
        Assert.Equal(-1073740816, Module1.PlaceCall(modems, call));
        Assert.Empty(modem.Dialed);
        *(sbyte**)((int)call + 16) = Ansi("5550100");
        // NO ANSWER returns after a single dial and CONNECT returns 0. The total of 2 dials shows
        // that neither answer was retried.
        Assert.Equal(-1073740817, Module1.PlaceCall(modems, call));
        modem.Line = _ => "CONNECT";
        Assert.Equal(0, Module1.PlaceCall(modems, call));
        Assert.Equal(2, modem.Dialed.Count);
    }

    [Fact]
    public void TheCallListAndLogFileLocksWaitForAHeldFlagAndThenTakeIt()
    {
        var list = (CallList*)Module1.calloc(1, 68);
        CLogFile* logFile = LogFile(out _);
        *(int*)((int)list + 60) = 1;
        *(int*)((int)logFile + 4) = 1;
        // The int at 60 of the list and the int at 4 of the log file are set as held. This thread
        // clears both after 300 ms, so each lock call must wait for that and then set its flag to
        // 1 again.
        new Thread(() => { Thread.Sleep(300); *(int*)((int)list + 60) = 0; *(int*)((int)logFile + 4) = 0; }).Start();
        var clock = Stopwatch.StartNew();
        Module1.LockCallList(list);
        Module1.LogFile_Lock(logFile);

        Assert.InRange(clock.ElapsedMilliseconds, 250, 5000);
        Assert.Equal(1, F(list, 60));
        Assert.Equal(1, F(logFile, 4));
    }

    static CPageEngineSNPP* Snpp(int port, out string log)
    {
        var engine = Module1.ConstructSnppEngine((CPageEngineSNPP*)Module1.calloc(1, 360));
        Module1.SetSnppServer(engine, Ansi("127.0.0.1"), port);
        *(int*)((int)engine + 336) = 2;
        *(CLogFile**)((int)engine + 356) = LogFile(out log);
        // The int at 336 is set to 2 before connecting; the refused-page test shows a page going
        // out 3 times with this value.
        Assert.Equal(1, Module1.SnppConnect(engine));
        return engine;
    }

    [Fact]
    public void ARefusedPageIsTriedLimitPlusOneTimesAndLoggedWithItsStatus()
    {
        using var server = new SnppServer(0, "1234");
        var engine = Snpp(server.Port, out string log);

        // The server refuses pager 9999, so SendPage returns 0 after 3 tries, each followed by
        // RESE. No page is stored, and a single log line records status 550 and the server
        // address.
        Assert.Equal(0, Module1.SnppSendPage(engine, 8, Ansi("9999"), Ansi("hello"), 0, null, null, null, null, 0, 0));

        Assert.Equal(3, server.Commands.Count(c => c == "PAGE 9999"));
        Assert.Equal(3, server.Commands.Count(c => c == "RESE"));
        Assert.Empty(server.Pages);
        Assert.Equal(new[] { "8\t550\t127.0.0.1\t0" }, Log(log));
    }

    [Fact]
    public void TheOptionsOfAPageReachTheServerAndItsRepliesTheList()
    {
        using var server = new SnppServer(0, "1234");
        var engine = Snpp(server.Port, out _);
        var replies = (CStringList*)Module1.calloc(1, 28);

        // Here the caller name and reply address arrive at the server joined by a space, both
        // flags are set, and the replies list gains six entries.
        Assert.Equal(1, Module1.SnppSendPage(engine, 9, Ansi("1234"), Ansi("hi"), 1, CString("reply@here"), CString("Bob"), CString("5551234"), replies, 1, 1));

        var page = server.Pages.Single();
        Assert.Equal(("Bob reply@here", true, true), (page.Caller, page.TwoWay, page.Receipt));
        Assert.Equal(6, Module1.GetStringListCount(replies));
        __POSITION* position = Module1.StringListGetHeadPosition(replies);
        // Skips the first five entries so that the next call returns the sixth reply.
        for (int i = 0; i < 5; i++) Module1.StringListGetNext(replies, &position);
        Assert.StartsWith("960 1 ", new string(Module1.CString_GetString((ATL.CSimpleStringT*)Module1.StringListGetNext(replies, &position))));
    }

    [Fact]
    public void ADroppedConnectionIsLoggedWithMinus1AndAClosedHandleSendsNothing()
    {
        using var server = new SnppServer(0, "1234");
        var engine = Snpp(server.Port, out string log);
        // Once the server drops the client, the send returns 0 and sets the engine's int at 36 to
        // -1, which the log also records. The second send opens no new connection and writes no
        // log line.
        server.DropClients();
        Assert.Equal(0, Module1.SnppSendPage(engine, 1, Ansi("1234"), Ansi("a"), 0, null, null, null, null, 0, 1));
        Assert.Equal(-1, F(engine, 36));
        Assert.Equal(0, Module1.SnppSendPage(engine, 2, Ansi("1234"), Ansi("b"), 0, null, null, null, null, 0, 1));

        Assert.Equal(1, server.Connections);
        Assert.Equal(new[] { "1\t-1\t127.0.0.1\t1" }, Log(log));
    }

    [Fact]
    public void AConnectionClosedWith421IsReopenedForTheNextTry()
    {
        var gateway = new TcpListener(IPAddress.Loopback, 0);
        gateway.Start();
        int connections = 0;
        // The gateway greets with 220, then answers each line with 421 on its first connection and
        // 250 OK on later ones. The connection count rises as each client leaves.
        new Thread(() =>
        {
            for (;; connections++)
            {
                using var stream = new NetworkStream(gateway.AcceptSocket(), true);
                var reader = new StreamReader(stream);
                try
                {
                    // One reply is written for each line read, and a null read ends the
                    // connection.
                    for (string reply = "220 ready"; reply != null; reply = reader.ReadLine() == null ? null : connections == 0 ? "421 closing" : "250 OK")
                    {
                        byte[] line = System.Text.Encoding.ASCII.GetBytes(reply + "\r\n");
                        stream.Write(line, 0, line.Length);
                    }
                }
                catch (IOException) { }
            }
        }) { IsBackground = true }.Start();
        var engine = Snpp(((IPEndPoint)gateway.LocalEndpoint).Port, out string log);

        // The 421 on the first connection makes the engine reconnect, and the page then succeeds.
        // connections is 1 because only that first connection has ended.
        Assert.Equal(1, Module1.SnppSendPage(engine, 5, Ansi("1234"), Ansi("hi"), 0, null, null, null, null, 0, 1));

        Assert.Equal(new[] { "5\t0\t127.0.0.1\t1" }, Log(log));
        Assert.Equal(1, connections);
    }

    [Fact]
    public void WctpConnectWithRetriesMakesLimitPlusOneAttemptsAndStopsAtTheFirstSuccess()
    {
        var gateway = new TcpListener(IPAddress.Loopback, 0);
        gateway.Start();
        int refusals = 5, attempts = 0;
        // The gateway shuts down each accepted socket without data while attempts is below
        // refusals, and otherwise sends an HTTP status line first. attempts rises after each
        // socket.
        new Thread(() =>
        {
            try
            {
                for (;; attempts++)
                {
                    using Socket client = gateway.AcceptSocket();
                    if (attempts >= refusals) client.Send(System.Text.Encoding.ASCII.GetBytes("HTTP/1.1 200 OK\r\n"));
                    client.Shutdown(SocketShutdown.Both);
                }
            }
            catch (SocketException) { }
        }) { IsBackground = true }.Start();
        var engine = (CPageEngineWCTP*)Module1.calloc(1, 60);
        // The engine's host CString is at 56, its port at 52, and the value 2 at 48 gives three
        // attempts.
        Module1.CString_Assign((ATL.CStringT*)((int)engine + 56), Ansi("127.0.0.1"));
        *(int*)((int)engine + 52) = ((IPEndPoint)gateway.LocalEndpoint).Port;
        *(int*)((int)engine + 48) = 2;

        // All 3 attempts are refused (attempts 0 to 2 are below 5), so the call returns 0 with
        // attempts at 3.
        Assert.Equal(0, Module1.WctpConnectWithRetries(engine));
        WaitFor(() => attempts == 3);
        refusals = 4;
        // With refusals at 4, attempt 3 is refused and attempt 4 succeeds, so the call returns 1.
        // attempts then stays at 5, because nothing connects after the success.
        Assert.Equal(1, Module1.WctpConnectWithRetries(engine));
        Thread.Sleep(200);
        Assert.Equal(5, attempts);
        Module1.DeleteWctpEngine(engine, 1);
        gateway.Stop();
    }
}
