/*
 * Reads and writes fields of native structures (spatial graphs, map builders, path finders,
 * agents, teams, path objects and std containers) through raw pointers at fixed offsets, and
 * bridges native callbacks to managed objects. Pointers are stored in and read from int slots, so
 * every layout here relies on 4-byte pointers, and a getter and setter pair only works if both use
 * the same slot. The bridge functions read an integer id stored inside the native object and use
 * it as a key into a static managed table. The rest are small vector, angle and bounding-box
 * helpers, a subgoal advance for path finding and a time-manager task request.
 */
using System;
using Kaim;

internal partial class Module1
{
    /// <summary>
    /// Int index 5 is byte offset 20; the signed word is reinterpreted, so a stored -1 comes back
    /// as 4294967295.
    /// </summary>
    internal unsafe static uint gbh(CSpatialGraph* self)
    {
        return (uint)((*((int*)self + 5)));
    }

    internal unsafe static uint gbj(CSpatialGraph* self)
    {
        return (uint)((*((int*)self + 12)));
    }

    /// <summary>
    /// Stores the pointer in int slot 21 (byte 84), the same slot SpatialGraphGetConstraint reads
    /// back.
    /// </summary>
    internal unsafe static void SpatialGraphSetConstraint(CSpatialGraph* self, CConstraint* constraint)
    {
        *((int*)self + 21) = (int)constraint;
    }

    /// <summary>
    /// Int slot 22 (byte 88) is shared with SpatialGraphGetHeuristic.
    /// </summary>
    internal unsafe static void SpatialGraphSetHeuristic(CSpatialGraph* self, CHeuristic* heuristic)
    {
        *((int*)self + 22) = (int)heuristic;
    }

    internal unsafe static CConstraint* SpatialGraphGetConstraint(CSpatialGraph* self)
    {
        return (CConstraint*)(*((int*)self + 21));
    }

    internal unsafe static CHeuristic* SpatialGraphGetHeuristic(CSpatialGraph* self)
    {
        return (CHeuristic*)(*((int*)self + 22));
    }

    /// <summary>
    /// Extracts bit 3 of the word at byte offset 4; for a word of 0x18 both this and gbq (bit 4)
    /// return 1.
    /// </summary>
    internal unsafe static byte gbp(CSpatialGraph* self)
    {
        return (byte)(((uint)(*((int*)self + 1))) >> 3 & 1u);
    }

    internal unsafe static byte gbq(CSpatialGraph* self)
    {
        return (byte)(((uint)(*((int*)self + 1))) >> 4 & 1u);
    }

    /// <summary>
    /// Ignores every input: it writes 0 into cost, which must not be null, and reports success with
    /// 1.
    /// </summary>
    internal unsafe static byte ZeroHeuristicGetCost(CZeroHeuristic* self, CEntity* entity, CVertex* fromVertex, CVertex* toVertex, float* cost)
    {
        *cost = 0.0F;
        return 1;
    }

    internal unsafe static byte gca(CSmartGraphTraversal* self)
    {
        return *((byte*)self + 12);
    }

    /// <summary>
    /// Int slot 33 (byte 132) is the native id that the SSystemPathObject bridges use as a table
    /// key.
    /// </summary>
    internal unsafe static int gcb(KynapsePathObject* self)
    {
        return *((int*)self + 33);
    }

    internal unsafe static CSpatialGraph* gcc(CHeuristic* self)
    {
        return (CSpatialGraph*)(*((int*)self + 1));
    }

    internal unsafe static void gcd(CHideShootAgent* self, float accurancy)
    {
        *((float*)self + 21) = accurancy;
    }

    /// <summary>
    /// The CMapBuilder getters below mix byte offsets for one-byte flags with float indices; float
    /// index n is byte offset 4n, so gcf's index 464 reads bytes 1856 to 1859. Flags read as sbyte
    /// and cast to byte return 0 to 255 unchanged.
    /// </summary>
    internal unsafe static byte gce(CMapBuilder* self)
    {
        return (byte)(*((sbyte*)self + 1836));
    }

    internal unsafe static float gcf(CMapBuilder* self)
    {
        return *((float*)self + 464);
    }

    internal unsafe static byte gcg(CMapBuilder* self)
    {
        return (byte)(*((sbyte*)self + 1880));
    }

    internal unsafe static float gch(CMapBuilder* self)
    {
        return *((float*)self + 469);
    }

    internal unsafe static byte gci(CMapBuilder* self)
    {
        return (byte)(*((sbyte*)self + 1837));
    }

    internal unsafe static float gcj(CMapBuilder* self)
    {
        return *((float*)self + 460);
    }

    internal unsafe static byte gck(CMapBuilder* self)
    {
        return (byte)(*((sbyte*)self + 1844));
    }

    internal unsafe static float gcl(CMapBuilder* self)
    {
        return *((float*)self + 462);
    }

    internal unsafe static byte gcm(CMapBuilder* self)
    {
        return (byte)(*((sbyte*)self + 1852));
    }

    internal unsafe static float gcn(CMapBuilder* self)
    {
        return *((float*)self + 465);
    }

    internal unsafe static float gco(CMapBuilder* self)
    {
        return *((float*)self + 468);
    }

    internal unsafe static float gcp(CMapBuilder* self)
    {
        return *((float*)self + 466);
    }

    internal unsafe static float gcq(CMapBuilder* self)
    {
        return *((float*)self + 467);
    }

    /// <summary>
    /// Int index 386 is byte 1544, which is 20 bytes into the spatial graph embedded at byte 1524,
    /// so this reads the same field gbh reads on that graph.
    /// </summary>
    internal unsafe static uint gcr(CMapBuilder* self)
    {
        return (uint)((*((int*)self + 386)));
    }

    /// <summary>
    /// Int index 393 is byte 1572, 48 bytes into the embedded graph, the same field gbj reads.
    /// </summary>
    internal unsafe static uint gcs(CMapBuilder* self)
    {
        return (uint)((*((int*)self + 393)));
    }

    /// <summary>
    /// Sets the flag at byte 1936 and stores the message pointer at int 485 (byte 1940); only the
    /// pointer is stored, so the string must outlive its use through the builder.
    /// </summary>
    internal unsafe static void gct(CMapBuilder* self, sbyte* msg)
    {
        *((sbyte*)self + 1936) = 1;
        *((int*)self + 485) = (int)msg;
    }

    internal unsafe static byte gcu(CMapBuilder* self)
    {
        return (byte)(* ((sbyte*)self + 2100));
    }

    /// <summary>
    /// Returns the address of a graph embedded in the builder, not a pointer read from it, so the
    /// result is valid only while the builder is.
    /// </summary>
    internal unsafe static CSpatialGraph* MapBuilderGetSpatialGraph(CMapBuilder* self)
    {
        return ((CSpatialGraph*)((sbyte*)self + 1524));
    }

    /// <summary>
    /// Flags at bytes 2080 to 2086 are written as sbyte and read back through a byte cast by the
    /// matching getters, so any byte value round-trips.
    /// </summary>
    internal unsafe static void gcw(CMapBuilder* self, byte doExploration)
    {
        *((sbyte*)self + 2080) = (sbyte)doExploration;
    }

    internal unsafe static byte gcx(CMapBuilder* self)
    {
        return (byte)(*((sbyte*)self + 2080));
    }

    internal unsafe static void gcy(CMapBuilder* self, byte doAnalysis)
    {
        *((sbyte*)self + 2081) = (sbyte)doAnalysis;
    }

    internal unsafe static byte gcz(CMapBuilder* self)
    {
        return (byte)(*((sbyte*)self + 2081));
    }

    internal unsafe static void gda(CMapBuilder* self, byte doGraphGen)
    {
        *((sbyte*)self + 2082) = (sbyte)doGraphGen;
    }

    internal unsafe static byte gdb(CMapBuilder* self)
    {
        return (byte)(*((sbyte*)self + 2082));
    }

    internal unsafe static byte gdc(CMapBuilder* self)
    {
        return (byte)(* ((sbyte*)self + 2083));
    }

    internal unsafe static void gdd(CMapBuilder* self, byte doRenderObstacles)
    {
        *((sbyte*)self + 2084) = (sbyte)doRenderObstacles;
    }

    internal unsafe static byte gde(CMapBuilder* self)
    {
        return (byte)(*((sbyte*)self + 2084));
    }

    internal unsafe static void gdf(CMapBuilder* self, byte doRenderPointsMode)
    {
        *((sbyte*)self + 2085) = (sbyte)doRenderPointsMode;
    }

    internal unsafe static byte gdg(CMapBuilder* self)
    {
        return (byte)(*((sbyte*)self + 2085));
    }

    internal unsafe static byte gdh(CMapBuilder* self)
    {
        return (byte)(*((sbyte*)self + 2086));
    }

    /// <summary>
    /// Copies the three floats into bytes 2088 to 2099; gdj reads the same twelve bytes back.
    /// </summary>
    internal unsafe static void gdi(CMapBuilder* self, CVector* renderPoint)
    {
        *(float*)((byte*)self + 2088) = *((float*)renderPoint);
        *(float*)((byte*)self + 2088 + 4) = *((float*)renderPoint + 1);
        *(float*)((byte*)self + 2088 + 8) = *((float*)renderPoint + 2);
    }

    /// <summary>
    /// The caller supplies the storage and gets the same pointer back, so the call can be nested in
    /// an expression.
    /// </summary>
    internal unsafe static CVector* gdj(CMapBuilder* self, CVector* result)
    {
        *((float*)result) = *(float*)((byte*)self + 2088);
        *((float*)result + 1) = *(float*)((byte*)self + 2088 + 4);
        *((float*)result + 2) = *(float*)((byte*)self + 2088 + 8);
        return result;
    }

    /// <summary>
    /// Float index 4 is byte 16; gdl reads the two floats that follow it.
    /// </summary>
    internal unsafe static float gdk(IPathFinder* self)
    {
        return *((float*)self + 4);
    }

    /// <summary>
    /// Both out pointers must be valid; minimum comes from byte 20 and maximum from byte 24.
    /// </summary>
    internal unsafe static void gdl(IPathFinder* self, float* distMin, float* distMax)
    {
        *distMin = *((float*)self + 5);
        *distMax = *((float*)self + 6);
    }

    internal unsafe static byte SSystemPathObjectGetInput(KynapsePathObject* pathObject)
    {
        // The native id lives at int slot 33 of the path object and keys
        // ScriptingSystem.MKynapsePathObject.s_pathObjects.
        int pathObjectNativeId = *((int*)pathObject + 33);
        // The cast throws if the entry is not an MKynapsePathObject.
        ScriptingSystem.MKynapsePathObject managedPathObject = (ScriptingSystem.MKynapsePathObject)((ScriptingSystem.MKynapsePathObject.s_pathObjects[pathObjectNativeId]));
        return (byte)((managedPathObject.GetInput() ? 1 : 0));
    }

    internal unsafe static void SSystemPathObjectRemove(KynapsePathObject* pathObject)
    {
        int pathObjectNativeId = *((int*)pathObject + 33);
        // After removal, later bridge calls with this id no longer find the managed object, so
        // this must follow every other call for it.
        ScriptingSystem.MKynapsePathObject.s_pathObjects.Remove(pathObjectNativeId);
    }

    internal unsafe static byte SSystemPathObjectGetCost(KynapsePathObject* pathObject, CEntity* bot, CEdge* edge, CConstraint* constraint, float* cost)
    {
        bool result;
        // Must be assigned before it is passed by ref; if the managed GetCost leaves it alone, 0
        // is what reaches the native caller.
        float localCost = default(float);

        int nativeId = *((int*)pathObject + 33);
        var managedPathObject = (ScriptingSystem.MKynapsePathObject)(ScriptingSystem.MKynapsePathObject.s_pathObjects[nativeId]);
        // Entities keep their own native id at int slot 27 (byte 108), which keys
        // MKynapseEntity.s_entities.
        int nativeId2 = *((int*)bot + 27);
        ScriptingSystem.MKynapseEntity managedBot = (ScriptingSystem.MKynapseEntity)(ScriptingSystem.MKynapseEntity.s_entities)[nativeId2];

        // New managed wrappers for the edge and constraint are built on every call; only the path
        // object and entity come from the tables.
        result = managedPathObject.GetCost(managedBot, new ScriptingSystem.MKynapseEdge(edge), new ScriptingSystem.MKynapseConstraint(constraint), ref localCost);
        *cost = localCost;

        return (result ? (byte)1 : (byte)0);
    }

    internal unsafe static byte SSystemPathObjectCanLeave(KynapsePathObject* pathObject, CEntity* entity)
    {
        int nativeId = *((int*)pathObject + 33);
        var managedPathObject = (ScriptingSystem.MKynapsePathObject)(ScriptingSystem.MKynapsePathObject.s_pathObjects[nativeId]);
        int nativeId2 = *((int*)entity + 27);
        ScriptingSystem.MKynapseEntity managedEntity = (ScriptingSystem.MKynapseEntity)(ScriptingSystem.MKynapseEntity.s_entities)[nativeId2];

        // The managed bool is turned into 1 or 0 for the native caller, like every bridge here.
        return (managedPathObject.CanLeave(managedEntity) ? (byte)1 : (byte)0);
    }

    internal unsafe static byte SSystemPathObjectCheckAccident(KynapsePathObject* pathObject, CEntity* entity)
    {
        int nativeId = *((int*)pathObject + 33);
        var managedPathObject = (ScriptingSystem.MKynapsePathObject)(ScriptingSystem.MKynapsePathObject.s_pathObjects[nativeId]);
        int nativeId2 = *((int*)entity + 27);
        ScriptingSystem.MKynapseEntity managedEntity = (ScriptingSystem.MKynapseEntity)(ScriptingSystem.MKynapseEntity.s_entities)[nativeId2];

        return (managedPathObject.CheckAccident(managedEntity) ? (byte)1 : (byte)0);
    }

    internal unsafe static byte SSystemPathObjectUpdateEdgeInGraph(KynapsePathObject* pathObject, CSpatialGraph* graph)
    {
        int pathObjectNativeId = *((int*)pathObject + 33);
        ScriptingSystem.MKynapsePathObject managedPathObject = (ScriptingSystem.MKynapsePathObject)((ScriptingSystem.MKynapsePathObject.s_pathObjects[pathObjectNativeId]));
        // The graph is wrapped fresh for this call rather than looked up in a table.
        return (byte)((managedPathObject.UpdateEdgeInGraph(new ScriptingSystem.MKynapseSpatialGraph(graph)) ? 1 : 0));
    }

    internal unsafe static CEntity* gdm(CPointLock* self)
    {
        // The entity pointer sits at byte 0, the vector at byte 4 and a float at byte 16, right
        // after the vector's twelve bytes.
        return (CEntity*)(*((int*)self));
    }

    internal unsafe static CVector* gdn(CPointLock* self)
    {
        // Returns the address of the embedded vector, not a copy.
        return ((CVector*)((sbyte*)self + 4));
    }

    internal unsafe static float gdo(CPointLock* self)
    {
        return *((float*)self + 4);
    }

    /// <summary>
    /// Slot 8 (byte 32) holds the target entity that gdq reads.
    /// </summary>
    internal unsafe static void gdp(CShootAgent* self, CEntity* targetEntity)
    {
        *((int*)self + 8) = (int)targetEntity;
    }

    internal unsafe static CEntity* gdq(CShootAgent* self)
    {
        return (CEntity*)(*((int*)self + 8));
    }

    internal unsafe static CShootAgent.ShooterAgentState gdr(CShootAgent* self)
    {
        return (CShootAgent.ShooterAgentState)(*((int*)self + 3));
    }

    internal unsafe static float gds(CShootAgent* self)
    {
        return *((float*)self + 5);
    }

    /// <summary>
    /// Slot 22 is also written by gfb.
    /// </summary>
    internal unsafe static CEntity* gdt(CAttackTeam* self)
    {
        return (CEntity*)(*((int*)self + 22));
    }

    internal unsafe static float gdu(CWanderAgent* self)
    {
        return *((float*)self + 34);
    }

    internal unsafe static byte gdv(CWanderAgent* self)
    {
        return (byte)(*((sbyte*)self + 132));
    }

    /// <summary>
    /// Int slot 1 is the native id that the world-service bridges use as a key into s_services.
    /// </summary>
    internal unsafe static int gdw(KynapseWorldService* self)
    {
        return *((int*)self + 1);
    }

    internal unsafe static void SSystemWorldServiceUpdate(KynapseWorldService* service)
    {
        int nativeId = *((int*)service + 1);
        ((ScriptingSystem.MKynapseWorldService)((ScriptingSystem.MKynapseWorldService.s_services[nativeId]))).Update();
    }

    internal unsafe static void SSystemWorldServiceRemove(KynapseWorldService* service)
    {
        int nativeId = *((int*)service + 1);
        ScriptingSystem.MKynapseWorldService.s_services.Remove(nativeId);
    }

    internal unsafe static float gdx(CVector* v1, CVector* v2)
    {
        // Dot product done in double and rounded to float once; (1,2,3)·(4,5,6) gives 10 + 4 + 18
        // = 32.
        return (float)((double)*((float*)v1 + 1) * (double)*((float*)v2 + 1) + (double)*((float*)v1) * (double)*((float*)v2) + (double)*((float*)v1 + 2) * (double)*((float*)v2 + 2));
    }

    internal unsafe static void gea(CTeam* self, byte active)
    {
        *((sbyte*)self + 20) = (sbyte)active;
    }

    /// <summary>
    /// Returns 1 only when the data and its name are both non-null and the name's first character
    /// code is 95; an empty name starts with 0 and gives 0.
    /// </summary>
    internal unsafe static byte geb(CTeam* self, CData* paramData)
    {
        if (paramData != null && DataGetName(paramData) != null && (*DataGetName(paramData) == 95))
        {
            return 1;
        }

        return 0;
    }

    /// <summary>
    /// Reads float index 3 (byte 12) of aiWorld, or 0 when there is no world;
    /// ComplexCheckForNewSubGoalWith2DTest repeats this inline.
    /// </summary>
    internal unsafe static float gec()
    {
        if (aiWorld != null)
        {
            return *((float*)aiWorld + 3);
        }
        else
        {
            return 0.0F;
        }
    }

    internal unsafe static void gef(IDisplacementTeam* self)
    {
        *((sbyte*)self + 44) = 0;
    }

    internal unsafe static CEntity* gei(CAttackTeam* self)
    {
        return (CEntity*)(*((int*)self + 25));
    }

    internal unsafe static void gej(CAttackTeam* self)
    {
    }

    internal unsafe static void gfb(CAttackTeam* self, CEntity* entity)
    {
        *((int*)self + 22) = (int)entity;
    }

    internal unsafe static uint gfs(CEntityPointerList* self)
    {
        return (uint)((*((int*)self + 5)));
    }

    internal unsafe static uint gft(CEntityPointerList* self)
    {
        return (uint)((*((int*)self + 6)));
    }

    /// <summary>
    /// Copies only the node word at slot 1 and leaves this iterator's slot 0 as it was.
    /// </summary>
    internal unsafe static CEntityPointerList.CIterator* gfu(CEntityPointerList.CIterator* self, CEntityPointerList.CIterator* i)
    {
        *((int*)self + 1) = *((int*)i + 1);
        return self;
    }

    /// <summary>
    /// The element pointer is stored 4 bytes into the node the iterator points at; check gfw first.
    /// </summary>
    internal unsafe static CEntity** gfv(CEntityPointerList.CIterator* self)
    {
        return (CEntity**)(*((int*)self + 1) + 4);
    }

    internal unsafe static bool gfw(CEntityPointerList.CIterator* self)
    {
        // True when the iterator's node word is non-zero.
        return (byte)((*((int*)self + 1) != 0 ? 1 : 0)) != 0;
    }

    internal unsafe static byte gfy(pm* self, pm* cls)
    {
        byte result = (byte)(((sbyte*)cls == (sbyte*)self ? 1 : 0));
        return result;
    }

    /// <summary>
    /// The request is always registered first; the task is started and marked as run only when it
    /// may run now, and is otherwise refused, so each call ends in exactly one of those two
    /// outcomes.
    /// </summary>
    internal unsafe static byte gga(CTimeManager* self, int taskId, CAttackTeam* requester)
    {
        TimeManagerAskForTask(self, taskId, (CTeam*)requester);
        if (((uint)TimeManagerCanRunTask(self, taskId, (CTeam*)requester)) != 0)
        {
            TimeManagerStartTask(self, taskId, (CTeam*)requester);
            TimeManagerTaskHasRun(self, taskId, (CTeam*)requester);
            return 1;
        }
        else
        {
            TimeManagerRefuseTask(self, taskId, (CTeam*)requester);
            return 0;
        }
    }

    /// <summary>
    /// Uses only x and z, components 0 and 2; from (0,5,0) to (3,9,4) gives 9 + 16 = 25, and the y
    /// difference of 4 is ignored.
    /// </summary>
    internal unsafe static float CVectorSquareDistance2D(CVector* self, CVector* other)
    {
        float deltaZ = (float)((double)*((float*)other + 2) - (double)*((float*)self + 2));
        float deltaX = (float)((double)*((float*)other) - (double)*((float*)self));
        return (float)((double)deltaZ * (double)deltaZ + (double)deltaX * (double)deltaX);
    }

    internal unsafe static IConstraint* ggd(IPathFinder* self)
    {
        return (IConstraint*)(*((int*)self + 3));
    }

    internal unsafe static CSpatialGraph* gge(CGraphData* self)
    {
        return (CSpatialGraph*)(*((int*)self + 1));
    }

    internal unsafe static CHeuristic* ggf(CPathFinder* self)
    {
        return (CHeuristic*)(*((int*)self + 7));
    }

    /// <summary>
    /// Sets byte 433 to 1.
    /// </summary>
    internal unsafe static void ggg(CPathFinder* self)
    {
        *((sbyte*)self + 433) = 1;
    }

    internal unsafe static void ggl(CCellFactorPathFinder* self)
    {
        // Destroys through the CPathFinder base, which relies on that base starting at the same
        // address.
        PathFinderDestroy((CPathFinder*)(self));
    }

    internal unsafe static byte ComplexCheckForNewSubGoalWith2DTest(CPathFinder* pathFinder)
    {
        // The native check runs first, so the index read next already includes any advance it
        // made.
        PathFinderCheckForNewSubGoal(pathFinder);
        // Current subgoal index at int slot 78 (byte 312); the waypoint count is at slot 30 and
        // the waypoint array pointer at slot 33.
        uint pathFinderCurrentSubGoalIndex = (uint)((*((int*)pathFinder + 78)));
        uint pathFinderNewSubGoalIndex = pathFinderCurrentSubGoalIndex;
        uint nextSubGoalIndex = pathFinderNewSubGoalIndex + 1u;
        // Skips the test when the current subgoal is the last waypoint, so the index never goes
        // past count minus one.
        if (nextSubGoalIndex < (uint)((*((int*)pathFinder + 30))))
        {
            // Waypoints are 12-byte vectors; this uses the current index, so index 2 reads from
            // array + 24.
            CVector* nextWayPoint = (CVector*)((int)(pathFinderCurrentSubGoalIndex * 12u) + *((int*)pathFinder + 33));
            // Float index 68 is byte 272, the y of the vector at byte 268 that is used as the
            // position in the 2D test below.
            float heightDifference = (float)Math.Abs((double)(float)((double)*((float*)pathFinder + 68) - (double)*((float*)nextWayPoint + 1)));
            float tolerance;
            if (aiWorld != null)
            {
                tolerance = *((float*)aiWorld + 3);
            }
            else
            {
                tolerance = 0.0F;
            }

            // The height limit is five times the world value, so 0.5 allows a difference under
            // 2.5; with no world the limit is 0 and the index is never advanced here.
            if (heightDifference < tolerance * 5.0)
            {
                // Only the horizontal distance counts once the height test passes.
                float distanceSquared = CVectorSquareDistance2D((CVector*)((sbyte*)pathFinder + 268), nextWayPoint);
                // Radius is float index 13 (byte 52); comparing squares avoids a square root, so a
                // radius of 2 advances when the squared distance is under 4.
                double radius = *((float*)pathFinder + 13);
                if (distanceSquared < radius * radius)
                {
                    pathFinderNewSubGoalIndex = nextSubGoalIndex;
                }
            }
        }

        // The stored index and subgoal position are touched only when the index changed.
        if (pathFinderNewSubGoalIndex != pathFinderCurrentSubGoalIndex)
        {
            *((int*)pathFinder + 78) = (int)pathFinderNewSubGoalIndex;
            // The new subgoal's three floats go into floats 61 to 63 (bytes 244 to 255).
            CVector* pathFinderNewSubGoal = (CVector*)((int)(pathFinderNewSubGoalIndex * 12u) + *((int*)pathFinder + 33));
            *((float*)pathFinder + 61) = *((float*)pathFinderNewSubGoal);
            *((float*)pathFinder + 62) = *((float*)pathFinderNewSubGoal + 1);
            *((float*)pathFinder + 63) = *((float*)pathFinderNewSubGoal + 2);
        }

        // Always reports success, whether or not the index advanced.
        return 1;
    }

    internal unsafe static void ghh(CRedBrain* self)
    {
        // Destroys through the KynapseBrain base.
        KynapseBrainDestroy((KynapseBrain*)(self));
    }

    internal unsafe static std.asq* ghj(std.asq* self, std.asq* other)
    {
        // Returns self without reading anything from other.
        return self;
    }

    internal unsafe static std.ass* ghk(std.ass* self, std.ass* other)
    {
        return self;
    }

    internal unsafe static byte ghl(pb* self, pb* cls)
    {
        // Walks the chain of parents held at int slot 67 (byte 268), starting from self itself, so
        // cls equal to self gives 1.
        pb* clsBase = self;
        while (((sbyte*)cls != (sbyte*)clsBase))
        {
            clsBase = (pb*)(*((int*)clsBase + 67));
            // For a chain A, B, null with cls B, one step succeeds; a cls not on the chain ends
            // here with 0.
            if (clsBase == null)
            {
                return 0;
            }
        }

        return 1;
    }

    internal unsafe static rf.CFunctionHolder* gid(rf.CFunctionHolder* self)
    {
        // Slot 16 (byte 64) is cleared only when the static flag is set; the flag is then reset,
        // so a second call leaves the holder alone.
        if (dlx != 0)
        {
            *((int*)self + 16) = 0;
        }

        dlx = 0;
        return self;
    }

    internal unsafe static void gie(rf.CFunctionHolder* self)
    {
        *((int*)self + 16) = 0;
        *((sbyte*)self + 68) = 0;
    }

    internal unsafe static ri.CFunctionHolder* gif(ri.CFunctionHolder* self)
    {
        // Same pattern as gid, keyed on the static dlr.
        if (dlr != 0)
        {
            *((int*)self + 16) = 0;
        }

        dlr = 0;
        return self;
    }

    internal unsafe static void gig(ri.CFunctionHolder* self)
    {
        *((int*)self + 16) = 0;
        *((sbyte*)self + 68) = 0;
    }

    internal unsafe static rj.CFunctionHolder* gih(rj.CFunctionHolder* self)
    {
        // Same pattern as gid, keyed on the static dka.
        if (dka != 0)
        {
            *((int*)self + 16) = 0;
        }

        dka = 0;
        return self;
    }

    internal unsafe static void gii(rj.CFunctionHolder* self)
    {
        *((int*)self + 16) = 0;
        *((sbyte*)self + 68) = 0;
    }

    internal unsafe static void gij(rf.CFunctionHolder* self)
    {
        *((int*)self + 16) = 0;
        *((sbyte*)self + 68) = 0;
    }

    internal unsafe static void gik(ri.CFunctionHolder* self)
    {
        *((int*)self + 16) = 0;
        *((sbyte*)self + 68) = 0;
    }

    internal unsafe static void gil(rj.CFunctionHolder* self)
    {
        *((int*)self + 16) = 0;
        *((sbyte*)self + 68) = 0;
    }

    internal unsafe static sbyte* gip(rf* self)
    {
        // Returns an address 4 bytes into the object, not a value read from it.
        return ((sbyte*)self + 4);
    }

    internal unsafe static sbyte* giq(rj* self)
    {
        return ((sbyte*)self + 4);
    }

    internal unsafe static sbyte* gir(ri* self)
    {
        return ((sbyte*)self + 4);
    }

    /// <summary>
    /// Stores the graph pointer in int slot 1.
    /// </summary>
    internal unsafe static void gis(CSmartGraphTraversal* self, CSpatialGraph* graph)
    {
        *((int*)self + 1) = (int)graph;
    }

    internal unsafe static byte giw(CHideShootTraversal* self, CVertex* vertex)
    {
        // Always reports 0 without looking at the vertex.
        return 0;
    }

    internal unsafe static CEdge* gix(CHideShootTraversal* self)
    {
        // Always asks the propagation traversal for edge index 0.
        return PropagationGraphTraversalGetEdge((CPropagationGraphTraversal*)(self), 0);
    }

    internal unsafe static byte gjd(CHideShootTraversal* self, CData* configData)
    {
        // gjd and gje initialise through different bases, CSmartGraphTraversal and
        // CPropagationGraphTraversal, with the same config data.
        return SmartGraphTraversalInitialize((CSmartGraphTraversal*)(self), configData);
    }

    internal unsafe static byte gje(CHideShootTraversal* self, CData* configData)
    {
        return PropagationGraphTraversalInitialize((CPropagationGraphTraversal*)(self), configData);
    }

    internal unsafe static void gjf(CHideShootTraversal* self)
    {
        *((int*)self + 15) = 0;
        *((sbyte*)self + 12) = 0;
        PropagationGraphTraversalClear((CPropagationGraphTraversal*)(self));
    }

    internal unsafe static byte gjl(pl* self, pl* cls)
    {
        // Same parent walk as ghl, through int slot 67.
        pl* clsBase = self;
        while (((sbyte*)cls != (sbyte*)clsBase))
        {
            clsBase = (pl*)(*((int*)clsBase + 67));
            if (clsBase == null)
            {
                return 0;
            }
        }

        return 1;
    }

    internal unsafe static void gjr(CAgent* self)
    {
    }

    internal unsafe static byte gjs(CPointInfo* self, uint* first, uint* second)
    {
        // Writes neither output and reports 0.
        return 0;
    }

    internal unsafe static byte gjv(CAttachedEntity* self, CEntity** entity)
    {
        *((int*)entity) = *((int*)self + 1);
        return 1;
    }

    internal unsafe static void gjw(CAttachedEntity* self, CEntity* entity)
    {
        *((int*)self + 1) = (int)entity;
    }

    /// <summary>
    /// Corrects by at most one 360-degree step, so results fall within -180 to 180 only for inputs
    /// from -540 to 540; 540 gives 180, while 600 gives 240. Exactly 180 and -180 are returned
    /// unchanged.
    /// </summary>
    internal static float NormalizeAngle(float angle)
    {
        if (angle > 180.0F)
        {
            return (float)((double)angle - 360.0);
        }
        else
        {
            if (angle < -180.0F)
            {
                return (float)((double)angle + 360.0);
            }
            return (float)((double)angle);
        }
    }

    /// <summary>
    /// Stores the pitch at byte 8 and sets the flag at byte 4.
    /// </summary>
    internal unsafe static void gkd(CActionTorsoRotate* self, float pitch)
    {
        *((float*)self + 2) = (float)pitch;
        *((sbyte*)self + 4) = 1;
    }

    /// <summary>
    /// Copies the target into floats 5 to 7 (bytes 20 to 31).
    /// </summary>
    internal unsafe static void gke(CActionShoot* self, CVector* targetPos)
    {
        *((float*)self + 5) = *((float*)targetPos);
        *((float*)self + 6) = *((float*)targetPos + 1);
        *((float*)self + 7) = *((float*)targetPos + 2);
    }

    internal unsafe static CTeam* gkq(CHideShootAgent* self)
    {
        return (CTeam*)(*((int*)self + 23));
    }

    internal unsafe static byte gks(CHideShootAgent* self)
    {
        *((int*)self + 8) = (int)TeamGetTarget((CTeam*)(*((int*)self + 23)), *((int*)self + 24), *((int*)self + 8));
        return 1;
    }

    internal unsafe static void gld(CHideShootAgent* self, CVector* gunAngleDir)
    {
        // rand() divided by 32767, times 2, minus 1 maps 0 to -1 and 32767 to +1, then scales by
        // the accuracy at float 21 that gcd sets; with accuracy 2 each offset lies from -2 to 2.
        float offsetX = (float)(((double)(float)rand() / 32767.0 * 2.0 - 1.0) * (double)*((float*)self + 21));
        float offsetY = (float)(((double)(float)rand() / 32767.0 * 2.0 - 1.0) * (double)*((float*)self + 21));
        // Index 1 gets offsetY and index 0 gets offsetX, each wrapped by NormalizeAngle.
        float angleY = (float)((double)offsetY + (double)*((float*)gunAngleDir + 1));
        *((float*)gunAngleDir + 1) = NormalizeAngle(angleY);
        float angleX = (float)((double)*((float*)gunAngleDir) + (double)offsetX);
        *((float*)gunAngleDir) = NormalizeAngle(angleX);
    }

    internal unsafe static void HideShootAgentSetState(CHideShootAgent* self, int state)
    {
        // The current state is at int slot 4; state 0 always forces hide.
        switch (state)
        {
            case 0:
            {
                *((int*)self + 4) = hideShootStateHide;
                break;
            }

            case 1:
            {
                // Shoot and reload are applied only when the agent is not hiding; any other state
                // value changes nothing.
                if (*((int*)self + 4) != hideShootStateHide)
                {
                    *((int*)self + 4) = hideShootStateShoot;
                }

                break;
            }

            case 2:
            {
                if (*((int*)self + 4) != hideShootStateHide)
                {
                    *((int*)self + 4) = hideShootStateReload;
                }

                break;
            }
        }
    }

    internal unsafe static byte gli(pl* self, pl* cls)
    {
        byte result;
        // The inverse of glj: 0 when the two pointers are equal, 1 otherwise.
        if (((sbyte*)cls == (sbyte*)self))
        {
            result = 0;
        }
        else
        {
            result = 1;
        }

        return result;
    }

    internal unsafe static byte glj(pl* self, pl* cls)
    {
        byte result = (byte)(((sbyte*)cls == (sbyte*)self ? 1 : 0));
        return result;
    }

    internal unsafe static byte glm(CPathObject* self, CEntity* entity)
    {
        return 0;
    }

    internal unsafe static void glt(CElevatorPathObject* self)
    {
        KynapsePathObjectDestroy((KynapsePathObject*)(self));
    }

    internal unsafe static byte glu(CElevatorPathObject* self, CEntity* entity)
    {
        return 1;
    }

    internal unsafe static byte glv(CElevatorPathObject* self, CEntity* entity)
    {
        return 0;
    }

    /// <summary>
    /// Subtracts in place and returns self for chaining; (5,5,5) minus (1,2,3) leaves (4,3,2).
    /// </summary>
    internal unsafe static CVector* glw(CVector* self, CVector* v)
    {
        *((float*)self) = (float)((double)*((float*)self) - (double)*((float*)v));
        *((float*)self + 1) = (float)((double)*((float*)self + 1) - (double)*((float*)v + 1));
        *((float*)self + 2) = (float)((double)*((float*)self + 2) - (double)*((float*)v + 2));
        return self;
    }

    internal unsafe static byte gma(CSimpleBlockPathObject* self, CEntity* bot, CVector* from, CVector* to)
    {
        // Always 1; none of the inputs are read.
        return 1;
    }

    internal unsafe static void gmb(CSimpleBlockPathObject* self, CEntity* entity)
    {
    }

    /// <summary>
    /// Bounds are inclusive on every axis, so a point on a face counts as inside; a NaN coordinate,
    /// or min above max on any axis, gives 0.
    /// </summary>
    internal unsafe static byte gmf(CVector* vPos, CVector* vAABMin, CVector* vAABMax)
    {
        if (*((float*)vPos) >= *((float*)vAABMin))
        {
            if (*((float*)vPos) <= *((float*)vAABMax))
            {
                if (*((float*)vPos + 1) >= *((float*)vAABMin + 1))
                {
                    if (*((float*)vPos + 1) <= *((float*)vAABMax + 1))
                    {
                        if (*((float*)vPos + 2) >= *((float*)vAABMin + 2))
                        {
                            if (*((float*)vPos + 2) <= *((float*)vAABMax + 2))
                            {
                                return 1;
                            }
                        }
                    }
                }
            }
        }

        return 0;
    }

    internal unsafe static void gmj(CSimpleBlockPathObject* self)
    {
        KynapsePathObjectDestroy((KynapsePathObject*)(self));
    }

    internal unsafe static byte gmt(CSimpleBlockPathObject* self, CEntity* entity)
    {
        return 1;
    }

    internal unsafe static std.IntKeyPairList.iterator* gmu(stdext.IntKeyHashMap* self, std.IntKeyPairList.iterator* result)
    {
        // The list is embedded at byte 4 of the map; the result pairs that list with its slot-1
        // node word, the same as ListEnd on the embedded list.
        std.IntKeyPairList* tree = (std.IntKeyPairList*)((sbyte*)self + 4);
        *((int*)result + 1) = *((int*)tree + 1);
        *((int*)result) = (int)tree;
        return result;
    }

    internal unsafe static std.IntKeyPairList.iterator* gmv(stdext.IntKeyHashMap* self, std.IntKeyPairList.iterator* result, int* _Keyval)
    {
        // Forwards to HashMapFind, which fills result, and hands back the same pointer.
        HashMapFind(self, result, _Keyval);
        return result;
    }

    internal unsafe static std.IntSet.iterator* gmw(std.IntSet* self, std.IntSet.iterator* result)
    {
        *((int*)result + 1) = *((int*)self + 1);
        *((int*)result) = (int)self;
        return result;
    }

    internal unsafe static std.IntKeyPairList.iterator* gna(std.IntKeyPairList.iterator* self)
    {
        *((int*)self) = 0;
        *((int*)self + 1) = 0;
        return self;
    }

    internal unsafe static bool gnc(std.IntKeyPairList.const_iterator* self, std.IntKeyPairList.const_iterator* _Right)
    {
        uint _Mycont = (uint)((*((int*)self)));
        // A null container, or iterators from different containers, go to the CRT
        // invalid-parameter handler before the comparison.
        if (_Mycont == 0u || (int)_Mycont != *((int*)_Right))
        {
            _invalid_parameter_noinfo();
        }

        // Returns true when the node words differ, so this is an inequality test.
        return (byte)(((byte)((*((int*)self + 1) == *((int*)_Right + 1) ? 1 : 0)) == 0 ? 1 : 0)) != 0;
    }

    internal unsafe static bool gnd(std.IntSet.const_iterator* self, std.IntSet.const_iterator* _Right)
    {
        uint _Mycont = (uint)((*((int*)self)));
        if (_Mycont == 0u || (int)_Mycont != *((int*)_Right))
        {
            _invalid_parameter_noinfo();
        }

        return (byte)(((byte)((*((int*)self + 1) == *((int*)_Right + 1) ? 1 : 0)) == 0 ? 1 : 0)) != 0;
    }

    internal unsafe static bool gnf(std.IntLess* comparer, int* _Left, int* _Right)
    {
        // A plain less-than on the pointed-to ints.
        return (byte)((*_Left < *_Right ? 1 : 0)) != 0;
    }

    internal unsafe static std.IntKeyPairList.iterator* ListEnd(std.IntKeyPairList* self, std.IntKeyPairList.iterator* result)
    {
        *((int*)result + 1) = *((int*)self + 1);
        *((int*)result) = (int)self;
        return result;
    }

    internal unsafe static sbyte* gnh(std.IntTreeNod._Node* _Pnode)
    {
        // Address of byte 17 of the node; gni is int slot 3 (byte 12), gnj byte 0 and gnk byte 8.
        return ((sbyte*)_Pnode + 17);
    }

    internal unsafe static int* gni(std.IntTreeNod._Node* _Pnode)
    {
        return ((int*)_Pnode + 3);
    }

    internal unsafe static std.IntTreeNod._Node** gnj(std.IntTreeNod._Node* _Pnode)
    {
        return (std.IntTreeNod._Node**)_Pnode;
    }

    internal unsafe static std.IntTreeNod._Node** gnk(std.IntTreeNod._Node* _Pnode)
    {
        return (std.IntTreeNod._Node**)((sbyte*)_Pnode + 8);
    }
}
