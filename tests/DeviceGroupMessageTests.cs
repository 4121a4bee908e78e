/*
 * Drives the native device list, its groups, message text preparation and list cleanup through raw
 * pointers and fixed field offsets. The Devices fixture builds a device list whose view is a
 * three-slot block holding a report control, a local group and a global group. It adds named
 * devices and frees everything in Dispose. The tests check membership counts on the device side
 * and on the group side, which rows the report control shows for each refresh mode and flag, how
 * removing a group unlinks it, how a queued message's text is prepared for pagers, and that list
 * removal touches only the list's own entries.
 */
using System;
using System.Linq;
using Xunit;

namespace PageMaster.Tests;

public unsafe class DeviceGroupMessageTests
{
    /// <summary>
    /// Maps each char to its low byte and appends the terminating zero that a native string needs,
    /// so only Latin-1 text round-trips; for example "é" becomes 0xE9.
    /// </summary>
    private static byte[] Ansi(string latin1) => latin1.Select(c => (byte)c).Concat(new byte[] { 0 }).ToArray();

    private static void Set(void* cs, string latin1)
    {
        // The byte array is pinned only while the assignment runs.
        fixed (byte* p = Ansi(latin1))
        {
            Module1.CString_Assign((ATL.CStringT*)cs, (sbyte*)p);
        }
    }

    /// <summary>
    /// Decodes with code page 28591, the inverse of Ansi, so strlen's byte count equals the char
    /// count.
    /// </summary>
    private static string Text(void* cs) => new string(Module1.CString_GetString((ATL.CSimpleStringT*)cs), 0, (int)Module1.strlen(Module1.CString_GetString((ATL.CSimpleStringT*)cs)), System.Text.Encoding.GetEncoding(28591));

    // A queued message: +24 points at its text, +28 at the keypad text (CStrings).
    private static MessageQueueStru* NewQueued()
    {
        // Allocates 32 bytes for the message. Only the two string slots are set, and each points
        // to a new 4-byte block that later holds a CString.
        MessageQueueStru* m = (MessageQueueStru*)Module1.@new(32u);
        *(void**)((int)m + 24) = Module1.@new(4u);
        *(void**)((int)m + 28) = Module1.@new(4u);
        return m;
    }

    private static string Queued(MessageQueueStru* m, int offset) => Text(*(void**)((int)m + offset));

    private static void FreeQueued(MessageQueueStru* m)
    {
        // Frees both strings before the struct, because the struct holds the only pointers to
        // them.
        Module1.DeleteString(*(ATL.CStringT**)((int)m + 24), 1u);
        Module1.DeleteString(*(ATL.CStringT**)((int)m + 28), 1u);
        Module1.delete(m);
    }

    /// <summary>
    /// Counts the CPtrList whose pointer is stored at owner+offset. The tests use 52 on groups for
    /// their members and 276 on devices for their groups.
    /// </summary>
    private static int Count(void* owner, int offset) => Module1.GetPtrListCount(*(CPtrList**)((int)owner + offset));

    // A device list with its view (report control, local group, global group).
    private sealed class Devices : IDisposable
    {
        internal readonly CDeviceList* List;
        internal readonly CXTPReportControl* Control = (CXTPReportControl*)Module1.@new(84u);
        internal readonly CGroup* Local = Module1.GroupCreate((CGroup*)Module1.@new(60u));
        internal readonly CGroup* Global = Module1.GroupCreate((CGroup*)Module1.@new(60u));
        /// <summary>
        /// The view block holds the control, the local group and the global group, in that order.
        /// The list reaches it through the pointer stored at offset 28.
        /// </summary>
        private readonly int* view = (int*)Module1.@new(12u);

        internal Devices()
        {
            view[0] = (int)Control;
            view[1] = (int)Local;
            view[2] = (int)Global;
            List = (CDeviceList*)Module1.@new(64u);
            *(int*)((int)List + 28) = (int)view;
            // The control is reset and populated before any device exists, so Rows starts empty.
            Module1.ReportControl_ResetContent(Control);
            Module1.ReportControl_Populate(Control);
        }

        internal CDevice* Add(string name)
        {
            // Each device is created with the list as its owner, named through the CString at
            // offset 4, and appended to the list.
            CDevice* device = Module1.DeviceCreate((CDevice*)Module1.@new(324u), List);
            Set((byte*)device + 4, name);
            Module1.CPtrList_AddTail(List, device);
            return device;
        }

        /// <summary>
        /// Joins the row values with spaces in control order, for example "alpha beta". With no
        /// rows the result is "".
        /// </summary>
        internal string Rows => string.Join(" ", Module1.ReportControl_Get(Control).Rows.Select(r => r.Value));

        /// <summary>
        /// The flag at offset 36 is set by the mode tests before a refresh and read back afterwards
        /// to see what the refresh left.
        /// </summary>
        internal int Flag
        {
            get => *(int*)((int)List + 36);
            set => *(int*)((int)List + 36) = value;
        }

        public void Dispose()
        {
            // Devices are removed first, while the groups and the view they point to still exist.
            // The groups, the filter string at 52 and the list come next. The view block and the
            // control that the list points to are freed last.
            Module1.DeviceListRemoveAll(List);
            Module1.GroupDelete(Local, 1u);
            Module1.GroupDelete(Global, 1u);
            Module1.CString_Destroy((ATL.CStringT*)((int)List + 52));
            Module1.delete(List);
            Module1.delete(view);
            Module1.delete(Control);
        }
    }

    [Fact]
    public void Job6_DevicesJoinGroupsShowInTheViewAndLeaveWithTheList()
    {
        using var f = new Devices();
        CDevice* alpha = f.Add("alpha");
        f.Add("beta");
        Module1.DeviceListAddDeviceToGroup(f.List, alpha, f.Local);
        Module1.DeviceListOnChanged(f.List);
        Assert.Equal("alpha beta", f.Rows);
        Assert.Equal(1, Module1.GroupContains(f.Local, alpha));

        Module1.DeviceListRemoveAll(f.List);
        // After RemoveAll the list, the local group's members and the view rows are all empty.
        Assert.Equal((0, 0, ""), (Module1.GetPtrListCount((CPtrList*)f.List), Count(f.Local, 52), f.Rows));
    }

    [Fact]
    public void AddingTwiceChangesNothingAndRemovingSetsTheFlagOnlyOnAChange()
    {
        using var f = new Devices();
        CDevice* d = f.Add("alpha");
        // Offset 320 of a device is cleared before each repeated call, so each assertion sees only
        // that call's effect.
        int* changed = (int*)((int)d + 320);
        Module1.DeviceListAddDeviceToGroup(f.List, d, f.Local);
        *changed = 0;
        Module1.DeviceListAddDeviceToGroup(f.List, d, f.Local);
        // A second add leaves one entry on each side and sets nothing at 320.
        Assert.Equal((1, 1, 0), (Count(d, 276), Count(f.Local, 52), *changed));

        Module1.DeviceListRemoveDeviceFromGroup(f.List, d, f.Local);
        // Removing a member empties both sides and sets 320 to 1. Removing it again finds nothing
        // and leaves 320 at 0.
        Assert.Equal((0, 0, 1), (Count(d, 276), Count(f.Local, 52), *changed));
        *changed = 0;
        Module1.DeviceListRemoveDeviceFromGroup(f.List, d, f.Local);
        Assert.Equal(0, *changed);
    }

    // The view shows alpha, beta and gamma; then alpha becomes "alef", beta "bet", and delta joins the list.
    // Alpha is in the local group, beta in the global one; the filter is "l".
    [Theory]
    [InlineData(false, 0, 1, "alef bet gamma delta", 0)]
    [InlineData(false, 1, 1, "alef delta", 0)]
    [InlineData(false, 2, 1, "alef bet gamma", 1)]
    [InlineData(false, 3, 0, "alef bet gamma", 0)]
    [InlineData(false, 4, 0, "alef", 0)]
    [InlineData(false, 4, 1, "alef bet gamma", 1)]
    [InlineData(false, 5, 0, "bet", 0)]
    [InlineData(false, 5, 1, "alef bet gamma", 0)]
    [InlineData(true, 1, 1, "alef delta", 0)]
    [InlineData(true, 5, 1, "alef beta gamma", 0)]
    public void EachModeRebuildsOrRefreshesTheView(bool oneDevice, int mode, int flag, string rows, int flagAfter)
    {
        // The mode is written at offset 44 and the filter at 52. For example, mode 1 keeps "alef
        // delta", the only names containing "l". Mode 4 with flag 0 keeps only the local member
        // alef, and mode 5 with flag 0 keeps only the global member bet.
        using var f = new Devices();
        CDevice* alpha = f.Add("alpha");
        CDevice* beta = f.Add("beta");
        f.Add("gamma");
        Module1.DeviceListAddDeviceToGroup(f.List, alpha, f.Local);
        Module1.DeviceListAddDeviceToGroup(f.List, beta, f.Global);
        Module1.DeviceListOnChanged(f.List);
        f.Add("delta");
        // The renames happen after the view was filled, and delta is added without a refresh. A
        // row that still reads "beta", or a missing delta, shows a refresh that updated rows
        // without rebuilding.
        Set((byte*)alpha + 4, "alef");
        Set((byte*)beta + 4, "bet");
        Set((byte*)f.List + 52, "l");
        *(int*)((int)f.List + 44) = mode;
        f.Flag = flag;

        if (oneDevice)
        {
            // Only alpha is reported. With mode 5 and flag 1 only alef's row changes and "beta"
            // stays, while mode 1 still yields the filtered rows.
            Module1.DeviceListOnDeviceChanged(f.List, alpha);
        }
        else
        {
            Module1.DeviceListOnChanged(f.List);
        }
        Assert.Equal((rows, flagAfter), (f.Rows, f.Flag));
    }

    [Fact]
    public void RemovingAGroupLeavesNoDeviceOrGroupHoldingIt()
    {
        using var f = new Devices();
        CGroupList* groups = (CGroupList*)Module1.@new(64u);
        CGroup* outer = Module1.GroupCreate((CGroup*)Module1.@new(60u));
        CGroup* inner = Module1.GroupCreate((CGroup*)Module1.@new(60u));
        Module1.CPtrList_AddTail(groups, outer);
        Module1.CPtrList_AddTail(groups, inner);
        // Also makes inner a subgroup of outer, through the list whose pointer is stored at
        // outer+56.
        Module1.CPtrList_AddTail(*(void**)((int)outer + 56), inner);
        CDevice* e = f.Add("beta");
        Module1.DeviceListAddDeviceToGroup(f.List, e, inner);
        // The device now belongs to two groups, so its count at 276 is 2.
        Module1.DeviceListAddDeviceToGroup(f.List, e, outer);

        Module1.GroupListRemoveGroup(groups, inner);
        // Removing inner takes it out of outer and out of the device, which leaves only outer.
        Assert.Equal((0, 1), (Module1.GroupContains(outer, inner), Count(e, 276)));
        Module1.GroupListRemoveAll(groups);
        Assert.Equal((0, 0), (Module1.GetPtrListCount((CPtrList*)groups), Count(e, 276)));
        Module1.delete(groups);
    }

    [Fact]
    public void Job7_MessageTextIsPreparedForPagers()
    {
        MessageQueueStru* m = NewQueued();
        // The input mixes accented letters, the control byte 0x10 and a trailing carriage return.
        // The expected text has lost 0x10 but keeps \r.
        fixed (byte* p = Ansi("Caf\u00e9 \u00c7a #1\u0010*2\r"))
        {
            Module1.MessageList_AppendTextWithoutControlChars(null, m, (sbyte*)p);
        }
        Module1.MessageList_ReplaceAccentedChars(null, m);
        // The steps run in order: append without control chars, replace accents, then derive the
        // keypad text. From "Cafe Ca #1*2\r" that text is "#1*2", keeping only digits, '#' and
        // '*'.
        Module1.MessageList_MakeNumericText(null, m);
        Assert.Equal(("Cafe Ca #1*2\r", "#1*2"), (Queued(m, 24), Queued(m, 28)));
        FreeQueued(m);
    }

    [Fact]
    public void ListsDeleteOnlyTheirOwnEntriesAndRememberTheLowestFreedId()
    {
        CPDMList* pdm = (CPDMList*)Module1.@new(64u);
        CMessage* inList = (CMessage*)Module1.@new(128u);
        CMessage* outside = (CMessage*)Module1.@new(128u);
        Set((byte*)inList + 104, "hello");
        Module1.CPtrList_AddTail(pdm, inList);
        // A message that is not in the list is ignored, so the count stays 1.
        Module1.PDMList_RemoveMessage(pdm, outside);
        Assert.Equal(1, Module1.GetPtrListCount((CPtrList*)pdm));
        Module1.PDMList_RemoveMessage(pdm, inList);
        Assert.Equal(0, Module1.GetPtrListCount((CPtrList*)pdm));
        Module1.CPtrList_AddTail(pdm, outside);
        Module1.CPtrList_AddTail(pdm, Module1.@new(128u));
        // RemoveAll also empties entries that have no text set.
        Module1.PDMList_RemoveAll(pdm);
        Assert.Equal(0, Module1.GetPtrListCount((CPtrList*)pdm));
        Module1.delete(pdm);

        CPMEXServiceList* services = (CPMEXServiceList*)Module1.@new(64u);
        *(int*)((int)services + 32) = 5;
        // Each pair is an id and the value expected at 32 after removing it: 7 keeps 5, 3 lowers
        // it to 3, and 0 leaves 3.
        foreach ((int id, int lowest) in new[] { (7, 5), (3, 3), (0, 3) })
        {
            ServicelistStru* entry = (ServicelistStru*)Module1.malloc(40u);
            entry->service_id = id;
            // Offsets 8 to 36 in steps of 4 are the entry's eight string slots, and each gets its
            // own CString holding "x".
            for (int offset = 8; offset <= 36; offset += 4)
            {
                ATL.CStringT* cs = (ATL.CStringT*)Module1.@new(4u);
                Set(cs, "x");
                *(ATL.CStringT**)((int)entry + offset) = cs;
            }
            Module1.CPtrList_AddTail(services, entry);
            Module1.PMEXServiceList_RemoveService(services, entry);
            Assert.Equal((0, lowest), (Module1.GetPtrListCount((CPtrList*)services), *(int*)((int)services + 32)));
        }
        Module1.delete(services);
    }
}
