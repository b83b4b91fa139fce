/*
 * Exercises the AI world's graph layer through the MKynapse* wrappers. Each test starts from a
 * rebuilt working graph with four vertices and four directed edges that form two routes from A to
 * C. It then checks graph queries, A* under constraints and heuristics, vertex deletion, gaps, the
 * graph manager, world updates and debug drawing. Bot builds a bare entity that carries only a
 * native position, and the Astar helper runs one search and turns the path into vertex ids. Two
 * tests work below the wrappers: one fills the data reader's raw accessor pool, the other runs
 * MDijkstra over a hand-built grid of cells.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using ScriptingSystem;
using Xunit;

// The AI world, its graphs (map builder working graph, vertices, edges), A*, gaps, graph
// manager and traversals, and the MapPath grid, through the MKynapse* wrappers on the Kynapse stand-in.
public unsafe class AIWorldTests
{
    MKynapseMapBuilder m_builder;
    MKynapseSpatialGraph m_graph;
    MKynapseVertex A, B, C, D;
    MKynapseEdge AB, BC, AD, DC;

    // A fresh AI world whose working graph holds A(0,0) B(1,1) C(2,0) D(1,-3) and the directed edges
    // A->B, B->C (2.83 in all) and A->D, D->C (6.32 in all)
    public AIWorldTests()
    {
        if (MKynapseAI.IsWorldLoaded())
            MKynapseAI.DestroyWorld();
        m_builder = StandInKynapse.MapBuilder;
        m_graph = m_builder.GetWorkingGraph();
        A = StandInKynapse.AddVertex(m_graph, 0, 0, 0);
        B = StandInKynapse.AddVertex(m_graph, 1, 1, 0);
        C = StandInKynapse.AddVertex(m_graph, 2, 0, 0);
        D = StandInKynapse.AddVertex(m_graph, 1, -3, 0);
        AB = m_graph.AddEdge(A, B);
        BC = m_graph.AddEdge(B, C);
        AD = m_graph.AddEdge(A, D);
        DC = m_graph.AddEdge(D, C);
    }

    static MKynapseEntity Bot(float x, float y, float z)
    {
        // GetUninitializedObject runs no constructor, so only the native pointer set below is in
        // place on the entity.
        MKynapseEntity bot = (MKynapseEntity)FormatterServices.GetUninitializedObject(typeof(MKynapseEntity));
        float* native = (float*)NativeHeap.New(256);
        native[12] = x; native[13] = y; native[14] = z; // position at +48
        bot.m_kyEntity = (KynapseEntity*)native;
        return bot;
    }

    uint[] Astar(MKynapseVertex from, MKynapseVertex to, MKynapseEntity bot = null)
    {
        MKynapsePath path = StandInKynapse.NewPath();
        // The size is set to 2, yet the A→C paths come back with 3 vertices.
        path.SetSize(2);
        // Without a bot, one at the origin is used. A failed search must leave the path empty,
        // which is checked before null is returned.
        if (!m_graph.Astar(path, from, to, bot ?? Bot(0, 0, 0)))
        {
            Assert.Equal(0u, path.GetCount());
            return null;
        }
        // A found path must refer to a graph with this graph's vertex count.
        Assert.Equal(m_graph.GetVertexCount(), path.GetSpatialGraph().GetVertexCount());
        return StandInKynapse.PathVertices(path).Select(v => v.GetId()).ToArray();
    }

    /// <summary>
    /// Out and in edges are indexed in the order they were added, so A's second out edge is AD and
    /// C's second in edge is DC. Adding an existing edge returns it, and a self loop is refused.
    /// AD's length is √(1²+3²) = √10. No vertex shares an id with an edge, so all 8 ids differ.
    /// </summary>
    [Fact]
    public void GraphBuiltThroughTheMapBuilderReadsBack()
    {
        Assert.Equal(4u, m_graph.GetVertexCount());
        Assert.Equal(4u, m_graph.GetEdgeCount());
        Assert.Equal(4u, m_builder.GetVertexCount());
        Assert.Equal(4u, m_builder.GetVertexEdge());
        Assert.Equal(2u, A.GetOutEdgeCount());
        Assert.Equal(0u, A.GetInEdgeCount());
        Assert.Equal(2u, C.GetInEdgeCount());
        Assert.Equal(AD.GetId(), A.GetNthOutEdge(1).GetId());
        Assert.Equal(DC.GetId(), C.GetNthInEdge(1).GetId());
        Assert.Null(A.GetNthOutEdge(2));
        Assert.Equal(BC.GetId(), m_graph.GetEdge(B, C).GetId());
        Assert.Null(m_graph.GetEdge(C, B));
        Assert.Equal(AB.GetId(), m_graph.AddEdge(A, B).GetId()); // no duplicate edge
        Assert.Null(m_graph.AddEdge(A, A));
        Assert.Equal((float)Math.Sqrt(10), AD.GetLength(), 4);
        Assert.Equal(4u, B.GetGraph().GetEdgeCount());
        Assert.Equal(4u, AB.GetGraph().GetVertexCount());
        Assert.Equal(8, new[] { A, B, C, D }.Select(v => v.GetId()).Concat(new[] { AB, BC, AD, DC }.Select(e => e.GetId())).Distinct().Count());
    }

    /// <summary>
    /// A→B→C costs 2·√2 ≈ 2.83 against 2·√10 ≈ 6.32 via D, so A* picks B. With BC deleted only the
    /// D route remains, and with DC also gone there is no route.
    /// </summary>
    [Fact]
    public void AstarFindsTheShortestPathAndNoneWhenCutOff()
    {
        Assert.Equal(new[] { A.GetId(), B.GetId(), C.GetId() }, Astar(A, C));
        Assert.Null(Astar(C, A)); // edges are directed
        Assert.True(m_graph.DeleteEdge(BC.GetId()));
        Assert.Equal(new[] { A.GetId(), D.GetId(), C.GetId() }, Astar(A, C));
        uint dc = DC.GetId();
        Assert.True(m_graph.DeleteEdge(dc));
        Assert.Null(Astar(A, C));
        Assert.False(m_graph.DeleteEdge(dc)); // already gone
    }

    /// <summary>
    /// Multi-query memory of size 0 is refused; sized to the vertex count it is accepted. A search
    /// from B to B gives a one-vertex path flagged as too short. After the memory is freed, A*
    /// still finds the same path.
    /// </summary>
    [Fact]
    public void AstarUsesTheMultiQueryMemoryAndFlagsTooShortPaths()
    {
        Assert.False(m_graph.InitAstarMemory(0));
        Assert.True(m_graph.InitAstarMemory(m_graph.GetVertexCount()));
        Assert.Equal(new[] { A.GetId(), B.GetId(), C.GetId() }, Astar(A, C));
        MKynapsePath path = StandInKynapse.NewPath();
        Assert.True(m_graph.Astar(path, B, B, Bot(0, 0, 0)));
        Assert.True(path.IsTooShort());
        Assert.Equal(1u, path.GetCount());
        path.Clear();
        Assert.Equal(0u, path.GetCount());
        m_graph.FreeAstarMemory();
        Assert.Equal(new[] { A.GetId(), B.GetId(), C.GetId() }, Astar(A, C));
    }

    [Fact]
    public void FleeConstraintAndHeuristicSetOnTheGraphDriveAstar()
    {
        // The graph's own heuristic and constraint are kept so they can be set back after the flee
        // search.
        MKynapseHeuristic heuristic = m_graph.GetHeuristic();
        Assert.Equal(4u, heuristic.GetGraph().GetVertexCount());
        MKynapseConstraint shortest = m_graph.GetConstraint();
        MKynapseConstraintPointToFleePath flee = new MKynapseConstraintPointToFleePath();
        flee.AddEntity(Bot(0, -1.5f, 0)); // a threat below A: B->C moves towards it, A->D->C moves away
        Assert.Equal(1u, flee.GetEntitiesCount());
        m_graph.SetConstraint(flee);
        // B is √7.25 ≈ 2.69 from the threat and C is 2.5, so B→C closes in. A is 1.5 away and D
        // about 1.80, so both legs of the D route move away.
        Assert.Equal(new[] { A.GetId(), D.GetId(), C.GetId() }, Astar(A, C));
        // With no entities left, the flee constraint gives the shortest route again.
        flee.ResetEntities();
        Assert.Equal(new[] { A.GetId(), B.GetId(), C.GetId() }, Astar(A, C));
        m_graph.SetConstraint(shortest);
        m_graph.SetHeuristic(heuristic);
        Assert.Equal(new[] { A.GetId(), B.GetId(), C.GetId() }, Astar(A, C));
    }

    /// <summary>
    /// Deleting B takes AB and BC with it, so A keeps one out edge. The vertex count stays 4 until
    /// RemoveHoles compacts the graph to 3 vertices and the 2 edges AD and DC, and A* then goes
    /// through D. An unknown id is refused.
    /// </summary>
    [Fact]
    public void DeletedVertexLeavesHolesUntilRemoveHoles()
    {
        Assert.True(m_graph.DeleteVertex(B.GetId()));
        Assert.Equal(1u, A.GetOutEdgeCount()); // its edges went with it
        Assert.Equal(4u, m_graph.GetVertexCount());
        m_graph.RemoveHoles();
        Assert.Equal(3u, m_graph.GetVertexCount());
        Assert.Equal(2u, m_graph.GetEdgeCount());
        Assert.Equal(new[] { A.GetId(), D.GetId(), C.GetId() }, Astar(A, C));
        Assert.False(m_graph.DeleteVertex(9999));
    }

    /// <summary>
    /// Min and max TTI cover the Reset value and the accepted gaps: the start value 5 and a gap of
    /// 3 give 3 and 5, a gap of 9 raises the max, and Reset(0, 20, 1) sets both to 1. (2,4) clears
    /// both bounds and is inner; (8,10) reaches the end bound and is not. A gap that overlaps (2,4)
    /// or passes 10 is refused. After the second Reset the earlier gaps are gone, so (3,5) fits.
    /// </summary>
    [Fact]
    public void GapsAreAddedWithinTheBoundsAndReset()
    {
        MKynapseGapManager gaps = StandInKynapse.GapManager;
        gaps.Reset(0, 10, 5);
        MKynapseGap inner = StandInKynapse.NewGap(2, 4, 3);
        Assert.True(gaps.AddGap(inner));
        Assert.True(inner.IsInnerGap());
        Assert.Equal(3f, gaps.GetMinTTI());
        Assert.Equal(5f, gaps.GetMaxTTI());
        Assert.False(gaps.AddGap(StandInKynapse.NewGap(3, 5, 8)));  // overlaps
        Assert.False(gaps.AddGap(StandInKynapse.NewGap(9, 12, 8))); // out of bounds
        MKynapseGap edge = StandInKynapse.NewGap(8, 10, 9);
        Assert.True(gaps.AddGap(edge));
        Assert.False(edge.IsInnerGap());
        Assert.Equal(9f, gaps.GetMaxTTI());
        gaps.Reset(0, 20, 1);
        Assert.Equal(1f, gaps.GetMinTTI());
        Assert.Equal(1f, gaps.GetMaxTTI());
        Assert.True(gaps.AddGap(StandInKynapse.NewGap(3, 5, 8)));
        Assert.Equal(2f, StandInKynapse.NewGap(2, 4, 3).GetEnd() - StandInKynapse.NewGap(2, 4, 3).GetBegin());
    }

    /// <summary>
    /// The manager knows a graph only after AddGraphMap. Traversal 1 finishes on the next world
    /// update. Setting a time slicing config starts it over, so it is not over again until one more
    /// update.
    /// </summary>
    [Fact]
    public void GraphManagerValidatesItsGraphsAndRunsTraversals()
    {
        MKynapseGraphManager manager = StandInKynapse.GraphManager;
        Assert.Equal(0u, manager.GraphCount);
        Assert.False(manager.IsGraphValid(m_graph));
        MKynapseGraphMap map = StandInKynapse.AddGraphMap(m_graph);
        Assert.Equal(1u, manager.GraphCount);
        Assert.True(manager.IsGraphValid(map.Graph));
        MKynapseSmartGraphTraversal traversal = manager.GetTraversal(1);
        Assert.False(traversal.IsProcessOver());
        MKynapseAI.Update(0.1f);
        Assert.True(traversal.IsProcessOver());
        traversal.SetTimeSlicingConfig(2);
        Assert.False(traversal.IsProcessOver());
        MKynapseAI.Update(0.1f);
        Assert.True(traversal.IsProcessOver());
        manager.ReleaseTraversal(traversal);
    }

    /// <summary>
    /// CAi.ObjectUpdate is a static hook, so it is swapped for one that records dt only for this
    /// bot's native entity, and it is restored in finally even if an assert fails. The AI time adds
    /// up the dts, 0.25 + 0.5 = 0.75. Graph generation requested through SetDoGraphGen is complete
    /// after those updates, but exploration is not. After RemoveEntity the bot gets no further
    /// updates, and ResetWorld sets the time back to 0.
    /// </summary>
    [Fact]
    public void WorldUpdateRunsItsObjectsAndTheMapBuilderStages()
    {
        List<float> calls = new List<float>();
        MKynapseEntity bot = Bot(0, 0, 0);
        Action<IntPtr, float> hook = CAi.ObjectUpdate;
        CAi.ObjectUpdate = (o, dt) => { if (o == (IntPtr)bot.m_kyEntity) calls.Add(dt); };
        try
        {
            MKynapseAI.AddEntity(bot);
            m_builder.SetDoGraphGen(true);
            Assert.False(m_builder.IsGraphGenCompleted());
            MKynapseAI.Update(0.25f);
            MKynapseAI.Update(0.5f);
            Assert.Equal(new[] { 0.25f, 0.5f }, calls);
            Assert.Equal(0.75f, StandInKynapse.Time);
            Assert.True(m_builder.IsGraphGenCompleted());
            Assert.False(m_builder.IsExplorationCompleted());
            MKynapseAI.RemoveEntity(bot, false);
            MKynapseAI.Update(0.5f);
            Assert.Equal(2, calls.Count);
            MKynapseAI.ResetWorld();
            Assert.Equal(0f, StandInKynapse.Time);
        }
        finally
        {
            CAi.ObjectUpdate = hook;
        }
    }

    /// <summary>
    /// A* from A to C gives 3 vertices, drawn as 2 lines. Rendering the debug info uses up the
    /// queued lines and leaves 0.
    /// </summary>
    [Fact]
    public void DrawnPathsAreShownByTheDebugDisplay()
    {
        MKynapsePath path = StandInKynapse.NewPath();
        Assert.True(m_graph.Astar(path, A, C, Bot(0, 0, 0)));
        path.DrawPath();
        Assert.Equal(2, StandInKynapse.DebugLineCount);
        MKynapseAI.ShowDebugInfo = true;
        Assert.True(MKynapseAI.ShowDebugInfo);
        MKynapseAI.RenderDebugInfo();
        Assert.Equal(0, StandInKynapse.DebugLineCount);
        MKynapseAI.DestroyWorld();
        Assert.False(MKynapseAI.IsWorldLoaded());
    }

    [Fact]
    public void DataReaderHandsOutItsAccessorsUntilThePoolIsFull()
    {
        // 128 raw data accessors of 8 bytes (kind, data) from +4; the next free one's index at +1028
        KynapseSkel.CBigFileDataReader* reader = (KynapseSkel.CBigFileDataReader*)NativeHeap.New(1032);
        // Accessor i starts at int 1+2i, and each call hands out the next one in order.
        for (int i = 0; i < 128; i++)
            Assert.Equal((IntPtr)((int*)reader + 1 + 2 * i), (IntPtr)Module1.BigFileDataReaderAddRawData(reader, (void*)(i + 100)));
        // Ints 255 and 256 hold the last accessor's kind and data: the kind is set to 1 and the
        // data is the 227 passed for i = 127.
        Assert.Equal(new[] { 1, 227 }, new[] { ((int*)reader)[255], ((int*)reader)[256] });
        // The 129th request finds the pool full and gets null.
        Assert.True(Module1.BigFileDataReaderAddRawData(reader, (void*)1) == null);
    }

    [Fact]
    public void MapPathGridFindsTheWayAroundBlockedCells()
    {
        // 3 x 3 cells, the middle row blocked but for its right cell
        Cluster cluster = new Cluster(new MRectangleF(0, 0, 3, 3), 0, 3, 3);
        for (int i = 0; i < 3; i++)
            for (int j = 0; j < 3; j++)
                cluster.m_Cells[i, j] = new Cell(cluster, 0, i == 1 && j < 2 ? CellType.Blocked : CellType.Normal, null, new MPoint(i, j));
        using (MDijkstra grid = new MDijkstra(3, 3))
        {
            List<MPoint> path = grid.FindPath(cluster, new MPoint(0, 0), new MPoint(2, 0));
            // The path includes the start and the goal. It runs along x 0 up to y 2, crosses the
            // open cell (1,2), then comes back down along x 2.
            Assert.Equal(new[] { "0,0", "0,1", "0,2", "1,2", "2,2", "2,1", "2,0" }, path.Select(p => p.X + "," + p.Y));
            cluster.m_Cells[1, 2].cellType = CellType.Blocked;
            // With (1,2) also blocked the goal is cut off, and FindPath returns an empty list.
            Assert.Empty(grid.FindPath(cluster, new MPoint(0, 0), new MPoint(2, 0)));
        }
    }
}
