// Stand-in for the Microsoft C runtime (msvcr80) and C++ operator new/delete: the heap is libc's
// malloc/free through DllImport, so every block is real unmanaged memory at a 32-bit address.
using System;
using System.Runtime.InteropServices;

namespace PageMaster;

internal partial class Module1
{
    [DllImport("libc")] internal static extern unsafe void* malloc(uint size);
    [DllImport("libc")] internal static extern unsafe void* calloc(uint count, uint size);
    [DllImport("libc", EntryPoint = "realloc")] private static extern unsafe void* libc_realloc(void* p, uint size);
    [DllImport("libc")] internal static extern unsafe void free(void* p);
    [DllImport("libc")] private static extern unsafe uint malloc_usable_size(void* p);
    [DllImport("libc")] internal static extern unsafe int memcmp(void* a, void* b, int count);
    [DllImport("libc", EntryPoint = "memset")] private static extern unsafe void* libc_memset(void* p, int c, uint n);
    [DllImport("libc")] internal static extern unsafe uint strlen(sbyte* s);
    [DllImport("libc", EntryPoint = "strcmp")] private static extern unsafe int libc_strcmp(sbyte* a, sbyte* b);

    /// <summary>Grows or shrinks a heap block; the bytes past the old size come back zeroed.</summary>
    internal static unsafe void* _recalloc(void* p, uint count, uint size)
    {
        ulong total = (ulong)count * size;
        if (total > uint.MaxValue)
        {
            return null;
        }
        uint old = p == null ? 0u : malloc_usable_size(p);
        byte* result = (byte*)libc_realloc(p, (uint)total);
        if (result != null && total > old)
        {
            libc_memset(result + old, 0, (uint)total - old);
        }
        return result;
    }

    /// <summary>A copy larger than the destination throws, as the CRT's invalid-parameter handler ends the program.</summary>
    internal static unsafe int memcpy_s(void* dest, uint destSize, void* src, uint count)
    {
        Buffer.MemoryCopy(src, dest, destSize, count);
        return 0;
    }

    internal static unsafe long _time64(long* timer)
    {
        long now = DateTimeOffset.UtcNow.ToUnixTimeSeconds();
        if (timer != null)
        {
            *timer = now;
        }
        return now;
    }

    /// <summary>operator new: zero-filled, and a failure throws the MFC memory exception.</summary>
    internal static unsafe void* @new(uint size)
    {
        void* p = calloc(size == 0 ? 1u : size, 1u);
        if (p == null)
        {
            AfxThrowMemoryException();
        }
        return p;
    }

    internal static unsafe void delete(void* p) => free(p);

    /// <summary>delete[] of a block from new[] (the ANSI copies that ConvertBSTRToString makes).</summary>
    internal static unsafe void delete_array(int p) => free((void*)p);

    /// <summary>The safe alloca's size with its 8-byte node header; an overflow gives a size no heap can supply.</summary>
    internal static unsafe uint SafeAllocaTotalSize(uint size, int header)
    {
        uint total = uint.MaxValue;
        AtlAdd(&total, size, (uint)header);
        return total;
    }
}
