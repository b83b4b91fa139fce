namespace ScriptingSystem
{
  /// <summary>
  /// Wraps a particle generator of a fluid.
  /// See also: NxFluidEmitter
  /// </summary>
  public class MNxFluidEmitter
  {
    /// <summary>
    /// Stored as given; this class neither checks nor frees the emitter.
    /// </summary>
    internal unsafe NxFluidEmitter* m_fluidemitter;
    internal unsafe MNxFluidEmitter(NxFluidEmitter* nxFluidEmitter)
    {
      m_fluidemitter = nxFluidEmitter;
    }
  }
}
