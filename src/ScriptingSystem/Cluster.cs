/*
 * Holds one rectangular map region: its bounds, height, a grid of Cell slots, the Links leading to
 * other clusters, and bVisited and val fields kept for a search.
 */
using System;
using System.Collections.Generic;

namespace ScriptingSystem
{
    /// <summary>
    /// A rectangular subregion of the whole map. All clusters are rectangles that are adjacent with no overlap
    /// </summary>
    public class Cluster
    {
        /// <summary>
        /// Shared static list that stays null until something assigns it.
        /// </summary>
        public static List<Cluster> m_Clusters = null;

        public int ClusterID;
        public int ClusterIndex;
        public int m_NumHeightCells;
        public int m_NumWidthCells;
        public MRectangleF m_Rect;
        public float m_Height;
        public Cell[,] m_Cells;

        
        public List<Link> m_Links;
        /// <summary>
        /// Column width is the rect width divided by the column count, e.g. 100 over 4 gives 25;
        /// zero columns gives infinity, or NaN for a zero width.
        /// </summary>
        public float m_WidthSpacing
        {
            get
            {
                return m_Rect.Width / m_NumWidthCells;
            }
        }
        public float m_HeightSpacing
        {
            get
            {
                return m_Rect.Height / m_NumHeightCells;
            }
        }

        // For pathfinding
        public Boolean bVisited;
        public float val;

        public Cluster(MRectangleF rect, float height,
                       int NumHeightCells, int NumWidthCells)
        {
            this.m_Rect = rect;
            this.m_Height = height;
            this.m_NumWidthCells = NumWidthCells;
            this.m_NumHeightCells = NumHeightCells;
            // The grid is indexed [row, column] with height cells as rows, and every slot starts
            // null until it is filled.
            this.m_Cells = new Cell[NumHeightCells, NumWidthCells];
            this.m_Links = new List<Link>();
        }
    }
}
