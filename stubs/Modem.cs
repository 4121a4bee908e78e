// Stand-in for a Hayes-style modem on a serial line. Dialled, it answers with what its line is set to (CONNECT,
// BUSY, NO ANSWER or NO DIALTONE); while connected it keeps the lines sent to the far end. Modems are known by
// a handle (1, 2, ...), which is what a CModemList holds.
using System;
using System.Collections.Generic;

namespace PageMaster;

internal sealed class Modem
{
    private static readonly List<Modem> s_modems = new();
    private bool _connected;

    /// <summary>What the line answers a dial of a number with.</summary>
    internal Func<string, string> Line;
    internal readonly List<string> Dialed = new(), Sent = new();
    internal bool OffHook;
    internal readonly int Handle;

    internal Modem(string answer = "CONNECT")
    {
        Line = number => answer;
        lock (s_modems)
        {
            s_modems.Add(this);
            Handle = s_modems.Count;
        }
    }

    internal static Modem FromHandle(int handle)
    {
        lock (s_modems)
        {
            return s_modems[handle - 1];
        }
    }

    /// <summary>Takes the modem off hook unless it is in use already.</summary>
    internal bool TakeLine()
    {
        lock (this)
        {
            bool free = !OffHook;
            OffHook = true;
            return free;
        }
    }

    internal string Dial(string number)
    {
        Dialed.Add(number);
        string answer = Line(number);
        _connected = answer == "CONNECT";
        return answer;
    }

    internal void Send(string text)
    {
        if (_connected)
        {
            Sent.Add(text);
        }
    }

    internal void HangUp()
    {
        _connected = false;
        OffHook = false;
    }
}
