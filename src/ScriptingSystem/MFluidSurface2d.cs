namespace ScriptingSystem
{
  /// <summary>
  /// Surface parameter structure for a particle fluid display.
  /// </summary>
  public class MFluidSurface2d
  {
    /// <summary>
    /// Points at native memory this class never allocates or frees, so it must stay valid while the
    /// wrapper is used.
    /// </summary>
    internal unsafe FluidSurface2d* m_FluidSurface2d;
    internal unsafe MFluidSurface2d(FluidSurface2d* m_FluidSurface2d)
    {
      this.m_FluidSurface2d = m_FluidSurface2d;
    }

    /// <summary>
    /// The spacing between surface particles.
    /// </summary>
    public unsafe float SurfaceSpacing
    {
      get
      {
        // Every property reads and writes straight through the pointer; nothing is cached here.
        return m_FluidSurface2d->surfaceSpacing;
      }
      set
      {
        m_FluidSurface2d->surfaceSpacing = value;
      }
    }

    /// <summary>
    /// The distance around a surface particle within which it has influence.
    /// </summary>
    public unsafe float SurfaceRadius
    {
      get
      {
        return m_FluidSurface2d->surfaceRadius;
      }
      set
      {
        m_FluidSurface2d->surfaceRadius = value;
      }
    }

    /// <summary>
    /// Fade time of the surface.
    /// </summary>
    public unsafe float SurfaceFadeTime
    {
      get
      {
        return m_FluidSurface2d->surfaceFadeTime;
      }
      set
      {
        m_FluidSurface2d->surfaceFadeTime = value;
      }
    }

    /// <summary>
    /// Influences total smoothness of the fluid particle appearance. 
    /// </summary>
    public unsafe uint SmoothingIterations
    {
      get
      {
        // The cast reinterprets bits, so a native -1 reads back as 4294967295.
        return (uint)m_FluidSurface2d->smoothingIterations;
      }
      set
      {
        // In an unchecked context, values above int.MaxValue wrap negative, e.g. 2147483648
        // becomes -2147483648.
        m_FluidSurface2d->smoothingIterations = (int)value;
      }
    }

    /// <summary>
    /// The density level of the surface.
    /// </summary>
    public unsafe uint SurfaceLevel
    {
      get
      {
        return (uint)m_FluidSurface2d->surfaceLevel;
      }
      set
      {
        m_FluidSurface2d->surfaceLevel = (int)value;
      }
    }

  }
}
