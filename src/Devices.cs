// Devices, groups and messages: removal from their lists, the device view's refresh modes, the destructors and
// the constructors that a run needs. The layouts are described in src/DeviceTypes.cs.
namespace PageMaster;

internal partial class Module1
{
    // A new, empty CPtrList (or CStringList, the same 32-bit layout) on the heap; @new fills it with zeros.
    private static unsafe CPtrList* PtrListCreate()
    {
        return (CPtrList*)@new(28u);
    }

    // Empties and frees a list made by PtrListCreate; for a CStringList each element's CString is released.
    private static unsafe void PtrListDelete(CPtrList* list, bool strings)
    {
        while (IsPtrListEmpty(list) == 0)
        {
            void* data = CPtrList_RemoveHead(list);
            if (strings)
            {
                CString_Destroy((ATL.CStringT*)&data);
            }
        }
        delete(list);
    }

    // The device and group constructors take fresh zero-filled memory: empty strings and lists.
    internal static unsafe CDevice* DeviceCreate(CDevice* device, CDeviceList* list)
    {
        *(CDeviceList**)((int)device + 8) = list;
        *(CPtrList**)((int)device + 276) = PtrListCreate();
        return device;
    }

    internal static unsafe void DeviceDestruct(CDevice* device)
    {
        PtrListDelete(*(CPtrList**)((int)device + 276), false);
        CString_Destroy((ATL.CStringT*)((int)device + 4));
    }

    internal static unsafe CGroup* GroupCreate(CGroup* group)
    {
        for (int offset = 44; offset <= 56; offset += 4)
        {
            *(CPtrList**)((int)group + offset) = PtrListCreate();
        }
        return group;
    }

    internal static unsafe void GroupDestruct(CGroup* group)
    {
        // +44 and +48 hold GUID strings, +52 and +56 plain pointers that the group does not own.
        for (int offset = 44; offset <= 56; offset += 4)
        {
            PtrListDelete(*(CPtrList**)((int)group + offset), offset < 52);
        }
    }

    internal static unsafe void Message_Destruct(CMessage* message)
    {
        for (int offset = 104; offset <= 116; offset += 4)
        {
            CString_Destroy((ATL.CStringT*)((int)message + offset));
        }
    }

    /// <summary>
    /// Takes a device out of the list, out of every group that holds it and out of the view, then deletes it.
    /// A device that is not in the list is left alone.
    /// </summary>
    internal static unsafe void DeviceListRemoveDevice(CDeviceList* deviceList, CDevice* pDevice)
    {
        __POSITION* position = CPtrList_Find((CPtrList*)deviceList, pDevice, 0);
        if (position == null)
        {
            return;
        }
        CPtrList_RemoveAt((CPtrList*)deviceList, position);
        CPtrList* groups = *(CPtrList**)((int)pDevice + 276);
        while (IsPtrListEmpty(groups) == 0)
        {
            GroupRemoveDevice((CGroup*)CPtrList_RemoveHead(groups), pDevice);
        }
        ReportControlUpdateRow(DeviceViewControl(*(int*)((int)deviceList + 28)), pDevice, null);
        DeviceDelete(pDevice, 1u);
    }

    /// <summary>
    /// Takes a group out of the list, out of its devices and out of the groups that nest it, then deletes it.
    /// A group that is not in the list is left alone.
    /// </summary>
    internal static unsafe void GroupListRemoveGroup(CGroupList* groupList, CGroup* pGroup)
    {
        __POSITION* position = CPtrList_Find((CPtrList*)groupList, pGroup, 0);
        if (position == null)
        {
            return;
        }
        CPtrList_RemoveAt((CPtrList*)groupList, position);
        CPtrList* devices = *(CPtrList**)((int)pGroup + 52);
        while (IsPtrListEmpty(devices) == 0)
        {
            DeviceRemoveGroup((CDevice*)CPtrList_RemoveHead(devices), pGroup);
        }
        for (__POSITION* p = GetPtrListHead((CPtrList*)groupList); p != null;)
        {
            GroupRemoveGroup((CGroup*)*GetNextPtr((CPtrList*)groupList, &p), pGroup);
        }
        GroupDelete(pGroup, 1u);
    }

    private static unsafe CXTPReportControl* DeviceViewControl(int view)
    {
        return view != 0 ? *(CXTPReportControl**)view : null;
    }

    // The row of a report control that shows the data (a device or a queued call) takes the text, or goes where the
    // text is null, and the rows are shown again; a control without such a row is left alone.
    private static unsafe void ReportControlUpdateRow(CXTPReportControl* control, void* data, sbyte* text)
    {
        for (int i = 0; control != null && i < ReportControl_GetRecordCount(control); i++)
        {
            if (ReportControl_GetRecordData(control, i) == data)
            {
                if (text == null)
                {
                    ReportControl_RemoveRecordAt(control, i);
                }
                else
                {
                    ReportControl_SetRecordText(control, i, text);
                }
                ReportControl_Populate(control);
                return;
            }
        }
    }

    internal static unsafe CGroup* DeviceViewGetGroup(int view, int bLocal)
    {
        return view != 0 ? *(CGroup**)(view + (bLocal != 0 ? 4 : 8)) : null;
    }

    // Rebuilds the view's rows from a list of devices: all of them, or those whose name holds the filter.
    private static unsafe void DeviceViewRebuild(CDeviceList* deviceList, CPtrList* devices, ATL.CStringT* filter)
    {
        CXTPReportControl* control = DeviceViewControl(*(int*)((int)deviceList + 28));
        if (control == null)
        {
            return;
        }
        ReportControl_ResetContent(control);
        string text = Ansi(filter);
        for (__POSITION* p = devices != null ? GetPtrListHead(devices) : null; p != null;)
        {
            CDevice* device = (CDevice*)*GetNextPtr(devices, &p);
            sbyte* name = CString_GetString((ATL.CSimpleStringT*)((int)device + 4));
            if (Ansi(name).Contains(text))
            {
                ReportControl_AddRecord(control, device, name);
            }
        }
        ReportControl_Populate(control);
    }

    private static unsafe CPtrList* DeviceViewGroupDevices(CDeviceList* deviceList, int bLocal)
    {
        CGroup* group = DeviceListGetGroup(deviceList, bLocal);
        return group != null ? *(CPtrList**)((int)group + 52) : null;
    }

    internal static unsafe void DeviceListShowAll(CDeviceList* deviceList)
    {
        DeviceViewRebuild(deviceList, (CPtrList*)deviceList, null);
    }

    internal static unsafe void DeviceListShowFiltered(CDeviceList* deviceList, ATL.CStringT* csFilter)
    {
        DeviceViewRebuild(deviceList, (CPtrList*)deviceList, csFilter);
    }

    // Mode 4 shows the devices of the local group, mode 5 those of the global group.
    internal static unsafe void DeviceListShowLocalGroup(CDeviceList* deviceList)
    {
        DeviceViewRebuild(deviceList, DeviceViewGroupDevices(deviceList, 1), null);
    }

    internal static unsafe void DeviceListShowGlobalGroup(CDeviceList* deviceList)
    {
        DeviceViewRebuild(deviceList, DeviceViewGroupDevices(deviceList, 0), null);
    }

    // Refreshes the rows in place: each row's text is read again from its device.
    internal static unsafe void DeviceViewRefresh(int view)
    {
        CXTPReportControl* control = DeviceViewControl(view);
        if (control == null)
        {
            return;
        }
        for (int i = 0; i < ReportControl_GetRecordCount(control); i++)
        {
            ReportControl_SetRecordText(control, i, CString_GetString((ATL.CSimpleStringT*)((int)ReportControl_GetRecordData(control, i) + 4)));
        }
        ReportControl_Populate(control);
    }

    internal static unsafe void DeviceViewRefreshDevice(CDevice* pDevice)
    {
        CDeviceList* list = *(CDeviceList**)((int)pDevice + 8);
        ReportControlUpdateRow(list != null ? DeviceViewControl(*(int*)((int)list + 28)) : null, pDevice, CString_GetString((ATL.CSimpleStringT*)((int)pDevice + 4)));
    }
}
