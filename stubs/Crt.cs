// Stand-in for the Microsoft C runtime (msvcr80) and C++ operator new/delete: the heap is libc's
// malloc/free through DllImport, so every block is real unmanaged memory at a 32-bit address.
using System;
using System.Runtime.InteropServices;

namespace PageMaster;

internal partial class Module1
{
    [DllImport("libc", EntryPoint = "malloc")] private static extern unsafe void* libc_malloc(uint size);
    [DllImport("libc", EntryPoint = "calloc")] private static extern unsafe void* libc_calloc(uint count, uint size);
    [DllImport("libc", EntryPoint = "realloc")] private static extern unsafe void* libc_realloc(void* p, uint size);
    [DllImport("libc", EntryPoint = "free")] private static extern unsafe void libc_free(void* p);
    [DllImport("libc")] private static extern unsafe uint malloc_usable_size(void* p);
    [DllImport("libc", EntryPoint = "memcmp")] private static extern unsafe int libc_memcmp(void* a, void* b, uint n);
    [DllImport("libc", EntryPoint = "memset")] private static extern unsafe void* libc_memset(void* p, int c, uint n);
    [DllImport("libc", EntryPoint = "strlen")] private static extern unsafe uint libc_strlen(sbyte* s);
    [DllImport("libc", EntryPoint = "strcmp")] private static extern unsafe int libc_strcmp(sbyte* a, sbyte* b);

    internal static unsafe void* malloc(uint size) => libc_malloc(size);
    internal static unsafe void* calloc(uint count, uint size) => libc_calloc(count, size);
    internal static unsafe void free(void* p) => libc_free(p);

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

    internal static unsafe int memcmp(void* a, void* b, int count) => libc_memcmp(a, b, (uint)count);

    /// <summary>Returns 0, or EINVAL (22) / ERANGE (34) after clearing the destination.</summary>
    internal static unsafe int memcpy_s(void* dest, uint destSize, void* src, uint count)
    {
        if (count == 0)
        {
            return 0;
        }
        if (dest == null)
        {
            return 22;
        }
        if (src == null || destSize < count)
        {
            libc_memset(dest, 0, destSize);
            return src == null ? 22 : 34;
        }
        Buffer.MemoryCopy(src, dest, destSize, count);
        return 0;
    }

    internal static unsafe uint strlen(sbyte* s) => libc_strlen(s);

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
        void* p = libc_calloc(size == 0 ? 1u : size, 1u);
        if (p == null)
        {
            AfxThrowMemoryException();
        }
        return p;
    }

    internal static unsafe void delete(void* p) => libc_free(p);

    /// <summary>delete[] of a block from new[] (the ANSI copies that iqi makes).</summary>
    internal static unsafe void ihn(int p) => libc_free((void*)p);

    /// <summary>The safe alloca's size with its 8-byte node header; an overflow gives a size no heap can supply.</summary>
    internal static unsafe uint had(uint size, int header)
    {
        uint total = uint.MaxValue;
        hac(&total, size, (uint)header);
        return total;
    }
}
