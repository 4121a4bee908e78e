/*
 * Sends pages over SNPP with a bounded retry loop, and wraps list, string-conversion, COM
 * smart-pointer, VARIANT and BSTR helpers that work directly on fixed field offsets. The
 * ANSI-to-wide converter keeps its text pointer at offset 0 with a 128-character inline buffer at
 * offset 4; ConverterCreate, ConverterInit, ConvAllocMemory and ConverterDestroy switch that
 * pointer between the inline buffer and the heap. Device and group helpers keep each device's
 * group list and each group's device list in step, and the device-list change handlers pick a
 * redraw path from a view mode stored at offset 44. The remaining methods bind dialog controls to
 * member fields and enable or disable controls from checkbox values.
 */
namespace PageMaster;
internal partial class Module1
{
    /// <summary>
    /// Returns 1 as soon as one SnppSendPageOnce call succeeds and 0 otherwise, and logs one result
    /// per call except when it stops early on a missing handle or a failed reconnect.
    /// </summary>
    internal static unsafe int SnppSendPage(CPageEngineSNPP* engine, uint id, sbyte* pin, sbyte* message, int f2way, ATL.CStringT* return_address, ATL.CStringT* from_name, ATL.CStringT* from_address, CStringList* replies, int fdelivery_receipt, int final_part)
    {
        int attempt = 0;
        // A missing handle at entry is not repaired here, unlike inside the loop; the method
        // returns before it resets the status word or writes to the log.
        if (*(int*)((nint)engine + 36) == -1)
        {
            return 0;
        }
        *(int*)engine = 0;
        // The attempt limit is inclusive, so a value of 2 at offset 336 allows tries 0, 1 and 2,
        // three in all; the loop also ends early once a failed try leaves -1 in the status word.
        while (attempt <= *(int*)((nint)engine + 336) && *(int*)engine != -1)
        {
            // The handle can drop to -1 between tries, so each retry reconnects through SnppConnect first;
            // if that reconnect fails, the method returns 0 at once without logging.
            if (*(int*)((nint)engine + 36) == -1)
            {
                if (SnppConnect(engine) == 0)
                {
                    return 0;
                }
            }
            if (SnppSendPageOnce(engine, pin, message, f2way, return_address, from_name, from_address, replies, fdelivery_receipt) != 0)
            {
                // On success the log gets 0 as the status, not the engine's status word, together
                // with the value at 356 and the string at 352.
                LogFile_WritePageResult(*(int*)((nint)engine + 356), id, 0, (ATL.CStringT*)((nint)engine + 352), final_part);
                return 1;
            }
            attempt = attempt + 1;
        }
        // Reached after the tries run out or the status becomes -1; the engine's status word is
        // logged as the failure code.
        LogFile_WritePageResult(*(int*)((nint)engine + 356), id, *(int*)engine, (ATL.CStringT*)((nint)engine + 352), final_part);
        return 0;
    }

    internal static unsafe ATL.CStringT* StringListGetNext(CStringList* list, __POSITION** rPosition)
    {
        // The position value is the list node itself: its first word links to the next node and
        // its string sits at offset 8, so the caller's position moves forward and a null next
        // pointer ends the walk.
        CStringList.CNode* node = (CStringList.CNode*)*rPosition;
        if (node == null)
        {
            AfxThrowInvalidArgException();
        }
        *rPosition = *(__POSITION**)node;
        return (ATL.CStringT*)((nint)node + 8);
    }

    internal static unsafe __POSITION* StringListGetHeadPosition(CStringList* list)
    {
        // The head node pointer is read from offset 4 of the list; null means the list is empty.
        return *(__POSITION**)((nint)list + 4);
    }

    internal static unsafe void TapWait(CPageEngineTAP* engine, uint dwTimeout)
    {
        // Only the timeout is used; the engine is ignored and the calling thread blocks for
        // dwTimeout milliseconds.
        Sleep(dwTimeout);
    }

    internal static unsafe void** PtrListGetHead(CPtrList* list)
    {
        // The head node at offset 4 is dereferenced without a null test, so callers must first
        // check that the list is not empty, as DeviceListRemoveAll does with GetPtrListHead.
        return (void**)((nint)(*(void**)((nint)list + 4)) + 8);
    }

    internal static unsafe int WctpConnectWithRetries(CPageEngineWCTP* engine)
    {
        // The limit at offset 48 is inclusive, so a value of 3 allows up to four WctpConnect
        // calls; the first success returns 1.
        for (int attempt = 0; attempt <= *(int*)((nint)engine + 48); attempt++)
        {
            if (WctpConnect(engine) != 0)
            {
                return 1;
            }
        }
        return 0;
    }

    internal static unsafe char* ConverterGetString(ATL.CA2WEX* converter)
    {
        return *(char**)converter;
    }

    internal static unsafe void FreeConvBuffer(char* pBuff, char* pszFixedBuffer, int nFixedBufferLength)
    {
        // Only heap buffers are freed; when the pointer still equals the inline buffer nothing
        // happens, so the length argument is not needed.
        if (pBuff != pszFixedBuffer)
        {
            free(pBuff);
        }
    }

    internal static unsafe void ConverterDestroy(ATL.CA2WEX* converter)
    {
        // The inline buffer starts at offset 4 and holds 128 characters, the same figures that
        // ConverterCreate and ConverterInit pass in.
        FreeConvBuffer(*(char**)converter, (char*)((nint)converter + 4), 128);
    }

    internal static unsafe void ConvAllocMemory(char** ppBuff, int nLength, char* pszFixedBuffer, int nFixedBufferLength)
    {
        // Null pointers and a negative length raise an invalid-argument HRESULT before any memory
        // is touched.
        if (ppBuff == null)
        {
            ThrowHResult(-2147024809);
        }
        if (nLength < 0)
        {
            ThrowHResult(-2147024809);
        }
        if (pszFixedBuffer == null)
        {
            ThrowHResult(-2147024809);
        }
        // Four cases: heap to larger heap reallocates, heap to a size that fits frees the heap and
        // goes back inline, inline to a larger size allocates fresh zeroed memory, and inline to a
        // size that fits stays inline. For example, with 128 inline characters a 200-character
        // request allocates 200 wide chars, and a later 50-character request frees them and reuses
        // the inline buffer.
        if (*ppBuff != pszFixedBuffer)
        {
            if (nLength > nFixedBufferLength)
            {
                // The element size is 2 bytes, so nLength counts wide characters, not bytes.
                char* buffer = (char*)_recalloc(*ppBuff, (uint)nLength, 2u);
                if (buffer == null)
                {
                    ThrowHResult(E_OUTOFMEMORY);
                }
                *ppBuff = buffer;
            }
            else
            {
                // Freeing here means a shrinking call loses the old heap contents; the caller
                // converts again into the buffer afterwards.
                free(*ppBuff);
                *ppBuff = pszFixedBuffer;
            }
        }
        else if (nLength > nFixedBufferLength)
        {
            *ppBuff = (char*)calloc((uint)nLength, 2u);
        }
        else
        {
            *ppBuff = pszFixedBuffer;
        }
        // This final check covers the calloc branch, which has no check of its own.
        if (*ppBuff == null)
        {
            ThrowHResult(E_OUTOFMEMORY);
        }
    }

    internal static int HRESULT_FROM_WIN32(uint x)
    {
        // Zero and values that already look negative pass through unchanged; otherwise the low 16
        // bits are kept and the facility and failure bits are added, so 5 becomes 0x80070005,
        // which is -2147024891.
        if ((int)x <= 0)
        {
            return (int)x;
        }
        return (int)(x & 65535u | 458752u | 2147483648u);
    }

    internal static void ThrowLastWin32()
    {
        // GetLastError is read first, before any other call can replace the thread's last error.
        uint error = GetLastError();
        ThrowHResult(HRESULT_FROM_WIN32(error));
    }

    internal static unsafe void ConverterInit(ATL.CA2WEX* converter, sbyte* psz, uint nCodePage)
    {
        // A null source gives a null result pointer and no exception, so callers of
        // ConverterGetString must allow for null.
        if (psz == null)
        {
            *(char**)converter = null;
            return;
        }
        // The +1 includes the terminating zero in both the source length and the first buffer
        // size, so the converted text comes out terminated.
        int sourceLength = lstrlenA(psz) + 1;
        int length = sourceLength;
        ConvAllocMemory((char**)converter, length, (char*)((nint)converter + 4), 128);
        bool failed = MultiByteToWideChar(nCodePage, 0u, psz, sourceLength, *(char**)converter, length) == 0;
        // Only when the first conversion fails with error 122 does the code ask
        // MultiByteToWideChar for the exact length, grow the buffer and convert again; any other
        // failure, or a second failure, is thrown as an HRESULT.
        if (failed && GetLastError() == 122u)
        {
            length = MultiByteToWideChar(nCodePage, 0u, psz, sourceLength, null, 0);
            ConvAllocMemory((char**)converter, length, (char*)((nint)converter + 4), 128);
            failed = MultiByteToWideChar(nCodePage, 0u, psz, sourceLength, *(char**)converter, length) == 0;
        }
        if (failed)
        {
            ThrowLastWin32();
        }
    }

    internal static uint GetConversionCodePage()
    {
        // Always returns code page 3, which ConverterCreate passes to ConverterInit.
        return 3u;
    }

    internal static unsafe ATL.CA2WEX* ConverterCreate(ATL.CA2WEX* converter, sbyte* psz)
    {
        *(char**)converter = (char*)((nint)converter + 4);
        ConverterInit(converter, psz, GetConversionCodePage());
        return converter;
    }

    internal static unsafe CRuntimeClass* CPSinkGetBaseClass()
    {
        return RuntimeClassCCmdTarget();
    }

    internal static unsafe void CPSinkOnFinalRelease(CCPSink* sink)
    {
        CCmdTarget_OnFinalRelease((CCmdTarget*)sink);
    }

    internal static unsafe AFX_MSGMAP* CPSinkGetMessageMap(CCPSink* sink)
    {
        return CPSinkGetThisMessageMap();
    }

    /// <summary>
    /// This handler and the next two have empty bodies, so these sink events have no effect.
    /// </summary>
    internal static unsafe void CPSinkOnDownloadStart(CCPSink* sink, sbyte* ExpectedFileNamePath)
    {
    }

    internal static unsafe void CPSinkOnDownloadEnd(CCPSink* sink, sbyte* ExpectedFileNamePath, char** ActualFileNamePath)
    {
    }

    internal static unsafe void CPSinkInfoFinished(CCPSink* sink, sbyte* AuthRequestCode, short CheckPointConnectionDetected, char** SerialNumber, short* RequestActivateMethod, short* UseProxy, short* UseProxyAuth, char** ProxyServerName, short* ProxyServerPort, char** ProxyServerUserName, char** ProxyServerPassword)
    {
    }

    internal static unsafe CRuntimeClass* CPSinkGetThisClass()
    {
        return RuntimeClassCCPSink();
    }

    internal static unsafe AFX_MSGMAP* CtrlFindGetMessageMap(CCtrlFind* find)
    {
        return CtrlFindGetThisMessageMap();
    }

    internal static unsafe void CtrlFindOnChar(CCtrlFind* find, uint nChar, uint nRepCnt, uint nFlags)
    {
        // The character arguments are dropped; WndOnChar only runs default processing of the
        // current window message.
        WndOnChar((CWnd*)find, nChar, nRepCnt, nFlags);
    }

    internal static unsafe void WndOnChar(CWnd* window, uint nChar, uint nRepCnt, uint nFlags)
    {
        CWnd_Default(window);
    }

    internal static unsafe void CtrlToolbarEditOnChange(CCtrlToolbarEdit* edit)
    {
        // The message is posted, not sent, so the main window handles it after this change handler
        // returns.
        PostMessageA(g_hMainWindow, 273u, 50389284u, 0);
    }

    internal static unsafe void DeviceFreePagerBlob(CDevice* device, PagerBlob* pBlob)
    {
        if (pBlob != null)
        {
            // Offsets 0 through 52 in steps of 4 cover 14 string pointer slots; null slots are
            // skipped, then the blob itself is deleted. A null blob does nothing.
            for (int offset = 0; offset <= 52; offset += 4)
            {
                ATL.CStringT* text = *(ATL.CStringT**)((nint)pBlob + offset);
                if (text != null)
                {
                    DeleteString(text, 1u);
                }
            }
            delete(pBlob);
        }
    }

    internal static unsafe void DeviceAddGroup(CDevice* device, CGroup* pGroup)
    {
        // A group already in the list at offset 276 is not added twice, and the flag at offset 320
        // is set only when the list really changes.
        if (CPtrList_Find(*(CPtrList**)((nint)device + 276), pGroup, 0) == null)
        {
            CPtrList_AddTail(*(CPtrList**)((nint)device + 276), pGroup);
            *(int*)((nint)device + 320) = 1;
        }
    }

    internal static unsafe void DeviceRemoveGroup(CDevice* device, CGroup* pGroup)
    {
        // Removing a group that is not in the list does nothing and leaves the flag at offset 320
        // unchanged.
        __POSITION* position = CPtrList_Find(*(CPtrList**)((nint)device + 276), pGroup, 0);
        if (position != null)
        {
            CPtrList_RemoveAt(*(CPtrList**)((nint)device + 276), position);
            *(int*)((nint)device + 320) = 1;
        }
    }

    internal static unsafe System.Guid DeviceToManagedGuid(CDevice* device, _GUID* guid)
    {
        // The 16 bytes are read as one 32-bit value, two 16-bit values and eight single bytes, the
        // layout the System.Guid constructor takes; the device argument is not used.
        return new System.Guid(*(uint*)guid, *(ushort*)((nint)guid + 4), *(ushort*)((nint)guid + 6), *(byte*)((nint)guid + 8), *(byte*)((nint)guid + 9), *(byte*)((nint)guid + 10), *(byte*)((nint)guid + 11), *(byte*)((nint)guid + 12), *(byte*)((nint)guid + 13), *(byte*)((nint)guid + 14), *(byte*)((nint)guid + 15));
    }

    internal static unsafe FieldPtr* FieldPtrCreate(FieldPtr* fieldPtr, Field* pInterface, bool fAddRef)
    {
        *(Field**)fieldPtr = pInterface;
        if (fAddRef)
        {
            // With fAddRef false the wrapper takes over a reference the caller already holds, and
            // FieldPtrDestroy will release it.
            FieldPtr_AddRef(fieldPtr);
        }
        return fieldPtr;
    }

    internal static unsafe void FieldPtrDestroy(FieldPtr* fieldPtr)
    {
        FieldPtr_Release(fieldPtr);
    }

    internal static unsafe Field* FieldPtrArrow(FieldPtr* fieldPtr)
    {
        if (*(Field**)fieldPtr == null)
        {
            // A null interface raises a COM error instead of handing null back to the caller.
            _com_issue_error(-2147467261);
        }
        return *(Field**)fieldPtr;
    }

    internal static unsafe _Recordset* RecordsetPtrArrow(_RecordsetPtr* recordsetPtr)
    {
        if (*(_Recordset**)recordsetPtr == null)
        {
            _com_issue_error(-2147467261);
        }
        return *(_Recordset**)recordsetPtr;
    }

    internal static unsafe FieldsPtr* FieldsPtrCreate(FieldsPtr* fieldsPtr, Fields* pInterface, bool fAddRef)
    {
        *(Fields**)fieldsPtr = pInterface;
        if (fAddRef)
        {
            FieldsPtr_AddRef(fieldsPtr);
        }
        return fieldsPtr;
    }

    internal static unsafe void FieldsPtrDestroy(FieldsPtr* fieldsPtr)
    {
        FieldsPtr_Release(fieldsPtr);
    }

    internal static unsafe Fields* FieldsPtrArrow(FieldsPtr* fieldsPtr)
    {
        if (*(Fields**)fieldsPtr == null)
        {
            _com_issue_error(-2147467261);
        }
        return *(Fields**)fieldsPtr;
    }

    internal static unsafe int IsEqualGuid(_GUID* guidOne, _GUID* guidOther)
    {
        // CompareGuids returns 0 for a match, and this turns that into 1 for equal and 0
        // otherwise.
        if (CompareGuids(guidOne, guidOther) == 0)
        {
            return 1;
        }
        return 0;
    }

    internal static unsafe sbyte* AfxGetAppName()
    {
        // The application name pointer is read from offset 16 of the MFC module state.
        return *(sbyte**)((nint)AfxGetModuleState() + 16);
    }

    internal static unsafe int MessageBox(HWND__* hWnd, sbyte* lpText, sbyte* lpCaption, uint uType)
    {
        return MessageBoxA(hWnd, lpText, lpCaption, uType);
    }

    /// <summary>
    /// The type tag is set to 8 and the converted BSTR is stored at offset 8, so this variant owns
    /// a new string that VariantDestroy will clear.
    /// </summary>
    internal static unsafe _variant_t* VariantCreate(_variant_t* variant, sbyte* pSrc)
    {
        *(short*)variant = 8;
        *(char**)((nint)variant + 8) = ConvertStringToBSTR(pSrc);
        return variant;
    }

    internal static unsafe _variant_t* VariantAssign(_variant_t* variant, _variant_t* varSrc)
    {
        // A failed VariantCopy is raised as a COM error by CheckHResult, not returned.
        CheckHResult(VariantCopy((tagVARIANT*)variant, (tagVARIANT*)varSrc));
        return variant;
    }

    internal static unsafe _variant_t* VariantCreate(_variant_t* variant)
    {
        VariantInit((tagVARIANT*)variant);
        return variant;
    }

    internal static unsafe void VariantDestroy(_variant_t* variant)
    {
        VariantClear((tagVARIANT*)variant);
    }

    internal static void CheckHResult(int hr)
    {
        if (hr < 0)
        {
            _com_issue_error(hr);
        }
    }

    internal static unsafe _variant_t* VariantCreate(_variant_t* variant, tagVARIANT* varSrc, bool fCopy)
    {
        if (fCopy)
        {
            VariantInit((tagVARIANT*)variant);
            CheckHResult(VariantCopy((tagVARIANT*)variant, varSrc));
        }
        else
        {
            // Without copying, all 16 bytes are moved and the source's type tag is set to 0, so
            // the value belongs only to the destination and clearing the source later releases
            // nothing.
            memcpy_s(variant, 16u, varSrc, 16u);
            *(short*)varSrc = 0;
        }
        return variant;
    }

    internal static unsafe System.Guid DeviceListToManagedGuid(CDeviceList* deviceList, _GUID* guid)
    {
        return new System.Guid(*(uint*)guid, *(ushort*)((nint)guid + 4), *(ushort*)((nint)guid + 6), *(byte*)((nint)guid + 8), *(byte*)((nint)guid + 9), *(byte*)((nint)guid + 10), *(byte*)((nint)guid + 11), *(byte*)((nint)guid + 12), *(byte*)((nint)guid + 13), *(byte*)((nint)guid + 14), *(byte*)((nint)guid + 15));
    }

    internal static unsafe void DeviceListAddDeviceToGroup(CDeviceList* deviceList, CDevice* pDevice, CGroup* pGroup)
    {
        // Both sides are updated so the device's group list and the group's device list stay
        // consistent; the deviceList argument is not used.
        DeviceAddGroup(pDevice, pGroup);
        GroupAddDevice(pGroup, pDevice);
    }

    internal static unsafe void DeviceListRemoveDeviceFromGroup(CDeviceList* deviceList, CDevice* pDevice, CGroup* pGroup)
    {
        DeviceRemoveGroup(pDevice, pGroup);
        GroupRemoveDevice(pGroup, pDevice);
    }

    internal static unsafe void* DeviceDelete(CDevice* device, uint flags)
    {
        // The destructor always runs; bit 1 of flags also frees the memory, and the original
        // pointer is returned either way.
        DeviceDestruct(device);
        if ((flags & 1u) != 0u)
        {
            delete(device);
        }
        return device;
    }

    internal static unsafe void DeviceListRemoveAll(CDeviceList* deviceList)
    {
        // Each pass removes the current head through DeviceListRemoveDevice, so the loop ends only if DeviceListRemoveDevice takes that
        // device out of the list; otherwise it would never finish.
        while (GetPtrListHead((CPtrList*)deviceList) != null)
        {
            DeviceListRemoveDevice(deviceList, (CDevice*)*PtrListGetHead((CPtrList*)deviceList));
        }
    }

    internal static unsafe void* GroupDelete(CGroup* group, uint flags)
    {
        GroupDestruct(group);
        if ((flags & 1u) != 0u)
        {
            delete(group);
        }
        return group;
    }

    internal static unsafe void DeviceListOnChanged(CDeviceList* deviceList)
    {
        // The mode at offset 44 chooses the redraw: 0 shows all, 1 applies the filter string at
        // offset 52, 2 and 3 only refresh the view named at offset 28, and 4 and 5 rebuild a group
        // view; other values do nothing.
        switch (*(int*)((nint)deviceList + 44))
        {
            case 0:
                DeviceListShowAll(deviceList);
                *(int*)((nint)deviceList + 36) = 0;
                break;
            case 1:
                DeviceListShowFiltered(deviceList, (ATL.CStringT*)((nint)deviceList + 52));
                *(int*)((nint)deviceList + 36) = 0;
                break;
            case 2:
                DeviceViewRefresh(*(int*)((nint)deviceList + 28));
                break;
            case 3:
                DeviceViewRefresh(*(int*)((nint)deviceList + 28));
                break;
            case 4:
                // A nonzero value at offset 36 skips the local-group rebuild, and this case does
                // not clear it, unlike cases 0, 1 and 5.
                if (*(int*)((nint)deviceList + 36) == 0)
                {
                    DeviceListShowLocalGroup(deviceList);
                }
                DeviceViewRefresh(*(int*)((nint)deviceList + 28));
                break;
            case 5:
                // The global-group rebuild is skipped while offset 36 is nonzero, and the value is
                // cleared afterwards either way.
                if (*(int*)((nint)deviceList + 36) == 0)
                {
                    DeviceListShowGlobalGroup(deviceList);
                }
                DeviceViewRefresh(*(int*)((nint)deviceList + 28));
                *(int*)((nint)deviceList + 36) = 0;
                break;
        }
    }

    internal static unsafe void DeviceListOnDeviceChanged(CDeviceList* deviceList, CDevice* pDevice)
    {
        switch (*(int*)((nint)deviceList + 44))
        {
            case 0:
                DeviceListShowAll(deviceList);
                *(int*)((nint)deviceList + 36) = 0;
                break;
            case 1:
                DeviceListShowFiltered(deviceList, (ATL.CStringT*)((nint)deviceList + 52));
                *(int*)((nint)deviceList + 36) = 0;
                break;
            case 2:
                DeviceViewRefresh(*(int*)((nint)deviceList + 28));
                break;
            case 3:
                DeviceViewRefresh(*(int*)((nint)deviceList + 28));
                break;
            case 4:
                if (*(int*)((nint)deviceList + 36) == 0)
                {
                    DeviceListShowLocalGroup(deviceList);
                }
                DeviceViewRefresh(*(int*)((nint)deviceList + 28));
                break;
            case 5:
                // Unlike DeviceListOnChanged, mode 5 here refreshes only the changed device
                // instead of rebuilding the global group.
                DeviceViewRefreshDevice(pDevice);
                *(int*)((nint)deviceList + 36) = 0;
                break;
        }
    }

    internal static unsafe CGroup* DeviceListGetGroup(CDeviceList* deviceList, int bLocal)
    {
        // Group lookup is handed to the view identified by the value at offset 28.
        return DeviceViewGetGroup(*(int*)((nint)deviceList + 28), bLocal);
    }

    internal static unsafe _ConnectionPtr* ConnectionPtrCreate(_ConnectionPtr* connectionPtr, sbyte* str, IUnknown* pOuter, uint dwClsContext)
    {
        *(_Connection**)connectionPtr = null;
        // The pointer is nulled first, so a failed creation leaves null; an E_NOINTERFACE failure
        // is not raised, which can leave null for ConnectionPtrArrow to report later.
        int hr = ConnectionPtr_CreateInstance(connectionPtr, str, pOuter, dwClsContext);
        if (hr < 0 && hr != E_NOINTERFACE)
        {
            _com_issue_error(hr);
        }
        return connectionPtr;
    }

    internal static unsafe void ConnectionPtrDestroy(_ConnectionPtr* connectionPtr)
    {
        ConnectionPtr_Release(connectionPtr);
    }

    internal static unsafe _Connection* ConnectionPtrGet(_ConnectionPtr* connectionPtr)
    {
        return *(_Connection**)connectionPtr;
    }

    internal static unsafe _Connection* ConnectionPtrArrow(_ConnectionPtr* connectionPtr)
    {
        if (*(_Connection**)connectionPtr == null)
        {
            _com_issue_error(-2147467261);
        }
        return *(_Connection**)connectionPtr;
    }

    internal static unsafe _RecordsetPtr* RecordsetPtrCreate(_RecordsetPtr* recordsetPtr, sbyte* str, IUnknown* pOuter, uint dwClsContext)
    {
        *(_Recordset**)recordsetPtr = null;
        // Same rule as ConnectionPtrCreate: E_NOINTERFACE leaves a null pointer silently, and
        // other failures are raised.
        int hr = RecordsetPtr_CreateInstance(recordsetPtr, str, pOuter, dwClsContext);
        if (hr < 0 && hr != E_NOINTERFACE)
        {
            _com_issue_error(hr);
        }
        return recordsetPtr;
    }

    internal static unsafe void RecordsetPtrDestroy(_RecordsetPtr* recordsetPtr)
    {
        RecordsetPtr_Release(recordsetPtr);
    }

    internal static unsafe _GUID* ConnectionPtrGetIid()
    {
        return UuidOfConnection();
    }

    internal static unsafe _GUID* RecordsetPtrGetIid()
    {
        return UuidOfRecordset();
    }

    internal static unsafe void _freea(void* _Memory)
    {
        if (_Memory != null)
        {
            // The header begins 8 bytes before the user pointer, matching _MarkAllocaS; only
            // blocks tagged with marker 56797 are freed, and any other marker leaves the memory
            // alone.
            _Memory = (void*)((nint)_Memory - 8);
            uint marker = *(uint*)_Memory;
            if (marker == 56797u)
            {
                free(_Memory);
            }
        }
    }

    internal static unsafe void* _MarkAllocaS(void* _Ptr, uint _Marker)
    {
        if (_Ptr != null)
        {
            *(uint*)_Ptr = _Marker;
            // The marker goes in the first word and the caller gets the address 8 bytes later, so
            // a block at 0x1000 is handed out as 0x1008 and _freea steps back to 0x1000.
            _Ptr = (void*)((nint)_Ptr + 8);
        }
        return _Ptr;
    }

    internal static unsafe void** PtrListGetAt(CPtrList* list, __POSITION* position)
    {
        CPtrList.CNode* node = (CPtrList.CNode*)position;
        if (node == null)
        {
            AfxThrowInvalidArgException();
        }
        // The list's element slot is at offset 8 in the node, so the caller can read or overwrite
        // the stored pointer; a null position throws.
        return (void**)((nint)node + 8);
    }

    internal static unsafe int WordArrayAdd(CWordArray* array, ushort newElement)
    {
        int index = *(int*)((nint)array + 8);
        // The current size at offset 8 is used as the index, so SetAtGrow appends; with 3 elements
        // the new one goes to index 3 and 3 is returned.
        CWordArray_SetAtGrow(array, index, newElement);
        return index;
    }

    internal static unsafe void ExceptionDelete(CException* exception)
    {
        CException_Delete((CObject*)exception);
    }

    internal static unsafe uint BstrDataAddRef(_bstr_t.Data_t* data)
    {
        // The count at offset 8 is raised atomically, but the value returned is a separate read
        // made afterwards.
        InterlockedIncrement((int*)((nint)data + 8));
        return *(uint*)((nint)data + 8);
    }

    internal static unsafe void BstrAddRef(_bstr_t* bstr)
    {
        if (*(_bstr_t.Data_t**)bstr != null)
        {
            BstrDataAddRef(*(_bstr_t.Data_t**)bstr);
        }
    }

    internal static unsafe _bstr_t* BstrCopy(_bstr_t* bstr, _bstr_t* s)
    {
        *(_bstr_t.Data_t**)bstr = *(_bstr_t.Data_t**)s;
        // Both wrappers then share one data block, and the count goes up only when that block is
        // not null.
        BstrAddRef(bstr);
        return bstr;
    }

    internal static unsafe sbyte* BstrDataGetString(_bstr_t.Data_t* data)
    {
        // The narrow string at offset 4 is built once on first request and cached, so later calls
        // return the same pointer.
        if (*(sbyte**)((nint)data + 4) == null)
        {
            *(sbyte**)((nint)data + 4) = ConvertBSTRToString(*(char**)data);
        }
        return *(sbyte**)((nint)data + 4);
    }

    internal static unsafe int ComErrorGetHResult(_com_error* error)
    {
        return *(int*)((nint)error + 4);
    }

    internal static unsafe _bstr_t.Data_t* BstrDataCreate(_bstr_t.Data_t* data, char* s)
    {
        *(sbyte**)((nint)data + 4) = null;
        *(int*)((nint)data + 8) = 1;
        *(char**)data = SysAllocString(s);
        // A null source legitimately gives a null BSTR, so only a null result for non-null input
        // counts as out of memory.
        if (*(char**)data == null && s != null)
        {
            _com_issue_error(E_OUTOFMEMORY);
        }
        return data;
    }

    internal static unsafe _bstr_t.Data_t* BstrDataCreate(_bstr_t.Data_t* data, char* bstr, bool fCopy)
    {
        *(sbyte**)((nint)data + 4) = null;
        *(int*)((nint)data + 8) = 1;
        // Copying uses the byte length, so the whole BSTR is duplicated even if it contains zeros;
        // otherwise the given BSTR is stored as is and becomes owned by this block. The reference
        // count starts at 1 in both cases.
        if (fCopy && bstr != null)
        {
            *(char**)data = SysAllocStringByteLen((sbyte*)bstr, SysStringByteLen(bstr));
            if (*(char**)data == null)
            {
                _com_issue_error(E_OUTOFMEMORY);
            }
        }
        else
        {
            *(char**)data = bstr;
        }
        return data;
    }

    internal static unsafe CRuntimeClass* AboutBoxGetBaseClass()
    {
        return RuntimeClassCDialog();
    }

    internal static unsafe void AboutBoxDoDataExchange(CDlgAboutBox* dialog, CDataExchange* pDX)
    {
        // The base exchange runs first, then three controls are bound to the members at 116, 200
        // and 284.
        DoDataExchange((CWnd*)dialog, pDX);
        DDX_Control(pDX, 1039, (CWnd*)((nint)dialog + 116));
        DDX_Control(pDX, 1038, (CWnd*)((nint)dialog + 200));
        DDX_Control(pDX, 1040, (CWnd*)((nint)dialog + 284));
    }

    internal static unsafe AFX_MSGMAP* AboutBoxGetMessageMap(CDlgAboutBox* dialog)
    {
        return AboutBoxGetThisMessageMap();
    }

    internal static unsafe int DialogCreate(CDialog* dialog, uint nIDTemplate, CWnd* pParentWnd)
    {
        return CDialog_Create(dialog, (ushort)nIDTemplate, pParentWnd);
    }

    internal static unsafe HBRUSH__* BrushGetSafeHandle(CBrush* brush)
    {
        if (brush == null)
        {
            return null;
        }
        return *(HBRUSH__**)((nint)brush + 4);
    }

    internal static unsafe CRuntimeClass* ActivateViaInternetGetBaseClass()
    {
        return RuntimeClassCDialog();
    }

    internal static unsafe void ActivateViaInternetDoDataExchange(CDlgActivateViaInternet* b, CDataExchange* pDX)
    {
        DoDataExchange((CWnd*)b, pDX);
        // Several control IDs are bound twice, once to a value member and once to a control
        // member, so the value and the window object refer to the same control.
        DDX_Text(pDX, 1028, (ATL.CStringT*)((nint)b + 116));
        DDX_Check(pDX, 1033, (int*)((nint)b + 120));
        DDX_Text(pDX, 1037, (ATL.CStringT*)((nint)b + 124));
        DDX_Control(pDX, 1037, (CWnd*)((nint)b + 128));
        DDX_Text(pDX, 1038, (int*)((nint)b + 212));
        DDX_Control(pDX, 1038, (CWnd*)((nint)b + 216));
        DDX_Check(pDX, 1034, (int*)((nint)b + 300));
        DDX_Text(pDX, 1039, (ATL.CStringT*)((nint)b + 304));
        DDX_Text(pDX, 1093, (ATL.CStringT*)((nint)b + 308));
        DDX_Control(pDX, 1034, (CWnd*)((nint)b + 312));
        DDX_Control(pDX, 1039, (CWnd*)((nint)b + 396));
        DDX_Control(pDX, 1093, (CWnd*)((nint)b + 480));
    }

    internal static unsafe AFX_MSGMAP* ActivateViaInternetGetMessageMap(CDlgActivateViaInternet* b)
    {
        return fwg();
    }

    internal static unsafe void ActivateViaInternetOnProxyUsedChanged(CDlgActivateViaInternet* b)
    {
        // UpdateData(1) first copies the checkbox states into the members at 120 and 300, so the
        // enabling below uses what is on screen.
        CWnd_UpdateData((CWnd*)b, 1);
        CWnd_EnableWindow((CWnd*)((nint)b + 128), *(int*)((nint)b + 120));
        CWnd_EnableWindow((CWnd*)((nint)b + 216), *(int*)((nint)b + 120));
        CWnd_EnableWindow((CWnd*)((nint)b + 312), *(int*)((nint)b + 120));
        // These two controls need both values, combined with bitwise AND; with checkbox values 0
        // and 1 that means both boxes checked.
        CWnd_EnableWindow((CWnd*)((nint)b + 396), *(int*)((nint)b + 120) & *(int*)((nint)b + 300));
        CWnd_EnableWindow((CWnd*)((nint)b + 480), *(int*)((nint)b + 120) & *(int*)((nint)b + 300));
    }

    internal static unsafe int ActivateViaInternetOnInitDialog(CDlgActivateViaInternet* b)
    {
        // Both change handlers run once at start-up so the enabled state matches the initial check
        // values; returning 1 lets the dialog set the default focus.
        CDialog_OnInitDialog((CDialog*)b);
        ActivateViaInternetOnProxyUsedChanged(b);
        ActivateViaInternetOnProxyAuthChanged(b);
        return 1;
    }

    internal static unsafe void ActivateViaInternetOnProxyAuthChanged(CDlgActivateViaInternet* b)
    {
        // Same steps as ActivateViaInternetOnProxyUsedChanged, so either checkbox recomputes every
        // dependent control.
        CWnd_UpdateData((CWnd*)b, 1);
        CWnd_EnableWindow((CWnd*)((nint)b + 128), *(int*)((nint)b + 120));
        CWnd_EnableWindow((CWnd*)((nint)b + 216), *(int*)((nint)b + 120));
        CWnd_EnableWindow((CWnd*)((nint)b + 312), *(int*)((nint)b + 120));
        CWnd_EnableWindow((CWnd*)((nint)b + 396), *(int*)((nint)b + 120) & *(int*)((nint)b + 300));
        CWnd_EnableWindow((CWnd*)((nint)b + 480), *(int*)((nint)b + 120) & *(int*)((nint)b + 300));
    }

    internal static unsafe CRuntimeClass* ActivateViaPhoneGetBaseClass()
    {
        return RuntimeClassCDialog();
    }

    internal static unsafe void ActivateViaPhoneDoDataExchange(CDlgActivateViaPhone* b, CDataExchange* pDX)
    {
        DoDataExchange((CWnd*)b, pDX);
        DDX_Text(pDX, 1009, (ATL.CStringT*)((nint)b + 116));
        DDX_Radio(pDX, 1094, (int*)((nint)b + 120));
        DDX_Text(pDX, 1028, (ATL.CStringT*)((nint)b + 124));
        DDX_Text(pDX, 1010, (ATL.CStringT*)((nint)b + 128));
    }

    internal static unsafe AFX_MSGMAP* ActivateViaPhoneGetMessageMap(CDlgActivateViaPhone* b)
    {
        return fwv();
    }

    internal static unsafe int ActivateViaPhoneOnInitDialog(CDlgActivateViaPhone* b)
    {
        CDialog_OnInitDialog((CDialog*)b);
        // After the call on b the int at offset 140 is cleared, then 1 is returned.
        fww(b);
        *(int*)((nint)b + 140) = 0;
        return 1;
    }

    internal static unsafe iv* ProtectorPtrCreate(iv* b)
    {
        *(ISSCProtector**)b = null;
        return b;
    }

    internal static unsafe iv* ProtectorPtrCopy(iv* b, iv* cp)
    {
        return fxd(b, *(ISSCProtector**)cp);
    }

    internal static unsafe void ProtectorPtrDestroy(iv* b)
    {
        fxe(b);
    }

    internal static unsafe ISSCProtector* ProtectorPtrArrow(iv* b)
    {
        if (*(ISSCProtector**)b == null)
        {
            // A null protector interface raises a COM error instead of returning null.
            _com_issue_error(-2147467261);
        }
        return *(ISSCProtector**)b;
    }

    internal static unsafe int WndMessageBox(CWnd* window, sbyte* lpszText, sbyte* lpszCaption, uint nType)
    {
        return CWnd_MessageBox(window, lpszText, lpszCaption, nType);
    }

    internal static unsafe CRuntimeClass* AddServerGetBaseClass()
    {
        return RuntimeClassCDialog();
    }

    internal static unsafe void AddServerDoDataExchange(CDlgAddServer* dialog, CDataExchange* pDX)
    {
        DoDataExchange((CWnd*)dialog, pDX);
        DDX_Text(pDX, 1028, (ATL.CStringT*)((nint)dialog + 116));
        DDX_Control(pDX, 1028, (CWnd*)((nint)dialog + 120));
    }

    internal static unsafe AFX_MSGMAP* AddServerGetMessageMap(CDlgAddServer* dialog)
    {
        return AddServerGetThisMessageMap();
    }

    internal static unsafe int AddServerOnInitDialog(CDlgAddServer* dialog)
    {
        CDialog_OnInitDialog((CDialog*)dialog);
        // Data is pulled from the controls into the member at 116 before focus moves to the edit
        // control at 120.
        CWnd_UpdateData((CWnd*)dialog, 1);
        CWnd_SetFocus((CWnd*)((nint)dialog + 120));
        // Returning 0 tells MFC that focus was already set here, so it does not move focus to the
        // first control.
        return 0;
    }

    internal static unsafe CRuntimeClass* CallCompleteGetBaseClass()
    {
        return RuntimeClassCDialog();
    }

    internal static unsafe void CallCompleteDoDataExchange(CDlgCallComplete* dialog, CDataExchange* pDX)
    {
        DoDataExchange((CWnd*)dialog, pDX);
        DDX_Text(pDX, 1038, (ATL.CStringT*)((nint)dialog + 116));
        DDX_Text(pDX, 1028, (ATL.CStringT*)((nint)dialog + 120));
    }

    internal static unsafe AFX_MSGMAP* CallCompleteGetMessageMap(CDlgCallComplete* dialog)
    {
        return CallCompleteGetThisMessageMap();
    }

    internal static unsafe CRuntimeClass* CCPropertiesGetBaseClass()
    {
        return RuntimeClassCDialog();
    }

    internal static unsafe void CCPropertiesDoDataExchange(CDlgCCProperties* dialog, CDataExchange* pDX)
    {
        DoDataExchange((CWnd*)dialog, pDX);
        DDX_Control(pDX, 1011, (CWnd*)((nint)dialog + 136));
    }

    internal static unsafe AFX_MSGMAP* CCPropertiesGetMessageMap(CDlgCCProperties* dialog)
    {
        return CCPropertiesGetThisMessageMap();
    }

    internal static unsafe bool ReplaceIconFunctionIsNull(CComCtlWrapper.ImageList_ReplaceIcon_Type* function)
    {
        // True while the stored function pointer is still unset.
        return *(void**)function == null;
    }

    internal static unsafe HINSTANCE__* DllWrapperGetModule(CDllIsolationWrapperBase* wrapper)
    {
        // The module handle at offset 4 is cached; an already loaded module named by the string at
        // 12 is reused, and only if none is found is it loaded and the byte at 8 set to whether
        // that load succeeded.
        if (*(HINSTANCE__**)((nint)wrapper + 4) == null)
        {
            *(HINSTANCE__**)((nint)wrapper + 4) = GetModuleHandleA(CString_GetString((ATL.CSimpleStringT*)((nint)wrapper + 12)));
            if (*(HINSTANCE__**)((nint)wrapper + 4) == null)
            {
                *(HINSTANCE__**)((nint)wrapper + 4) = LoadLibraryA(CString_GetString((ATL.CSimpleStringT*)((nint)wrapper + 12)));
                *(sbyte*)((nint)wrapper + 8) = (sbyte)(*(HINSTANCE__**)((nint)wrapper + 4) != null ? 1 : 0);
            }
        }
        return *(HINSTANCE__**)((nint)wrapper + 4);
    }

    internal static unsafe int ImageListAddIcon(CImageList* imageList, HICON__* hIcon)
    {
        // Passing -1 as the index makes ReplaceIcon append the icon; the result is the new index,
        // or -1 on failure.
        return AfxImageList_ReplaceIcon(*(int*)((nint)imageList + 4), -1, hIcon);
    }

    internal static unsafe HICON__* WinAppLoadIcon(CWinApp* app, uint nIDResource)
    {
        // The resource handle is looked up for resource type 14 under the same ID, then the icon
        // is loaded from that module by integer ID.
        return LoadIconA(AfxFindResourceHandle((ushort)nIDResource, 14), (ushort)nIDResource);
    }
}
