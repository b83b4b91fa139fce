// Stand-in for the native heap (MSVC operator new/delete, the C runtime's malloc/free/realloc,
// memmove_s, memset). Every native allocation comes from one arena mapped below 2 GB, so the first commit's
// 32-bit pointer arithmetic (pointers kept in int slots) works unchanged.
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace ScriptingSystem
{
    public static unsafe class NativeHeap
    {
        const long ArenaSize = 256L << 20;
        static byte* s_base, s_top, s_end;
        static readonly Dictionary<uint, Stack<IntPtr>> s_free = new Dictionary<uint, Stack<IntPtr>>();

        [DllImport("libc", SetLastError = true)]
        static extern IntPtr mmap(IntPtr addr, UIntPtr length, int prot, int flags, int fd, IntPtr offset);

        static void Map()
        {
            // PROT_READ|PROT_WRITE, MAP_PRIVATE|MAP_ANONYMOUS|MAP_FIXED_NOREPLACE
            for (long hint = 0x10000000; hint < 0x70000000 && s_base == null; hint += 0x10000000)
            {
                IntPtr p = mmap(new IntPtr(hint), new UIntPtr((ulong)ArenaSize), 3, 0x02 | 0x20 | 0x100000, -1, IntPtr.Zero);
                if (p.ToInt64() == hint)
                    s_base = (byte*)p;
            }
            if (s_base == null)
                throw new OutOfMemoryException("native arena below 2 GB could not be mapped");
            s_top = s_base + 16;
            s_end = s_base + ArenaSize;
        }

        // Blocks carry their rounded size in the 8 bytes before them; memory comes back zeroed.
        public static void* New(uint size)
        {
            lock (s_free)
            {
                if (s_base == null) Map();
                uint rounded = (size + 15u) & ~15u;
                if (rounded == 0) rounded = 16;
                byte* block;
                Stack<IntPtr> stack;
                if (s_free.TryGetValue(rounded, out stack) && stack.Count > 0)
                    block = (byte*)stack.Pop();
                else
                {
                    if (s_top + rounded + 16 > s_end) throw new OutOfMemoryException("native arena full");
                    block = s_top + 16;
                    s_top += rounded + 16;
                    *(uint*)(block - 8) = rounded;
                }
                for (uint i = 0; i < rounded; i++) block[i] = 0;
                return block;
            }
        }

        public static void Delete(void* ptr)
        {
            if (ptr == null) return;
            lock (s_free)
            {
                uint rounded = *(uint*)((byte*)ptr - 8);
                Stack<IntPtr> stack;
                if (!s_free.TryGetValue(rounded, out stack))
                    s_free[rounded] = stack = new Stack<IntPtr>();
                stack.Push((IntPtr)ptr);
            }
        }

        public static uint SizeOf(void* ptr)
        {
            return ptr == null ? 0 : *(uint*)((byte*)ptr - 8);
        }

        public static void* Realloc(void* ptr, uint size)
        {
            void* block = New(size);
            if (ptr != null)
            {
                uint old = SizeOf(ptr);
                Buffer.MemoryCopy(ptr, block, size, old < size ? old : size);
                Delete(ptr);
            }
            return block;
        }

        // A native zero-terminated copy of a managed string
        public static sbyte* NewString(string s)
        {
            s = s ?? "";
            sbyte* p = (sbyte*)New((uint)s.Length + 1);
            for (int i = 0; i < s.Length; i++) p[i] = (sbyte)s[i];
            return p;
        }
    }

    public static unsafe partial class NativeMethods
    {
        public static void* OperatorNew(uint size) { return NativeHeap.New(size); }
        public static void OperatorDelete(void* ptr) { NativeHeap.Delete(ptr); }
        public static void* @new(uint size) { return NativeHeap.New(size); }
        public static void delete(void* ptr) { NativeHeap.Delete(ptr); }
    }
}

internal unsafe partial class Module1
{
    internal static void* @new(uint size) { return ScriptingSystem.NativeHeap.New(size); }
    internal static void delete(void* ptr) { ScriptingSystem.NativeHeap.Delete(ptr); }
    /// <summary>
    /// Like New, this returns zeroed memory and throws OutOfMemoryException when the arena is full,
    /// unlike the C runtime's malloc, which leaves the contents indeterminate and returns null on
    /// failure.
    /// </summary>
    internal static void* malloc(uint size) { return ScriptingSystem.NativeHeap.New(size); }
    internal static void free(void* ptr) { ScriptingSystem.NativeHeap.Delete(ptr); }
    internal static void* realloc(void* ptr, uint size) { return ScriptingSystem.NativeHeap.Realloc(ptr, size); }
    internal static int memmove_s(void* dest, uint destSize, void* src, uint count)
    {
        // Only the size check is made here, while the C runtime's memmove_s also returns EINVAL
        // for a null dest or src.
        if (count > destSize) return 34; // ERANGE
        System.Buffer.MemoryCopy(src, dest, destSize, count);
        return 0;
    }
    internal static void* memset(void* dest, int value, uint count)
    {
        for (uint i = 0; i < count; i++) ((byte*)dest)[i] = (byte)value;
        return dest;
    }
    // The checked STL's invalid-parameter report
    internal static void _invalid_parameter_noinfo()
    {
        // This throws a managed exception, whereas the C runtime's invalid-parameter handler by
        // default ends the process.
        throw new System.ArgumentException("invalid parameter (STL iterator check)");
    }
}
