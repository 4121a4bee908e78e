// Stand-in: the Xtreme Toolkit report control and the MAPI folder and address book, opaque, only what these
// files call. A report control keeps the records it is given (a data pointer and its text); Populate shows
// them as its rows.
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace PageMaster;

/// <summary>
/// These are only sized blocks with no members, whereas the real report control is a class and the
/// MAPI folder and address book are COM interfaces with methods; the calls on a control are the
/// static ReportControl_ functions below, keyed by its address.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 84)] internal unsafe struct CXTPReportControl { }
[StructLayout(LayoutKind.Sequential, Size = 4)] internal unsafe struct IMAPIFolder { }
[StructLayout(LayoutKind.Sequential, Size = 4)] internal unsafe struct IAddrBook { }
[StructLayout(LayoutKind.Sequential, Size = 4)] internal unsafe struct CXTPReportColumn { }
[StructLayout(LayoutKind.Sequential, Size = 24)] internal unsafe struct XTP_NM_REPORTRECORDITEM { }

internal partial class Module1
{
    internal sealed class ReportRecords
    {
        internal readonly List<KeyValuePair<int, string>> Records = new();
        internal KeyValuePair<int, string>[] Rows = new KeyValuePair<int, string>[0];
    }

    private static readonly Dictionary<int, ReportRecords> s_reportControls = new();

    internal static unsafe ReportRecords ReportControl_Get(CXTPReportControl* control)
    {
        lock (s_reportControls)
        {
            if (!s_reportControls.TryGetValue((int)control, out ReportRecords r))
            {
                s_reportControls[(int)control] = r = new ReportRecords();
            }
            return r;
        }
    }

    internal static unsafe void ReportControl_ResetContent(CXTPReportControl* control) => ReportControl_Get(control).Records.Clear();

    internal static unsafe void ReportControl_AddRecord(CXTPReportControl* control, void* data, sbyte* text) =>
        ReportControl_Get(control).Records.Add(new KeyValuePair<int, string>((int)data, Str(text)));

    internal static unsafe int ReportControl_GetRecordCount(CXTPReportControl* control) => ReportControl_Get(control).Records.Count;

    internal static unsafe void* ReportControl_GetRecordData(CXTPReportControl* control, int index) => (void*)ReportControl_Get(control).Records[index].Key;

    internal static unsafe void ReportControl_SetRecordText(CXTPReportControl* control, int index, sbyte* text)
    {
        List<KeyValuePair<int, string>> records = ReportControl_Get(control).Records;
        records[index] = new KeyValuePair<int, string>(records[index].Key, Str(text));
    }

    internal static unsafe void ReportControl_RemoveRecordAt(CXTPReportControl* control, int index) => ReportControl_Get(control).Records.RemoveAt(index);

    internal static unsafe void ReportControl_Populate(CXTPReportControl* control)
    {
        ReportRecords r = ReportControl_Get(control);
        r.Rows = r.Records.ToArray();
    }
}
