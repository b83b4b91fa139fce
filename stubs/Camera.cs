// Stand-in for the Reality engine's cameras: the Camera object (location, direction, velocity, clip
// distances, FOV, view matrix and frustum planes), the CameraHandler that sets or moves the current
// camera to a view over time, and the renderer's canvas (MC_Get: the screen size).
using System;
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Explicit, Size = 208)]
public unsafe partial struct Camera
{
    // one datum under the names MCamera (m_CameraNode, Direction) and the handler (position, direction) use
    [FieldOffset(0)] public Vector m_CameraNode;
    [FieldOffset(0)] public Vector position;
    [FieldOffset(12)] public Vector Direction;
    [FieldOffset(12)] public Vector direction;
    [FieldOffset(24)] public Vector m_velocity;
    [FieldOffset(36)] public float m_NearClip;
    [FieldOffset(40)] public float m_FarClip;
    [FieldOffset(44)] public float m_Fov;
    [FieldOffset(48)] public Matrix m_View;
    // six planes (a, b, c, d), inside where a*x + b*y + c*z + d >= 0: near, far, left, right, top, bottom
    [FieldOffset(112)] public fixed float m_ClipPlanes[24];
}

[StructLayout(LayoutKind.Explicit, Size = 160)]
public unsafe partial struct CameraHandler
{
    [FieldOffset(0)] public Camera* m_Current;
    [FieldOffset(8)] public Vector m_FromLocation;
    [FieldOffset(20)] public Vector m_FromDirection;
    [FieldOffset(32)] public float m_FromFov;
    [FieldOffset(36)] public float m_FromRoll;
    [FieldOffset(40)] public Vector m_DestLocation;
    [FieldOffset(52)] public Vector m_DestDirection;
    [FieldOffset(64)] public float m_DestFov;
    [FieldOffset(68)] public float m_DestRoll;
    [FieldOffset(72)] public Vector m_Location;
    [FieldOffset(84)] public Vector m_Direction;
    [FieldOffset(96)] public float m_Fov;
    [FieldOffset(100)] public float m_Roll;
    [FieldOffset(104)] public float m_MoveTime;
    [FieldOffset(108)] public float m_Elapsed;
    [FieldOffset(112)] public bool m_Moving;
}

// The renderer's canvas
[StructLayout(LayoutKind.Sequential)]
public struct Canvas
{
    public int screenWidth;
    public int screenHeight;
}

namespace ScriptingSystem
{
    public static unsafe partial class NativeMethods
    {
        static int s_liveCameras;
        static CameraHandler* s_cameraHandler;
        static Canvas* s_canvas;

        public static int LiveCameras { get { return s_liveCameras; } }

        public static Camera* Camera_Create(Camera* camera)
        {
            camera->Direction = new Vector(0f, 0f, 1f);
            camera->m_NearClip = 1f;
            camera->m_FarClip = 10000f;
            camera->m_Fov = 90f;
            Camera_Update(camera);
            s_liveCameras++;
            return camera;
        }

        public static void Camera_Release(Camera* camera)
        {
            s_liveCameras--;
        }

        // The view matrix from location and direction, then the frustum planes
        public static void Camera_Update(Camera* camera)
        {
            Vector at, up = new Vector(0f, 1f, 0f);
            Module1.VectorAdd(&camera->m_CameraNode, &at, &camera->Direction);
            if (Math.Abs(camera->Direction.y) > 0.99f * Module1.VectorLength(&camera->Direction))
                up = new Vector(0f, 0f, 1f);
            Module1.D3DXMatrixLookAtLH((D3DXMATRIX*)&camera->m_View, (D3DXVECTOR3*)&camera->m_CameraNode, (D3DXVECTOR3*)&at, (D3DXVECTOR3*)&up);
            Camera_CreateClipPlanes(camera);
        }

        // Planes of the view frustum (Fov is the vertical angle in degrees, aspect from the canvas)
        public static void Camera_CreateClipPlanes(Camera* camera)
        {
            float* v = (float*)&camera->m_View;
            Vector right = new Vector(v[0], v[4], v[8]), up = new Vector(v[1], v[5], v[9]), dir = new Vector(v[2], v[6], v[10]);
            float half = camera->m_Fov * 0.5f * 0.0174532925f;
            float halfH = (float)Math.Atan(Math.Tan(half) * MC_Get()->screenWidth / MC_Get()->screenHeight);
            Vector* n = stackalloc Vector[6];
            n[0] = dir;
            n[1] = new Vector(-dir.x, -dir.y, -dir.z);
            n[2] = Combine(&dir, (float)Math.Sin(halfH), &right, (float)Math.Cos(halfH));
            n[3] = Combine(&dir, (float)Math.Sin(halfH), &right, -(float)Math.Cos(halfH));
            n[4] = Combine(&dir, (float)Math.Sin(half), &up, -(float)Math.Cos(half));
            n[5] = Combine(&dir, (float)Math.Sin(half), &up, (float)Math.Cos(half));
            float eye = Module1.VectorDot(&dir, &camera->m_CameraNode);
            for (int i = 0; i < 6; i++)
            {
                camera->m_ClipPlanes[i * 4] = n[i].x;
                camera->m_ClipPlanes[i * 4 + 1] = n[i].y;
                camera->m_ClipPlanes[i * 4 + 2] = n[i].z;
                camera->m_ClipPlanes[i * 4 + 3] = -Module1.VectorDot(&n[i], &camera->m_CameraNode);
            }
            camera->m_ClipPlanes[3] = -(eye + camera->m_NearClip);
            camera->m_ClipPlanes[7] = eye + camera->m_FarClip;
        }

        static Vector Combine(Vector* a, float sa, Vector* b, float sb)
        {
            return new Vector(a->x * sa + b->x * sb, a->y * sa + b->y * sb, a->z * sa + b->z * sb);
        }

        // 1 when some of the box is inside every plane (the corner farthest along each plane's normal)
        public static int Camera_IsInFrustum(Camera* camera, BBox* box, bool skipNear, bool skipFar)
        {
            for (int i = 0; i < 6; i++)
            {
                if ((i == 0 && skipNear) || (i == 1 && skipFar))
                    continue;
                float* p = camera->m_ClipPlanes + i * 4;
                float x = p[0] >= 0 ? box->max.x : box->min.x;
                float y = p[1] >= 0 ? box->max.y : box->min.y;
                float z = p[2] >= 0 ? box->max.z : box->min.z;
                if (p[0] * x + p[1] * y + p[2] * z + p[3] < 0f)
                    return 0;
            }
            return 1;
        }

        // The engine's camera handler and its current camera
        public static CameraHandler* CameraHandler_Get()
        {
            if (s_cameraHandler == null)
            {
                s_cameraHandler = (CameraHandler*)NativeHeap.New((uint)sizeof(CameraHandler));
                s_cameraHandler->m_Current = Camera_Create((Camera*)NativeHeap.New((uint)sizeof(Camera)));
                s_cameraHandler->m_Location = s_cameraHandler->m_Current->m_CameraNode;
                s_cameraHandler->m_Direction = s_cameraHandler->m_Current->Direction;
                s_cameraHandler->m_Fov = s_cameraHandler->m_Current->m_Fov;
            }
            return s_cameraHandler;
        }

        public static Camera* CameraHandler_GetCurrentCamera(CameraHandler* handler, bool editorCamera)
        {
            return handler->m_Current;
        }

        static void SetDest(CameraHandler* handler, Vector* location, Matrix* rotation, float roll, float fov)
        {
            handler->m_DestLocation = *location;
            handler->m_DestDirection = *Module1.MatrixGetRow(rotation, 2);
            Module1.VectorNormalize(&handler->m_DestDirection);
            handler->m_DestRoll = roll;
            handler->m_DestFov = fov;
        }

        public static void CameraHandler_SetToView(CameraHandler* handler, Vector* location, Matrix* rotation, float roll, float fov)
        {
            SetDest(handler, location, rotation, roll, fov);
            handler->m_Moving = false;
            handler->m_Location = handler->m_DestLocation;
            handler->m_Direction = handler->m_DestDirection;
            handler->m_Roll = roll;
            handler->m_Fov = fov;
            CameraHandler_ApplyCameraValues(handler);
        }

        static void StartMove(CameraHandler* handler, float interpTime)
        {
            handler->m_FromLocation = handler->m_Location;
            handler->m_FromDirection = handler->m_Direction;
            handler->m_FromFov = handler->m_Fov;
            handler->m_FromRoll = handler->m_Roll;
            handler->m_MoveTime = interpTime;
            handler->m_Elapsed = 0f;
            handler->m_Moving = true;
            if (interpTime <= 0f)
                CameraHandler_Tick(handler, false);
        }

        public static void CameraHandler_MoveToView(CameraHandler* handler, float interpTime, Vector* location, Matrix* rotation, float roll, float fov)
        {
            SetDest(handler, location, rotation, roll, fov);
            StartMove(handler, interpTime);
        }

        public static void CameraHandler_MoveToFOV(CameraHandler* handler, float interpTime, float fov)
        {
            handler->m_DestLocation = handler->m_Location;
            handler->m_DestDirection = handler->m_Direction;
            handler->m_DestRoll = handler->m_Roll;
            handler->m_DestFov = fov;
            StartMove(handler, interpTime);
        }

        // A new destination for the move under way (or for the next one)
        public static void CameraHandler_UpdateDestView(CameraHandler* handler, Vector* location, Matrix* rotation, float roll, float fov)
        {
            SetDest(handler, location, rotation, roll, fov);
        }

        public static bool CameraHandler_IsMoving(CameraHandler* handler)
        {
            return handler->m_Moving;
        }

        // One frame of the move: interpolates from the start view to the destination, then applies it
        public static void CameraHandler_Tick(CameraHandler* handler, bool paused)
        {
            if (handler->m_Moving && !paused)
            {
                handler->m_Elapsed += EngineCore.FrameSeconds;
                float t = handler->m_MoveTime <= 0f ? 1f : Math.Min(handler->m_Elapsed / handler->m_MoveTime, 1f);
                handler->m_Location = Combine(&handler->m_FromLocation, 1f - t, &handler->m_DestLocation, t);
                handler->m_Direction = Combine(&handler->m_FromDirection, 1f - t, &handler->m_DestDirection, t);
                if (!Module1.VectorNormalize(&handler->m_Direction))
                    handler->m_Direction = handler->m_DestDirection;
                handler->m_Fov = handler->m_FromFov + (handler->m_DestFov - handler->m_FromFov) * t;
                handler->m_Roll = handler->m_FromRoll + (handler->m_DestRoll - handler->m_FromRoll) * t;
                handler->m_Moving = t < 1f;
            }
            CameraHandler_ApplyCameraValues(handler);
        }

        // Puts the handler's view into the current camera
        public static void CameraHandler_ApplyCameraValues(CameraHandler* handler)
        {
            Camera* camera = handler->m_Current;
            camera->m_CameraNode = handler->m_Location;
            camera->Direction = handler->m_Direction;
            camera->m_Fov = handler->m_Fov;
            Camera_Update(camera);
        }

        public static Canvas* MC_Get()
        {
            if (s_canvas == null)
            {
                s_canvas = (Canvas*)NativeHeap.New((uint)sizeof(Canvas));
                s_canvas->screenWidth = 800;
                s_canvas->screenHeight = 600;
            }
            return s_canvas;
        }
    }
}
