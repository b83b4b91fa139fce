/*
 * Implements array-vector helpers, list iterators, GC-handle roots and AI glue over raw native
 * memory, using fixed byte offsets in place of fields. Each vector keeps a buffer pointer at
 * offset 4, the end of its used elements at offset 8 and the end of its capacity at offset 12, so
 * sizes are byte differences divided by the element size. Iterators hold the owning container at
 * offset 0 and an element or node pointer at offset 4, and comparisons first check that both
 * iterators share one non-null container. Range copies use memmove_s, and the AI wrappers forward
 * to world, entity and brain calls through a world handle kept at offset 0 of KynapseAI.
 */
using System;
using System.Runtime.InteropServices;

internal partial class Module1
{
    /// <summary>
    /// Releases the buffer at offset 4 when it is non-null, then zeroes the first, last and end
    /// pointers so that the empty vector reports a size of 0.
    /// </summary>
    internal unsafe static void fhs(std.NxActorPointerVector* a)
    {
        uint _Left_size;
        // A zero buffer pointer marks a vector that never allocated, and deleting it is skipped.
        _Left_size = (uint)(*(int*)((int)a + 4));
        if (_Left_size != 0)
        {
            delete((void*)_Left_size);
        }
        *(int*)((int)a + 4) = 0;
        *(int*)((int)a + 8) = 0;
        *(int*)((int)a + 12) = 0;
    }

    /// <summary>
    /// Counts the elements in use as (last - first) / 4, which is the pointer size in this 32-bit
    /// layout. An unallocated vector yields 0 without reading the last pointer. For example, first
    /// 0x1000 and last 0x1010 give 16 &gt;&gt; 2 = 4.
    /// </summary>
    internal unsafe static uint fht(std.NxActorPointerVector* a)
    {
        uint _Left_size;
        int _Count;
        _Left_size = (uint)(*(int*)((int)a + 4));
        if (_Left_size == 0)
        {
            _Count = 0;
        }
        else
        {
            _Count = ((*(int*)((int)a + 8) - (int)_Left_size) >> 2);
        }
        return (uint)(_Count);
    }

    /// <summary>
    /// Works like the pointer-vector count but divides by an element size of 28 bytes, so a 56-byte
    /// span holds 2 elements.
    /// </summary>
    internal unsafe static uint fhx(std.zd* a)
    {
        uint _Left_size;
        int _Count;
        _Left_size = (uint)(*(int*)((int)a + 4));
        if (_Left_size == 0)
        {
            _Count = 0;
        }
        else
        {
            _Count = ((*(int*)((int)a + 8) - (int)_Left_size) / 28);
        }
        return (uint)(_Count);
    }

    /// <summary>
    /// Counts 40-byte history lines; a span of 120 bytes gives 3.
    /// </summary>
    internal unsafe static uint fhz(std.HistoryLineVector* a)
    {
        uint _Left_size;
        int _Count;
        _Left_size = (uint)(*(int*)((int)a + 4));
        if (_Left_size == 0)
        {
            _Count = 0;
        }
        else
        {
            _Count = ((*(int*)((int)a + 8) - (int)_Left_size) / 40);
        }
        return (uint)(_Count);
    }

    /// <summary>
    /// Gives the address of history line _Pos and reports through _invalid_parameter_noinfo when
    /// the vector is empty or _Pos is not below the count.
    /// </summary>
    internal unsafe static GUIConsole.historyLine* fia(std.HistoryLineVector* a, uint _Pos)
    {
        uint _Left_size;
        int _Count = 0;
        _Left_size = (uint)(*(int*)((int)a + 4));
        if (_Left_size != 0)
        {
            _Count = ((*(int*)((int)a + 8) - (int)_Left_size) / 40);
        }
        // Because _Pos is unsigned, a negative index passed in arrives as a very large value and
        // fails this same bound test.
        if (_Left_size == 0 || _Pos >= (uint)_Count)
        {
            _invalid_parameter_noinfo();
        }
        // The element address is first + _Pos * 40; for example, _Pos 2 on a buffer at 0x2000
        // gives 0x2050.
        return (GUIConsole.historyLine*)(_Pos * 40 + *(int*)((int)a + 4));
    }

    /// <summary>
    /// Allocates a GCHandle with no target and stores it as a 32-bit value in the first 4 bytes of
    /// the root. GcRootAssign gives it a target later, and fic frees it, so the three calls must
    /// run in that order.
    /// </summary>
    [System.Diagnostics.DebuggerStepThrough]
    internal unsafe static MNxUserTriggerReportGcRoot* GcRootConstruct(MNxUserTriggerReportGcRoot* a)
    {
        *(int*)a = (int)GCHandle.ToIntPtr(GCHandle.Alloc(null));
        return (MNxUserTriggerReportGcRoot*)((int)a);
    }

    /// <summary>
    /// Rebuilds the GCHandle from the stored value, frees it, then zeroes the slot; calling it
    /// twice would free a zero handle.
    /// </summary>
    [System.Diagnostics.DebuggerStepThrough]
    internal unsafe static void fic(MNxUserTriggerReportGcRoot* a)
    {
        GCHandle b = (GCHandle)new IntPtr(*(int*)a);
        b.Free();
        *(int*)a = 0;
    }

    /// <summary>
    /// Points the existing handle at the trigger report, which keeps the report alive for as long
    /// as the handle stays allocated. It needs a slot set up by GcRootConstruct.
    /// </summary>
    [System.Diagnostics.DebuggerStepThrough]
    internal unsafe static MNxUserTriggerReportGcRoot* GcRootAssign(MNxUserTriggerReportGcRoot* a, ScriptingSystem.MNxUserTriggerReport t)
    {
        GCHandle b = (GCHandle)new IntPtr(*(int*)a);
        b.Target = t;
        return (MNxUserTriggerReportGcRoot*)((int)a);
    }

    /// <summary>
    /// Sets up an empty collision-info vector by zeroing its three pointers; no memory is
    /// allocated.
    /// </summary>
    internal unsafe static std.CollisionInfoVector* fie(std.CollisionInfoVector* a)
    {
        *(int*)((int)a + 4) = 0;
        *(int*)((int)a + 8) = 0;
        *(int*)((int)a + 12) = 0;
        return (std.CollisionInfoVector*)((int)a);
    }

    /// <summary>
    /// Frees the collision-info buffer when there is one and resets the vector to empty.
    /// </summary>
    internal unsafe static void fif(std.CollisionInfoVector* a)
    {
        uint _Left_size;
        _Left_size = (uint)(*(int*)((int)a + 4));
        if (_Left_size != 0)
        {
            delete((void*)_Left_size);
        }
        *(int*)((int)a + 4) = 0;
        *(int*)((int)a + 8) = 0;
        *(int*)((int)a + 12) = 0;
    }

    /// <summary>
    /// Counts collision-info elements at 56 bytes each; a 168-byte span gives 3.
    /// </summary>
    internal unsafe static uint fig(std.CollisionInfoVector* a)
    {
        uint _Left_size;
        int _Count;
        _Left_size = (uint)(*(int*)((int)a + 4));
        if (_Left_size == 0)
        {
            _Count = 0;
        }
        else
        {
            _Count = ((*(int*)((int)a + 8) - (int)_Left_size) / 56);
        }
        return (uint)(_Count);
    }

    /// <summary>
    /// Bounds-checked access to collision info _Pos, at address first + _Pos * 56, with the same
    /// empty and range checks as the history-line accessor.
    /// </summary>
    internal unsafe static CollisionInfo* fih(std.CollisionInfoVector* a, uint _Pos)
    {
        uint _Left_size;
        int _Count = 0;
        _Left_size = (uint)(*(int*)((int)a + 4));
        if (_Left_size != 0)
        {
            _Count = ((*(int*)((int)a + 8) - (int)_Left_size) / 56);
        }
        if (_Left_size == 0 || _Pos >= (uint)_Count)
        {
            _invalid_parameter_noinfo();
        }
        return (CollisionInfo*)(_Pos * 56 + *(int*)((int)a + 4));
    }

    /// <summary>
    /// Returns its first argument unchanged and does nothing with the second.
    /// </summary>
    [System.Runtime.CompilerServices.SpecialName]
    internal unsafe static std.zh* fii(std.zh* a, std.zh* b)
    {
        return a;
    }

    /// <summary>
    /// Gives the capacity rather than the size: it measures from the first pointer to the
    /// end-of-storage pointer at offset 12, in 4-byte slots.
    /// </summary>
    internal unsafe static uint fij(std.NxActorPointerVector* a)
    {
        uint _Left_size;
        int _Count;
        _Left_size = (uint)(*(int*)((int)a + 4));
        if (_Left_size == 0)
        {
            _Count = 0;
        }
        else
        {
            _Count = ((*(int*)((int)a + 12) - (int)_Left_size) >> 2);
        }
        return (uint)(_Count);
    }

    /// <summary>
    /// Builds a begin iterator that records the vector and its first element. The container field
    /// is zeroed before the check so that a failed check leaves no stale owner behind.
    /// </summary>
    internal unsafe static std.NxActorPointerVectorIterator* fik(std.NxActorPointerVector* a, std.NxActorPointerVectorIterator* b)
    {
        NxActor** _Mylast;
        _Mylast = (NxActor**)*(int*)((int)a + 4);
        *(int*)b = 0;
        // Requires first <= last, the ordering every vector in this layout keeps.
        if (!(_Mylast <= (NxActor**)*(int*)((int)a + 8)))
        {
            _invalid_parameter_noinfo();
        }
        *(int*)b = (int)a;
        *(int*)((int)b + 4) = (int)_Mylast;
        return (std.NxActorPointerVectorIterator*)((int)b);
    }

    /// <summary>
    /// Builds the end iterator, which points one past the last element in use (offset 8), after the
    /// same ordering check.
    /// </summary>
    internal unsafe static std.NxActorPointerVectorIterator* fil(std.NxActorPointerVector* a, std.NxActorPointerVectorIterator* b)
    {
        NxActor** _Myend;
        _Myend = (NxActor**)*(int*)((int)a + 8);
        *(int*)b = 0;
        if (!((NxActor**)*(int*)((int)a + 4) <= _Myend))
        {
            _invalid_parameter_noinfo();
        }
        *(int*)b = (int)a;
        *(int*)((int)b + 4) = (int)_Myend;
        return (std.NxActorPointerVectorIterator*)((int)b);
    }

    /// <summary>
    /// Allocates fresh storage for _Capacity pointers. The vector is zeroed first, so on a return
    /// of false it stays empty, and any earlier buffer is not freed here.
    /// </summary>
    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal unsafe static bool fio(std.NxActorPointerVector* a, uint _Capacity)
    {
        *(int*)((int)a + 4) = 0;
        *(int*)((int)a + 8) = 0;
        *(int*)((int)a + 12) = 0;
        // A capacity of zero allocates nothing and reports false.
        if (_Capacity == 0)
        {
            return (false);
        }
        // 1073741823 is 4294967295 / 4 rounded down, the largest count whose byte size still fits
        // in 32 bits.
        if (1073741823 < _Capacity)
        {
            NxActorVectorXlen();
        }
        // The vector starts empty (first == last == buffer), and its end is buffer + capacity * 4;
        // for example, capacity 8 at 0x3000 puts the end at 0x3020.
        NxActor** a2 = NxActorAllocatorAllocate((std.NxActorPointerAllocator*)((int)a), _Capacity);
        *(int*)((int)a + 4) = (int)a2;
        *(int*)((int)a + 8) = (int)a2;
        *(int*)((int)a + 12) = (int)_Capacity * 4 + (int)a2;
        return (true);
    }

    internal unsafe static void fip(std.NxActorPointerVector* a)
    {
        uint _Left_size;
        _Left_size = (uint)(*(int*)((int)a + 4));
        if (_Left_size != 0)
        {
            delete((void*)_Left_size);
        }
        *(int*)((int)a + 4) = 0;
        *(int*)((int)a + 8) = 0;
        *(int*)((int)a + 12) = 0;
    }

    /// <summary>
    /// Writes the pointer held at *_Val into _Count consecutive slots starting at _Ptr and returns
    /// the slot just past the last one written.
    /// </summary>
    internal unsafe static NxActor** fiq(std.NxActorPointerVector* a, NxActor** _Ptr, uint _Count, NxActor** _Val)
    {
        NxActor** _Cur;
        uint _Count0;

        _Count0 = _Count;
        for (_Cur = _Ptr; 0 < _Count; --_Count, ++_Cur)
        {
            *(int*)(_Cur) = *(int*)(_Val);
        }
        // The result is computed from the saved count because the loop counts _Count down to zero.
        return (NxActor**)((int)_Count0 * 4 + (int)_Ptr);
    }

    internal unsafe static std.NxActorPointerVectorVal* fis(std.NxActorPointerVectorVal* a, std.NxActorPointerAllocator* _Al)
    {
        return a;
    }

    internal unsafe static std.NxActorPointerAllocator* fit(std.NxActorPointerAllocator* a)
    {
        return a;
    }

    [System.Runtime.CompilerServices.SpecialName]
    internal unsafe static std.NxActorPointerAllocator* fit(std.NxActorPointerAllocator* a, std.NxActorPointerAllocator* b)
    {
        return a;
    }

    /// <summary>
    /// Builds a begin iterator over a vector of 28-byte elements, checking first &lt;= last as the
    /// pointer version does.
    /// </summary>
    internal unsafe static std.zp* fiu(std.zd* a, std.zp* b)
    {
        std.ew* _Mylast;
        _Mylast = (std.ew*)*(int*)((int)a + 4);
        *(int*)b = 0;
        if (!(_Mylast <= (std.ew*)*(int*)((int)a + 8)))
        {
            _invalid_parameter_noinfo();
        }
        *(int*)b = (int)a;
        *(int*)((int)b + 4) = (int)_Mylast;
        return b;
    }

    /// <summary>
    /// Collision-info counterpart of fio, sizing the storage at 56 bytes per element.
    /// </summary>
    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal unsafe static bool fiw(std.CollisionInfoVector* a, uint _Capacity)
    {
        *(int*)((int)a + 4) = 0;
        *(int*)((int)a + 8) = 0;
        *(int*)((int)a + 12) = 0;
        if (_Capacity == 0)
        {
            return (false);
        }
        // 76695844 is 4294967295 / 56 rounded down, so capacity * 56 cannot pass 32 bits.
        if (76695844 < _Capacity)
        {
            CollisionInfoVectorXlen();
        }
        CollisionInfo* a2 = CollisionInfoAllocatorAllocate((std.CollisionInfoAllocator*)((int)a), _Capacity);
        *(int*)((int)a + 4) = (int)a2;
        *(int*)((int)a + 8) = (int)a2;
        *(int*)((int)a + 12) = (int)_Capacity * 56 + (int)a2;
        return (true);
    }

    internal unsafe static void fix(std.CollisionInfoVector* a)
    {
        uint _Left_size;
        _Left_size = (uint)(*(int*)((int)a + 4));
        if (_Left_size != 0)
        {
            delete((void*)_Left_size);
        }
        *(int*)((int)a + 4) = 0;
        *(int*)((int)a + 8) = 0;
        *(int*)((int)a + 12) = 0;
    }

    internal unsafe static std.CollisionInfoVectorVal* fiy(std.CollisionInfoVectorVal* a, std.CollisionInfoAllocator* _Al)
    {
        return a;
    }

    internal unsafe static std.CollisionInfoAllocator* fiz(std.CollisionInfoAllocator* a)
    {
        return a;
    }

    [System.Runtime.CompilerServices.SpecialName]
    internal unsafe static std.CollisionInfoAllocator* fiz(std.CollisionInfoAllocator* a, std.CollisionInfoAllocator* b)
    {
        return a;
    }

    /// <summary>
    /// Reports the same maximum pointer count that the capacity check in fio enforces.
    /// </summary>
    internal unsafe static uint fje(std.NxActorPointerVector* a)
    {
        return (1073741823);
    }

    internal unsafe static void fjf(std.NxActorPointerVector* a, NxActor** _First, NxActor** _Last)
    {
    }

    /// <summary>
    /// Frees the block at _Ptr directly; the size argument is ignored.
    /// </summary>
    internal unsafe static void fji(std.NxActorPointerAllocator* a, NxActor** _Ptr, uint __unnamed001)
    {
        delete(_Ptr);
    }

    /// <summary>
    /// Maximum collision-info count, equal to the limit checked in fiw.
    /// </summary>
    internal unsafe static uint fjk(std.CollisionInfoVector* a)
    {
        return (76695844);
    }

    internal unsafe static void fjl(std.CollisionInfoVector* a, CollisionInfo* _First, CollisionInfo* _Last)
    {
    }

    internal unsafe static void fjn(std.CollisionInfoAllocator* a, CollisionInfo* _Ptr, uint __unnamed001)
    {
        delete(_Ptr);
    }

    /// <summary>
    /// Builds an iterator over _Ptr after checking that _Pvector is non-null and that _Ptr lies
    /// between its first and last pointers, both inclusive, so the end position is allowed.
    /// </summary>
    internal unsafe static std.NxActorPointerVectorIterator* fjp(std.NxActorPointerVectorIterator* a, NxActor** _Ptr, std._Container_base* _Pvector)
    {
        *(int*)a = 0;
        // The order of the tests matters: the null test runs first, so the bounds are only read
        // from a real container.
        if (_Pvector == null || (NxActor**)*(int*)((int)_Pvector + 4) > _Ptr || _Ptr > (NxActor**)*(int*)((int)_Pvector + 8))
        {
            _invalid_parameter_noinfo();
        }
        *(int*)a = (int)_Pvector;
        *(int*)((int)a + 4) = (int)_Ptr;
        return (std.NxActorPointerVectorIterator*)((int)a);
    }

    /// <summary>
    /// Gives the distance between two iterators in elements, (left - right) &gt;&gt; 2, and
    /// requires both to belong to one non-null container. For example, element pointers 0x1018 and
    /// 0x1008 give 4.
    /// </summary>
    internal unsafe static int fjr(std.NxActorPointerVectorIterator* a, std.NxActorPointerVectorConstIterator* _Right)
    {
        int _Cont;
        _Cont = *(int*)a;
        if (_Cont == 0 || _Cont != *(int*)_Right)
        {
            _invalid_parameter_noinfo();
        }
        return ((*(int*)((int)a + 4) - *(int*)((int)_Right + 4)) >> 2);
    }

    /// <summary>
    /// Inequality test: it returns true when the element pointers differ, after the
    /// shared-container check.
    /// </summary>
    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal unsafe static bool fjt(std.NxActorPointerVectorConstIterator* a, std.NxActorPointerVectorConstIterator* _Right)
    {
        int _Cont;
        _Cont = *(int*)a;
        if (_Cont == 0 || _Cont != *(int*)_Right)
        {
            _invalid_parameter_noinfo();
        }
        // The inner expression is 1 when the pointers are equal, and the outer one flips it, so
        // the result is their inequality.
        return (((byte)(*(int*)((int)a + 4) == *(int*)((int)_Right + 4) ? 1 : 0) == 0 ? 1 : 0) != 0);
    }

    /// <summary>
    /// Checked iterator constructor for 28-byte-element vectors, following the same container and
    /// range rules as fjp.
    /// </summary>
    internal unsafe static std.zp* fju(std.zp* a, std.ew* _Ptr, std._Container_base* _Pvector)
    {
        *(int*)a = 0;
        if (_Pvector == null || (std.ew*)*(int*)((int)_Pvector + 4) > _Ptr || _Ptr > (std.ew*)*(int*)((int)_Pvector + 8))
        {
            _invalid_parameter_noinfo();
        }
        *(int*)a = (int)_Pvector;
        *(int*)((int)a + 4) = (int)_Ptr;
        return (std.zp*)((int)a);
    }

    /// <summary>
    /// Zeroes the first 4 bytes and returns the same pointer.
    /// </summary>
    internal unsafe static std.zu* fjw(std.zu* a)
    {
        *(int*)a = 0;
        return (std.zu*)((int)a);
    }

    internal unsafe static uint fjx(std.NxActorPointerAllocator* a)
    {
        return (1073741823);
    }

    internal unsafe static uint fjy(std.CollisionInfoAllocator* a)
    {
        return (76695844);
    }

    /// <summary>
    /// Const-iterator version of fjp, with the same null and inclusive range checks on _Ptr.
    /// </summary>
    internal unsafe static std.NxActorPointerVectorConstIterator* fjz(std.NxActorPointerVectorConstIterator* a, NxActor** _Ptr, std._Container_base* _Pvector)
    {
        *(int*)a = 0;
        if (_Pvector == null || (NxActor**)*(int*)((int)_Pvector + 4) > _Ptr || _Ptr > (NxActor**)*(int*)((int)_Pvector + 8))
        {
            _invalid_parameter_noinfo();
        }
        *(int*)a = (int)_Pvector;
        *(int*)((int)a + 4) = (int)_Ptr;
        return (std.NxActorPointerVectorConstIterator*)((int)a);
    }

    /// <summary>
    /// Distance between two const iterators, in 4-byte elements.
    /// </summary>
    internal unsafe static int fkb(std.NxActorPointerVectorConstIterator* a, std.NxActorPointerVectorConstIterator* _Right)
    {
        int _Cont;
        _Cont = *(int*)a;
        if (_Cont == 0 || _Cont != *(int*)_Right)
        {
            _invalid_parameter_noinfo();
        }
        return ((*(int*)((int)a + 4) - *(int*)((int)_Right + 4)) >> 2);
    }

    /// <summary>
    /// Equality test on const iterators; iterators from different containers are reported as
    /// invalid rather than compared.
    /// </summary>
    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal unsafe static bool fkc(std.NxActorPointerVectorConstIterator* a, std.NxActorPointerVectorConstIterator* _Right)
    {
        int _Cont;
        _Cont = *(int*)a;
        if (_Cont == 0 || _Cont != *(int*)_Right)
        {
            _invalid_parameter_noinfo();
        }
        return ((byte)(*(int*)((int)a + 4) == *(int*)((int)_Right + 4) ? 1 : 0) != 0);
    }

    internal unsafe static std.zv* fkd(std.zv* a)
    {
        *(int*)a = 0;
        return (std.zv*)((int)a);
    }

    /// <summary>
    /// Copies the pointers in [_First, _Last) forward to _Dest and returns _Dest advanced by the
    /// count. memmove_s is used, so overlapping ranges still copy correctly, and an empty range
    /// copies nothing.
    /// </summary>
    internal unsafe static NxActor** fke(NxActor** _First, NxActor** _Last, NxActor** _Dest)
    {
        int _Count;

        _Count = ((int)_Last - (int)_First) >> 2;
        NxActor** _Dest0 = (NxActor**)(_Count * 4 + (int)_Dest);
        if (0 < _Count)
        {
            // The destination size given equals the byte count, so memmove_s checks against
            // exactly the bytes being copied.
            memmove_s(_Dest, (uint)(_Count * 4), _First, (uint)(_Count * 4));
        }
        return _Dest0;
    }

    /// <summary>
    /// Fills _Count slots from _First with *_Val; the allocator argument is not used.
    /// </summary>
    internal unsafe static void fkf(NxActor** _First, uint _Count, NxActor** _Val, std.NxActorPointerAllocator* _Al)
    {
        NxActor** _Next;

        for (_Next = _First; 0 < _Count; --_Count, ++_Next)
        {
            *(int*)_Next = *(int*)_Val;
        }
    }

    internal unsafe static void fkg(NxActor** _First, NxActor** _Last, std.NxActorPointerAllocator* _Al)
    {
    }

    /// <summary>
    /// Copies [_First, _Last) to _Ptr and returns the end of the copied range; the vector argument
    /// is not read.
    /// </summary>
    internal unsafe static NxActor** fkh(std.NxActorPointerVector* a, NxActor** _First, NxActor** _Last, NxActor** _Ptr)
    {
        uint _Count;

        _Count = (uint)(((int)_Last - (int)_First) >> 2);
        NxActor** _Dest0 = (NxActor**)((int)_Count * 4 + (int)_Ptr);
        if (0 < _Count)
        {
            memmove_s(_Ptr, _Count * 4, _First, _Count * 4);
        }
        return _Dest0;
    }

    /// <summary>
    /// Fills the half-open range [_First, _Last) with *_Val, and does nothing when the range is
    /// empty.
    /// </summary>
    internal unsafe static void fki(NxActor** _First, NxActor** _Last, NxActor** _Val)
    {
        NxActor** _Next0 = _First;
        if (_First != _Last)
        {
            do
            {
                *(int*)_Next0 = *(int*)_Val;
                ++_Next0;
            }
            while (_Next0 != _Last);
        }
    }

    /// <summary>
    /// Backward copy: _Dest marks the end of the destination, so the start is _Dest - count * 4,
    /// and that start is returned. This suits shifting elements toward higher addresses within one
    /// buffer.
    /// </summary>
    internal unsafe static NxActor** fkj(NxActor** _First, NxActor** _Last, NxActor** _Dest)
    {
        int _Count;
        NxActor** _Dest0;

        _Count = ((int)_Last - (int)_First) >> 2;
        // For example, 3 elements with _Dest at 0x1020 copy into 0x1014 through 0x1020 and return
        // 0x1014.
        _Dest0 = (NxActor**)((int)_Dest - _Count * 4);
        if (0 < _Count)
        {
            memmove_s(_Dest0, (uint)(_Count * 4), _First, (uint)(_Count * 4));
        }
        return _Dest0;
    }

    internal unsafe static void fkl(CollisionInfo* _First, CollisionInfo* _Last, std.CollisionInfoAllocator* _Al)
    {
    }

    internal unsafe static NxActor** fkn(NxActor*** _It)
    {
        return (NxActor**)*(int*)_It;
    }

    internal unsafe static std.random_access_iterator_tag* fko(std.random_access_iterator_tag* a, NxActor*** b, NxActor*** c)
    {
        return a;
    }

    internal unsafe static std._Scalar_ptr_iterator_tag fkp(NxActor*** a, NxActor*** b)
    {
        return default(std._Scalar_ptr_iterator_tag);
    }

    /// <summary>
    /// Forward pointer copy like fke; the tag arguments only select this overload and are not read.
    /// </summary>
    internal unsafe static NxActor** fkq(NxActor** _First, NxActor** _Last, NxActor** _Dest, std.random_access_iterator_tag __unnamed003, std._Scalar_ptr_iterator_tag __unnamed004, std._Range_checked_iterator_tag __unnamed005)
    {
        int _Count;

        _Count = ((int)_Last - (int)_First) >> 2;
        NxActor** _Dest0 = (NxActor**)(_Count * 4 + (int)_Dest);
        if (0 < _Count)
        {
            memmove_s(_Dest, (uint)(_Count * 4), _First, (uint)(_Count * 4));
        }
        return _Dest0;
    }

    internal unsafe static void fkr(NxActor** _First, uint _Count, NxActor** _Val, std.NxActorPointerAllocator* __unnamed003, std._Scalar_ptr_iterator_tag __unnamed004, std._Range_checked_iterator_tag __unnamed005)
    {
        NxActor** _Next;

        for (_Next = _First; 0 < _Count; --_Count, ++_Next)
        {
            *(int*)_Next = *(int*)_Val;
        }
    }

    internal unsafe static void fkg(NxActor** _First, NxActor** _Last, std.NxActorPointerAllocator* _Al, std._Scalar_ptr_iterator_tag __unnamed003)
    {
    }

    internal unsafe static NxActor** fks(NxActor** _First, NxActor** _Last, NxActor** _Dest, std.NxActorPointerAllocator* _Al)
    {
        uint _Count;

        _Count = (uint)(((int)_Last - (int)_First) >> 2);
        NxActor** _Dest0 = (NxActor**)((int)_Count * 4 + (int)_Dest);
        if (0 < _Count)
        {
            memmove_s(_Dest, _Count * 4, _First, _Count * 4);
        }
        return _Dest0;
    }

    /// <summary>
    /// Fills [_First, _Last) with *_Val by advancing _First itself.
    /// </summary>
    internal unsafe static void fkt(NxActor** _First, NxActor** _Last, NxActor** _Val)
    {
        if (_First != _Last)
        {
            do
            {
                *(int*)_First = *(int*)_Val;
                ++_First;
            }
            while (_First != _Last);
        }
    }

    internal unsafe static std._Undefined_move_tag fku(NxActor*** a)
    {
        return default(std._Undefined_move_tag);
    }

    /// <summary>
    /// Backward copy identical to fkj, returning the start of the destination.
    /// </summary>
    internal unsafe static NxActor** fkv(NxActor** _First, NxActor** _Last, NxActor** _Dest, std.random_access_iterator_tag _First_dest_cat, std._Undefined_move_tag __unnamed004, std._Range_checked_iterator_tag __unnamed005)
    {
        int _Count;
        NxActor** _Dest0;

        _Count = ((int)_Last - (int)_First) >> 2;
        _Dest0 = (NxActor**)((int)_Dest - _Count * 4);
        if (0 < _Count)
        {
            memmove_s(_Dest0, (uint)(_Count * 4), _First, (uint)(_Count * 4));
        }
        return _Dest0;
    }

    internal unsafe static std._Nonscalar_ptr_iterator_tag fkw(CollisionInfo** a, CollisionInfo** b)
    {
        return default(std._Nonscalar_ptr_iterator_tag);
    }

    internal unsafe static void fkl(CollisionInfo* _First, CollisionInfo* _Last, std.CollisionInfoAllocator* _Al, std._Nonscalar_ptr_iterator_tag __unnamed003)
    {
    }

    internal unsafe static void fkx(std.CollisionInfoAllocator* a, CollisionInfo* _Ptr)
    {
    }

    internal unsafe static NxActor** fkn(NxActor*** _It, std._Unchanged_checked_iterator_base_type_tag __unnamed001)
    {
        return (NxActor**)*(int*)_It;
    }

    internal unsafe static void fky(NxActor** _First, uint _Count, NxActor** _Val)
    {
        NxActor** _Next;

        for (_Next = _First; 0 < _Count; --_Count, ++_Next)
        {
            *(int*)_Next = *(int*)_Val;
        }
    }

    internal unsafe static NxActor** fkz(NxActor** _First, NxActor** _Last, NxActor** _Dest, std.NxActorPointerAllocator* _Al, std._Undefined_move_tag __unnamed004, std._Range_checked_iterator_tag __unnamed005)
    {
        uint _Count;

        _Count = (uint)(((int)_Last - (int)_First) >> 2);
        NxActor** _Dest0 = (NxActor**)((int)_Count * 4 + (int)_Dest);
        if (0 < _Count)
        {
            memmove_s(_Dest, _Count * 4, _First, _Count * 4);
        }
        return _Dest0;
    }

    /// <summary>
    /// A further backward-copy overload; it ignores its tags and returns _Dest - count * 4.
    /// </summary>
    internal unsafe static NxActor** fla(NxActor** _First, NxActor** _Last, NxActor** _Dest, std.random_access_iterator_tag __unnamed003, std._Scalar_ptr_iterator_tag __unnamed004, std._Range_checked_iterator_tag __unnamed005)
    {
        int _Count;
        NxActor** _Dest0;

        _Count = ((int)_Last - (int)_First) >> 2;
        _Dest0 = (NxActor**)((int)_Dest - _Count * 4);
        if (0 < _Count)
        {
            memmove_s(_Dest0, (uint)(_Count * 4), _First, (uint)(_Count * 4));
        }
        return _Dest0;
    }

    internal unsafe static void flb(CollisionInfo* _Ptr)
    {
    }

    internal unsafe static std.random_access_iterator_tag* flc(std.random_access_iterator_tag* a, NxActor*** b)
    {
        return a;
    }

    internal unsafe static void fld(NxActor** _First, uint _Count, NxActor** _Val, std.random_access_iterator_tag __unnamed003, std._Range_checked_iterator_tag __unnamed004)
    {
        NxActor** _Next;

        for (_Next = _First; 0 < _Count; --_Count, ++_Next)
        {
            *(int*)_Next = *(int*)_Val;
        }
    }

    internal unsafe static NxActor** fle(NxActor** _First, NxActor** _Last, NxActor** _Dest, std.NxActorPointerAllocator* _Al)
    {
        uint _Count;

        _Count = (uint)(((int)_Last - (int)_First) >> 2);
        NxActor** _Dest0 = (NxActor**)((int)_Count * 4 + (int)_Dest);
        if (0 < _Count)
        {
            memmove_s(_Dest, _Count * 4, _First, _Count * 4);
        }
        return _Dest0;
    }

    /// <summary>
    /// Count-based fill that writes nothing when _Count is 0.
    /// </summary>
    internal unsafe static void fld(NxActor** _First, uint _Count, NxActor** _Val, std._Range_checked_iterator_tag __unnamed003)
    {
        if (0 < _Count)
        {
            do
            {
                *(int*)_First = *(int*)_Val;
                --_Count;
                ++_First;
            }
            while (0 < _Count);
        }
    }

    internal unsafe static NxActor** flf(NxActor** _First, NxActor** _Last, NxActor** _Dest, std.NxActorPointerAllocator* __unnamed003, std._Scalar_ptr_iterator_tag __unnamed004, std._Range_checked_iterator_tag __unnamed005)
    {
        uint _Count;

        _Count = (uint)(((int)_Last - (int)_First) >> 2);
        NxActor** _Dest0 = (NxActor**)((int)_Count * 4 + (int)_Dest);
        if (0 < _Count)
        {
            memmove_s(_Dest, _Count * 4, _First, _Count * 4);
        }
        return _Dest0;
    }

    internal unsafe static void flg(NxSphere* a)
    {
    }

    /// <summary>
    /// Writes x, y and z to consecutive floats at offsets 0, 4 and 8 and returns the vector.
    /// </summary>
    internal unsafe static NxVec3* dxk(NxVec3* a, float nx, float ny, float nz)
    {
        *(float*)a = nx;
        *(float*)((int)a + 4) = ny;
        *(float*)((int)a + 8) = nz;
        return a;
    }

    /// <summary>
    /// Lays out a sphere as the center's three floats followed by the radius at offset 12.
    /// </summary>
    internal unsafe static NxSphere* fgg(NxSphere* a, NxVec3* _center, float _radius)
    {
        *(float*)a = *(float*)((NxVec3*)((int)_center));
        *(float*)((int)a + 4) = *(float*)((int)_center + 4);
        *(float*)((int)a + 8) = *(float*)((int)_center + 8);
        *(float*)((int)a + 12) = _radius;
        return (NxSphere*)((int)a);
    }

    internal unsafe static void fll(CFBotAction* a)
    {
        KynapseActionDestroy((KynapseAction*)a);
    }

    /// <summary>
    /// Returns 1 only when paramData and its name are non-null and the name's first byte equals 95;
    /// otherwise it returns 0.
    /// </summary>
    internal unsafe static byte fls(Kaim.CBrain* a, Kaim.CData* paramData)
    {
        if (paramData != null && DataGetName(paramData) != null)
        {
            // DataGetName is called a second time here instead of reusing the first result.
            return (byte)(*DataGetName(paramData) == 95 ? 1 : 0);
        }
        return 0;
    }

    /// <summary>
    /// Gives the squared distance between a and b without a square root; for example, (0,0,0) and
    /// (3,4,0) give 25.
    /// </summary>
    internal unsafe static float CVectorSquareDistance(Kaim.CVector* a, Kaim.CVector* b)
    {
        float f_dx;
        float f_dy;
        float f_dz;         // distance in each axis
        float f_x;
        float f_y;
        float f_z;

        f_x = *(float*)(a);
        f_y = *(float*)((int)a + 4);
        f_z = *(float*)((int)a + 8);

        f_dx = *(float*)(b) - f_x;
        f_dy = *(float*)((int)b + 4) - f_y;
        f_dz = *(float*)((int)b + 8) - f_z;

        // Products are summed in double and narrowed to float once at the end.
        return (float)((double)f_dz * f_dz + (double)f_dx * f_dx + (double)f_dy * f_dy);
    }

    /// <summary>
    /// Stores the spatial graph pointer at offset 4 of the heuristic.
    /// </summary>
    internal unsafe static void HeuristicSetGraph(Kaim.CHeuristic* a, Kaim.CSpatialGraph* graph)
    {
        *(int*)((int)a + 4) = (int)graph;
    }

    /// <summary>
    /// Gives the straight-line distance between the positions stored at offset 4 of each vertex, as
    /// the square root of the squared distance. Continuing the example, 25 gives a cost of 5. It
    /// returns 1 in every case.
    /// </summary>
    internal unsafe static byte HeuristicEuclidianDistanceGetCost(Kaim.CHeuristicEuclidianDistance* a, Kaim.CEntity* __unnamed000, Kaim.CVertex* start, Kaim.CVertex* goal, float* cost)
    {
        float distance;

        // The argument order makes no difference, since squared differences are symmetric.
        distance = CVectorSquareDistance((Kaim.CVector*)((int)goal + 4), (Kaim.CVector*)((int)start + 4));
        *cost = (float)System.Math.Sqrt(distance);
        return 1;
    }

    internal unsafe static void fmg(CFBotBrain* a)
    {
        KynapseBrainDestroy((KynapseBrain*)a);
    }

    internal unsafe static void fmw(CFBotEntity* a)
    {
        KynapseEntityDestroy((KynapseEntity*)a);
    }

    internal unsafe static byte fmx(CFBotEntity* a, Kaim.CData* configData)
    {
        return (KynapseEntityInitialize((KynapseEntity*)a, configData));
    }

    internal unsafe static byte fmy(CFBotEntity* a)
    {
        return (KynapseEntityGetInput((KynapseEntity*)a));
    }

    internal unsafe static byte fnf(Kaim.CAgent* a, Kaim.CData* paramData)
    {
        if (paramData != null && DataGetName(paramData) != null)
        {
            return (byte)(*DataGetName(paramData) == 95 ? 1 : 0);
        }
        return 0;
    }

    internal unsafe static void fng(Kaim.CAgent* a)
    { }

    internal unsafe static void fnh(Kaim.CAgent* a)
    { }

    internal unsafe static void fni(Kaim.CAgent* a)
    { }

    /// <summary>
    /// Sets the flag byte at offset 16 to 1 before storing the index at offset 12, so the agent is
    /// marked as having a managed index.
    /// </summary>
    internal unsafe static void KynapseAgentSetManagedIndex(KynapseAgent* a, int ManagedIndex)
    {
        *(sbyte*)((int)a + 16) = 1;
        *(int*)((int)a + 12) = ManagedIndex;
    }

    internal unsafe static byte fnn(KynapseAgent* a, Kaim.CData* configData)
    {
        return (AgentInitialize((Kaim.CAgent*)a, configData));
    }

    internal unsafe static byte fno(KynapseAgent* a, Kaim.CData* paramData)
    {
        if (paramData != null && DataGetName(paramData) != null)
        {
            return (byte)(*DataGetName(paramData) == 95 ? 1 : 0);
        }
        return 0;
    }

    internal unsafe static void fnp(KynapseAgent* a)
    { }

    /// <summary>
    /// Reads a single byte flag at offset 1936 of the map builder.
    /// </summary>
    internal unsafe static byte fnv(Kaim.CMapBuilder* a)
    {
        return (*(byte*)((int)a + 1936));
    }

    /// <summary>
    /// Returns the character pointer stored at offset 1940.
    /// </summary>
    internal unsafe static sbyte* fnw(Kaim.CMapBuilder* a)
    {
        return (sbyte*)(*(int*)((int)a + 1940));
    }

    /// <summary>
    /// Stores the render-graph flag byte at offset 2083.
    /// </summary>
    internal unsafe static void fnx(Kaim.CMapBuilder* a, byte doRenderGraph)
    {
        *(byte*)((int)a + 2083) = doRenderGraph;
    }

    /// <summary>
    /// Stores the local-render flag byte at offset 2086.
    /// </summary>
    internal unsafe static void fny(Kaim.CMapBuilder* a, byte doRenderLocally)
    {
        *(byte*)((int)a + 2086) = doRenderLocally;
    }

    /// <summary>
    /// Converts the float at offset 8 to milliseconds by scaling by 1000 and truncating toward
    /// zero; for example, 0.0166 gives 16.
    /// </summary>
    internal unsafe static int foi(KynapseAI* a)
    {
        return ((int)(*(float*)((int)a + 8) * 1000d));
    }

    /// <summary>
    /// Destroys the world when the handle is non-zero, leaving the handle field as it is, and then
    /// calls EngineDomainUnloaded in every case.
    /// </summary>
    internal unsafe static void foj(KynapseAI* a)
    {
        uint pData = (uint)(*(int*)a);
        if (pData != 0)
        {
            AiWorldDestroy(pData);
        }

        EngineDomainUnloaded();
    }

    /// <summary>
    /// Resets the world in place, leaving the handle unchanged; a zero handle makes this do
    /// nothing.
    /// </summary>
    internal unsafe static void KynapseAIResetWorld(KynapseAI* a)
    {
        uint pData = (uint)(*(int*)a);
        if (pData != 0)
        {
            AiWorldReset(pData);
        }
    }

    /// <summary>
    /// Destroys the world and clears the handle, so later reset and destroy calls see 0 and skip.
    /// </summary>
    internal unsafe static void KynapseAIDestroyWorld(KynapseAI* a)
    {
        uint pData = (uint)(*(int*)a);
        if (pData != 0)
        {
            AiWorldDestroy(pData);
            *(int*)a = 0;
        }
    }

    /// <summary>
    /// Passes the world on to SetCollisionWorld; the KynapseAI argument is not read.
    /// </summary>
    internal unsafe static void KynapseAISetWorld(KynapseAI* a, World* world)
    {
        SetCollisionWorld(world);
    }

    internal unsafe static void KynapseAIAddEntity(KynapseAI* a, Kaim.CEntity* entity)
    {
        AiWorldAddEntity(*(int*)a, entity);
    }

    /// <summary>
    /// Removes the entity from the world first, and destroys it only when destroy is true, so the
    /// world no longer refers to the entity when it is destroyed.
    /// </summary>
    internal unsafe static void KynapseAIRemoveEntity(KynapseAI* a, Kaim.CEntity* entity, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool destroy)
    {
        AiWorldRemoveEntity(*(int*)a, entity);

        if (destroy)
        {
            EntityDestroy(entity);
        }
    }

    /// <summary>
    /// Looks up an entity definition by the string's C text, and returns null when no world handle
    /// is set.
    /// </summary>
    internal unsafe static Kaim.CEntityDefinition* fos(KynapseAI* a, std.basic_string* definition)
    {
        if (*(int*)a != 0)
        {
            return AiWorldGetEntityDefinition(*(int*)a, StdStringCStr(definition));
        }

        return null;
    }

    /// <summary>
    /// The name given to the world is the string stored at offset 516 inside userdata, and userdata
    /// is also passed through as the entity's user data.
    /// </summary>
    internal unsafe static Kaim.CEntity* KynapseAICreateEntity(KynapseAI* a, std.basic_string* name, Kaim.CEntityDefinition* EntDef, int EntMask, void* userdata)
    {
        // The mask is reinterpreted as unsigned, so a negative mask keeps its bit pattern.
        return AiWorldCreateEntity(StdStringCStr((std.basic_string*)((int)userdata + 516)), EntDef, (uint)EntMask, userdata);
    }

    /// <summary>
    /// Turns on the graph display flag at offset 144 and copies the graph name into the string at
    /// offset 148.
    /// </summary>
    internal unsafe static void fov(KynapseAI* a, std.basic_string* graph_name)
    {
        *(sbyte*)((int)a + 144) = 1;
        StdStringAssign((std.basic_string*)((int)a + 148), graph_name);
    }

    /// <summary>
    /// Clears only the display flag; the stored graph name stays in place for a later display.
    /// </summary>
    internal unsafe static void KynapseAIHideGraph(KynapseAI* a)
    {
        *(sbyte*)((int)a + 144) = 0;
    }

    internal unsafe static void KynapseAIDisplay(KynapseAI* a)
    {
    }

    /// <summary>
    /// Reports that the list is empty when its count at offset 8 is zero.
    /// </summary>
    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal unsafe static bool fpb(std.FloatList* a)
    {
        return ((byte)(*(int*)((int)a + 8) == 0 ? 1 : 0) != 0);
    }

    /// <summary>
    /// Makes an iterator that holds the list in its first field and, in its second, the node
    /// pointer read from offset 4 of the list.
    /// </summary>
    internal unsafe static std.FloatList.iterator* fpf(std.FloatList* a, std.FloatList.iterator* b)
    {
        *(int*)((int)b + 4) = *(int*)((int)a + 4);
        *(int*)b = (int)a;
        return (std.FloatList.iterator*)((int)b);
    }

    /// <summary>
    /// Returns the address of the node's first link field at offset 0; fpn gives the field at
    /// offset 4, and fpo gives the float value at offset 8.
    /// </summary>
    internal unsafe static std.FloatListNod._Node** fpj(std.FloatListNod._Node* _Pnode)
    {
        return ((std.FloatListNod._Node**)((int)_Pnode));
    }

    /// <summary>
    /// Stores the node, then rejects a null list through _invalid_parameter_noinfo before recording
    /// the list as the owner.
    /// </summary>
    internal unsafe static std.FloatList.iterator* fpk(std.FloatList.iterator* a, std.FloatListNod._Node* _Pnode, std.FloatList* _Plist)
    {
        *(int*)a = 0;
        *(int*)((int)a + 4) = (int)_Pnode;
        if (_Plist == null)
        {
            _invalid_parameter_noinfo();
        }
        *(int*)a = (int)_Plist;
        return ((std.FloatList.iterator*)((int)a));
    }

    internal unsafe static std.FloatListNod._Node** fpn(std.FloatListNod._Node* _Pnode)
    {
        return ((std.FloatListNod._Node**)((int)_Pnode + 4));
    }

    internal unsafe static float* fpo(std.FloatListNod._Node* _Pnode)
    {
        return ((float*)((int)_Pnode + 8));
    }

    /// <summary>
    /// Const-iterator version of fpk, with the same null-list check.
    /// </summary>
    internal unsafe static std.FloatList.const_iterator* fpp(std.FloatList.const_iterator* a, std.FloatListNod._Node* _Pnode, std.FloatList* _Plist)
    {
        *(int*)a = 0;
        *(int*)((int)a + 4) = (int)_Pnode;
        if (_Plist == null)
        {
            _invalid_parameter_noinfo();
        }
        *(int*)a = (int)_Plist;
        return ((std.FloatList.const_iterator*)((int)a));
    }

    internal unsafe static std.acg* fpq(std.acg* a)
    {
        *(int*)a = 0;
        return ((std.acg*)((int)a));
    }

    /// <summary>
    /// Equality of two list const iterators, valid only for iterators on the same non-null list.
    /// </summary>
    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal unsafe static bool fpu(std.FloatList.const_iterator* a, std.FloatList.const_iterator* _Right)
    {
        int _Cont;
        _Cont = *(int*)a;
        if (_Cont == 0 || _Cont != *(int*)_Right)
        {
            _invalid_parameter_noinfo();
        }
        return ((byte)(*(int*)((int)a + 4) == *(int*)((int)_Right + 4) ? 1 : 0) != 0);
    }

    /// <summary>
    /// Normalises the result of BrainInitialize to exactly 0 or 1.
    /// </summary>
    internal unsafe static byte fpy(KynapseBrain* a, Kaim.CData* configdata)
    {
        return (byte)((BrainInitialize((Kaim.CBrain*)a, configdata) != 0 ? 1 : 0));
    }

    /// <summary>
    /// Applies the same test as fls to service parameter data: 1 when the name's first byte is 95,
    /// and 0 when the data or name is null.
    /// </summary>
    internal unsafe static byte fqb(Kaim.CBaseService* a, Kaim.CData* paramData)
    {
        if (paramData != null && DataGetName(paramData) != null)
        {
            return (byte)(*DataGetName(paramData) == 95 ? 1 : 0);
        }
        return 0;
    }

    internal unsafe static void fqc(Kaim.CBaseService* a)
    { }

    internal unsafe static void fqe(Kaim.CBrainService* a)
    { }

    internal unsafe static void fqf(Kaim.CBrainService* a)
    { }

    /// <summary>
    /// Brain-service counterpart of KynapseAgentSetManagedIndex, with the flag at offset 12 and the
    /// index at offset 8.
    /// </summary>
    internal unsafe static void KynapseBrainServiceSetManagedIndex(KynapseBrainService* a, int ManagedIndex)
    {
        *(sbyte*)((int)a + 12) = 1;
        *(int*)((int)a + 8) = ManagedIndex;
    }
}
