// Stand-in: the Xtreme Toolkit report control and the MAPI folder and address book, opaque, only what these
// files call. A report control keeps the records it is given (a data pointer and its text); Populate shows
// them as its rows.
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace PageMaster;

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

    internal static unsafe ReportRecords ReportControl_Get(CXTPReportControl* b)
    {
        lock (s_reportControls)
        {
            if (!s_reportControls.TryGetValue((int)b, out ReportRecords r))
            {
                s_reportControls[(int)b] = r = new ReportRecords();
            }
            return r;
        }
    }

    internal static unsafe void ReportControl_ResetContent(CXTPReportControl* b) => ReportControl_Get(b).Records.Clear();

    internal static unsafe void ReportControl_AddRecord(CXTPReportControl* b, void* data, sbyte* text) =>
        ReportControl_Get(b).Records.Add(new KeyValuePair<int, string>((int)data, Str(text)));

    internal static unsafe int ReportControl_GetRecordCount(CXTPReportControl* b) => ReportControl_Get(b).Records.Count;

    internal static unsafe void* ReportControl_GetRecordData(CXTPReportControl* b, int index) => (void*)ReportControl_Get(b).Records[index].Key;

    internal static unsafe void ReportControl_SetRecordText(CXTPReportControl* b, int index, sbyte* text)
    {
        List<KeyValuePair<int, string>> records = ReportControl_Get(b).Records;
        records[index] = new KeyValuePair<int, string>(records[index].Key, Str(text));
    }

    internal static unsafe void ReportControl_RemoveRecordAt(CXTPReportControl* b, int index) => ReportControl_Get(b).Records.RemoveAt(index);

    internal static unsafe void ReportControl_Populate(CXTPReportControl* b)
    {
        ReportRecords r = ReportControl_Get(b);
        r.Rows = r.Records.ToArray();
    }
}
