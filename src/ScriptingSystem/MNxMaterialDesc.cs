/*
 * Wraps a 48-byte native material descriptor. The public constructor allocates the block, fills it
 * with defaults and owns it, while the internal constructor wraps a block supplied by other code
 * and never frees it. Properties read and write floats and ints at fixed byte offsets. Valid
 * checks the current contents against range rules, and SetToDefault rewrites the constructor's
 * defaults. Freeing goes through Dispose, which consults needToDelete.
 */
using System;
using System.Runtime.InteropServices;

namespace ScriptingSystem
{
    /// <summary>
    ///<b>Platform:<br/></b>
    ///<i>Windows: </i>Yes <i>Linux: </i>Yes <i>Xbox: </i>Yes <i>PlayStation 2: </i>Yes <i>Playstation 3: </i>Yes <i>Mac: </i>No<br/><br/> <p>@ref SMain "Back to Contents"</p><p><b>See Also: </b>NxMaterial</p>
    /// <hr/><br/>Descriptor for a <see cref="MNxMaterial">material</see>.<br/><br/>
    /// </summary>
    public class MNxMaterialDesc
    {
        internal unsafe NxMaterialDesc* m_material;
        /// <summary>
        /// True only when this object allocated m_material; ReleaseNative deletes the block only in
        /// that case.
        /// </summary>
        internal bool needToDelete;
        /// <summary>
        /// Default Constructor
        /// </summary>
        public unsafe MNxMaterialDesc()
        {
            // Layout of the 0x30 bytes: five floats at offsets 0 to 16, then the anisotropy
            // direction as three floats at 20, 24 and 28 (default 1, 0, 0), then four ints at
            // 0x20, 0x24, 0x28 and 0x2c, the last with no property.
            m_material = (NxMaterialDesc*)Module1.@new(0x30);
            *((float*)m_material) = 0f;
            *((float*)((byte*)m_material + 4)) = 0f;
            *((float*)((byte*)m_material + 8)) = 0f;
            *((float*)((byte*)m_material + 12)) = 0f;
            *((float*)((byte*)m_material + 16)) = 0f;
            *((float*)((byte*)m_material + 20)) = 1f;
            *((float*)((byte*)m_material + 20 + 4)) = 0f;
            *((float*)((byte*)m_material + 20 + 8)) = 0f;
            *((int*)((byte*)m_material + 0x20)) = 0;
            *((int*)((byte*)m_material + 0x24)) = 0;
            *((int*)((byte*)m_material + 40)) = 0;
            *((int*)((byte*)m_material + 0x2c)) = 0;
            needToDelete = true;
        }
        internal unsafe MNxMaterialDesc(NxMaterialDesc* materialDesc)
        {
            m_material = materialDesc;
            // The block belongs to the caller, so this wrapper must not delete it.
            needToDelete = false;
        }
        private unsafe void ReleaseNative()
        {
            if (needToDelete)
            {
                Module1.delete(m_material);
            }
        }
        public unsafe float DynamicFriction
        {
            get { return *((float*)m_material); }
            set { *((float*)m_material) = value; }
        }
        public unsafe float StaticFriction
        {
            get { return *((float*)((byte*)m_material + 4)); }
            set { *((float*)((byte*)m_material + 4)) = value; }
        }
        public unsafe float Restitution
        {
            get { return *((float*)((byte*)m_material + 8)); }
            set { *((float*)((byte*)m_material + 8)) = value; }
        }
        public unsafe float DynamicFrictionV
        {
            get { return *((float*)((byte*)m_material + 12)); }
            set { *((float*)((byte*)m_material + 12)) = value; }
        }
        public unsafe float StaticFrictionV
        {
            get { return *((float*)((byte*)m_material + 16)); }
            set { *((float*)((byte*)m_material + 16)) = value; }
        }
        /// <summary>
        /// This property is write-only. Its setter copies the three floats out of value into
        /// offsets 20, 24 and 28. Valid checks this direction only when the anisotropic flag is
        /// set.
        /// </summary>
        public unsafe MVector DirOfAnisotropy
        {
            set
            {
                float* vector = (float*)value.m_vector;
                float* direction = (float*)((byte*)m_material + 20);
                *(direction) = *(vector);
                *(direction + 1) = *(vector + 1);
                *(direction + 2) = *(vector + 2);
            }
        }
        public unsafe MNxMaterialFlag Flags
        {
            get { return (MNxMaterialFlag)(*((int*)((byte*)m_material + 0x20))); }
            set { *((int*)((byte*)m_material + 0x20)) = (int)value; }
        }
        public unsafe MNxCombineMode FrictionCombineMode
        {
            get { return (MNxCombineMode)(*((int*)((byte*)m_material + 0x24))); }
            set { *((int*)((byte*)m_material + 0x24)) = (int)value; }
        }
        public unsafe MNxCombineMode RestitutionCombineMode
        {
            get { return (MNxCombineMode)(*((int*)((byte*)m_material + 40))); }
            set { *((int*)((byte*)m_material + 40)) = (int)value; }
        }
        /// <summary>
        /// returns true if the current settings are valid
        /// </summary>
        public unsafe bool Valid
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get
            {
                // Rejects dynamic friction outside 0 to 1, negative static friction, and
                // restitution outside 0 to 1. The direction and the two V frictions are checked
                // only under the anisotropic flag. Last, both combine modes must be below
                // NX_CM_N_VALUES.
                NxMaterialDesc* d = m_material;
                float a = *((float*)d);
                if ((a < 0f) || (a > 1f))
                {
                    return false;
                }
                if (*((float*)((byte*)d + 4)) < 0f)
                {
                    return false;
                }
                if ((*((float*)((byte*)d + 8)) < 0f) || (*((float*)((byte*)d + 8)) > 1f))
                {
                    return false;
                }
                if ((*((int*)((byte*)d + 0x20)) & (int)MNxMaterialFlag.NX_MF_ANISOTROPIC) != 0)
                {
                    double x = *((float*)((byte*)d + 20));
                    double y = *((float*)((byte*)d + 20 + 4));
                    double z = *((float*)((byte*)d + 20 + 8));
                    // The direction only needs to be about unit length: a squared length from 0.98
                    // to 1.03 passes. For example, (0.6, 0.8, 0) gives 1.0 and passes, while (1,
                    // 1, 0) gives 2.0 and fails. The sum is formed in double before the cast to
                    // float.
                    float lengthSquared = (float)((x * x) + (y * y) + (z * z));
                    if ((lengthSquared < 0.98f) || (lengthSquared > 1.03f))
                    {
                        return false;
                    }
                    if ((*((float*)((byte*)d + 12)) < 0f) || (*((float*)((byte*)d + 12)) > 1f))
                    {
                        return false;
                    }
                    if (*((float*)((byte*)d + 16)) < 0f)
                    {
                        return false;
                    }
                }
                return (*((int*)((byte*)d + 0x24)) < (int)MNxCombineMode.NX_CM_N_VALUES) && (*((int*)((byte*)d + 40)) < (int)MNxCombineMode.NX_CM_N_VALUES);
            }
        }
        /// <summary>
        /// sets the descriptor to default
        /// </summary>
        public unsafe void SetToDefault()
        {
            // Writes the same values as the public constructor, so the two lists must change
            // together to keep one set of defaults. needToDelete is untouched, so ownership is
            // kept.
            NxMaterialDesc* d = m_material;
            *((float*)d) = 0f;
            *((float*)((byte*)d + 4)) = 0f;
            *((float*)((byte*)d + 8)) = 0f;
            *((float*)((byte*)d + 12)) = 0f;
            *((float*)((byte*)d + 16)) = 0f;
            *((float*)((byte*)d + 20)) = 1f;
            *((float*)((byte*)d + 20 + 4)) = 0f;
            *((float*)((byte*)d + 20 + 8)) = 0f;
            *((int*)((byte*)d + 0x20)) = 0;
            *((int*)((byte*)d + 0x24)) = 0;
            *((int*)((byte*)d + 40)) = 0;
            *((int*)((byte*)d + 0x2c)) = 0;
        }
        /// <summary>
        /// Calls ReleaseNative only when disposing is false, and that deletes only an owned block.
        /// </summary>
        protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            if (disposing == false)
            {
                ReleaseNative();
            }
        }
    }
}
