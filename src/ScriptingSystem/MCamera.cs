/*
 * Wraps a native camera so scripts can read and write its location, direction, velocity and clip
 * settings, and ask whether a box is in its frustum. The public constructor allocates and creates
 * the native camera and owns it, while the internal one wraps a camera owned elsewhere. Location,
 * Direction and Velocity are MVector wrappers pointing into the camera's own fields, so edits made
 * through them change the camera directly. Dispose and the finalizer both go through CleanUp,
 * which frees only an owned camera and runs at most once.
 */
using System;
using static ScriptingSystem.NativeMethods;

namespace ScriptingSystem
{
    public class MCamera : IDisposable
    {
        /// <summary>
        /// Native camera, which is set to null once an owned camera has been cleaned up.
        /// </summary>
        internal unsafe Camera *m_camera;
        internal MVector m_location;
        internal MVector m_direction;
        internal MVector m_velocity;
        /// <summary>
        /// True only when this wrapper allocated the camera and must release and free it.
        /// </summary>
        internal bool needToDelete;
        internal bool disposed;

        /// <summary>
        /// Allocates raw storage of sizeof(Camera), lets Camera_Create initialise it, and passes
        /// this camera to each MVector it builds over the camera's fields.
        /// </summary>
        public unsafe MCamera() {
            needToDelete = true;
            m_camera = Camera_Create((Camera*)OperatorNew((uint)sizeof(Camera)));
            m_location = new MVector(&(m_camera->m_CameraNode), this);
            m_direction = new MVector(&(m_camera->Direction), this);
            m_velocity = new MVector(&(m_camera->m_velocity), this);
        }

        /// <summary>
        /// Wraps an existing camera without taking ownership, so CleanUp leaves the native camera
        /// alone.
        /// </summary>
        internal unsafe MCamera(Camera *camera) {
            needToDelete = false;
            m_camera = camera;
            m_location = new MVector(&(camera->m_CameraNode));
            m_direction = new MVector(&(m_camera->Direction));
            m_velocity = new MVector(&(m_camera->m_velocity));
        }
        /// <summary>
        /// Releases the native camera and frees its storage, then nulls the pointer held by each
        /// vector wrapper so none of them keeps pointing at freed memory. The disposed check is
        /// what stops a second Dispose from freeing twice.
        /// </summary>
        protected unsafe virtual void CleanUp(bool disposing) {
            if (!disposed) {
                if (needToDelete) {
                    Camera *camera = m_camera;
                    if (camera != null) {
                        Camera_Release(camera);
                        OperatorDelete(camera);
                        m_camera = null;
                        m_location.m_vector = null;
                        m_direction.m_vector = null;
                        m_velocity.m_vector = null;
                    }
                }
            }
        }

        public MVector Location {
            get { return m_location; }
        }

        public MVector Direction {
            get { return m_direction; }
        }

        public MVector Velocity {
            get { return m_velocity; }
        }

        public unsafe float NearClip {
            get { return m_camera->m_NearClip; }
            set { m_camera->m_NearClip = value; }
        }

        public unsafe float FarClip {
            get { return m_camera->m_FarClip; }
            set { m_camera->m_FarClip = value; }
        }

        public unsafe float Fov {
            get { return m_camera->m_Fov; }
            set { m_camera->m_Fov = value; }
        }

        public unsafe void CreateClipPlanes() {
            Camera_CreateClipPlanes(m_camera);
        }
        public unsafe void Update() {
            Camera_Update(m_camera);
        }

        /// <summary>
        /// Converts the native integer result to bool, so any non-zero value counts as inside.
        /// </summary>
        public unsafe bool IsInFrustum(MBBox bbox) {
            return Camera_IsInFrustum(m_camera, bbox.m_bbox, false, false) != 0;
        }

        ~MCamera() {
            Dispose(false);
        }

        /// <summary>
        /// Both branches clean up the same way, and disposed is set afterwards so later calls skip
        /// CleanUp.
        /// </summary>
        protected virtual void Dispose(bool disposing) {
            if (disposing) {
                // Release managed resources

                CleanUp(true);
                disposed = true;
            } else {
                // Release unmanaged resources. If disposing is false,
                // only the following code is executed.
                CleanUp(false);
                disposed = true;
            }
        }
        public void Dispose() {
            // Dispose of the resources.
            Dispose(true);

            // Take yourself off the Finalization queue
            // to prevent finalization code from executing a second time.
            GC.SuppressFinalize(this);
        }
    }
}
