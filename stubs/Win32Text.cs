// Stand-in for kernel32/oleaut32 text and process calls (last error, ANSI <-> Unicode, BSTRs, Sleep,
// interlocked counts, modules, files, system messages) and comutil's string <-> BSTR helpers.
// ANSI is the machine's single-byte code page, ISO-8859-1: byte n is U+00nn, so every byte survives
// a round trip. A BSTR is a length-prefixed block: the byte length at -4, the characters, a wide zero.
using System;
using System.Runtime.InteropServices;
using System.Threading;

namespace PageMaster;

internal partial class Module1
{
    [ThreadStatic] private static uint t_lastError;

    [DllImport("libc", SetLastError = true)] private static extern unsafe int unlink(sbyte* path);
    [DllImport("libc")] private static extern unsafe void* dlopen(sbyte* file, int mode);

    internal static uint GetLastError() => t_lastError;

    internal static void Sleep(uint milliseconds) => Thread.Sleep((int)milliseconds);

    internal static unsafe int InterlockedIncrement(int* p) => Interlocked.Increment(ref *p);

    internal static unsafe int InterlockedDecrement(int* p) => Interlocked.Decrement(ref *p);

    internal static unsafe int lstrlenA(sbyte* s) => s == null ? 0 : (int)strlen(s);

    /// <summary>
    /// Accepts only 0, 1 and 3 (CP_ACP, CP_OEMCP, CP_THREAD_ACP) and reads all of them as
    /// ISO-8859-1; Windows also converts other code pages, such as CP_UTF8, which fail here with
    /// 87.
    /// </summary>
    private static bool IsAnsiCodePage(uint codePage) => codePage <= 3u && codePage != 2u;

    private static int ConversionFails(uint error)
    {
        t_lastError = error;
        return 0;
    }

    /// <summary>
    /// flags is ignored here, so MB_ERR_INVALID_CHARS has no effect, unlike in Windows.
    /// </summary>
    internal static unsafe int MultiByteToWideChar(uint codePage, uint flags, sbyte* src, int srcLength, void* dest, int destLength)
    {
        if (!IsAnsiCodePage(codePage) || src == null || srcLength == 0 || srcLength < -1 || destLength < 0)
        {
            return ConversionFails(87u);
        }
        int length = srcLength == -1 ? (int)strlen(src) + 1 : srcLength;
        if (destLength == 0)
        {
            return length;
        }
        if (destLength < length)
        {
            return ConversionFails(122u);
        }
        for (int i = 0; i < length; i++)
        {
            ((char*)dest)[i] = (char)(byte)src[i];
        }
        return length;
    }

    /// <summary>Characters outside the code page become '?'.</summary>
    internal static unsafe int WideCharToMultiByte(uint codePage, uint flags, void* src, int srcLength, void* dest, int destLength, void* defaultChar, int* usedDefault)
    {
        char* s = (char*)src;
        if (!IsAnsiCodePage(codePage) || s == null || srcLength == 0 || srcLength < -1 || destLength < 0)
        {
            return ConversionFails(87u);
        }
        int length = srcLength;
        if (length == -1)
        {
            for (length = 0; s[length] != 0; length++) { }
            length++;
        }
        if (destLength == 0)
        {
            return length;
        }
        if (destLength < length)
        {
            return ConversionFails(122u);
        }
        for (int i = 0; i < length; i++)
        {
            ((sbyte*)dest)[i] = s[i] <= 255 ? (sbyte)s[i] : (sbyte)'?';
        }
        return length;
    }

    internal static unsafe char* SysAllocStringByteLen(sbyte* src, uint byteLength)
    {
        byte* block = (byte*)malloc(byteLength + 6u);
        if (block == null)
        {
            return null;
        }
        *(uint*)block = byteLength;
        byte* data = block + 4;
        if (src != null)
        {
            Buffer.MemoryCopy(src, data, byteLength, byteLength);
        }
        else
        {
            // With a null source the characters are zeroed here, while Windows leaves them
            // uninitialized.
            libc_memset(data, 0, byteLength);
        }
        data[byteLength] = data[byteLength + 1] = 0;
        return (char*)data;
    }

    internal static unsafe char* SysAllocString(char* src)
    {
        if (src == null)
        {
            return null;
        }
        uint length = 0;
        while (src[length] != 0)
        {
            length++;
        }
        return SysAllocStringByteLen((sbyte*)src, length * 2u);
    }

    internal static unsafe uint SysStringByteLen(char* bstr) => bstr == null ? 0u : *(uint*)((byte*)bstr - 4);

    internal static unsafe void SysFreeString(int bstr)
    {
        if (bstr != 0)
        {
            free((void*)(bstr - 4));
        }
    }

    /// <summary>_com_util::ConvertStringToBSTR: an ANSI string to a new BSTR (null stays null).</summary>
    internal static unsafe char* ConvertStringToBSTR(sbyte* src)
    {
        if (src == null)
        {
            return null;
        }
        int length = MultiByteToWideChar(0u, 0u, src, -1, null, 0);
        char* bstr = SysAllocStringByteLen(null, (uint)(length - 1) * 2u);
        if (bstr == null)
        {
            _com_issue_error(E_OUTOFMEMORY);
        }
        MultiByteToWideChar(0u, 0u, src, -1, bstr, length);
        return bstr;
    }

    /// <summary>_com_util::ConvertBSTRToString: a BSTR to a new[] ANSI copy (null stays null).</summary>
    internal static unsafe sbyte* ConvertBSTRToString(char* src)
    {
        if (src == null)
        {
            return null;
        }
        int length = (int)SysStringByteLen(src) / 2 + 1;
        sbyte* ansi = (sbyte*)@new((uint)length);
        WideCharToMultiByte(0u, 0u, src, length, ansi, length, null, null);
        return ansi;
    }

    /// <summary>FORMAT_MESSAGE_FROM_SYSTEM (0x1000) only, into the caller's buffer.</summary>
    internal static unsafe uint FormatMessageA(uint flags, void* source, uint messageId, uint languageId, sbyte* buffer, uint size, sbyte** arguments)
    {
        if ((flags & 0x1100u) != 0x1000u)
        {
            return (uint)ConversionFails(87u);
        }
        byte[] text = s_ansi.GetBytes(new System.ComponentModel.Win32Exception((int)messageId).Message + "\r\n\0");
        if (size < text.Length)
        {
            return (uint)ConversionFails(122u);
        }
        Marshal.Copy(text, 0, (IntPtr)buffer, text.Length);
        return (uint)text.Length - 1u;
    }

    internal static unsafe int DeleteFileA(sbyte* path)
    {
        if (unlink(path) == 0)
        {
            return 1;
        }
        // Only a missing file (errno 2) maps to 2 and every other failure becomes 5, where Windows
        // can also report other codes, such as 3 for a missing directory.
        t_lastError = (uint)Marshal.GetLastWin32Error() == 2u ? 2u : 5u;
        return 0;
    }

    /// <summary>A library already loaded in the process (RTLD_NOLOAD), or null.</summary>
    internal static unsafe HINSTANCE__* GetModuleHandleA(sbyte* name) => (HINSTANCE__*)dlopen(name, 1 | 4);

    internal static unsafe HINSTANCE__* LoadLibraryA(sbyte* name)
    {
        HINSTANCE__* module = (HINSTANCE__*)dlopen(name, 1);
        if (module == null)
        {
            t_lastError = 126u;
        }
        return module;
    }
}
