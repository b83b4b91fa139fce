// Stand-in for MSVC's std::string and the vector helpers (std.bd in the decompiled code): +4 the characters (inline up to 15,
// else a heap pointer), +20 the length, +24 the capacity; and the members the code calls.
using System.Runtime.InteropServices;
using ScriptingSystem;

namespace std
{
    [StructLayout(LayoutKind.Explicit, Size = 28)]
    public unsafe partial struct bd
    {
        [FieldOffset(4)] public fixed sbyte _Buf[16];
        [FieldOffset(4)] public int _Ptr;
        [FieldOffset(20)] public uint _Mysize;
        [FieldOffset(24)] public uint _Myres;
    }
}

internal unsafe partial class Module1
{
    // std::string::npos
    internal static int* dtx = NewNpos();

    static int* NewNpos()
    {
        int* npos = (int*)NativeHeap.New(4);
        *npos = -1;
        return npos;
    }

    // c_str()
    internal static sbyte* gry(std.bd* s)
    {
        return s->_Myres > 15 ? (sbyte*)s->_Ptr : s->_Buf;
    }

    // size()
    internal static uint gtj(std.bd* s)
    {
        return s->_Mysize;
    }

    // operator[] const
    internal static sbyte* iep(std.bd* s, uint pos)
    {
        return gry(s) + pos;
    }

    // operator[]
    internal static sbyte* gtb(std.bd* s, uint pos)
    {
        return gry(s) + pos;
    }

    // assign(const char*, n)
    internal static std.bd* StdStringAssign(std.bd* s, sbyte* chars, uint n)
    {
        sbyte[] copy = new sbyte[n];
        for (uint i = 0; i < n; i++) copy[i] = chars[i];
        if (n > 15 && n > s->_Myres)
        {
            if (s->_Myres > 15) NativeHeap.Delete((void*)s->_Ptr);
            s->_Ptr = (int)NativeHeap.New(n + 1);
            s->_Myres = n;
        }
        sbyte* dst = gry(s);
        for (uint i = 0; i < n; i++) dst[i] = copy[i];
        dst[n] = 0;
        s->_Mysize = n;
        return s;
    }

    internal static std.bd* StdStringAssign(std.bd* s, string text)
    {
        sbyte* tmp = NativeHeap.NewString(text);
        StdStringAssign(s, tmp, (uint)text.Length);
        NativeHeap.Delete(tmp);
        return s;
    }

    // operator=(const string&)
    internal static std.bd* gtd(std.bd* s, std.bd* right)
    {
        return StdStringAssign(s, gry(right), right->_Mysize);
    }

    // find(const string&, pos)
    internal static uint grz(std.bd* s, std.bd* what, uint pos)
    {
        sbyte* str = gry(s);
        sbyte* sub = gry(what);
        for (uint i = pos; i + what->_Mysize <= s->_Mysize; i++)
        {
            uint k = 0;
            while (k < what->_Mysize && str[i + k] == sub[k]) k++;
            if (k == what->_Mysize) return i;
        }
        return (uint)*dtx;
    }

    // replace(pos, count, const string&)
    internal static std.bd* hov(std.bd* s, uint pos, uint count, std.bd* with)
    {
        string text = new string(gry(s), 0, (int)s->_Mysize);
        text = text.Substring(0, (int)pos) + new string(gry(with), 0, (int)with->_Mysize) + text.Substring((int)(pos + count));
        return StdStringAssign(s, text);
    }

    // ~basic_string()
    internal static void grx(std.bd* s)
    {
        if (s->_Myres > 15) NativeHeap.Delete((void*)s->_Ptr);
        s->_Myres = 15;
        s->_Mysize = 0;
        s->_Buf[0] = 0;
    }

    // vector::_Xlen: the requested length is too long
    internal static void fdo()
    {
        throw new System.InvalidOperationException("vector<T> too long");
    }

    // allocator<int>::allocate
    internal static int* fdk(std.cw* al, uint count)
    {
        return (int*)NativeHeap.New(count * 4);
    }

    // The module's atexit destructor: frees the engine statistics block
    internal static void fho()
    {
        NativeHeap.Delete(EngineCore.s_stats);
        EngineCore.s_stats = null;
    }
}
