// Stand-in for COM and OLE Automation (ole32/oleaut32, comip.h's _com_ptr_t, comutil's
// _com_issue_error) and MFC's COleDateTime conversions. COM objects are real IUnknown objects in
// unmanaged memory (vtable at 0: QueryInterface, AddRef, Release; count at +4; the class's interface
// IID at +8). The class table holds ADODB.Connection (_Connection) and ADODB.Recordset (_Recordset);
// any other ProgID is an unregistered class. _com_error is a COMException carrying the HRESULT.
using System;
using System.Runtime.InteropServices;

namespace PageMaster;

internal partial class Module1
{
    private const int E_NOINTERFACE = -2147467262, E_OUTOFMEMORY = -2147024882, REGDB_E_CLASSNOTREG = -2147221164;

    [UnmanagedFunctionPointer(CallingConvention.StdCall)] private unsafe delegate int QueryInterfaceFunction(int* self, _GUID* iid, void** result);
    [UnmanagedFunctionPointer(CallingConvention.StdCall)] private unsafe delegate uint CountFunction(int* self);

    private static readonly unsafe QueryInterfaceFunction s_queryInterface = StandInQueryInterface;
    private static readonly unsafe CountFunction s_addRef = self => (uint)InterlockedIncrement(self + 1);
    private static readonly unsafe CountFunction s_release = StandInRelease;
    private static readonly unsafe IntPtr* s_standInVtable = NewVtable();

    private static readonly unsafe _GUID* s_iidUnknown = NewGuid("00000000-0000-0000-C000-000000000046");
    private static readonly unsafe _GUID* s_iidConnection = NewGuid("00001550-0000-0010-8000-00AA006D2EA4");
    private static readonly unsafe _GUID* s_iidRecordset = NewGuid("00001556-0000-0010-8000-00AA006D2EA4");

    [ThreadStatic] private static int t_comInitialized;

    private static unsafe IntPtr* NewVtable()
    {
        IntPtr* vtable = (IntPtr*)@new(12u);
        vtable[0] = Marshal.GetFunctionPointerForDelegate(s_queryInterface);
        vtable[1] = Marshal.GetFunctionPointerForDelegate(s_addRef);
        vtable[2] = Marshal.GetFunctionPointerForDelegate(s_release);
        return vtable;
    }

    private static unsafe _GUID* NewGuid(string text)
    {
        _GUID* guid = (_GUID*)@new(16u);
        Marshal.Copy(new Guid(text).ToByteArray(), 0, (IntPtr)guid, 16);
        return guid;
    }

    private static unsafe int StandInQueryInterface(int* self, _GUID* iid, void** result)
    {
        if (CompareGuids(iid, s_iidUnknown) != 0 && CompareGuids(iid, (_GUID*)self[2]) != 0)
        {
            *result = null;
            return E_NOINTERFACE;
        }
        InterlockedIncrement(self + 1);
        *result = self;
        return 0;
    }

    private static unsafe uint StandInRelease(int* self)
    {
        int count = InterlockedDecrement(self + 1);
        if (count == 0)
        {
            delete(self);
        }
        return (uint)count;
    }

    private static unsafe void** Vtable(void* unknown) => *(void***)unknown;

    private static unsafe uint ComAddRef(void* unknown) => ((delegate* unmanaged[Stdcall]<void*, uint>)Vtable(unknown)[1])(unknown);

    private static unsafe uint ComRelease(void* unknown) => ((delegate* unmanaged[Stdcall]<void*, uint>)Vtable(unknown)[2])(unknown);

    internal static void _com_issue_error(int hr) => throw new COMException("COM error 0x" + hr.ToString("X8") + ".", hr);

    /// <summary>
    /// The apartment model in coInit is ignored, so a second call with another model gives S_FALSE
    /// (1) here, where COM returns RPC_E_CHANGED_MODE.
    /// </summary>
    internal static unsafe int CoInitializeEx(void* reserved, uint coInit) => t_comInitialized++ == 0 ? 0 : 1;

    internal static void CoUninitialize()
    {
        if (t_comInitialized > 0)
        {
            t_comInitialized--;
        }
    }

    /// <summary>IsEqualGUID's comparison: zero when equal.</summary>
    internal static unsafe int CompareGuids(_GUID* a, _GUID* guid) => memcmp(a, guid, 16);

    /// <summary>The IUnknown interface's constructor: it sets nothing that these files read.</summary>
    internal static unsafe void IUnknown_Construct(IUnknown* unknown) { }

    /// <summary>_com_ptr_t::CreateInstance(LPCSTR progId, ...) through the stand-in class table.</summary>
    private static unsafe int CreateInstance(void** ptr, sbyte* progId, _GUID* iid)
    {
        ComPtrRelease(ptr);
        *ptr = null;
        string name = new string(progId);
        _GUID* classIid = name == "ADODB.Connection" ? s_iidConnection : name == "ADODB.Recordset" ? s_iidRecordset : null;
        if (classIid == null)
        {
            return REGDB_E_CLASSNOTREG;
        }
        int* instance = (int*)@new(12u);
        instance[0] = (int)s_standInVtable;
        instance[1] = 1;
        instance[2] = (int)classIid;
        int hr = StandInQueryInterface(instance, iid, ptr);
        ComRelease(instance);
        return hr;
    }

    /// <summary>
    /// The outer object and the context are ignored, and only the two ADODB ProgIDs create
    /// anything. Real COM aggregates with a non-null outer object and honours the context.
    /// </summary>
    internal static unsafe int ConnectionPtr_CreateInstance(_ConnectionPtr* connectionPtr, sbyte* progId, IUnknown* outer, uint context) => CreateInstance((void**)connectionPtr, progId, UuidOfConnection());

    internal static unsafe int RecordsetPtr_CreateInstance(_RecordsetPtr* recordsetPtr, sbyte* progId, IUnknown* outer, uint context) => CreateInstance((void**)recordsetPtr, progId, UuidOfRecordset());

    internal static unsafe _GUID* UuidOfConnection() => s_iidConnection;

    internal static unsafe _GUID* UuidOfRecordset() => s_iidRecordset;

    // _com_ptr_t's _AddRef and _Release: both pass over a null interface.
    private static unsafe void ComPtrAddRef(void* ptr)
    {
        if (*(void**)ptr != null)
        {
            ComAddRef(*(void**)ptr);
        }
    }

    private static unsafe void ComPtrRelease(void* ptr)
    {
        if (*(void**)ptr != null)
        {
            ComRelease(*(void**)ptr);
        }
    }

    internal static unsafe void ConnectionPtr_Release(_ConnectionPtr* connectionPtr) => ComPtrRelease(connectionPtr);
    internal static unsafe void RecordsetPtr_Release(_RecordsetPtr* recordsetPtr) => ComPtrRelease(recordsetPtr);
    internal static unsafe void FieldPtr_AddRef(FieldPtr* fieldPtr) => ComPtrAddRef(fieldPtr);
    internal static unsafe void FieldPtr_Release(FieldPtr* fieldPtr) => ComPtrRelease(fieldPtr);
    internal static unsafe void FieldsPtr_AddRef(FieldsPtr* fieldsPtr) => ComPtrAddRef(fieldsPtr);
    internal static unsafe void FieldsPtr_Release(FieldsPtr* fieldsPtr) => ComPtrRelease(fieldsPtr);
    internal static unsafe void fxf(iv* b) => ComPtrAddRef(b);
    internal static unsafe void fxe(iv* b) => ComPtrRelease(b);

    /// <summary>_com_ptr_t::operator=(Interface*): holds the new interface, then releases the old one.</summary>
    internal static unsafe iv* fxd(iv* b, ISSCProtector* p)
    {
        ISSCProtector* old = *(ISSCProtector**)b;
        if (old != p)
        {
            *(ISSCProtector**)b = p;
            fxf(b);
            if (old != null)
            {
                ComRelease(old);
            }
        }
        return b;
    }

    internal static unsafe void VariantInit(tagVARIANT* v) => *(ushort*)v = 0;

    /// <summary>Frees what the variant owns (a BSTR, an interface) and leaves it VT_EMPTY.</summary>
    internal static unsafe int VariantClear(tagVARIANT* v)
    {
        ushort vt = *(ushort*)v;
        void* value = *(void**)((nint)v + 8);
        if (vt == 8)
        {
            SysFreeString((int)value);
        }
        else if ((vt == 9 || vt == 13) && value != null)
        {
            ComRelease(value);
        }
        *(ushort*)v = 0;
        return 0;
    }

    /// <summary>Copies a variant: a BSTR is duplicated, an interface gains a reference. Arrays are not supported.</summary>
    internal static unsafe int VariantCopy(tagVARIANT* dest, tagVARIANT* src)
    {
        if (dest == src)
        {
            return 0;
        }
        ushort vt = *(ushort*)src;
        if ((vt & 0x2000) != 0)
        {
            return -2147352568;
        }
        VariantClear(dest);
        Buffer.MemoryCopy(src, dest, 16, 16);
        char* bstr = *(char**)((nint)src + 8);
        if (vt == 8 && bstr != null)
        {
            *(char**)((nint)dest + 8) = SysAllocStringByteLen((sbyte*)bstr, SysStringByteLen(bstr));
            if (*(char**)((nint)dest + 8) == null)
            {
                *(ushort*)dest = 0;
                return E_OUTOFMEMORY;
            }
        }
        else if ((vt == 9 || vt == 13) && bstr != null)
        {
            ComAddRef(bstr);
        }
        return 0;
    }

    /// <summary>A DATE (days since 1899-12-30) to a SYSTEMTIME to the second; 0 outside years 100 to 9999.</summary>
    internal static unsafe int VariantTimeToSystemTime(double date, _SYSTEMTIME* st)
    {
        if (!(date >= -657434.0 && date < 2958466.0))
        {
            return 0;
        }
        DateTime t = DateTime.FromOADate(date);
        t = new DateTime(Math.Min((t.Ticks + TimeSpan.TicksPerSecond / 2) / TimeSpan.TicksPerSecond * TimeSpan.TicksPerSecond, DateTime.MaxValue.Ticks - DateTime.MaxValue.Ticks % TimeSpan.TicksPerSecond));
        ushort* f = (ushort*)st;
        f[0] = (ushort)t.Year; f[1] = (ushort)t.Month; f[2] = (ushort)t.DayOfWeek; f[3] = (ushort)t.Day;
        f[4] = (ushort)t.Hour; f[5] = (ushort)t.Minute; f[6] = (ushort)t.Second; f[7] = 0;
        return 1;
    }

    /// <summary>COleDateTime's SYSTEMTIME to DATE; nonzero on success, and an invalid time leaves the date alone.</summary>
    internal static unsafe int AtlConvertSystemTimeToVariantTime(_SYSTEMTIME* st, double* date)
    {
        ushort* f = (ushort*)st;
        if (f[0] < 100 || f[0] > 9999 || f[1] < 1 || f[1] > 12 || f[3] < 1 || f[3] > DateTime.DaysInMonth(f[0], f[1]) || f[4] > 23 || f[5] > 59 || f[6] > 59)
        {
            return 0;
        }
        *date = new DateTime(f[0], f[1], f[3], f[4], f[5], f[6]).ToOADate();
        return 1;
    }

    /// <summary>COleDateTime::SetDateTime: the status at +8 becomes valid (0) or invalid (1).</summary>
    internal static unsafe int COleDateTime_SetDateTime(ATL.COleDateTime* dateTime, int year, int month, int day, int hour, int minute, int second)
    {
        ushort* st = stackalloc ushort[8];
        st[0] = (ushort)year; st[1] = (ushort)month; st[3] = (ushort)day;
        st[4] = (ushort)hour; st[5] = (ushort)minute; st[6] = (ushort)second;
        int status = AtlConvertSystemTimeToVariantTime((_SYSTEMTIME*)st, (double*)dateTime) != 0 ? 0 : 1;
        *(int*)((nint)dateTime + 8) = status;
        return status;
    }
}
