/*
 * Drives fluids and cloth through the managed wrappers, with each test getting a fresh physics
 * scene from the constructor and releasing it in Dispose. Fluids are tied to Mover actors from a
 * loaded world and advanced by MNxPhysics.UpdateFluids with a camera at the origin looking along
 * +z, which decides frustum culling. The counts and positions come from emitter rates times the
 * 0.25-second step. Cloth is built over a model loaded with two meshes, or as a generic grid, and
 * is checked through the native NovodexCloth struct and its static attachment and cloth tables.
 */
using System;
using ScriptingSystem;
using Xunit;

// Fluids and cloth (issue 6) through the wrappers, on script actors and models of the stand-in engine.
[Collection("Physics")]
public unsafe class FluidTests : IDisposable
{
    /// <summary>
    /// xUnit builds a new instance for each fact, so every fact starts with a newly initialized
    /// scene.
    /// </summary>
    public FluidTests() { MNxPhysics.Initialize(); }
    /// <summary>
    /// Runs after every fact, including the ones that already called Shutdown themselves.
    /// </summary>
    public void Dispose() { MNxPhysics.Shutdown(); }

    static MActor Spawn(float z)
    {
        // Each call loads a new world through Engine.World and places a Mover in it, so fluids in
        // the same fact sit on separate actors with their own z.
        MActor actor = StandInEngine.Spawn(Engine.World(), "Mover", "fluid");
        actor.Location.z = z;
        return actor;
    }

    // A flow-rate emitter (rate 40, at most 30 particles) and a pressure one (area 1, 2 per meter, speed 10):
    // 10 particles each per quarter second
    static MNxFluidDesc Desc(MNxParticles write)
    {
        MNxFluidDesc desc = new MNxFluidDesc();
        desc.RestParticlesPerMeter = 2f;
        MNxFluidEmitterDesc flow = new MNxFluidEmitterDesc();
        flow.Type = MNxEmitterType.NX_FE_CONSTANT_FLOW_RATE;
        flow.Rate = 40f;
        flow.MaxParticles = 30;
        MNxFluidEmitterDesc pressure = new MNxFluidEmitterDesc();
        pressure.DimensionX = pressure.DimensionY = 0.5f;
        pressure.FluidVelocityMagnitude = 10f;
        desc.AddEmitter(flow);
        desc.AddEmitter(pressure);
        // With no write buffer, MaxParticles keeps the description's own value; a buffer of 64
        // sets it to 64, as the first fact asserts.
        if (write != null) desc.SetParticlesWriteData(write);
        return desc;
    }

    [Fact]
    public void Fluid_on_an_actor_with_emitters_render_options_and_particle_data()
    {
        MNovodexFluid fluid = new MNovodexFluid(Spawn(10f));
        MFluidRenderOptions options = fluid.RenderingOptions;
        options.Mode = MFluidRenderMode.Sprite;
        options.EmitterMode = MFluidEmitterMode.Path;
        options.Surface2d.SmoothingIterations = 3;
        options.Sprite.SpriteSort = true;
        MFluidSpriteLayer layer = options.Sprite.GetFluidSpriteLayer(1);
        layer.SpriteAlpha = 1f;
        layer.SpriteRed = 1f;
        Assert.Equal(MFluidRenderMode.Sprite, fluid.RenderingOptions.Mode);
        Assert.Equal(MFluidEmitterMode.Path, fluid.RenderingOptions.EmitterMode);
        Assert.Equal(3u, fluid.RenderingOptions.Surface2d.SmoothingIterations);
        Assert.True(fluid.RenderingOptions.Sprite.SpriteSort);
        // Alpha and red at 1 pack to FF in the top two bytes, with green and blue left at 0; layer
        // 0 was never set and reads 0.
        Assert.Equal(0xFFFF0000u, fluid.RenderingOptions.Sprite.GetFluidSpriteLayer(1).Color);
        Assert.Equal(0u, fluid.RenderingOptions.Sprite.GetFluidSpriteLayer(0).Color);

        MNxParticles write = new MNxParticles(64);
        MNxFluidDesc desc = Desc(write);
        Assert.Equal(64, desc.MaxParticles);
        Assert.False(fluid.IsLoaded());
        Assert.True(fluid.Load(desc));
        Assert.True(fluid.IsLoaded());
        Assert.Equal(2, fluid.GetEmittersCount());
        Assert.Equal(2, fluid.Emitters.Length);
        Assert.Equal(64u, fluid.GetMaxParticlesCount());
        // Loading creates the emitters but emits nothing until the first update.
        Assert.Equal(0u, fluid.GetParticlesCount());

        MCamera camera = new MCamera(); // at the origin, looking along +z
        uint[] counts = new uint[4];
        for (int i = 0; i < 4; i++)
        {
            MNxPhysics.UpdateFluids(camera, 0.25f);
            counts[i] = fluid.GetParticlesCount();
        }
        // Each step adds 10 per emitter: 20, 40, 60. The flow emitter is full at 30 after step
        // three, so step four adds only the pressure emitter's 10, and the total of 70 is held to
        // 64.
        Assert.Equal(new uint[] { 20, 40, 60, 64 }, counts); // the flow emitter stops at 30, the fluid at 64
        Assert.Equal(64u, write.NumParticlesWritten);
        // Flow particles move 0.25 per step along z: particle 0 starts at 10 in step one and moves
        // three more steps to 10.75, while particle 20, from step two, reaches 10.5.
        Assert.Equal(10.75f, write.GetParticlePos(0).z, 4); // emitted at the actor in the first step, moved three
        Assert.Equal(10.5f, write.GetParticlePos(20).z, 4);
        // Indices 10 to 19 are the pressure emitter's first batch, moving 2.5 per step, so three
        // steps from 10 give 17.5.
        Assert.Equal(17.5f, write.GetParticlePos(10).z, 4); // pressure particles go at 10

        // a second fluid starts from the particles the first one wrote
        MNovodexFluid again = new MNovodexFluid(Spawn(10f));
        MNxFluidDesc from = new MNxFluidDesc();
        // A description given only initial data and no emitters loads with all 64 written
        // particles at once.
        from.SetParticlesInitialData(write);
        Assert.True(again.Load(from));
        Assert.Equal(64u, again.GetParticlesCount());
        Assert.Equal(0, again.GetEmittersCount());

        fluid.Unload();
        Assert.False(fluid.IsLoaded());
        Assert.Equal(0, fluid.GetEmittersCount());
        Assert.Equal(0u, fluid.GetParticlesCount());
        // Shutting down the scene releases fluids still loaded in it, so again reports unloaded
        // without its own Unload.
        MNxPhysics.Shutdown(); // the scene takes its fluids along
        Assert.False(again.IsLoaded());
        fluid.Dispose();
        again.Dispose();
    }

    [Fact]
    public void Fluid_seeded_with_the_scripts_own_particles_holds_them()
    {
        MNxParticles seed = new MNxParticles(3), write = new MNxParticles(3);
        // Only particle 2 is moved off the origin, so its y shows whether the update kept the
        // seeded positions.
        seed.GetParticlePos(2).y = 5f;
        MNxFluidDesc desc = new MNxFluidDesc();
        desc.SetParticlesInitialData(seed);
        desc.SetParticlesWriteData(write);
        MNovodexFluid fluid = new MNovodexFluid(Spawn(10f));
        Assert.True(fluid.Load(desc));
        Assert.Equal(3u, fluid.GetParticlesCount());
        MNxPhysics.UpdateFluids(new MCamera(), 0.25f);
        Assert.Equal(5f, write.GetParticlePos(2).y); // the seeded positions, no gravity
    }

    [Fact]
    public void Invalid_descriptions_are_refused()
    {
        MNovodexFluid fluid = new MNovodexFluid(Spawn(10f));
        MNxFluidDesc desc = Desc(null);
        // A zero Viscosity alone makes the description fail to load.
        desc.Viscosity = 0f;
        Assert.False(fluid.Load(desc));
        desc.SetToDefault(); // also empties the emitter list
        Assert.True(desc.IsValid);
        MNxFluidEmitterDesc bad = new MNxFluidEmitterDesc();
        bad.Rate = -1f;
        // A negative rate makes an emitter invalid, and adding it makes the whole description
        // invalid.
        Assert.False(bad.IsValid);
        desc.AddEmitter(bad);
        Assert.False(desc.IsValid);
        Assert.False(fluid.Load(desc));
        Assert.False(fluid.IsLoaded());
        MNxPhysics.Shutdown();
        // Once the scene is gone even a default description cannot load.
        Assert.False(new MNovodexFluid(Spawn(10f)).Load(new MNxFluidDesc())); // no scene
    }

    [Fact]
    public void Particles_die_at_their_lifetime_and_culled_fluids_out_of_view_wait()
    {
        MNxFluidDesc desc = new MNxFluidDesc();
        MNxFluidEmitterDesc emitter = new MNxFluidEmitterDesc();
        emitter.Type = MNxEmitterType.NX_FE_CONSTANT_FLOW_RATE;
        emitter.Rate = 40f;
        // With a 0.5-second lifetime each particle survives two 0.25-second steps.
        emitter.ParticleLifetime = 0.5f;
        desc.AddEmitter(emitter);
        MNovodexFluid front = new MNovodexFluid(Spawn(10f)), behind = new MNovodexFluid(Spawn(-10f));
        Assert.True(front.Load(desc));
        Assert.True(behind.Load(desc));
        // The fluid at z -10 is behind the camera, so with culling on it emits nothing.
        behind.AllowFluidFrustumCulling = true;
        MCamera camera = new MCamera();
        for (int i = 0; i < 4; i++) MNxPhysics.UpdateFluids(camera, 0.25f);
        Assert.Equal(20u, front.GetParticlesCount()); // 10 each step, each living two steps
        Assert.Equal(0u, behind.GetParticlesCount());
        behind.AllowFluidFrustumCulling = false;
        MNxPhysics.UpdateFluids(camera, 0.25f);
        // Turning culling off lets the next step emit its first 10 particles.
        Assert.Equal(10u, behind.GetParticlesCount());
    }

    [Fact]
    public void Cloth_on_a_model_with_attach_force_and_mesh_calls()
    {
        MActor actor = Spawn(0f);
        Material* material = StandInModels.NewMaterial(0.5f, 0f);
        MModel model = new MModel(StandInModels.Load(actor, material, new float[0], "root", "root/arm"));
        MNxClothDesc desc = new MNxClothDesc();
        // A new cloth description starts with 5 solver iterations.
        Assert.Equal(5, desc.solverIterations);
        desc.thickness = 0.25f;
        MMatrix pose = new MMatrix();
        pose.m3.x = 10f;
        desc.GlobalPose = pose;
        MNxActorDesc near = new MNxActorDesc(), far = new MNxActorDesc();
        MMatrix at = new MMatrix();
        // The arm mesh tops out at y 1.5, so an actor at y 1.6 lies 0.1 above it, inside the 0.25
        // thickness, while far stays at the origin.
        at.m3.x = 10f; at.m3.y = 1.6f; // within the thickness above the arm
        near.GlobalPose = at;
        MNxActor hanger = MNxPhysics.CreateNxActor(near), other = MNxPhysics.CreateNxActor(far);

        MNxCloth cloth = new MNxCloth();
        Assert.False(cloth.IsActive());
        cloth.CreateCloth(model, desc);
        Assert.True(cloth.IsActive());
        NovodexCloth* native = cloth.novodexCloth;
        Assert.Equal(16, native->NumVertices); // the corners of two unit meshes, the arm one up
        Assert.Equal(0.25f, native->Desc.thickness);
        // Pose x of 10 minus the half-width of a unit mesh gives 9.5 for the first corner, and the
        // arm's last corner at y 1.5 is the top of the mesh lifted by one.
        Assert.Equal(9.5f, native->Vertices[0].x);
        Assert.Equal(1.5f, native->Vertices[15].y);

        cloth.AttatchToShapes();
        // AttatchToShapes picks only shapes within the thickness, so hanger is attached and far is
        // not until it is attached by hand below.
        Assert.Equal(new[] { (IntPtr)hanger.m_actor->Shape }, NovodexCloth.s_attached[(IntPtr)native]);
        cloth.AttatchToShape(new MNxShape(other.m_actor->Shape));
        Assert.Equal(2, NovodexCloth.s_attached[(IntPtr)native].Count);

        cloth.AddWorldForceToVertex(new MVector(0f, 2f, 0f), 3);
        cloth.AddWorldForceToVertex(new MVector(0f, 2f, 0f), 3);
        cloth.AddWorldForceToVertex(new MVector(0f, 2f, 0f), 16); // no such vertex
        cloth.AddAccelerationToCloth(new MVector(1f, 0f, 0f));
        // Two forces of 2 on vertex 3 add up to 4; index 16 is past the last of the 16 vertices
        // and changes nothing.
        Assert.Equal(4f, native->VertexForces[3].y);
        Assert.Equal(1f, native->Acceleration.x);

        MCamera camera = new MCamera();
        cloth.MaxClothPhysicsDistance = 100f;
        // Without a generated mesh the update does nothing and MeshUpdates stays 0.
        cloth.UpdateClothMesh(1, camera, new MVector(0f, 0f, 50f)); // no mesh yet
        Assert.Equal(0, native->MeshUpdates);
        cloth.GenerateClothMesh(new MMaterial(material));
        cloth.UpdateClothMesh(1, camera, new MVector(0f, 0f, 500f));
        // The camera position 500 away exceeds MaxClothPhysicsDistance of 100, so the cloth is put
        // to sleep; the next call at 50 wakes it.
        Assert.False(cloth.IsActive()); // asleep beyond the physics distance
        cloth.UpdateClothMesh(3, camera, new MVector(0f, 0f, 50f));
        Assert.True(cloth.IsActive());
        Assert.Equal(2, native->MeshUpdates);
        // MeshUpdates counts both calls made after GenerateClothMesh, and MeshFlags holds the
        // first argument of the last call.
        Assert.Equal(3u, native->MeshFlags);
        cloth.RenderClothMesh();
        Assert.Equal(1, native->Renders);

        cloth.CleanUp();
        Assert.False(cloth.IsActive());
        cloth.Dispose();
        // Dispose removes the native cloth from the static cloth table.
        Assert.DoesNotContain((IntPtr)native, NovodexCloth.s_cloths);
    }

    [Fact]
    public void Generic_cloth_without_collisions_attaches_to_no_colliding_shape()
    {
        MNxActor origin = MNxPhysics.CreateNxActor(new MNxActorDesc());
        MNxCloth cloth = new MNxCloth();
        // A 2 by 1 sheet at 0.5 spacing is centered on the origin, so the only actor, origin, lies
        // on it.
        cloth.CreateGenericCloth(2f, 1f, 0.5f, new MNxClothDesc());
        Assert.Equal(15, cloth.novodexCloth->NumVertices); // 5 x 3 vertices every half meter
        cloth.SetCollisions(false);
        cloth.AttatchToShapes();
        // With collisions off no shape is attached; with them back on, origin's shape is the
        // single attachment.
        Assert.Empty(NovodexCloth.s_attached[(IntPtr)cloth.novodexCloth]);
        cloth.SetCollisions(true);
        cloth.AttatchToShapes();
        Assert.Single(NovodexCloth.s_attached[(IntPtr)cloth.novodexCloth]);
        cloth.RenderClothMesh(); // no mesh, no model
        Assert.Equal(0, cloth.novodexCloth->Renders);
        MNxPhysics.Shutdown(); // the reset releases the cloth
        Assert.False(cloth.IsActive());
        cloth.Dispose();
    }
}
