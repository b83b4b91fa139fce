namespace ScriptingSystem
{
  /// <summary>
  /// Represents a fluid simulation of a particle cloud in a PhysX scene.
  /// </summary>
  public class MNxFluid
  {
    /// <summary>
    /// Stored as given; this class neither checks nor frees the fluid.
    /// </summary>
    internal unsafe NxFluid* m_fluid;
    internal unsafe MNxFluid(NxFluid* nxFluid)
    {
      m_fluid = nxFluid;
    }
  }
  // MNxFluid
}
