/*
 * A script-side light actor that views the engine actor pointer as a native Light. Properties cast
 * m_actor to Light* and either read a field directly or go through the light's current state,
 * which Light_GetCurrentState returns by pointer. Some setters write into that state in place;
 * others go through Light_Set functions. Each instance adds itself to the static Lights list when
 * constructed and removes itself in DisposeResources. It also wraps the light's embedded
 * projection map as a non-owning MTexture.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using static ScriptingSystem.NativeMethods;

namespace ScriptingSystem
{
    /// <summary>
    /// Values match the native lightType integer that LightType casts to and from.
    /// </summary>
    public enum MLightType
    {
        LIGHT_OMNI = 0,
        LIGHT_SPOT = 1,
        LIGHT_DIR = 2
    }

    public class MLight : MActor
    {
        internal MTexture projectionMap;

        public MTexture ProjectionMap
        {
            get { return projectionMap; }
        }
        
        public MLightState CurrentState
        {
            get
            {
                unsafe
                {
                    // Wraps the pointer to the current state. The setter hands the given state's
                    // native data to Light_SetState.
                    return new MLightState(Light_GetCurrentState(((Light*)m_actor)));
                }
            }

            set
            {
                unsafe
                {
                    Light_SetState( ((Light*)m_actor), value.m_lightState );
                }
            }
        }

        #region LightFlags
        /// <summary>
        /// The flag fields are bytes: any nonzero value reads as true, and setting writes 1 or 0.
        /// </summary>
        public virtual bool AllowFrustumCulling
        {
			[return: MarshalAs(UnmanagedType.U1)]
			get { unsafe { return ((Light*)m_actor)->bAllowFrustumCulling != 0; } }
			[param: MarshalAs(UnmanagedType.U1)]
			set { unsafe { ((Light*)m_actor)->bAllowFrustumCulling = (byte)(value ? 1 : 0); } }
        }
        public virtual bool OnlyIncludeDynamicActors
        {
			[return: MarshalAs(UnmanagedType.U1)]
			get { unsafe { return ((Light*)m_actor)->bOnlyIncludeDynamicActors != 0; } }
			[param: MarshalAs(UnmanagedType.U1)]
			set { unsafe { ((Light*)m_actor)->bOnlyIncludeDynamicActors = (byte)(value ? 1 : 0); } }
        }
        public virtual bool OnlyIncludeStaticActors
        {
			[return: MarshalAs(UnmanagedType.U1)]
			get { unsafe { return ((Light*)m_actor)->bOnlyIncludeStaticActors != 0; } }
			[param: MarshalAs(UnmanagedType.U1)]
			set { unsafe { ((Light*)m_actor)->bOnlyIncludeStaticActors = (byte)(value ? 1 : 0); } }
        }
        public virtual bool IsShadowProjector
        {
			[return: MarshalAs(UnmanagedType.U1)]
			get { unsafe { return ((Light*)m_actor)->bIsShadowProjector != 0; } }
			[param: MarshalAs(UnmanagedType.U1)]
			set { unsafe { ((Light*)m_actor)->bIsShadowProjector = (byte)(value ? 1 : 0); } }
        }
        #endregion

		public virtual int ShadowMapSize
		{
			get { unsafe { return ((Light*)m_actor)->shadowMapSize; } }
			set { unsafe { ((Light*)m_actor)->shadowMapSize = value; } }
		}

        public virtual float Range
		{
			// Range is read from the current state but written through Light_SetRange. Intensity,
			// Spot_Falloff and Spot_Size instead write their state field in place.
			get { unsafe { return Light_GetCurrentState((Light*)m_actor)->range; } }
			set { unsafe { Light_SetRange( ((Light*)m_actor), value ); } }
        }

		[System.ComponentModel.Description("Intensity multiplier of the color, from its CurrentState.")]
        public float Intensity
        {
			get { unsafe { return Light_GetCurrentState((Light*)m_actor)->intensity; } }
            set { unsafe { Light_GetCurrentState((Light*)m_actor)->intensity = value; } }
        }

        public virtual float Spot_Falloff
        {
            get { unsafe { return Light_GetCurrentState((Light*)m_actor)->falloff; } }
			set { unsafe { Light_GetCurrentState((Light*)m_actor)->falloff = value; } }
        }

        public virtual float Spot_Size
        {
            get { unsafe { return Light_GetCurrentState((Light*)m_actor)->size; } }
            set { unsafe { Light_GetCurrentState((Light*)m_actor)->size = value; } }
        }

		[System.ComponentModel.Description("Type of light source")]
        public virtual MLightType LightType
        {
            // The cast does not check the value, so a native lightType other than 0, 1 or 2 comes
            // back as an unnamed MLightType.
            get { unsafe { return (MLightType)((Light*)m_actor)->lightType; } }
            set { unsafe { ((Light*)m_actor)->lightType = (int)value; } }
        }

        public MFloatColor Diffuse
        {
            // The getter wraps a pointer into the current state's diffuse field. The setter passes
            // the color's native data to Light_SetDiffuse.
            get { unsafe { return new MFloatColor(&Light_GetCurrentState((Light*)m_actor)->diffuse); } }
            set { unsafe { Light_SetDiffuse( ((Light*)m_actor), value.m_color ); } }
        }

		[System.ComponentModel.Browsable(false)]
        [UnSerializable]
		public override bool IsLight
		{
			[return: MarshalAs(UnmanagedType.U1)]
			get { return true; }
		}
        [System.ComponentModel.Browsable(false)]
        [UnSerializable]
        public bool IsDynamic
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get { unsafe { return Light_IsDynamic( ((Light*)m_actor)); } }
            [param: MarshalAs(UnmanagedType.U1)]
            set { unsafe { Light_SetDynamic(((Light*)m_actor), value); } }
        }

		[UnSerializable]
        [System.ComponentModel.Browsable(false)]
        public bool IsExclusionList
        {
			[return: MarshalAs(UnmanagedType.U1)]
            get { unsafe { return m_actor->bIsExclusionList != 0; } }
			[param: MarshalAs(UnmanagedType.U1)]
			set { unsafe { m_actor->bIsExclusionList = (byte)(value ? 1 : 0); } }
        }
        
		/// <summary>
		/// Every constructed MLight is added here and removed again by DisposeResources. Entries
		/// are untyped and must be cast back to MLight.
		/// </summary>
		public static System.Collections.ArrayList Lights = new System.Collections.ArrayList();

        protected override void DisposeResources()
        {
            Lights.Remove(this);
        }
  
        internal unsafe MLight(MWorld world, Light* light) : base( world, (Actor*)light )
        {
			bool keepObject = false;
			try
			{
                // The projection map is a field inside the native light. The MTexture pointer
                // constructor marks it not owned, so disposing the wrapper never frees light
                // memory.
                projectionMap = new MTexture(&(((Light*)m_actor)->projectionMap));

				Lights.Add(this);
				keepObject = true;
			}
			finally
			{
				// If wrapping the projection map or registering fails, keepObject stays false, and
				// the base actor is disposed before the exception propagates.
				if (!keepObject)
					base.Dispose(true);
			}
        }

        // The engine's actor spawn creates an MLight (or a script's light class) for the Light it spawns
        protected unsafe MLight() : this(s_spawnWorld, (Light*)s_spawnActor)
        {
        }

        public void SetPlaysKeyframes([MarshalAs(UnmanagedType.U1)] bool playsKeyframes)
        {
			unsafe { Light_SetPlaysKeyframes(((Light*)m_actor), playsKeyframes); }
        }

        public void AddExclusionListHandle(MPrefab handle)
		{
			// The prefab's native pointer is passed as an Actor, so prefabs and actors go into the
			// same exclusion list of this light.
			unsafe { Light_AddExcludeListMember(((Light*)m_actor), (Actor*)handle.m_prefab); }
        }

        public void AddExclusionListHandle(MActor handle)
		{
			unsafe { Light_AddExcludeListMember( ((Light*)m_actor), handle.m_actor); }
        }

        public void RemoveExclusionListHandle(MActor handle)
		{
			unsafe { Light_RemoveExcludeListMember(((Light*)m_actor), handle.m_actor); }
        }

        public void ClearExclusionListHandles()
		{
			unsafe { Light_ClearExcludeList(((Light*)m_actor)); }
        }
    }
}
