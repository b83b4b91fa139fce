using System;

namespace ScriptingSystem
{
    public partial class MDijkstra : IDisposable
    {
        private unsafe CDijkstra* m_Dijkstra;

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }
}
