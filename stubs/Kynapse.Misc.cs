// Stand-in for the remaining natives the shared Module1 files call: the Kynapse glue globals (the AI world aiWorld,
// the AI mesh aiMesh, the clock dwi, the entry points fvn puts in Kynapse's CParamBlock), Kaim's CData name,
// KyEndianness, CTimeManager (time slicing of aperiodic tasks), the CPathFinder sub-goal step, the propagation
// traversal, teams' targets, the entity-info value tables, the base CEntity/CPathObject members, the engine's
// walk test against the collision world (EngineCanGo), and the NetworkActorPackets destructor.
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using Kaim;
using ScriptingSystem;

// Kaim::KyEndianness (an enum natively; compared by value)
public partial struct KyEndianness
{
    public int m_value;
    public static readonly KyEndianness KY_BIG_ENDIAN = new KyEndianness { m_value = 0 };
    public static readonly KyEndianness KY_LITTLE_ENDIAN = new KyEndianness { m_value = 1 };
    public static bool operator ==(KyEndianness a, KyEndianness b) { return a.m_value == b.m_value; }
    public static bool operator !=(KyEndianness a, KyEndianness b) { return a.m_value != b.m_value; }
    public override bool Equals(object o) { return o is KyEndianness && ((KyEndianness)o).m_value == m_value; }
    public override int GetHashCode() { return m_value; }
}

namespace Kaim
{
    // A config block: +0 its name (char*, 32-bit slot)
    [StructLayout(LayoutKind.Explicit, Size = 8)]
    public unsafe partial struct CData { [FieldOffset(0)] public int m_name; }

    // +80 time slicing on (Module1.fxu)
    [StructLayout(LayoutKind.Explicit, Size = 84)]
    public partial struct CTimeManager { [FieldOffset(80)] public byte m_timeSlicing; }

    // The AI mesh: its local maps (array of 32-bit slots); a local map covers the area min..max
    [StructLayout(LayoutKind.Explicit, Size = 12)]
    public partial struct CAiMesh
    {
        [FieldOffset(0)] public int m_maps;
        [FieldOffset(4)] public int m_mapCapacity;
        [FieldOffset(8)] public int m_mapCount;

        [StructLayout(LayoutKind.Explicit, Size = 24)]
        public partial struct CLocalMap
        {
            [FieldOffset(0)] public Vector m_min;
            [FieldOffset(12)] public Vector m_max;
        }
    }
}

// Offsets as Module1.2's ComplexCheckForNewSubGoalWith2DTest reads them
[StructLayout(LayoutKind.Explicit, Size = 436)]
public unsafe partial struct CPathFinder
{
    [FieldOffset(52)] public float m_radius;
    [FieldOffset(120)] public int m_wayPointCount;
    [FieldOffset(132)] public int m_wayPoints;        // array of CVector (12 bytes)
    [FieldOffset(244)] public Vector m_subGoal;
    [FieldOffset(268)] public Vector m_position;
    [FieldOffset(312)] public int m_subGoalIndex;
}

// A smart graph traversal (Kaim.CSmartGraphTraversal, 16 bytes) and the edges its propagation reached
[StructLayout(LayoutKind.Explicit, Size = 28)]
public partial struct CPropagationGraphTraversal
{
    [FieldOffset(12)] public byte m_processOver;
    [FieldOffset(16)] public int m_edges;
    [FieldOffset(20)] public int m_edgeCapacity;
    [FieldOffset(24)] public int m_edgeCount;
}

internal unsafe partial class Module1
{
    // ---- globals ----
    // Kaim's world: the AI world of the engine's KynapseAI
    internal static Kaim.CWorld* aiWorld { get { return MKynapseAI.gptheKynapseAI != null ? CAi.WorldOf(MKynapseAI.gptheKynapseAI) : null; } }
    // Kynapse's clock (seconds of AI updates)
    internal static float dwi { get { return KynapseEntities.Time; } }
    // the AI mesh the walk test asks first (KynapseResetAiMesh clears it)
    internal static Kaim.CAiMesh* aiMesh;
    // a native cl_uint global handed back by fvu
    internal static uint dvp;
    // guards of the function holders' static instances (rf, ri, rj): set while one holds a function
    internal static int dlx, dlr, dka;

    // ---- entry points of the callbacks fvn puts in the CParamBlock, in the order Module1.KynapseCallbacks.cs declares them.
    // A function address does not fit the block's 32-bit slots: an entry point is an arena cell holding it.
    static int* EntryPoint(void* function)
    {
        void** cell = (void**)NativeHeap.New((uint)sizeof(void*));
        *cell = function;
        return (int*)cell;
    }
    internal static readonly int mallocEntryPoint = (int)EntryPoint((delegate*<uint, void*>)&KynapseMalloc);
    internal static readonly int* reallocEntryPoint = EntryPoint((delegate*<void*, uint, void*>)&KynapseRealloc);
    internal static readonly int* freeEntryPoint = EntryPoint((delegate*<void*, void>)&KynapseFree);
    internal static readonly int* cpf = EntryPoint((delegate*<uint>)&fsd);
    internal static readonly int* getWorldEntryPoint = EntryPoint((delegate*<Kaim.CWorld*>)&KynapseGetWorld);
    internal static readonly int* resetAiMeshEntryPoint = EntryPoint((delegate*<byte>)&KynapseResetAiMesh);
    internal static readonly int* clearAiMeshEntryPoint = EntryPoint((delegate*<void>)&KynapseClearAiMesh);
    internal static readonly int* canGoEntryPoint = EntryPoint((delegate*<CPointWrapper*, CPointWrapper*, uint, float, CEntity*, byte>)&KynapseCanGo);
    internal static readonly int* fileOpenEntryPoint = EntryPoint((delegate*<sbyte*, sbyte*, void*>)&KynapseFileOpen);
    internal static readonly int* fileCloseEntryPoint = EntryPoint((delegate*<void*, int>)&KynapseFileClose);
    internal static readonly int* fileEofEntryPoint = EntryPoint((delegate*<void*, int>)&KynapseFileEof);
    internal static readonly int* fileReadLineEntryPoint = EntryPoint((delegate*<sbyte*, int, void*, sbyte*>)&KynapseFileReadLine);
    internal static readonly int* fileWriteEntryPoint = EntryPoint((delegate*<void*, uint, uint, void*, uint>)&KynapseFileWrite);
    internal static readonly int fileReadEntryPoint = (int)EntryPoint((delegate*<void*, uint, uint, void*, uint>)&KynapseFileRead);
    internal static readonly int* fileSeekEntryPoint = EntryPoint((delegate*<void*, int, int, int>)&KynapseFileSeek);
    internal static readonly int* fileTellEntryPoint = EntryPoint((delegate*<void*, int>)&KynapseFileTell);
    internal static readonly int* cps = EntryPoint((delegate*<void>)&fvo);
    internal static readonly int* setPositionInGameEngineEntryPoint = EntryPoint((delegate*<CEntity*, void>)&KAIM_SetPositionInGameEngine);
    internal static readonly int* setDirectionInGameEngineEntryPoint = EntryPoint((delegate*<CEntity*, void>)&KAIM_SetDirectionInGameEngine);
    internal static readonly int* isReachableEntryPoint = EntryPoint((delegate*<CVector*, byte>)&KAIM_IsReachable);

    // CData::GetName
    internal static sbyte* DataGetName(CData* data)
    {
        return (sbyte*)data->m_name;
    }

    // ---- CTimeManager: while time slicing is on, an aperiodic task runs once per AI frame, requesters taking turns
    static readonly Dictionary<long, List<IntPtr>> s_taskQueues = new Dictionary<long, List<IntPtr>>();
    static readonly Dictionary<long, float> s_taskRunDates = new Dictionary<long, float>();

    static List<IntPtr> TaskQueue(CTimeManager* manager, int taskId)
    {
        long key = ((long)(int)manager << 32) | (uint)taskId;
        List<IntPtr> queue;
        if (!s_taskQueues.TryGetValue(key, out queue)) s_taskQueues[key] = queue = new List<IntPtr>();
        return queue;
    }

    // the requester asks for the task
    internal static void TimeManagerAskForTask(CTimeManager* manager, int taskId, CTeam* requester)
    {
        List<IntPtr> queue = TaskQueue(manager, taskId);
        if (!queue.Contains((IntPtr)requester)) queue.Add((IntPtr)requester);
    }

    // may it run now: slicing off, or its turn and the task not yet run this frame
    internal static byte TimeManagerCanRunTask(CTimeManager* manager, int taskId, CTeam* requester)
    {
        if (manager->m_timeSlicing == 0) return 1;
        float date;
        if (s_taskRunDates.TryGetValue(((long)(int)manager << 32) | (uint)taskId, out date) && date == KynapseEntities.Time) return 0;
        List<IntPtr> queue = TaskQueue(manager, taskId);
        return (byte)(queue.Count == 0 || queue[0] == (IntPtr)requester ? 1 : 0);
    }

    // the task starts for the requester
    internal static void TimeManagerStartTask(CTimeManager* manager, int taskId, CTeam* requester)
    {
        TaskQueue(manager, taskId).Remove((IntPtr)requester);
    }

    // the task has run this frame
    internal static void TimeManagerTaskHasRun(CTimeManager* manager, int taskId, CTeam* requester)
    {
        s_taskRunDates[((long)(int)manager << 32) | (uint)taskId] = KynapseEntities.Time;
    }

    // turned down: the requester goes behind the others
    internal static void TimeManagerRefuseTask(CTimeManager* manager, int taskId, CTeam* requester)
    {
        List<IntPtr> queue = TaskQueue(manager, taskId);
        queue.Remove((IntPtr)requester);
        queue.Add((IntPtr)requester);
    }

    // ---- CPathFinder
    // CheckForNewSubGoal: within the radius (2D) of its sub goal, the entity goes on to the next way point
    internal static void PathFinderCheckForNewSubGoal(CPathFinder* pathFinder)
    {
        int next = pathFinder->m_subGoalIndex + 1;
        if (next >= pathFinder->m_wayPointCount) return;
        float radius = pathFinder->m_radius;
        if (CVectorSquareDistance2D((CVector*)&pathFinder->m_position, (CVector*)&pathFinder->m_subGoal) >= radius * radius) return;
        pathFinder->m_subGoalIndex = next;
        pathFinder->m_subGoal = ((Vector*)pathFinder->m_wayPoints)[next];
    }

    // ~CPathFinder: the way points are freed
    internal static void PathFinderDestroy(CPathFinder* pathFinder)
    {
        if (pathFinder->m_wayPoints != 0) delete((void*)pathFinder->m_wayPoints);
        pathFinder->m_wayPoints = 0;
        pathFinder->m_wayPointCount = 0;
        pathFinder->m_subGoalIndex = 0;
    }

    // ---- traversals
    // CSmartGraphTraversal::Initialize: it needs its config block
    internal static byte SmartGraphTraversalInitialize(CSmartGraphTraversal* traversal, CData* configData)
    {
        return (byte)(configData != null ? 1 : 0);
    }

    // CPropagationGraphTraversal::Initialize: the smart traversal's, then a fresh propagation
    internal static byte PropagationGraphTraversalInitialize(CPropagationGraphTraversal* traversal, CData* configData)
    {
        if (SmartGraphTraversalInitialize((CSmartGraphTraversal*)traversal, configData) == 0) return 0;
        PropagationGraphTraversalClear(traversal);
        return 1;
    }

    // Clear: no edge reached, the process starts again
    internal static void PropagationGraphTraversalClear(CPropagationGraphTraversal* traversal)
    {
        traversal->m_edgeCount = 0;
        traversal->m_processOver = 0;
    }

    // the i-th edge the propagation reached (null past the last)
    internal static CEdge* PropagationGraphTraversalGetEdge(CPropagationGraphTraversal* traversal, int i)
    {
        return i >= 0 && i < traversal->m_edgeCount ? (CEdge*)((int*)traversal->m_edges)[i] : null;
    }

    // ---- teams: the target a member of the team is given: the attack team's target, else the one it has
    internal static CEntity* TeamGetTarget(CTeam* team, int member, int currentTarget)
    {
        int target = team != null ? *(int*)((byte*)team + 88) : 0;     // the 32-bit slot gfb writes
        return (CEntity*)(target != 0 ? target : currentTarget);
    }

    // ---- entity-info value tables: an id goes through the index table (none: the id is the slot) to the float value
    internal static uint EntityInfoGetValueIndex(int indexTable, uint id)
    {
        return indexTable != 0 ? ((uint*)indexTable)[id] : id;
    }

    internal static float EntityInfoGetValue(int values, uint valueIndex)
    {
        return ((float*)values)[valueIndex];
    }

    // id of a (working, observed) pair, as the entity-info dates key them (KynapseEntities.UpdateInfos)
    static uint PairId(CEntity* entity1, CEntity* entity2)
    {
        return (uint)((entity1->m_entityWorldIndex % 256) * 256 + entity2->m_entityWorldIndex % 256);
    }

    internal static uint EntityInfoGetPairId(Kaim.oe* table, CEntity* entity1, CEntity* entity2) { return PairId(entity1, entity2); }
    internal static uint EntityInfoGetPairId(Kaim.og* table, CEntity* entity1, CEntity* entity2) { return PairId(entity1, entity2); }

    // ---- base members of the glue objects
    // CEntity::ReInit: the entity stands still and its action starts over
    internal static void EntityReInit(CEntity* entity)
    {
        KynapseEntity* e = (KynapseEntity*)entity;
        e->m_speed = 0f;
        int brain = *(int*)((byte*)e + 24), action = brain != 0 ? *(int*)(brain + 24) : 0;   // 32-bit slots
        if (action != 0) ActionReset((CAction*)action);
    }

    // CPathObject: an edge concerns the path object when it is an edge of the graph asked about
    internal static byte PathObjectIsEdgeConcerned(CPathObject* pathObject, CSpatialGraph* graph, CEdge* edge)
    {
        return (byte)(edge != null && edge->m_graph == (int)graph ? 1 : 0);
    }

    // ---- the walk test
    // The engine's test: the way begin -> end, widened by half the width, misses the collision boxes (Location +
    // CollisionBox) of the collision world's actors; the entity's own actor, ghosts and actors ignoring the mask do not block
    internal static byte EngineCanGo(CPointWrapper* begin, CPointWrapper* end, uint collisionMask, float width, CEntity* entity)
    {
        if (collisionWorld == null) return 1;
        Actor* self = entity != null ? (Actor*)((KynapseEntity*)entity)->m_userData : null;
        foreach (IntPtr p in EngineCore.ActorsOf(collisionWorld))
        {
            Actor* actor = (Actor*)p;
            if (actor == self || actor->GhostObject || (actor->IgnoreUserCollisionFlags & collisionMask) != 0) continue;
            Vector min = new Vector(actor->Location.x + actor->CollisionBox.min.x, actor->Location.y + actor->CollisionBox.min.y, actor->Location.z + actor->CollisionBox.min.z);
            Vector max = new Vector(actor->Location.x + actor->CollisionBox.max.x, actor->Location.y + actor->CollisionBox.max.y, actor->Location.z + actor->CollisionBox.max.z);
            if (SegmentCrossesBox((float*)((byte*)begin + 4), (float*)((byte*)end + 4), (float*)&min, (float*)&max, width * 0.5f)) return 0;
        }
        return 1;
    }

    // slab test of the segment a-b against the box grown by margin
    static bool SegmentCrossesBox(float* a, float* b, float* min, float* max, float margin)
    {
        float t0 = 0f, t1 = 1f;
        for (int k = 0; k < 3; k++)
        {
            float lo = min[k] - margin, hi = max[k] + margin, d = b[k] - a[k];
            if (d == 0f)
            {
                if (a[k] < lo || a[k] > hi) return false;
                continue;
            }
            float u = (lo - a[k]) / d, v = (hi - a[k]) / d;
            t0 = Math.Max(t0, Math.Min(u, v));
            t1 = Math.Min(t1, Math.Max(u, v));
            if (t0 > t1) return false;
        }
        return true;
    }

    // CAiMesh::GetLocalMap: the local map whose area holds the position (x, z)
    internal static CAiMesh.CLocalMap* AiMeshGetLocalMap(CAiMesh* mesh, CVector* position)
    {
        float* p = (float*)position;
        for (int i = 0; i < mesh->m_mapCount; i++)
        {
            CAiMesh.CLocalMap* map = (CAiMesh.CLocalMap*)((int*)mesh->m_maps)[i];
            if (p[0] >= map->m_min.x && p[0] <= map->m_max.x && p[2] >= map->m_min.z && p[2] <= map->m_max.z) return map;
        }
        return null;
    }

    // CAiMesh::CollideInLocalMap: 0 when the way, widened by halfWidth, stays inside the local map's area
    internal static byte AiMeshCollideInLocalMap(CAiMesh* mesh, CAiMesh.CLocalMap* map, CVector* begin, CVector* end, float halfWidth)
    {
        float* a = (float*)begin, b = (float*)end;
        float minX = map->m_min.x + halfWidth, maxX = map->m_max.x - halfWidth, minZ = map->m_min.z + halfWidth, maxZ = map->m_max.z - halfWidth;
        bool inside = a[0] >= minX && a[0] <= maxX && a[2] >= minZ && a[2] <= maxZ && b[0] >= minX && b[0] <= maxX && b[2] >= minZ && b[2] <= maxZ;
        return (byte)(inside ? 0 : 1);
    }

    // CAiMesh::RemoveLocalMaps(first, count): count 0 removes all from first; the maps are freed
    internal static void AiMeshRemoveLocalMaps(CAiMesh* mesh, int first, int count)
    {
        int last = count == 0 ? mesh->m_mapCount : Math.Min(mesh->m_mapCount, first + count);
        for (int i = last - 1; i >= first; i--)
        {
            delete((void*)((int*)mesh->m_maps)[i]);
            KyGraph.RemoveAt(mesh->m_maps, &mesh->m_mapCount, i);
        }
    }

    // ~NetworkActorPackets
    internal static void NetworkActorPacketsDestroy(NetworkActorPackets* packets)
    {
        NetworkActorPackets.Destruct(packets);
    }

    // BoolTable::CBoolReference copy: the same byte and bit
    internal static Kaim.BoolTable.CBoolReference* BoolReferenceConstruct(Kaim.BoolTable.CBoolReference* to, Kaim.BoolTable.CBoolReference* from)
    {
        return BoolReferenceConstruct(to, (byte*)*(int*)from, *((byte*)from + 4));
    }
}
