/*
 * Finds shortest paths across the cell grid of a Cluster with Dijkstra's algorithm. A native
 * CDijkstra object, sized in the constructor, supplies the grid dimensions, node count and index
 * conversions. Distances, predecessors and finished flags are managed arrays rebuilt on every
 * FindPath call, so calls share no search state. The native object is freed at most once, by
 * Dispose or by the finalizer.
 */
using System;
using System.Collections.Generic;

namespace ScriptingSystem
{
    public partial class MDijkstra : IDisposable
    {
        private unsafe CDijkstra* m_Dijkstra;

        /// <summary>
        /// A grid of iSize rows by jSize columns; node index = i * jSize + j
        /// </summary>
        public unsafe MDijkstra(int iSize, int jSize)
        {
            m_Dijkstra = (CDijkstra*)Module1.@new((uint)sizeof(CDijkstra));
            Module1.setSize(m_Dijkstra, iSize, jSize);
        }

        ~MDijkstra()
        {
            Dispose(false);
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Frees the native object and nulls the pointer, so a later call, whether from the
        /// finalizer or a second Dispose, does nothing; the disposing flag is not consulted.
        /// </summary>
        protected virtual unsafe void Dispose(bool disposing)
        {
            if (m_Dijkstra != null)
            {
                Module1.delete(m_Dijkstra);
                m_Dijkstra = null;
            }
        }

        /// <summary>
        /// Shortest 4-connected path over the cells of the cluster, from cell (X = i, Y = j) to cell;
        /// blocked cells are never entered. Empty when the goal cannot be reached.
        /// </summary>
        public unsafe List<MPoint> FindPath(Cluster cluster, MPoint from, MPoint to)
        {
            int jSize = m_Dijkstra->m_jSize;
            int count = m_Dijkstra->m_nodeCount;
            float[] dist = new float[count];
            int[] previous = new int[count];
            bool[] done = new bool[count];
            // Every node starts unreached (MaxValue) with no predecessor (-1); the start keeps its
            // -1, which later ends path reconstruction.
            for (int n = 0; n < count; n++) { dist[n] = float.MaxValue; previous[n] = -1; }
            int start = Module1.toNodeIndex(m_Dijkstra, from.X, from.Y, jSize);
            int goal = Module1.toNodeIndex(m_Dijkstra, to.X, to.Y, jSize);
            dist[start] = 0f;
            while (true)
            {
                int cur = -1;
                // A linear scan picks the closest reached node that is not finished, so each step
                // costs O(count) and the whole search O(count squared); ties go to the lowest
                // index.
                for (int n = 0; n < count; n++)
                    if (!done[n] && dist[n] != float.MaxValue && (cur < 0 || dist[n] < dist[cur])) cur = n;
                // Stops when no reachable node is left or when the goal is picked, because the
                // goal's distance is final at that point.
                if (cur < 0 || cur == goal) break;
                done[cur] = true;
                int ci = Module1.toNodeICoord(m_Dijkstra, cur, jSize), cj = Module1.toNodeJCoord(m_Dijkstra, cur, jSize);
                for (int k = 0; k < 4; k++)
                {
                    // For k from 0 to 3 the neighbour is i+1, i-1, j+1 or j-1; diagonal moves are
                    // never tried.
                    int ni = ci + (k == 0 ? 1 : k == 1 ? -1 : 0), nj = cj + (k == 2 ? 1 : k == 3 ? -1 : 0);
                    if (ni < 0 || nj < 0 || ni >= m_Dijkstra->m_iSize || nj >= jSize) continue;
                    Cell cell = cluster.m_Cells[ni, nj];
                    // Null cells count as open and only cells of type Blocked are skipped; the
                    // start cell itself is never checked, and m_Cells must be at least iSize by
                    // jSize or the indexing throws.
                    if (cell != null && cell.cellType == CellType.Blocked) continue;
                    int next = Module1.toNodeIndex(m_Dijkstra, ni, nj, jSize);
                    // A step in i costs the cluster's height spacing and a step in j its width
                    // spacing; e.g. a 100-wide rect with 4 columns makes each j step cost 25.
                    float d = dist[cur] + (ni != ci ? cluster.m_HeightSpacing : cluster.m_WidthSpacing);
                    if (d < dist[next]) { dist[next] = d; previous[next] = cur; }
                }
            }
            List<MPoint> path = new List<MPoint>();
            // An unreached goal yields an empty list; when start equals goal the list holds that
            // single point.
            if (dist[goal] == float.MaxValue) return path;
            // Follows predecessors back from the goal to the start's -1 and inserts each one at
            // the front, so the list runs from start to goal; from (0,0) to (0,2) with no blocked
            // cells it gives (0,0), (0,1), (0,2).
            for (int n = goal; n >= 0; n = previous[n])
                path.Insert(0, new MPoint(Module1.toNodeICoord(m_Dijkstra, n, jSize), Module1.toNodeJCoord(m_Dijkstra, n, jSize)));
            return path;
        }
    }
}
