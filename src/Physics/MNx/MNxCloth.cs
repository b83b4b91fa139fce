/*
 * Wraps one native cloth object that the constructor creates and that every method passes to a
 * static NovodexCloth function. The setup calls, CreateCloth and CreateGenericCloth, take a cloth
 * descriptor and optionally a scene, and the overloads without a scene pass null in its place.
 * GenerateClothMesh, UpdateClothMesh and RenderClothMesh then act on that same native cloth.
 * Dispose(true) destroys the native cloth, and the class declares no finalizer, so a cloth that is
 * never disposed is not destroyed by this class.
 */
using System;
using System.Runtime.InteropServices;

namespace ScriptingSystem
{
    public class MNxCloth : IDisposable
    {
        // Link to NovodexCloth
        internal unsafe NovodexCloth* novodexCloth;

        public unsafe MNxCloth()
        {
            // The native cloth exists from construction on, before any setup call gives it a model
            // or a size.
            novodexCloth = NovodexCloth.CreateNovodexCloth();
        }

        private unsafe void Destructor()
        {
            NovodexCloth.DestroyNovodexCloth(novodexCloth);
        }

        public unsafe void AttatchToShape(MNxShape shapeIn)
        {
            NovodexCloth.AttatchToShape(novodexCloth, shapeIn.m_shape);
        }
        
        public unsafe void AttatchToShapes()
        {
            NovodexCloth.AttatchToShapes(novodexCloth);
        }

        public unsafe void SetCollisions([MarshalAs(UnmanagedType.U1)] bool enable)
        {
            NovodexCloth.SetCollisions(novodexCloth, enable);
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public unsafe bool IsActive()
        {
            return NovodexCloth.IsActive(novodexCloth);
        }

        public unsafe void AddAccelerationToCloth( MVector accelIn)
        {
            // The vector is dereferenced, so the native call receives the vector's value rather
            // than a pointer to it.
            NovodexCloth.AddAccelerationToCloth(novodexCloth, *accelIn.m_vector);
        }

        public unsafe void AddWorldForceToVertex( MVector forceIn, uint VertexID )
        {
            // The force is passed by value, like the acceleration above, and VertexID selects
            // which cloth vertex receives it.
            NovodexCloth.AddWorldForceToVertex(novodexCloth, *forceIn.m_vector, VertexID);
        }

        public unsafe void CreateCloth( MModel ModelIn, MNxClothDesc clothDesc  ,MNxScene scene)
        {
            NovodexCloth.SetupClothFromMModel(novodexCloth, ModelIn.m_model, clothDesc.m_clothDesc, scene.m_scene);
        }

        public unsafe void CreateCloth(MModel ModelIn, MNxClothDesc clothDesc)
        {
            // Same setup as the overload above, but with a null scene.
            NovodexCloth.SetupClothFromMModel(novodexCloth, ModelIn.m_model, clothDesc.m_clothDesc, null);
        }

        public unsafe void CreateGenericCloth(float w, float h, float d, MNxClothDesc clothDesc, MNxScene scene)
        {
            NovodexCloth.SetupClothGeneric(novodexCloth, w, h, d, clothDesc.m_clothDesc, scene.m_scene);
        }

        public unsafe void CreateGenericCloth(float w, float h, float d, MNxClothDesc clothDesc)
        {
            // Generic setup from width, height and depth with a null scene, mirroring the
            // scene-less CreateCloth.
            NovodexCloth.SetupClothGeneric(novodexCloth, w, h, d, clothDesc.m_clothDesc, null);
        }

        public unsafe void CleanUp()
        {
            NovodexCloth.CleanUpClothData(novodexCloth);
        }

        public unsafe void GenerateClothMesh(MMaterial matIn)
        {
            NovodexCloth.GenerateClothMesh(novodexCloth, matIn.m_material);
        }

        public unsafe void UpdateClothMesh(uint flags, MCamera camIn, MVector ClothLocation)
        {
            // Unlike the force and acceleration calls, ClothLocation is passed as its native
            // pointer, not dereferenced.
            NovodexCloth.UpdateClothMesh(novodexCloth, flags, camIn.m_camera, ClothLocation.m_vector);
        }

        public unsafe void SetMModel(MModel ModelIn)
        {
            NovodexCloth.SetModel(novodexCloth, ModelIn.m_model);
        }

        public unsafe void RenderClothMesh()
        {
            NovodexCloth.RenderClothMesh(novodexCloth);
        }

        /// <summary>
        /// Reads and writes the distance field directly inside the native cloth, so a new value
        /// takes effect with no separate setter call.
        /// </summary>
        public unsafe float MaxClothPhysicsDistance
        {
            get
            {
                return novodexCloth->m_MaxEffectDistance;
            }
            set
            {
                novodexCloth->m_MaxEffectDistance = value;
            }
        }


        /// <summary>
        /// Only the disposing path destroys the native cloth, and the handle is left unchanged
        /// afterwards.
        /// </summary>
        protected virtual unsafe void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            if (disposing)
            {
                NovodexCloth.DestroyNovodexCloth(novodexCloth);
            }
        }

        public void Dispose()
        {
            Dispose(true);
            // The class declares no finalizer, but this keeps any finalizer from a subclass from
            // running after an explicit Dispose.
            GC.SuppressFinalize(this);
        }

    }

}
