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
    internal static unsafe void fhp(CObject* obj)
    {
        if (*(int*)((nint)obj + 4) > 0)
        {
            delete(obj);
        }
    }

    /// <summary>operator=(LPCSTR): the characters are copied before the old copy is freed.</summary>
    internal static unsafe ATL.cf* igz(ATL.cf* str, sbyte* src)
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

    internal static unsafe ATL.cf* igz(ATL.cf* str, ATL.cf* src) => igz(str, ihe((ATL.eg*)src));

    internal static unsafe sbyte* ihe(ATL.eg* str) => *(sbyte**)str != null ? *(sbyte**)str : s_emptyString;

    internal static unsafe sbyte* ihh(ATL.eg* str) => ihe(str);

    internal static unsafe int ihg(void* str) => (int)strlen(ihe((ATL.eg*)str));

    /// <summary>Compare: a byte-wise (unsigned) comparison, negative, zero or positive.</summary>
    internal static unsafe int igt(ATL.cf* str, sbyte* psz) => libc_strcmp(ihe((ATL.eg*)str), psz);

    internal static unsafe sbyte ipp(void* str, int index)
    {
        if (index < 0 || index > ihg(str))
        {
            AfxThrowInvalidArgExceptionManaged();
        }
        return ihe((ATL.eg*)str)[index];
    }

    /// <summary>Replace(chOld, chNew) in place; returns how many were replaced.</summary>
    internal static unsafe int igp(void* str, sbyte chOld, sbyte chNew)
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

    internal static unsafe void igr(void* str, sbyte ch)
    {
        uint length = (uint)ihg(str);
        sbyte* grown = (sbyte*)_recalloc(*(void**)str, length + 2u, 1u);
        if (grown == null)
        {
            AfxThrowMemoryException();
        }
        grown[length] = ch;
        grown[length + 1] = 0;
        *(sbyte**)str = grown;
    }

    internal static unsafe void ihk(ATL.cf* str)
    {
        free(*(void**)str);
        *(void**)str = null;
    }

    /// <summary>The scalar deleting destructor: bit 0 of flags also frees the CString itself.</summary>
    internal static unsafe void* fcz(ATL.cf* str, uint flags)
    {
        ihk(str);
        if ((flags & 1u) != 0)
        {
            delete(str);
        }
        return str;
    }
}
