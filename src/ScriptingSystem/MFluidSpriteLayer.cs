namespace ScriptingSystem
{
  /// <summary>
  /// Sprite layer parameter structure for a particle fluid display.
  /// </summary>
  public class MFluidSpriteLayer
  {
    /// <summary>
    /// Holds a raw pointer into the native layer, and every property reads or writes through it. A
    /// change takes effect natively at once, and the native struct must outlive this wrapper.
    /// </summary>
    internal unsafe FluidSpriteLayer* m_FluidSpriteLayer;
    internal unsafe MFluidSpriteLayer(FluidSpriteLayer* m_FluidSpriteLayer)
    {
      this.m_FluidSpriteLayer = m_FluidSpriteLayer;
    }

    /// <summary>
    /// The sprite color packed as alpha, red, green and blue bytes.
    /// </summary>
    public unsafe uint Color
    {
      get
      {
        // Packs each channel as value * 255, truncated, with alpha in the top byte. For example
        // alpha 1, red 0.5, green 0, blue 1 gives 0xFF7F00FF, since 0.5 * 255 = 127.5 becomes
        // 0x7F. Channels are assumed to be in 0..1: no byte is masked, so a larger value carries
        // into the byte above.
        return ((((uint)(m_FluidSpriteLayer->spriteAlpha * 255d)) << 8 |(uint)(m_FluidSpriteLayer->spriteRed * 255d)) << 8 |(uint)(m_FluidSpriteLayer->spriteGreen * 255d)) << 8 | (uint)(m_FluidSpriteLayer->spriteBlue * 255d);
      }
    }

    /// <summary>
    /// General scale for the sizes of the sprites in this layer.
    /// </summary>
    public unsafe float SpriteScale
    {
      get
      {
        return m_FluidSpriteLayer->spriteScale;
      }
      set
      {
        m_FluidSpriteLayer->spriteScale = value;
      }
    }

    /// <summary>
    /// Minimum density for this layer.
    /// </summary>
    public unsafe float DensityStart
    {
      get
      {
        return m_FluidSpriteLayer->densityStart;
      }
      set
      {
        m_FluidSpriteLayer->densityStart = value;
      }
    }

    /// <summary>
    /// Density size for this layer.
    /// </summary>
    public unsafe float DensitySize
    {
      get
      {
        return m_FluidSpriteLayer->densitySize;
      }
      set
      {
        m_FluidSpriteLayer->densitySize = value;
      }
    }

    /// <summary>
    /// Multiplied with the density on this layer.
    /// </summary>
    public unsafe float DensityScale
    {
      get
      {
        return m_FluidSpriteLayer->densityScale;
      }
      set
      {
        m_FluidSpriteLayer->densityScale = value;
      }
    }

    /// <summary>
    /// Smallest allowed density output from this layer.
    /// </summary>
    public unsafe float DensityMin
    {
      get
      {
        return m_FluidSpriteLayer->densityMin;
      }
      set
      {
        m_FluidSpriteLayer->densityMin = value;
      }
    }

    /// <summary>
    /// Color is derived from these four channel fields and has no setter, so a colour is changed
    /// through them.
    /// </summary>
    public unsafe float SpriteAlpha
    {
      get
      {
        return m_FluidSpriteLayer->spriteAlpha;
      }
      set
      {
        m_FluidSpriteLayer->spriteAlpha = value;
      }
    }

    public unsafe float SpriteRed
    {
      set
      {
        m_FluidSpriteLayer->spriteRed = value;
      }
      get
      {
        return m_FluidSpriteLayer->spriteRed;
      }
    }

    public unsafe float SpriteGreen
    {
      get
      {
        return m_FluidSpriteLayer->spriteGreen;
      }
      set
      {
        m_FluidSpriteLayer->spriteGreen = value;
      }
    }

    public unsafe float SpriteBlue
    {
      get
      {
        return m_FluidSpriteLayer->spriteBlue;
      }
      set
      {
        m_FluidSpriteLayer->spriteBlue = value;
      }
    }
  }
}
