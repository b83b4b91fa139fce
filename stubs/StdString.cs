// Stand-in for MSVC's std::string and the vector helpers (std.basic_string): +4 the characters (inline up to 15,
// else a heap pointer), +20 the length, +24 the capacity; and the members the code calls. Also the list, map and
// hash_map helpers: a list keeps +4 its head node, +8 its size (node: +0 next, +4 prev, +8 value); a map's head
// node is +4 (tree node: +0 left, +4 parent, +8 right, +21 is-nil); an iterator is +0 container, +4 node.
using System.Runtime.InteropServices;
using ScriptingSystem;

namespace std
{
    [StructLayout(LayoutKind.Explicit, Size = 28)]
    public unsafe partial struct basic_string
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
    internal static int* stringNpos = NewNpos();

    static int* NewNpos()
    {
        int* npos = (int*)NativeHeap.New(4);
        *npos = -1;
        return npos;
    }

    // c_str()
    internal static sbyte* StdStringCStr(std.basic_string* s)
    {
        return s->_Myres > 15 ? (sbyte*)s->_Ptr : s->_Buf;
    }

    // size()
    internal static uint StdStringSize(std.basic_string* s)
    {
        return s->_Mysize;
    }

    // operator[] const
    internal static sbyte* StdStringConstAt(std.basic_string* s, uint pos)
    {
        return StdStringCStr(s) + pos;
    }

    // operator[]
    internal static sbyte* StdStringAt(std.basic_string* s, uint pos)
    {
        return StdStringCStr(s) + pos;
    }

    // assign(const char*, n)
    internal static std.basic_string* StdStringAssign(std.basic_string* s, sbyte* chars, uint n)
    {
        sbyte[] copy = new sbyte[n];
        for (uint i = 0; i < n; i++) copy[i] = chars[i];
        if (n > 15 && n > s->_Myres)
        {
            if (s->_Myres > 15) NativeHeap.Delete((void*)s->_Ptr);
            s->_Ptr = (int)NativeHeap.New(n + 1);
            s->_Myres = n;
        }
        sbyte* dst = StdStringCStr(s);
        for (uint i = 0; i < n; i++) dst[i] = copy[i];
        dst[n] = 0;
        s->_Mysize = n;
        return s;
    }

    internal static std.basic_string* StdStringAssign(std.basic_string* s, string text)
    {
        sbyte* tmp = NativeHeap.NewString(text);
        StdStringAssign(s, tmp, (uint)text.Length);
        NativeHeap.Delete(tmp);
        return s;
    }

    // operator=(const string&)
    internal static std.basic_string* StdStringAssign(std.basic_string* s, std.basic_string* right)
    {
        return StdStringAssign(s, StdStringCStr(right), right->_Mysize);
    }

    // find(const string&, pos)
    internal static uint StdStringFind(std.basic_string* s, std.basic_string* what, uint pos)
    {
        sbyte* str = StdStringCStr(s);
        sbyte* sub = StdStringCStr(what);
        for (uint i = pos; i + what->_Mysize <= s->_Mysize; i++)
        {
            uint k = 0;
            while (k < what->_Mysize && str[i + k] == sub[k]) k++;
            if (k == what->_Mysize) return i;
        }
        return (uint)*stringNpos;
    }

    // replace(pos, count, const string&)
    internal static std.basic_string* StdStringReplace(std.basic_string* s, uint pos, uint count, std.basic_string* with)
    {
        string text = new string(StdStringCStr(s), 0, (int)s->_Mysize);
        // A pos + count past the end makes Substring throw ArgumentOutOfRangeException here,
        // whereas std::string::replace shortens count to size() - pos.
        text = text.Substring(0, (int)pos) + new string(StdStringCStr(with), 0, (int)with->_Mysize) + text.Substring((int)(pos + count));
        return StdStringAssign(s, text);
    }

    // ~basic_string()
    internal static void StdStringDestroy(std.basic_string* s)
    {
        if (s->_Myres > 15) NativeHeap.Delete((void*)s->_Ptr);
        s->_Myres = 15;
        s->_Mysize = 0;
        s->_Buf[0] = 0;
    }

    // vector::_Xlen: the requested length is too long
    internal static void IntVectorXlen()
    {
        // This throws InvalidOperationException, whereas MSVC's _Xlen throws std::length_error
        // with this message.
        throw new System.InvalidOperationException("vector<T> too long");
    }

    // allocator<int>::allocate
    internal static int* IntAllocatorAllocate(std.IntAllocator* al, uint count)
    {
        // Nothing checks count * 4 for overflow, unlike MSVC's allocator, which throws
        // std::bad_alloc when the byte size would overflow.
        return (int*)NativeHeap.New(count * 4);
    }

    // The module's atexit destructor: frees the engine statistics block
    internal static void EngineStatisticsFree()
    {
        NativeHeap.Delete(EngineCore.s_stats);
        EngineCore.s_stats = null;
    }

    // vector<NxActor*> / vector<CollisionInfo>::_Xlen: the requested length is too long
    internal static void NxActorVectorXlen()
    {
        IntVectorXlen();
    }

    internal static void CollisionInfoVectorXlen()
    {
        IntVectorXlen();
    }

    // allocator<NxActor*>::allocate / allocator<CollisionInfo>::allocate (56 bytes each)
    internal static NxActor** NxActorAllocatorAllocate(std.NxActorPointerAllocator* al, uint count)
    {
        return (NxActor**)NativeHeap.New(count * 4);
    }

    internal static CollisionInfo* CollisionInfoAllocatorAllocate(std.CollisionInfoAllocator* al, uint count)
    {
        return (CollisionInfo*)NativeHeap.New(count * (uint)sizeof(CollisionInfo));
    }

    // list::_Buynode() for the head: a node linked to itself
    static int ListHead()
    {
        int* head = (int*)NativeHeap.New(12);
        head[0] = (int)head;
        head[1] = (int)head;
        return (int)head;
    }

    // list::_Tidy(): the nodes and the head are freed
    static void ListTidy(void* list)
    {
        int head = *(int*)((byte*)list + 4);
        if (head == 0) return;
        for (int node = *(int*)head; node != head; )
        {
            int next = *(int*)node;
            NativeHeap.Delete((void*)node);
            node = next;
        }
        NativeHeap.Delete((void*)head);
        *(int*)((byte*)list + 4) = 0;
        *(int*)((byte*)list + 8) = 0;
    }

    // list<int> and list<float>: head node, destructor
    internal static std.IntListNod._Node* IntListBuyNode(std.IntList* list) { return (std.IntListNod._Node*)ListHead(); }
    internal static void IntListTidy(std.IntList* list) { ListTidy(list); }
    internal static int FloatListBuyNode(std.FloatList* list) { return ListHead(); }
    internal static void FloatListTidy(std.FloatList* list) { ListTidy(list); }

    // map<float, int>::const_iterator ++: the next node in key order (end stays end)
    internal static void MapConstIteratorInc(std.FloatIntMap.const_iterator* it)
    {
        std.FloatIntTreeNod._Node* node = *(std.FloatIntTreeNod._Node**)((byte*)it + 4);
        if (*TreeNodeIsNil(node) != 0) return;
        if (*TreeNodeIsNil(*TreeNodeRight(node)) == 0)
        {
            node = *TreeNodeRight(node);
            while (*TreeNodeIsNil(*TreeNodeLeft(node)) == 0) node = *TreeNodeLeft(node);
        }
        else
        {
            std.FloatIntTreeNod._Node* parent;
            while (*TreeNodeIsNil(parent = *TreeNodeParent(node)) == 0 && node == *TreeNodeRight(parent)) node = parent;
            node = parent;
        }
        *(int*)((byte*)it + 4) = (int)node;
    }

    // map<float, int>::const_iterator --: the previous node (end goes to the last one)
    internal static void MapConstIteratorDec(std.FloatIntMap.const_iterator* it)
    {
        std.FloatIntTreeNod._Node* node = *(std.FloatIntTreeNod._Node**)((byte*)it + 4);
        if (*TreeNodeIsNil(node) != 0) node = *TreeNodeRight(node);
        else if (*TreeNodeIsNil(*TreeNodeLeft(node)) == 0)
        {
            node = *TreeNodeLeft(node);
            while (*TreeNodeIsNil(*TreeNodeRight(node)) == 0) node = *TreeNodeRight(node);
        }
        else
        {
            std.FloatIntTreeNod._Node* parent;
            while (*TreeNodeIsNil(parent = *TreeNodeParent(node)) == 0 && node == *TreeNodeLeft(parent)) node = parent;
            if (*TreeNodeIsNil(node) == 0) node = parent;
        }
        *(int*)((byte*)it + 4) = (int)node;
    }

    // hash_map<int, ...>::find: the list (+4) node whose key is the one asked, else end()
    internal static std.IntKeyPairList.iterator* HashMapFind(stdext.IntKeyHashMap* map, std.IntKeyPairList.iterator* result, int* key)
    {
        std.IntKeyPairList* list = (std.IntKeyPairList*)((byte*)map + 4);
        int head = *(int*)((byte*)list + 4);
        // This walks every node of the list rather than only the key's bucket; with unique keys it
        // finds the same node as hash_map::find.
        for (int node = *(int*)head; node != head; node = *(int*)node)
        {
            if (*(int*)(node + 8) != *key) continue;
            *(int*)result = (int)list;
            *((int*)result + 1) = node;
            return result;
        }
        return ListEnd(list, result);
    }
}
