using System.Runtime.InteropServices;

namespace ScriptingSystem
{
    /// <summary>
    ///<b>Platform:<br/></b>
    ///<i>Windows: </i>Yes <i>Linux: </i>Yes <i>Xbox: </i>Yes <i>PlayStation 2: </i>Yes <i>Playstation 3: </i>Yes <i>Mac: </i>Yes<br/><br/> <p>@ref SMain "Back to Contents"</p><p><b>See Also: </b>MNxMaterial</p>
    /// <hr/><br/>
    /// </summary>
    public class MNxMaterial
    {
        internal unsafe NxMaterial* m_material;
        internal bool needToDelete;
        /// <summary>
        /// This wraps a material owned elsewhere. needToDelete stays false and ReleaseNative frees
        /// nothing, so disposing this wrapper never releases the native material.
        /// </summary>
        internal unsafe MNxMaterial(NxMaterial* material)
        {
            m_material = material;
            needToDelete = false;
        }
        private void ReleaseNative()
        {
        }
        protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            if (disposing == false)
            {
                ReleaseNative();
            }
        }
    }
}
