// Stand-in for MFC's ANSI CString (CStringT<char>) and MFC's exceptions. A CString is 4 bytes: a
// pointer to its own heap copy of the characters, zero-terminated; a null pointer is the empty string,
// so zero-filled memory holds valid empty strings. The MFC exceptions are managed exceptions.
using System;

namespace PageMaster;

internal sealed class CInvalidArgException : Exception
{
    internal CInvalidArgException() : base("Invalid argument.") { }
}

internal sealed class CMemoryException : Exception
{
    internal CMemoryException() : base("Out of memory.") { }
}

internal sealed class COleException : Exception
{
    internal COleException(int sc) : base("OLE error 0x" + sc.ToString("X8") + ".") { HResult = sc; }
}

internal partial class Module1
{
    private static readonly unsafe sbyte* s_emptyString = (sbyte*)calloc(1u, 1u);
    private static readonly unsafe ATL.IAtlStringMgr* s_stringManager = (ATL.IAtlStringMgr*)calloc(1u, 4u);

    internal static void AfxThrowInvalidArgExceptionManaged() => throw new CInvalidArgException();

    internal static void AfxThrowMemoryException() => throw new CMemoryException();

    internal static void AfxThrowOleException(int sc) => throw new COleException(sc);

    internal static unsafe ATL.IAtlStringMgr* AfxGetStringManager() => s_stringManager;

    /// <summary>CException::Delete: frees the exception only when it is auto-delete (+4).</summary>
    internal static unsafe void CException_Delete(CObject* obj)
    {
        if (*(int*)((nint)obj + 4) > 0)
        {
            delete(obj);
        }
    }

    /// <summary>operator=(LPCSTR): the characters are copied before the old copy is freed.</summary>
    internal static unsafe ATL.CStringT* CString_Assign(ATL.CStringT* str, sbyte* src)
    {
        sbyte* copy = null;
        uint length = src == null ? 0u : strlen(src);
        if (length != 0)
        {
            copy = (sbyte*)@new(length + 1u);
            Buffer.MemoryCopy(src, copy, length, length);
        }
        free(*(void**)str);
        *(sbyte**)str = copy;
        return str;
    }

    internal static unsafe ATL.CStringT* CString_Assign(ATL.CStringT* str, ATL.CStringT* src) => CString_Assign(str, CString_GetString((ATL.CSimpleStringT*)src));

    internal static unsafe sbyte* CString_GetString(ATL.CSimpleStringT* str) => *(sbyte**)str != null ? *(sbyte**)str : s_emptyString;

    internal static unsafe int CString_GetLength(void* str) => (int)strlen(CString_GetString((ATL.CSimpleStringT*)str));

    /// <summary>Compare: a byte-wise (unsigned) comparison, negative, zero or positive.</summary>
    internal static unsafe int CString_Compare(ATL.CStringT* str, sbyte* psz) => libc_strcmp(CString_GetString((ATL.CSimpleStringT*)str), psz);

    internal static unsafe sbyte CString_GetAt(void* str, int index)
    {
        if (index < 0 || index > CString_GetLength(str))
        {
            AfxThrowInvalidArgExceptionManaged();
        }
        return CString_GetString((ATL.CSimpleStringT*)str)[index];
    }

    /// <summary>Replace(chOld, chNew) in place; returns how many were replaced.</summary>
    internal static unsafe int CString_Replace(void* str, sbyte chOld, sbyte chNew)
    {
        int count = 0;
        for (sbyte* p = *(sbyte**)str; p != null && *p != 0; p++)
        {
            if (*p == chOld)
            {
                *p = chNew;
                count++;
            }
        }
        return count;
    }

    internal static unsafe void CString_AppendChar(void* str, sbyte ch)
    {
        uint length = (uint)CString_GetLength(str);
        sbyte* grown = (sbyte*)_recalloc(*(void**)str, length + 2u, 1u);
        if (grown == null)
        {
            AfxThrowMemoryException();
        }
        grown[length] = ch;
        grown[length + 1] = 0;
        *(sbyte**)str = grown;
    }

    internal static unsafe void CString_Destroy(ATL.CStringT* str)
    {
        free(*(void**)str);
        *(void**)str = null;
    }
}
