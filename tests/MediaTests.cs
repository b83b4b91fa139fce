/*
 * Checks the media wrappers by driving the engine frame by frame. The areas covered are textures
 * loaded from generated image headers, video textures and managed videos, lights and their state,
 * render, post-process and sky settings, effects reached by hash through the FX manager, and sound
 * banks, pairs and emitters. Each frame advances time by 1/30 s, so playback and day-time checks
 * are worked from frame counts. Many asserts read the native struct behind a wrapper to show that
 * a setter writes through. The render test puts sky speed and motion blur back in a finally block.
 */
using System;
using System.IO;
using ScriptingSystem;
using Xunit;

// Textures and video, lights, render settings, post-process, sky, FX, sound (area "media")
public unsafe class MediaTests
{
    /// <summary>
    /// Writes a 32-byte file: an 8-byte signature, then the width in bytes 16 to 19 and the height
    /// in bytes 20 to 23, both big-endian. All other bytes are zero. The GUID gives each call its
    /// own file in the temp folder.
    /// </summary>
    static string Png(int width, int height)
    {
        byte[] h = new byte[32];
        byte[] sig = { 0x89, (byte)'P', (byte)'N', (byte)'G', 13, 10, 26, 10 };
        Array.Copy(sig, h, 8);
        h[16] = (byte)(width >> 24); h[17] = (byte)(width >> 16); h[18] = (byte)(width >> 8); h[19] = (byte)width;
        h[20] = (byte)(height >> 24); h[21] = (byte)(height >> 16); h[22] = (byte)(height >> 8); h[23] = (byte)height;
        string file = Path.Combine(Path.GetTempPath(), "media-" + Guid.NewGuid().ToString("N") + ".png");
        File.WriteAllBytes(file, h);
        return file;
    }

    [Fact]
    public void TextureIsCreatedPreloadedAndTiled()
    {
        Engine.Start();
        MTexture texture = RenderStandIn.LoadTexture(Png(256, 128), 0f);
        // IsLoaded stays false until PreLoad, after which the size matches the header written by
        // Png.
        Assert.False(texture.IsLoaded());
        texture.PreLoad();
        Assert.True(texture.IsLoaded());
        Assert.Equal(256, texture.Width);
        Assert.Equal(128, texture.Height);
        Assert.Equal(MTextureType.TT_2D, texture.textureType);
        Assert.False(texture.IsAnimated());

        // The tiling properties write through to the native texture, as the read of
        // m_texture->uTile shows.
        texture.uTile = 4f;
        texture.vOff = 0.25f;
        Assert.Equal(4f, texture.m_texture->uTile);
        Assert.Equal(0.25f, texture.vOff);
        texture.Destroy();
        Assert.False(texture.IsLoaded());
        texture.Dispose();

        // A new texture names no file, another a missing one: preloading them loads nothing
        MTexture empty = new MTexture(), missing = RenderStandIn.LoadTexture("no-such-file.png", 0f);
        // A new texture tiles once by default.
        Assert.Equal(1f, empty.uTile);
        empty.PreLoad();
        missing.PreLoad();
        Assert.False(empty.IsLoaded() || missing.IsLoaded());
        // PlayVideo on a texture that has no video leaves it not playing.
        empty.PlayVideo();
        Assert.False(empty.IsPlaying());
        empty.Dispose();
    }

    [Fact]
    public void VideoTexturePlaysPausesAndLoops()
    {
        Engine.World();
        MTexture video = RenderStandIn.LoadTexture("intro.avi", 1f);
        Assert.True(video.IsAnimated());
        Assert.Equal(MTextureType.TT_VIDEO, video.textureType);
        // PlayVideo also loads the video.
        video.PlayVideo();
        Assert.True(video.IsLoaded());
        Assert.True(video.IsPlaying());
        // 15 frames of 1/30 s put the video about 0.5 s in.
        StandInEngine.RunFrames(15);
        float at = video.m_texture->videoTime;
        Assert.InRange(at, 0.45f, 0.55f);

        video.PauseVideo();
        Assert.True(video.IsPaused());
        Assert.False(video.IsPlaying());
        StandInEngine.RunFrames(30);
        Assert.Equal(at, video.m_texture->videoTime);

        video.PlayVideo();
        // Another 20 frames, about 0.67 s, take play past 1 s in total, and the video finishes and
        // stops.
        StandInEngine.RunFrames(20);
        Assert.True(video.HasFinished());
        Assert.True(video.IsStopped());

        video.SetLooping(true);
        Assert.True(video.IsLooping());
        // With looping on, play starts over. 45 frames are 1.5 s, which completes one loop while
        // the video keeps playing.
        video.PlayVideo();
        Assert.False(video.HasFinished());
        StandInEngine.RunFrames(45);
        Assert.True(video.IsPlaying());
        Assert.Equal(1, video.m_texture->loops);

        video.StopVideo();
        Assert.True(video.IsStopped());
        video.SetVolume(0.3f);
        Assert.Equal(0.3f, video.GetVolume());
        video.Dispose();
    }

    [Fact]
    public void ManagedVideoPlaysEndsRestartsAndUnloads()
    {
        Engine.World();
        int id = RenderStandIn.LoadVideo("cutscene.wmv", 0.5f);
        MVideoManager.Play(id);
        Assert.True(MVideoManager.IsPlaying(id));
        Assert.True(MVideoManager.IsAnyPlaying());
        // 20 frames, about 0.67 s, pass the 0.5 given at load, so the video has stopped.
        StandInEngine.RunFrames(20);
        Assert.False(MVideoManager.IsPlaying(id));

        MVideoManager.Restart(id);
        Assert.True(MVideoManager.IsPlaying(id));
        MVideoManager.SetVolume(id, 0.5f);
        // A volume of 0.5 is stored natively as 50.
        Assert.Equal(50, RenderStandIn.s_videos[id].Volume);
        MVideoManager.StopAll();
        Assert.False(MVideoManager.IsAnyPlaying());

        MVideoManager.Unload(id);
        // Once the video is unloaded, its id no longer plays.
        MVideoManager.Play(id);
        Assert.False(MVideoManager.IsPlaying(id));
    }

    [Fact]
    public void LightSpawnsTakesStateAndKeepsItsExclusionList()
    {
        MWorld world = Engine.World();
        // The spawned Lamp is an MLight and is added to MLight.Lights.
        MLight light = (MLight)StandInEngine.Spawn(world, "Lamp", "lamp");
        Assert.NotNull(light);
        Assert.True(MLight.Lights.Contains(light));
        Assert.True(light.IsLight);

        MLightState state = new MLightState();
        Assert.Equal(1f, state.Intensity);
        state.Range = 50f;
        state.Spot_Size = 30f;
        // Assigning CurrentState takes the values, so later writes to state don't reach the light.
        // The light's own setters do show up in CurrentState.
        light.CurrentState = state;
        state.Range = 10f;
        Assert.Equal(50f, light.Range);
        Assert.Equal(30f, light.Spot_Size);
        light.Range = 75f;
        Assert.Equal(75f, light.CurrentState.Range);
        light.Diffuse = new MFloatColor(1f, 0.5f, 0f, 1f);
        Assert.Equal(0.5f, light.CurrentState.Diffuse.g);
        light.LightType = MLightType.LIGHT_SPOT;
        light.IsDynamic = true;
        Assert.True(light.IsDynamic);

        // The script's Tick brightens it each frame
        StandInEngine.RunFrames(2);
        Assert.Equal(2f, light.Intensity);

        MActor mover = StandInEngine.Spawn(world, "Mover", "box");
        light.IsExclusionList = true;
        // Adding an actor sets HasIncludeExcludeList on the native actor, and
        // ClearExclusionListHandles clears it again.
        light.AddExclusionListHandle(mover);
        Assert.True(light.GetExclusionListActors().Contains(mover));
        Assert.True(light.m_actor->HasIncludeExcludeList);
        light.RemoveExclusionListHandle(mover);
        Assert.Empty(light.GetExclusionListActors());
        light.AddExclusionListHandle(mover);
        light.ClearExclusionListHandles();
        Assert.False(light.m_actor->HasIncludeExcludeList);

        light.Dispose();
        // Dispose takes the light out of MLight.Lights.
        Assert.False(MLight.Lights.Contains(light));
    }

    [Fact]
    public void RenderPostAndSkyValuesHoldAcrossFrames()
    {
        Engine.World();
        MRenderWrap.VisibleRange = 500f;
        MRenderWrap.ShadowmapSizePercent = 50f;
        MRenderWrap.EnableInstanceDrawing = true;
        MRenderWrap.DisableLODsAndVisibleRange = true;
        MRenderWrap.RenderWater = true;
        MPostProcessEffect.EnableMotionBlur = true;
        MSkyController.SetDayTime(600f);
        MSkyController.SetSpeed(30f);
        RenderStandIn.Lightning(1f);
        Assert.Equal(1f, MSkyController.GetLightningIntensity());
        // Read before the frames run, because the 30 frames add no render and only the explicit
        // RenderEffects call adds one.
        int rendered = NativeMethods.GetPostProcessManager()->EffectsRendered;
        try
        {
            StandInEngine.RunFrames(30);
            MPostProcessEffect.RenderEffects();
            Assert.Equal(500f, MRenderWrap.VisibleRange);
            Assert.Equal(50f, MRenderWrap.ShadowmapSizePercent);
            Assert.True(MRenderWrap.EnableInstanceDrawing);
            Assert.False(MRenderWrap.EnableDynamicInstanceDrawingData);
            Assert.True(MRenderWrap.DisableLODsAndVisibleRange);
            Assert.True(MRenderWrap.RenderWater);
            Assert.True(MRenderWrap.SupportPS11);
            Assert.True(MPostProcessEffect.EnableMotionBlur);
            Assert.True(MPostProcessEffect.MotionBlurUsed);
            Assert.Equal(rendered + 1, NativeMethods.GetPostProcessManager()->EffectsRendered);
            // At speed 30, one second of frames moves day time from 600 to about 630. The
            // lightning set to 1 has died out by then.
            Assert.InRange(MSkyController.GetDayTime(), 629f, 631f);
            Assert.Equal(0f, MSkyController.GetLightningIntensity());

            // Motion blur needs pixel shaders 2.0
            NativeMethods.RenderWrap_GetWrap()->PixelShaderVersion = 1.4f;
            Assert.False(MPostProcessEffect.MotionBlurUsed);
            NativeMethods.RenderWrap_GetWrap()->PixelShaderVersion = 3f;

            // The day wraps at midnight
            MSkyController.SetDayTime(1439f);
            StandInEngine.RunFrames(30);
            // 1439 + 30 = 1469, which wraps past a day of 1440 to about 29.
            Assert.InRange(MSkyController.GetDayTime(), 28f, 30f);
        }
        finally
        {
            // Resets the sky speed and motion blur whatever the asserts did.
            MSkyController.SetSpeed(0f);
            MPostProcessEffect.EnableMotionBlur = false;
        }
    }

    [Fact]
    public void EffectsAreDrivenThroughMFXManager()
    {
        MWorld world = Engine.World();
        FXSystemHash particles = RenderStandIn.SpawnEffect(FXKind.ParticleSystem, world, 0f);
        MFXManager.SetParticleSystemColor(particles, 0xFF00FF00);
        MFXManager.SetParticleSystemAlphaMultiplier(particles, 0.5f);
        MFXManager.SetParticleSystem_StartAllParticlesSpawned(particles, true);
        MFXManager.SetEffectHidden(particles, true);
        ParticleSystem* ps = (ParticleSystem*)particles.systemPointer;
        // Each setter is checked against the native ParticleSystem behind the handle's
        // systemPointer.
        Assert.Equal(0xFF00FF00u, ps->Color);
        Assert.Equal(0.5f, ps->AlphaMultiplier);
        Assert.True(ps->StartAllParticlesSpawned);
        Assert.True(ps->fx.IsHidden);

        FXSystemHash laser = RenderStandIn.SpawnEffect(FXKind.Laser, world, 0f);
        MFXManager.SetLaserEndPoints(laser, new MVector(0, 0, 0), new MVector(3, 4, 0));
        MFXManager.SetLaserWidth(laser, 2f);
        // The end points differ by 3 and 4, so the laser's length is 5.
        Assert.Equal(5f, ((Laser*)laser.systemPointer)->Length);
        Assert.Equal(2f, ((Laser*)laser.systemPointer)->Width);

        FXSystemHash beam = RenderStandIn.SpawnEffect(FXKind.LightBeam, world, 0f);
        MFXManager.SetLightBeamProperties(beam, 0xFFFFFFFF, 3, 1f, 2f, 0.5f, 1f);
        Assert.Equal(12, ((LightBeam*)beam.systemPointer)->VertexCount);
        Assert.Equal(0.5f, ((LightBeam*)beam.systemPointer)->EndSize);

        FXSystemHash trail = RenderStandIn.SpawnEffect(FXKind.ParticleTrail, world, 0f);
        MFXManager.ParticleTrail_IsAlive(trail, true);
        MFXManager.TickEffect(trail);
        MFXManager.Tick(world);
        ParticleTrail* t = (ParticleTrail*)trail.systemPointer;
        Assert.Equal(2, t->Points);
        MFXManager.ParticleTrail_AddBreak(trail);
        MFXManager.ParticleTrail_AddTexture(trail, new MTexture());
        Assert.Equal(1, t->Breaks);
        Assert.Equal(1, t->TextureCount);
        MFXManager.ParticleTrail_Clear(trail);
        // Clear removes every point of the trail.
        Assert.Equal(0, t->Points);

        // Billboards are drawn once by the post render; shaded ones only when asked
        MFXManager.QueueBillBoard(StandInEngine.Camera, new MVector(1, 2, 3), 1f, 0xFFFFFFFF, new MTexture(), MBlendMode.MBLEND_SRCALPHA, MBlendMode.MBLEND_INVSRCALPHA);
        Assert.Equal((int)MBlendMode.MBLEND_SRCALPHA, RenderStandIn.QueuedBillBoards[0].SrcBlend);
        MFXManager.PostRender(StandInEngine.Camera, false);
        Assert.Equal(1, RenderStandIn.BillBoardsDrawn);
        Assert.Empty(RenderStandIn.QueuedBillBoards);
        // The hidden particle system was not rendered by PostRender, while the trail was.
        Assert.Equal(0, ps->fx.Renders);
        Assert.Equal(1, t->fx.Renders);

        // An effect that has died is no longer found by its hash: the setters leave it
        FXSystemHash decal = RenderStandIn.SpawnEffect(FXKind.SurfaceDecal, world, 0.1f);
        MFXManager.SetSurfaceDecalRotation(decal, 180f);
        // 180 is passed in degrees and stored in radians, about 3.14.
        Assert.InRange(((SurfaceDecal*)decal.systemPointer)->Rotation, 3.14f, 3.15f);
        // The world post-renders the FX manager after its actors: the queue is drawn and emptied each frame
        MFXManager.QueueBillBoard(StandInEngine.Camera, new MVector(1, 2, 3), 1f, 0xFFFFFFFF, new MTexture(), MBlendMode.MBLEND_SRCALPHA, MBlendMode.MBLEND_INVSRCALPHA);
        StandInEngine.RunFrames(4);
        Assert.Empty(RenderStandIn.QueuedBillBoards);
        Assert.True(NativeMethods.FXManager_FindHashedFX(NativeMethods.FXManager_GetFXManager(), decal.HashIndex, decal.systemPointer) == null);
        // These calls, on a dead decal and on a null handle, only have to return without throwing.
        MFXManager.SetSurfaceDecalSize(decal, 9f);
        MFXManager.SetSurfaceDecalColor(null, 1);
    }

    [Fact]
    public void SoundPairSwitchesBetween2DAnd3D()
    {
        Engine.Start();
        MSoundBank bank = new MSoundBank("effects.xsb");
        MSound step2D = bank.GetSound("step");
        MSound step3D = bank.GetSound("step3d");
        // Asking the bank twice for the same name gives wrappers over the same native sound.
        Assert.True(bank.GetSound("step").m_Sound == step2D.m_Sound);

        MSoundPair pair = new MSoundPair();
        pair.SetSounds(step3D, step2D, MSoundFlags.SOUND_LOOP, 0.8f);
        // After SetSounds the pair starts on the 2D sound, and each Set call switches to the sound
        // of that kind.
        Assert.Same(step2D, pair.GetCurrentSound());
        Assert.True(pair.m_bCurrentSoundIs2D);
        pair.Set3DSound(step3D);
        Assert.Same(step3D, pair.GetCurrentSound());
        Assert.False(pair.m_bCurrentSoundIs2D);
        pair.Set2DSound(step2D);
        Assert.Same(step2D, pair.GetCurrentSound());

        // A new pair takes a sound; a disposed sound holds nothing and is not taken
        MSoundPair fresh = new MSoundPair();
        fresh.Set3DSound(step3D);
        Assert.Same(step3D, fresh.GetCurrentSound());
        step2D.Dispose();
        fresh.Set2DSound(step2D);
        Assert.Same(step3D, fresh.GetCurrentSound());

        bank.Dispose();
        // After the bank is disposed, a lookup of "step" returns null.
        Assert.Null(bank.GetSound("step"));

        MSoundEmitter emitter = new MSoundEmitter();
        // A new emitter adds its native pointer to SoundStandIn.Emitters.
        Assert.Contains((IntPtr)emitter.m_soundemitter, SoundStandIn.Emitters);
    }
}
