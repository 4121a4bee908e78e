// The call list and its call thread, modem calls, the SNPP and WCTP engines and the log file (layouts in PagingTypes.cs).
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Sockets;
using System.Threading;

namespace PageMaster;

internal partial class Module1
{
    // A call's results besides 0: PlaceCall retries the two busy ones.
    internal const int CallLineBusy = -1073740819, CallModemsBusy = -1073740818, CallNoAnswer = -1073740817,
        CallBad = -1073740816, CallPageLimit = -1073740815;

    private static readonly Dictionary<int, Socket> s_connections = new();
    private static int s_lastConnection;

    private static unsafe string Ansi(sbyte* p) => Str(p) ?? "";

    private static unsafe string Ansi(ATL.CStringT* s) => s == null ? "" : Ansi(CString_GetString((ATL.CSimpleStringT*)s));

    // The constructors take fresh zero-filled memory (calloc): empty strings and lists. The call thread and the
    // modem list need nothing more. The log file keeps its path at +12, the engine starts unconnected (-1).
    internal static unsafe CLogFile* ConstructLogFile(CLogFile* logFile, sbyte* path)
    {
        CString_Assign((ATL.CStringT*)((int)logFile + 12), path);
        return logFile;
    }

    internal static unsafe CPageEngineSNPP* ConstructSnppEngine(CPageEngineSNPP* engine)
    {
        *(int*)((int)engine + 36) = -1;
        return engine;
    }

    /// <summary>Points the engine at its server; the address also names the server in the log.</summary>
    internal static unsafe void SetSnppServer(CPageEngineSNPP* engine, sbyte* address, int port)
    {
        CString_Assign((ATL.CStringT*)((int)engine + 344), address);
        CString_Assign((ATL.CStringT*)((int)engine + 352), address);
        *(int*)((int)engine + 340) = port;
    }

    // ---- The call list and its thread ----

    /// <summary>Queues a copy of the message's call on the list and shows its recipient in the queue report.</summary>
    internal static unsafe void CallListQueueMessage(CallList* callList, MessageQueueStru* message, ATL.CStringT* csRecipient, CXTPReportControl* pCtrlQueue, int fFinalPart)
    {
        int m = (int)message;
        int call = (int)calloc(1u, (uint)sizeof(CallStru));
        *(int*)call = (int)pCtrlQueue;
        *(int*)(call + 4) = *(int*)(m + 4);
        *(int*)(call + 8) = fFinalPart;
        *(int*)(call + 12) = *(int*)m;
        CString_Assign((ATL.CStringT*)(call + 16), *(sbyte**)(m + 12));
        CString_Assign((ATL.CStringT*)(call + 36), *(sbyte**)(m + 8));
        CString_Assign((ATL.CStringT*)(call + 40), *(sbyte**)(m + 16));
        CString_Assign((ATL.CStringT*)(call + 44), *(int*)(m + 24) == 0 ? null : CString_GetString(*(ATL.CSimpleStringT**)(m + 24)));
        *(int*)(call + 48) = *(int*)(m + 20);
        if (pCtrlQueue != null)
        {
            ReportControl_AddRecord(pCtrlQueue, (void*)call, CString_GetString((ATL.CSimpleStringT*)csRecipient));
            ReportControl_Populate(pCtrlQueue);
        }
        LockCallList(callList);
        CPtrList_AddTail(callList, (void*)call);
        UnlockCallList(callList);
    }

    private static unsafe void FreeCall(CallStru* call)
    {
        ReportControlUpdateRow(*(CXTPReportControl**)call, call, null);
        foreach (int offset in new[] { 16, 36, 40, 44 })
        {
            CString_Destroy((ATL.CStringT*)((int)call + offset));
        }
        free(call);
    }

    /// <summary>CallThread's destructor: the thread stops, and the calls still queued go.</summary>
    internal static unsafe void CallThread_Destruct(CallThread* callThread)
    {
        StopCallThread(callThread);
        while (*(int*)((int)callThread + 12) != 0)
        {
            FreeCall((CallStru*)CPtrList_RemoveHead((CPtrList*)callThread));
        }
    }

    /// <summary>Starts the call thread unless it runs; it is running (+76) from here on.</summary>
    internal static unsafe void CallThreadStart(CallThread* callThread)
    {
        if (*(int*)((int)callThread + 76) != 0)
        {
            return;
        }
        *(int*)((int)callThread + 80) = 0;
        *(int*)((int)callThread + 76) = 1;
        IntPtr thread = (IntPtr)callThread;
        new Thread(() => CallThreadProc((CallThread*)thread)) { IsBackground = true, Name = "CallThread" }.Start();
    }

    /// <summary>Takes the queued calls one by one until a stop is asked (+80), holding while paused (+108).</summary>
    internal static unsafe void CallThreadProc(CallThread* callThread)
    {
        while (*(int*)((int)callThread + 80) == 0)
        {
            CallStru* call = null;
            if (*(int*)((int)callThread + 108) == 0)
            {
                LockCallList((CallList*)callThread);
                if (*(int*)((int)callThread + 12) != 0)
                {
                    call = (CallStru*)CPtrList_RemoveHead((CPtrList*)callThread);
                }
                UnlockCallList((CallList*)callThread);
            }
            if (call == null)
            {
                Sleep(100);
            }
            else
            {
                CallThreadPlace(callThread, call);
            }
        }
        *(int*)((int)callThread + 76) = 0;
    }

    /// <summary>
    /// Places one call unless its device has had its pages (+64), counts a page sent, logs the result, and queues
    /// a failed call again while it has retries left (+84).
    /// </summary>
    private static unsafe void CallThreadPlace(CallThread* callThread, CallStru* call)
    {
        int* counter = null;
        int result;
        int limit = *(int*)((int)callThread + 64);
        if (GetDeviceCounter((CallList*)callThread, *(CDevice**)((int)call + 4), &counter) != 0 && limit > 0 && *counter >= limit)
        {
            result = CallPageLimit;
        }
        else
        {
            result = PlaceCall(*(CModemList**)((int)callThread + 116), call);
            if (result == 0 && counter != null)
            {
                *counter += 1;
            }
        }
        int messages = *(int*)((int)callThread + 112);
        LogFile_WritePageResult(*(int*)((int)callThread + 56), *(uint*)((int)call + 12), result, messages == 0 ? null : (ATL.CStringT*)(messages + 72), *(int*)((int)call + 8));
        if (result != 0 && result != CallPageLimit && *(int*)((int)call + 20) < *(int*)((int)callThread + 84))
        {
            *(int*)((int)call + 20) += 1;
            LockCallList((CallList*)callThread);
            CPtrList_AddTail(callThread, call);
            UnlockCallList((CallList*)callThread);
            return;
        }
        FreeCall(call);
    }

    /// <summary>
    /// Dials through the first free modem of the list and, connected, hands it the password, pin and text.
    /// The call's tries left show at +32 while it is dialled.
    /// </summary>
    internal static unsafe int ModemListDial(CModemList* modemList, int id, int pin, int text, int password, int maxLength, int phone, int triesLeft)
    {
        if (modemList == null || *(int*)((int)modemList + 12) == 0)
        {
            return CallBad;
        }
        *(int*)((int)modemList + 32) = triesLeft;
        Modem modem = null;
        for (__POSITION* position = GetPtrListHead((CPtrList*)modemList); position != null && modem == null;)
        {
            Modem next = Modem.FromHandle(*(int*)GetNextPtr((CPtrList*)modemList, &position));
            modem = next.TakeLine() ? next : null;
        }
        if (modem == null)
        {
            return CallModemsBusy;
        }
        try
        {
            switch (modem.Dial(Ansi((sbyte*)phone)))
            {
                case "CONNECT": break;
                case "BUSY": return CallLineBusy;
                case "NO DIALTONE": return CallModemsBusy;
                default: return CallNoAnswer;
            }
            if (password != 0)
            {
                modem.Send(Ansi((sbyte*)password));
            }
            modem.Send(Ansi((sbyte*)pin));
            string page = Ansi((sbyte*)text);
            modem.Send(maxLength > 0 && page.Length > maxLength ? page.Substring(0, maxLength) : page);
            return 0;
        }
        finally
        {
            modem.HangUp();
        }
    }

    // ---- Connections (a handle: a number, -1 when closed) ----

    private static unsafe int Connect(ATL.CStringT* address, int port)
    {
        var socket = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp) { ReceiveTimeout = 30000, SendTimeout = 30000 };
        try
        {
            socket.Connect(Ansi(address), port);
        }
        catch (Exception e) when (e is SocketException || e is ArgumentException)
        {
            socket.Close();
            return -1;
        }
        lock (s_connections)
        {
            s_connections[++s_lastConnection] = socket;
            return s_lastConnection;
        }
    }

    private static Socket Connection(int handle)
    {
        lock (s_connections)
        {
            return s_connections.TryGetValue(handle, out Socket socket) ? socket : null;
        }
    }

    private static unsafe void Disconnect(int* handle)
    {
        Connection(*handle)?.Close();
        lock (s_connections)
        {
            s_connections.Remove(*handle);
        }
        *handle = -1;
    }

    private static bool Send(int handle, string text)
    {
        try
        {
            Socket socket = Connection(handle);
            return socket != null && socket.Send(s_ansi.GetBytes(text)) > 0;
        }
        catch (Exception e) when (e is SocketException || e is ObjectDisposedException)
        {
            return false;
        }
    }

    /// <summary>One line from the peer, null when the connection dropped or timed out.</summary>
    private static string ReadLine(int handle)
    {
        Socket socket = Connection(handle);
        var line = new List<byte>();
        var one = new byte[1];
        try
        {
            while (socket != null && socket.Receive(one) == 1)
            {
                if (one[0] == '\n')
                {
                    return s_ansi.GetString(line.ToArray()).TrimEnd('\r');
                }
                line.Add(one[0]);
            }
        }
        catch (Exception e) when (e is SocketException || e is ObjectDisposedException)
        {
        }
        return null;
    }

    private static int ReplyCode(string reply) => reply != null && reply.Length >= 3 && int.TryParse(reply.Substring(0, 3), out int code) ? code : 0;

    // ---- SNPP (RFC 1861) ----

    /// <summary>Connects to the SNPP server (+344, +340) and reads its greeting; 1 when it is ready.</summary>
    internal static unsafe int SnppConnect(CPageEngineSNPP* engine)
    {
        int* handle = (int*)((int)engine + 36);
        Disconnect(handle);
        *handle = Connect((ATL.CStringT*)((int)engine + 344), *(int*)((int)engine + 340));
        if (*handle != -1 && ReplyCode(ReadLine(*handle)) / 100 == 2)
        {
            return 1;
        }
        Disconnect(handle);
        return 0;
    }

    /// <summary>
    /// Sends one page: 2WAY, PAGE, CALL (the caller), ACKR 1 (delivery receipt), MESS and SEND, each reply going to
    /// the list and its code to +0. A refusal resets the transaction (RESE); a dropped connection closes the handle
    /// and leaves at +0 -1 where no reply came, the reply's code (421) otherwise.
    /// </summary>
    internal static unsafe int SnppSendPageOnce(CPageEngineSNPP* engine, sbyte* pin, sbyte* message, int f2way, ATL.CStringT* return_address, ATL.CStringT* from_name, ATL.CStringT* from_address, CStringList* replies, int fdelivery_receipt)
    {
        string caller = (Ansi(from_name) + " " + Ansi(f2way != 0 && Ansi(return_address) != "" ? return_address : from_address)).Trim();
        var commands = new List<string>();
        if (f2way != 0)
        {
            commands.Add("2WAY");
        }
        commands.Add("PAGE " + Ansi(pin));
        if (caller != "")
        {
            commands.Add("CALL " + caller);
        }
        if (fdelivery_receipt != 0)
        {
            commands.Add("ACKR 1");
        }
        commands.Add("MESS " + Ansi(message).Replace('\r', ' ').Replace('\n', ' '));
        commands.Add("SEND");
        int* handle = (int*)((int)engine + 36);
        foreach (string command in commands)
        {
            string reply = Send(*handle, command + "\r\n") ? ReadLine(*handle) : null;
            if (reply == null || ReplyCode(reply) == 421)
            {
                *(int*)engine = reply == null ? -1 : ReplyCode(reply);
                Disconnect(handle);
                return 0;
            }
            *(int*)engine = ReplyCode(reply);
            if (replies != null)
            {
                fixed (byte* text = s_ansi.GetBytes(reply + "\0"))
                {
                    int copy = 0;
                    CString_Assign((ATL.CStringT*)&copy, (sbyte*)text);
                    CStringList_AddTail(replies, (ATL.CStringT*)&copy);
                    CString_Destroy((ATL.CStringT*)&copy);
                }
            }
            if (*(int*)engine / 100 != 2 && *(int*)engine / 100 != 9)
            {
                Send(*handle, "RESE\r\n");
                ReadLine(*handle);
                return 0;
            }
        }
        return 1;
    }

    /// <summary>One WCTP connection attempt: connects to the gateway (+56, +52) and asks its version; 1 on HTTP 200.</summary>
    internal static unsafe int WctpConnect(CPageEngineWCTP* engine)
    {
        int* handle = (int*)((int)engine + 36);
        Disconnect(handle);
        *handle = Connect((ATL.CStringT*)((int)engine + 56), *(int*)((int)engine + 52));
        const string query = "<?xml version=\"1.0\"?><wctp-Operation wctpVersion=\"wctp-dtd-v1r1\"><wctp-VersionQuery inquirer=\"PageMaster\"/></wctp-Operation>";
        string status = *handle != -1 && Send(*handle, "POST /wctp HTTP/1.1\r\nHost: " + Ansi((ATL.CStringT*)((int)engine + 56)) + "\r\nContent-Type: text/xml\r\nContent-Length: " + query.Length + "\r\n\r\n" + query) ? ReadLine(*handle) : null;
        *(int*)engine = status != null && status.StartsWith("HTTP/") && status.Length >= 12 ? ReplyCode(status.Substring(9)) : 0;
        if (*(int*)engine == 200)
        {
            return 1;
        }
        Disconnect(handle);
        return 0;
    }

    // ---- Engine teardowns: each closes its connection ----

    internal static unsafe void DestructTapEngine(CPageEngineTAP* engine) => Disconnect((int*)((int)engine + 36));

    internal static unsafe void DestructSmtpEngine(CPageEngineSMTP* engine) => Disconnect((int*)((int)engine + 36));

    internal static unsafe void DestructSmppEngine(CPageEngineSMPP* engine) => Disconnect((int*)((int)engine + 36));

    /// <summary>The SNPP engine says QUIT to a connected server before closing.</summary>
    internal static unsafe void DestructSnppEngine(CPageEngineSNPP* engine)
    {
        int* handle = (int*)((int)engine + 36);
        if (*handle != -1 && Send(*handle, "QUIT\r\n"))
        {
            ReadLine(*handle);
        }
        Disconnect(handle);
        CString_Destroy((ATL.CStringT*)((int)engine + 344));
        CString_Destroy((ATL.CStringT*)((int)engine + 352));
    }

    internal static unsafe void DestructWctpEngine(CPageEngineWCTP* engine)
    {
        Disconnect((int*)((int)engine + 36));
        CString_Destroy((ATL.CStringT*)((int)engine + 56));
    }

    // ---- The log file and the service provider ----

    /// <summary>
    /// Appends one page's result to the log file (none when logFile is 0): time, message id, result code, server name (the
    /// log file's own when none is given) and the final-part flag, tab-separated, under the log file's lock.
    /// </summary>
    internal static unsafe void LogFile_WritePageResult(int logFile, uint id, int result, ATL.CStringT* pserver_name, int final_part)
    {
        if (logFile == 0)
        {
            return;
        }
        string server = Ansi(pserver_name);
        LogFile_Lock((CLogFile*)logFile);
        try
        {
            File.AppendAllText(Ansi(*(sbyte**)(logFile + 12)), DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + "\t" + id + "\t" + result + "\t"
                + (server != "" ? server : Ansi((ATL.CStringT*)(logFile + 8))) + "\t" + final_part + "\r\n", s_ansi);
        }
        finally
        {
            LogFile_Unlock((CLogFile*)logFile);
        }
    }

    internal static unsafe void LogFile_Destruct(CLogFile* logFile)
    {
        CString_Destroy((ATL.CStringT*)((int)logFile + 8));
        CString_Destroy((ATL.CStringT*)((int)logFile + 12));
    }

    internal static unsafe void ServiceProvider_Destruct(CServiceProvider* provider) => CString_Destroy((ATL.CStringT*)provider);
}
