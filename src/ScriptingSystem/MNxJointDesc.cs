/*
 * Wraps native physics description structs in managed classes that scripts can read and write.
 * Each class holds a pointer to a block from Module1.@new and forwards its properties straight to
 * fields in that block. Stand-alone instances allocate and initialize their own block, and they
 * release it through FreeDescriptor when Dispose runs with false, as the finalizers do. Joint
 * descriptions allocate one zeroed block sized for the joint kind. Their Limit, Motor, Spring and
 * similar accessors return wrappers that point at fixed byte offsets inside that block with
 * needToDelete cleared, so edits land directly in the joint's memory and those wrappers never free
 * it.
 */
using System;
using System.Runtime.InteropServices;
using Microsoft.VisualC;
using System.Resources;
using System.Windows.Forms;
using System.Runtime.CompilerServices;

namespace ScriptingSystem
{
	using System;

	/// <summary>
	/// Managed view of a spring-and-damper effector description. This instance owns the 68-byte
	/// native block for its whole life and has no flag to share it.
	/// </summary>
	public class MNxSpringAndDamperEffectorDesc
	{
		/// <summary>
		/// Must be non-null before any property runs, because each accessor dereferences it
		/// directly.
		/// </summary>
		internal unsafe NxSpringAndDamperEffectorDesc* m_sadeDesc;

		/// <summary>
		/// Dispose(false) is the branch that calls FreeDescriptor, so finalization is what releases
		/// the native block.
		/// </summary>
		~MNxSpringAndDamperEffectorDesc()
		{
			this.Dispose(false);
		}
		/// <summary>
		/// Allocates 68 bytes and zeroes every field by name: both body handles, both position
		/// vectors and the nine spring and damper limits. This is the same state SetToDefault
		/// writes later.
		/// </summary>
		public unsafe MNxSpringAndDamperEffectorDesc()
		{
            NxSpringAndDamperEffectorDesc *s = (NxSpringAndDamperEffectorDesc *)Module1.@new(68u);
            NxVec3 *v;
            bool onrun = false;
            try
            {
                // When the allocation comes back null, the field is left null instead and onrun
                // stays false.
                if (s != null)
                {
                    s->body1 = (uint)0;
                    s->body2 = (uint)0;
                    v = &s->pos1;
                    v->z = (float)0.0;
                    v->y = (float)0.0;
                    v->x = (float)0.0;
                    v = &s->pos2;
                    v->z = (float)0.0;
                    v->y = (float)0.0;
                    v->x = (float)0.0;
                    s->springDistCompressSaturate = (float)0.0;
                    s->springDistRelaxed = (float)0.0;
                    s->springDistStretchSaturate = (float)0.0;
                    s->springMaxCompressForce = (float)0.0;
                    s->springMaxStretchForce = (float)0.0;
                    s->damperVelCompressSaturate = (float)0.0;
                    s->damperVelStretchSaturate = (float)0.0;
                    s->damperMaxCompressForce = (float)0.0;
                    s->damperMaxStretchForce = (float)0.0;
                    m_sadeDesc = s;
                    onrun = true;
                }
                else
                    m_sadeDesc = null;
            }
            finally
            {
                // onrun becomes true only after the pointer has been stored. If an earlier step
                // throws, the fresh block is deleted here rather than left without an owner; after
                // success it belongs to m_sadeDesc.
                if (!onrun)
                    Module1.delete((void *)s);
            }
            
		}
		public unsafe float springDistRelaxed
		{

			get
			{
				return m_sadeDesc->springDistRelaxed;
			}

			set
			{
				m_sadeDesc->springDistRelaxed = value;
			}

		}
		public unsafe float springDistCompressSaturate
		{

			get
			{
				return m_sadeDesc->springDistCompressSaturate;
			}

			set
			{
				m_sadeDesc->springDistCompressSaturate = value;
			}

		}
		public unsafe float springDistStretchSaturate
		{

			get
			{
				return m_sadeDesc->springDistStretchSaturate;
			}

			set
			{
				m_sadeDesc->springDistStretchSaturate = value;
			}

		}
		public unsafe float springMaxCompressForce
		{

			get
			{
				return m_sadeDesc->springMaxCompressForce;
			}

			set
			{
				m_sadeDesc->springMaxCompressForce = value;
			}

		}
		public unsafe float springMaxStretchForce
		{

			get
			{
				return m_sadeDesc->springMaxStretchForce;
			}

			set
			{
				m_sadeDesc->springMaxStretchForce = value;
			}

		}
		public unsafe float damperVelCompressSaturate
		{

			get
			{
				return m_sadeDesc->damperVelCompressSaturate;
			}

			set
			{
				m_sadeDesc->damperVelCompressSaturate = value;
			}

		}
		public unsafe float damperVelStretchSaturate
		{

			get
			{
				return m_sadeDesc->damperVelStretchSaturate;
			}

			set
			{
				m_sadeDesc->damperVelStretchSaturate = value;
			}

		}
		public unsafe float damperMaxCompressForce
		{

			get
			{
				return m_sadeDesc->damperMaxCompressForce;
			}

			set
			{
				m_sadeDesc->damperMaxCompressForce = value;
			}

		}
		public unsafe float damperMaxStretchForce
		{

			get
			{
				return m_sadeDesc->damperMaxStretchForce;
			}

			set
			{
				m_sadeDesc->damperMaxStretchForce = value;
			}

		}
		/// <summary>
		/// Reports true regardless of the stored values; none of them are inspected.
		/// </summary>
		public bool Valid
		{
			[return: MarshalAs(UnmanagedType.U1)]
			get
			{
				return true;
			}

		}
		/// <summary>
		/// Rewrites the all-zero state the constructor sets, including detaching both bodies by
		/// storing zero handles.
		/// </summary>
		public unsafe void SetToDefault()
		{
            NxSpringAndDamperEffectorDesc *s;

            s = m_sadeDesc;
            s->body1 = (uint)0;
            s->body2 = (uint)0;
            s->pos1.z = (float)0.0;
            s->pos1.y = (float)0.0;
            s->pos1.x = (float)0.0;
            s->pos2.z = (float)0.0;
            s->pos2.y = (float)0.0;
            s->pos2.x = (float)0.0;
            s->springDistCompressSaturate = (float)0.0;
            s->springDistRelaxed = (float)0.0;
            s->springDistStretchSaturate = (float)0.0;
            s->springMaxCompressForce = (float)0.0;
            s->springMaxStretchForce = (float)0.0;
            s->damperVelCompressSaturate = (float)0.0;
            s->damperVelStretchSaturate = (float)0.0;
            s->damperMaxCompressForce = (float)0.0;
            s->damperMaxStretchForce = (float)0.0;
		}
		/// <summary>
		/// Body handles are stored as 32-bit unsigned integers holding the actor pointer, with zero
		/// standing for no body. Each read builds a new MNxActor around the stored pointer, so two
		/// reads return distinct wrapper objects over the same native actor.
		/// </summary>
		public unsafe MNxActor Body1
		{

			get
			{
                NxSpringAndDamperEffectorDesc *s;
                uint b;
                s = m_sadeDesc;
                b = s->body1;
                if (b != 0)
                    return new MNxActor((NxActor*)b);
                else
                    return null;
			}

			// Null clears the handle to zero; otherwise the actor's native pointer is converted to
			// uint and stored. Only the pointer is kept, not the MNxActor object, so the native
			// actor has to outlive any use of this description.
			set
			{
				if (value == null)
                    m_sadeDesc->body1 = 0U;
                else
                    m_sadeDesc->body1 = (uint)value.m_actor;
			}

		}
		/// <summary>
		/// Same pointer-as-uint encoding as Body1, for the second body.
		/// </summary>
		public unsafe MNxActor Body2
		{

			get
			{
				uint actor;
				actor = m_sadeDesc->body2;
				if (actor != 0)
					return new MNxActor((NxActor*)actor);
				else
					return null;
			}

			set
			{
				if (value == null)
                    m_sadeDesc->body2 = 0U;
                else
                    m_sadeDesc->body2 = (uint)value.m_actor;
			}

		}
		/// <summary>
		/// Write-only. Copies three consecutive floats (x, y, z) out of the vector's m_vector
		/// buffer into pos1, so later changes to the MVector do not reach the description.
		/// </summary>
		public unsafe MVector Pos1
		{


			set
			{
				float *b;
				b = (float*)value.m_vector;
                NxVec3 *v;
                v = &m_sadeDesc->pos1;
				v->x = *b;
                v->y = *(b + 1);
                v->z = *(b + 2);
			}

		}
		/// <summary>
		/// Same three-float copy as Pos1, into pos2.
		/// </summary>
		public unsafe MVector Pos2
		{

			set
			{
				float *b;
				b = (float*)value.m_vector;
                NxVec3 *v;
                v = &m_sadeDesc->pos2;
                v->x = *b;
                v->y = *(b + 1);
                v->z = *(b + 2);
			}

		}
		/// <summary>
		/// Frees the native block only when called with disposing false, the value the finalizer
		/// passes; a call with true does nothing here.
		/// </summary>
		protected virtual void Dispose([MarshalAs(UnmanagedType.U1)]bool disposing)
		{
			if (!(disposing))
			{
                this.FreeDescriptor();
			}

		}
        private unsafe void  FreeDescriptor ()
        {
             Module1.delete((void *)m_sadeDesc);
        }


	}

	public partial class MNxJointDesc
	{
		/// <summary>
		/// Points at a joint description whose size depends on the derived kind. Derived classes
		/// reach their own fields at fixed byte offsets from it, so the size given to the
		/// constructor must cover the highest offset they touch, e.g. 204 bytes for the spherical
		/// kind whose last field sits at 200.
		/// </summary>
		internal unsafe NxJointDesc* m_jointDesc;

		/// <summary>
		/// Leaves m_jointDesc null, so whoever uses this constructor must assign the pointer before
		/// any property is touched.
		/// </summary>
		unsafe internal MNxJointDesc()
		{
		}
		// NxJointDesc defaults; the kind's own fields follow at +108 (zeroed memory)
		unsafe internal MNxJointDesc(int type, uint size)
		{
			// size covers the common part plus the kind's own fields, for example 172 for revolute
			// and 204 for spherical.
			NxJointDesc* d = (NxJointDesc*)Module1.@new(size);
			// Zeroing first means every field not set below starts at zero, including all
			// kind-specific fields; derived constructors then only write the non-zero defaults.
			Module1.memset(d, 0, size);
			d->type = type;
			// Normals default to the +X unit vector and axes to +Z; their other components stay
			// zero from the memset.
			d->localNormal1.x = d->localNormal2.x = 1f;
			d->localAxis1.z = d->localAxis2.z = 1f;
			// Force and torque caps start at the largest representable float.
			d->maxForce = d->maxTorque = float.MaxValue;
			d->jointFlags = 2U; // NX_JF_VISUALIZATION
			m_jointDesc = d;
		}
		private unsafe void FreeDescriptor()
		{
			Module1.delete(m_jointDesc);
			m_jointDesc = null;
		}


		/// <summary>
		/// Same pointer-as-uint encoding as the effector bodies: zero means no actor, and each read
		/// wraps the stored pointer in a new MNxActor.
		/// </summary>
		public unsafe MNxActor Actor1
		{

			get
			{
				uint actor;
				actor = m_jointDesc->actor1;
				if (actor != 0)
					return new MNxActor((NxActor*)actor);
				else
					return null;
			}

			set
			{
				if (value == null)
					m_jointDesc->actor1 = 0U;
				else
					m_jointDesc->actor1 = (uint)value.m_actor;
			}

		}
		public unsafe MNxActor Actor2
		{

			get
			{
				uint actor;
				actor = m_jointDesc->actor2;
				if (actor != 0)
					return new MNxActor((NxActor*)actor);
				else
					return null;
			}

			set
			{
				if (value == null)
					m_jointDesc->actor2 = 0U;
				else
					m_jointDesc->actor2 = (uint)value.m_actor;
			}

		}
		/// <summary>
		/// The six vector properties are write-only. Each copies x, y and z out of the MVector's
		/// float buffer into the matching field of the joint description.
		/// </summary>
		public unsafe MVector LocalNormal1
		{


			set
			{
				float *b;
				b = (float*)value.m_vector;
                NxVec3 *v;
                v = &m_jointDesc->localNormal1;
				v->x = *b;
                v->y = *(b + 1);
                v->z = *(b + 2);
			}

		}
		public unsafe MVector LocalNormal2
		{

			set
			{
				float *b;
				b = (float*)value.m_vector;
                NxVec3 *v;
                v = &m_jointDesc->localNormal2;
                v->x = *b;
                v->y = *(b + 1);
                v->z = *(b + 2);
			}

		}
		public unsafe MVector LocalAxis1
		{

			set
			{
				float *b;
				b = (float*)value.m_vector;
                NxVec3 *v;
                v = &m_jointDesc->localAxis1;
                v->x = *b;
                v->y = *(b + 1);
                v->z = *(b + 2);
			}

		}
		public unsafe MVector LocalAxis2
		{

			set
			{
				float *b;
				b = (float*)value.m_vector;
                NxVec3 *v;
                v = &m_jointDesc->localAxis2;
                v->x = *b;
                v->y = *(b + 1);
                v->z = *(b + 2);
			}

		}
		public unsafe MVector LocalAnchor1
		{

			set
			{
				float *b;
				b = (float*)value.m_vector;
                NxVec3 *v;
                v = &m_jointDesc->localAnchor1;
                v->x = *b;
                v->y = *(b + 1);
                v->z = *(b + 2);
			}

		}
		public unsafe MVector LocalAnchor2
		{

			set
			{
				float *b;
				b = (float*)value.m_vector;
                NxVec3 *v;
                v = &m_jointDesc->localAnchor2;
                v->x = *b;
                v->y = *(b + 1);
                v->z = *(b + 2);
			}

		}
		public unsafe float MaxForce
		{

			get
			{
				return m_jointDesc->maxForce;
			}

			set
			{
				m_jointDesc->maxForce = value;
			}

		}
		public unsafe float MaxTorque
		{

			get
			{
				return m_jointDesc->maxTorque;
			}

			set
			{
				m_jointDesc->maxTorque = value;
			}

		}
		/// <summary>
		/// Common flags of the base description. Derived kinds declare their own Flags that hides
		/// this one, so which field is reached depends on the static type of the reference.
		/// </summary>
		public unsafe uint Flags
		{

			get
			{
				return m_jointDesc->jointFlags;
			}

			set
			{
				m_jointDesc->jointFlags = value;
			}

		}

		/// <summary>
		/// Releases the joint block only on the disposing == false path. FreeDescriptor then clears
		/// the pointer, but views handed out by derived accessors still point into the released
		/// block and must not be used afterwards.
		/// </summary>
		protected virtual void Dispose([MarshalAs(UnmanagedType.U1)]bool disposing)
		{
			if (!(disposing))
			{
                this.FreeDescriptor();
			}
		}
    }

	public partial class MNxSpringDesc
	{
		/// <summary>
		/// Either a stand-alone 12-byte block owned by this object or a pointer into a joint
		/// description, as recorded by needToDelete.
		/// </summary>
		internal unsafe NxSpringDesc* m_springDesc;
		/// <summary>
		/// True for the public constructors. FreeDescriptor deletes the block only while this is
		/// true, which keeps wrappers over joint memory from freeing part of the joint block.
		/// </summary>
		internal bool needToDelete = true;
		// wraps a description inside its owner's memory (a joint description): not freed here
		internal unsafe MNxSpringDesc(NxSpringDesc* desc)
		{
			m_springDesc = desc;
			needToDelete = false;
		}
		/// <summary>
		/// Stores the three values unchecked; Valid reports afterwards whether spring and damper
		/// are non-negative.
		/// </summary>
		public unsafe MNxSpringDesc(float spring, float damper, float targetValue)
		{
            NxSpringDesc* v = (NxSpringDesc*)Module1.@new(12u);
            bool onrun = false;
            try
            {

                if (v != null)
                {
                    v->spring = spring;
                    v->damper = damper;
                    v->targetValue = targetValue;
                    this.m_springDesc = v;  // take value after all inits...
                    onrun = true;
                }
                else
                    this.m_springDesc = null;
            }
            finally
            {
                if(!onrun)
                    Module1.delete(v);
            }
            
		}
		public unsafe MNxSpringDesc()
		{
            NxSpringDesc* v = (NxSpringDesc*)Module1.@new(12u);
            bool onrun = false;
            try
            {

                if (v != null)
                {

                    v->spring = (float)0.0;
                    v->damper = (float)0.0;
                    v->targetValue = (float)0.0;
                    this.m_springDesc = v;  // take value after all inits...
                    onrun = true;
                }
                else
                    this.m_springDesc = null;
            }
            finally
            {
                if (!onrun)
                    Module1.delete(v);
            }
            
		}
		public unsafe float Spring
		{

			get
			{
				uint bits;
				// Reads the first four bytes of the block and reinterprets their bits as a float,
				// while the setter writes through the named spring field.
				bits = *(uint*)m_springDesc;
				return *(float*)&bits;
			}

			set
			{
                NxSpringDesc* v; 
                
                v = m_springDesc;
                v->spring = value;
			}

		}
		public unsafe float Damper
		{

			get
			{
				return m_springDesc->damper;
			}

			set
			{
                NxSpringDesc* v;
                v = m_springDesc;
                v->damper = value;
			}

		}
		public unsafe float TargetValue
		{

			get
			{
				return m_springDesc->targetValue;
			}

			set
			{
                NxSpringDesc *v;
                v = m_springDesc;
                v->targetValue = value;
			}

		}
		public unsafe bool Valid
		{
			[return: MarshalAs(UnmanagedType.U1)]
			get
			{
                int t;
                NxSpringDesc *v;
                v = m_springDesc;
				// Both must be at least zero, so spring 10 with damper -0.5 gives false. A NaN in
				// either fails the comparison and also gives false.
				if ((v->spring >= (float)0.0) && (v->damper >= (float)0.0))
					t = 1;
				else
					t = 0;
				return (byte)t == 1;
			}

		}
        public unsafe void SetToDefault()
		{

            NxSpringDesc *v;
            
            v = m_springDesc;
            v->spring = (float)0.0;
            v->damper = (float)0.0;
            v->targetValue = (float)0.0;
		}

		/// <summary>
		/// Dispose(false) frees the block only when this object owns it, so finalizing a view over
		/// joint memory leaves that memory alone.
		/// </summary>
		~MNxSpringDesc()
		{
			this.Dispose(false);
		}
		private unsafe void FreeDescriptor ()
		{
			if (!needToDelete)
				return;
            NxSpringDesc *v  = m_springDesc;
			Module1.delete(v);
		}
		protected virtual void Dispose([MarshalAs(UnmanagedType.U1)]bool disposing)
		{
			if (!(disposing))
			{
                this.FreeDescriptor();
			}
		}
	}

	public partial class MNxMotorDesc
	{
		/// <summary>
		/// Owned 12-byte motor block or a view into a joint description, told apart by
		/// needToDelete.
		/// </summary>
		internal unsafe NxMotorDesc* m_motorDesc;
		internal bool needToDelete = true;
		// wraps a description inside its owner's memory (a joint description): not freed here
		internal unsafe MNxMotorDesc(NxMotorDesc* desc)
		{
			m_motorDesc = desc;
			needToDelete = false;
		}
		public unsafe MNxMotorDesc(float velTarget, float maxForce, [MarshalAs(UnmanagedType.U1)]bool freeSpin)
		{

            NxMotorDesc* v = (NxMotorDesc*)Module1.@new(12u);
            bool onrun = false;
            try
            {

                if (v != null)
                {

                    v->velTarget = velTarget;
                    v->maxForce = maxForce;
                    // freeSpin is kept as 1 or 0 in a 32-bit field.
                    v->freeSpin = freeSpin ? 1U : 0U;
                    m_motorDesc = v;
                    onrun = true;
                }
                else
                    m_motorDesc = null;
            }
            finally
            {
                if (!onrun)
                    Module1.delete(v);
            }
            
		}
		public unsafe MNxMotorDesc()
		{

            NxMotorDesc* v = (NxMotorDesc*)Module1.@new(12u);
            bool onrun = false;
            try
            {

                if (v != null)
                {

                    // Defaults are velTarget float.MaxValue, maxForce 0 and freeSpin off;
                    // SetToDefault writes these same three values.
                    v->velTarget = float.MaxValue;
                    v->maxForce = (float)0.0;
                    v->freeSpin = 0U;
                    m_motorDesc = v;
                    onrun = true;
                }
                else
                    m_motorDesc = null;
            }
            finally
            {
                if (!onrun)
                    Module1.delete(v);
            }
            
		}
		public unsafe float VelTarget
		{

			get
			{
                uint v1;
                NxMotorDesc *v;
                v = m_motorDesc;
                // Copies the first four bytes of the block as raw float bits; the setter writes
                // the named velTarget field.
                v1 = *(uint*)v;
				return *(float*)&v1; ;
			}

			set
			{
                NxMotorDesc *v;
                v = m_motorDesc;
                v->velTarget = value;
			}

		}
		public unsafe float MaxForce
		{

			get
			{
                NxMotorDesc *v;
                v = m_motorDesc;
				return v->maxForce;
			}

			set
			{
                NxMotorDesc *v;
                v = m_motorDesc;
                v->maxForce = value;
			}

		}
		/// <summary>
		/// Any non-zero stored freeSpin reads as true, and writes store exactly 1 or 0.
		/// </summary>
		public unsafe bool FreeSpin
		{
			[return: MarshalAs(UnmanagedType.U1)]
			get
			{
				byte t;
                NxMotorDesc *v;
                v = m_motorDesc;
				if (v->freeSpin == 0)
					t = 0;
				else
					t = 1;
				return t == 1;
			}

			[param: MarshalAs(UnmanagedType.U1)]
			set
			{
                NxMotorDesc *v;
                v = m_motorDesc;
                v->freeSpin = value ? 1U : 0U;
			}

		}
		/// <summary>
		/// Only maxForce is checked and it must be zero or more, so -1 or NaN gives false.
		/// velTarget and freeSpin are not considered.
		/// </summary>
		public unsafe bool Valid
		{
			[return: MarshalAs(UnmanagedType.U1)]
			get
			{
				int j;
                NxMotorDesc *v;
                v = m_motorDesc;
				if ((v->maxForce >= (float)0.0))
					j = 1;
				else
					j = 0;
				return (byte)j == 1;
			}

		}
		public unsafe void SetToDefault()
		{
            NxMotorDesc *v;
            v = m_motorDesc;
            v->velTarget = float.MaxValue;
            v->maxForce = (float)0.0;
            v->freeSpin = 0U;
		}

		private unsafe void FreeDescriptor ()
		{
			if (!needToDelete)
				return;
            NxMotorDesc *v = m_motorDesc;
			Module1.delete(v);
		}
		~MNxMotorDesc()
		{
			this.Dispose(false);
		}
		protected virtual void Dispose([MarshalAs(UnmanagedType.U1)]bool disposing)
		{
			if (!(disposing))
			{
                this.FreeDescriptor();
			}
		}
	}

	public partial class MNxJointLimitDesc
	{
		/// <summary>
		/// Owned 12-byte limit block or a view into a limit pair or joint description; needToDelete
		/// tells which.
		/// </summary>
		internal unsafe NxJointLimitDesc* m_limitDesc;
		internal bool needToDelete = true;
		// wraps a description inside its owner's memory (a joint description): not freed here
		internal unsafe MNxJointLimitDesc(NxJointLimitDesc* desc)
		{
			m_limitDesc = desc;
			needToDelete = false;
		}
		/// <summary>
		/// Defaults are value 0, restitution 0 and hardness 1. SetToDefault and both halves built
		/// by the pair constructor use these same three.
		/// </summary>
		public unsafe MNxJointLimitDesc()
		{
            NxJointLimitDesc *v = (NxJointLimitDesc*)Module1.@new(12u);
            bool onrun = false;
            try
            {

                if (v != null)
                {

                    v->value = (float)0.0;
                    v->restitution = (float)0.0;
                    v->hardness = (float)1.0;
                    m_limitDesc = v;
                    onrun = true;
                }
                else
                    m_limitDesc = null;
            }
            finally
            {
                if (!onrun)
                    Module1.delete(v);
            }
            
		}
		/// <summary>
		/// The getter copies the first four bytes as float bits; the setter writes the value field.
		/// </summary>
		public unsafe float Value
		{

			get
			{
                uint v1;
                NxJointLimitDesc *v;
                v = this.m_limitDesc;
                v1 = *(uint*)v;
				return *(float*)&v1;
			}

			set
			{
                NxJointLimitDesc *v;
                v= m_limitDesc;
                v->value = value;
			}

		}
		public unsafe float Restitution
		{

			get
			{
                NxJointLimitDesc *v;
                v = m_limitDesc;
				return v->restitution;            
			}

			set
			{
                NxJointLimitDesc *v;
                v = m_limitDesc;
                v->restitution = value;             

			}

		}
		public unsafe float Hardness
		{

			get
			{
                NxJointLimitDesc *v;
                v = m_limitDesc;
				return v->hardness;
			}

			set
			{
                NxJointLimitDesc *v;
                v = m_limitDesc;
                v->hardness = value; 

			}

		}
		public unsafe bool Valid
		{
			[return: MarshalAs(UnmanagedType.U1)]
			get
			{
                NxJointLimitDesc *v;
                v = m_limitDesc;
				// Restitution and hardness must each lie in the closed range 0 to 1, and the value
				// field is not checked. For example, restitution 0.5 with hardness 1 passes, while
				// hardness 1.2 fails.
				if ((v->restitution >= (float)0.0) && (v->restitution <= (float)1.0) && (v->hardness >= (float)0.0) && (v->hardness <= (float)1.0))
					return true;
				else
					return false;
			}

		}
		public unsafe void SetToDefault()
		{

            NxJointLimitDesc *v;

            v = this.m_limitDesc;
            v->value = (float)0.0;
            v->restitution = (float)0.0;
            v->hardness = (float)1.0;
		}

		private unsafe void FreeDescriptor ()
		{
			if (!needToDelete)
				return;
			
				Module1.delete(m_limitDesc);
		}
		~MNxJointLimitDesc()
		{
			this.Dispose(false);
		}
		protected virtual void Dispose([MarshalAs(UnmanagedType.U1)]bool disposing)
		{
			if (!(disposing))
			{
                this.FreeDescriptor();
			}

		}
	}

	public partial class MNxJointLimitSoftDesc
	{
		/// <summary>
		/// Owned 16-byte soft-limit block or a view into a soft pair, per needToDelete.
		/// </summary>
		internal unsafe NxJointLimitSoftDesc* m_limitDesc;
		internal bool needToDelete = true;
		// wraps a description inside its owner's memory (a joint description): not freed here
		internal unsafe MNxJointLimitSoftDesc(NxJointLimitSoftDesc* desc)
		{
			m_limitDesc = desc;
			needToDelete = false;
		}
		/// <summary>
		/// All four floats start at zero, the same state SetToDefault writes.
		/// </summary>
		public unsafe MNxJointLimitSoftDesc()
		{
            NxJointLimitSoftDesc *v = (NxJointLimitSoftDesc*)Module1.@new(16u);
            bool onrun = false;
            try
            {

                if (v != null)
                {

                    v->value = (float)0.0;
                    v->restitution = (float)0.0;
                    v->spring = (float)0.0;
                    v->damping = (float)0.0;
                    m_limitDesc = v;
                    onrun = true;
                }
                else
                    m_limitDesc = null;
            }
            finally
            {
                if (!onrun)
                    Module1.delete(v);
            }
            
		}
		public unsafe float Value
		{

			get
			{
                NxJointLimitSoftDesc *v;
                v = m_limitDesc;
				return v->value;
			}

			set
			{
                NxJointLimitSoftDesc *v;
                v = m_limitDesc;
                v->value = value;

			}

		}
		public unsafe float Restitution
		{

			get
			{
                NxJointLimitSoftDesc *v;
                v = m_limitDesc;
				return v->restitution;
			}

			set
			{
                NxJointLimitSoftDesc *v;
                v = m_limitDesc;
                v->restitution = value;
			}

		}
		public unsafe float Damping
		{

			get
			{
                NxJointLimitSoftDesc *v;
                v = m_limitDesc;
				return v->damping;
			}

			set
			{
                NxJointLimitSoftDesc *v;
                v = m_limitDesc;
                v->damping = value;

			}
		}
		public unsafe float Spring
		{

			get
			{
                NxJointLimitSoftDesc *v;
                v = m_limitDesc;
                return v->spring;
			}

			set
			{
                NxJointLimitSoftDesc *v;
                v = m_limitDesc;
                v->spring = value;

			}

		}
		/// <summary>
		/// Only restitution is range-checked, within 0 to 1; value, spring and damping are accepted
		/// as they are.
		/// </summary>
		public unsafe bool Valid
		{
			[return: MarshalAs(UnmanagedType.U1)]
			get
			{
				int j;
                NxJointLimitSoftDesc *v;
                v = m_limitDesc;
				if ((v->restitution >= (float)0.0) && (v->restitution <= (float)1.0))
					j = 1;
				else
					j = 0;
				return (byte)j == 1;
			}

		}
		public unsafe void SetToDefault()
		{
            NxJointLimitSoftDesc *v;
            v = m_limitDesc;
            v->value = (float)0.0;
            v->restitution = (float)0.0;
            v->spring = (float)0.0;
            v->damping = (float)0.0;

		}
		private unsafe void FreeDescriptor ()
		{
			if (!needToDelete)
				return;
			Module1.delete(m_limitDesc);
		}
		~MNxJointLimitSoftDesc()
		{
			this.Dispose(false);
		}
		protected virtual void Dispose([MarshalAs(UnmanagedType.U1)]bool disposing)
		{
			if (!(disposing))
			{
                this.FreeDescriptor();
			}
		}
	}

	/// <summary>
	/// Two 16-byte soft limits laid out back to back, low at offset 0 and high at offset 16, for 32
	/// bytes in all.
	/// </summary>
	public class MNxJointLimitSoftPairDesc
	{
		internal unsafe NxJointLimitSoftPairDesc* m_limitPairDesc;
		internal bool needToDelete = true;
		// wraps a description inside its owner's memory (a joint description): not freed here
		internal unsafe MNxJointLimitSoftPairDesc(NxJointLimitSoftPairDesc* desc)
		{
			m_limitPairDesc = desc;
			needToDelete = false;
		}
		public unsafe MNxJointLimitSoftPairDesc()
		{
            // Zeroes both halves through NxJointLimitSoftDesc views, since each half has that
            // layout.
            NxJointLimitSoftPairDesc *v = (NxJointLimitSoftPairDesc*)Module1.@new(32u);
            NxJointLimitSoftDesc *v2;
            bool onrun = false;
            try
            {

                if (v != null)
                {

                    v2 = (NxJointLimitSoftDesc *)v;
                    v2->value = (float)0.0;
                    v2->restitution = (float)0.0;
                    v2->spring = (float)0.0;
                    v2->damping = (float)0.0;
                    // Offset 16 is the size of one soft limit, so this addresses the high half.
                    v2 =  (NxJointLimitSoftDesc *)((byte*)v + 16);
                    v2->value = (float)0.0;
                    v2->restitution = (float)0.0;
                    v2->spring = (float)0.0;
                    v2->damping = (float)0.0;
                    m_limitPairDesc = v;
                    onrun = true;
                }
                else
                    m_limitPairDesc = null;
            }
            finally
            {
                if (!onrun)
                    Module1.delete(v);
            }
            
		}
		/// <summary>
		/// Returns a fresh non-owning view of the low half. Writes through it change this pair's
		/// block, and it stays usable only while that block lives.
		/// </summary>
		public unsafe MNxJointLimitSoftDesc Low
		{

			get
			{
				return new MNxJointLimitSoftDesc((NxJointLimitSoftDesc*)this.m_limitPairDesc);
			}

		}
		/// <summary>
		/// Non-owning view of the high half, starting at byte 16.
		/// </summary>
		public unsafe MNxJointLimitSoftDesc High
		{

			get
			{
				return new MNxJointLimitSoftDesc((NxJointLimitSoftDesc*)((byte*)this.m_limitPairDesc + 16));
			}

		}
		public unsafe bool Valid
		{
			[return: MarshalAs(UnmanagedType.U1)]
			get
			{
				int t1;
                NxJointLimitSoftPairDesc *v;
                NxJointLimitSoftDesc *low;
                NxJointLimitSoftDesc *high;
                v = m_limitPairDesc;
                low = (NxJointLimitSoftDesc*)v;
                high = (NxJointLimitSoftDesc*)((byte*)v + 16);
				if ((low->restitution >= (float)0.0) && (low->restitution <= (float)1.0))
				{
				    // Both restitutions must be in 0 to 1, and the low value must not exceed the
				    // high value. For example, low 0.2 with high 0.5 passes, while low 0.6 with
				    // high 0.5 fails.
				    if ((high->restitution >= (float)0.0) && (high->restitution <= (float)1.0) && (low->value <= high->value))
						t1 = 1;
					else
						t1 = 0;
				}
				else
					t1 = 0;
				return (byte)t1 == 1;
			}

		}
		/// <summary>
		/// Resets both halves through temporary non-owning views, so the writes land in this pair's
		/// own block.
		/// </summary>
		public void SetToDefault()
		{
			this.Low.SetToDefault();
			this.High.SetToDefault();
		}
		private unsafe void FreeDescriptor ()
		{
			if (!needToDelete)
				return;
			Module1.delete(m_limitPairDesc);
		}
		~MNxJointLimitSoftPairDesc()
		{
			this.Dispose(false);
		}
		protected virtual void Dispose([MarshalAs(UnmanagedType.U1)]bool disposing)
		{
			if (!(disposing))
			{
                this.FreeDescriptor();
			}
		}
	}

	public partial class MNxJointLimitPairDesc
	{
		/// <summary>
		/// Two 12-byte hard limits back to back, low at offset 0 and high at offset 12, for 24
		/// bytes in all.
		/// </summary>
		internal unsafe NxJointLimitPairDesc* m_limitPairDesc;
		internal bool needToDelete = true;
		// wraps a description inside its owner's memory (a joint description): not freed here
		internal unsafe MNxJointLimitPairDesc(NxJointLimitPairDesc* desc)
		{
			m_limitPairDesc = desc;
			needToDelete = false;
		}
		public unsafe MNxJointLimitPairDesc()
		{
            // Each half gets value 0, restitution 0 and hardness 1; 12 is the size of one limit,
            // so the second view starts the high half.
            NxJointLimitPairDesc *v = (NxJointLimitPairDesc*)Module1.@new(24u);
            NxJointLimitDesc *v2;
            bool onrun = false;
            try
            {
                if (v != null)
                {

                    v2 = (NxJointLimitDesc *)v;
                    v2->value = (float)0.0;
                    v2->restitution = (float)0.0;
                    v2->hardness = (float)1.0;

                    v2 = (NxJointLimitDesc *)((byte*)v + 12);
                    v2->value = (float)0.0;
                    v2->restitution = (float)0.0;
                    v2->hardness = (float)1.0;

                    this.m_limitPairDesc = v;
                    onrun = true;
                }
                else
                    this.m_limitPairDesc = null;
            }
            finally
            {
                if (!onrun)
                    Module1.delete(v);
            }
            
		}
		/// <summary>
		/// Fresh non-owning view of the low half at offset 0; the view at offset 12 below is the
		/// high half.
		/// </summary>
		public unsafe MNxJointLimitDesc Low
		{

			get
			{
				return new MNxJointLimitDesc((NxJointLimitDesc*)this.m_limitPairDesc);
			}

		}
		public unsafe MNxJointLimitDesc High
		{

			get
			{
                return new MNxJointLimitDesc((NxJointLimitDesc*)((byte*)this.m_limitPairDesc + 12));
			}

		}
		public unsafe bool Valid
		{
			[return: MarshalAs(UnmanagedType.U1)]
			get
			{
                int t1;
                NxJointLimitPairDesc *v;
                NxJointLimitDesc *low;
                NxJointLimitDesc *high;
                v = this.m_limitPairDesc;
                low = (NxJointLimitDesc*)v;
                high = (NxJointLimitDesc*)((byte*)v + 12);

				if ((low->restitution >= (float)0.0) && 
                    (low->restitution <= (float)1.0) &&
                    (low->hardness >= (float)0.0) &&
                    (low->hardness <= (float)1.0))
				{
					// Each half needs restitution and hardness within 0 to 1, and low.value may
					// not exceed high.value. Low 0.3 with high 0.3 passes, because equal values
					// are allowed.
					if (high->restitution >= (float)0.0 && high->restitution <= (float)1.0 && high->hardness >= (float)0.0 && high->hardness <= (float)1.0 && low->value <= high->value)
						t1 = 1;
					else
						t1 = 0;
				}
				else
					t1 = 0;
				return (byte)t1 == 1;
			}

		}
		public void SetToDefault()
		{
			this.Low.SetToDefault();
			this.High.SetToDefault();
		}

		private unsafe void FreeDescriptor ()
		{
			if (!needToDelete)
				return;			
			Module1.delete(m_limitPairDesc);
		}
		~MNxJointLimitPairDesc()
		{
			this.Dispose(false);

		}
		protected virtual void Dispose([MarshalAs(UnmanagedType.U1)]bool disposing)
		{
			if (!(disposing))
			{
                this.FreeDescriptor();
			}
		}
	}

	/// <summary>
	/// Revolute joint over a 172-byte description. After the 108-byte common part come the limit
	/// pair at 108 (24 bytes), motor at 132 (12), spring at 144 (12), projection distance at 156,
	/// projection angle at 160, flags at 164 and projection mode at 168, ending at 172.
	/// </summary>
	public class MNxRevoluteJointDesc : MNxJointDesc
	{
		// NX_JOINT_REVOLUTE
		public unsafe MNxRevoluteJointDesc() : base(1, 172)
		{
			// The base zeroed the block, so these calls install the non-zero defaults: hardness 1
			// on both limit halves and velTarget float.MaxValue on the motor. The spring stays all
			// zero.
			this.Limit.SetToDefault();
			this.Motor.SetToDefault();
			this.ProjectionDistance = 1f;
			this.ProjectionAngle = 0.0872f;
		}

		/// <summary>
		/// Each read returns a fresh non-owning view at byte 108, so edits through it go straight
		/// into this joint's description.
		/// </summary>
		public unsafe MNxJointLimitPairDesc Limit
		{

			get
			{
                return new MNxJointLimitPairDesc((NxJointLimitPairDesc*)((byte*)this.m_jointDesc + 108));
			}

		}
		/// <summary>
		/// Motor view at byte 132, right after the 24-byte limit pair.
		/// </summary>
		public unsafe MNxMotorDesc Motor
		{

			get
			{
				return new MNxMotorDesc((NxMotorDesc*)((byte*)this.m_jointDesc + 132));
			}

		}
		/// <summary>
		/// Spring view at byte 144, right after the 12-byte motor.
		/// </summary>
		public unsafe MNxSpringDesc Spring
		{

			get
			{
				return new MNxSpringDesc((NxSpringDesc*)((byte*)this.m_jointDesc + 144));
			}

		}
		/// <summary>
		/// Moves the float through its raw bits at byte 156 with no numeric conversion, so the
		/// value read back equals the value written.
		/// </summary>
		public unsafe float ProjectionDistance
		{

			get
			{
				uint t1;
				t1 = *(uint*)((byte*)this.m_jointDesc + 156);
				return *(float*)&t1;
			}

			set
			{
				uint t1;
				t1 = *(uint*)&value;
                *(uint*)((byte*)m_jointDesc + 156) = t1;
			}

		}
		public unsafe float ProjectionAngle
		{

			get
			{
                uint t1;
                t1 = *(uint*)((byte*)this.m_jointDesc + 160);
                return *(float*)&t1;
			}

			set
			{
                uint t1;
                t1 = *(uint*)&value;
                *(uint*)((byte*)this.m_jointDesc + 160) = t1;
			}

		}
		/// <summary>
		/// Revolute-specific flags at byte 164. This hides the base Flags, which addresses the
		/// common jointFlags instead.
		/// </summary>
		public unsafe uint Flags
		{

			get
			{
                return *(uint*)((byte*)this.m_jointDesc + 164);
			}

			set
			{
                *(uint*)((byte*)this.m_jointDesc + 164) = value;
			}

		}
		/// <summary>
		/// Stored as a 32-bit integer at byte 168, so any integer written through a cast comes back
		/// unchanged as the enum.
		/// </summary>
		public unsafe MNxJointProjectionMode ProjectionMode
		{

			get
			{
				return (MNxJointProjectionMode)(*(uint*)((byte*)this.m_jointDesc + 168));
			}

			set
            {
                *(uint*)((byte*)this.m_jointDesc + 168) = (uint)value;
			}

		}
	}

	/// <summary>
	/// Spherical joint over a 204-byte description. After the common part come the swing axis at
	/// 108, projection distance at 120, twist limit pair at 124, swing limit at 148, three springs
	/// at 160, 172 and 184, flags at 196 and projection mode at 200. The constructor writes 1 at
	/// byte 116, the swing axis z, so from the zeroed block the axis starts as (0, 0, 1).
	/// </summary>
	public class MNxSphericalJointDesc : MNxJointDesc
	{
		// NX_JOINT_SPHERICAL
		public unsafe MNxSphericalJointDesc() : base(3, 204)
		{
			*(float*)((byte*)m_jointDesc + 116) = 1f;
			this.ProjectionDistance = 1f;
			// Puts hardness 1 into both twist halves and the swing limit; everything else keeps
			// the zeroes from the base constructor.
			this.TwistLimit.SetToDefault();
			this.SwingLimit.SetToDefault();
		}
		/// <summary>
		/// Write-only. Copies x, y and z from the MVector into bytes 108, 112 and 116.
		/// </summary>
		public unsafe MVector SwingAxis
		{


			set
			{
				float *b;
				b = (float*)value.m_vector;
                NxVec3* v;
                v = (NxVec3*)((byte*)m_jointDesc + 108);
                v->x = *b;
                v->y = *(b + 1);
                v->z = *(b + 2);
			}

		}
		/// <summary>
		/// Raw float bits at byte 120, just past the 12-byte swing axis.
		/// </summary>
		public unsafe float ProjectionDistance
		{

			get
			{
                uint t1;
                t1 = *(uint *)((byte*)this.m_jointDesc + 120);
                return *(float*)&t1;
			}

            set
            {
                uint t1;
                t1 = *(uint *) & value;
                *(uint*)((byte*)this.m_jointDesc + 120) = t1;
            }


		}
		/// <summary>
		/// Non-owning view of the twist limits, low at byte 124 and high at 136.
		/// </summary>
		public unsafe MNxJointLimitPairDesc TwistLimit
		{

			get
			{
                return new MNxJointLimitPairDesc((NxJointLimitPairDesc*)((byte*)this.m_jointDesc + 124));
			}

		}
		/// <summary>
		/// Single swing limit at byte 148, right after the 24-byte twist pair.
		/// </summary>
		public unsafe MNxJointLimitDesc SwingLimit
		{

			get
			{
                return new MNxJointLimitDesc((NxJointLimitDesc*)((byte*)this.m_jointDesc + 148));
			}

		}
		/// <summary>
		/// The three spring views sit 12 bytes apart at 160, 172 and 184. The constructor does not
		/// reset them, so all start at zero from the base memset.
		/// </summary>
		public unsafe MNxSpringDesc TwistSpring
		{

			get
			{
                return new MNxSpringDesc((NxSpringDesc*)((byte*)this.m_jointDesc + 160));
			}

		}
		public unsafe MNxSpringDesc SwingSpring
		{

			get
			{
                return new MNxSpringDesc((NxSpringDesc*)((byte*)this.m_jointDesc + 172));
			}

		}
		public unsafe MNxSpringDesc JointSpring
		{

			get
			{
                return new MNxSpringDesc((NxSpringDesc*)((byte*)this.m_jointDesc + 184));
			}

		}
		/// <summary>
		/// Spherical flags at byte 196; they hide the base Flags just as in the revolute kind.
		/// </summary>
		public unsafe uint Flags
		{

			get
			{
                return *(uint*)((byte*)this.m_jointDesc + 196);
			}

            set
            {
                uint* v;
                v = (uint*)((byte*)m_jointDesc + 196);
                *v = value;
            }

		}
		/// <summary>
		/// Projection mode stored as uint at byte 200, the last field of the 204-byte block.
		/// </summary>
		public unsafe MNxJointProjectionMode ProjectionMode
		{

			get
			{
                return (MNxJointProjectionMode)(*(uint*)((byte*)this.m_jointDesc + 200));

			}

			set
			{
                *(uint*)((byte*)this.m_jointDesc + 200) = (uint)value;
			}

		}
	}
}
