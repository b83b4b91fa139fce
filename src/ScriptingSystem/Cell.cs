/*
 * Plain data holder for one slot of a Cluster's cell grid: parent cluster, IsCovered value, cell
 * type, position and grid index, with iFlags starting at zero.
 */
namespace ScriptingSystem
{
    /// <summary>
    /// Subregion of a cluster
    /// </summary>
    public class Cell
    {
        public Cluster parentCluster = null;
        public int IsCovered = 0;
        public int iFlags;
        public CellType cellType;

        public MVector position;
        public MPoint index;

        public Cell(Cluster parent, int isCovered, CellType type, MVector pos,
        MPoint ind)
        {
            this.parentCluster = parent;
            this.IsCovered = isCovered;
            this.cellType = type;
            this.position = pos;
            this.index = ind;
            this.iFlags = 0; 
        }
    }
}
