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
    internal static unsafe void fhp(CObject* b)
    {
        if (*(int*)((nint)b + 4) > 0)
        {
            delete(b);
        }
    }

    /// <summary>operator=(LPCSTR): the characters are copied before the old copy is freed.</summary>
    internal static unsafe ATL.cf* igz(ATL.cf* b, sbyte* src)
    {
        sbyte* copy = null;
        uint length = src == null ? 0u : strlen(src);
        if (length != 0)
        {
            copy = (sbyte*)@new(length + 1u);
            Buffer.MemoryCopy(src, copy, length, length);
        }
        free(*(void**)b);
        *(sbyte**)b = copy;
        return b;
    }

    internal static unsafe ATL.cf* igz(ATL.cf* b, ATL.cf* src) => igz(b, ihe((ATL.eg*)src));

    internal static unsafe sbyte* ihe(ATL.eg* b) => *(sbyte**)b != null ? *(sbyte**)b : s_emptyString;

    internal static unsafe sbyte* ihh(ATL.eg* b) => ihe(b);

    internal static unsafe int ihg(void* b) => (int)strlen(ihe((ATL.eg*)b));

    /// <summary>Compare: a byte-wise (unsigned) comparison, negative, zero or positive.</summary>
    internal static unsafe int igt(ATL.cf* b, sbyte* psz) => libc_strcmp(ihe((ATL.eg*)b), psz);

    internal static unsafe sbyte ipp(void* b, int index)
    {
        if (index < 0 || index > ihg(b))
        {
            AfxThrowInvalidArgExceptionManaged();
        }
        return ihe((ATL.eg*)b)[index];
    }

    /// <summary>Replace(chOld, chNew) in place; returns how many were replaced.</summary>
    internal static unsafe int igp(void* b, sbyte chOld, sbyte chNew)
    {
        int count = 0;
        for (sbyte* p = *(sbyte**)b; p != null && *p != 0; p++)
        {
            if (*p == chOld)
            {
                *p = chNew;
                count++;
            }
        }
        return count;
    }

    internal static unsafe void igr(void* b, sbyte ch)
    {
        uint length = (uint)ihg(b);
        sbyte* grown = (sbyte*)_recalloc(*(void**)b, length + 2u, 1u);
        if (grown == null)
        {
            AfxThrowMemoryException();
        }
        grown[length] = ch;
        grown[length + 1] = 0;
        *(sbyte**)b = grown;
    }

    internal static unsafe void ihk(ATL.cf* b)
    {
        free(*(void**)b);
        *(void**)b = null;
    }

    /// <summary>The scalar deleting destructor: bit 0 of flags also frees the CString itself.</summary>
    internal static unsafe void* fcz(ATL.cf* b, uint flags)
    {
        ihk(b);
        if ((flags & 1u) != 0)
        {
            delete(b);
        }
        return b;
    }
}
