using System;
using System.ComponentModel;
using System.Runtime.InteropServices;

namespace ScriptingSystem
{
  // Descriptor for a fluid emitter.
  // See also: MNxFluidEmitter
  public class MNxFluidEmitterDesc
  {
    internal unsafe NxFluidEmitterDesc* m_fluidemitterdesc;

    public unsafe MNxFluidEmitterDesc()
    {
      // The block comes from the unmanaged heap and holds no defined values until SetToDefault
      // fills it, so that call must stay right after the allocation. AllocHGlobal throws
      // OutOfMemoryException rather than returning null.
      m_fluidemitterdesc = (NxFluidEmitterDesc*)Marshal.AllocHGlobal(sizeof(NxFluidEmitterDesc));

      SetToDefault();
    }

    public unsafe void SetToDefault()
    {
      NxFluidEmitterDesc* desc = m_fluidemitterdesc;

      // Identity rotation and zero translation.
      float* pose = (float*)&desc->relPose;
      // relPose is addressed as 12 floats: a 3x3 rotation in 0..8 and the translation in 9..11.
      // Zeroing all of them and then setting 0, 4 and 8 gives the identity.
      for (int i = 0; i < 12; i++)
      {
        pose[i] = 0.0f;
      }
      pose[0] = 1.0f;
      pose[4] = 1.0f;
      pose[8] = 1.0f;

      desc->frameShape = null;
      desc->type = (int)MNxEmitterType.NX_FE_CONSTANT_PRESSURE;
      desc->maxParticles = 0;
      desc->shape = (int)MNxEmitterShape.NX_FE_RECTANGULAR;
      desc->dimensionX = 1.0f;
      desc->dimensionY = 1.0f;
      desc->randomPos.z = 0.0f;
      desc->randomPos.y = 0.0f;
      desc->randomPos.x = 0.0f;
      desc->randomAngle = 0.0f;
      desc->fluidVelocityMagnitude = 1.0f;
      desc->rate = 100.0f;
      desc->particleLifetime = 0.0f;
      desc->flags = 25;
      desc->userData = null;
      desc->name = null;
    }

    private unsafe void FreeFluidEmitterDesc()
    {
      if (m_fluidemitterdesc != null)
      {
        Marshal.FreeHGlobal((IntPtr)m_fluidemitterdesc);
      }
    }

    public unsafe float DimensionX
    {
      get
      {
        return m_fluidemitterdesc->dimensionX;
      }
      set
      {
        m_fluidemitterdesc->dimensionX = value;
      }
    }

    public unsafe float DimensionY
    {
      get
      {
        return m_fluidemitterdesc->dimensionY;
      }
      set
      {
        m_fluidemitterdesc->dimensionY = value;
      }
    }

    // The emission rate in number of particles per second. Range 0 to 1000 .
    [Editor(typeof(SliderEditor), typeof(System.Drawing.Design.UITypeEditor)), SliderRange(MaxValue = 1000, MinValue = 0)]
    public unsafe float Rate
    {
      get
      {
        return m_fluidemitterdesc->rate;
      }
      set
      {
        m_fluidemitterdesc->rate = value;
      }
    }

    // MNxFluidEmitterDesc RandomAngle
    // The angle in degrees by which to randomly vary the initial velocity of emitted particles.
    public unsafe float RandomAngle
    {
      get
      {
        return m_fluidemitterdesc->randomAngle;
      }
      set
      {
        m_fluidemitterdesc->randomAngle = value;
      }
    }
    
    // The initial velocity of emitted particles.
    public unsafe float FluidVelocityMagnitude
    {
      get
      {
        return m_fluidemitterdesc->fluidVelocityMagnitude;
      }
      set
      {
        m_fluidemitterdesc->fluidVelocityMagnitude = value;
      }
    }
    

    /// The lifetime of emitted particles, in seconds.
    public unsafe float ParticleLifetime
    {
      get
      {
        return m_fluidemitterdesc->particleLifetime;
      }
      set
      {
        m_fluidemitterdesc->particleLifetime = value;
      }
    }

    /// <summary>
    /// The maxParticles is the maximum number of particles to
    /// generate over the lifetime of the emitter. Set to 0 to have
    /// an infinitely lived emitter.
    /// MNxFluidEmitterDesc MaxParticles
    /// </summary>
    public unsafe uint MaxParticles
    {
      get
      {
        return (uint)m_fluidemitterdesc->maxParticles;
      }
      set
      {
        // In the default unchecked context the bits pass through unchanged: 4294967295 is stored
        // as -1 and read back as 4294967295.
        m_fluidemitterdesc->maxParticles = (int)value;
      }
    }

    // Defines emitter type: constant flow or pulsating.
    // MNxFluidEmitterDesc.Type
    public unsafe MNxEmitterType Type
    {
      get
      {
        return (MNxEmitterType)m_fluidemitterdesc->type;
      }
      set
      {
        m_fluidemitterdesc->type = (int)value;
      }
    }

    // This flag specifies the shape to give the pattern of emitted particles.
    // MNxFluidEmitterDesc.Shape
    public unsafe MNxEmitterShape Shape
    {
      get
      {
        return (MNxEmitterShape)m_fluidemitterdesc->shape;
      }
      set
      {
        m_fluidemitterdesc->shape = (int) value;
      }
    }

    /// <summary>
    /// The emitter's pose in the coordinate frame of the body it is attached to.
    /// </summary>
    public unsafe MMatrix RelPose
    {
      set
      {
        // The source is read as a 16-float 4x4 matrix. Its elements 0, 4 and 8 land in 0..2, so
        // rows and columns swap; for example srcPointer[1] goes to destPointer[3]. The translation
        // comes from source elements 12..14.
        float* srcPointer = (float*)value.m_matrix;
        float* destPointer = (float*)&m_fluidemitterdesc->relPose;

        // Transposes the rotation and copies the translation.
        destPointer[0] = srcPointer[0];
        destPointer[1] = srcPointer[4];
        destPointer[2] = srcPointer[8];
        destPointer[3] = srcPointer[1];
        destPointer[4] = srcPointer[5];
        destPointer[5] = srcPointer[9];
        destPointer[6] = srcPointer[2];
        destPointer[7] = srcPointer[6];
        destPointer[8] = srcPointer[10];
        destPointer[9] = srcPointer[12];
        destPointer[10] = srcPointer[13];
        destPointer[11] = srcPointer[14];
      }
    }

    /// <summary>
    /// Returns true if the current settings are valid.
    /// </summary>
    public unsafe bool IsValid
    {
      get
      {
        return IsDescValid(m_fluidemitterdesc);
      }
    }

    /// <summary>
    /// Every sign test uses &lt; 0, so zero passes for dimensions, randomPos, randomAngle, rate,
    /// velocity and lifetime. Only the pose and randomPos are also tested for being finite.
    /// </summary>
    internal static unsafe bool IsDescValid(NxFluidEmitterDesc* _this)
    {
      float* pose = (float*)&_this->relPose;
      if (!(IsFiniteF(pose[0]) && IsFiniteF(pose[1]) && IsFiniteF(pose[2]) && IsFiniteF(pose[3]) && IsFiniteF(pose[4])
          && IsFiniteF(pose[5]) && IsFiniteF(pose[6]) && IsFiniteF(pose[7]) && IsFiniteF(pose[8])))
      {
          return false;
      }
      if (!(IsFiniteF(pose[9]) && IsFiniteF(pose[10]) && IsFiniteF(pose[11])))
      {
          return false;
      }
      if (_this->dimensionX < 0.0f)
      {
          return false;
      }
      if (_this->dimensionY < 0.0f)
      {
          return false;
      }
      if (_this->randomPos.x < 0.0f)
      {
          return false;
      }
      if (_this->randomPos.y < 0.0f)
      {
          return false;
      }
      if (_this->randomPos.z < 0.0f)
      {
          return false;
      }
      // Needed besides the sign tests, because +infinity is not below zero and would pass them.
      if (!IsFiniteF(_this->randomPos.x) || !IsFiniteF(_this->randomPos.y) || !IsFiniteF(_this->randomPos.z))
      {
          return false;
      }
      if (_this->randomAngle < 0.0f)
      {
          return false;
      }
      // Any descriptor carrying NX_FEF_BROKEN_ACTOR_REF is rejected whatever its other fields
      // hold.
      if ((_this->flags & (uint)NxFluidEmitterFlag.NX_FEF_BROKEN_ACTOR_REF) != 0)
      {
          return false;
      }
      // shape and type each need at least one of the two low bits set, so a value of 0 or 4 fails.
      if (((uint)_this->shape & 3U) == 0)
      {
          return false;
      }
      if (((uint)_this->type & 3U) == 0)
      {
          return false;
      }
      if (_this->rate < 0.0f)
      {
          return false;
      }
      if (_this->fluidVelocityMagnitude < 0.0f)
      {
          return false;
      }
      if (_this->particleLifetime < 0.0f)
      {
          return false;
      }
      return true;
    }

    private static bool IsFiniteF(float value)
    {
      return !float.IsNaN(value) && !float.IsInfinity(value);
    }

    #region Dispose

    /// <summary>
    /// The finalizer calls Dispose(false), the branch that releases the unmanaged block.
    /// </summary>
    ~MNxFluidEmitterDesc()
    {
      Dispose(false);
    }

    protected virtual void Dispose(bool disposing)
    {
      if (!disposing)
      {
        unsafe
        {
          FreeFluidEmitterDesc();
        }
      }
    }
    #endregion
  }
  // End of MNxFluidEmitterDesc Class
}
