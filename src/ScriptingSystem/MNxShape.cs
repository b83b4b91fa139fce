/*
 * Wraps a native shape pointer and exposes one 32-bit user value stored four bytes into it.
 */
using Math = System.Math;
using Microsoft.VisualC;
using System;
using System.Runtime.CompilerServices;
using System.Runtime.Versioning;

namespace ScriptingSystem
{
    public class MNxShape
    {
        internal unsafe NxShape* m_shape;
        /// <summary>
        /// Leaves m_shape null, so UserData must not be used until a pointer is set.
        /// </summary>
        internal MNxShape()
        {
        }
        internal unsafe MNxShape(NxShape* shape)
        {
            m_shape = shape;
        }
        public unsafe int UserData
        {
            get
            {
                return *((int*)((byte*) m_shape + 4));
            }
            set
            {
                *((int*)((byte*) m_shape + 4)) = value;
            }
        }
    }
}
