// Stand-in for the Reality engine's models: the animated Model (a StaticModel/DynamicModel in the
// engine: root transform, frame tree, animation set and its play state), its ModelFrames and Meshes,
// the Materials and the material manager, and the CollisionInfo a touch reports. Animations advance by
// the engine's frame time for every frame the stand-in engine has run since the model was last looked at.
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using ScriptingSystem;

[StructLayout(LayoutKind.Explicit, Size = 56)]
public partial struct CollisionInfo
{
    [FieldOffset(0)] public int touched;
    [FieldOffset(8)] public double actualDistance;
    [FieldOffset(16)] public Vector normal;
    [FieldOffset(28)] public Vector point;
    [FieldOffset(48)] public int mat;
}

[StructLayout(LayoutKind.Explicit, Size = 16)]
public partial struct Material
{
    [FieldOffset(0)] public float Friction;
    [FieldOffset(4)] public float Restitution;
    [FieldOffset(8)] public int m_RefCount;
    [FieldOffset(12)] public int m_StateUpdates;
}

[StructLayout(LayoutKind.Explicit, Size = 48)]
public unsafe partial struct Mesh
{
    [FieldOffset(0)] public Vector bBoxMin;
    [FieldOffset(12)] public Vector bBoxMax;
    [FieldOffset(24)] public bool isHidden;
    [FieldOffset(28)] public int m_NumMaterials;
    [FieldOffset(32)] public Material** m_Materials;

    public Material** GetMaterial(int index)
    {
        return m_Materials + Math.Max(0, Math.Min(index, m_NumMaterials - 1));
    }
}

[StructLayout(LayoutKind.Explicit, Size = 240)]
public unsafe partial struct ModelFrame
{
    [FieldOffset(0)] public sbyte* Name;
    [FieldOffset(8)] public Matrix TransformationMatrix;
    [FieldOffset(72)] public Mesh* mesh;
    [FieldOffset(80)] public ModelFrame* frameSibling;
    [FieldOffset(88)] public ModelFrame* frameFirstChild;
    [FieldOffset(96)] public Matrix CombinedTransformationMatrix;
    [FieldOffset(160)] public Matrix m_Influence;
    [FieldOffset(224)] public float m_InfluenceWeight;
    [FieldOffset(228)] public int m_DrawCount;
}

[StructLayout(LayoutKind.Sequential)]
public struct Animation
{
    public float Duration, Position, Speed, Weight, TargetWeight, WeightRate;
    public bool Looping, Playing;
}

[StructLayout(LayoutKind.Explicit, Size = 160)]
public unsafe partial struct Model
{
    public struct FrameAttributes
    {
        public uint m_frame;
    }

    [FieldOffset(0)] public Matrix m_RootTransform;
    [FieldOffset(64)] public FrameAttributes m_Attributes;
    [FieldOffset(68)] public bool m_UpdateMatricesOnlyInView;
    [FieldOffset(69)] public bool m_InitCollisionMesh;
    [FieldOffset(70)] public bool m_OnlyRootFrameCulling;
    [FieldOffset(71)] public bool m_UpdateBBoxMeshOnly;
    [FieldOffset(72)] public bool m_Loaded;
    [FieldOffset(73)] public bool m_Paused;
    [FieldOffset(74)] public bool m_AutoBBox;
    [FieldOffset(76)] public float m_LODRatio;
    [FieldOffset(80)] public float m_VisibleDistRatio;
    [FieldOffset(84)] public int m_MaxNumAnimations;
    [FieldOffset(88)] public float m_LoadingScale;
    [FieldOffset(92)] public int m_NumAnimations;
    [FieldOffset(96)] public int m_CurrentAnimation;
    [FieldOffset(100)] public int m_LastFrame;
    [FieldOffset(104)] public Animation* m_Animations;
    [FieldOffset(112)] public BBox m_WorldBBox;
    [FieldOffset(136)] public int m_HierarchyDraws;
}

// What the engine does when it loads a model file or a material: the surface the tests and the example drive
public static unsafe class StandInModels
{
    internal static readonly List<IntPtr> s_materials = new List<IntPtr>();

    // A material of the material manager, one reference held by the caller
    public static Material* NewMaterial(float friction, float restitution)
    {
        Material* m = (Material*)NativeHeap.New((uint)sizeof(Material));
        m->Friction = friction;
        m->Restitution = restitution;
        m->m_RefCount = 1;
        s_materials.Add((IntPtr)m);
        return m;
    }

    // Loads a model: frames by slash path ("root", "root/arm", "root/arm/hand"), parents before children; each
    // frame a unit mesh box at its origin with one material, children one unit up (+y) from their parent;
    // looping animations of the given durations. Becomes the actor's model when an actor is given.
    public static Model* Load(MActor actor, Material* material, float[] animationDurations, params string[] framePaths)
    {
        Model* model = NativeMethods.Model_Create((Model*)NativeHeap.New((uint)sizeof(Model)));
        Dictionary<string, IntPtr> byPath = new Dictionary<string, IntPtr>();
        foreach (string path in framePaths)
        {
            int cut = path.LastIndexOf('/');
            ModelFrame* f = (ModelFrame*)NativeHeap.New((uint)sizeof(ModelFrame));
            f->Name = NativeHeap.NewString(path.Substring(cut + 1));
            Module1.MatrixConstruct(&f->TransformationMatrix);
            f->mesh = (Mesh*)NativeHeap.New((uint)sizeof(Mesh));
            f->mesh->bBoxMin = new Vector(-0.5f, -0.5f, -0.5f);
            f->mesh->bBoxMax = new Vector(0.5f, 0.5f, 0.5f);
            f->mesh->m_NumMaterials = 1;
            f->mesh->m_Materials = (Material**)NativeHeap.New((uint)sizeof(Material*));
            f->mesh->m_Materials[0] = material;
            if (material != null)
                material->m_RefCount++;
            if (cut < 0)
                model->m_Attributes.m_frame = (uint)f;
            else
            {
                ModelFrame* parent = (ModelFrame*)byPath[path.Substring(0, cut)];
                ((float*)&f->TransformationMatrix)[13] = 1f;
                ModelFrame** link = &parent->frameFirstChild;
                while (*link != null)
                    link = &(*link)->frameSibling;
                *link = f;
            }
            byPath[path] = (IntPtr)f;
        }
        model->m_NumAnimations = animationDurations.Length;
        model->m_Animations = (Animation*)NativeHeap.New((uint)(sizeof(Animation) * Math.Max(1, animationDurations.Length)));
        for (int i = 0; i < animationDurations.Length; i++)
        {
            model->m_Animations[i].Duration = animationDurations[i];
            model->m_Animations[i].Speed = 1f;
            model->m_Animations[i].Looping = true;
        }
        model->m_Loaded = true;
        NativeMethods.UpdateDynBBoxDynamicModel((StaticModel*)model);
        if (actor != null)
            actor.m_actor->MyModel = model;
        return model;
    }
}

namespace ScriptingSystem
{
    public static unsafe partial class NativeMethods
    {
        public static Model* Model_Create(Model* model)
        {
            Module1.MatrixConstruct(&model->m_RootTransform);
            model->m_LODRatio = 1f;
            model->m_VisibleDistRatio = 1f;
            model->m_MaxNumAnimations = 8;
            model->m_LoadingScale = 1f;
            model->m_CurrentAnimation = -1;
            model->m_LastFrame = StandInEngine.Frame;
            return model;
        }

        static void FreeFrames(ModelFrame* frame)
        {
            while (frame != null)
            {
                ModelFrame* next = frame->frameSibling;
                FreeFrames(frame->frameFirstChild);
                if (frame->mesh != null)
                {
                    for (int i = 0; i < frame->mesh->m_NumMaterials; i++)
                        if (frame->mesh->m_Materials[i] != null)
                            Material_Release(frame->mesh->m_Materials[i]);
                    NativeHeap.Delete(frame->mesh->m_Materials);
                    NativeHeap.Delete(frame->mesh);
                }
                NativeHeap.Delete(frame->Name);
                NativeHeap.Delete(frame);
                frame = next;
            }
        }

        // Frees the frame tree and the animation set
        public static void Model_Release(Model* model)
        {
            FreeFrames((ModelFrame*)model->m_Attributes.m_frame);
            NativeHeap.Delete(model->m_Animations);
            model->m_Attributes.m_frame = 0;
            model->m_Animations = null;
            model->m_NumAnimations = 0;
            model->m_Loaded = false;
        }

        // Plays the animations on by the frames run since the last look: position, end or wrap, weight fades
        static Animation* Advance(Model* model, int index)
        {
            float dt = (StandInEngine.Frame - model->m_LastFrame) * EngineCore.FrameSeconds;
            model->m_LastFrame = StandInEngine.Frame;
            for (int i = 0; i < model->m_NumAnimations && dt > 0f && !model->m_Paused; i++)
            {
                Animation* a = model->m_Animations + i;
                if (!a->Playing)
                    continue;
                a->Position += a->Speed * dt;
                if (a->Looping && a->Duration > 0f)
                    a->Position = ((a->Position % a->Duration) + a->Duration) % a->Duration;
                else if (a->Position >= a->Duration || a->Position < 0f)
                {
                    a->Position = Module1.clamp(a->Position, 0f, a->Duration);
                    a->Playing = false;
                }
                float step = a->WeightRate * dt;
                a->Weight = Math.Abs(a->TargetWeight - a->Weight) <= step ? a->TargetWeight : a->Weight + Math.Sign(a->TargetWeight - a->Weight) * step;
                if (a->Weight <= 0f && a->TargetWeight <= 0f && i != model->m_CurrentAnimation)
                    a->Playing = false;
            }
            return index >= 0 && index < model->m_NumAnimations ? model->m_Animations + index : null;
        }

        static void FadeTo(Animation* a, float weight, float time)
        {
            a->TargetWeight = weight;
            if (time <= 0f)
                a->Weight = weight;
            a->WeightRate = time <= 0f ? 0f : Math.Abs(weight - a->Weight) / time;
        }

        public static void Model_TransitionToAnimation(Model* model, int index, float transitionTime, float weighting, float startAtTime, float playSpeed)
        {
            Animation* a = Advance(model, index);
            if (a == null)
                return;
            for (int i = 0; i < model->m_NumAnimations; i++)
                if (i != index)
                    FadeTo(model->m_Animations + i, 0f, transitionTime);
            a->Position = Module1.clamp(startAtTime, 0f, a->Duration);
            a->Speed = playSpeed;
            a->Playing = true;
            FadeTo(a, weighting < 0f ? 1f : weighting, transitionTime);
            model->m_CurrentAnimation = index;
        }

        public static void Model_SetAnimationWeight(Model* model, int index, float weighting, float transitionTime)
        {
            Animation* a = Advance(model, index);
            if (a != null)
                FadeTo(a, weighting, transitionTime);
        }

        public static void Model_set_animationSpeed(Model* model, int index, float speed)
        {
            Animation* a = Advance(model, index);
            if (a != null)
                a->Speed = speed;
        }

        public static int Model_GetCurrentAnimation(Model* model) { return model->m_CurrentAnimation; }
        public static int Model_GetNumAnimations(Model* model) { return model->m_NumAnimations; }

        public static bool Model_IsPlaying(Model* model, int index)
        {
            Animation* a = Advance(model, index);
            return a != null && a->Playing && !model->m_Paused;
        }

        public static bool Model_IsPlaying(Model* model)
        {
            for (int i = 0; i < model->m_NumAnimations; i++)
                if (Model_IsPlaying(model, i))
                    return true;
            return false;
        }

        public static float Model_GetDuration(Model* model, int index)
        {
            Animation* a = Advance(model, index);
            return a == null ? 0f : a->Duration;
        }

        public static float Model_GetAnimPosition(Model* model, int index)
        {
            Animation* a = Advance(model, index);
            return a == null ? 0f : a->Position;
        }

        public static void Model_SetAnimPosition(Model* model, int index, float position)
        {
            Animation* a = Advance(model, index);
            if (a != null)
                a->Position = Module1.clamp(position, 0f, a->Duration);
        }

        public static float Model_GetRemaining(Model* model, int index)
        {
            Animation* a = Advance(model, index);
            return a == null ? 0f : a->Duration - a->Position;
        }

        public static bool Model_IsLooping(Model* model, int index)
        {
            Animation* a = Advance(model, index);
            return a != null && a->Looping;
        }

        public static void PauseModel(Model* model) { Advance(model, -1); model->m_Paused = true; }
        public static void UnpauseModel(Model* model) { Advance(model, -1); model->m_Paused = false; }

        // The model takes the other's animation set, none of it playing
        public static void Model_CloneAnimations(Model* model, Model* from)
        {
            NativeHeap.Delete(model->m_Animations);
            model->m_NumAnimations = from->m_NumAnimations;
            model->m_Animations = (Animation*)NativeHeap.New((uint)(sizeof(Animation) * Math.Max(1, from->m_NumAnimations)));
            for (int i = 0; i < from->m_NumAnimations; i++)
            {
                model->m_Animations[i].Duration = from->m_Animations[i].Duration;
                model->m_Animations[i].Looping = from->m_Animations[i].Looping;
                model->m_Animations[i].Speed = 1f;
            }
            model->m_CurrentAnimation = -1;
            model->m_LastFrame = StandInEngine.Frame;
        }

        public static bool IsDynamicModelLoaded(StaticModel* model) { return ((Model*)model)->m_Loaded; }
        public static void SetLoadingScaleStaticModel(StaticModel* model, float scale) { ((Model*)model)->m_LoadingScale = scale; }
        public static float GetLoadingScaleStaticModel(StaticModel* model) { return ((Model*)model)->m_LoadingScale; }

        public static void SetAutoBBoxDynamicModel(StaticModel* model)
        {
            ((Model*)model)->m_AutoBBox = true;
            UpdateDynBBoxDynamicModel(model);
        }

        static void GrowBox(BBox* box, bool* empty, Vector* p)
        {
            if (*empty)
            {
                box->min = *p;
                box->max = *p;
                *empty = false;
                return;
            }
            box->min = new Vector(Math.Min(box->min.x, p->x), Math.Min(box->min.y, p->y), Math.Min(box->min.z, p->z));
            box->max = new Vector(Math.Max(box->max.x, p->x), Math.Max(box->max.y, p->y), Math.Max(box->max.z, p->z));
        }

        static void BoxFrames(ModelFrame* frame, BBox* box, bool* empty, bool meshOnly)
        {
            for (; frame != null; frame = frame->frameSibling)
            {
                Vector corner, p;
                if (frame->mesh != null)
                    for (int c = 0; c < 8; c++)
                    {
                        corner = new Vector((c & 1) != 0 ? frame->mesh->bBoxMax.x : frame->mesh->bBoxMin.x,
                            (c & 2) != 0 ? frame->mesh->bBoxMax.y : frame->mesh->bBoxMin.y,
                            (c & 4) != 0 ? frame->mesh->bBoxMax.z : frame->mesh->bBoxMin.z);
                        Module1.MatrixTransformPoint(&frame->CombinedTransformationMatrix, &corner, &p);
                        GrowBox(box, empty, &p);
                    }
                else if (!meshOnly)
                    GrowBox(box, empty, Module1.MatrixGetRow(&frame->CombinedTransformationMatrix, 3));
                BoxFrames(frame->frameFirstChild, box, empty, meshOnly);
            }
        }

        // The world box around the frames' meshes (and the frame origins unless mesh-only)
        public static void UpdateDynBBoxDynamicModel(StaticModel* staticModel)
        {
            Model* model = (Model*)staticModel;
            ModelFrame* root = (ModelFrame*)model->m_Attributes.m_frame;
            if (root == null)
                return;
            root->CombinedTransformationMatrix = root->TransformationMatrix;
            Module1.MultiplyMatrix(&root->CombinedTransformationMatrix, &model->m_RootTransform, &root->CombinedTransformationMatrix);
            ModelFrame_UpdateChildrenMatrices(root);
            bool empty = true;
            BoxFrames(root, &model->m_WorldBBox, &empty, model->m_UpdateBBoxMeshOnly);
        }

        public static ModelFrame* GetModelFrameNearestToPoint(StaticModel* model, Vector* point)
        {
            ModelFrame* best = null;
            float bestDistance = float.MaxValue;
            UpdateDynBBoxDynamicModel(model);
            foreach (IntPtr p in FramesOf(model))
            {
                ModelFrame* f = (ModelFrame*)p;
                Vector d;
                Module1.VectorSubtract(Module1.MatrixGetRow(&f->CombinedTransformationMatrix, 3), &d, point);
                if (Module1.VectorLength(&d) < bestDistance)
                {
                    bestDistance = Module1.VectorLength(&d);
                    best = f;
                }
            }
            return best;
        }

        // Every frame of the model's tree, each frame before its children
        static List<IntPtr> FramesOf(StaticModel* model)
        {
            List<IntPtr> frames = new List<IntPtr>();
            Stack<IntPtr> open = new Stack<IntPtr>();
            open.Push((IntPtr)(ModelFrame*)((Model*)model)->m_Attributes.m_frame);
            while (open.Count > 0)
            {
                ModelFrame* f = (ModelFrame*)open.Pop();
                if (f == null)
                    continue;
                frames.Add((IntPtr)f);
                open.Push((IntPtr)f->frameSibling);
                open.Push((IntPtr)f->frameFirstChild);
            }
            return frames;
        }

        /// <summary>
        /// Nothing is rendered here, unlike the engine, which draws the hierarchy's meshes. This
        /// stub only raises the model's m_HierarchyDraws and then passes each frame of the tree to
        /// ModelFrame_Draw.
        /// </summary>
        public static void DrawHierarchyDynamicModel(StaticModel* model)
        {
            ((Model*)model)->m_HierarchyDraws++;
            foreach (IntPtr f in FramesOf(model))
                ModelFrame_Draw((ModelFrame*)f);
        }

        // An extra transform on the frame, blended in by weight, then the frame matrices again
        public static void StaticModel_SetFrameInfluence(StaticModel* model, ModelFrame* frame, Matrix* influence, float weight)
        {
            frame->m_Influence = *influence;
            frame->m_InfluenceWeight = weight;
            UpdateDynBBoxDynamicModel(model);
        }

        public static Mesh* ModelFrame_GetMesh(ModelFrame* frame, int index)
        {
            return index == 0 ? frame->mesh : null;
        }

        // combined(child) = local(child) [blended with influence * local] * combined(parent), down the tree
        public static void ModelFrame_UpdateChildrenMatrices(ModelFrame* frame)
        {
            for (ModelFrame* c = frame->frameFirstChild; c != null; c = c->frameSibling)
            {
                Matrix local = c->TransformationMatrix, influenced;
                if (c->m_InfluenceWeight > 0f)
                {
                    Module1.MultiplyMatrix(&c->m_Influence, &c->TransformationMatrix, &influenced);
                    for (int i = 0; i < 16; i++)
                        ((float*)&local)[i] += (((float*)&influenced)[i] - ((float*)&local)[i]) * c->m_InfluenceWeight;
                }
                Module1.MultiplyMatrix(&local, &frame->CombinedTransformationMatrix, &c->CombinedTransformationMatrix);
                ModelFrame_UpdateChildrenMatrices(c);
            }
        }

        /// <summary>
        /// A visible mesh only raises m_DrawCount, unlike the engine, which renders it. A frame
        /// without a mesh, or with a hidden one, leaves the count unchanged.
        /// </summary>
        public static void ModelFrame_Draw(ModelFrame* frame)
        {
            if (frame->mesh != null && !frame->mesh->isHidden)
                frame->m_DrawCount++;
        }

        public static void Material_AddRef(Material* material) { material->m_RefCount++; }

        // Drops a reference; the last one frees the material
        public static void Material_Release(Material* material)
        {
            if (--material->m_RefCount > 0)
                return;
            StandInModels.s_materials.Remove((IntPtr)material);
            NativeHeap.Delete(material);
        }

        public static void Material_CloneTo(Material* material, Material* to)
        {
            to->Friction = material->Friction;
            to->Restitution = material->Restitution;
        }

        public static void Material_UpdateStates(Material* material) { material->m_StateUpdates++; }

        public static int MaterialManager_GetNumMaterialTypes() { return StandInModels.s_materials.Count; }
    }
}
