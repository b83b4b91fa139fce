using System.Linq;

namespace ScriptingSystem
{
    ///  <summary>
    ///  Keeps track of the connecting point to get from one cluster to another adjacent cluster
    ///  </summary>
    public class Link
    {
        public Cluster Target;
        public MPoint SourceCell;
        public MPoint TargetCell;

        public int IsCovered = 0;

        /// <summary>
        /// IsCovered always starts at 0. SourceCell and TargetCell are stored as given.
        /// </summary>
        public Link(Cluster target, MPoint sourceCell, MPoint targetCell)
        {
            this.Target = target;
            this.SourceCell = sourceCell;
            this.TargetCell = targetCell;
            this.IsCovered = 0;
        }
    }
}
