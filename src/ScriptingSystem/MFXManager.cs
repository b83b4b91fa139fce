/*
 * Lets scripts drive native visual effects that they refer to through FXSystemHash handles. Nearly
 * every setter follows one path. It returns if the handle is null, resolves the handle with
 * FXManager_FindHashedFX, and returns if the lookup gives null. It then casts the result to the
 * concrete effect type (particle system, light beam, surface decal, laser or particle trail) and
 * either calls a native helper or writes a field at a fixed offset. Offsets on int or float
 * pointers count in four-byte slots, while those on byte or bool pointers count single bytes. The
 * billboard queue methods, Tick and PostRender go straight to native calls without a handle.
 */
using System.Runtime.InteropServices;
using static ScriptingSystem.NativeMethods;

namespace ScriptingSystem
{
    /// <summary>
    /// This handle to a native effect holds the hash index and pointer that every setter below
    /// hands to FXManager_FindHashedFX. Whenever that lookup yields null, the setter does nothing.
    /// </summary>
    public class FXSystemHash
    {
        internal uint HashIndex;
        unsafe internal FXSystem* systemPointer;
    }

    public partial class MFXManager
    {
        /// <summary>
        /// Ticks the whole effect manager for one world, and skips the call when
        /// FXManager_GetFXManager returns null.
        /// </summary>
        unsafe public static void Tick(MWorld world)
        {
            if (FXManager_GetFXManager() != null)
                FXManager_Tick(FXManager_GetFXManager(), world.m_world);
        }

        /// <summary>
        /// Ticks one effect by calling FXManager_Tick with the resolved effect pointer instead of a
        /// world. A null handle or a failed lookup skips the call.
        /// </summary>
        unsafe public static void TickEffect(FXSystemHash systemHash)
        {
            if (systemHash != null)
            {
                FXSystem* fx = FXManager_FindHashedFX(FXManager_GetFXManager(), systemHash.HashIndex, systemHash.systemPointer);
                if (fx != null)
                    FXManager_Tick(FXManager_GetFXManager(), fx);
            }
        }

        /// <summary>
        /// Queues a textured billboard, passing null for the material. The two MBlendMode values
        /// are cast to the native BlendMode by their numeric value.
        /// </summary>
        unsafe public static void QueueBillBoard(MCamera camera, MVector pos, float size, uint color, MTexture texture, MBlendMode src, MBlendMode dest)
        {
            AddBillBoard(pos.m_vector, size, color, texture.m_texture, null, camera.m_camera, (BlendMode)src, (BlendMode)dest);
        }

        /// <summary>
        /// This is the shaded mirror of QueueBillBoard: the material is passed and the texture
        /// argument is null.
        /// </summary>
        unsafe public static void QueueShadedBillBoard(MCamera camera, MVector pos, float size, uint color, MMaterial mat, MBlendMode src, MBlendMode dest)
        {
            AddBillBoard(pos.m_vector, size, color, null, mat.m_material, camera.m_camera, (BlendMode)src, (BlendMode)dest);
        }

        /// <summary>
        /// This rotated variant passes the origin and an angle in degrees unchanged to
        /// AddBillBoardRotated, with a texture and a null material.
        /// </summary>
        unsafe public static void QueueBillBoardRotated(MCamera camera, MVector pos, MVector origin, float size, float angleDeg, uint color, MTexture texture, MBlendMode src, MBlendMode dest)
        {
            AddBillBoardRotated(pos.m_vector, origin.m_vector, size, angleDeg, color, texture.m_texture, null, camera.m_camera, (BlendMode)src, (BlendMode)dest);
        }

        /// <summary>
        /// This rotated shaded variant passes the material and a null texture, with the same origin
        /// and angle handling.
        /// </summary>
        unsafe public static void QueueShadedBillBoardRotated(MCamera camera, MVector pos, MVector origin, float size, float angleDeg, uint color, MMaterial mat, MBlendMode src, MBlendMode dest)
        {
            AddBillBoardRotated(pos.m_vector, origin.m_vector, size, angleDeg, color, null, mat.m_material, camera.m_camera, (BlendMode)src, (BlendMode)dest);
        }



        /// <summary>
        /// Writes the flag into byte 281 of the particle system. Since bool is one byte, the offset
        /// counts bytes.
        /// </summary>
        unsafe public static void SetParticleSystem_StartAllParticlesSpawned(FXSystemHash systemHash, [MarshalAs(UnmanagedType.U1)] bool startAllParticlesSpawned)
        {
            if (systemHash != null)
            {
                ParticleSystem* particleSystem = (ParticleSystem*)FXManager_FindHashedFX(FXManager_GetFXManager(), systemHash.HashIndex, systemHash.systemPointer);
                if (particleSystem != null)
                {
                    *((bool*)particleSystem + 281) = startAllParticlesSpawned;
                }
            }
        }

        /// <summary>
        /// The color's 32 bits are stored at byte 284 through an int cast. In the default unchecked
        /// context the cast keeps the bit pattern, so a value such as 0xFF000000 is stored as a
        /// negative int with identical bits.
        /// </summary>
        unsafe public static void SetParticleSystemColor(FXSystemHash systemHash, uint color)
        {
            if (systemHash != null)
            {
                ParticleSystem* particleSystem = (ParticleSystem*)FXManager_FindHashedFX(FXManager_GetFXManager(), systemHash.HashIndex, systemHash.systemPointer);
                if (particleSystem != null)
                {
                    *(int*)((byte*)particleSystem + 284) = (int)color;
                }
            }
        }

        /// <summary>
        /// The multiplier is a float written at byte 288, in the four bytes just after the color
        /// word.
        /// </summary>
        unsafe public static void SetParticleSystemAlphaMultiplier(FXSystemHash systemHash, float alphaMultiplier)
        {
            if (systemHash != null)
            {
                ParticleSystem* particleSystem = (ParticleSystem*)FXManager_FindHashedFX(FXManager_GetFXManager(), systemHash.HashIndex, systemHash.systemPointer);
                if (particleSystem != null)
                {
                    *(float*)((byte*)particleSystem + 288) = alphaMultiplier;
                }
            }
        }

        /// <summary>
        /// Position and direction go through LightBeam_SetupMatrices rather than direct field
        /// writes.
        /// </summary>
        unsafe public static void SetLightBeamTransformation(FXSystemHash systemHash, MVector Pos, MVector Dir)
        {
            if (systemHash != null)
            {
                LightBeam* lightBeam = (LightBeam*)FXManager_FindHashedFX(FXManager_GetFXManager(), systemHash.HashIndex, systemHash.systemPointer);
                if (lightBeam != null)
                {
                    LightBeam_SetupMatrices(lightBeam, Pos.m_vector, Dir.m_vector);
                }
            }
        }

        /// <summary>
        /// The int and float pointer steps are four bytes each, so slots 51 to 56 cover bytes 204
        /// to 227 of the beam. The count goes in slot 51, color in 52, distance multiplier in 53,
        /// total scaling in 54, start size in 55 and size multiplier in 56. LightBeam_SetVertices
        /// runs only after all six writes, so anything it derives from these fields uses the new
        /// values.
        /// </summary>
        unsafe public static void SetLightBeamProperties(FXSystemHash systemHash, uint color, int NumUnits, float DistanceMultiplier, float StartSize, float SizeMultiplier, float TotalScalingFactor)
        {
            if (systemHash != null)
            {
                LightBeam* lightBeam = (LightBeam*)FXManager_FindHashedFX(FXManager_GetFXManager(), systemHash.HashIndex, systemHash.systemPointer);
                if (lightBeam != null)
                {
                    *((int*)lightBeam + 51) = NumUnits;
                    *((int*)lightBeam + 52) = (int)color;
                    *((float*)lightBeam + 53) = DistanceMultiplier;
                    *((float*)lightBeam + 55) = StartSize;
                    *((float*)lightBeam + 56) = SizeMultiplier;
                    *((float*)lightBeam + 54) = TotalScalingFactor;
                    LightBeam_SetVertices(lightBeam);
                }
            }
        }

        /// <summary>
        /// Unlike SetLightBeamProperties, which stores the color directly in slot 52, this method
        /// hands the color to LightBeam_SetColor.
        /// </summary>
        unsafe public static void SetLightBeamColor(FXSystemHash systemHash, uint color)
        {
            if (systemHash != null)
            {
                LightBeam* lightBeam = (LightBeam*)FXManager_FindHashedFX(FXManager_GetFXManager(), systemHash.HashIndex, systemHash.systemPointer);
                if (lightBeam != null)
                {
                    LightBeam_SetColor(lightBeam, color);
                }
            }
        }

        /// <summary>
        /// Converts degrees to radians before storing the value in float slot 67 (byte 268). For
        /// example, 90 becomes about 1.5708 and 180 about 3.1416.
        /// </summary>
        unsafe public static void SetSurfaceDecalRotation(FXSystemHash systemHash, float angleDegrees)
        {
            if (systemHash != null)
            {
                SurfaceDecal* surfaceDecal = (SurfaceDecal*)FXManager_FindHashedFX(FXManager_GetFXManager(), systemHash.HashIndex, systemHash.systemPointer);
                if (surfaceDecal != null)
                {
                    *((float*)surfaceDecal + 67) = angleDegrees * (3.1415926535897931f / 180.0f);
                }
            }
        }

        /// <summary>
        /// The caller's size goes to SurfaceDecal_SetupMatrix together with the position and
        /// direction.
        /// </summary>
        unsafe public static void SetSurfaceDecalTransformation(FXSystemHash systemHash, MVector Pos, MVector Dir, float size)
        {
            if (systemHash != null)
            {
                SurfaceDecal* surfaceDecal = (SurfaceDecal*)FXManager_FindHashedFX(FXManager_GetFXManager(), systemHash.HashIndex, systemHash.systemPointer);
                if (surfaceDecal != null)
                {
                    SurfaceDecal_SetupMatrix(surfaceDecal, Pos.m_vector, Dir.m_vector, size);
                }
            }
        }

        /// <summary>
        /// This overload has no size parameter and passes -1.0f as the size argument to
        /// SurfaceDecal_SetupMatrix.
        /// </summary>
        unsafe public static void SetSurfaceDecalTransformation(FXSystemHash systemHash, MVector Pos, MVector Dir)
        {
            if (systemHash != null)
            {
                SurfaceDecal* surfaceDecal = (SurfaceDecal*)FXManager_FindHashedFX(FXManager_GetFXManager(), systemHash.HashIndex, systemHash.systemPointer);
                if (surfaceDecal != null)
                {
                    SurfaceDecal_SetupMatrix(surfaceDecal, Pos.m_vector, Dir.m_vector, -1.0f);
                }
            }
        }

        /// <summary>
        /// Resizing is done by the native SurfaceDecal_SetSize, not by a field write.
        /// </summary>
        unsafe public static void SetSurfaceDecalSize(FXSystemHash systemHash, float size)
        {
            if (systemHash != null)
            {
                SurfaceDecal* surfaceDecal = (SurfaceDecal*)FXManager_FindHashedFX(FXManager_GetFXManager(), systemHash.HashIndex, systemHash.systemPointer);
                if (surfaceDecal != null)
                {
                    SurfaceDecal_SetSize(surfaceDecal, size);
                }
            }
        }

        /// <summary>
        /// Color is handed to SurfaceDecal_SetColor rather than written into the decal directly.
        /// </summary>
        unsafe public static void SetSurfaceDecalColor(FXSystemHash systemHash, uint color)
        {
            if (systemHash != null)
            {
                SurfaceDecal* surfaceDecal = (SurfaceDecal*)FXManager_FindHashedFX(FXManager_GetFXManager(), systemHash.HashIndex, systemHash.systemPointer);
                if (surfaceDecal != null)
                {
                    SurfaceDecal_SetColor(surfaceDecal, color);
                }
            }
        }

        /// <summary>
        /// Both end points are passed to Laser_SetEndPoints in one call.
        /// </summary>
        unsafe public static void SetLaserEndPoints(FXSystemHash systemHash, MVector startPos, MVector endPos)
        {
            if (systemHash != null)
            {
                Laser* laser = (Laser*)FXManager_FindHashedFX(FXManager_GetFXManager(), systemHash.HashIndex, systemHash.systemPointer);
                if (laser != null)
                {
                    Laser_SetEndPoints(laser, startPos.m_vector, endPos.m_vector);
                }
            }
        }

        /// <summary>
        /// Width is stored directly as a float in slot 52 (byte 208) of the laser, and nothing is
        /// recomputed afterwards in this method.
        /// </summary>
        unsafe public static void SetLaserWidth(FXSystemHash systemHash, float width)
        {
            if (systemHash != null)
            {
                Laser* laser = (Laser*)FXManager_FindHashedFX(FXManager_GetFXManager(), systemHash.HashIndex, systemHash.systemPointer);
                if (laser != null)
                {
                    *((float*)laser + 52) = width;
                }
            }
        }

        /// <summary>
        /// Color goes through the native Laser_SetColor.
        /// </summary>
        unsafe public static void SetLaserColor(FXSystemHash systemHash, uint color)
        {
            if (systemHash != null)
            {
                Laser* laser = (Laser*)FXManager_FindHashedFX(FXManager_GetFXManager(), systemHash.HashIndex, systemHash.systemPointer);
                if (laser != null)
                {
                    Laser_SetColor(laser, color);
                }
            }
        }

        /// <summary>
        /// Stores the texture's m_texture, converted to int, in slot 53 (byte 212).
        /// SetLaserMaterial uses the next slot. The texture argument must not be null, because its
        /// field is read once the laser is found.
        /// </summary>
        unsafe public static void SetLaserTexture(FXSystemHash systemHash, MTexture texture)
        {
            if (systemHash != null)
            {
                Laser* laser = (Laser*)FXManager_FindHashedFX(FXManager_GetFXManager(), systemHash.HashIndex, systemHash.systemPointer);
                if (laser != null)
                {
                    *((int*)laser + 53) = (int)texture.m_texture;
                }
            }
        }

        /// <summary>
        /// Stores the material's m_material, converted to int, in slot 54 (byte 216), the slot
        /// after the texture.
        /// </summary>
        unsafe public static void SetLaserMaterial(FXSystemHash systemHash, MMaterial mat)
        {
            if (systemHash != null)
            {
                Laser* laser = (Laser*)FXManager_FindHashedFX(FXManager_GetFXManager(), systemHash.HashIndex, systemHash.systemPointer);
                if (laser != null)
                {
                    *((int*)laser + 54) = (int)mat.m_material;
                }
            }
        }

        /// <summary>
        /// Culling is set by SetFXFlagCulling on the untyped FXSystem pointer rather than by a
        /// field write.
        /// </summary>
        unsafe public static void SetEffectFrustumCulling(FXSystemHash systemHash, [MarshalAs(UnmanagedType.U1)] bool cull)
        {
            if (systemHash != null)
            {
                FXSystem* fx = FXManager_FindHashedFX(FXManager_GetFXManager(), systemHash.HashIndex, systemHash.systemPointer);
                if (fx != null)
                    SetFXFlagCulling(fx, cull);
            }
        }

        /// <summary>
        /// Writes byte 112 of the untyped FXSystem pointer, with no cast to a concrete effect type.
        /// </summary>
        unsafe public static void SetEffectHidden(FXSystemHash systemHash, [MarshalAs(UnmanagedType.U1)] bool IsHidden)
        {
            if (systemHash != null)
            {
                FXSystem* fx = FXManager_FindHashedFX(FXManager_GetFXManager(), systemHash.HashIndex, systemHash.systemPointer);
                if (fx != null)
                    *((bool*)fx + 112) = IsHidden;
            }
        }

        /// <summary>
        /// Writes the sorting flag into byte 8 of the untyped FXSystem pointer.
        /// </summary>
        unsafe public static void SetEffectSorting(FXSystemHash systemHash, [MarshalAs(UnmanagedType.U1)] bool EnableSorting)
        {
            if (systemHash != null)
            {
                FXSystem* fx = FXManager_FindHashedFX(FXManager_GetFXManager(), systemHash.HashIndex, systemHash.systemPointer);
                if (fx != null)
                    *((bool*)fx + 8) = EnableSorting;
            }
        }

        /// <summary>
        /// Stores the world pointer as an int in slot 29 (byte 116), and a null world stores 0. The
        /// nested if has no braces, so the else pairs with the world check, not with the fx check.
        /// </summary>
        unsafe public static void SetEffectWorld(FXSystemHash systemHash, MWorld world)
        {
            if (systemHash != null)
            {
                FXSystem* fx = FXManager_FindHashedFX(FXManager_GetFXManager(), systemHash.HashIndex, systemHash.systemPointer);
                if (fx != null)
                    if (world != null)
                        *((int*)fx + 29) = (int)world.m_world;
                    else
                        *((int*)fx + 29) = 0;
            }
        }

        /// <summary>
        /// Aliveness is handed to ParticleTrail_SetAlive.
        /// </summary>
        unsafe public static void ParticleTrail_IsAlive(FXSystemHash systemHash, [MarshalAs(UnmanagedType.U1)] bool bAlive)
        {
            if (systemHash != null)
            {
                ParticleTrail* trail = (ParticleTrail*)FXManager_FindHashedFX(FXManager_GetFXManager(), systemHash.HashIndex, systemHash.systemPointer);
                if (trail != null)
                    ParticleTrail_SetAlive(trail, bAlive);
            }
        }

        /// <summary>
        /// Appends each texture in array order through the native add call, without removing
        /// textures already on the trail. An empty array changes nothing. Once the trail is found,
        /// a null array or a null element throws NullReferenceException.
        /// </summary>
        unsafe public static void ParticleTrail_SetTextures(FXSystemHash systemHash, MTexture[] Textures)
        {
            if (systemHash != null)
            {
                ParticleTrail* trail = (ParticleTrail*)FXManager_FindHashedFX(FXManager_GetFXManager(), systemHash.HashIndex, systemHash.systemPointer);
                if (trail != null)
                {
                    foreach (MTexture tex in Textures)
                    {
                        // The call is qualified with NativeMethods because the bare name would
                        // bind to this class's own ParticleTrail_AddTexture, since members of the
                        // class are found before those brought in by using static.
                        NativeMethods.ParticleTrail_AddTexture(trail, tex.m_texture);
                    }
                }
            }
        }

        /// <summary>
        /// Adds one texture to the trail, and the same name qualification applies as in
        /// ParticleTrail_SetTextures.
        /// </summary>
        unsafe public static void ParticleTrail_AddTexture(FXSystemHash systemHash, MTexture texture)
        {
            if (systemHash != null)
            {
                ParticleTrail* trail = (ParticleTrail*)FXManager_FindHashedFX(FXManager_GetFXManager(), systemHash.HashIndex, systemHash.systemPointer);
                if (trail != null)
                    NativeMethods.ParticleTrail_AddTexture(trail, texture.m_texture);
            }
        }

        /// <summary>
        /// Appends each material in order, leaving existing materials in place. An empty array adds
        /// nothing, and a null array or element throws once the trail is found.
        /// </summary>
        unsafe public static void ParticleTrail_SetMaterials(FXSystemHash systemHash, MMaterial[] Materials)
        {
            if (systemHash != null)
            {
                ParticleTrail* trail = (ParticleTrail*)FXManager_FindHashedFX(FXManager_GetFXManager(), systemHash.HashIndex, systemHash.systemPointer);
                if (trail != null)
                {
                    foreach (MMaterial mat in Materials)
                    {
                        NativeMethods.ParticleTrail_AddMaterial(trail, mat.m_material);
                    }
                }
            }
        }

        /// <summary>
        /// Adds a single material through the qualified native call, so this method does not call
        /// itself.
        /// </summary>
        unsafe public static void ParticleTrail_AddMaterial(FXSystemHash systemHash, MMaterial material)
        {
            if (systemHash != null)
            {
                ParticleTrail* trail = (ParticleTrail*)FXManager_FindHashedFX(FXManager_GetFXManager(), systemHash.HashIndex, systemHash.systemPointer);
                if (trail != null)
                    NativeMethods.ParticleTrail_AddMaterial(trail, material.m_material);
            }
        }

        /// <summary>
        /// The texture, blend mode (cast to BlendMode by numeric value), start and end sizes,
        /// distance and color are forwarded in one native call.
        /// </summary>
        unsafe public static void ParticleTrail_SetBillboardTexture(FXSystemHash systemHash, MTexture billboardTexture, MBlendMode billboardBlendMode, float fBillboardStartSize, float fBillboardEndSize, float fBillboardDistance, uint BillboardColor)
        {
            if (systemHash != null)
            {
                ParticleTrail* trail = (ParticleTrail*)FXManager_FindHashedFX(FXManager_GetFXManager(), systemHash.HashIndex, systemHash.systemPointer);
                if (trail != null)
                    ParticleTrail_SetBillBoardTexture(trail, billboardTexture.m_texture, (BlendMode)billboardBlendMode, fBillboardStartSize, fBillboardEndSize, fBillboardDistance, BillboardColor);
            }
        }

        /// <summary>
        /// This is the material counterpart of ParticleTrail_SetBillboardTexture, with the same
        /// argument order.
        /// </summary>
        unsafe public static void ParticleTrail_SetBillboardMaterial(FXSystemHash systemHash, MMaterial billboardMaterial, MBlendMode billboardBlendMode, float fBillboardStartSize, float fBillboardEndSize, float fBillboardDistance, uint BillboardColor)
        {
            if (systemHash != null)
            {
                ParticleTrail* trail = (ParticleTrail*)FXManager_FindHashedFX(FXManager_GetFXManager(), systemHash.HashIndex, systemHash.systemPointer);
                if (trail != null)
                    ParticleTrail_SetBillBoardMaterial(trail, billboardMaterial.m_material, (BlendMode)billboardBlendMode, fBillboardStartSize, fBillboardEndSize, fBillboardDistance, BillboardColor);
            }
        }

        /// <summary>
        /// The particle color is a direct int store in slot 95 (byte 380) of the trail, keeping the
        /// uint's bit pattern.
        /// </summary>
        unsafe public static void ParticleTrail_SetParticleColor(FXSystemHash systemHash, uint particleColor)
        {
            if (systemHash != null)
            {
                ParticleTrail* trail = (ParticleTrail*)FXManager_FindHashedFX(FXManager_GetFXManager(), systemHash.HashIndex, systemHash.systemPointer);
                if (trail != null)
                    *((int*)trail + 95) = (int)particleColor;
            }
        }

        /// <summary>
        /// The break is added by the native call of the same name, qualified so it does not resolve
        /// to this method.
        /// </summary>
        unsafe public static void ParticleTrail_AddBreak(FXSystemHash systemHash)
        {
            if (systemHash != null)
            {
                ParticleTrail* trail = (ParticleTrail*)FXManager_FindHashedFX(FXManager_GetFXManager(), systemHash.HashIndex, systemHash.systemPointer);
                if (trail != null)
                    NativeMethods.ParticleTrail_AddBreak(trail);
            }
        }

        /// <summary>
        /// Clearing is done by ParticleTrail_ClearTrail.
        /// </summary>
        unsafe public static void ParticleTrail_Clear(FXSystemHash systemHash)
        {
            if (systemHash != null)
            {
                ParticleTrail* trail = (ParticleTrail*)FXManager_FindHashedFX(FXManager_GetFXManager(), systemHash.HashIndex, systemHash.systemPointer);
                if (trail != null)
                    ParticleTrail_ClearTrail(trail);
            }
        }

        /// <summary>
        /// This method and the four trail methods after it each forward their arguments unchanged
        /// to the native call of the same name. The NativeMethods prefix keeps each call from
        /// resolving to the managed method itself.
        /// </summary>
        unsafe public static void ParticleTrail_ActivateVariableBillboardPlacement(FXSystemHash systemHash, [MarshalAs(UnmanagedType.U1)] bool bVariableBillboardPlacement)
        {
            if (systemHash != null)
            {
                ParticleTrail* trail = (ParticleTrail*)FXManager_FindHashedFX(FXManager_GetFXManager(), systemHash.HashIndex, systemHash.systemPointer);
                if (trail != null)
                    NativeMethods.ParticleTrail_ActivateVariableBillboardPlacement(trail, bVariableBillboardPlacement);
            }
        }

        unsafe public static void ParticleTrail_SetVariableBillboardPlacementParams(FXSystemHash systemHash, float fVariableBillboardMinDistance, float fVariableBillboardMaxDistance)
        {
            if (systemHash != null)
            {
                ParticleTrail* trail = (ParticleTrail*)FXManager_FindHashedFX(FXManager_GetFXManager(), systemHash.HashIndex, systemHash.systemPointer);
                if (trail != null)
                    NativeMethods.ParticleTrail_SetVariableBillboardPlacementParams(trail, fVariableBillboardMinDistance, fVariableBillboardMaxDistance);
            }
        }

        unsafe public static void ParticleTrail_ActivateBillboardRotation(FXSystemHash systemHash, [MarshalAs(UnmanagedType.U1)] bool bBillboardRotation)
        {
            if (systemHash != null)
            {
                ParticleTrail* trail = (ParticleTrail*)FXManager_FindHashedFX(FXManager_GetFXManager(), systemHash.HashIndex, systemHash.systemPointer);
                if (trail != null)
                    NativeMethods.ParticleTrail_ActivateBillboardRotation(trail, bBillboardRotation);
            }
        }

        unsafe public static void ParticleTrail_SetBillboardRotationParams(FXSystemHash systemHash, float fBillboardRotationSpeed, float fBillboardRotationSpeedVariance)
        {
            if (systemHash != null)
            {
                ParticleTrail* trail = (ParticleTrail*)FXManager_FindHashedFX(FXManager_GetFXManager(), systemHash.HashIndex, systemHash.systemPointer);
                if (trail != null)
                    NativeMethods.ParticleTrail_SetBillboardRotationParams(trail, fBillboardRotationSpeed, fBillboardRotationSpeedVariance);
            }
        }

        unsafe public static void ParticleTrail_ActivateAdvancedRenderParticleLinkRendering(FXSystemHash systemHash, [MarshalAs(UnmanagedType.U1)] bool bAdvancedRenderParticleLinkRendering)
        {
            if (systemHash != null)
            {
                ParticleTrail* trail = (ParticleTrail*)FXManager_FindHashedFX(FXManager_GetFXManager(), systemHash.HashIndex, systemHash.systemPointer);
                if (trail != null)
                    NativeMethods.ParticleTrail_ActivateAdvancedRenderParticleLinkRendering(trail, bAdvancedRenderParticleLinkRendering);
            }
        }

        /// <summary>
        /// Draws the manager's effects for one camera, and DrawShadedFX is marshalled as one byte.
        /// </summary>
        unsafe public static void PostRender(MCamera camera, [MarshalAs(UnmanagedType.U1)]bool DrawShadedFX)
        {
            FXManager_PostRender(FXManager_GetFXManager(), camera.m_camera, DrawShadedFX);
        }

        /// <summary>
        /// This overload always passes true for DrawShadedFX.
        /// </summary>
        unsafe public static void PostRender(MCamera camera)
        {
            FXManager_PostRender(FXManager_GetFXManager(), camera.m_camera, true);
        }
    }
}
