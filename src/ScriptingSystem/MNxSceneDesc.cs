/*
 * Owns a native scene description in unmanaged memory: the constructor allocates and defaults it,
 * the properties read and write its fields in place, and Dispose frees it. Enum-typed properties
 * cast between managed enums and the native int fields, and Gravity hands out a vector wrapper
 * built from the native field's address. The description must not be touched after Dispose,
 * because every member dereferences the freed pointer.
 */
using System;
using System.Runtime.InteropServices;

namespace ScriptingSystem
{
    public class MNxSceneDesc : IDisposable
    {
        internal unsafe NxSceneDesc* sceneDesc;

        public unsafe MNxSceneDesc()
        {
            // The allocation is uninitialised until setToDefault runs on the next line.
            sceneDesc = (NxSceneDesc*)Marshal.AllocHGlobal(sizeof(NxSceneDesc));
            sceneDesc->setToDefault();
        }

        private unsafe void FreeSceneDesc()
        {
            Marshal.FreeHGlobal((IntPtr)sceneDesc);
        }


        public unsafe MVector Gravity
        {
            get
            {
                // The address of the native gravity field is reinterpreted as a Vector pointer, so
                // the wrapper refers to this description's memory and depends on the two layouts
                // matching.
                return new MVector((Vector*)&sceneDesc->gravity);
            }
        }

        public unsafe float maxTimestep
        {
            get { return sceneDesc->maxTimestep; }
            set { sceneDesc->maxTimestep = value; }
        }
        public unsafe uint maxIter
        {
            get { return sceneDesc->maxIter; }
            set { sceneDesc->maxIter = value; }
        }
        public unsafe MNxTimeStepMethod timeStepMethod
        {
            // Casts are unchecked in both directions, so any int round-trips even without a
            // matching enum member.
            get { return (MNxTimeStepMethod)sceneDesc->timeStepMethod; }
            set { sceneDesc->timeStepMethod = (int)value; }
        }
        public unsafe MNxSimulationType simType
        {
            get { return (MNxSimulationType)sceneDesc->simType; }
            set { sceneDesc->simType = (int)value; }
        }
        public unsafe MNxHwSceneType hwSceneType
        {
            get { return (MNxHwSceneType)sceneDesc->hwSceneType; }
            set { sceneDesc->hwSceneType = (int)value; }
        }
        public unsafe MNxHwPipelineSpec pipelineSpec
        {
            get { return (MNxHwPipelineSpec)sceneDesc->pipelineSpec; }
            set { sceneDesc->pipelineSpec = (int)value; }
        }

        public unsafe bool groundPlane
        {
            get { return sceneDesc->groundPlane; }
            set { sceneDesc->groundPlane = value; }
        }
        public unsafe bool boundsPlanes
        {
            get { return sceneDesc->boundsPlanes; }
            set { sceneDesc->boundsPlanes = value; }
        }
        public unsafe uint flags
        {
            get { return sceneDesc->flags; }
            set { sceneDesc->flags = value; }
        }
        public unsafe uint internalThreadCount
        {
            get { return sceneDesc->internalThreadCount; }
            set { sceneDesc->internalThreadCount = value; }
        }
        public unsafe uint backgroundThreadCount
        {
            get { return sceneDesc->backgroundThreadCount; }
            set { sceneDesc->backgroundThreadCount = value; }
        }
        public unsafe uint threadMask
        {
            get { return sceneDesc->threadMask; }
            set { sceneDesc->threadMask = value; }
        }
        public unsafe uint backgroundThreadMask
        {
            get { return sceneDesc->backgroundThreadMask; }
            set { sceneDesc->backgroundThreadMask = value; }
        }

        public unsafe void setToDefault() { sceneDesc->setToDefault(); }
        /// <summary>
        /// Delegates to the native validity check on the current field values.
        /// </summary>
        public unsafe bool isValid() { return sceneDesc->isValid(); }

        protected virtual unsafe void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Only the explicit Dispose path frees the block; with no finalizer in this class,
                // an undisposed description keeps its memory.
                Marshal.FreeHGlobal((IntPtr)sceneDesc);
            }
        }
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }
}
