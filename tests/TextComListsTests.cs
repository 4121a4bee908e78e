/*
 * Checks Module1's wrappers for ATL, MFC and COM helpers with one group per test. The groups are
 * ANSI and wide string conversion and CString comparison, the converter's inline and heap buffers,
 * shared _bstr_t data, _variant_t copy and move, COM smart pointers and HRESULT exceptions, client
 * and factory counts, overflow-checked arithmetic and the safe-alloca list, COleDateTime to
 * SYSTEMTIME, and MFC lists and word arrays. Objects come from M.@new at fixed sizes and are
 * inspected at raw offsets tied to the layouts the wrappers use.
 */
using System;
using System.Runtime.InteropServices;
using PageMaster;
using Xunit;
using M = PageMaster.Module1;

namespace PageMaster.Tests;

// Text conversion, COM values and errors, safe arithmetic/memory/time, MFC lists.
public unsafe class TextComListsTests
{
    /// <summary>
    /// Reads the string pointer that a VARIANT holding a BSTR keeps at byte 8.
    /// </summary>
    private static char* Bstr(_variant_t* v) => *(char**)((byte*)v + 8);

    private static ATL.CStringT* CString(sbyte* text) => M.CString_Assign((ATL.CStringT*)M.@new(4u), text);

    [Fact]
    public void AccentedAnsiGoesToBstrAndBackUnchanged()
    {
        ATL.CStringT* source = CString(M.Ansi("C\u00C7\u00E0\u00E9\u00F1\u00FC\u00FF!"));
        ATL.CStringT* back = CString(null);
        char* bstr;
        M.StringToBstr(null, source, &bstr);
        // The BSTR is compared with the managed string, so the round trip holds only where the
        // ANSI code page has these characters.
        Assert.Equal("C\u00C7\u00E0\u00E9\u00F1\u00FC\u00FF!", new string(bstr));
        M.BstrToString(null, &bstr, back);
        Assert.True(M.StringEqual(source, back));
        // Compares against the raw character pointer of source rather than the CString object.
        Assert.False(M.StringNotEqual(back, M.CString_GetString((ATL.CSimpleStringT*)source)));
    }

    [Fact]
    public void StringGreaterIsStrict()
    {
        ATL.CStringT* b = CString(M.Ansi("b"));
        // StringGreater is true only for a strictly smaller argument, so equal text and "c" both
        // give false.
        Assert.True(M.StringGreater(b, M.Ansi("a")));
        Assert.False(M.StringGreater(b, M.Ansi("b")));
        Assert.False(M.StringGreater(b, CString(M.Ansi("c"))));
    }

    [Fact]
    public void ConverterKeepsShortTextInItsBufferLongTextOnTheHeapAndThrowsOnAFailure()
    {
        // Allocates 4 bytes past the converter and fills them with a guard value, so a write past
        // its end would show up as a changed guard.
        ATL.CA2WEX* converter = (ATL.CA2WEX*)M.@new((uint)sizeof(ATL.CA2WEX) + 4u);
        *(int*)((nint)converter + sizeof(ATL.CA2WEX)) = 0x5A5A5A5A;
        // 127 characters stay within the converter, and the guard is unchanged.
        M.ConverterCreate(converter, M.Ansi(new string('y', 127)));
        Assert.Equal(new string('y', 127), new string(M.ConverterGetString(converter)));
        Assert.Equal(0x5A5A5A5A, *(int*)((nint)converter + sizeof(ATL.CA2WEX)));
        string text = new string('x', 300);
        M.ConverterCreate(converter, M.Ansi(text));
        Assert.Equal(text, new string(M.ConverterGetString(converter)));
        // With 300 characters, the returned string is no longer at offset 4 of the converter.
        Assert.NotEqual((nint)converter + 4, (nint)M.ConverterGetString(converter));
        // The code page 12345 makes initialization throw a COleException with this HResult.
        Assert.Equal(unchecked((int)0x80070057), Assert.Throws<COleException>(() => M.ConverterInit(converter, M.Ansi("x"), 12345u)).HResult);
        M.ConverterDestroy(converter);
        char* fixedBuffer = stackalloc char[4];
        // A request for int.MaxValue characters throws CMemoryException, and a null buffer pointer
        // throws COleException.
        Assert.Throws<CMemoryException>(() => { char* buffer = fixedBuffer; M.ConvAllocMemory(&buffer, int.MaxValue, fixedBuffer, 4); });
        Assert.Throws<COleException>(() => M.ConvAllocMemory(null, 1, fixedBuffer, 4));
    }

    [Fact]
    public void BstrDataIsSharedByCountAndFreedAtZero()
    {
        _bstr_t.Data_t* data = (_bstr_t.Data_t*)M.@new(12u);
        M.ConstructBstrData(data, M.Ansi("\u00E9t\u00E9"));
        _bstr_t first, second;
        *(_bstr_t.Data_t**)&first = data;
        // The copy shares the data block, so the count at byte 8 rises from 1 to 2.
        M.BstrCopy(&second, &first);
        Assert.Equal(2, *(int*)((nint)data + 8));
        Assert.Equal("\u00E9t\u00E9", new string(M.GetBstrWideString(&second)));
        sbyte* narrow = M.BstrDataGetString(data);
        // Repeated calls return the same narrow pointer, whose first byte is 0xE9.
        Assert.True(narrow == M.BstrDataGetString(data));
        Assert.Equal(0xE9, (byte)narrow[0]);
        // Freeing one holder drops the count to 1 and nulls that holder, and the final release
        // returns 0.
        M.FreeBstr(&first);
        Assert.Equal(1, *(int*)((nint)data + 8));
        Assert.True(*(void**)&first == null);
        Assert.Equal(0u, M.ReleaseBstrData(data));
    }

    [Fact]
    public void VariantCopiesAndMovesOwnership()
    {
        _variant_t source, copy, moved;
        M.VariantCreate(&source, M.Ansi("page"));
        // With true the value is copied: the type at offset 0 is 8 and the BSTR is a separate one
        // with the same text.
        M.VariantCreate(&copy, (tagVARIANT*)&source, true);
        Assert.Equal(8, *(short*)&copy);
        Assert.True(Bstr(&copy) != Bstr(&source));
        Assert.Equal("page", new string(Bstr(&copy)));
        char* owned = Bstr(&source);
        // With false the value is moved: source's type becomes 0 and moved keeps the same BSTR
        // pointer.
        M.VariantCreate(&moved, (tagVARIANT*)&source, false);
        Assert.Equal(0, *(short*)&source);
        Assert.True(owned == Bstr(&moved));
        M.VariantAssign(&copy, &moved);
        Assert.Equal("page", new string(Bstr(&copy)));
        M.VariantDestroy(&source);
        M.VariantDestroy(&moved);
        M.VariantDestroy(&copy);
        // Destroying the variant leaves its type at 0.
        Assert.Equal(0, *(short*)&copy);
    }

    [Fact]
    public void SmartPointersThrowExceptOnNoInterfaceAndNullArrow()
    {
        _ConnectionPtr connection;
        M.ConnectionPtrCreate(&connection, M.Ansi("ADODB.Connection"), null, 1u);
        Assert.True(M.ConnectionPtrArrow(&connection) != null);
        _RecordsetPtr* recordset = (_RecordsetPtr*)M.@new(4u);
        // The Connection ProgID yields no Recordset interface. That leaves the pointer null
        // instead of throwing, so the arrow throws 0x80004003, while an unknown ProgID throws
        // 0x80040154 at creation.
        M.RecordsetPtrCreate(recordset, M.Ansi("ADODB.Connection"), null, 1u);
        Assert.Equal(unchecked((int)0x80004003), Assert.Throws<COMException>(() => M.RecordsetPtrArrow(recordset)).ErrorCode);
        Assert.Equal(unchecked((int)0x80040154), Assert.Throws<COMException>(() => M.RecordsetPtrCreate(recordset, M.Ansi("PageMaster.Unknown"), null, 1u)).ErrorCode);
        iv* first = (iv*)M.@new(4u);
        iv second;
        M.ProtectorPtrCreate(first);
        Assert.Equal(unchecked((int)0x80004003), Assert.Throws<COMException>(() => M.ProtectorPtrArrow(first)).ErrorCode);
        *(void**)&second = M.ConnectionPtrGet(&connection);
        // Copying the raw connection pointer adds a reference, so the int after its vtable pointer
        // reads 2.
        M.ProtectorPtrCopy(first, &second);
        Assert.Equal(2, ((int*)M.ConnectionPtrGet(&connection))[1]);
        M.ProtectorPtrDestroy(first);
        M.ConnectionPtrDestroy(&connection);
    }

    [Fact]
    public void HResultsBecomeMfcExceptions()
    {
        // 0x8007000E becomes CMemoryException, and other failures become COleException carrying
        // the HResult.
        Assert.Throws<CMemoryException>(() => M.ThrowHResult(unchecked((int)0x8007000E)));
        Assert.Equal(unchecked((int)0x80004005), Assert.Throws<COleException>(() => M.ThrowHResult(unchecked((int)0x80004005))).HResult);
        // Equal interface IDs give 1 and different ones give 0.
        Assert.Equal(1, M.IsEqualGuid(M.ConnectionPtrGetIid(), M.ConnectionPtrGetIid()));
        Assert.Equal(0, M.IsEqualGUID(M.ConnectionPtrGetIid(), M.RecordsetPtrGetIid()));
    }

    [Fact]
    public void ClientAndFactoryAreDeletedAtZeroAndLocksCount()
    {
        CPMClient* client = (CPMClient*)M.@new(32u);
        // Each AddRef or Release returns the new count: 1, 2, then back down to 0.
        Assert.Equal(1u, M.AddRefClient(client));
        Assert.Equal(2u, M.AddRefClient(client));
        Assert.Equal(1u, M.ReleaseClient(client));
        Assert.Equal(0u, M.ReleaseClient(client));
        CFactoryClient* factory = (CFactoryClient*)M.@new(16u);
        M.AddRefFactory(factory);
        Assert.Equal(0u, M.ReleaseFactory(factory));
        // The test compares with the current value of the global lock count rather than with zero,
        // so locks held elsewhere do not matter.
        int locks = M.g_cServerLocks;
        M.LockServer(null, 1);
        Assert.Equal(locks + 1, M.g_cServerLocks);
        M.LockServer(null, 0);
        Assert.Equal(locks, M.g_cServerLocks);
    }

    [Fact]
    public void SafeArithmeticRefusesOverflowAndAllocaLinksNodes()
    {
        int product = 7;
        // -65536 × 32768 is exactly int.MinValue, so it fits and returns 0.
        Assert.Equal(0, M.AtlMultiply(&product, -65536, 32768));
        Assert.Equal(int.MinValue, product);
        // 65536 × 65536 is 2^32, so the call fails and leaves product as it was.
        Assert.Equal(unchecked((int)0x80070057), M.AtlMultiply(&product, 65536, 65536));
        Assert.Equal(int.MinValue, product);
        uint sum = 7;
        // 4294967290 + 6 is 4294967296, one past uint.MaxValue, so the call fails and sum stays 7.
        Assert.Equal(unchecked((int)0x80070057), M.AtlAdd(&sum, 4294967290u, 6u));
        Assert.Equal(7u, sum);
        ATL._ATL_SAFE_ALLOCA_IMPL.CAtlSafeAllocBufferManager list;
        M.AtlSafeAllocBufferManager_Construct(&list);
        byte* first = (byte*)M.AtlSafeAllocBufferManager_Allocate(&list, 16u);
        byte* second = (byte*)M.AtlSafeAllocBufferManager_Allocate(&list, 16u);
        // Each block has an 8-byte header before the returned pointer. The list head points at the
        // newest header, and that header points at the previous one.
        Assert.True(*(byte**)&list == second - 8);
        Assert.True(*(byte**)(second - 8) == first - 8);
        // When adding the 8-byte header to the requested size would pass uint.MaxValue, the call
        // returns null.
        Assert.True(M.AtlSafeAllocBufferManager_Allocate(&list, uint.MaxValue - 4u) == null);
    }

    [Fact]
    public void OleDatesConvertOnlyWhileValid()
    {
        ATL.COleDateTime date;
        _SYSTEMTIME st;
        M.OleDateTime_Construct(&date, 2024, 2, 29, 23, 59, 58);
        Assert.True(M.OleDateTime_GetAsSystemTime(&date, &st));
        ushort* f = (ushort*)&st;
        // The SYSTEMTIME fields are year, month, day of week, day, hour, minute and second, so the
        // 4 is the computed weekday.
        Assert.Equal(new ushort[] { 2024, 2, 4, 29, 23, 59, 58 }, new[] { f[0], f[1], f[2], f[3], f[4], f[5], f[6] });
        *(int*)((nint)(&date) + 8) = (int)ATL.COleDateTime.DateTimeStatus.invalid;
        // Once the status at byte 8 is invalid, the conversion returns false.
        Assert.False(M.OleDateTime_GetAsSystemTime(&date, &st));
        M.OleDateTime_GetCurrentTime(&date);
        Assert.True(M.OleDateTime_GetAsSystemTime(&date, &st));
        Assert.Equal(DateTime.Now.Year, f[0]);
    }

    [Fact]
    public void ListsWalkBothWaysAndNullPositionThrows()
    {
        CPtrList* list = (CPtrList*)M.@new(28u);
        CDevice* device = (CDevice*)M.@new(400u);
        *(CPtrList**)((nint)device + 276) = list;
        int[] groups = { 11, 22, 33 };
        foreach (int g in groups)
        {
            // The ints are stored as group pointers and read back as values, never dereferenced.
            M.DeviceAddGroup(device, (CGroup*)g);
        }
        Assert.Equal(3, M.GetPtrListCount(list));
        __POSITION** position = (__POSITION**)M.@new(4u);
        *position = M.GetPtrListHead(list);
        Assert.Equal(11, *(int*)M.PtrListGetHead(list));
        foreach (int g in groups)
        {
            Assert.Equal(g, *(int*)M.GetNextPtr(list, position));
        }
        // Walking past the last node sets the position to null.
        Assert.True(*position == null);
        *position = M.PtrList_GetTailPosition(list);
        M.PtrList_SetAt(list, *position, (void*)44);
        Assert.Equal(44, *(int*)M.PtrListGetAt(list, *position));
        // Walking back from the tail gives the replaced value 44, then 22 and 11, and leaves a
        // null position. Any further GetPrev, GetNext or GetAt with a null position throws.
        Assert.Equal(44, *(int*)M.PtrList_GetPrev(list, position));
        Assert.Equal(22, *(int*)M.PtrList_GetPrev(list, position));
        Assert.Equal(11, *(int*)M.PtrList_GetPrev(list, position));
        Assert.Throws<CInvalidArgException>(() => M.PtrList_GetPrev(list, position));
        Assert.Throws<CInvalidArgException>(() => M.GetNextPtr(list, position));
        Assert.Throws<CInvalidArgException>(() => M.PtrListGetAt(list, null));
        M.DeviceRemoveGroup(device, (CGroup*)22);
        // Removing group 22 leaves two entries.
        Assert.Equal(2, M.GetPtrListCount(list));
        Assert.Equal(1, M.IsPtrListEmpty((CPtrList*)M.@new(28u)));
    }

    [Fact]
    public void StringListsAndWordArrays()
    {
        CGroup* group = (CGroup*)M.@new(64u);
        CStringList* guids = (CStringList*)M.@new(28u);
        *(CStringList**)((nint)group + 44) = guids;
        M.GroupAddDevice(group, CString(M.Ansi("{A}")));
        M.GroupAddDevice(group, CString(M.Ansi("{B}")));
        // The duplicate "{A}" is not added, so the list keeps two entries.
        M.GroupAddDevice(group, CString(M.Ansi("{A}")));
        Assert.Equal(2, M.GetStringListCount(guids));
        __POSITION** position = (__POSITION**)M.@new(4u);
        *position = M.StringListGetHeadPosition(guids);
        Assert.True(M.StringEqual(M.GetStringAt(guids, *position), M.Ansi("{A}")));
        Assert.True(M.StringEqual(M.StringListGetNext(guids, position), M.Ansi("{A}")));
        Assert.True(M.StringEqual(M.StringListGetNext(guids, position), M.Ansi("{B}")));
        Assert.Throws<CInvalidArgException>(() => M.StringListGetNext(guids, position));
        CWordArray* words = (CWordArray*)M.@new(20u);
        // Add returns the new element's index, and the data pointer at offset 4 holds 118 at index
        // 1.
        Assert.Equal(0, M.WordArrayAdd(words, 117));
        Assert.Equal(1, M.WordArrayAdd(words, 118));
        Assert.Equal(118, (*(ushort**)((nint)words + 4))[1]);
    }
}
