// Stand-in for the Kynapse AI middleware's world and graph side (namespace Kaim: CWorld, CSpatialGraph,
// CVertex, CEdge, CPath, CMapBuilder, CGraphManager/CGraphMap, CGapManager/CGap, CSmartGraphTraversal,
// constraints, heuristics and volumes; the grid CDijkstra) and for the engine's KynapseAI glue (KynapseAI, CAi,
// IA(), gptheKynapseAI, ms_charDefaultMask). Nothing of Kynapse is rebuilt: graphs hold the vertices and
// edges the map builder and the scripts give them, and Astar is a real A* over the edges held, using the
// constraint (edge cost / traversability) and heuristic set on the graph, and the world's path objects.
//
// Registry of the AI world's objects (kept simple):
//   KynapseAI +0 -> Kaim.CWorld; CWorld.m_objects lists the CEntity* given to CAi.AddEntity (entities and
//   path objects) in the order added; CAi.RemoveEntity takes one out. CAi.Update(ai, dt) advances the
//   world clock (KynapseAI +8, seconds), calls the hook CAi.ObjectUpdate(object, dt) for each listed
//   object (the entities stand-in sets it to run its per-object callbacks), then steps the world
//   services (map builder stages, graph traversals).
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using Kaim;
using ScriptingSystem;

namespace Kaim
{
    // Pointers are kept in 32-bit slots as the code reads them (*(int*)(p + k)); the arena is below 2 GB.
    // Arrays of objects are arrays of 32-bit slots.
    [StructLayout(LayoutKind.Explicit, Size = 20)]
    public unsafe partial struct CVertex
    {
        [FieldOffset(0)] public int m_id;
        [FieldOffset(4)] public float m_x;   // position (CVector, see Module1.VertexGetPosition)
        [FieldOffset(8)] public float m_y;
        [FieldOffset(12)] public float m_z;
        [FieldOffset(16)] public int m_graph;
    }

    // Directed edge start -> end
    [StructLayout(LayoutKind.Explicit, Size = 16)]
    public unsafe partial struct CEdge
    {
        [FieldOffset(0)] public int m_id;
        [FieldOffset(4)] public int m_graph;
        [FieldOffset(8)] public int m_start;
        [FieldOffset(12)] public int m_end;
    }

    // Vertex array at +8, edge array at +36 (each: data +4, capacity +8, count +12). Deleted objects
    // leave empty slots (counted) until RemoveHoles. Vertex and edge ids share one counter.
    [StructLayout(LayoutKind.Explicit, Size = 96)]
    public unsafe partial struct CSpatialGraph
    {
        [FieldOffset(12)] public int m_vertices;
        [FieldOffset(16)] public int m_vertexCapacity;
        [FieldOffset(20)] public int m_vertexCount;
        [FieldOffset(40)] public int m_edges;
        [FieldOffset(44)] public int m_edgeCapacity;
        [FieldOffset(48)] public int m_edgeCount;
        [FieldOffset(84)] public int m_constraint;
        [FieldOffset(88)] public int m_heuristic;
        [FieldOffset(92)] public int m_nextId;

        public CVertex* Vertex(int i) { return (CVertex*)((int*)m_vertices)[i]; }
        public CEdge* Edge(int i) { return (CEdge*)((int*)m_edges)[i]; }
    }

    [StructLayout(LayoutKind.Explicit, Size = 40)]
    public unsafe partial struct CPath
    {
        [FieldOffset(4)] public int m_graph;
        [FieldOffset(8)] public int m_count;
        [FieldOffset(12)] public int m_vertices;
        [FieldOffset(28)] public int m_size;
        [FieldOffset(32)] public byte m_tooShort;
        [FieldOffset(36)] public float m_additionalDistance;
    }

    // m_kind stands for the vtable: which cost rule applies (KyGraph.Constraint*/Heuristic*)
    [StructLayout(LayoutKind.Explicit, Size = 8)]
    public unsafe partial struct CConstraint
    {
        [FieldOffset(0)] public int m_kind;
        [FieldOffset(4)] public int m_graph;
        public CSpatialGraph* m_graphAndSubgraph { get { return (CSpatialGraph*)m_graph; } }
    }

    [StructLayout(LayoutKind.Explicit, Size = 20)]
    public unsafe partial struct CConstraintPointToFleePath
    {
        [FieldOffset(0)] public int m_kind;
        [FieldOffset(4)] public int m_graph;
        [FieldOffset(8)] public int m_entitiesCount;
        [FieldOffset(12)] public int m_entities;
        [FieldOffset(16)] public int m_entitiesCapacity;
    }

    [StructLayout(LayoutKind.Explicit, Size = 8)]
    public unsafe partial struct CHeuristic
    {
        [FieldOffset(0)] public int m_kind;
        [FieldOffset(4)] public int m_graph;
        public CSpatialGraph* m_graphAndBank { get { return (CSpatialGraph*)m_graph; } }
    }

    [StructLayout(LayoutKind.Explicit, Size = 8)]
    public partial struct CHeuristicEuclidianDistance { }

    [StructLayout(LayoutKind.Explicit, Size = 24)]
    public partial struct CGap
    {
        [FieldOffset(4)] public float m_begin;
        [FieldOffset(8)] public float m_end;
        [FieldOffset(12)] public float m_tti;
        [FieldOffset(20)] public byte m_inner;
    }

    // The gap manager's list of gaps (data +4, capacity +8, count +12)
    [StructLayout(LayoutKind.Explicit, Size = 16)]
    public unsafe partial struct CGapArray
    {
        [FieldOffset(4)] public int m_data;
        [FieldOffset(8)] public int m_capacity;
        [FieldOffset(12)] public int m_count;
    }

    [StructLayout(LayoutKind.Explicit, Size = 24)]
    public unsafe partial struct CGapManager
    {
        [FieldOffset(4)] public int m_gaps;
        [FieldOffset(8)] public float m_begin;
        [FieldOffset(12)] public float m_end;
        [FieldOffset(16)] public float m_minTTI;
        [FieldOffset(20)] public float m_maxTTI;
    }

    [StructLayout(LayoutKind.Explicit, Size = 32)]
    public unsafe partial struct CGraphManager
    {
        [FieldOffset(4)] public int m_maps;
        [FieldOffset(8)] public int m_mapCount;
        [FieldOffset(12)] public int m_mapCapacity;
        [FieldOffset(16)] public int m_traversals;
        [FieldOffset(20)] public int m_traversalCount;
        [FieldOffset(24)] public int m_traversalCapacity;

        public CSmartGraphTraversal* Traversal(int i) { return (CSmartGraphTraversal*)((int*)m_traversals)[i]; }

        [StructLayout(LayoutKind.Explicit, Size = 272)]
        public partial struct CGraphMap
        {
            [FieldOffset(132)] public int m_graph;
            [FieldOffset(136)] public byte m_updateWithPathObjects;
            [FieldOffset(268)] public int m_graphDataCount;
        }
    }

    [StructLayout(LayoutKind.Explicit, Size = 16)]
    public unsafe partial struct CSmartGraphTraversal
    {
        [FieldOffset(0)] public int m_configId;
        [FieldOffset(4)] public int m_manager;
        [FieldOffset(8)] public int m_timeSlicingTask;
        [FieldOffset(12)] public byte m_processOver;
    }

    // Offsets as MKynapseMapBuilder / Module1.gc* read them; the working graph is embedded at +1524
    [StructLayout(LayoutKind.Explicit, Size = 2112)]
    public partial struct CMapBuilder
    {
        [FieldOffset(1524)] public CSpatialGraph m_workingGraph;
        [FieldOffset(1836)] public byte m_explorationCompleted;
        [FieldOffset(1837)] public byte m_paintingCompleted;
        [FieldOffset(1840)] public float m_paintingProgress;
        [FieldOffset(1844)] public byte m_obstaclesCompleted;
        [FieldOffset(1848)] public float m_obstaclesProgress;
        [FieldOffset(1852)] public byte m_graphGenCompleted;
        [FieldOffset(1876)] public float m_preProcessProgress;
        [FieldOffset(1880)] public byte m_preProcessCompleted;
        [FieldOffset(2080)] public byte m_doExploration;
        [FieldOffset(2081)] public byte m_doAnalysis;
        [FieldOffset(2082)] public byte m_doGraphGen;
    }

    [StructLayout(LayoutKind.Explicit, Size = 32)]
    public unsafe partial struct CWorld
    {
        [FieldOffset(0)] public int m_objects;
        [FieldOffset(4)] public int m_objectCount;
        [FieldOffset(8)] public int m_objectCapacity;
        [FieldOffset(12)] public int m_mapBuilder;
        [FieldOffset(16)] public int m_graphManager;
        [FieldOffset(20)] public int m_gapManager;

        public CMapBuilder* MapBuilder { get { return (CMapBuilder*)m_mapBuilder; } }
        public CGraphManager* GraphManager { get { return (CGraphManager*)m_graphManager; } }
        public CGapManager* GapManager { get { return (CGapManager*)m_gapManager; } }
    }
}

[StructLayout(LayoutKind.Explicit, Size = 8)]
public partial struct CZeroHeuristic { }

// The grid of MDijkstra (Module1.setSize writes fields 0, 1 and 4)
[StructLayout(LayoutKind.Explicit, Size = 20)]
public partial struct CDijkstra
{
    [FieldOffset(0)] public int m_iSize;
    [FieldOffset(4)] public int m_jSize;
    [FieldOffset(16)] public int m_nodeCount;
}

// The engine's AI world glue: +0 Kaim.CWorld*, +4 show debug info, +8 clock (s), +144 show graph
[StructLayout(LayoutKind.Explicit, Size = 176)]
public partial struct KynapseAI
{
    [FieldOffset(0)] public int m_world;
    [FieldOffset(4)] public byte m_showDebugInfo;
    [FieldOffset(8)] public float m_time;
    [FieldOffset(12)] public int m_displayCount;
    [FieldOffset(144)] public sbyte m_showGraph;
}

// Graph internals shared by the natives below
internal static unsafe class KyGraph
{
    internal const int ConstraintShortest = 1, ConstraintPointToFlee = 2;
    internal const int HeuristicEuclidian = 1, HeuristicZero = 2;

    // Growable arrays of 32-bit slots: *data (array), *capacity, *count
    internal static void Append(int* data, int* capacity, int* count, int item)
    {
        if (*count == *capacity)
        {
            *capacity = *capacity == 0 ? 8 : *capacity * 2;
            *data = (int)NativeHeap.Realloc((void*)*data, (uint)(*capacity * 4));
        }
        ((int*)*data)[(*count)++] = item;
    }

    internal static void RemoveAt(int data, int* count, int index)
    {
        for (int i = index + 1; i < *count; i++) ((int*)data)[i - 1] = ((int*)data)[i];
        (*count)--;
    }

    internal static int Compact(int data, int count)
    {
        int n = 0;
        for (int i = 0; i < count; i++)
            if (((int*)data)[i] != 0) ((int*)data)[n++] = ((int*)data)[i];
        return n;
    }

    internal static int IndexOf(CSpatialGraph* graph, CVertex* v)
    {
        if (v == null || v->m_graph != (int)graph) return -1;
        for (int i = 0; i < graph->m_vertexCount; i++)
            if (graph->Vertex(i) == v) return i;
        return -1;
    }

    internal static CSpatialGraph* Init(CSpatialGraph* graph)
    {
        // Kynapse graphs come with the shortest-distance constraint and the Euclidian heuristic
        CConstraint* c = (CConstraint*)NativeHeap.New((uint)sizeof(CConstraint));
        c->m_kind = ConstraintShortest;
        c->m_graph = (int)graph;
        CHeuristic* h = (CHeuristic*)NativeHeap.New((uint)sizeof(CHeuristic));
        h->m_kind = HeuristicEuclidian;
        Module1.HeuristicSetGraph(h, graph);
        Module1.SpatialGraphSetConstraint(graph, c);
        Module1.SpatialGraphSetHeuristic(graph, h);
        return graph;
    }

    internal static CVertex* AddVertex(CSpatialGraph* graph, float x, float y, float z)
    {
        CVertex* v = Module1.VertexConstruct((CVertex*)NativeHeap.New((uint)sizeof(CVertex)));
        v->m_id = graph->m_nextId++;
        v->m_x = x; v->m_y = y; v->m_z = z;
        v->m_graph = (int)graph;
        Append(&graph->m_vertices, &graph->m_vertexCapacity, &graph->m_vertexCount, (int)v);
        return v;
    }

    // Cost of an edge for the bot: each path object of the world that the edge concerns gives it (through
    // SSystemPathObjectGetCost, with the graph's constraint), else the graph's constraint; false when the edge may not be taken
    internal static bool EdgeCost(CSpatialGraph* graph, CEdge* edge, Kaim.CEntity* bot, float* cost)
    {
        bool asked = false;
        foreach (IntPtr o in KynapseEntities.World())
        {
            if (!KynapseEntities.IsPathObject(o) || Module1.KynapsePathObjectIsEdgeConcerned((KynapsePathObject*)o, graph, edge) == 0) continue;
            if (Module1.SSystemPathObjectGetCost((KynapsePathObject*)o, bot, edge, Module1.SpatialGraphGetConstraint(graph), cost) == 0) return false;
            asked = true;
        }
        return asked || ConstraintCost(Module1.SpatialGraphGetConstraint(graph), edge, bot, cost);
    }

    // Cost of an edge for the bot under a constraint (none or the shortest path: its length)
    internal static bool ConstraintCost(CConstraint* c, CEdge* edge, Kaim.CEntity* bot, float* cost)
    {
        *cost = Module1.GetEdgeLength(edge);
        if (c != null && c->m_kind == ConstraintPointToFlee)
        {
            // a flee path never moves towards one of the entities it flees (entity position at +48)
            CConstraintPointToFleePath* flee = (CConstraintPointToFleePath*)c;
            for (int i = 0; i < flee->m_entitiesCount; i++)
            {
                CVector* p = (CVector*)(((int*)flee->m_entities)[i] + 48);
                if (Module1.CVectorSquareDistance(Module1.VertexGetPosition((CVertex*)edge->m_end), p) < Module1.CVectorSquareDistance(Module1.VertexGetPosition((CVertex*)edge->m_start), p))
                    return false;
            }
        }
        return true;
    }

    internal static float Heuristic(CSpatialGraph* graph, Kaim.CEntity* bot, CVertex* from, CVertex* goal)
    {
        float cost = 0f;
        CHeuristic* h = Module1.SpatialGraphGetHeuristic(graph);
        if (h == null) return 0f;
        if (h->m_kind == HeuristicEuclidian)
            Module1.HeuristicEuclidianDistanceGetCost((CHeuristicEuclidianDistance*)h, bot, from, goal, &cost);
        else
            Module1.ZeroHeuristicGetCost((CZeroHeuristic*)h, (CEntity*)bot, from, goal, &cost);
        return cost;
    }

    [StructLayout(LayoutKind.Sequential)]
    internal struct Node { public float g, f; public int parent, state; }
}

internal unsafe partial class Module1
{
    // Kynapse's collision world (KynapseAI::SetWorld)
    internal static World* collisionWorld;
    // The multi-query A* buffer (one node record per vertex)
    static void* ky_astarMemory;
    static uint ky_astarSize;

    internal static Kaim.CEdge* AddEdge(Kaim.CSpatialGraph* graph, Kaim.CVertex* start, Kaim.CVertex* end)
    {
        if (KyGraph.IndexOf(graph, start) < 0 || KyGraph.IndexOf(graph, end) < 0 || start == end)
            return null;
        Kaim.CEdge* edge = GetEdge(graph, start, end);
        if (edge != null) return edge;
        edge = EdgeConstruct((Kaim.CEdge*)@new((uint)sizeof(Kaim.CEdge)));
        edge->m_id = graph->m_nextId++;
        edge->m_graph = (int)graph;
        edge->m_start = (int)start;
        edge->m_end = (int)end;
        KyGraph.Append(&graph->m_edges, &graph->m_edgeCapacity, &graph->m_edgeCount, (int)edge);
        return edge;
    }

    internal static Kaim.CEdge* GetEdge(Kaim.CSpatialGraph* graph, Kaim.CVertex* start, Kaim.CVertex* end)
    {
        for (int i = 0; i < graph->m_edgeCount; i++)
        {
            Kaim.CEdge* e = graph->Edge(i);
            if (e != null && e->m_start == (int)start && e->m_end == (int)end) return e;
        }
        return null;
    }

    // Deletes the vertex (with its edges) or the edge of that id; its slot stays empty (a hole)
    internal static byte DeleteObjectId(Kaim.CSpatialGraph* graph, uint id)
    {
        for (int i = 0; i < graph->m_vertexCount; i++)
        {
            Kaim.CVertex* v = graph->Vertex(i);
            if (v == null || (uint)v->m_id != id) continue;
            for (int e = 0; e < graph->m_edgeCount; e++)
            {
                Kaim.CEdge* edge = graph->Edge(e);
                if (edge != null && (edge->m_start == (int)v || edge->m_end == (int)v))
                {
                    ((int*)graph->m_edges)[e] = 0;
                    delete(edge);
                }
            }
            ((int*)graph->m_vertices)[i] = 0;
            delete(v);
            return 1;
        }
        for (int e = 0; e < graph->m_edgeCount; e++)
        {
            Kaim.CEdge* edge = graph->Edge(e);
            if (edge != null && (uint)edge->m_id == id)
            {
                ((int*)graph->m_edges)[e] = 0;
                delete(edge);
                return 1;
            }
        }
        return 0;
    }

    internal static void RemoveHoles(Kaim.CSpatialGraph* graph)
    {
        graph->m_vertexCount = KyGraph.Compact(graph->m_vertices, graph->m_vertexCount);
        graph->m_edgeCount = KyGraph.Compact(graph->m_edges, graph->m_edgeCount);
    }

    internal static uint GetOutEdgeCount(Kaim.CVertex* v)
    {
        uint n = 0;
        while (GetNthOutEdge(v, n) != null) n++;
        return n;
    }

    internal static uint GetInEdgeCount(Kaim.CVertex* v)
    {
        uint n = 0;
        while (GetNthInEdge(v, n) != null) n++;
        return n;
    }

    internal static Kaim.CEdge* GetNthOutEdge(Kaim.CVertex* v, uint n)
    {
        return NthEdge(v, n, true);
    }

    internal static Kaim.CEdge* GetNthInEdge(Kaim.CVertex* v, uint n)
    {
        return NthEdge(v, n, false);
    }

    static Kaim.CEdge* NthEdge(Kaim.CVertex* v, uint n, bool outgoing)
    {
        Kaim.CSpatialGraph* graph = VertexGetGraph(v);
        for (int i = 0; graph != null && i < graph->m_edgeCount; i++)
        {
            Kaim.CEdge* e = graph->Edge(i);
            if (e != null && (outgoing ? e->m_start : e->m_end) == (int)v && n-- == 0) return e;
        }
        return null;
    }

    internal static float GetEdgeLength(Kaim.CEdge* edge)
    {
        return CVectorDistance(VertexGetPosition((Kaim.CVertex*)edge->m_start), VertexGetPosition((Kaim.CVertex*)edge->m_end));
    }

    internal static byte InitAstarMemory(uint size)
    {
        FreeAstarMemory();
        if (size == 0) return 0;
        ky_astarMemory = @new(size * (uint)sizeof(KyGraph.Node));
        ky_astarSize = size;
        return 1;
    }

    internal static void FreeAstarMemory()
    {
        if (ky_astarMemory != null) delete(ky_astarMemory);
        ky_astarMemory = null;
        ky_astarSize = 0;
    }

    // Single query A* from start to dest over the graph's edges, with its constraint and heuristic
    internal static byte Astar(Kaim.CSpatialGraph* graph, Kaim.CPath* path, Kaim.CVertex* start, Kaim.CVertex* dest, Kaim.CEntity* bot)
    {
        PathClear(path);
        path->m_graph = (int)graph;
        path->m_tooShort = 0;
        int n = graph->m_vertexCount, si = KyGraph.IndexOf(graph, start), di = KyGraph.IndexOf(graph, dest);
        if (si < 0 || di < 0) return 0;
        bool shared = ky_astarMemory != null && ky_astarSize >= (uint)n;
        KyGraph.Node* nodes = shared ? (KyGraph.Node*)ky_astarMemory : (KyGraph.Node*)@new((uint)(n * sizeof(KyGraph.Node)));
        for (int i = 0; i < n; i++) nodes[i] = new KyGraph.Node { parent = -1 };
        nodes[si].f = KyGraph.Heuristic(graph, bot, start, dest);
        nodes[si].state = 1;
        bool found = false;
        while (true)
        {
            int cur = -1;
            for (int i = 0; i < n; i++)
                if (nodes[i].state == 1 && (cur < 0 || nodes[i].f < nodes[cur].f)) cur = i;
            if (cur < 0) break;
            if (cur == di) { found = true; break; }
            nodes[cur].state = 2;
            for (int e = 0; e < graph->m_edgeCount; e++)
            {
                Kaim.CEdge* edge = graph->Edge(e);
                if (edge == null || edge->m_start != (int)graph->Vertex(cur)) continue;
                int j = KyGraph.IndexOf(graph, (Kaim.CVertex*)edge->m_end);
                float cost;
                if (j < 0 || nodes[j].state == 2 || !KyGraph.EdgeCost(graph, edge, bot, &cost)) continue;
                float g = nodes[cur].g + cost;
                if (nodes[j].state == 1 && g >= nodes[j].g) continue;
                nodes[j].g = g;
                nodes[j].f = g + KyGraph.Heuristic(graph, bot, (Kaim.CVertex*)edge->m_end, dest);
                nodes[j].parent = cur;
                nodes[j].state = 1;
            }
        }
        if (found)
        {
            int count = 0;
            for (int i = di; i >= 0; i = nodes[i].parent) count++;
            if (path->m_size < count) SetSize(path, (uint)count);
            int k = count;
            for (int i = di; i >= 0; i = nodes[i].parent) ((int*)path->m_vertices)[--k] = (int)graph->Vertex(i);
            path->m_count = count;
            path->m_tooShort = (byte)(si == di ? 1 : 0);
        }
        if (!shared) delete(nodes);
        return (byte)(found ? 1 : 0);
    }

    internal static void SetSize(Kaim.CPath* path, uint size)
    {
        path->m_vertices = (int)NativeHeap.Realloc((void*)path->m_vertices, size * 4);
        path->m_size = (int)size;
        if ((uint)path->m_count > size) path->m_count = (int)size;
    }

    // The renderer is not rebuilt: drawn path segments are kept for the next debug display
    internal static void DrawPath(Kaim.CPath* path)
    {
        for (int i = 0; i + 1 < path->m_count; i++)
            CAi.DebugLines.Add(new KeyValuePair<int, int>(((int*)path->m_vertices)[i], ((int*)path->m_vertices)[i + 1]));
    }

    // Empties the gap list; gaps may then be added within [a, b]; TTI bounds restart at tti
    internal static void Reset(Kaim.CGapManager* manager, float a, float b, float tti)
    {
        if (manager->m_gaps == 0) manager->m_gaps = (int)@new((uint)sizeof(Kaim.CGapArray));
        GapManagerGetGaps(manager)->m_count = 0;
        manager->m_begin = a;
        manager->m_end = b;
        manager->m_minTTI = tti;
        manager->m_maxTTI = tti;
    }

    // Adds a copy of the gap when it lies within the bounds and overlaps no gap already listed
    internal static byte AddGap(Kaim.CGapManager* manager, Kaim.CGap* gap)
    {
        Kaim.CGapArray* gaps = GapManagerGetGaps(manager);
        if (gaps == null || gap->m_begin >= gap->m_end || gap->m_begin < manager->m_begin || gap->m_end > manager->m_end)
            return 0;
        Kaim.CGap* data = (Kaim.CGap*)gaps->m_data;
        for (int i = 0; i < gaps->m_count; i++)
            if (gap->m_begin < data[i].m_end && data[i].m_begin < gap->m_end) return 0;
        gap->m_inner = (byte)(gap->m_begin > manager->m_begin && gap->m_end < manager->m_end ? 1 : 0);
        if (gaps->m_count == gaps->m_capacity)
        {
            gaps->m_capacity = gaps->m_capacity == 0 ? 4 : gaps->m_capacity * 2;
            gaps->m_data = (int)NativeHeap.Realloc((void*)gaps->m_data, (uint)(gaps->m_capacity * sizeof(Kaim.CGap)));
        }
        ((Kaim.CGap*)gaps->m_data)[gaps->m_count++] = *gap;
        manager->m_minTTI = Math.Min(manager->m_minTTI, gap->m_tti);
        manager->m_maxTTI = Math.Max(manager->m_maxTTI, gap->m_tti);
        return 1;
    }

    internal static byte IsGraphValid(Kaim.CGraphManager* manager, Kaim.CSpatialGraph* graph)
    {
        for (int i = 0; i < manager->m_mapCount; i++)
            if (((Kaim.CGraphManager.CGraphMap*)((int*)manager->m_maps)[i])->m_graph == (int)graph) return 1;
        return 0;
    }

    internal static Kaim.CSmartGraphTraversal* GetTraversal(Kaim.CGraphManager* manager, uint traversalConfigId)
    {
        Kaim.CSmartGraphTraversal* t = (Kaim.CSmartGraphTraversal*)@new((uint)sizeof(Kaim.CSmartGraphTraversal));
        t->m_configId = (int)traversalConfigId;
        t->m_manager = (int)manager;
        KyGraph.Append(&manager->m_traversals, &manager->m_traversalCapacity, &manager->m_traversalCount, (int)t);
        return t;
    }

    internal static void ReleaseTraversal(Kaim.CGraphManager* manager, Kaim.CSmartGraphTraversal* traversal)
    {
        for (int i = 0; i < manager->m_traversalCount; i++)
        {
            if (manager->Traversal(i) != traversal) continue;
            KyGraph.RemoveAt(manager->m_traversals, &manager->m_traversalCount, i);
            delete(traversal);
            return;
        }
    }

    // A new time slicing configuration restarts the traversal's process (done at the next AI update)
    internal static void SetTimeSlicingConfig(Kaim.CSmartGraphTraversal* traversal, int aperiodicTaskId)
    {
        traversal->m_timeSlicingTask = aperiodicTaskId;
        traversal->m_processOver = 0;
    }

    // CWorld::AddEntity / RemoveEntity
    internal static void AiWorldAddEntity(int world, Kaim.CEntity* entity)
    {
        Kaim.CWorld* w = (Kaim.CWorld*)world;
        KyGraph.Append(&w->m_objects, &w->m_objectCapacity, &w->m_objectCount, (int)entity);
    }

    internal static void AiWorldRemoveEntity(int world, Kaim.CEntity* entity)
    {
        Kaim.CWorld* w = (Kaim.CWorld*)world;
        for (int i = 0; i < w->m_objectCount; i++)
            if (((int*)w->m_objects)[i] == (int)entity) { KyGraph.RemoveAt(w->m_objects, &w->m_objectCount, i); return; }
    }

    // CWorld::Reset: the objects leave the world (the clock restarts in CAi.Reset)
    internal static void AiWorldReset(uint world)
    {
        ((Kaim.CWorld*)world)->m_objectCount = 0;
    }

    // CWorld destruction: its services, graphs and registry are freed
    internal static void AiWorldDestroy(uint world)
    {
        Kaim.CWorld* w = (Kaim.CWorld*)world;
        Kaim.CGraphManager* gm = w->GraphManager;
        for (int i = 0; i < gm->m_traversalCount; i++) delete(gm->Traversal(i));
        for (int i = 0; i < gm->m_mapCount; i++) delete((void*)((int*)gm->m_maps)[i]);
        delete((void*)gm->m_traversals);
        delete((void*)gm->m_maps);
        delete(gm);
        if (GapManagerGetGaps(w->GapManager) != null) delete((void*)GapManagerGetGaps(w->GapManager)->m_data);
        delete(GapManagerGetGaps(w->GapManager));
        delete(w->GapManager);
        Kaim.CSpatialGraph* g = MapBuilderGetSpatialGraph((CMapBuilder*)w->MapBuilder);
        for (int i = 0; i < g->m_vertexCount; i++) delete(g->Vertex(i));
        for (int i = 0; i < g->m_edgeCount; i++) delete(g->Edge(i));
        delete((void*)g->m_vertices);
        delete((void*)g->m_edges);
        delete(SpatialGraphGetConstraint(g));
        delete(SpatialGraphGetHeuristic(g));
        delete(w->MapBuilder);
        delete((void*)w->m_objects);
        delete(w);
    }
}

// The engine's KynapseAI interface as MKynapseAI calls it
static unsafe partial class CAi
{
    // Per-object callback of the AI update (set by the entities stand-in): (CEntity*, deltaTime)
    internal static Action<IntPtr, float> ObjectUpdate;
    // Path segments (vertex, vertex) drawn since the last debug display
    internal static readonly List<KeyValuePair<int, int>> DebugLines = new List<KeyValuePair<int, int>>();

    internal static KynapseAI* Create()
    {
        KynapseAI* ai = (KynapseAI*)NativeHeap.New((uint)sizeof(KynapseAI));
        CWorld* w = (CWorld*)NativeHeap.New((uint)sizeof(CWorld));
        w->m_mapBuilder = (int)NativeHeap.New((uint)sizeof(CMapBuilder));
        KyGraph.Init(&w->MapBuilder->m_workingGraph);
        w->m_graphManager = (int)NativeHeap.New((uint)sizeof(CGraphManager));
        w->m_gapManager = (int)NativeHeap.New((uint)sizeof(CGapManager));
        Module1.Reset(w->GapManager, 0f, 0f, 0f);
        ai->m_world = (int)w;
        return ai;
    }

    internal static CWorld* WorldOf(KynapseAI* ai)
    {
        return (CWorld*)ai->m_world;
    }

    internal static void Update(KynapseAI* ai, float deltaTime)
    {
        ai->m_time += deltaTime;
        CWorld* w = WorldOf(ai);
        if (w == null) return;
        for (int i = 0; i < w->m_objectCount; i++)
            if (ObjectUpdate != null) ObjectUpdate((IntPtr)((int*)w->m_objects)[i], deltaTime);
        // map builder: the stages asked for complete; the collision world is preprocessed once given
        CMapBuilder* mb = w->MapBuilder;
        if (Module1.collisionWorld != null) { mb->m_preProcessCompleted = 1; mb->m_preProcessProgress = 1f; }
        if (mb->m_doExploration != 0) mb->m_explorationCompleted = 1;
        if (mb->m_doAnalysis != 0)
        {
            mb->m_paintingCompleted = 1; mb->m_paintingProgress = 1f;
            mb->m_obstaclesCompleted = 1; mb->m_obstaclesProgress = 1f;
        }
        if (mb->m_doGraphGen != 0) mb->m_graphGenCompleted = 1;
        CGraphManager* gm = w->GraphManager;
        for (int i = 0; i < gm->m_traversalCount; i++) gm->Traversal(i)->m_processOver = 1;
    }

    internal static void Reset(KynapseAI* ai)
    {
        Module1.KynapseAIResetWorld(ai);
        ai->m_time = 0f;
        DebugLines.Clear();
    }

    internal static void Delete(KynapseAI* ai)
    {
        Module1.KynapseAIDestroyWorld(ai);
        DebugLines.Clear();
        if (ai == MKynapseAI.gptheKynapseAI)
        {
            MKynapseAI.gptheKynapseAI = null;
            NativeHeap.Delete(ai);
        }
    }

    internal static void AddEntity(KynapseAI* ai, Kaim.CEntity* entity) { Module1.KynapseAIAddEntity(ai, entity); }

    internal static void RemoveEntity(KynapseAI* ai, Kaim.CEntity* entity, bool destroy) { Module1.KynapseAIRemoveEntity(ai, entity, destroy); }

    // Debug display: counts the displays made while debug info is shown; drawn paths are consumed
    internal static void Display(KynapseAI* ai)
    {
        Module1.KynapseAIDisplay(ai);
        if (Module1.KynapseAIGetShowDebugInfo(ai)) ai->m_displayCount++;
        DebugLines.Clear();
    }

    internal static bool ShowDebugInfo(KynapseAI* ai) { return Module1.KynapseAIGetShowDebugInfo(ai); }

    internal static void SetShowDebugInfo(KynapseAI* ai, bool value) { Module1.KynapseAISetShowDebugInfo(ai, value); }

    internal static void SetWorld(KynapseAI* ai, World* world) { Module1.KynapseAISetWorld(ai, world); }

    internal static void HideGraph(KynapseAI* ai) { Module1.KynapseAIHideGraph(ai); }
}

// Kynapse object construction/destruction the wrappers call (constraints, heuristics, volumes)
static unsafe partial class Kyap
{
    // the volumes' constructors on the wrapper's block: the header at +0 (the vtable) holds the kind
    internal static CVolume* CCylinder_Constructor(CVolume* v) { *(int*)v = 1; return v; }
    internal static CVolume* CSphere_Constructor(CVolume* v) { *(int*)v = 2; return v; }
    internal static CVolume* CBox_Constructor(CVolume* v) { *(int*)v = 3; return v; }
    internal static CVolume* CAABox_Constructor(CVolume* v) { *(int*)v = 4; return v; }

    internal static CConstraintPointToFleePath* NewConstraintPointToFleePath()
    {
        CConstraintPointToFleePath* c = (CConstraintPointToFleePath*)NativeHeap.New((uint)sizeof(CConstraintPointToFleePath));
        c->m_kind = KyGraph.ConstraintPointToFlee;
        return c;
    }

    internal static void CConstraintPointToFleePath_AddEntity(CConstraintPointToFleePath* c, Kaim.CEntity* entity)
    {
        KyGraph.Append(&c->m_entities, &c->m_entitiesCapacity, &c->m_entitiesCount, (int)entity);
    }

    // CConstraint::GetCost
    internal static bool CConstraint_GetCost(CConstraint* c, Kaim.CEntity* bot, CEdge* edge, float* cost)
    {
        return KyGraph.ConstraintCost(c, edge, bot, cost);
    }

    internal static void DeleteConstraint(CConstraint* c)
    {
        if (c->m_kind == KyGraph.ConstraintPointToFlee) NativeHeap.Delete((void*)((CConstraintPointToFleePath*)c)->m_entities);
        NativeHeap.Delete(c);
    }

    internal static void DeleteHeuristic(CHeuristic* h)
    {
        NativeHeap.Delete(h);
    }
}

namespace ScriptingSystem
{
    // The engine's AI world instance (created on first use, for the engine's world)
    public partial class MKynapseAI
    {
        internal static unsafe KynapseAI* gptheKynapseAI;
        // Characters collide with every group by default
        internal static uint ms_charDefaultMask = 0xFFFFFFFFu;

        internal static unsafe KynapseAI* IA()
        {
            if (gptheKynapseAI == null) gptheKynapseAI = CAi.Create();
            return gptheKynapseAI;
        }
    }

    // Stand-in engine surface for the AI world: what the engine's map building and the AI SDK hand to
    // scripts (the world services, new vertices, paths, gaps, graph registration, path points).
    public static unsafe class StandInKynapse
    {
        static CWorld* W { get { return CAi.WorldOf(MKynapseAI.IA()); } }

        public static MKynapseMapBuilder MapBuilder { get { return new MKynapseMapBuilder((CWorldService*)W->m_mapBuilder); } }
        public static MKynapseGraphManager GraphManager { get { return new MKynapseGraphManager((CWorldService*)W->m_graphManager); } }
        public static MKynapseGapManager GapManager { get { return new MKynapseGapManager((CWorldService*)W->m_gapManager); } }

        // A vertex the map building places in the graph
        public static MKynapseVertex AddVertex(MKynapseSpatialGraph graph, float x, float y, float z)
        {
            return new MKynapseVertex(KyGraph.AddVertex(graph.m_SpatialGraph, x, y, z));
        }

        // Puts the graph in a new graph map of the graph manager
        public static MKynapseGraphMap AddGraphMap(MKynapseSpatialGraph graph)
        {
            CGraphManager* gm = W->GraphManager;
            CGraphManager.CGraphMap* map = (CGraphManager.CGraphMap*)NativeHeap.New((uint)sizeof(CGraphManager.CGraphMap));
            map->m_graph = (int)graph.m_SpatialGraph;
            KyGraph.Append(&gm->m_maps, &gm->m_mapCapacity, &gm->m_mapCount, (int)map);
            return new MKynapseGraphMap(map);
        }

        public static MKynapsePath NewPath()
        {
            return new MKynapsePath((CPath*)NativeHeap.New((uint)sizeof(CPath)));
        }

        public static MKynapseGap NewGap(float begin, float end, float tti)
        {
            CGap* gap = (CGap*)NativeHeap.New((uint)sizeof(CGap));
            gap->m_begin = begin; gap->m_end = end; gap->m_tti = tti;
            return new MKynapseGap(gap);
        }

        // The vertices of a computed path, in order
        public static MKynapseVertex[] PathVertices(MKynapsePath path)
        {
            MKynapseVertex[] result = new MKynapseVertex[path.GetCount()];
            for (int i = 0; i < result.Length; i++) result[i] = new MKynapseVertex((CVertex*)((int*)path.m_Path->m_vertices)[i]);
            return result;
        }

        public static float Time { get { return MKynapseAI.IA()->m_time; } }
        public static int DebugLineCount { get { return CAi.DebugLines.Count; } }
    }
}
