// Stand-in for NovodeX (PhysX 2.x) fluids and cloth and the engine's glue around them: the SDK's fluid,
// emitter, particle-data and cloth descriptions (NxFluidDesc, NxFluidEmitterDesc, NxParticleData, NxClothDesc,
// NxMat34, NxArray of emitter descriptions), NxFluid/NxFluidEmitter, and the engine's NovodexFluid (a fluid
// on an actor with its render options: FluidRenderOptions, FluidSprite, FluidSpriteLayer, FluidSurface2d)
// and NovodexCloth (a cloth from a model or a generic patch, its attachments, forces and render mesh).
// No solver: emitters emit at their rate into the fluid up to its maximum, particles move under gravity and
// the fluid's acceleration and die at their lifetime; the SDK writes them into the user's particle buffers.
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using ScriptingSystem;

public enum NxFluidEmitterFlag
{
    NX_FEF_VISUALIZATION = 1 << 0,
    NX_FEF_BROKEN_ACTOR_REF = 1 << 1,
    NX_FEF_FORCE_ON_BODY = 1 << 2,
    NX_FEF_ADD_BODY_VELOCITY = 1 << 3,
    NX_FEF_ENABLED = 1 << 4
}

// NxMat34: row-major rotation, then the translation
[StructLayout(LayoutKind.Explicit, Size = 48)]
public unsafe partial struct NxMat34
{
    [FieldOffset(0)] public fixed float M[9];
    [FieldOffset(36)] public NxVec3 t;
}

[StructLayout(LayoutKind.Sequential)]
public unsafe partial struct NxParticleData
{
    public uint maxParticles;
    public uint* numParticlesPtr;
    public float* bufferPos, bufferVel, bufferLife, bufferDensity;
    public uint* bufferID;
    public uint bufferPosByteStride, bufferVelByteStride, bufferLifeByteStride, bufferDensityByteStride, bufferIDByteStride;
    public sbyte* name;
}

[StructLayout(LayoutKind.Sequential)]
public unsafe partial struct NxFluidEmitterDesc
{
    public NxMat34 relPose;
    public NxShape* frameShape;
    public int type, maxParticles, shape;
    public float dimensionX, dimensionY;
    public NxVec3 randomPos;
    public float randomAngle, fluidVelocityMagnitude, rate, particleLifetime;
    public uint flags;
    public void* userData;
    public sbyte* name;
}

// NxArray<NxFluidEmitterDesc>: the descriptions by value; the wrapper frees the block with FreeHGlobal
public unsafe struct NxFluidEmitterDescArray
{
    public NxFluidEmitterDesc* first, last, memEnd;

    public void pushBack(NxFluidEmitterDesc* desc)
    {
        if (last == memEnd)
        {
            long count = last - first, capacity = Math.Max(4, (memEnd - first) * 2);
            IntPtr size = (IntPtr)(capacity * sizeof(NxFluidEmitterDesc));
            first = (NxFluidEmitterDesc*)(first == null ? Marshal.AllocHGlobal(size) : Marshal.ReAllocHGlobal((IntPtr)first, size));
            last = first + count;
            memEnd = first + capacity;
        }
        *last++ = *desc;
    }
}

[StructLayout(LayoutKind.Sequential)]
public unsafe partial struct NxFluidDesc
{
    public NxFluidEmitterDescArray emitters;
    public int maxParticles;
    public float restParticlesPerMeter, restDensity, kernelRadiusMultiplier, motionLimitMultiplier;
    public int packetSizeMultiplier;
    public float stiffness, viscosity, damping;
    public NxVec3 externalAcceleration;
    public float staticCollisionRestitution, staticCollisionAdhesion, dynamicCollisionRestitution, dynamicCollisionAdhesion;
    public int simulationMethod, collisionMethod;
    public NxParticleData initialParticleData, particlesWriteData;
    public uint flags;
    public void* userData;
    public sbyte* name;
}

// NxFluid: the scene it lives in, a copy of its description (without the emitter list) and its particle count
[StructLayout(LayoutKind.Sequential)]
public unsafe partial struct NxFluid
{
    public NxScene* Scene;
    public NxFluidDesc Desc;
    public int NumParticles;
}

// NxFluidEmitter: its fluid, a copy of its description, what it has emitted and the part of a particle due
[StructLayout(LayoutKind.Sequential)]
public unsafe partial struct NxFluidEmitter
{
    public NxFluid* Fluid;
    public NxFluidEmitterDesc Desc;
    public int Emitted;
    public float Due;
}

// std::vector<NxFluidEmitter*>
public unsafe struct NxFluidEmitterVector
{
    public NxFluidEmitter** first;
    public int count;

    public int size() { return count; }
    /// <summary>
    /// Out of range gives null in this stub, while std::vector's operator[] does no check.
    /// </summary>
    public NxFluidEmitter* this[int i] { get { return (uint)i < (uint)count ? first[i] : null; } }

    public void push_back(NxFluidEmitter* e)
    {
        first = (NxFluidEmitter**)NativeHeap.Realloc(first, (uint)((count + 1) * sizeof(NxFluidEmitter*)));
        first[count++] = e;
    }

    public void clear()
    {
        NativeHeap.Delete(first);
        first = null;
        count = 0;
    }
}

[StructLayout(LayoutKind.Sequential)]
public partial struct FluidSpriteLayer
{
    public float spriteScale, densityStart, densitySize, densityScale, densityMin;
    public float spriteAlpha, spriteRed, spriteGreen, spriteBlue;
}

// The sprite options with the renderer's four density layers inline (spriteLayers is the first)
[StructLayout(LayoutKind.Explicit, Size = 4 + 4 * 36)]
public partial struct FluidSprite
{
    [FieldOffset(0)] public bool spriteSort;
    [FieldOffset(1)] public bool spriteRefract;
    [FieldOffset(4)] public FluidSpriteLayer spriteLayers;
}

[StructLayout(LayoutKind.Sequential)]
public partial struct FluidSurface2d
{
    public float surfaceSpacing, surfaceRadius, surfaceFadeTime;
    public int smoothingIterations, surfaceLevel;
}

[StructLayout(LayoutKind.Sequential)]
public partial struct FluidRenderOptions
{
    public uint mode, emitterMode, blurCount, emitterCount;
    public FluidSurface2d surface2d;
    public FluidSprite sprite;
    public float refractDistance, refractStrength, emitterPathSpeed, emitterPathOffset, fluidPosScale, fluidScale, fluidLife;
    public bool showClipRegion, zUp, eyeOrigin;
}

// The engine's fluid on an actor: loads an NxFluid with its emitters from a description, unloads it
[StructLayout(LayoutKind.Sequential)]
public unsafe partial struct NovodexFluid
{
    public Actor* mActor;
    public NxFluid* mFluid;
    public NxFluidEmitterVector mFluidEmitters;
    public FluidRenderOptions renderingOptions;
    public float mPhysicsLifeTime;
    public bool mAllowFluidFrustumCulling;

    internal class Particle
    {
        public Vector Pos, Vel;
        public float Life; // seconds left; 0 lives forever
    }

    internal static readonly List<IntPtr> s_loaded = new List<IntPtr>();
    internal static readonly Dictionary<IntPtr, List<Particle>> s_particles = new Dictionary<IntPtr, List<Particle>>();

    public NovodexFluid(Actor* actor)
    {
        this = default(NovodexFluid);
        mActor = actor;
    }

    public bool IsLoaded() { return mFluid != null; }
    public NxFluid* GetFluid() { return mFluid; }
    public uint GetParticlesCount() { return mFluid == null ? 0u : (uint)mFluid->NumParticles; }
    public uint GetMaxParticlesCount() { return mFluid == null ? 0u : (uint)mFluid->Desc.maxParticles; }

    // NxScene::createFluid in the physics scene: one emitter per emitter description, the initial particles
    public bool Load(NxFluidDesc* desc)
    {
        NxScene* scene = NovodexPhysics.GetInstance()->Scene;
        if (desc == null || scene == null) return false;
        Unload();
        fixed (NovodexFluid* self = &this)
        {
            mFluid = (NxFluid*)NativeHeap.New((uint)sizeof(NxFluid));
            mFluid->Scene = scene;
            mFluid->Desc = *desc;
            mFluid->Desc.emitters = default(NxFluidEmitterDescArray);
            for (NxFluidEmitterDesc* e = desc->emitters.first; e < desc->emitters.last; e++)
            {
                NxFluidEmitter* emitter = (NxFluidEmitter*)NativeHeap.New((uint)sizeof(NxFluidEmitter));
                emitter->Fluid = mFluid;
                emitter->Desc = *e;
                mFluidEmitters.push_back(emitter);
            }
            List<Particle> particles = new List<Particle>();
            NxParticleData* init = &desc->initialParticleData;
            if (init->numParticlesPtr != null && init->bufferPos != null)
            {
                uint n = Math.Min(Math.Min(*init->numParticlesPtr, init->maxParticles), (uint)desc->maxParticles);
                for (uint i = 0; i < n; i++)
                {
                    Particle p = new Particle { Pos = *(Vector*)((byte*)init->bufferPos + i * init->bufferPosByteStride) };
                    if (init->bufferVel != null) p.Vel = *(Vector*)((byte*)init->bufferVel + i * init->bufferVelByteStride);
                    if (init->bufferLife != null) p.Life = *(float*)((byte*)init->bufferLife + i * init->bufferLifeByteStride);
                    particles.Add(p);
                }
            }
            s_particles[(IntPtr)mFluid] = particles;
            mFluid->NumParticles = particles.Count;
            s_loaded.Add((IntPtr)self);
        }
        return true;
    }

    // Releases the emitters and the fluid
    public void Unload()
    {
        if (mFluid == null) return;
        for (int i = 0; i < mFluidEmitters.size(); i++) NativeHeap.Delete(mFluidEmitters[i]);
        mFluidEmitters.clear();
        s_particles.Remove((IntPtr)mFluid);
        fixed (NovodexFluid* self = &this) s_loaded.Remove((IntPtr)self);
        NativeHeap.Delete(mFluid);
        mFluid = null;
    }

    // Where an emitter sits: its pose is relative to its frame shape's actor (world space once that actor is
    // released: the reference is broken), else to the fluid's actor
    Vector EmitterOrigin(NxFluidEmitter* e)
    {
        Vector o = new Vector(e->Desc.relPose.t.x, e->Desc.relPose.t.y, e->Desc.relPose.t.z);
        if (e->Desc.frameShape != null)
        {
            foreach (IntPtr p in NovodexPhysics.s_actors)
                if (((NxActor*)p)->Shape == e->Desc.frameShape)
                {
                    float* pose = ((NxActor*)p)->GlobalPose;
                    // Only the frame actor's position is added here, while the SDK also turns the
                    // pose by the frame's rotation.
                    o.x += pose[9]; o.y += pose[10]; o.z += pose[11];
                    return o;
                }
            e->Desc.flags |= (uint)NxFluidEmitterFlag.NX_FEF_BROKEN_ACTOR_REF;
        }
        else if (mActor != null)
        {
            o.x += mActor->Location.x; o.y += mActor->Location.y; o.z += mActor->Location.z;
        }
        return o;
    }

    // Particles per second: a constant flow rate emitter emits its rate; a constant pressure one keeps the
    // rest spacing across its area at its velocity
    static float Rate(NxFluidEmitter* e, NxFluidDesc* fluid)
    {
        NxFluidEmitterDesc* d = &e->Desc;
        if ((d->type & (int)MNxEmitterType.NX_FE_CONSTANT_FLOW_RATE) != 0) return d->rate;
        float area = (d->shape & (int)MNxEmitterShape.NX_FE_ELLIPSE) != 0 ? (float)Math.PI * d->dimensionX * d->dimensionY : 4f * d->dimensionX * d->dimensionY;
        return area * fluid->restParticlesPerMeter * fluid->restParticlesPerMeter * d->fluidVelocityMagnitude;
    }

    /// <summary>
    /// Unlike the SDK's fluid, particles here get no pressure, viscosity, damping or collisions.
    /// Only gravity and the external acceleration move them.
    /// </summary>
    internal void Step(float dt)
    {
        const uint NX_FF_DISABLE_GRAVITY = 1 << 1;
        NxFluidDesc* desc = &mFluid->Desc;
        Vector a = new Vector(desc->externalAcceleration.x, desc->externalAcceleration.y, desc->externalAcceleration.z);
        if ((desc->flags & NX_FF_DISABLE_GRAVITY) == 0)
        {
            a.x += mFluid->Scene->Desc.gravity.x; a.y += mFluid->Scene->Desc.gravity.y; a.z += mFluid->Scene->Desc.gravity.z;
        }
        List<Particle> particles = s_particles[(IntPtr)mFluid];
        particles.RemoveAll(p => p.Life > 0f && (p.Life -= dt) <= 0f);
        foreach (Particle p in particles)
        {
            p.Vel.x += a.x * dt; p.Vel.y += a.y * dt; p.Vel.z += a.z * dt;
            p.Pos.x += p.Vel.x * dt; p.Pos.y += p.Vel.y * dt; p.Pos.z += p.Vel.z * dt;
        }
        for (int i = 0; i < mFluidEmitters.size(); i++)
        {
            NxFluidEmitter* e = mFluidEmitters[i];
            if ((e->Desc.flags & (uint)NxFluidEmitterFlag.NX_FEF_ENABLED) == 0) continue;
            e->Due += Rate(e, desc) * dt;
            int n = (int)e->Due; // whole particles due now; those with no room are not emitted
            e->Due -= n;
            n = Math.Min(n, desc->maxParticles - particles.Count);
            if (e->Desc.maxParticles > 0) n = Math.Min(n, e->Desc.maxParticles - e->Emitted);
            if (n <= 0) continue;
            e->Emitted += n;
            float* m = e->Desc.relPose.M; // emits along the pose's z axis
            float v = e->Desc.fluidVelocityMagnitude;
            Vector origin = EmitterOrigin(e);
            // Every particle here starts at the emitter's centre with the same velocity, while the
            // SDK spreads them over the emitter's area and applies randomPos and randomAngle.
            for (int k = 0; k < n; k++)
                particles.Add(new Particle { Pos = origin, Vel = new Vector(m[2] * v, m[5] * v, m[8] * v), Life = e->Desc.particleLifetime });
        }
        mFluid->NumParticles = particles.Count;
        NxParticleData* w = &desc->particlesWriteData;
        if (w->numParticlesPtr == null) return;
        int count = Math.Min(particles.Count, (int)w->maxParticles);
        for (int i = 0; i < count; i++)
        {
            if (w->bufferPos != null) *(Vector*)((byte*)w->bufferPos + i * w->bufferPosByteStride) = particles[i].Pos;
            if (w->bufferVel != null) *(Vector*)((byte*)w->bufferVel + i * w->bufferVelByteStride) = particles[i].Vel;
            if (w->bufferLife != null) *(float*)((byte*)w->bufferLife + i * w->bufferLifeByteStride) = particles[i].Life;
        }
        *w->numParticlesPtr = (uint)count;
    }

    // The box around the actor and the particles, for frustum culling
    internal BBox Bounds()
    {
        BBox box = new BBox();
        box.min = box.max = mActor->Location;
        foreach (Particle p in s_particles[(IntPtr)mFluid])
        {
            box.min = new Vector(Math.Min(box.min.x, p.Pos.x), Math.Min(box.min.y, p.Pos.y), Math.Min(box.min.z, p.Pos.z));
            box.max = new Vector(Math.Max(box.max.x, p.Pos.x), Math.Max(box.max.y, p.Pos.y), Math.Max(box.max.z, p.Pos.z));
        }
        return box;
    }
}

public unsafe partial struct NovodexPhysics
{
    // The engine steps its fluids with the frame time; a fluid that may be culled and is out of the camera's
    // view waits
    public void UpdateFluids(Camera* camera, float deltaTime)
    {
        if (Enabled == 0 || camera == null || deltaTime <= 0f) return;
        foreach (IntPtr p in NovodexFluid.s_loaded.ToArray())
        {
            NovodexFluid* fluid = (NovodexFluid*)p;
            if (fluid->mAllowFluidFrustumCulling && fluid->mActor != null)
            {
                BBox box = fluid->Bounds();
                if (NativeMethods.Camera_IsInFrustum(camera, &box, false, false) == 0) continue;
            }
            fluid->Step(deltaTime);
        }
    }

    // A physics reset releases the fluids and the cloths with the scene
    void ReleaseFluidsAndCloths()
    {
        while (NovodexFluid.s_loaded.Count > 0) ((NovodexFluid*)NovodexFluid.s_loaded[0])->Unload();
        foreach (IntPtr c in NovodexCloth.s_cloths) NovodexCloth.CleanUpClothData((NovodexCloth*)c);
    }
}

[StructLayout(LayoutKind.Sequential)]
public unsafe partial struct NxClothDesc
{
    public NxMat34 globalPose;
    public float thickness, density, bendingStiffness, stretchingStiffness, dampingCoefficient, friction, pressure;
    public float tearFactor, attachmentResponseCoefficient, collisionResponseCoefficient;
    public int solverIterations;
    public NxVec3 externalAcceleration;
    public float sleepLinearVelocity;
    public uint flags;

    internal const uint NX_CLF_DISABLE_COLLISION = 1 << 2, NX_CLF_GRAVITY = 1 << 5;

    // The SDK's defaults
    public void setToDefault()
    {
        fixed (NxMat34* pose = &globalPose)
        {
            for (int i = 0; i < 9; i++) pose->M[i] = i % 4 == 0 ? 1f : 0f;
            pose->t = default(NxVec3);
        }
        thickness = 0.01f;
        density = 1f;
        bendingStiffness = 1f;
        stretchingStiffness = 1f;
        dampingCoefficient = 0.5f;
        friction = 0.5f;
        pressure = 1f;
        tearFactor = 1.5f;
        attachmentResponseCoefficient = 0.2f;
        collisionResponseCoefficient = 0.2f;
        solverIterations = 5;
        externalAcceleration = default(NxVec3);
        sleepLinearVelocity = -1f;
        flags = NX_CLF_GRAVITY;
    }
}

// The engine's cloth: the NxCloth made from a model's meshes or a generic patch (its vertices placed by the
// description's pose), the shapes it hangs on, the forces given to it, and the render mesh built from it.
// Beyond MaxClothPhysicsDistance from the camera the cloth sleeps.
[StructLayout(LayoutKind.Sequential)]
public unsafe partial struct NovodexCloth
{
    public float m_MaxEffectDistance;
    public NxScene* Scene;
    public NxClothDesc Desc;
    public Model* Model;
    public Material* MeshMaterial;
    public bool Created, Sleeping, MeshGenerated;
    public int NumVertices;
    public Vector* Vertices;
    public Vector* VertexForces;
    public Vector Acceleration;
    public uint MeshFlags;
    public int MeshUpdates, Renders;

    internal static readonly List<IntPtr> s_cloths = new List<IntPtr>();
    internal static readonly Dictionary<IntPtr, List<IntPtr>> s_attached = new Dictionary<IntPtr, List<IntPtr>>();

    public static NovodexCloth* CreateNovodexCloth()
    {
        NovodexCloth* cloth = (NovodexCloth*)NativeHeap.New((uint)sizeof(NovodexCloth));
        cloth->m_MaxEffectDistance = float.MaxValue;
        s_cloths.Add((IntPtr)cloth);
        return cloth;
    }

    public static void DestroyNovodexCloth(NovodexCloth* cloth)
    {
        if (!s_cloths.Remove((IntPtr)cloth)) return;
        CleanUpClothData(cloth);
        NativeHeap.Delete(cloth);
    }

    public static void CleanUpClothData(NovodexCloth* cloth)
    {
        NativeHeap.Delete(cloth->Vertices);
        NativeHeap.Delete(cloth->VertexForces);
        cloth->Vertices = cloth->VertexForces = null;
        cloth->NumVertices = 0;
        cloth->Created = cloth->Sleeping = cloth->MeshGenerated = false;
        cloth->Acceleration = default(Vector);
        s_attached.Remove((IntPtr)cloth);
    }

    static bool Begin(NovodexCloth* cloth, NxClothDesc* desc, NxScene* scene, int vertices)
    {
        scene = scene != null ? scene : NovodexPhysics.GetInstance()->Scene;
        if (cloth == null || desc == null || scene == null || vertices <= 0) return false;
        CleanUpClothData(cloth);
        cloth->Scene = scene;
        cloth->Desc = *desc;
        cloth->NumVertices = vertices;
        cloth->Vertices = (Vector*)NativeHeap.New((uint)(vertices * sizeof(Vector)));
        cloth->VertexForces = (Vector*)NativeHeap.New((uint)(vertices * sizeof(Vector)));
        cloth->Created = true;
        s_attached[(IntPtr)cloth] = new List<IntPtr>();
        return true;
    }

    // A vertex of the cloth mesh placed by the description's global pose
    static void Place(NovodexCloth* cloth, int i, Vector local)
    {
        float* m = cloth->Desc.globalPose.M;
        NxVec3 t = cloth->Desc.globalPose.t;
        cloth->Vertices[i] = new Vector(m[0] * local.x + m[1] * local.y + m[2] * local.z + t.x,
            m[3] * local.x + m[4] * local.y + m[5] * local.z + t.y, m[6] * local.x + m[7] * local.y + m[8] * local.z + t.z);
    }

    static void MeshCorners(ModelFrame* frame, List<Vector> corners)
    {
        for (; frame != null; frame = frame->frameSibling)
        {
            if (frame->mesh != null)
                for (int c = 0; c < 8; c++)
                {
                    Vector corner = new Vector((c & 1) != 0 ? frame->mesh->bBoxMax.x : frame->mesh->bBoxMin.x,
                        (c & 2) != 0 ? frame->mesh->bBoxMax.y : frame->mesh->bBoxMin.y,
                        (c & 4) != 0 ? frame->mesh->bBoxMax.z : frame->mesh->bBoxMin.z), p;
                    Module1.MatrixTransformPoint(&frame->CombinedTransformationMatrix, &corner, &p);
                    corners.Add(p);
                }
            MeshCorners(frame->frameFirstChild, corners);
        }
    }

    // The cloth mesh from the model's meshes (their corners in the model's frames)
    public static void SetupClothFromMModel(NovodexCloth* cloth, Model* model, NxClothDesc* desc, NxScene* scene)
    {
        if (model == null || !model->m_Loaded) return;
        NativeMethods.UpdateDynBBoxDynamicModel((StaticModel*)model);
        List<Vector> corners = new List<Vector>();
        MeshCorners((ModelFrame*)model->m_Attributes.m_frame, corners);
        if (!Begin(cloth, desc, scene, corners.Count)) return;
        cloth->Model = model;
        for (int i = 0; i < corners.Count; i++) Place(cloth, i, corners[i]);
    }

    // A w x h patch with a vertex every d (the SDK samples' regular mesh) and thickness d
    public static void SetupClothGeneric(NovodexCloth* cloth, float w, float h, float d, NxClothDesc* desc, NxScene* scene)
    {
        if (d <= 0f || w < 0f || h < 0f) return;
        int nx = (int)(w / d) + 1, ny = (int)(h / d) + 1;
        if (!Begin(cloth, desc, scene, nx * ny)) return;
        for (int y = 0; y < ny; y++)
            for (int x = 0; x < nx; x++)
                Place(cloth, y * nx + x, new Vector(x * d, 0f, y * d));
    }

    /// <summary>
    /// This stub only records the shape, while the SDK's attachToShape pins the cloth vertices that
    /// lie inside it.
    /// </summary>
    public static void AttatchToShape(NovodexCloth* cloth, NxShape* shape)
    {
        List<IntPtr> shapes;
        if (shape != null && s_attached.TryGetValue((IntPtr)cloth, out shapes) && !shapes.Contains((IntPtr)shape))
            shapes.Add((IntPtr)shape);
    }

    // Attaches to the shapes the cloth collides with: the scene's shapes whose actor lies in the cloth's box
    public static void AttatchToShapes(NovodexCloth* cloth)
    {
        if (!cloth->Created || (cloth->Desc.flags & NxClothDesc.NX_CLF_DISABLE_COLLISION) != 0) return;
        Vector min = cloth->Vertices[0], max = cloth->Vertices[0];
        for (int i = 1; i < cloth->NumVertices; i++)
        {
            Vector v = cloth->Vertices[i];
            min = new Vector(Math.Min(min.x, v.x), Math.Min(min.y, v.y), Math.Min(min.z, v.z));
            max = new Vector(Math.Max(max.x, v.x), Math.Max(max.y, v.y), Math.Max(max.z, v.z));
        }
        float r = cloth->Desc.thickness;
        // Actor origins are tested against the vertex box widened by the thickness. The SDK's
        // attachToCollidingShapes goes by contact with the shapes themselves.
        foreach (IntPtr p in NovodexPhysics.s_actors)
        {
            NxActor* a = (NxActor*)p;
            float x = a->GlobalPose[9], y = a->GlobalPose[10], z = a->GlobalPose[11];
            if (a->Scene == cloth->Scene && x >= min.x - r && x <= max.x + r && y >= min.y - r && y <= max.y + r && z >= min.z - r && z <= max.z + r)
                AttatchToShape(cloth, a->Shape);
        }
    }

    public static void SetCollisions(NovodexCloth* cloth, bool enable)
    {
        if (enable) cloth->Desc.flags &= ~NxClothDesc.NX_CLF_DISABLE_COLLISION;
        else cloth->Desc.flags |= NxClothDesc.NX_CLF_DISABLE_COLLISION;
    }

    public static bool IsActive(NovodexCloth* cloth) { return cloth->Created && !cloth->Sleeping; }

    /// <summary>
    /// In this stub the summed acceleration and vertex forces are never applied, so the vertices
    /// never move. The SDK's cloth is simulated under them.
    /// </summary>
    public static void AddAccelerationToCloth(NovodexCloth* cloth, Vector accel)
    {
        if (!cloth->Created) return;
        cloth->Acceleration.x += accel.x; cloth->Acceleration.y += accel.y; cloth->Acceleration.z += accel.z;
        cloth->Sleeping = false;
    }

    public static void AddWorldForceToVertex(NovodexCloth* cloth, Vector force, uint vertex)
    {
        if (!cloth->Created || vertex >= (uint)cloth->NumVertices) return;
        Vector* f = cloth->VertexForces + vertex;
        f->x += force.x; f->y += force.y; f->z += force.z;
        cloth->Sleeping = false;
    }

    /// <summary>
    /// No render mesh is built in this stub, unlike the engine, which builds it from the cloth.
    /// Only the material and the flag are kept.
    /// </summary>
    public static void GenerateClothMesh(NovodexCloth* cloth, Material* material)
    {
        if (!cloth->Created) return;
        cloth->MeshMaterial = material;
        cloth->MeshGenerated = true;
    }

    // The render mesh follows the cloth; the cloth sleeps while the camera is farther than the effect distance
    public static void UpdateClothMesh(NovodexCloth* cloth, uint flags, Camera* camera, Vector* location)
    {
        if (!cloth->MeshGenerated) return;
        if (camera != null && location != null)
        {
            float dx = camera->position.x - location->x, dy = camera->position.y - location->y, dz = camera->position.z - location->z;
            cloth->Sleeping = dx * dx + dy * dy + dz * dz > (double)cloth->m_MaxEffectDistance * cloth->m_MaxEffectDistance;
        }
        cloth->MeshFlags = flags;
        cloth->MeshUpdates++;
    }

    public static void SetModel(NovodexCloth* cloth, Model* model) { cloth->Model = model; }

    /// <summary>
    /// This stub draws nothing and only counts the calls.
    /// </summary>
    public static void RenderClothMesh(NovodexCloth* cloth)
    {
        if (cloth->MeshGenerated && cloth->Model != null) cloth->Renders++;
    }
}
