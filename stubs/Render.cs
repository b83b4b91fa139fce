// Stand-in for the Reality renderer (area "media"): textures and video textures, the video manager
// (NativeREVideoManager), lights (a Light is an Actor: its light fields live inside the Actor's 4096 bytes,
// at 2048..2300, so the engine's actor spawn gives a Light when it spawns an MLight) and light states,
// the render wrap and CRender settings, the post-process manager, the sky controller, the FX manager with
// its effects (particle systems, trails, lasers, light beams, surface decals) and billboards.
// It keeps what the wrappers set; videos, the sky clock, lightning and effects run with the engine's
// frames through CRender_Tick, which the stand-in engine calls once a frame. RenderStandIn is the surface a
// test or the example drives to hand the scripts what the engine would (a texture of a file, a video file
// id, an effect, a lightning flash).
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;
using ScriptingSystem;

public partial struct BlendMode
{
    public int Value;
    public static explicit operator BlendMode(MBlendMode mode) { BlendMode b; b.Value = (int)mode; return b; }
}

[StructLayout(LayoutKind.Explicit, Size = 156)]
public unsafe partial struct Texture
{
    [FieldOffset(0)] public int type;
    [FieldOffset(4)] public float uTile;
    [FieldOffset(8)] public float vTile;
    [FieldOffset(12)] public float uOff;
    [FieldOffset(16)] public float vOff;
    [FieldOffset(20)] public int width;
    [FieldOffset(24)] public int height;
    [FieldOffset(28)] public int depth;
    [FieldOffset(32)] public byte bAllowExternalPaths;
    [FieldOffset(33)] public byte usesLOD;
    [FieldOffset(34)] public byte bLoaded;
    [FieldOffset(35)] public byte bLooping;
    [FieldOffset(36)] public byte bPlaying;
    [FieldOffset(37)] public byte bPaused;
    [FieldOffset(38)] public byte bFinished;
    [FieldOffset(40)] public float volume;
    [FieldOffset(44)] public float videoTime;
    [FieldOffset(48)] public float videoLength;
    [FieldOffset(52)] public int loops;
    [FieldOffset(56)] public sbyte* fileName;
}

[StructLayout(LayoutKind.Explicit, Size = 72)]
public unsafe partial struct LightState
{
    [FieldOffset(0)] public FloatColor diffuse;
    [FieldOffset(16)] public float intensity;
    [FieldOffset(20)] public FloatColor specular;
    [FieldOffset(36)] public Vector position;
    [FieldOffset(48)] public Vector direction;
    [FieldOffset(60)] public float range;
    [FieldOffset(64)] public float falloff;
    [FieldOffset(68)] public float size;

    public static LightState* operator_new(uint size) { return (LightState*)NativeHeap.New(size); }
    public static void operator_delete(LightState* state) { NativeHeap.Delete(state); }

    // LightState::LightState(): a white light of unit intensity pointing down +z
    public static LightState* Construct(LightState* s)
    {
        s->diffuse.r = s->diffuse.g = s->diffuse.b = s->diffuse.a = 1f;
        s->specular = s->diffuse;
        s->intensity = 1f;
        s->direction = new Vector(0, 0, 1);
        s->range = 100f;
        s->falloff = 1f;
        s->size = 45f;
        return s;
    }
}

// An Actor with the light fields after the actor's own ones
[StructLayout(LayoutKind.Explicit, Size = 4096)]
public unsafe partial struct Light
{
    [FieldOffset(0)] public Actor actor;
    [FieldOffset(2048)] public int lightType;
    [FieldOffset(2052)] public byte bAllowFrustumCulling;
    [FieldOffset(2053)] public byte bOnlyIncludeDynamicActors;
    [FieldOffset(2054)] public byte bOnlyIncludeStaticActors;
    [FieldOffset(2055)] public byte bIsShadowProjector;
    [FieldOffset(2056)] public int shadowMapSize;
    [FieldOffset(2060)] public byte bDynamic;
    [FieldOffset(2061)] public byte bPlaysKeyframes;
    [FieldOffset(2064)] public LightState currentState;
    [FieldOffset(2144)] public Texture projectionMap;
}

[StructLayout(LayoutKind.Explicit, Size = 1664)]
public partial struct RenderWrap
{
    [FieldOffset(1609)] public bool SupportPS11;
    [FieldOffset(1616)] public float ShadowmapSizePercent;
    [FieldOffset(1620)] public bool DisableLODsAndVisibleRange;
    [FieldOffset(1648)] public float PixelShaderVersion;
    [FieldOffset(1652)] public float VertexShaderVersion;
}

[StructLayout(LayoutKind.Explicit, Size = 10032)]
public partial struct CRender
{
    [FieldOffset(0)] public int Frames;
    [FieldOffset(4)] public float VisibleRange;
    [FieldOffset(10020)] public bool EnableInstanceDrawing;
    [FieldOffset(10021)] public bool EnableDynamicInstanceDrawingData;
}

[StructLayout(LayoutKind.Explicit, Size = 16)]
public partial struct PostProcessManager
{
    [FieldOffset(0)] public bool Enabled;
    [FieldOffset(1)] public bool EnableMotionBlur;
    [FieldOffset(4)] public int EffectsRendered;
    [FieldOffset(8)] public int MotionBlurPasses;
}

[StructLayout(LayoutKind.Explicit, Size = 16)]
public struct SkyController
{
    [FieldOffset(0)] public float DayTime;      // minutes, 0..1440
    [FieldOffset(4)] public float Speed;        // day minutes per game second
    [FieldOffset(8)] public float Lightning;
}

public enum FXKind { ParticleSystem, ParticleTrail, Laser, LightBeam, SurfaceDecal }

[StructLayout(LayoutKind.Explicit, Size = 128)]
public unsafe partial struct FXSystem
{
    [FieldOffset(0)] public FXKind Kind;
    [FieldOffset(4)] public uint Hash;
    [FieldOffset(8)] public bool Sorting;
    [FieldOffset(9)] public bool FrustumCulling;
    [FieldOffset(12)] public float Age;
    [FieldOffset(16)] public float LifeTime;     // 0: lives until killed
    [FieldOffset(20)] public int Ticks;
    [FieldOffset(24)] public int Renders;
    [FieldOffset(112)] public bool IsHidden;
    [FieldOffset(116)] public int world;      // World*, in a 32-bit slot
}

[StructLayout(LayoutKind.Explicit, Size = 512)]
public partial struct ParticleSystem
{
    [FieldOffset(0)] public FXSystem fx;
    [FieldOffset(281)] public bool StartAllParticlesSpawned;
    [FieldOffset(284)] public uint Color;
    [FieldOffset(288)] public float AlphaMultiplier;
}

[StructLayout(LayoutKind.Explicit, Size = 512)]
public unsafe partial struct LightBeam
{
    [FieldOffset(0)] public FXSystem fx;
    [FieldOffset(128)] public Vector Position;
    [FieldOffset(140)] public Vector Direction;
    [FieldOffset(152)] public int VertexCount;
    [FieldOffset(156)] public float EndSize;
    [FieldOffset(204)] public int NumUnits;
    [FieldOffset(208)] public uint Color;
    [FieldOffset(212)] public float DistanceMultiplier;
    [FieldOffset(216)] public float TotalScalingFactor;
    [FieldOffset(220)] public float StartSize;
    [FieldOffset(224)] public float SizeMultiplier;
}

[StructLayout(LayoutKind.Explicit, Size = 512)]
public unsafe partial struct Laser
{
    [FieldOffset(0)] public FXSystem fx;
    [FieldOffset(128)] public Vector Start;
    [FieldOffset(140)] public Vector End;
    [FieldOffset(152)] public float Length;
    [FieldOffset(156)] public uint Color;
    [FieldOffset(208)] public float Width;
    [FieldOffset(212)] public int texture;    // Texture*, in a 32-bit slot
    [FieldOffset(216)] public int material;   // Material*
}

[StructLayout(LayoutKind.Explicit, Size = 512)]
public unsafe partial struct SurfaceDecal
{
    [FieldOffset(0)] public FXSystem fx;
    [FieldOffset(128)] public Vector Position;
    [FieldOffset(140)] public Vector Normal;
    [FieldOffset(152)] public float Size;
    [FieldOffset(156)] public uint Color;
    [FieldOffset(268)] public float Rotation;    // radians
}

[StructLayout(LayoutKind.Explicit, Size = 512)]
public unsafe partial struct ParticleTrail
{
    public const int MaxItems = 8;
    [FieldOffset(0)] public FXSystem fx;
    [FieldOffset(128)] public bool Alive;
    [FieldOffset(129)] public bool VariableBillboardPlacement;
    [FieldOffset(130)] public bool BillboardRotation;
    [FieldOffset(131)] public bool AdvancedRenderParticleLinkRendering;
    [FieldOffset(132)] public int Points;
    [FieldOffset(136)] public int Breaks;
    [FieldOffset(140)] public int TextureCount;
    [FieldOffset(144)] public fixed int Textures[MaxItems];
    [FieldOffset(176)] public int MaterialCount;
    [FieldOffset(180)] public fixed int Materials[MaxItems];
    [FieldOffset(212)] public int BillboardTexture;     // Texture*, in a 32-bit slot
    [FieldOffset(216)] public int BillboardMaterial;    // Material*
    [FieldOffset(220)] public int BillboardBlendMode;
    [FieldOffset(224)] public float BillboardStartSize;
    [FieldOffset(228)] public float BillboardEndSize;
    [FieldOffset(232)] public float BillboardDistance;
    [FieldOffset(236)] public uint BillboardColor;
    [FieldOffset(240)] public float VariableBillboardMinDistance;
    [FieldOffset(244)] public float VariableBillboardMaxDistance;
    [FieldOffset(248)] public float BillboardRotationSpeed;
    [FieldOffset(252)] public float BillboardRotationSpeedVariance;
    [FieldOffset(380)] public uint ParticleColor;
}

public struct FXManager
{
    public int Effects;
}

public unsafe struct BillBoard
{
    public Vector Position, Origin;
    public float Size, AngleDeg;
    public uint Color;
    public Texture* texture;
    public Material* material;
    public Camera* camera;
    public int SrcBlend, DestBlend;
}

// What the renderer keeps beside its native objects
public static unsafe class RenderStandIn
{
    internal static readonly List<IntPtr> s_videoTextures = new List<IntPtr>();
    internal static readonly Dictionary<int, VideoClip> s_videos = new Dictionary<int, VideoClip>();
    internal static readonly Dictionary<uint, IntPtr> s_effects = new Dictionary<uint, IntPtr>();
    public static readonly List<BillBoard> QueuedBillBoards = new List<BillBoard>();
    public static int BillBoardsDrawn;
    static int s_nextVideoId = 1;
    static uint s_nextHash = 1;

    public class VideoClip
    {
        public string File;
        public float Length, Time;
        public int Volume = 100;
        public bool Playing;
    }

    static readonly string[] VideoExtensions = { ".avi", ".wmv", ".mpg", ".mpeg", ".ogv", ".ogm", ".bik" };

    public static bool IsVideoFile(string file)
    {
        return Array.IndexOf(VideoExtensions, Path.GetExtension(file).ToLowerInvariant()) >= 0;
    }

    // The engine hands a script a texture of a file (as a GUI control's or a material's texture);
    // it is loaded when first used or preloaded. A video file plays for videoSeconds.
    public static MTexture LoadTexture(string file, float videoSeconds)
    {
        Texture* t = NativeMethods.Texture_Constructor((Texture*)NativeHeap.New((uint)sizeof(Texture)));
        NativeMethods.Texture_Load(t, NativeHeap.NewString(file), videoSeconds);
        MTexture texture = new MTexture(t);
        texture.needToDelete = true;
        return texture;
    }

    // The engine's video manager loads a video file and gives its file id
    public static int LoadVideo(string file, float seconds)
    {
        int id = s_nextVideoId++;
        s_videos[id] = new VideoClip { File = file, Length = seconds };
        return id;
    }

    // The weather raises a lightning flash; it fades out over half a second
    public static void Lightning(float intensity)
    {
        SkyController* sky = *(SkyController**)NativeMethods.SkyController_staticclass;
        if (sky != null)
            sky->Lightning = intensity;
    }

    // The engine spawns an effect (from a map or a script's request) and hands the script its hash
    public static FXSystemHash SpawnEffect(FXKind kind, MWorld world, float lifeTime)
    {
        FXSystem* fx = (FXSystem*)NativeHeap.New(512);
        fx->Kind = kind;
        fx->Hash = s_nextHash++;
        fx->LifeTime = lifeTime;
        fx->FrustumCulling = true;
        fx->world = world == null ? 0 : (int)world.m_world;
        if (kind == FXKind.ParticleSystem)
        {
            ((ParticleSystem*)fx)->Color = 0xFFFFFFFF;
            ((ParticleSystem*)fx)->AlphaMultiplier = 1f;
        }
        s_effects[fx->Hash] = (IntPtr)fx;
        FXSystemHash hash = new FXSystemHash();
        hash.HashIndex = fx->Hash;
        hash.systemPointer = fx;
        return hash;
    }

    internal static void TickEffect(FXSystem* fx, float dt)
    {
        fx->Age += dt;
        fx->Ticks++;
        if (fx->Kind == FXKind.ParticleTrail && ((ParticleTrail*)fx)->Alive)
            ((ParticleTrail*)fx)->Points++;
        if (fx->LifeTime > 0 && fx->Age >= fx->LifeTime)
        {
            s_effects.Remove(fx->Hash);
            NativeHeap.Delete(fx);
        }
    }

    internal static void TickVideo(Texture* t, float dt)
    {
        if (t->bPlaying == 0 || t->bPaused != 0)
            return;
        t->videoTime += dt;
        if (t->videoTime < t->videoLength)
            return;
        if (t->bLooping != 0 && t->videoLength > 0)
        {
            t->videoTime -= t->videoLength;
            t->loops++;
        }
        else
        {
            t->videoTime = t->videoLength;
            t->bPlaying = 0;
            t->bFinished = 1;
        }
    }

    // Width and height from a PNG or BMP header
    internal static bool ReadImageSize(string file, out int width, out int height)
    {
        width = height = 0;
        if (!File.Exists(file))
            return false;
        byte[] h = new byte[26];
        using (FileStream s = File.OpenRead(file))
            if (s.Read(h, 0, h.Length) < h.Length)
                return false;
        if (h[0] == 0x89 && h[1] == (byte)'P' && h[2] == (byte)'N' && h[3] == (byte)'G')
        {
            width = (h[16] << 24) | (h[17] << 16) | (h[18] << 8) | h[19];
            height = (h[20] << 24) | (h[21] << 16) | (h[22] << 8) | h[23];
            return true;
        }
        if (h[0] == (byte)'B' && h[1] == (byte)'M')
        {
            width = BitConverter.ToInt32(h, 18);
            height = Math.Abs(BitConverter.ToInt32(h, 22));
            return true;
        }
        return false;
    }
}

namespace ScriptingSystem
{
    public static unsafe partial class NativeMethods
    {
        // ---- Textures ----
        public static Texture* Texture_Constructor(Texture* t)
        {
            t->uTile = 1f;
            t->vTile = 1f;
            t->volume = 1f;
            t->usesLOD = 1;
            return t;
        }

        // Texture::Load: names the file; the data is loaded when the texture is preloaded or drawn
        public static void Texture_Load(Texture* t, sbyte* file, float videoSeconds)
        {
            Texture_Destroy(t);
            NativeHeap.Delete(t->fileName);
            t->fileName = NativeHeap.NewString(new string(file));
            bool video = RenderStandIn.IsVideoFile(new string(file));
            t->type = (int)(video ? MTextureType.TT_VIDEO : MTextureType.TT_2D);
            t->videoLength = video ? videoSeconds : 0f;
        }

        public static void Texture_PreLoad(Texture* t)
        {
            if (t->bLoaded != 0 || t->fileName == null)
                return;
            // Only the width and height in a PNG or BMP header are read here, and no pixel data is
            // loaded, unlike the engine's renderer, which loads the image itself. Any other image
            // format returns before bLoaded is set. A video counts as loaded even when its file
            // cannot be read.
            int w, h;
            if (RenderStandIn.ReadImageSize(new string(t->fileName), out w, out h))
            {
                t->width = w;
                t->height = h;
                t->depth = 1;
            }
            else if (t->type != (int)MTextureType.TT_VIDEO)
                return;
            t->bLoaded = 1;
            if (t->type == (int)MTextureType.TT_VIDEO)
                RenderStandIn.s_videoTextures.Add((IntPtr)t);
        }

        public static void Texture_Destroy(Texture* t)
        {
            RenderStandIn.s_videoTextures.Remove((IntPtr)t);
            t->bLoaded = 0;
            t->bPlaying = 0;
            t->bPaused = 0;
            t->videoTime = 0;
        }

        public static void Texture_Destructor(Texture* t)
        {
            Texture_Destroy(t);
            NativeHeap.Delete(t->fileName);
            t->fileName = null;
        }

        public static void Texture_SetVolume(Texture* t, float volume) { t->volume = volume; }
        public static float Texture_GetVolume(Texture* t) { return t->volume; }
        public static void Texture_SetIsLooping(Texture* t, bool loop) { t->bLooping = (byte)(loop ? 1 : 0); }
        public static bool Texture_IsLooping(Texture* t) { return t->bLooping != 0; }
        public static bool Texture_HasFinished(Texture* t) { return t->bFinished != 0; }
        public static bool Texture_IsLoaded(Texture* t) { return t->bLoaded != 0; }
        public static bool Texture_IsAnimated(Texture* t) { return t->type == (int)MTextureType.TT_VIDEO; }
        public static bool Texture_IsPlaying(Texture* t) { return t->bPlaying != 0 && t->bPaused == 0; }
        public static bool Texture_IsPaused(Texture* t) { return t->bPaused != 0; }
        public static bool Texture_IsStopped(Texture* t) { return t->bPlaying == 0; }

        // Playing a video loads it first
        public static void Texture_PlayVideo(Texture* t)
        {
            if (t->type != (int)MTextureType.TT_VIDEO)
                return;
            Texture_PreLoad(t);
            if (t->bFinished != 0)
                t->videoTime = 0;
            t->bPlaying = 1;
            t->bPaused = 0;
            t->bFinished = 0;
        }

        public static void Texture_PauseVideo(Texture* t)
        {
            if (t->bPlaying != 0)
                t->bPaused = 1;
        }

        public static void Texture_StopVideo(Texture* t)
        {
            t->bPlaying = 0;
            t->bPaused = 0;
            t->videoTime = 0;
        }

        public static void Texture_ResetVideo(Texture* t)
        {
            t->videoTime = 0;
            t->bFinished = 0;
            t->loops = 0;
        }

        // ---- Lights ----
        public static LightState* Light_GetCurrentState(Light* light) { return &light->currentState; }
        public static void Light_SetState(Light* light, LightState* state) { light->currentState = *state; }
        public static void Light_SetRange(Light* light, float range) { light->currentState.range = range; }
        public static void Light_SetDiffuse(Light* light, FloatColor* color) { light->currentState.diffuse = *color; }
        public static bool Light_IsDynamic(Light* light) { return light->bDynamic != 0; }
        public static void Light_SetDynamic(Light* light, bool dynamic) { light->bDynamic = (byte)(dynamic ? 1 : 0); }
        public static void Light_SetPlaysKeyframes(Light* light, bool plays) { light->bPlaysKeyframes = (byte)(plays ? 1 : 0); }

        // The light's include/exclude list is its actor's list (bIsExclusionList says which of the two)
        public static void Light_AddExcludeListMember(Light* light, Actor* member)
        {
            light->actor.AddExclusion(member->RefHandle);
            light->actor.HasIncludeExcludeList = true;
        }

        public static void Light_RemoveExcludeListMember(Light* light, Actor* member)
        {
            light->actor.RemoveExclusion(member->RefHandle);
            light->actor.HasIncludeExcludeList = light->actor.ExclusionList.Count > 0;
        }

        public static void Light_ClearExcludeList(Light* light)
        {
            light->actor.ExclusionList.Count = 0;
            light->actor.HasIncludeExcludeList = false;
        }

        // ---- Render wrap, CRender ----
        static RenderWrap* s_wrap;
        static CRender* s_render;
        public static bool* RenderWrap_bRenderWater = (bool*)NativeHeap.New(4);

        // The device the stand-in renders on: shader model 3
        public static RenderWrap* RenderWrap_GetWrap()
        {
            if (s_wrap == null)
            {
                s_wrap = (RenderWrap*)NativeHeap.New((uint)sizeof(RenderWrap));
                s_wrap->PixelShaderVersion = 3f;
                s_wrap->VertexShaderVersion = 3f;
                s_wrap->SupportPS11 = s_wrap->PixelShaderVersion >= 1.1f;
                s_wrap->ShadowmapSizePercent = 100f;
            }
            return s_wrap;
        }

        public static CRender* CRender_GetRenderer()
        {
            if (s_render == null)
            {
                s_render = (CRender*)NativeHeap.New((uint)sizeof(CRender));
                s_render->VisibleRange = 10000f;
            }
            return s_render;
        }

        public static CRender* CRender_GetCurrent() { return CRender_GetRenderer(); }
        public static float* CRender_GetVisibleRange() { return &CRender_GetRenderer()->VisibleRange; }

        // The renderer's frame: videos, the sky clock, lightning and effects run one frame on
        public static void CRender_Tick(CRender* render)
        {
            float dt = EngineCore.FrameSeconds;
            render->Frames++;
            foreach (IntPtr t in RenderStandIn.s_videoTextures.ToArray())
                RenderStandIn.TickVideo((Texture*)t, dt);
            foreach (RenderStandIn.VideoClip clip in RenderStandIn.s_videos.Values)
                if (clip.Playing && (clip.Time += dt) >= clip.Length)
                {
                    clip.Time = clip.Length;
                    clip.Playing = false;
                }
            SkyController* sky = *(SkyController**)SkyController_staticclass;
            if (sky != null)
            {
                sky->DayTime = (sky->DayTime + sky->Speed * dt) % 1440f;
                if (sky->DayTime < 0) sky->DayTime += 1440f;
                sky->Lightning = Math.Max(0f, sky->Lightning - 2f * dt);
            }
            foreach (IntPtr fx in new List<IntPtr>(RenderStandIn.s_effects.Values))
                RenderStandIn.TickEffect((FXSystem*)fx, dt);
        }

        // ---- Post-process ----
        static PostProcessManager* s_postProcess;

        public static PostProcessManager* GetPostProcessManager()
        {
            if (s_postProcess == null)
            {
                s_postProcess = (PostProcessManager*)NativeHeap.New((uint)sizeof(PostProcessManager));
                s_postProcess->Enabled = true;
            }
            return s_postProcess;
        }

        // Motion blur runs when it is on and the device has pixel shaders 2.0
        public static bool PostProcessManager_MotionBlurUsed(PostProcessManager* ppm)
        {
            return ppm->Enabled && ppm->EnableMotionBlur && RenderWrap_GetWrap()->PixelShaderVersion >= 2f;
        }

        public static void PostProcessManager_RenderEffects(PostProcessManager* ppm)
        {
            if (!ppm->Enabled)
                return;
            // No post-process effects are rendered in this stub, unlike the engine's post-process
            // manager: a frame only raises EffectsRendered, and MotionBlurPasses too when motion
            // blur would be used.
            ppm->EffectsRendered++;
            if (PostProcessManager_MotionBlurUsed(ppm))
                ppm->MotionBlurPasses++;
        }

        // ---- Sky controller: the static slot holds the engine's controller ----
        public static int* SkyController_staticclass = NewSkySlot();

        static int* NewSkySlot()
        {
            int* slot = (int*)NativeHeap.New(4);
            *slot = (int)NativeHeap.New((uint)sizeof(SkyController));
            return slot;
        }

        public static float SkyController_GetDayTime(int sky) { return ((SkyController*)sky)->DayTime; }
        public static void SkyController_SetDayTime(int sky, float minutes) { ((SkyController*)sky)->DayTime = minutes; }
        public static void SkyController_SetSpeed(int sky, float minutesPerGameSecond) { ((SkyController*)sky)->Speed = minutesPerGameSecond; }
        public static float SkyController_GetLightningIntensity(int sky) { return ((SkyController*)sky)->Lightning; }

        // ---- FX manager ----
        static FXManager* s_fxManager;

        public static FXManager* FXManager_GetFXManager()
        {
            if (s_fxManager == null)
                s_fxManager = (FXManager*)NativeHeap.New((uint)sizeof(FXManager));
            s_fxManager->Effects = RenderStandIn.s_effects.Count;
            return s_fxManager;
        }

        // An effect by its hash; null once the effect has died (or the hash names another one)
        public static FXSystem* FXManager_FindHashedFX(FXManager* manager, uint hash, FXSystem* fx)
        {
            IntPtr p;
            return RenderStandIn.s_effects.TryGetValue(hash, out p) && p == (IntPtr)fx ? fx : null;
        }

        public static void FXManager_Tick(FXManager* manager, World* world)
        {
            foreach (IntPtr fx in new List<IntPtr>(RenderStandIn.s_effects.Values))
                if (((FXSystem*)fx)->world == (int)world)
                    RenderStandIn.TickEffect((FXSystem*)fx, EngineCore.FrameSeconds);
        }

        public static void FXManager_Tick(FXManager* manager, FXSystem* fx)
        {
            RenderStandIn.TickEffect(fx, EngineCore.FrameSeconds);
        }

        // Draws the visible effects and the queued billboards (shaded ones when asked), then empties the queue
        public static void FXManager_PostRender(FXManager* manager, Camera* camera, bool drawShadedFX)
        {
            // Nothing is drawn in this stub: each effect that is not hidden only has its Renders
            // count raised, and each billboard passing the material check only adds to
            // BillBoardsDrawn, whereas the engine's renderer actually draws the effects and
            // billboards.
            foreach (IntPtr fx in RenderStandIn.s_effects.Values)
                if (!((FXSystem*)fx)->IsHidden)
                    ((FXSystem*)fx)->Renders++;
            RenderStandIn.BillBoardsDrawn = 0;
            foreach (BillBoard b in RenderStandIn.QueuedBillBoards)
                if (b.material == null || drawShadedFX)
                    RenderStandIn.BillBoardsDrawn++;
            RenderStandIn.QueuedBillBoards.Clear();
        }

        public static void AddBillBoard(Vector* pos, float size, uint color, Texture* texture, Material* material, Camera* camera, BlendMode src, BlendMode dest)
        {
            AddBillBoardRotated(pos, pos, size, 0f, color, texture, material, camera, src, dest);
        }

        public static void AddBillBoardRotated(Vector* pos, Vector* origin, float size, float angleDeg, uint color, Texture* texture, Material* material, Camera* camera, BlendMode src, BlendMode dest)
        {
            RenderStandIn.QueuedBillBoards.Add(new BillBoard { Position = *pos, Origin = *origin, Size = size, AngleDeg = angleDeg, Color = color, texture = texture, material = material, camera = camera, SrcBlend = src.Value, DestBlend = dest.Value });
        }

        public static void SetFXFlagCulling(FXSystem* fx, bool cull) { fx->FrustumCulling = cull; }

        public static void LightBeam_SetupMatrices(LightBeam* beam, Vector* pos, Vector* dir)
        {
            beam->Position = *pos;
            beam->Direction = *dir;
        }

        // Four vertices a unit; each unit is SizeMultiplier times the one before
        public static void LightBeam_SetVertices(LightBeam* beam)
        {
            beam->VertexCount = beam->NumUnits * 4;
            beam->EndSize = beam->NumUnits > 0 ? beam->StartSize * (float)Math.Pow(beam->SizeMultiplier, beam->NumUnits - 1) * beam->TotalScalingFactor : 0f;
        }

        public static void LightBeam_SetColor(LightBeam* beam, uint color) { beam->Color = color; }

        public static void SurfaceDecal_SetupMatrix(SurfaceDecal* decal, Vector* pos, Vector* dir, float size)
        {
            decal->Position = *pos;
            decal->Normal = *dir;
            if (size >= 0)
                decal->Size = size;
        }

        public static void SurfaceDecal_SetSize(SurfaceDecal* decal, float size) { decal->Size = size; }
        public static void SurfaceDecal_SetColor(SurfaceDecal* decal, uint color) { decal->Color = color; }

        public static void Laser_SetEndPoints(Laser* laser, Vector* start, Vector* end)
        {
            laser->Start = *start;
            laser->End = *end;
            float dx = end->x - start->x, dy = end->y - start->y, dz = end->z - start->z;
            laser->Length = (float)Math.Sqrt(dx * dx + dy * dy + dz * dz);
        }

        public static void Laser_SetColor(Laser* laser, uint color) { laser->Color = color; }

        public static void ParticleTrail_SetAlive(ParticleTrail* trail, bool alive) { trail->Alive = alive; }

        public static void ParticleTrail_AddTexture(ParticleTrail* trail, Texture* texture)
        {
            if (trail->TextureCount < ParticleTrail.MaxItems)
                trail->Textures[trail->TextureCount++] = (int)texture;
        }

        public static void ParticleTrail_AddMaterial(ParticleTrail* trail, Material* material)
        {
            if (trail->MaterialCount < ParticleTrail.MaxItems)
                trail->Materials[trail->MaterialCount++] = (int)material;
        }

        public static void ParticleTrail_SetBillBoardTexture(ParticleTrail* trail, Texture* texture, BlendMode blend, float startSize, float endSize, float distance, uint color)
        {
            trail->BillboardTexture = (int)texture;
            trail->BillboardMaterial = 0;
            SetTrailBillboard(trail, blend, startSize, endSize, distance, color);
        }

        public static void ParticleTrail_SetBillBoardMaterial(ParticleTrail* trail, Material* material, BlendMode blend, float startSize, float endSize, float distance, uint color)
        {
            trail->BillboardMaterial = (int)material;
            trail->BillboardTexture = 0;
            SetTrailBillboard(trail, blend, startSize, endSize, distance, color);
        }

        static void SetTrailBillboard(ParticleTrail* trail, BlendMode blend, float startSize, float endSize, float distance, uint color)
        {
            trail->BillboardBlendMode = blend.Value;
            trail->BillboardStartSize = startSize;
            trail->BillboardEndSize = endSize;
            trail->BillboardDistance = distance;
            trail->BillboardColor = color;
        }

        public static void ParticleTrail_AddBreak(ParticleTrail* trail) { trail->Breaks++; }

        public static void ParticleTrail_ClearTrail(ParticleTrail* trail)
        {
            trail->Points = 0;
            trail->Breaks = 0;
        }

        public static void ParticleTrail_ActivateVariableBillboardPlacement(ParticleTrail* trail, bool on) { trail->VariableBillboardPlacement = on; }

        public static void ParticleTrail_SetVariableBillboardPlacementParams(ParticleTrail* trail, float min, float max)
        {
            trail->VariableBillboardMinDistance = min;
            trail->VariableBillboardMaxDistance = max;
        }

        public static void ParticleTrail_ActivateBillboardRotation(ParticleTrail* trail, bool on) { trail->BillboardRotation = on; }

        public static void ParticleTrail_SetBillboardRotationParams(ParticleTrail* trail, float speed, float variance)
        {
            trail->BillboardRotationSpeed = speed;
            trail->BillboardRotationSpeedVariance = variance;
        }

        public static void ParticleTrail_ActivateAdvancedRenderParticleLinkRendering(ParticleTrail* trail, bool on) { trail->AdvancedRenderParticleLinkRendering = on; }
    }

    public static unsafe partial class InternalUtilityMethods
    {
        // ---- Video manager: plays the video files the engine loaded, by file id ----
        static void* s_videoManager;

        public static void* NativeREVideoManager()
        {
            if (s_videoManager == null)
                s_videoManager = NativeHeap.New(16);
            return s_videoManager;
        }

        static RenderStandIn.VideoClip Clip(int fileID)
        {
            RenderStandIn.VideoClip clip;
            RenderStandIn.s_videos.TryGetValue(fileID, out clip);
            return clip;
        }

        public static void NativeVideoMgr_Play(void* mgr, int fileID)
        {
            RenderStandIn.VideoClip clip = Clip(fileID);
            if (clip == null) return;
            if (clip.Time >= clip.Length) clip.Time = 0;
            clip.Playing = true;
        }

        public static void NativeVideoMgr_Stop(void* mgr, int fileID)
        {
            RenderStandIn.VideoClip clip = Clip(fileID);
            if (clip == null) return;
            clip.Playing = false;
            clip.Time = 0;
        }

        public static void NativeVideoMgr_Restart(void* mgr, int fileID)
        {
            RenderStandIn.VideoClip clip = Clip(fileID);
            if (clip == null) return;
            clip.Time = 0;
            clip.Playing = true;
        }

        public static void NativeVideoMgr_Unload(void* mgr, int fileID) { RenderStandIn.s_videos.Remove(fileID); }
        public static void NativeVideoMgr_UnloadAll(void* mgr) { RenderStandIn.s_videos.Clear(); }

        public static void NativeVideoMgr_StopAll(void* mgr)
        {
            foreach (int id in new List<int>(RenderStandIn.s_videos.Keys))
                NativeVideoMgr_Stop(mgr, id);
        }

        public static void NativeVideoMgr_AudioSetVolume(void* mgr, int fileID, int volume)
        {
            RenderStandIn.VideoClip clip = Clip(fileID);
            if (clip != null) clip.Volume = Math.Max(0, Math.Min(100, volume));
        }

        public static bool NativeVideoMgr_IsPlaying(void* mgr, int fileID)
        {
            RenderStandIn.VideoClip clip = Clip(fileID);
            return clip != null && clip.Playing;
        }

        public static bool NativeVideoMgr_IsAnyPlaying(void* mgr)
        {
            foreach (RenderStandIn.VideoClip clip in RenderStandIn.s_videos.Values)
                if (clip.Playing) return true;
            return false;
        }
    }
}
