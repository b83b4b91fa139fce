using System;
using System.Runtime.InteropServices;

namespace ScriptingSystem
{
  /// <summary>
  /// Descriptor for a physical fluid.
  /// See also: MNxFluid
  /// </summary>
  public class MNxFluidDesc
  {
    internal unsafe NxFluidDesc* m_fluiddesc;

    public unsafe MNxFluidDesc()
    {
      // Zeroed right after allocation so the emitter array pointers start null; SetToDefault
      // relies on first when it resets last.
      m_fluiddesc = (NxFluidDesc*)Marshal.AllocHGlobal(sizeof(NxFluidDesc));
      *m_fluiddesc = default(NxFluidDesc);

      SetToDefault();
    }

    /// <summary>
    /// Adds a copy of the emitter description to the fluid's emitters: the fluid made from this
    /// description gets one emitter for each (MNovodexFluid.Emitters).
    /// </summary>
    public unsafe void AddEmitter(MNxFluidEmitterDesc emitter)
    {
      m_fluiddesc->emitters.pushBack(emitter.m_fluidemitterdesc);
    }

    private unsafe void FreeFluidDesc()
    {
      if (m_fluiddesc != null)
      {
        // Emitter storage is released with FreeHGlobal, which matches only memory taken from
        // AllocHGlobal.
        if (m_fluiddesc->emitters.first != null)
          Marshal.FreeHGlobal((IntPtr)m_fluiddesc->emitters.first);

        m_fluiddesc->emitters.first = null;
        m_fluiddesc->emitters.last = null;
        m_fluiddesc->emitters.memEnd = null;

        Marshal.FreeHGlobal((IntPtr)m_fluiddesc);
      }
    }

    /// <summary>
    /// Sets the fluid descriptor to default.
    /// </summary>
    public unsafe void SetToDefault()
    {
      NxFluidDesc* desc = m_fluiddesc;

      // Empties the emitter list by moving last back to first. Capacity is kept, and emitters
      // added earlier are dropped without being freed.
      desc->emitters.last = desc->emitters.first;
      // 65535 is the largest count IsValid accepts.
      desc->maxParticles = 65535;
      desc->restParticlesPerMeter = 50.0f;
      desc->restDensity = 1000.0f;
      desc->kernelRadiusMultiplier = 1.2f;
      desc->motionLimitMultiplier = 3.6f;
      // Must be a power of two. It also caps motionLimitMultiplier at packetSize *
      // kernelRadiusMultiplier; the defaults give 3.6 <= 256 * 1.2 = 307.2.
      desc->packetSizeMultiplier = 256;
      desc->stiffness = 20.0f;
      desc->viscosity = 6.0f;
      desc->damping = 0.0f;
      desc->externalAcceleration.z = 0.0f;
      desc->externalAcceleration.y = 0.0f;
      desc->externalAcceleration.x = 0.0f;
      desc->staticCollisionRestitution = 1.0f;
      desc->staticCollisionAdhesion = 0.05f;
      desc->dynamicCollisionRestitution = 1.0f;
      desc->dynamicCollisionAdhesion = 0.5f;
      desc->simulationMethod = (int)MNxFluidSimulationMethod.NX_F_SPH;
      desc->collisionMethod = 3;

      // No buffers and no count pointer, a combination IsParticleDataValid accepts.
      desc->initialParticleData = default(NxParticleData);

      NxParticleData* writeData = &desc->particlesWriteData;
      writeData->maxParticles = 0;
      writeData->numParticlesPtr = null;
      writeData->bufferPos = null;
      writeData->bufferVel = null;
      writeData->bufferLife = null;
      writeData->bufferDensity = null;
      writeData->bufferID = null;
      writeData->bufferPosByteStride = 0;
      writeData->bufferVelByteStride = 0;
      writeData->bufferLifeByteStride = 0;
      writeData->bufferDensityByteStride = 0;
      writeData->bufferIDByteStride = 0;
      writeData->name = null;

      desc->flags = 1;
      desc->userData = null;
      desc->name = null;
    }

    /// <summary>
    /// Returns true if the current settings are valid.
    /// </summary>
    public unsafe bool IsValid
    {
      get
      {
        NxFluidDesc* _this = m_fluiddesc;

        if (_this->kernelRadiusMultiplier < 1.0f)
        {
          return false;
        }
        if (_this->restDensity <= 0.0f)
        {
          return false;
        }
        if (_this->restParticlesPerMeter <= 0.0f)
        {
          return false;
        }
        // The packet size must be a power of two.
        uint packetSize = (uint)_this->packetSizeMultiplier;
        // 256 passes (255 & 256 = 0) and 96 fails (95 & 96 = 64). Zero is tested apart because
        // 0xFFFFFFFF & 0 is also 0.
        if (packetSize == 0U || ((packetSize - 1U) & packetSize) != 0U)
        {
          return false;
        }
        if (_this->motionLimitMultiplier <= 0.0f)
        {
          return false;
        }
        // Compared in double after the packet size is turned into a float.
        if (_this->motionLimitMultiplier > (double)(float)packetSize * _this->kernelRadiusMultiplier)
        {
          return false;
        }
        if (_this->stiffness <= 0.0f)
        {
          return false;
        }
        if (_this->viscosity <= 0.0f)
        {
          return false;
        }
        if (_this->damping < 0.0f)
        {
          return false;
        }
        if (_this->dynamicCollisionAdhesion < 0.0f || _this->dynamicCollisionAdhesion > 1.0f)
        {
          return false;
        }
        if (_this->dynamicCollisionRestitution < 0.0f || _this->dynamicCollisionRestitution > 1.0f)
        {
          return false;
        }
        if (_this->staticCollisionAdhesion < 0.0f || _this->staticCollisionAdhesion > 1.0f)
        {
          return false;
        }
        if (_this->staticCollisionRestitution < 0.0f || _this->staticCollisionRestitution > 1.0f)
        {
          return false;
        }
        if (!IsParticleDataValid(&_this->initialParticleData))
        {
          return false;
        }
        if (!IsParticleDataValid(&_this->particlesWriteData))
        {
          return false;
        }
        // The cast turns a negative count into a huge one, so it fails too; for example, -1
        // becomes 4294967295.
        if ((uint)_this->maxParticles > 65535U)
        {
          return false;
        }
        // Walks the emitter array by pointer from first up to last; an empty list passes.
        for (NxFluidEmitterDesc* emitter = _this->emitters.first; emitter < _this->emitters.last; emitter++)
        {
          if (!MNxFluidEmitterDesc.IsDescValid(emitter))
          {
            return false;
          }
        }
        return true;
      }
    }

    private static unsafe bool IsParticleDataValid(NxParticleData* data)
    {
      bool hasBuffer = data->bufferPos != null || data->bufferVel != null || data->bufferLife != null || data->bufferDensity != null || data->bufferID != null;

      // A particle count is needed exactly when some buffer is given.
      if (data->numParticlesPtr != null && !hasBuffer)
      {
        return false;
      }
      if (data->numParticlesPtr == null && hasBuffer)
      {
        return false;
      }
      // Every buffer given needs a non-zero byte stride.
      if (data->bufferPos != null && data->bufferPosByteStride == 0)
      {
        return false;
      }
      if (data->bufferVel != null && data->bufferVelByteStride == 0)
      {
        return false;
      }
      if (data->bufferLife != null && data->bufferLifeByteStride == 0)
      {
        return false;
      }
      if (data->bufferDensity != null && data->bufferDensityByteStride == 0)
      {
        return false;
      }
      if (data->bufferID != null && data->bufferIDByteStride == 0)
      {
        return false;
      }
      return true;
    }

    #region Members

    /// <summary>
    /// The simulation method that the fluid should use.
    /// </summary>
    public unsafe MNxFluidSimulationMethod SimulationMethod
    {
      get
      {
        return (MNxFluidSimulationMethod)m_fluiddesc->simulationMethod;
      }
      set
      {
        m_fluiddesc->simulationMethod = (int)value;
      }
    }

    /// <summary>
    /// Coefficient of restitution for static collisions.
    /// Ranges from 0.0f to 1.0f
    /// </summary>
    public unsafe float StaticCollisionRestitution
    {
      get
      {
        return m_fluiddesc->staticCollisionRestitution;
      }
      set
      {
        m_fluiddesc->staticCollisionRestitution = value;
      }
    }

    /// <summary>
    /// Coefficient of adhesion for static collisions.
    /// Ranges from 0.0f to 1.0f
    /// </summary>
    public unsafe float StaticCollisionAdhesion
    {
      get
      {
        return m_fluiddesc->staticCollisionAdhesion;
      }
      set
      {
        m_fluiddesc->staticCollisionAdhesion = value;
      }
    }

    /// <summary>
    /// Multiplied by restParticlesPerMeter to generate kernelRadius. The kernel
    /// radius is the maximum distance that two particles can be apart and still influence
    /// each other.
    /// </summary>
    public unsafe float KernelRadiusMultiplier
    {
      get
      {
        return m_fluiddesc->kernelRadiusMultiplier;
      }
      set
      {
        m_fluiddesc->kernelRadiusMultiplier = value;
      }
    }

    /// <summary>
    /// Stiffness of the fluid constraint.
    /// </summary>
    public unsafe float Stiffness
    {
      get
      {
        return m_fluiddesc->stiffness;
      }
      set
      {
        m_fluiddesc->stiffness = value;
      }
    }

    /// <summary>
    /// Influences sheer forces between particles.
    /// </summary>
    public unsafe float Viscosity
    {
      get
      {
        return m_fluiddesc->viscosity;
      }
      set
      {
        m_fluiddesc->viscosity = value;
      }
    }

    /// <summary>
    /// Maximum number of fluid particles.
    /// This affects the amount of (pre-allocated) memory used to simulate the fluid.
    /// MNxFluidDesc.MaxParticles
    /// </summary>
    public unsafe int MaxParticles
    {
      get
      {
        // Read-only; only SetToDefault and SetParticlesWriteData change it.
        return m_fluiddesc->maxParticles;
      }
    }

    /// <summary>
    /// This parameter defines the density of the fluid in terms of
    /// particles per meter along one axis. This defines the inter-particle spacing 
    /// in the fluid when it is at rest.
    /// MNxFluidDesc.RestParticlesPerMeter
    /// </summary>
    public unsafe float RestParticlesPerMeter
    {
      get
      {
        return m_fluiddesc->restParticlesPerMeter;
      }
      set
      {
        m_fluiddesc->restParticlesPerMeter = value;
      }
    }
    #endregion

    /// <summary>
    /// Besides pool size set the initial data resource for particles.
    /// </summary>
    public unsafe void SetParticlesInitialData(MNxParticles particles)
    {
      // The buffer and count pointers point into the MNxParticles' memory, so that object must
      // outlive this descriptor and any fluid loaded from it.
      m_fluiddesc->initialParticleData.bufferPos = particles.m_particles->particleBuffer;
      // Positions are packed 3-float vectors, so the stride is 12 bytes.
      m_fluiddesc->initialParticleData.bufferPosByteStride = 3 * sizeof(float);
      // Clearing velocity keeps an earlier buffer from staying behind with a zero stride, which
      // IsParticleDataValid would reject.
      m_fluiddesc->initialParticleData.bufferVel = null;
      m_fluiddesc->initialParticleData.bufferVelByteStride = 0;
      m_fluiddesc->initialParticleData.maxParticles = particles.m_particles->maxParticles;
      m_fluiddesc->initialParticleData.numParticlesPtr = &particles.m_particles->numParticles;
    }

    /// <summary>
    ///  Pool size set the write data resource for particles.
    /// </summary>
    public unsafe void SetParticlesWriteData(MNxParticles particles)
    {
      // The pool size follows the write buffer's capacity; IsValid fails if that is above 65535.
      m_fluiddesc->maxParticles = (int)particles.m_particles->maxParticles;
      m_fluiddesc->particlesWriteData.bufferPos = particles.m_particles->particleBuffer;
      m_fluiddesc->particlesWriteData.bufferPosByteStride = 3 * sizeof(float);
      m_fluiddesc->particlesWriteData.bufferVel = null;
      m_fluiddesc->particlesWriteData.bufferVelByteStride = 0;
      m_fluiddesc->particlesWriteData.maxParticles = particles.m_particles->maxParticles;
      m_fluiddesc->particlesWriteData.numParticlesPtr = &particles.m_particles->numParticles;
    }

    #region Dispose

    ~MNxFluidDesc()
    {
      Dispose(false);
    }

    protected virtual void Dispose(bool disposing)
    {
      if (!disposing)
      {
        unsafe
        {
          FreeFluidDesc();
        }
      }

    }
    #endregion

  }
  //MNxFluidDesc

}
