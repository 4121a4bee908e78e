// Stand-in for an SNPP paging server (RFC 1861) on 127.0.0.1. It speaks what the SNPP engine sends (2WAY, PAGE,
// CALL, ACKR, MESS, SEND, RESE, QUIT), keeps the pages it accepts and refuses a pin it does not know (550).
// SnppServer.RunSnppServer(port, pins) runs one until the process ends.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace PageMaster;

internal sealed class SnppServer : IDisposable
{
    internal sealed class Page
    {
        internal string Pin, Text, Caller;
        internal bool TwoWay, Receipt;
    }

    private readonly TcpListener _listener;
    private readonly HashSet<string> _pins;
    private readonly List<Socket> _clients = new();
    internal readonly List<Page> Pages = new();
    internal readonly List<string> Commands = new();
    internal int Connections;
    internal TextWriter Out;

    internal SnppServer(int port, params string[] pins)
    {
        _pins = new HashSet<string>(pins);
        _listener = new TcpListener(IPAddress.Loopback, port);
        _listener.Start();
        new Thread(Accept) { IsBackground = true }.Start();
    }

    internal int Port => ((IPEndPoint)_listener.LocalEndpoint).Port;

    internal static void RunSnppServer(int port, string[] pins)
    {
        var server = new SnppServer(port, pins) { Out = Console.Out };
        Console.WriteLine("SNPP server on 127.0.0.1:" + server.Port);
        Thread.Sleep(Timeout.Infinite);
    }

    private void Accept()
    {
        try
        {
            while (true)
            {
                Socket client = _listener.AcceptSocket();
                lock (_clients)
                {
                    _clients.Add(client);
                    Connections++;
                }
                new Thread(() => Serve(client)) { IsBackground = true }.Start();
            }
        }
        catch (Exception e) when (e is SocketException || e is ObjectDisposedException)
        {
        }
    }

    private void Serve(Socket client)
    {
        Encoding latin1 = Encoding.GetEncoding(28591);
        var page = new Page();
        try
        {
            using var stream = new NetworkStream(client, true);
            var reader = new StreamReader(stream, latin1);
            var writer = new StreamWriter(stream, latin1) { AutoFlush = true, NewLine = "\r\n" };
            writer.WriteLine("220 SNPP Gateway Ready");
            for (string line; (line = reader.ReadLine()) != null;)
            {
                int space = line.IndexOf(' ');
                string verb = (space < 0 ? line : line.Substring(0, space)).ToUpperInvariant(), argument = space < 0 ? "" : line.Substring(space + 1);
                string reply;
                lock (_clients)
                {
                    Commands.Add(line);
                    switch (verb)
                    {
                        case "PAGE":
                            // Only the whole argument is matched against the pins, so a PAGE line
                            // that also carries a password, as RFC 1861 allows, is refused with
                            // 550; the page also holds a single pin, where the RFC lets several
                            // PAGE commands name several pagers for one message.
                            page.Pin = _pins.Contains(argument) ? argument : page.Pin;
                            reply = _pins.Contains(argument) ? "250 Pager ID Accepted" : "550 Error, Invalid Pager ID";
                            Out?.WriteLine("PAGE " + argument + ": " + reply);
                            break;
                        case "MESS": page.Text = argument; reply = "250 Message OK"; break;
                        case "CALL": page.Caller = argument; reply = "250 Caller ID Accepted"; break;
                        case "2WAY": page.TwoWay = true; reply = "250 OK, Beginning 2-Way Transaction"; break;
                        case "ACKR": page.Receipt = argument == "1"; reply = "250 Read Acknowledgment Set"; break;
                        case "RESE": page = new Page(); reply = "250 RESET OK"; break;
                        case "QUIT": reply = "221 OK, Goodbye"; break;
                        case "SEND" when page.Pin == null || page.Text == null: reply = "503 Error, Pager ID or Message Incomplete"; break;
                        case "SEND":
                            Pages.Add(page);
                            Out?.WriteLine("page for " + page.Pin + ": " + page.Text);
                            // The 960 reply uses the running page count for both of its numbers,
                            // where a real server gives its own message tag and pass code.
                            reply = page.TwoWay ? "960 " + Pages.Count + " " + Pages.Count + " OK, Message QUEUED for Delivery" : "250 Message Sent Successfully";
                            page = new Page();
                            break;
                        default: reply = "500 Command Not Implemented"; break;
                    }
                }
                writer.WriteLine(reply);
                if (verb == "QUIT")
                {
                    return;
                }
            }
        }
        catch (Exception e) when (e is IOException || e is ObjectDisposedException)
        {
        }
    }

    /// <summary>Drops every open connection, as a server going down or a broken line would.</summary>
    internal void DropClients()
    {
        lock (_clients)
        {
            foreach (Socket client in _clients)
            {
                try
                {
                    client.Shutdown(SocketShutdown.Both);
                }
                catch (Exception e) when (e is SocketException || e is ObjectDisposedException)
                {
                }
                client.Close();
            }
            _clients.Clear();
        }
    }

    public void Dispose()
    {
        _listener.Stop();
        DropClients();
    }
}
