using System;

namespace ScriptingSystem
{
    // Managed mirrors of the NovodeX enums the wrappers cast to and from; same values as the SDK's.

    // NxRaycastBit
    [Flags]
    public enum MNxRaycastBit
    {
        /// <summary>
        /// Bits combine. For example, NX_RAYCAST_SHAPE | NX_RAYCAST_IMPACT | NX_RAYCAST_NORMAL is 1
        /// + 2 + 4 = 7. Each value must keep the SDK's bit position.
        /// </summary>
        NX_RAYCAST_SHAPE = 1 << 0,
        NX_RAYCAST_IMPACT = 1 << 1,
        NX_RAYCAST_NORMAL = 1 << 2,
        NX_RAYCAST_FACE_INDEX = 1 << 3,
        NX_RAYCAST_DISTANCE = 1 << 4,
        NX_RAYCAST_UV = 1 << 5,
        NX_RAYCAST_FACE_NORMAL = 1 << 6,
        NX_RAYCAST_MATERIAL = 1 << 7
    }
    // NxShapeFlag
    [Flags]
    public enum MNxShapeFlag
    {
        NX_TRIGGER_ON_ENTER = 1 << 0,
        NX_TRIGGER_ON_LEAVE = 1 << 1,
        NX_TRIGGER_ON_STAY = 1 << 2,
        /// <summary>
        /// Combined value 1 + 2 + 4 = 7. HasFlag with it is true only when all three trigger bits
        /// are set.
        /// </summary>
        NX_TRIGGER_ENABLE = NX_TRIGGER_ON_ENTER | NX_TRIGGER_ON_LEAVE | NX_TRIGGER_ON_STAY,
        NX_SF_VISUALIZATION = 1 << 3,
        NX_SF_DISABLE_COLLISION = 1 << 4,
        NX_SF_FEATURE_INDICES = 1 << 5,
        NX_SF_DISABLE_RAYCASTING = 1 << 6,
        NX_SF_POINT_CONTACT_FORCE = 1 << 7,
        NX_SF_FLUID_DRAIN = 1 << 8,
        /// <summary>
        /// Bit 9 (512) has no member here; the values jump from 256 to 1 &lt;&lt; 10 = 1024.
        /// </summary>
        NX_SF_FLUID_DISABLE_COLLISION = 1 << 10,
        NX_SF_FLUID_TWOWAY = 1 << 11,
        NX_SF_DISABLE_RESPONSE = 1 << 12,
        NX_SF_DYNAMIC_DYNAMIC_CCD = 1 << 13,
        NX_SF_DISABLE_SCENE_QUERIES = 1 << 14
    }
    // NxShapeType
    public enum MNxShapeType
    {
        /// <summary>
        /// Implicit values run 0 through 10 in declaration order, so reordering changes every
        /// value. NX_SHAPE_COUNT (10) is a count, not a shape.
        /// </summary>
        NX_SHAPE_PLANE,
        NX_SHAPE_SPHERE,
        NX_SHAPE_BOX,
        NX_SHAPE_CAPSULE,
        NX_SHAPE_WHEEL,
        NX_SHAPE_CONVEX,
        NX_SHAPE_MESH,
        NX_SHAPE_HEIGHTFIELD,
        NX_SHAPE_RAW_MESH,
        NX_SHAPE_COMPOUND,
        NX_SHAPE_COUNT
    }
    // NxCapsuleShapeFlag
    [Flags]
    public enum MNxCapsuleShapeFlag
    {
        NX_SWEPT_SHAPE = 1 << 0
    }
    // NxCombineMode
    public enum MNxCombineMode
    {
        NX_CM_AVERAGE = 0,
        NX_CM_MIN = 1,
        NX_CM_MULTIPLY = 2,
        NX_CM_MAX = 3,
        /// <summary>
        /// NX_CM_N_VALUES is the number of modes, not a mode itself.
        /// </summary>
        NX_CM_N_VALUES = 4
    }
    // NxMaterialFlag
    [Flags]
    public enum MNxMaterialFlag
    {
        NX_MF_ANISOTROPIC = 1 << 0,
        /// <summary>
        /// Bits 1 to 3 are unused, so this is 16 and the next is 32.
        /// </summary>
        NX_MF_DISABLE_FRICTION = 1 << 4,
        NX_MF_DISABLE_STRONG_FRICTION = 1 << 5
    }
    // NxHwPipelineSpec
    public enum MNxHwPipelineSpec
    {
        NX_HW_RB_PIPELINE_FULL = 0,
        NX_HW_RB_PIPELINE_HLP_ONLY = 1
    }
    // NxHwSceneType
    public enum MNxHwSceneType
    {
        NX_HW_SCENE_TYPE_RB = 0,
        NX_HW_SCENE_TYPE_FLUID = 1,
        NX_HW_SCENE_TYPE_FLUID_SOFTWARE = 2,
        NX_HW_SCENE_TYPE_CLOTH = 3
    }
    // NxSimulationType
    public enum MNxSimulationType
    {
        NX_SIMULATION_SW = 0,
        NX_SIMULATION_HW = 1
    }
    // NxTimeStepMethod
    public enum MNxTimeStepMethod
    {
        NX_TIMESTEP_FIXED = 0,
        NX_TIMESTEP_VARIABLE = 1,
        NX_TIMESTEP_INHERIT = 2,
        /// <summary>
        /// A count (3), not a method.
        /// </summary>
        NX_NUM_TIMESTEP_METHODS = 3
    }
    // NxD6JointMotion
    public enum MNxD6JointMotion
    {
        NX_D6JOINT_MOTION_LOCKED = 0,
        NX_D6JOINT_MOTION_LIMITED = 1,
        NX_D6JOINT_MOTION_FREE = 2
    }
    // NxJointProjectionMode
    public enum MNxJointProjectionMode
    {
        NX_JPM_NONE = 0,
        NX_JPM_POINT_MINDIST = 1,
        NX_JPM_LINEAR_MINDIST = 2
    }
    // NxEmitterShape
    [Flags]
    public enum MNxEmitterShape
    {
        NX_FE_RECTANGULAR = 1 << 0,
        NX_FE_ELLIPSE = 1 << 1
    }
    // NxEmitterType
    [Flags]
    public enum MNxEmitterType
    {
        NX_FE_CONSTANT_PRESSURE = 1 << 0,
        NX_FE_CONSTANT_FLOW_RATE = 1 << 1
    }
    // NxFluidSimulationMethod
    [Flags]
    public enum MNxFluidSimulationMethod
    {
        NX_F_SPH = 1 << 0,
        NX_F_NO_PARTICLE_INTERACTION = 1 << 1,
        NX_F_MIXED_MODE = 1 << 2
    }
    // How the engine draws a fluid's particles: a 2D surface (MFluidRenderOptions.Surface2d) or the layered
    // sprites (MFluidRenderOptions.Sprite)
    public enum MFluidRenderMode
    {
        /// <summary>
        /// These two are the engine's own values, not SDK mirrors. Surface2d is 0, so it is the
        /// default value of the type.
        /// </summary>
        Surface2d = 0,
        Sprite = 1
    }
    // Where the rendered fluid's emitters sit: fixed, or moving along a path (EmitterPathSpeed, EmitterPathOffset)
    public enum MFluidEmitterMode
    {
        Fixed = 0,
        Path = 1
    }
}
