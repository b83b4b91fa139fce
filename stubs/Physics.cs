// Stand-in for the NovodeX (PhysX 2.x) SDK and the engine's physics glue: NovodexPhysics (scenes, actors,
// materials, CCD, unrest), NovodexContactReport (the contact stream the scripts iterate), the SDK's
// descriptions/objects the wrappers read by offset (NxActor, NxShape, NxSceneDesc, NxRaycastHit,
// NxGroupsMask, NxVec3), the engine's convex-mesh cooking, EngineCore's simulation switch and the C
// runtime's _fpclass. No solver: it keeps what it is given and raises contacts/triggers when asked
// (PhysicsStandIn), through the project's own Module1 callbacks.
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using ScriptingSystem;

/// <summary>
/// Keeps scenes, actors with their chains of shapes, materials, joints and effectors in native-heap
/// blocks tracked by static lists, and reads the SDK descriptions they are built from by raw byte
/// offset. NovodexPhysics and NovodexContactReport are created on first request and then reused.
/// Nothing is simulated: starting a step clears the contact stream and ending it only counts steps.
/// Contacts and triggers appear only when PhysicsStandIn raises them, and they go through Module1's
/// callbacks. Destroying an actor also removes its shapes from the stored contact pairs and stops
/// any iteration in progress.
/// </summary>
public enum NxShapeFlag
{
    NX_TRIGGER_ON_ENTER = 1 << 0,
    NX_TRIGGER_ON_LEAVE = 1 << 1,
    NX_TRIGGER_ON_STAY = 1 << 2,
    NX_SF_VISUALIZATION = 1 << 3,
    NX_SF_DYNAMIC_DYNAMIC_CCD = 1 << 13
}

[StructLayout(LayoutKind.Sequential)]
public partial struct NxVec3
{
    public float x, y, z;
}

[StructLayout(LayoutKind.Explicit, Size = 16)]
public partial struct NxGroupsMask
{
    [FieldOffset(0)] public int Bits0;
    [FieldOffset(4)] public int Bits1;
    [FieldOffset(8)] public int Bits2;
    [FieldOffset(12)] public int Bits3;
}

// (pointers take 8 bytes in the stand-in: the fields after one follow it)
[StructLayout(LayoutKind.Explicit, Size = 60)]
public unsafe partial struct NxRaycastHit
{
    [FieldOffset(0)] public NxShape* Shape;
    [FieldOffset(8)] public NxVec3 WorldImpact;
    [FieldOffset(20)] public NxVec3 WorldNormal;
    [FieldOffset(32)] public uint FaceID;
    [FieldOffset(40)] public float Distance;
    [FieldOffset(44)] public float U;
    [FieldOffset(48)] public float V;
    [FieldOffset(52)] public ushort MaterialIndex;
    [FieldOffset(56)] public uint Flags;
}

// The engine's per-actor record behind NxActor::userData: the key of MNxActor.s_nxActors
[StructLayout(LayoutKind.Explicit, Size = 8)]
public partial struct NxActorData
{
    [FieldOffset(0)] public int Index;
}

// NxShape: vtable +0, userData +4 (MNxShape.UserData); the rest is the stand-in's: what the shape description
// held, and the actor's next shape
[StructLayout(LayoutKind.Explicit, Size = 88)]
public unsafe partial struct NxShape
{
    [FieldOffset(4)] public int userData;
    [FieldOffset(8)] public NxActor* Actor;
    [FieldOffset(16)] public int Flags;
    [FieldOffset(20)] public int Type;
    [FieldOffset(24)] public ushort Group;
    [FieldOffset(26)] public ushort MaterialIndex;
    [FieldOffset(32)] public NxShape* Next;
    [FieldOffset(40)] public fixed float LocalPose[12];
}

// NxActor: vtable +0, userData +4; then what the stand-in keeps from the description
[StructLayout(LayoutKind.Explicit, Size = 128)]
public unsafe partial struct NxActor
{
    [FieldOffset(4)] public NxActorData* userData;
    [FieldOffset(16)] public NxScene* Scene;
    [FieldOffset(24)] public NxShape* Shape;
    [FieldOffset(32)] public fixed float GlobalPose[12];
    [FieldOffset(80)] public int Dynamic;
    [FieldOffset(84)] public float Mass;
    [FieldOffset(88)] public Vector LinearVelocity;
    [FieldOffset(100)] public float Density;
    [FieldOffset(104)] public uint BodyFlags;
    [FieldOffset(108)] public ushort Group;
    [FieldOffset(112)] public Vector Force;
}

[StructLayout(LayoutKind.Explicit, Size = 60)]
public unsafe partial struct NxSceneDesc
{
    [FieldOffset(0)] public NxVec3 gravity;
    [FieldOffset(12)] public float maxTimestep;
    [FieldOffset(16)] public uint maxIter;
    [FieldOffset(20)] public int timeStepMethod;
    [FieldOffset(24)] public int simType;
    [FieldOffset(28)] public int hwSceneType;
    [FieldOffset(32)] public int pipelineSpec;
    [FieldOffset(36)] public bool groundPlane;
    [FieldOffset(37)] public bool boundsPlanes;
    [FieldOffset(40)] public uint flags;
    [FieldOffset(44)] public uint internalThreadCount;
    [FieldOffset(48)] public uint backgroundThreadCount;
    [FieldOffset(52)] public uint threadMask;
    [FieldOffset(56)] public uint backgroundThreadMask;

    const uint NX_SF_SIMULATE_SEPARATE_THREAD = 1 << 2, NX_SF_ENABLE_MULTITHREAD = 1 << 3;

    public void setToDefault()
    {
        gravity.x = gravity.y = gravity.z = 0f;
        maxTimestep = 1f / 60f;
        maxIter = 8;
        timeStepMethod = 0;
        simType = 0;
        hwSceneType = 0;
        pipelineSpec = 0;
        groundPlane = false;
        boundsPlanes = false;
        flags = NX_SF_SIMULATE_SEPARATE_THREAD;
        internalThreadCount = 0;
        backgroundThreadCount = 0;
        threadMask = 0x55555554;
        backgroundThreadMask = 0x55555554;
    }

    public bool isValid()
    {
        if (maxTimestep <= 0f || maxIter < 1 || (uint)timeStepMethod >= 3) return false;
        if ((uint)simType > 1 || (uint)hwSceneType > 3 || (uint)pipelineSpec > 1) return false;
        if (internalThreadCount > 0 && (flags & NX_SF_ENABLE_MULTITHREAD) == 0) return false;
        return true;
    }
}

[StructLayout(LayoutKind.Explicit, Size = 72)]
public unsafe partial struct NxScene
{
    [FieldOffset(0)] public int Index;
    [FieldOffset(4)] public int ActorCount;
    [FieldOffset(8)] public int StepCount;
    [FieldOffset(12)] public NxSceneDesc Desc;
}

// NxMaterial: the description it was made from (0x30 bytes, the NxMaterialDesc layout) and its index
[StructLayout(LayoutKind.Explicit, Size = 0x34)]
public unsafe partial struct NxMaterial
{
    [FieldOffset(0)] public float DynamicFriction;
    [FieldOffset(4)] public float StaticFriction;
    [FieldOffset(8)] public float Restitution;
    [FieldOffset(0x30)] public int Index;
}

// The glue's NxUserTriggerReport: the SDK calls onTrigger through the vtable; the only implementation is
// the project's NxUserTriggerReportEx, whose onTrigger is Module1.NxUserTriggerReportExOnTrigger.
[StructLayout(LayoutKind.Explicit, Size = 4)]
public unsafe partial struct NxUserTriggerReport
{
    [FieldOffset(0)] public int vtable;

    public void onTrigger(NxShape* triggerShape, NxShape* otherShape, NxShapeFlag status)
    {
        fixed (NxUserTriggerReport* self = &this)
            Module1.NxUserTriggerReportExOnTrigger((NxUserTriggerReportEx*)self, triggerShape, otherShape, status);
    }
}

[StructLayout(LayoutKind.Explicit, Size = 40)]
public unsafe partial struct NovodexPhysics
{
    [FieldOffset(0)] public int NovodexInstalled;
    [FieldOffset(4)] public int Enabled;
    [FieldOffset(8)] public NxScene* Scene;
    [FieldOffset(16)] public NxScene* FxScene;
    [FieldOffset(24)] public int HwInstalled;
    [FieldOffset(28)] public int UpdatingScene;
    [FieldOffset(32)] public int UpdatingFxScene;

    static NovodexPhysics* s_instance;
    internal static readonly List<IntPtr> s_scenes = new List<IntPtr>();
    internal static readonly List<IntPtr> s_actors = new List<IntPtr>();
    internal static readonly List<IntPtr> s_materials = new List<IntPtr>();

    const uint NX_BF_KINEMATIC = 1 << 7;

    public static NovodexPhysics* GetInstance()
    {
        if (s_instance == null)
        {
            s_instance = (NovodexPhysics*)NativeHeap.New((uint)sizeof(NovodexPhysics));
            s_instance->NovodexInstalled = 1; // the SDK is present; no PhysX card (HwInstalled 0)
        }
        return s_instance;
    }

    public bool IsPhysXHWInstalled() { return HwInstalled != 0; }
    public bool IsUpdatingScene() { return UpdatingScene != 0; }
    public bool IsUpdatingFxScene() { return UpdatingFxScene != 0; }

    static NxScene* NewScene(NxSceneDesc* desc, int index)
    {
        NxScene* scene = (NxScene*)NativeHeap.New((uint)sizeof(NxScene));
        scene->Index = index;
        scene->Desc = *desc;
        return scene;
    }

    public void Initialize()
    {
        if (Enabled != 0) return;
        NxSceneDesc desc = default(NxSceneDesc);
        desc.setToDefault();
        Scene = NewScene(&desc, 0);
        s_scenes.Add((IntPtr)Scene);
        CreateNxMaterial(0f, 0.5f); // material 0: the scene's default material
        Enabled = 1;
    }

    public void Shutdown()
    {
        ResetPhysics();
        foreach (IntPtr m in s_materials) NativeHeap.Delete((void*)m);
        foreach (IntPtr s in s_scenes) NativeHeap.Delete((void*)s);
        s_materials.Clear();
        s_scenes.Clear();
        if (FxScene != null) NativeHeap.Delete(FxScene);
        Scene = FxScene = null;
        Enabled = 0;
    }

    public void ResetPhysics()
    {
        while (s_actors.Count > 0) DestroyNxActor((NxActor*)s_actors[s_actors.Count - 1]);
        DestroyAllJoints();
        ReleaseFluidsAndCloths();
    }

    public void CreatePushBackScene(NxSceneDesc* desc)
    {
        if (desc == null || !desc->isValid()) return;
        NxScene* scene = NewScene(desc, s_scenes.Count);
        s_scenes.Add((IntPtr)scene);
        if (Scene == null) Scene = scene;
    }

    public NxScene* GetScene() { return Scene; }
    public NxScene* GetScene(int i) { return i >= 0 && i < s_scenes.Count ? (NxScene*)s_scenes[i] : null; }
    public NxScene* GetFxScene() { return FxScene; }

    public void InitializeFxScene()
    {
        if (FxScene != null) return;
        NxSceneDesc desc = default(NxSceneDesc);
        desc.setToDefault();
        FxScene = NewScene(&desc, -1);
    }

    // Copies what the actor description holds (offsets of NxActorDescBase / NxBodyDesc)
    public NxActor* CreateNxActor(NxScene* scene, NxActorDescBase* desc, int index)
    {
        byte* d = (byte*)desc;
        if (scene == null || d == null || *(float*)(d + 0x34) < 0f) return null;
        NxActor* actor = (NxActor*)NativeHeap.New((uint)sizeof(NxActor));
        actor->userData = (NxActorData*)NativeHeap.New((uint)sizeof(NxActorData));
        actor->userData->Index = index;
        actor->Scene = scene;
        // one shape per description of an NxActorDesc's shapes array (begin +0x4c, end +0x50), else one blank shape;
        // each takes the NxShapeDesc's type +4, local pose +8, flags +56, group +60, material +62, user data +80
        int* shape = null, end = null;
        if (*(int*)(d + 0x48) != 0) { shape = (int*)*(int*)(d + 0x4c); end = (int*)*(int*)(d + 0x50); }
        NxShape** next = &actor->Shape;
        do
        {
            NxShape* s = *next = (NxShape*)NativeHeap.New((uint)sizeof(NxShape));
            s->Actor = actor;
            next = &s->Next;
            if (shape == end) continue;
            byte* sd = (byte*)*shape++;
            s->Type = *(int*)(sd + 4);
            for (int i = 0; i < 12; i++) s->LocalPose[i] = ((float*)(sd + 8))[i];
            s->Flags = *(int*)(sd + 56);
            s->Group = *(ushort*)(sd + 60);
            s->MaterialIndex = *(ushort*)(sd + 62);
            s->userData = *(int*)(sd + 80);
        } while (shape < end);
        for (int i = 0; i < 12; i++) actor->GlobalPose[i] = ((float*)d)[i];
        actor->Density = *(float*)(d + 0x34);
        actor->Group = *(ushort*)(d + 60);
        byte* body = (byte*)*(int*)(d + 0x30);
        if (body != null)
        {
            actor->Dynamic = 1;
            actor->Mass = *(float*)(body + 60);
            actor->LinearVelocity = *(Vector*)(body + 0x40);
            actor->BodyFlags = *(uint*)(body + 0x6c);
        }
        scene->ActorCount++;
        s_actors.Add((IntPtr)actor);
        return actor;
    }

    public void DestroyNxActor(NxActor* actor)
    {
        if (actor == null || !s_actors.Remove((IntPtr)actor)) return;
        actor->Scene->ActorCount--;
        for (NxShape* s = actor->Shape, next; s != null; s = next)
        {
            next = s->Next;
            NovodexContactReport.GetInstance()->Forget(s);
            NativeHeap.Delete(s);
        }
        NativeHeap.Delete(actor->userData);
        NativeHeap.Delete(actor);
    }

    public void CreateCCDActor(NxActor* actor)
    {
        if (actor != null) actor->Shape->Flags |= (int)NxShapeFlag.NX_SF_DYNAMIC_DYNAMIC_CCD;
    }

    // The world shakes: every dynamic, non-kinematic actor takes the force
    public void ApplyUnrestForce(Vector force)
    {
        // The force is only added into the actor's Force field. Nothing ever applies it or clears
        // it, so repeated calls keep adding to it across steps. In the SDK, a force added with
        // addForce acts during the next simulate and is then cleared.
        foreach (IntPtr p in s_actors)
        {
            NxActor* a = (NxActor*)p;
            if (a->Dynamic == 0 || (a->BodyFlags & NX_BF_KINEMATIC) != 0) continue;
            a->Force.x += force.x; a->Force.y += force.y; a->Force.z += force.z;
        }
    }

    int AddMaterial(NxMaterial* m)
    {
        int i = s_materials.IndexOf(IntPtr.Zero);
        if (i < 0) { i = s_materials.Count; s_materials.Add(IntPtr.Zero); }
        s_materials[i] = (IntPtr)m;
        m->Index = i;
        return i;
    }

    public int CreateNxMaterial(float restitution, float friction)
    {
        NxMaterial* m = (NxMaterial*)NativeHeap.New((uint)sizeof(NxMaterial));
        m->Restitution = restitution;
        m->StaticFriction = m->DynamicFriction = friction;
        return AddMaterial(m);
    }

    public int CreateNxMaterial(NxMaterialDesc* desc)
    {
        NxMaterial* m = (NxMaterial*)NativeHeap.New((uint)sizeof(NxMaterial));
        Buffer.MemoryCopy(desc, m, 0x30, 0x30);
        return AddMaterial(m);
    }

    internal static NxMaterial* GetMaterial(int index)
    {
        return index >= 0 && index < s_materials.Count ? (NxMaterial*)s_materials[index] : null;
    }

    public void ReleaseNxMaterial(int index)
    {
        NxMaterial* m = GetMaterial(index);
        if (index == 0 || m == null) return; // the default material stays
        NativeHeap.Delete(m);
        s_materials[index] = IntPtr.Zero;
    }

    public void SetNxMaterialProperties(int index, float restitution, float friction)
    {
        NxMaterial* m = GetMaterial(index);
        if (m == null) return;
        m->Restitution = restitution;
        m->StaticFriction = m->DynamicFriction = friction;
    }

    // A simulation step: the contact stream of the last step is dropped when the next one starts
    public void StartNxPhysics(bool wait)
    {
        // The wait argument is ignored and no simulation runs, so actors never move and no
        // contacts are produced. Unlike the SDK's simulate and fetchResults, this call only clears
        // the stored pairs and raises the updating flag. EndNxPhysics then only increments each
        // scene's StepCount.
        NovodexContactReport.GetInstance()->Clear();
        UpdatingScene = 1;
    }

    public void EndNxPhysics()
    {
        if (UpdatingScene == 0) return;
        UpdatingScene = 0;
        foreach (IntPtr s in s_scenes) ((NxScene*)s)->StepCount++;
    }

    /// <summary>
    /// The wait argument is ignored, and no simulation runs for the effects scene either.
    /// </summary>
    public void StartFxPhysics(bool wait) { if (FxScene != null) UpdatingFxScene = 1; }

    public void EndFxPhysics()
    {
        if (UpdatingFxScene == 0) return;
        UpdatingFxScene = 0;
        FxScene->StepCount++;
    }
}

// The engine's NxUserContactReport: keeps the pairs reported in the current step; the scripts walk them
[StructLayout(LayoutKind.Explicit, Size = 16)]
public unsafe partial struct NovodexContactReport
{
    [FieldOffset(0)] public int Pair;
    [FieldOffset(4)] public int Patch;
    [FieldOffset(8)] public int Point;
    [FieldOffset(12)] public int Iterating;

    internal class ContactPair
    {
        public IntPtr Shape0, Shape1;
        public Vector NormalForce;
        public List<Vector> Points = new List<Vector>();
    }

    static NovodexContactReport* s_instance;
    internal static readonly List<ContactPair> s_pairs = new List<ContactPair>();

    public static NovodexContactReport* GetInstance()
    {
        if (s_instance == null) s_instance = (NovodexContactReport*)NativeHeap.New((uint)sizeof(NovodexContactReport));
        return s_instance;
    }

    internal void Clear() { s_pairs.Clear(); Iterating = 0; }

    internal void Forget(NxShape* shape)
    {
        s_pairs.RemoveAll(p => p.Shape0 == (IntPtr)shape || p.Shape1 == (IntPtr)shape);
        Iterating = 0;
    }

    // NxUserContactReport::onContactNotify: store the pair, then tell both actors' scripts
    internal int onContactNotify(NxActor* a0, NxActor* a1, Vector normalForce, List<Vector> points)
    {
        ContactPair pair = new ContactPair { Shape0 = (IntPtr)a0->Shape, Shape1 = (IntPtr)a1->Shape, NormalForce = normalForce };
        pair.Points.AddRange(points);
        s_pairs.Add(pair);
        int index = s_pairs.Count - 1;
        Module1.SSystemNxActorContactNotify(index, a0, a1, &normalForce);
        Vector opposite = new Vector(-normalForce.x, -normalForce.y, -normalForce.z);
        Module1.SSystemNxActorContactNotify(index, a1, a0, &opposite);
        return index;
    }

    public void ContactStartIteration() { Iterating = 1; Pair = Patch = Point = -1; }
    public void ContactStopIteration() { Iterating = 0; }

    public bool ContactGoNextPair()
    {
        if (Iterating == 0 || Pair >= s_pairs.Count) return false;
        Pair++; Patch = Point = -1;
        return Pair < s_pairs.Count;
    }

    // one patch per pair: the pair's normal force direction
    public bool ContactGoNextPatch()
    {
        // Each pair in this stub has exactly one patch. The SDK's contact stream can hold several
        // patches per pair, each with its own normal.
        if (Iterating == 0 || Pair < 0 || Pair >= s_pairs.Count || Patch >= 1) return false;
        Patch++; Point = -1;
        return Patch < 1;
    }

    public bool ContactGoNextPoint()
    {
        if (Iterating == 0 || Patch != 0 || Pair >= s_pairs.Count) return false;
        Point++;
        return Point < s_pairs[Pair].Points.Count;
    }

    public NxShape* ContactGetShape(int shapeIndex)
    {
        // The shapes stored for a pair are always the first shape of each actor. In the SDK, the
        // stream gives the actual shapes that touched, which can be other shapes of an actor that
        // has several.
        if (Iterating == 0 || Pair < 0 || Pair >= s_pairs.Count || (uint)shapeIndex > 1) return null;
        return (NxShape*)(shapeIndex == 0 ? s_pairs[Pair].Shape0 : s_pairs[Pair].Shape1);
    }
}

// The engine core's simulation switch (EngineCore::GetInstance()->SimulationStopped)
[StructLayout(LayoutKind.Explicit, Size = 16)]
public partial struct EngineCoreState
{
    [FieldOffset(0)] public bool SimulationStopped;
}

public static unsafe partial class EngineCore
{
    static EngineCoreState* s_state;
    public static EngineCoreState* GetInstance()
    {
        if (s_state == null) s_state = (EngineCoreState*)NativeHeap.New((uint)sizeof(EngineCoreState));
        return s_state;
    }
}

internal unsafe partial class Module1
{
    // C runtime _fpclass: _FPCLASS_SNAN 1, QNAN 2, NINF 4, NN 8, ND 0x10, NZ 0x20, PZ 0x40, PD 0x80, PN 0x100, PINF 0x200
    internal static int _fpclass(double x)
    {
        // Every NaN gives 2 (_FPCLASS_QNAN) in this stub. The C runtime's _fpclass returns
        // _FPCLASS_SNAN (1) for a signalling NaN.
        if (double.IsNaN(x)) return 2;
        if (double.IsNegativeInfinity(x)) return 4;
        if (double.IsPositiveInfinity(x)) return 0x200;
        bool neg = x < 0 || (x == 0 && 1 / x < 0);
        if (x == 0) return neg ? 0x20 : 0x40;
        bool denormal = Math.Abs(x) < 2.2250738585072014E-308;
        return neg ? (denormal ? 0x10 : 8) : (denormal ? 0x80 : 0x100);
    }
}

namespace ScriptingSystem
{
    public static unsafe partial class InternalUtilityMethods
    {
        static readonly Dictionary<IntPtr, IntPtr> s_convexMeshes = new Dictionary<IntPtr, IntPtr>();

        public static void* NativePhysicsPointer() { return NovodexPhysics.GetInstance(); }

        // The engine cooks one convex mesh per model; the mesh block remembers its model
        public static int NativePhysics_GetConvexMesh(void* physics, Model* model)
        {
            if (physics == null || model == null) return 0;
            IntPtr mesh;
            // No hull is cooked. The handle is an 8-byte block whose first int holds the model
            // pointer, cached per model, so asking again for the same model returns the same
            // handle.
            if (!s_convexMeshes.TryGetValue((IntPtr)model, out mesh))
            {
                mesh = (IntPtr)NativeHeap.New(8);
                *(int*)mesh = (int)model;
                s_convexMeshes[(IntPtr)model] = mesh;
            }
            return (int)mesh;
        }
    }

    // The stand-in engine's physics surface: what the SDK raises by itself, raised when a test/example asks
    public static unsafe class PhysicsStandIn
    {
        // Two actors touch: the pair goes into the contact stream and both scripts' OnCollision run
        public static int RaiseContact(MNxActor actor, MNxActor other, MVector normalForce, params MVector[] points)
        {
            List<Vector> list = new List<Vector>();
            foreach (MVector p in points) list.Add(*p.m_vector);
            return NovodexContactReport.GetInstance()->onContactNotify(actor.m_actor, other.m_actor, *normalForce.m_vector, list);
        }

        // An actor's shape enters/stays/leaves a trigger actor's shape
        public static void RaiseTrigger(MNxUserTriggerReport report, MNxActor triggerActor, MNxActor otherActor, MNxShapeFlag status)
        {
            // Both shapes passed on are each actor's first shape. In the SDK, a trigger report
            // names the specific shapes that overlapped.
            report.triggerReport->onTrigger(triggerActor.m_actor->Shape, otherActor.m_actor->Shape, (NxShapeFlag)status);
        }

        public static MVector ForceOn(MNxActor actor)
        {
            Vector f = actor.m_actor->Force;
            return new MVector(f.x, f.y, f.z);
        }

        public static int ActorCount(MNxScene scene) { return scene.m_scene == null ? 0 : scene.m_scene->ActorCount; }

        public static MNxMaterialDesc Material(int index)
        {
            NxMaterial* m = NovodexPhysics.GetMaterial(index);
            return m == null ? null : new MNxMaterialDesc((NxMaterialDesc*)m);
        }
    }
}

// NxJointDesc (PhysX 2.x layout): type +4, actor[2] +8, localNormal[2] +16, localAxis[2] +40,
// localAnchor[2] +64, maxForce +88, maxTorque +92, userData +96, name +100, jointFlags +104
[StructLayout(LayoutKind.Explicit, Size = 108)]
public unsafe partial struct NxJointDesc
{
    [FieldOffset(4)] public int type;
    [FieldOffset(8)] public uint actor1;
    [FieldOffset(12)] public uint actor2;
    [FieldOffset(16)] public NxVec3 localNormal1;
    [FieldOffset(28)] public NxVec3 localNormal2;
    [FieldOffset(40)] public NxVec3 localAxis1;
    [FieldOffset(52)] public NxVec3 localAxis2;
    [FieldOffset(64)] public NxVec3 localAnchor1;
    [FieldOffset(76)] public NxVec3 localAnchor2;
    [FieldOffset(88)] public float maxForce;
    [FieldOffset(92)] public float maxTorque;
    [FieldOffset(104)] public uint jointFlags;

    // NxJointType: revolute 1, spherical 3, distance 6, pulley 7, D6 9 -> size of the kind's description
    public static uint SizeOf(int type)
    {
        switch (type)
        {
            case 1: return 172;
            case 3: return 204;
            case 6: return 132;
            case 7: return 148;
            case 9: return 212;
            default: return 108;
        }
    }
}

// NxJoint: the scene it lives in and a copy of the description it was created from
[StructLayout(LayoutKind.Explicit, Size = 16)]
public unsafe partial struct NxJoint
{
    [FieldOffset(0)] public NxScene* Scene;
    [FieldOffset(8)] public NxJointDesc* Desc;
}

public unsafe partial struct NovodexPhysics
{
    internal static readonly List<IntPtr> s_joints = new List<IntPtr>();

    // PhysX refuses a joint without actors or between an actor and itself
    NxJoint* CreateJoint(NxScene* scene, NxJointDesc* desc)
    {
        if (scene == null || desc == null || (desc->actor1 == 0 && desc->actor2 == 0) || desc->actor1 == desc->actor2) return null;
        uint size = NxJointDesc.SizeOf(desc->type);
        NxJoint* joint = (NxJoint*)NativeHeap.New((uint)sizeof(NxJoint));
        joint->Scene = scene;
        joint->Desc = (NxJointDesc*)NativeHeap.New(size);
        Buffer.MemoryCopy(desc, joint->Desc, size, size);
        s_joints.Add((IntPtr)joint);
        return joint;
    }

    public NxJoint* CreateNxJoint(NxJointDesc* desc) { return CreateJoint(Scene, desc); }
    public NxJoint* CreateNxJointFx(NxJointDesc* desc) { return CreateJoint(FxScene, desc); }

    public void DestroyNxJoint(NxJoint* joint)
    {
        if (joint == null || !s_joints.Remove((IntPtr)joint)) return;
        NativeHeap.Delete(joint->Desc);
        NativeHeap.Delete(joint);
    }

    public void DestroyNxJointFx(NxJoint* joint) { DestroyNxJoint(joint); }

    void DestroyAllJoints()
    {
        while (s_joints.Count > 0) DestroyNxJoint((NxJoint*)s_joints[s_joints.Count - 1]);
    }
}

[StructLayout(LayoutKind.Explicit, Size = 12)]
public partial struct NxSpringDesc
{
    [FieldOffset(0)] public float spring;
    [FieldOffset(4)] public float damper;
    [FieldOffset(8)] public float targetValue;
}

[StructLayout(LayoutKind.Explicit, Size = 12)]
public partial struct NxMotorDesc
{
    [FieldOffset(0)] public float velTarget;
    [FieldOffset(4)] public float maxForce;
    [FieldOffset(8)] public uint freeSpin;
}

[StructLayout(LayoutKind.Explicit, Size = 12)]
public partial struct NxJointLimitDesc
{
    [FieldOffset(0)] public float value;
    [FieldOffset(4)] public float restitution;
    [FieldOffset(8)] public float hardness;
}

[StructLayout(LayoutKind.Explicit, Size = 16)]
public partial struct NxJointLimitSoftDesc
{
    [FieldOffset(0)] public float value;
    [FieldOffset(4)] public float restitution;
    [FieldOffset(8)] public float spring;
    [FieldOffset(12)] public float damping;
}

[StructLayout(LayoutKind.Explicit, Size = 24)]
public partial struct NxJointLimitPairDesc { }

[StructLayout(LayoutKind.Explicit, Size = 32)]
public partial struct NxJointLimitSoftPairDesc { }

[StructLayout(LayoutKind.Explicit, Size = 68)]
public partial struct NxSpringAndDamperEffectorDesc
{
    [FieldOffset(0)] public uint body1;
    [FieldOffset(4)] public uint body2;
    [FieldOffset(8)] public NxVec3 pos1;
    [FieldOffset(20)] public NxVec3 pos2;
    [FieldOffset(32)] public float springDistCompressSaturate;
    [FieldOffset(36)] public float springDistRelaxed;
    [FieldOffset(40)] public float springDistStretchSaturate;
    [FieldOffset(44)] public float springMaxCompressForce;
    [FieldOffset(48)] public float springMaxStretchForce;
    [FieldOffset(52)] public float damperVelCompressSaturate;
    [FieldOffset(56)] public float damperVelStretchSaturate;
    [FieldOffset(60)] public float damperMaxCompressForce;
    [FieldOffset(64)] public float damperMaxStretchForce;
}

// NxSpringAndDamperEffector: the description it was made from
[StructLayout(LayoutKind.Explicit, Size = 72)]
public unsafe partial struct NxSpringAndDamperEffector
{
    [FieldOffset(0)] public NxSpringAndDamperEffectorDesc Desc;
}

public unsafe partial struct NovodexPhysics
{
    internal static readonly List<IntPtr> s_effectors = new List<IntPtr>();

    // NxScene::createSpringAndDamperEffector: needs a first body
    public NxSpringAndDamperEffector* CreateSpringAndDamperEffector(NxSpringAndDamperEffectorDesc* desc)
    {
        if (Scene == null || desc == null || desc->body1 == 0) return null;
        NxSpringAndDamperEffector* e = (NxSpringAndDamperEffector*)NativeHeap.New((uint)sizeof(NxSpringAndDamperEffector));
        e->Desc = *desc;
        s_effectors.Add((IntPtr)e);
        return e;
    }
}

// The engine's particle buffer behind MNxParticles: positions +4 (a 32-bit slot, as MNxParticles writes it),
// pool size +8, count the SDK writes +12
[StructLayout(LayoutKind.Explicit, Size = 16)]
public unsafe partial struct NovodexParticles
{
    [FieldOffset(4)] public int particleBufferSlot;
    public float* particleBuffer { get { return (float*)particleBufferSlot; } }
    [FieldOffset(8)] public uint maxParticles;
    [FieldOffset(12)] public uint numParticles;
}
