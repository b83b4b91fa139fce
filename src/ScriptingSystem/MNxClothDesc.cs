/*
 * Builds a native cloth description in unmanaged memory for scripts to fill in: the constructor
 * allocates the struct and resets it to defaults, the properties read and write its fields in
 * place, and the finalizer frees the block. Pose and external acceleration are write-only and
 * convert the managed matrix and vector types into the native layouts by copying floats. The block
 * belongs to this object alone and is released only on the finalizer path.
 */
using System;
using System.Runtime.InteropServices;

namespace ScriptingSystem
{
    public class MNxClothDesc
    {
        internal unsafe NxClothDesc* m_clothDesc;

        private unsafe void FreeClothDesc()
        {
            NxClothDesc* clothDesc = m_clothDesc;
            if (clothDesc != null)
            {
                Marshal.FreeHGlobal((IntPtr)clothDesc);
            }
        }

        public unsafe MNxClothDesc()
        {
            // AllocHGlobal leaves the memory uninitialised, so setToDefault must run before any
            // field is read.
            m_clothDesc = (NxClothDesc*)Marshal.AllocHGlobal(sizeof(NxClothDesc));
            m_clothDesc->setToDefault();
        }

        public unsafe MMatrix GlobalPose
        {
            set
            {
                // The source is read as 16 floats and the destination as 12: the first nine
                // destination values take the source's upper-left 3x3 column by column, e.g.
                // pose[1] = floats[4], and the last three take source elements 12 to 14.
                float* floats = (float *)value.m_matrix;
                float* pose = (float*)&m_clothDesc->globalPose;
                pose[0] = floats[0];
                pose[1] = floats[4];
                pose[2] = floats[8];
                pose[3] = floats[1];
                pose[4] = floats[5];
                pose[5] = floats[9];
                pose[6] = floats[2];
                pose[7] = floats[6];
                pose[8] = floats[10];
                pose[9] = floats[12];
                pose[10] = floats[13];
                pose[11] = floats[14];
            }
        }

        public unsafe float thickness
        {
            get { return m_clothDesc->thickness; }
            set { m_clothDesc->thickness = value; }
        }
        public unsafe float density
        {
            get { return m_clothDesc->density; }
            set { m_clothDesc->density = value; }
        }
        public unsafe float bendingStiffness
        {
            get { return m_clothDesc->bendingStiffness; }
            set { m_clothDesc->bendingStiffness = value; }
        }
        public unsafe float sleepLinearVelocity
        {
            get { return m_clothDesc->sleepLinearVelocity; }
            set { m_clothDesc->sleepLinearVelocity = value; }
        }
        public unsafe float stretchingStiffness
        {
            get { return m_clothDesc->stretchingStiffness; }
            set { m_clothDesc->stretchingStiffness = value; }
        }
        public unsafe float dampingCoefficient
        {
            get { return m_clothDesc->dampingCoefficient; }
            set { m_clothDesc->dampingCoefficient = value; }
        }
        public unsafe float friction
        {
            get { return m_clothDesc->friction; }
            set { m_clothDesc->friction = value; }
        }
        public unsafe float pressure
        {
            get { return m_clothDesc->pressure; }
            set { m_clothDesc->pressure = value; }
        }
        public unsafe float tearFactor
        {
            get { return m_clothDesc->tearFactor; }
            set { m_clothDesc->tearFactor = value; }
        }
        public unsafe float collisionResponseCoefficient
        {
            get { return m_clothDesc->collisionResponseCoefficient; }
            set { m_clothDesc->collisionResponseCoefficient = value; }
        }
        public unsafe float attachmentResponseCoefficient
        {
            get { return m_clothDesc->attachmentResponseCoefficient; }
            set { m_clothDesc->attachmentResponseCoefficient = value; }
        }
        public unsafe int solverIterations
        {
            get { return m_clothDesc->solverIterations; }
            set { m_clothDesc->solverIterations = value; }
        }

        public unsafe MVector externalAcceleration
        {
            set
            {
                // Only the first three floats of the vector are copied; any further component is
                // ignored.
                NxVec3 newVector = new NxVec3();
                float* floats = (float*)value.m_vector;
                newVector.x = floats[0];
                newVector.y = floats[1];
                newVector.z = floats[2];

                m_clothDesc->externalAcceleration = newVector;
            }
        }

        /// <summary>
        /// Raw bit field passed through unchanged; no flag values are checked here.
        /// </summary>
        public unsafe uint Flags
        {
            get { return m_clothDesc->flags; }
            set { m_clothDesc->flags = value; }
        }

        public unsafe void SetToDefault()
        {
            m_clothDesc->setToDefault();
        }

        /// <summary>
        /// Runs on the finalizer thread and is the only caller of Dispose here, passing false so
        /// the native block is freed.
        /// </summary>
        ~MNxClothDesc()
        {
            Dispose(false);
        }

        protected virtual unsafe void Dispose(bool disposing)
        {
            // Frees only when disposing is false, i.e. from the finalizer; a call with true leaves
            // the block allocated.
            if (!disposing)
            {
                FreeClothDesc();
            }
        }
    }
}
