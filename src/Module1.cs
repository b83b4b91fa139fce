/*
 * Static bridge functions that the native engine calls to reach managed scripting code. Render,
 * tick, networking, console, dialog and spawn callbacks forward to
 * ScriptingSystem.LogicCore.s_logicCore, or to a managed object found by an index stored in native
 * memory. Most of them catch exceptions and print them through Helpers.PrintError, so the
 * exception does not return to the native caller. Actor creation passes the native world and actor
 * to the new MActor through the static s_spawnWorld and s_spawnActor fields, which are set just
 * before construction and always cleared afterwards. The rest are low-level helpers: native
 * vectors read as three pointer words at int offsets 1 to 3, with _invalid_parameter_noinfo called
 * on bad positions, plus string, vector-math and struct-copy helpers.
 */
using System;
using System.ComponentModel;
using System.Reflection;
using ScriptingSystem;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Windows.Forms;

internal unsafe partial class Module1
{
    /// <summary>
    /// Forwards the motion-blur pass to LogicCore. The int at byte offset 3028 of the native world
    /// is used as the key into MWorld.s_worlds, and the native camera is wrapped in a new MCamera.
    /// Nothing happens when no LogicCore exists.
    /// </summary>
    internal static unsafe void SSystemActorsMotionBlurRender(void* world, void* camera)
    {
        // Any exception from the lookup, the cast or the script handler is printed here rather
        // than thrown back into the native render loop.
        try
        {
            if (ScriptingSystem.LogicCore.s_logicCore != null)
            {
                ScriptingSystem.LogicCore.s_logicCore.MotionBlurRender((MWorld)(MWorld.s_worlds[*(int*)((byte*)world + 3028)]), new ScriptingSystem.MCamera((Camera*)camera));
            }
        }
        catch (Exception exception)
        {
            ScriptingSystem.Helpers.PrintError(exception, "Scripting System Exception");
        }
    }
    /// <summary>
    /// Same lookup and wrapping as the motion-blur callback, but forwards to PostRender.
    /// </summary>
    internal static unsafe void SSystemActorsPostRender(void* world, void* camera)
    {
        try
        {
            if (ScriptingSystem.LogicCore.s_logicCore != null)
            {
                ScriptingSystem.LogicCore.s_logicCore.PostRender((ScriptingSystem.MWorld)(ScriptingSystem.MWorld.s_worlds[*(int*)((byte*)world + 3028)]), new ScriptingSystem.MCamera((Camera*)camera));
            }
        }
        catch (Exception exception)
        {
            ScriptingSystem.Helpers.PrintError(exception, "Scripting System Exception");
        }
    }
    /// <summary>
    /// Ticks the managed world that matches the native world. The world's managed actor count is
    /// added to the int at byte offset 48 of the engine statistics block before the LogicCore
    /// check, so that counter grows even when no LogicCore exists.
    /// </summary>
    internal static unsafe void SSystemScriptsTickAll(void* world)
    {
        try
        {
            *(int*)((byte*)EngineGetStatistics() + 48) += ((ScriptingSystem.MWorld)(ScriptingSystem.MWorld.s_worlds[*(int*)((byte*)world + 3028)])).MActors.Count;
            // The world is looked up again by the same offset-3028 key. A missing key or a wrong
            // type throws inside the try and is only printed.
            if (ScriptingSystem.LogicCore.s_logicCore != null)
            {
                ScriptingSystem.LogicCore.s_logicCore.TickWorld((ScriptingSystem.MWorld)(ScriptingSystem.MWorld.s_worlds[*(int*)((byte*)world + 3028)]));
            }
        }
        catch (Exception exception)
        {
            ScriptingSystem.Helpers.PrintError(exception, "Scripting System Exception");
        }
    }
    /// <summary>
    /// Wraps the native client in a new MNetworkClient and reports the join to LogicCore. Any
    /// exception is printed.
    /// </summary>
    internal static unsafe void SSystemNetworkClientJoined(NetworkClient* client)
    {
        try
        {
            ScriptingSystem.LogicCore.s_logicCore.NetworkClientJoined(new ScriptingSystem.MNetworkClient(client));
        }
        catch (Exception exception)
        {
            ScriptingSystem.Helpers.PrintError(exception, "Scripting System Exception");
        }
    }
    // The engine asks whether a connecting client may join: "" accepts (LogicCore authorizes it), else the reason to refuse
    internal static unsafe string SSystemNetworkClientAuthorize(NetworkClient* client)
    {
        // The three outcomes: LogicCore's returned string, a fall-through to "" after direct
        // authorization, or the exception message after marking the client unauthorized.
        try
        {
            if (ScriptingSystem.LogicCore.s_logicCore != null)
            {
                // When LogicCore answers, its string is returned as is, and this method does not
                // call NetworkClientSetAuthorized itself.
                return ScriptingSystem.LogicCore.s_logicCore.NetworkClientAuthorize(new ScriptingSystem.MNetworkClient(client));
            }
            // With no LogicCore, every client is marked authorized and the method falls through to
            // return "", meaning accept.
            NetworkClientSetAuthorized(client, true);
        }
        catch (Exception exception)
        {
            ScriptingSystem.Helpers.PrintError(exception, "Scripting System Exception");
            // On failure the client is marked unauthorized first, and the exception text then
            // becomes the refusal reason.
            NetworkClientSetAuthorized(client, false);
            return exception.Message;
        }
        return "";
    }
    /// <summary>
    /// The host address arrives as a null-terminated byte string. The string(sbyte*) constructor
    /// turns it into a managed string before it is passed to Client_ConnectedToServer.
    /// </summary>
    internal static unsafe void SSystemClientConnectedToServer(sbyte* hostAddress)
    {
        try
        {
            if (ScriptingSystem.LogicCore.s_logicCore != null)
            {
                ScriptingSystem.LogicCore.s_logicCore.Client_ConnectedToServer(new string(hostAddress));
            }
        }
        catch (Exception exception)
        {
            ScriptingSystem.Helpers.PrintError(exception, "Scripting System Exception");
        }
    }
    /// <summary>
    /// Tells LogicCore that this client lost its server. Any exception is printed.
    /// </summary>
    internal static void SSystemClientLostServer()
    {
        try
        {
            ScriptingSystem.LogicCore.s_logicCore.Client_LostServer();
        }
        catch (Exception exception)
        {
            ScriptingSystem.Helpers.PrintError(exception, "Scripting System Exception");
        }
    }
    /// <summary>
    /// Reports a departing client, wrapped in a new MNetworkClient, when a LogicCore exists.
    /// </summary>
    internal static unsafe void SSystemNetworkClientLeft(NetworkClient* client)
    {
        try
        {
            if (ScriptingSystem.LogicCore.s_logicCore != null)
            {
                ScriptingSystem.LogicCore.s_logicCore.NetworkClientLeft(new ScriptingSystem.MNetworkClient(client));
            }
        }
        catch (Exception exception)
        {
            ScriptingSystem.Helpers.PrintError(exception, "Scripting System Exception");
        }
    }
    /// <summary>
    /// Returns LogicCore's verdict on a command typed locally, marshaled back to native code as a
    /// single byte. The result is false when no LogicCore exists or when the handler throws.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool SSystemProcessLocalConsoleCommand(sbyte* command)
    {
        try
        {
            if (ScriptingSystem.LogicCore.s_logicCore != null)
            {
                return ScriptingSystem.LogicCore.s_logicCore.ProcessLocalConsoleCommand(new string(command));
            }
        }
        catch (Exception exception)
        {
            ScriptingSystem.Helpers.PrintError(exception, "Scripting System Exception");
        }
        return false;
    }
    /// <summary>
    /// Forwards a console command received from a remote client, together with that client wrapped
    /// in an MNetworkClient. It returns nothing, unlike the local variant.
    /// </summary>
    internal static unsafe void SSystemProcessConsoleCommand(NetworkClient* client, sbyte* command)
    {
        try
        {
            if (ScriptingSystem.LogicCore.s_logicCore != null)
            {
                ScriptingSystem.LogicCore.s_logicCore.ProcessConsoleCommand(new ScriptingSystem.MNetworkClient(client), new string(command));
            }
        }
        catch (Exception exception)
        {
            ScriptingSystem.Helpers.PrintError(exception, "Scripting System Exception");
        }
    }
    /// <summary>
    /// Finds the managed dialog at index handler-&gt;DialogIndex in ScriptingEngine.s_dialogs and
    /// passes the raw event code, control id and native control to its OnEvent. A null entry is
    /// ignored.
    /// </summary>
    internal static unsafe void SSystemGUIDialogEvent(DialogEventHandler* handler, uint nEvent, int nControlID, CREControl* control)
    {
        try
        {
            // A missing index or a non-MGUIDialog entry throws here, and the exception is printed
            // by the catch.
            ScriptingSystem.MGUIDialog dialog = (ScriptingSystem.MGUIDialog)ScriptingSystem.ScriptingEngine.s_dialogs[handler->DialogIndex];
            if (dialog != null)
            {
                dialog.OnEvent(nEvent, nControlID, control);
            }
        }
        catch (Exception exception)
        {
            ScriptingSystem.Helpers.PrintError(exception, "Scripting System Exception");
        }
    }
    /// <summary>
    /// Decides whether a script class may be inserted. The first type in the script assembly whose
    /// short Name equals className decides: with no LocalizableAttribute it returns true, with
    /// Localizable(true) it returns false, and with Localizable(false) it returns true. It returns
    /// false when no type matches. There is no try, so an exception from GetTypes reaches the
    /// caller.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool SSystemClassIsInsertable(sbyte* ClassName)
    {
        string className = new string(ClassName);
        foreach (Type type in ScriptingSystem.ScriptingEngine.s_assembly.GetTypes())
        {
            // The comparison is exact and case-sensitive, and it ignores namespaces, so two
            // classes with the same short name in different namespaces resolve to whichever
            // GetTypes lists first.
            if (type.Name == className)
            {
                bool retVal = true;
                LocalizableAttribute attr = (LocalizableAttribute)(Attribute.GetCustomAttribute(type, typeof(LocalizableAttribute)));
                if (attr != null)
                {
                    retVal = !attr.IsLocalizable;
                }
                return retVal;
            }
        }
        return false;
    }
    // The engine spawns an actor of a script class: creates the named class (as SSystemClassIsInsertable
    // finds it, then among the system's own actor classes) for the native actor in its world
    internal static unsafe int SSystemActorCreate(sbyte* ClassName, Actor* actor, World* world)
    {
        string className = new string(ClassName);
        try
        {
            // The script assembly is searched before the assembly that defines MActor, so a script
            // class shadows a built-in actor class with the same short name.
            foreach (Assembly assembly in new Assembly[] { ScriptingSystem.ScriptingEngine.s_assembly, typeof(ScriptingSystem.MActor).Assembly })
            {
                foreach (Type type in assembly.GetTypes())
                {
                    // The type must derive from MActor. A same-named type that is not an actor is
                    // skipped, and the search continues.
                    if (type.Name == className && type.IsSubclassOf(typeof(ScriptingSystem.MActor)))
                    {
                        // These statics are filled before the constructor runs so the new instance
                        // can reach its native actor and world. A null world pointer gives a null
                        // spawn world, and otherwise world->m_Key selects the entry in
                        // MWorld.s_worlds.
                        ScriptingSystem.MActor.s_spawnWorld = world == null ? null : (ScriptingSystem.MWorld)ScriptingSystem.MWorld.s_worlds[world->m_Key];
                        ScriptingSystem.MActor.s_spawnActor = (IntPtr)actor;
                        // nonPublic true lets a private or protected parameterless constructor be
                        // used. The instance is not kept here.
                        Activator.CreateInstance(type, true);
                        // Success returns the native actor's own Key, read after construction.
                        return actor->Key;
                    }
                }
            }
        }
        catch (Exception exception)
        {
            ScriptingSystem.Helpers.PrintError(exception, "Scripting System Exception");
        }
        finally
        {
            // The finally clears both statics on every path (success, no match or exception), so a
            // later construction cannot see stale spawn data.
            ScriptingSystem.MActor.s_spawnWorld = null;
            ScriptingSystem.MActor.s_spawnActor = IntPtr.Zero;
        }
        // -1 signals that no class matched or that creation threw.
        return -1;
    }
    /// <summary>
    /// Empties a native int vector by zeroing words 1 to 3 (start, used end and storage end),
    /// leaving word 0 untouched. It frees nothing and returns self.
    /// </summary>
    internal static unsafe std.IntVector* fcq(std.IntVector* self)
    {
        *((int*)self + 1) = 0;
        *((int*)self + 2) = 0;
        *((int*)self + 3) = 0;
        return self;
    }
    /// <summary>
    /// Element count of an int vector: (used end - start) / 4, or 0 when there is no storage. For
    /// example, start 0x1000 and used end 0x1010 give 4.
    /// </summary>
    internal static unsafe uint fcr(std.IntVector* self)
    {
        int first = *((int*)self + 1);
        int retVal;
        if (first == 0)
        {
            retVal = 0;
        }
        else
        {
            retVal = (*((int*)self + 2) - first) / 4;
        }
        return (uint)retVal;
    }
    /// <summary>
    /// Bounds-checked element access. _Pos must be below the element count; otherwise, including
    /// for a vector with no storage, _invalid_parameter_noinfo is called. The address is start +
    /// _Pos * 4, so _Pos 2 yields start + 8.
    /// </summary>
    internal static unsafe int* fcs(std.IntVector* self, uint _Pos)
    {
        int first = *((int*)self + 1);
        bool inRange = false;
        if (first != 0)
        {
            int count = (*((int*)self + 2) - first) / 4;
            inRange = _Pos < (uint)count;
        }
        if (!inRange)
        {
            _invalid_parameter_noinfo();
        }
        // The address is computed in 32-bit int arithmetic, so this layout assumes 32-bit
        // pointers.
        return (int*)((int)(_Pos * 4) + *((int*)self + 1));
    }
    /// <summary>
    /// Element count of a GUID_PAIR vector, using a 32-byte element size: 64 used bytes give 2.
    /// </summary>
    internal static unsafe uint fcv(std.GuidPairVector* self)
    {
        int first = *((int*)self + 1);
        int retVal;
        if (first == 0)
        {
            retVal = 0;
        }
        else
        {
            retVal = (*((int*)self + 2) - first) / 32;
        }
        return (uint)retVal;
    }
    /// <summary>
    /// Capacity, not size, of an int vector: (storage end - start) / 4, or 0 with no storage. A
    /// buffer for 10 ints with 3 used gives 10.
    /// </summary>
    internal static unsafe uint fcy(std.IntVector* self)
    {
        int first = *((int*)self + 1);
        int retVal;
        if (first == 0)
        {
            retVal = 0;
        }
        else
        {
            retVal = (*((int*)self + 3) - first) / 4;
        }
        return (uint)retVal;
    }
    /// <summary>
    /// Builds the end iterator. Word 0 of the result holds the owning vector and word 1 the
    /// used-end pointer, after checking start &lt;= used end as unsigned values.
    /// </summary>
    internal static unsafe std.IntVectorIterator* fcz(std.IntVector* self, std.IntVectorIterator* result)
    {
        int* last = (int*)*((int*)self + 2);
        *((int*)result + 0) = 0;
        if (!((uint)(*((int*)self + 1)) <= (uint)last))
        {
            _invalid_parameter_noinfo();
        }
        *((int*)result + 0) = (int)self;
        *((int*)result + 1) = (int)last;
        return result;
    }
    /// <summary>
    /// Allocates fresh storage for _Capacity ints after zeroing all three words. It returns false
    /// for 0 without allocating. Above 0x3FFFFFFF, the largest count whose byte size fits in 32
    /// bits, it calls IntVectorXlen. On success the vector is empty with room: start and used end
    /// point at the buffer, and storage end is buffer + _Capacity (40 bytes further for 10).
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool fdb(std.IntVector* self, uint _Capacity)
    {
        *((int*)self + 1) = 0;
        *((int*)self + 2) = 0;
        *((int*)self + 3) = 0;
        if (_Capacity == 0)
        {
            return false;
        }
        if (0x3FFFFFFF < _Capacity)
        {
            IntVectorXlen();
        }
        int* buffer = IntAllocatorAllocate((std.IntAllocator*)self, _Capacity);
        *((int*)self + 1) = (int)buffer;
        *((int*)self + 2) = (int)buffer;
        *((int*)self + 3) = (int)(buffer + _Capacity);
        return true;
    }
    /// <summary>
    /// Writes _Count copies of *_Val starting at _Ptr and returns one past the last written slot.
    /// With _Count 3 that is _Ptr + 3; with 0 nothing is written and _Ptr is returned.
    /// </summary>
    internal static unsafe int* fdc(std.IntVector* self, int* _Ptr, uint _Count, int* _Val)
    {
        int* current;
        uint remaining = _Count;
        current = _Ptr;
        if (0 < _Count)
        {
            do
            {
                *current = *_Val;
                remaining = remaining - 1;
                current = current + 1;
            } while (0 < remaining);
        }
        return _Ptr + _Count;
    }
    /// <summary>
    /// Returns result unchanged; nothing is written into it.
    /// </summary>
    internal static unsafe std.IntVectorVal* fdd(std.IntVectorVal* result, std.IntAllocator* _Al)
    {
        return result;
    }
    /// <summary>
    /// Begin iterator for a GUID_PAIR vector. Word 0 holds the owner and word 1 the start pointer,
    /// after checking start &lt;= used end.
    /// </summary>
    internal static unsafe std.GuidPairVectorIterator* fdf(std.GuidPairVector* self, std.GuidPairVectorIterator* result)
    {
        GUID_PAIR* first = (GUID_PAIR*)*((int*)self + 1);
        *((int*)result + 0) = 0;
        if (!((uint)first <= (uint)(*((int*)self + 2))))
        {
            _invalid_parameter_noinfo();
        }
        *((int*)result + 0) = (int)self;
        *((int*)result + 1) = (int)first;
        return result;
    }
    /// <summary>
    /// Begin iterator for an int vector, with the same owner/position layout and start &lt;= used
    /// end check.
    /// </summary>
    internal static unsafe std.IntVectorIterator* fdl(std.IntVector* self, std.IntVectorIterator* result)
    {
        int* first = (int*)*((int*)self + 1);
        *((int*)result + 0) = 0;
        if (!((uint)first <= (uint)(*((int*)self + 2))))
        {
            _invalid_parameter_noinfo();
        }
        *((int*)result + 0) = (int)self;
        *((int*)result + 1) = (int)first;
        return result;
    }
    /// <summary>
    /// The fixed maximum element count that the allocation above checks against.
    /// </summary>
    internal static unsafe uint fdm(std.IntVector* self)
    {
        return 0x3FFFFFFF;
    }
    /// <summary>
    /// Wraps _Ptr as an iterator of _Pvector. The container must be non-null and _Ptr must lie
    /// between its start and used end inclusive, so the end position is accepted.
    /// </summary>
    internal static unsafe std.IntVectorIterator* fdp(std.IntVectorIterator* result, int* _Ptr, std._Container_base* _Pvector)
    {
        *((int*)result + 0) = 0;
        if ((_Pvector == null) || ((uint)(*((int*)_Pvector + 1)) > (uint)_Ptr) || !((uint)_Ptr <= (uint)(*((int*)_Pvector + 2))))
        {
            _invalid_parameter_noinfo();
        }
        *((int*)result + 0) = (int)_Pvector;
        *((int*)result + 1) = (int)_Ptr;
        return result;
    }
    /// <summary>
    /// Distance in elements between two iterators. Both must have the same non-null owner word. For
    /// example, positions start + 12 and start + 4 give 2.
    /// </summary>
    internal static unsafe int fdr(std.IntVectorIterator* self, std.IntVectorConstIterator* _Right)
    {
        int owner = *((int*)self + 0);
        if ((owner == 0) || (owner != *((int*)_Right + 0)))
        {
            _invalid_parameter_noinfo();
        }
        return (*((int*)self + 1) - *((int*)_Right + 1)) / 4;
    }
    /// <summary>
    /// GUID_PAIR version of the checked iterator construction: the container must be non-null and
    /// start &lt;= _Ptr &lt;= used end.
    /// </summary>
    internal static unsafe std.GuidPairVectorIterator* fds(std.GuidPairVectorIterator* result, GUID_PAIR* _Ptr, std._Container_base* _Pvector)
    {
        *((int*)result + 0) = 0;
        if ((_Pvector == null) || ((uint)(*((int*)_Pvector + 1)) > (uint)_Ptr) || !((uint)_Ptr <= (uint)(*((int*)_Pvector + 2))))
        {
            _invalid_parameter_noinfo();
        }
        *((int*)result + 0) = (int)_Pvector;
        *((int*)result + 1) = (int)_Ptr;
        return result;
    }
    /// <summary>
    /// Const-iterator version of the same checked construction for int vectors.
    /// </summary>
    internal static unsafe std.IntVectorConstIterator* fdw(std.IntVectorConstIterator* result, int* _Ptr, std._Container_base* _Pvector)
    {
        *((int*)result + 0) = 0;
        if ((_Pvector == null) || ((uint)(*((int*)_Pvector + 1)) > (uint)_Ptr) || !((uint)_Ptr <= (uint)(*((int*)_Pvector + 2))))
        {
            _invalid_parameter_noinfo();
        }
        *((int*)result + 0) = (int)_Pvector;
        *((int*)result + 1) = (int)_Ptr;
        return result;
    }
    /// <summary>
    /// Const-iterator difference, with the same owner check and /4 scaling as the mutable version.
    /// </summary>
    internal static unsafe int fdx(std.IntVectorConstIterator* self, std.IntVectorConstIterator* _Right)
    {
        int owner = *((int*)self + 0);
        if ((owner == 0) || (owner != *((int*)_Right + 0)))
        {
            _invalid_parameter_noinfo();
        }
        return (*((int*)self + 1) - *((int*)_Right + 1)) / 4;
    }
    /// <summary>
    /// Const-iterator construction for GUID_PAIR vectors, with the same range check.
    /// </summary>
    internal static unsafe std.GuidPairVectorConstIterator* fdy(std.GuidPairVectorConstIterator* result, GUID_PAIR* _Ptr, std._Container_base* _Pvector)
    {
        *((int*)result + 0) = 0;
        if ((_Pvector == null) || ((uint)(*((int*)_Pvector + 1)) > (uint)_Ptr) || !((uint)_Ptr <= (uint)(*((int*)_Pvector + 2))))
        {
            _invalid_parameter_noinfo();
        }
        *((int*)result + 0) = (int)_Pvector;
        *((int*)result + 1) = (int)_Ptr;
        return result;
    }
    /// <summary>
    /// Clears the single leading word of the result and returns it.
    /// </summary>
    internal static unsafe std.oq* fea(std.oq* result)
    {
        *((int*)result + 0) = 0;
        return result;
    }
    /// <summary>
    /// Same single-word clear for a different type.
    /// </summary>
    internal static unsafe std.os* feb(std.os* result)
    {
        *((int*)result + 0) = 0;
        return result;
    }
    /// <summary>
    /// Returns a default tag value. It carries no data, and only its type distinguishes overloads
    /// such as the fef pair.
    /// </summary>
    internal static unsafe std._Scalar_ptr_iterator_tag fee(int** _First, int** _Last)
    {
        return default(std._Scalar_ptr_iterator_tag);
    }
    /// <summary>
    /// Empty body: nothing is destroyed for the int range.
    /// </summary>
    internal static unsafe void fef(int* _First, int* _Last, std.IntAllocator* _Al, std._Scalar_ptr_iterator_tag tag)
    {
    }
    /// <summary>
    /// Count-based fill of *_Val. Unlike the fill above, it returns nothing.
    /// </summary>
    internal static unsafe void fek(int* _First, uint _Count, int* _Val, std.IntAllocator* _Al)
    {
        int* current;
        uint remaining = _Count;
        current = _First;
        if (0 < _Count)
        {
            do
            {
                *current = *_Val;
                remaining = remaining - 1;
                current = current + 1;
            } while (0 < remaining);
        }
    }
    /// <summary>
    /// Copies [_First, _Last) forward to _Ptr with memmove_s, so overlapping ranges are allowed. It
    /// returns _Ptr + count; three ints move 12 bytes and return _Ptr + 3. An empty range skips the
    /// call.
    /// </summary>
    internal static unsafe int* fem(std.IntVector* self, int* _First, int* _Last, int* _Ptr)
    {
        uint count = (uint)(_Last - _First);
        int byteCount = (int)count * 4;
        int* end = _Ptr + count;
        if (0 < count)
        {
            memmove_s(_Ptr, (uint)byteCount, _First, (uint)byteCount);
        }
        return end;
    }
    /// <summary>
    /// Range fill that stops when current reaches _Last, so _Last must be reachable from _First by
    /// stepping forward. An empty range writes nothing.
    /// </summary>
    internal static unsafe void fen(int* _First, int* _Last, int* _Val)
    {
        int* current = _First;
        if (!(_First == _Last))
        {
            do
            {
                *current = *_Val;
                current = current + 1;
            } while (!(current == _Last));
        }
    }
    /// <summary>
    /// Backward-style copy in which _Dest is the end of the destination. The block lands at _Dest -
    /// count and that start is returned: with _Dest = p + 10 and 4 elements, p + 6 to p + 9 are
    /// written and p + 6 is returned.
    /// </summary>
    internal static unsafe int* feo(int* _First, int* _Last, int* _Dest)
    {
        int count = (int)(_Last - _First);
        int byteCount = count * 4;
        int* start = _Dest - count;
        if (0 < count)
        {
            memmove_s(start, (uint)byteCount, _First, (uint)byteCount);
        }
        return start;
    }
    /// <summary>
    /// Unwraps a string-vector iterator to the element pointer held in its word 1.
    /// </summary>
    internal static unsafe std.basic_string* ffb(std.StringVectorIterator* _It)
    {
        return (std.basic_string*)*((int*)_It + 1);
    }
    /// <summary>
    /// Returns a default tag; no iterator state is read.
    /// </summary>
    internal static unsafe std._Nonscalar_ptr_iterator_tag ffc(std.StringVectorIterator* _It, std.basic_string** _Pfirst)
    {
        return default(std._Nonscalar_ptr_iterator_tag);
    }
    /// <summary>
    /// Same count-based fill, with two extra tag parameters that the body does not read.
    /// </summary>
    internal static unsafe void ffe(int* _First, uint _Count, int* _Val, std.IntAllocator* _Al, std._Scalar_ptr_iterator_tag pointerTag, std._Range_checked_iterator_tag checkedTag)
    {
        int* current;
        uint remaining = _Count;
        current = _First;
        if (0 < _Count)
        {
            do
            {
                *current = *_Val;
                remaining = remaining - 1;
                current = current + 1;
            } while (0 < remaining);
        }
    }
    /// <summary>
    /// Forward copy to _Dest through memmove_s, returning _Dest + count.
    /// </summary>
    internal static unsafe int* fff(int* _First, int* _Last, int* _Dest, std.IntAllocator* _Al)
    {
        uint count = (uint)(_Last - _First);
        int byteCount = (int)count * 4;
        int* end = _Dest + count;
        if (0 < count)
        {
            memmove_s(_Dest, (uint)byteCount, _First, (uint)byteCount);
        }
        return end;
    }
    /// <summary>
    /// Dereferences the wrapper to get the raw pointer.
    /// </summary>
    internal static unsafe int* ffg(int** _It)
    {
        return *_It;
    }
    /// <summary>
    /// Range fill that advances _First itself instead of a separate cursor.
    /// </summary>
    internal static unsafe void ffh(int* _First, int* _Last, int* _Val)
    {
        if (!(_First == _Last))
        {
            do
            {
                *_First = *_Val;
                _First = _First + 1;
            } while (!(_First == _Last));
        }
    }
    /// <summary>
    /// Returns result as passed.
    /// </summary>
    internal static unsafe std.random_access_iterator_tag* ffi(std.random_access_iterator_tag* result, int** _First1, int** _First2)
    {
        return result;
    }
    /// <summary>
    /// Returns a default move tag.
    /// </summary>
    internal static unsafe std._Undefined_move_tag ffj(int** _Dest_wrapper)
    {
        return default(std._Undefined_move_tag);
    }
    /// <summary>
    /// Same end-anchored copy as feo: data goes to _Dest - count and that address is returned.
    /// </summary>
    internal static unsafe int* ffk(int* _First, int* _Last, int* _Dest, std.random_access_iterator_tag _First_dest_cat, std._Undefined_move_tag moveTag, std._Range_checked_iterator_tag checkedTag)
    {
        int count = (int)(_Last - _First);
        int byteCount = count * 4;
        int* start = _Dest - count;
        if (0 < count)
        {
            memmove_s(start, (uint)byteCount, _First, (uint)byteCount);
        }
        return start;
    }
    /// <summary>
    /// Same unwrap as the earlier string iterator helper: word 1 is the element pointer.
    /// </summary>
    internal static unsafe std.basic_string* ffn(std.StringVectorIterator* _It, std._Different_checked_iterator_base_type_tag tag)
    {
        return (std.basic_string*)*((int*)_It + 1);
    }
    /// <summary>
    /// Plain count-based fill with no tags.
    /// </summary>
    internal static unsafe void ffo(int* _First, uint _Count, int* _Val)
    {
        int* current;
        uint remaining = _Count;
        current = _First;
        if (0 < _Count)
        {
            do
            {
                *current = *_Val;
                remaining = remaining - 1;
                current = current + 1;
            } while (0 < remaining);
        }
    }
    /// <summary>
    /// Forward memmove_s copy returning _Dest + count. The tags are not read.
    /// </summary>
    internal static unsafe int* ffp(int* _First, int* _Last, int* _Dest, std.IntAllocator* _Al, std._Undefined_move_tag moveTag, std._Range_checked_iterator_tag checkedTag)
    {
        uint count = (uint)(_Last - _First);
        int byteCount = (int)count * 4;
        int* end = _Dest + count;
        if (0 < count)
        {
            memmove_s(_Dest, (uint)byteCount, _First, (uint)byteCount);
        }
        return end;
    }
    /// <summary>
    /// Overload that differs from the earlier unwrap only by its tag parameter.
    /// </summary>
    internal static unsafe int* ffg(int** _It, std._Unchanged_checked_iterator_base_type_tag tag)
    {
        return *_It;
    }
    /// <summary>
    /// End-anchored copy again: it writes below _Dest and returns the new start.
    /// </summary>
    internal static unsafe int* ffq(int* _First, int* _Last, int* _Dest, std.random_access_iterator_tag categoryTag, std._Scalar_ptr_iterator_tag pointerTag, std._Range_checked_iterator_tag checkedTag)
    {
        int count = (int)(_Last - _First);
        int byteCount = count * 4;
        int* start = _Dest - count;
        if (0 < count)
        {
            memmove_s(start, (uint)byteCount, _First, (uint)byteCount);
        }
        return start;
    }
    /// <summary>
    /// Returns the element pointer stored in the iterator's second word.
    /// </summary>
    internal static unsafe std.basic_string* ffr(std.StringVectorIterator* _Iter)
    {
        return (std.basic_string*)*((int*)_Iter + 1);
    }
    /// <summary>
    /// Returns result untouched.
    /// </summary>
    internal static unsafe std.random_access_iterator_tag* ffs(std.random_access_iterator_tag* result, int** _First_iterator)
    {
        return result;
    }
    /// <summary>
    /// Count-based fill with category and checked tags, neither of which is read.
    /// </summary>
    internal static unsafe void fft(int* _First, uint _Count, int* _Val, std.random_access_iterator_tag categoryTag, std._Range_checked_iterator_tag checkedTag)
    {
        int* current;
        uint remaining = _Count;
        current = _First;
        if (0 < _Count)
        {
            do
            {
                *current = *_Val;
                remaining = remaining - 1;
                current = current + 1;
            } while (0 < remaining);
        }
    }
    /// <summary>
    /// Forward copy that returns one past the last destination element.
    /// </summary>
    internal static unsafe int* ffu(int* _First, int* _Last, int* _Dest, std.IntAllocator* _Al)
    {
        uint count = (uint)(_Last - _First);
        int byteCount = (int)count * 4;
        int* end = _Dest + count;
        if (0 < count)
        {
            memmove_s(_Dest, (uint)byteCount, _First, (uint)byteCount);
        }
        return end;
    }
    /// <summary>
    /// Fill that decrements _Count and advances _First in place, with no separate locals.
    /// </summary>
    internal static unsafe void fft(int* _First, uint _Count, int* _Val, std._Range_checked_iterator_tag checkedTag)
    {
        if (0 < _Count)
        {
            do
            {
                *_First = *_Val;
                _Count -= 1;
                _First = _First + 1;
            } while (0 < _Count);
        }
    }
    /// <summary>
    /// Forward copy variant that ignores its allocator and tag parameters.
    /// </summary>
    internal static unsafe int* ffv(int* _First, int* _Last, int* _Dest, std.IntAllocator* _Al, std._Scalar_ptr_iterator_tag pointerTag, std._Range_checked_iterator_tag checkedTag)
    {
        uint count = (uint)(_Last - _First);
        int byteCount = (int)count * 4;
        int* end = _Dest + count;
        if (0 < count)
        {
            memmove_s(_Dest, (uint)byteCount, _First, (uint)byteCount);
        }
        return end;
    }
    /// <summary>
    /// Frees the block with delete. The allocator and count arguments are not consulted.
    /// </summary>
    internal static unsafe void ffw(std.IntAllocator* _Al, int* _Ptr, uint count)
    {
        delete(_Ptr);
    }
    /// <summary>
    /// Empty body: nothing is done to the range.
    /// </summary>
    internal static unsafe void ffx(std.IntVector* self, int* _First, int* _Last)
    {
    }
    /// <summary>
    /// Tagless overload of fef, also empty.
    /// </summary>
    internal static unsafe void fef(int* _First, int* _Last, std.IntAllocator* _Al)
    {
    }
    /// <summary>
    /// End iterator for a string vector. It checks start &lt;= used end and stores the owner and
    /// the used-end pointer.
    /// </summary>
    internal static unsafe std.StringVectorIterator* eaj(std.StringVector* self, std.StringVectorIterator* result)
    {
        std.basic_string* last = (std.basic_string*)*((int*)self + 2);
        *((int*)result + 0) = 0;
        if (!((uint)(*((int*)self + 1)) <= (uint)last))
        {
            _invalid_parameter_noinfo();
        }
        *((int*)result + 0) = (int)self;
        *((int*)result + 1) = (int)last;
        return result;
    }
    /// <summary>
    /// Begin iterator for a string vector, with the same check and the start pointer in word 1.
    /// </summary>
    internal static unsafe std.StringVectorIterator* dzx(std.StringVector* self, std.StringVectorIterator* result)
    {
        std.basic_string* first = (std.basic_string*)*((int*)self + 1);
        *((int*)result + 0) = 0;
        if (!((uint)first <= (uint)(*((int*)self + 2))))
        {
            _invalid_parameter_noinfo();
        }
        *((int*)result + 0) = (int)self;
        *((int*)result + 1) = (int)first;
        return result;
    }
    /// <summary>
    /// Frees the buffer when there is one, then zeroes all three words, leaving no storage. Calling
    /// it again finds a null start and only re-zeroes.
    /// </summary>
    internal static unsafe void ffz(std.IntVector* self)
    {
        int* buffer = (int*)*((int*)self + 1);
        if (!(buffer == null))
        {
            delete(buffer);
        }
        *((int*)self + 1) = 0;
        *((int*)self + 2) = 0;
        *((int*)self + 3) = 0;
    }
    /// <summary>
    /// Same release-and-zero sequence as ffz.
    /// </summary>
    internal static unsafe void fga(std.IntVector* self)
    {
        int* buffer = (int*)*((int*)self + 1);
        if (!(buffer == null))
        {
            delete(buffer);
        }
        *((int*)self + 1) = 0;
        *((int*)self + 2) = 0;
        *((int*)self + 3) = 0;
    }
    /// <summary>
    /// Checks low before high. For example, clamp(12, 0, 10) gives 10 and clamp(-1, 0, 10) gives 0.
    /// If low &gt; high, values below low give low and all others give high. A NaN fails both
    /// comparisons and is returned unchanged.
    /// </summary>
    internal static float clamp(float orig, float low, float high)
    {
        float bounded, result;
        if (orig < low)
        {
            result = low;
        }
        else
        {
            if (orig > high)
            {
                bounded = high;
            }
            else
            {
                bounded = orig;
            }
            result = bounded;
        }
        return result;
    }
    /// <summary>
    /// Equal lengths are required first, then each byte is compared after tolower. "Abc" and "aBC"
    /// match, two empty strings are equal, and "ab" and "abc" are not.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool CompareIgnoreCase(std.basic_string* s1, std.basic_string* s2)
    {
        if (StdStringSize(s1) != StdStringSize(s2))
        {
            return false;
        }
        int index = 0;
        if (0 < StdStringSize(s1))
        {
            do
            {
                sbyte* c1 = StdStringConstAt(s1, (uint)index);
                sbyte* c2 = StdStringConstAt(s2, (uint)index);
                if (tolower(*c1) != tolower(*c2))
                {
                    return false;
                }
                index += 1;
            } while ((uint)index < StdStringSize(s1));
        }
        return true;
    }
    /// <summary>
    /// Removes spaces (32) and tabs (9) in place. The write cursor trails the read cursor, and a
    /// byte is copied only once they diverge. "a b\tc" becomes "abc". An empty string only gets its
    /// terminator rewritten.
    /// </summary>
    internal static unsafe void remove_whitespace(sbyte* the_string)
    {
        sbyte* write;
        sbyte* read = the_string;
        write = the_string;
        if (0 != *the_string)
        {
            do
            {
                sbyte current = *read;
                switch (current)
                {
                    case 32:
                        break;
                    case 9:
                        break;
                    default:
                        {
                            if (!(read == write))
                            {
                                *write = current;
                            }
                            write = write + 1;
                            break;
                        }
                }
                read = read + 1;
            } while (0 != *read);
        }
        *write = 0;
    }
    /// <summary>
    /// Lowercases each byte in place, reading through the c_str pointer and writing through at().
    /// The size is re-read on every pass.
    /// </summary>
    internal static unsafe void ToLowerCase(std.basic_string* s)
    {
        int index = 0;
        if (0 < StdStringSize(s))
        {
            do
            {
                sbyte lower = (sbyte)(tolower(*(StdStringCStr(s) + index)));
                *StdStringAt(s, (uint)index) = lower;
                index += 1;
            } while ((uint)index < StdStringSize(s));
        }
    }
    /// <summary>
    /// Replaces every occurrence of find. Each new search starts just after the inserted text, so a
    /// replacement that contains find is not matched again. For example, source "aa", find "a",
    /// replace "ab" gives "aba", then "abab".
    /// </summary>
    internal static unsafe void findandreplace(std.basic_string* source, std.basic_string* find, std.basic_string* replace)
    {
        uint position = StdStringFind(source, find, 0);
        // The loop ends when find returns the library's no-position value, read here from
        // stringNpos.
        if (!((int)position == *stringNpos))
        {
            do
            {
                StdStringReplace(source, position, StdStringSize(find), replace);
                position = StdStringFind(source, find, position + StdStringSize(replace));
            } while (!((int)position == *stringNpos));
        }
    }
    /// <summary>
    /// Counts occurrences. Each new search starts one byte after the previous match, so overlapping
    /// matches count: "aaa" contains "aa" twice.
    /// </summary>
    internal static unsafe uint countSubStrings(sbyte* data, sbyte* find)
    {
        sbyte* match = strstr(data, find);
        uint count = 0;
        if (!(match == null))
        {
            do
            {
                count = count + 1;
                match = strstr(match + 1, find);
            } while (!(match == null));
        }
        return count;
    }
    /// <summary>
    /// Lowercases a null-terminated string in place. The loop stops after lowercasing the
    /// terminator, and an empty string touches only its first byte.
    /// </summary>
    internal static unsafe void strlower(sbyte* s)
    {
        sbyte current;
        sbyte first = (sbyte)(tolower(*s));
        *s = first;
        if (0 != first)
        {
            do
            {
                s = s + 1;
                current = (sbyte)(tolower(*s));
                *s = current;
            } while (0 != current);
        }
    }
    /// <summary>
    /// Passes the byte-string path to the ANSI SetCurrentDirectoryA and returns its result.
    /// </summary>
    internal static unsafe int SetCurrentDirectory(sbyte* lpPathName)
    {
        return SetCurrentDirectoryA(lpPathName);
    }
    /// <summary>
    /// Thin forwarder to the C runtime substring search. It returns null when there is no match.
    /// </summary>
    internal static unsafe sbyte* strstr(sbyte* _Str, sbyte* _SubStr)
    {
        return CrtStrstr(_Str, _SubStr);
    }
    /// <summary>
    /// Assignment helper: copies the 16-bit half-float value and returns target for chaining.
    /// </summary>
    [SpecialName]
    internal static unsafe D3DXFLOAT16* fge(D3DXFLOAT16* target, D3DXFLOAT16* f)
    {
        *(ushort*)target = *(ushort*)f;
        return target;
    }
    [SpecialName]
    internal static unsafe NxBitField* ejx(NxBitField* target, NxBitField* n)
    {
        *((int*)target + 0) = *((int*)n + 0);
        return target;
    }
    [SpecialName]
    internal static unsafe NxQuat* emq(NxQuat* target, NxQuat* constq)
    {
        *((float*)target + 0) = *((float*)constq + 0);
        *((float*)target + 1) = *((float*)constq + 1);
        *((float*)target + 2) = *((float*)constq + 2);
        *((float*)target + 3) = *((float*)constq + 3);
        return target;
    }
    [SpecialName]
    internal static unsafe NxSegment* fgf(NxSegment* target, NxSegment* seg)
    {
        *((float*)target + 0) = *((float*)seg + 0);
        *((float*)target + 1) = *((float*)seg + 1);
        *((float*)target + 2) = *((float*)seg + 2);
        *((float*)target + 3) = *((float*)seg + 3);
        *((float*)target + 4) = *((float*)seg + 4);
        *((float*)target + 5) = *((float*)seg + 5);
        return target;
    }
    [SpecialName]
    internal static unsafe NxSphere* fgg(NxSphere* target, NxSphere* sphere)
    {
        *((float*)target + 0) = *((float*)sphere + 0);
        *((float*)target + 1) = *((float*)sphere + 1);
        *((float*)target + 2) = *((float*)sphere + 2);
        *((float*)target + 3) = *((float*)sphere + 3);
        return target;
    }
    [SpecialName]
    internal static unsafe NxPlane* fgh(NxPlane* target, NxPlane* plane)
    {
        *((float*)target + 0) = *((float*)plane + 0);
        *((float*)target + 1) = *((float*)plane + 1);
        *((float*)target + 2) = *((float*)plane + 2);
        *((float*)target + 3) = *((float*)plane + 3);
        return target;
    }
    [SpecialName]
    internal static unsafe NxTriangle* fgi(NxTriangle* target, NxTriangle* triangle)
    {
        *((float*)target + 0) = *((float*)triangle + 0);
        *((float*)target + 1) = *((float*)triangle + 1);
        *((float*)target + 2) = *((float*)triangle + 2);
        *((float*)target + 3) = *((float*)triangle + 3);
        *((float*)target + 4) = *((float*)triangle + 4);
        *((float*)target + 5) = *((float*)triangle + 5);
        *((float*)target + 6) = *((float*)triangle + 6);
        *((float*)target + 7) = *((float*)triangle + 7);
        *((float*)target + 8) = *((float*)triangle + 8);
        return target;
    }
    /// <summary>
    /// Destroys only the string member at byte offset 4 of the key. The key's own memory is not
    /// freed here.
    /// </summary>
    internal static unsafe void fgl(HashKey* key)
    {
        StdStringDestroy((std.basic_string*)((byte*)key + 4));
    }
    [SpecialName]
    internal static unsafe std.bg* fgm(std.bg* target, std.bg* m)
    {
        return target;
    }
    [SpecialName]
    internal static unsafe std.cc* fgn(std.cc* target, std.cc* act)
    {
        return target;
    }
    [SpecialName]
    internal static unsafe std.bo* fgo(std.bo* target, std.bo* line)
    {
        return target;
    }
    [SpecialName]
    internal static unsafe std.bq* fgp(std.bq* target, std.bq* p)
    {
        return target;
    }
    [SpecialName]
    internal static unsafe std.bk* fgq(std.bk* target, std.bk* clip)
    {
        return target;
    }
    [SpecialName]
    internal static unsafe std.co* fgr(std.co* target, std.co* r)
    {
        return target;
    }
    [SpecialName]
    internal static unsafe std.cq* fgs(std.cq* target, std.cq* temp)
    {
        return target;
    }
    [SpecialName]
    internal static unsafe std.cs* fgt(std.cs* target, std.cs* nfont)
    {
        return target;
    }
    [SpecialName]
    internal static unsafe std.de* fgu(std.de* target, std.de* act)
    {
        return target;
    }
    [SpecialName]
    internal static unsafe std.dg* fgv(std.dg* target, std.dg* act)
    {
        return target;
    }
    [SpecialName]
    internal static unsafe std.di* fgw(std.di* target, std.di* act)
    {
        return target;
    }
    [SpecialName]
    internal static unsafe std.dm* fgx(std.dm* target, std.dm* info)
    {
        return target;
    }
    /// <summary>
    /// Returns the unit axis of the component with the strictly largest magnitude, ignoring sign:
    /// (-3, 1, 2) gives (1, 0, 0). If no component strictly dominates, the result is the zero
    /// vector: (2, 2, 1) gives (0, 0, 0).
    /// </summary>
    internal static unsafe Vector* fha(Vector* v, Vector* result)
    {
        float absX, absY, absZ, y, z;
        float x = *(float*)v;
        absX = System.Math.Abs(x);
        y = *((float*)v + 1);
        absY = System.Math.Abs(y);
        z = *((float*)v + 2);
        absZ = System.Math.Abs(z);
        if ((absX > absY && absX > absZ))
        {
            *(float*)(result) = 1F;
            *((float*)result + 1) = 0F;
            *((float*)result + 2) = 0F;
            return result;
        }
        if ((absY > absX && absY > absZ))
        {
            *(float*)(result) = 0F;
            *((float*)result + 1) = 1F;
            *((float*)result + 2) = 0F;
            return result;
        }
        if ((absZ > absX && absZ > absY))
        {
            *(float*)(result) = 0F;
            *((float*)result + 1) = 0F;
            *((float*)result + 2) = 1F;
            return result;
        }
        *(float*)(result) = 0F;
        *((float*)result + 1) = 0F;
        *((float*)result + 2) = 0F;
        return result;
    }
    /// <summary>
    /// Writes v2 × v without normalizing: v = (1, 0, 0) and v2 = (0, 1, 0) give (0, 0, -1). normal
    /// must not alias v or v2, because later components read inputs after earlier ones are written.
    /// </summary>
    internal static unsafe Vector* CrossNoNorm(Vector* normal, Vector* v, Vector* v2)
    {
        *(float*)(normal) = *((float*)v + 2) * *((float*)v2 + 1) - *((float*)v + 1) * *((float*)v2 + 2);
        *((float*)normal + 1) = *((float*)v2 + 2) * *(float*)v - *((float*)v + 2) * *(float*)v2;
        *((float*)normal + 2) = *((float*)v + 1) * *(float*)v2 - *((float*)v2 + 1) * *(float*)v;
        return normal;
    }
    /// <summary>
    /// Takes the arctangent of the length of the (x, y) part and converts radians to degrees with
    /// 180/π. For x = 1 and y = 0 this gives 45. z is not read.
    /// </summary>
    internal static unsafe double VectorGetRoll(Vector* v)
    {
        double x;
        double y = *((float*)v + 1);
        x = *(float*)v;
        return System.Math.Atan((float)System.Math.Sqrt((float)(x * x + y * y))) * 57.2957763671875;
    }
    /// <summary>
    /// Negated arcsine of z, in degrees. z = 0.5 gives -30. z must lie in [-1, 1], otherwise the
    /// result is NaN, so a unit vector is expected.
    /// </summary>
    internal static unsafe double VectorGetPitch(Vector* v)
    {
        float z = *((float*)v + 2);
        return -(float)System.Math.Asin(z) * 57.2957763671875;
    }
    // NxUserTriggerReportEx::NxUserTriggerReportEx(MNxUserTriggerReport^): the gcroot at +4 holds the report
    internal static unsafe ScriptingSystem.NxUserTriggerReportEx* NxUserTriggerReportExConstruct(ScriptingSystem.NxUserTriggerReportEx* self, MNxUserTriggerReport report)
    {
        // The gcroot slot is constructed before the assignment, so the report is stored into an
        // initialized handle slot.
        GcRootConstruct((MNxUserTriggerReportGcRoot*)((byte*)self + 4));
        GcRootAssign((MNxUserTriggerReportGcRoot*)((byte*)self + 4), report);
        return self;
    }
    // NovodexContactReport::onContactNotify reaches the script's MNxActor by the index CreateNxActor kept in userData
    internal static unsafe void SSystemNxActorContactNotify(int pairIndex, NxActor* actor, NxActor* other, Vector* normalForce)
    {
        // The native actor's userData holds the index into MNxActor.s_nxActors. Missing userData
        // or a null entry means the notification is dropped.
        NxActorData* data = actor->userData;
        MNxActor actorManaged = data != null ? (MNxActor)MNxActor.s_nxActors[data->Index] : null;
        if (actorManaged != null)
        {
            // The other actor may be absent or unregistered, in which case the script receives
            // null for it.
            NxActorData* otherData = other != null ? other->userData : null;
            MNxActor otherManaged = otherData != null ? (MNxActor)MNxActor.s_nxActors[otherData->Index] : null;
            // The native force vector is copied into a new MVector, so the handler does not keep a
            // pointer into native memory.
            actorManaged.OnContactNotify(pairIndex, otherManaged, new MVector(normalForce->x, normalForce->y, normalForce->z));
        }
    }
    /// <summary>
    /// Reads the handle stored at byte offset 4, the slot filled by NxUserTriggerReportExConstruct,
    /// converts it back to a GCHandle, and calls the report's OnTrigger with both shapes wrapped
    /// and the status cast to the managed flag enum. There is no try here.
    /// </summary>
    internal static unsafe void NxUserTriggerReportExOnTrigger(ScriptingSystem.NxUserTriggerReportEx* self, NxShape* triggerShape, NxShape* otherShape, NxShapeFlag status)
    {
        System.IntPtr handlePtr = new IntPtr(*((int*)self + 1));
        System.Runtime.InteropServices.GCHandle handle = (System.Runtime.InteropServices.GCHandle)handlePtr;
        MNxUserTriggerReport report = (MNxUserTriggerReport)handle.Target;
        report.OnTrigger(new ScriptingSystem.MNxShape(triggerShape), new ScriptingSystem.MNxShape(otherShape), (ScriptingSystem.MNxShapeFlag)status);
    }
    /// <summary>
    /// Registers EngineStatisticsFree with _atexit_m so that it runs during managed-module
    /// shutdown.
    /// </summary>
    internal static unsafe void EngineStatisticsRegisterAtExit()
    {
        _atexit_m(&EngineStatisticsFree);
    }
    /// <summary>
    /// Empties a native actor-pointer vector the same way fcq does: words 1 to 3 are zeroed, word 0
    /// is kept, and nothing is freed.
    /// </summary>
    internal static unsafe std.NxActorPointerVector* fhr(std.NxActorPointerVector* self)
    {
        *((int*)self + 1) = 0;
        *((int*)self + 2) = 0;
        *((int*)self + 3) = 0;
        return self;
    }
}
