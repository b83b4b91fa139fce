/*
 * Exercises the physics wrappers. MNxPhysics builds scenes, materials, actors, joints and
 * effectors from description objects. PhysicsStandIn reads back native state and raises contacts
 * and triggers, so the wrappers' callbacks and iterators can be checked. Every test runs between
 * Initialize in the constructor and Shutdown in Dispose, and tests expect actor counts to start
 * from zero. Putting the class in the xUnit "Physics" collection makes its tests run one after
 * another, not in parallel.
 */
using System;
using System.Collections.Generic;
using ScriptingSystem;
using Xunit;

// Physics bodies (issue 11) and joints/cloth/fluids (issue 6) through the wrappers and the NovodeX stand-in.
[Collection("Physics")]
public class PhysicsTests : IDisposable
{
    public PhysicsTests() { MNxPhysics.Initialize(); }
    public void Dispose() { MNxPhysics.Shutdown(); }

    /// <summary>
    /// Giving the actor a body and density 1 makes it dynamic; the unrest test relies on this actor
    /// being dynamic and not kinematic.
    /// </summary>
    static MNxActor Dynamic()
    {
        MNxActorDesc desc = new MNxActorDesc();
        desc.Body = new MNxBodyDesc();
        desc.Density = 1f;
        return MNxPhysics.CreateNxActor(desc);
    }

    /// <summary>
    /// Records each trigger call in order, so tests can compare the shapes passed across several
    /// calls.
    /// </summary>
    class Report : MNxUserTriggerReport
    {
        public List<Tuple<MNxShape, MNxShape, MNxShapeFlag>> Calls = new List<Tuple<MNxShape, MNxShape, MNxShapeFlag>>();
        public override void OnTrigger(MNxShape triggerShape, MNxShape otherShape, MNxShapeFlag status)
        {
            Calls.Add(Tuple.Create(triggerShape, otherShape, status));
        }
    }

    [Fact]
    public void Lifecycle_and_pushed_scenes()
    {
        Assert.True(MNxPhysics.PhysXEnabled);
        Assert.True(MNxPhysics.IsPhysXInstalled);
        MNxSceneDesc scene = new MNxSceneDesc();
        scene.maxIter = 4;
        // The valid description becomes scene 1; the invalid one is not added, so creating an
        // actor in scene 2 returns null.
        MNxPhysics.PushBackScene(scene);
        MNxSceneDesc bad = new MNxSceneDesc();
        bad.maxTimestep = 0f;
        MNxPhysics.PushBackScene(bad); // refused: invalid description
        MNxActorDesc desc = new MNxActorDesc();
        // Scene indices are passed explicitly; this actor lands in scene 1, counted by ActorCount.
        Assert.NotNull(MNxPhysics.CreateNxActor(desc, null, 1));
        Assert.Equal(1, PhysicsStandIn.ActorCount(MNxPhysics.GetScene(1)));
        Assert.Null(MNxPhysics.CreateNxActor(desc, null, 2));
        MNxPhysics.BeginNxUpdate();
        Assert.True(MNxPhysics.IsUpdatingNxScene);
        MNxPhysics.EndNxUpdate();
        Assert.False(MNxPhysics.IsUpdatingNxScene);
        // Shutdown clears PhysXEnabled; Initialize runs again so Dispose has a live system to shut
        // down.
        MNxPhysics.Shutdown();
        Assert.False(MNxPhysics.PhysXEnabled);
        MNxPhysics.Initialize();
    }

    [Fact]
    public void Scene_description_rules()
    {
        MNxSceneDesc d = new MNxSceneDesc();
        Assert.True(d.isValid());
        // A fresh description defaults to eight iterations.
        Assert.Equal(8u, d.maxIter);
        // Two internal threads without the multithread flag make the description invalid until the
        // flag is set.
        d.internalThreadCount = 2;
        Assert.False(d.isValid());
        d.flags |= 1 << 3; // NX_SF_ENABLE_MULTITHREAD
        Assert.True(d.isValid());
        // The method count value is not an actual method, so it is rejected.
        d.timeStepMethod = MNxTimeStepMethod.NX_NUM_TIMESTEP_METHODS;
        Assert.False(d.isValid());
        d.setToDefault();
        Assert.True(d.isValid());
    }

    [Fact]
    public void Materials_create_set_release_and_describe()
    {
        // Material indices handed out here are above zero.
        int a = MNxPhysics.CreateMaterial(0.4f, 0.2f);
        Assert.True(a > 0);
        Assert.Equal(0.4f, PhysicsStandIn.Material(a).DynamicFriction);
        Assert.Equal(0.2f, PhysicsStandIn.Material(a).Restitution);
        // Changing properties after creation updates the same native material slot.
        MNxPhysics.SetMaterialProperties(a, 0.9f, 0.5f);
        Assert.Equal(0.9f, PhysicsStandIn.Material(a).StaticFriction);
        MNxPhysics.ReleaseMaterial(a);
        // After release, the slot reads back as null.
        Assert.Null(PhysicsStandIn.Material(a));
        MNxMaterialDesc md = new MNxMaterialDesc();
        md.StaticFriction = 0.7f;
        md.FrictionCombineMode = MNxCombineMode.NX_CM_MAX;
        int b = MNxPhysics.AddMaterial(md);
        Assert.Equal(a, b); // the released slot is reused
        Assert.Equal(0.7f, PhysicsStandIn.Material(b).StaticFriction);
        Assert.Equal(MNxCombineMode.NX_CM_MAX, PhysicsStandIn.Material(b).FrictionCombineMode);
    }

    [Fact]
    public void Material_description_rules()
    {
        MNxMaterialDesc md = new MNxMaterialDesc();
        Assert.True(md.Valid);
        // Restitution above 1 is invalid.
        md.Restitution = 1.5f;
        Assert.False(md.Valid);
        md.SetToDefault();
        // An anisotropic material needs a unit-length direction; scaling it to length 2 fails.
        md.Flags = MNxMaterialFlag.NX_MF_ANISOTROPIC;
        Assert.True(md.Valid); // default direction (1,0,0) is unit length
        md.DirOfAnisotropy = new MVector(2f, 0f, 0f);
        Assert.False(md.Valid);
        md.SetToDefault();
        // The N_VALUES combine mode counts the modes rather than naming one, so it fails
        // validation.
        md.RestitutionCombineMode = MNxCombineMode.NX_CM_N_VALUES;
        Assert.False(md.Valid);
    }

    [Fact]
    public void Body_and_actor_description_rules()
    {
        MNxBodyDesc body = new MNxBodyDesc();
        Assert.True(body.Valid);
        // The defaults are checked exactly as the wrapper reports them.
        Assert.Equal(0.39999998f, body.WakeUpCounter);
        Assert.Equal(4u, body.SolverIterationCount);
        // A negative mass fails validation; SetToDefault restores a valid body.
        body.Mass = -1f;
        Assert.False(body.Valid);
        body.SetToDefault();
        Assert.True(body.Valid);
        MNxActorDesc actor = new MNxActorDesc();
        // GetType here is the description's own property, not object.GetType(): a default actor
        // description reports DEFAULT, the base class SHAPELESS.
        Assert.Equal(MActorDescType.NX_ADT_DEFAULT, actor.GetType);
        Assert.Equal(MActorDescType.NX_ADT_SHAPELESS, new MNxActorDescBase().GetType);
        actor.Body = body;
        // The damping is changed after assigning the body, and the actor still becomes invalid.
        body.LinearDamping = -0.5f;
        Assert.False(actor.Valid);
        actor.Body = null; // clears the body, as the getter reports it
        Assert.True(actor.Valid);
        actor.Body = body;
        body.LinearDamping = 0f;
        // A negative density fails even with a valid body; SetToDefault also clears the body, as
        // the final Null shows.
        actor.Density = -1f;
        Assert.False(actor.Valid);
        actor.SetToDefault();
        Assert.True(actor.Valid);
        Assert.Null(actor.Body);
    }

    [Fact]
    public void Create_and_destroy_actor()
    {
        MNxActor actor = Dynamic();
        Assert.True(actor.IsValid());
        Assert.Equal(1, PhysicsStandIn.ActorCount(MNxPhysics.GetScene()));
        MNxActorDesc bad = new MNxActorDesc();
        bad.Density = -1f;
        // An invalid description yields null and adds no actor, so the count stays at one.
        Assert.Null(MNxPhysics.CreateNxActor(bad));
        MNxPhysics.DestroyNxActor(actor);
        // The wrapper remains, but IsValid turns false once the native actor is destroyed.
        Assert.False(actor.IsValid());
        Assert.Equal(0, PhysicsStandIn.ActorCount(MNxPhysics.GetScene()));
    }

    [Fact]
    public void Contact_raises_collision_on_both_actors_and_pairs_are_walked()
    {
        MNxActor a = Dynamic(), b = Dynamic();
        var seen = new List<Tuple<MNxActor, MNxActor, float>>();
        a.OnCollision += (i, other, force) => seen.Add(Tuple.Create(a, other, force.y));
        b.OnCollision += (i, other, force) => seen.Add(Tuple.Create(b, other, force.y));
        // Each actor's handler receives the other actor. a sees the force as +10 and b as -10, so
        // the second actor gets it negated.
        PhysicsStandIn.RaiseContact(a, b, new MVector(0f, 10f, 0f), new MVector(1f, 0f, 0f), new MVector(2f, 0f, 0f));
        Assert.Equal(2, seen.Count);
        Assert.Same(b, seen[0].Item2);
        Assert.Equal(10f, seen[0].Item3);
        Assert.Same(a, seen[1].Item2);
        Assert.Equal(-10f, seen[1].Item3);

        // The walk finds one pair with shapes at indices 0 and 1, then null at 2. That pair has
        // one patch with two points; each level returns false once past its end, and iteration
        // must be stopped.
        MNxPhysics.ContactStartIteration();
        Assert.True(MNxPhysics.ContactGoNextPair());
        Assert.NotNull(MNxPhysics.ContactGetShape(0));
        Assert.NotNull(MNxPhysics.ContactGetShape(1));
        Assert.Null(MNxPhysics.ContactGetShape(2));
        Assert.True(MNxPhysics.ContactGoNextPatch());
        Assert.True(MNxPhysics.ContactGoNextPoint());
        Assert.True(MNxPhysics.ContactGoNextPoint());
        Assert.False(MNxPhysics.ContactGoNextPoint());
        Assert.False(MNxPhysics.ContactGoNextPatch());
        Assert.False(MNxPhysics.ContactGoNextPair());
        MNxPhysics.ContactStopIteration();

        MNxPhysics.BeginNxUpdate(); // a new step drops the last step's pairs
        MNxPhysics.EndNxUpdate();
        MNxPhysics.ContactStartIteration();
        Assert.False(MNxPhysics.ContactGoNextPair());
        MNxPhysics.ContactStopIteration();
    }

    [Fact]
    public void Trigger_reaches_OnTrigger_with_the_actors_shapes()
    {
        MNxActor trigger = Dynamic(), other = Dynamic();
        Report report = new Report();
        PhysicsStandIn.RaiseTrigger(report, trigger, other, MNxShapeFlag.NX_TRIGGER_ON_ENTER);
        Assert.Single(report.Calls);
        Assert.Equal(MNxShapeFlag.NX_TRIGGER_ON_ENTER, report.Calls[0].Item3);
        // UserData set through the first call's shape wrapper is seen by the second call.
        report.Calls[0].Item1.UserData = 3;
        PhysicsStandIn.RaiseTrigger(report, trigger, other, MNxShapeFlag.NX_TRIGGER_ON_LEAVE);
        Assert.Equal(3, report.Calls[1].Item1.UserData); // same native trigger shape
        // The other actor's shape keeps the default UserData of 0.
        Assert.Equal(0, report.Calls[1].Item2.UserData);
    }

    [Fact]
    public unsafe void Shape_description_reaches_the_actor_its_trigger_and_the_contact_stream()
    {
        MNxBoxShapeDesc box = new MNxBoxShapeDesc();
        box.UserData = 11;
        box.MaterialIndex = 2;
        MNxActorDesc desc = new MNxActorDesc();
        // The box shape's UserData and material index should carry through to the native shape.
        desc.AddShape(box);
        MNxActor boxed = MNxPhysics.CreateNxActor(desc), other = Dynamic();
        // The native shape records the box type and material slot 2 from the description.
        Assert.Equal((int)MNxShapeType.NX_SHAPE_BOX, boxed.m_actor->Shape->Type);
        Assert.Equal(2, boxed.m_actor->Shape->MaterialIndex);
        Report report = new Report();
        PhysicsStandIn.RaiseTrigger(report, boxed, other, MNxShapeFlag.NX_TRIGGER_ON_ENTER);
        Assert.Equal(11, report.Calls[0].Item1.UserData);
        // boxed is passed second, so its shape appears at index 1 in the contact pair.
        PhysicsStandIn.RaiseContact(other, boxed, new MVector(0f, 1f, 0f));
        MNxPhysics.ContactStartIteration();
        Assert.True(MNxPhysics.ContactGoNextPair());
        Assert.Equal(11, MNxPhysics.ContactGetShape(1).UserData);
        MNxPhysics.ContactStopIteration();
    }

    [Fact]
    public void World_unrest_pushes_dynamic_non_kinematic_actors_only()
    {
        MNxActor moving = Dynamic();
        // No body makes this actor static.
        MNxActor still = MNxPhysics.CreateNxActor(new MNxActorDesc());
        MNxActorDesc kd = new MNxActorDesc();
        kd.Body = new MNxBodyDesc();
        kd.Body.Flags |= 1 << 7; // NX_BF_KINEMATIC
        MNxActor kinematic = MNxPhysics.CreateNxActor(kd);
        // Only the dynamic, non-kinematic actor receives the 2-unit upward force; the static and
        // kinematic ones read 0.
        MNxPhysics.WorldPhysicsUnrest(new MVector(0f, 2f, 0f));
        Assert.Equal(2f, PhysicsStandIn.ForceOn(moving).y);
        Assert.Equal(0f, PhysicsStandIn.ForceOn(still).y);
        Assert.Equal(0f, PhysicsStandIn.ForceOn(kinematic).y);
    }

    [Fact]
    public void Each_joint_kind_between_two_actors_with_limits_springs_motors()
    {
        MNxActor a = Dynamic(), b = Dynamic();
        MNxRevoluteJointDesc rev = new MNxRevoluteJointDesc();
        rev.Actor1 = a; rev.Actor2 = b;
        // Only the fields set here change; the defaults include a low hardness of 1 and a motor
        // velocity target of float.MaxValue.
        rev.Limit.High.Value = 1.5f;
        rev.Motor.MaxForce = 20f;
        rev.Spring.Spring = 3f;
        rev.ProjectionMode = MNxJointProjectionMode.NX_JPM_POINT_MINDIST;
        Assert.Equal(1.5f, rev.Limit.High.Value);
        Assert.Equal(1f, rev.Limit.Low.Hardness);
        Assert.Equal(20f, rev.Motor.MaxForce);
        Assert.Equal(float.MaxValue, rev.Motor.VelTarget);
        Assert.Equal(3f, rev.Spring.Spring);
        Assert.Equal(MNxJointProjectionMode.NX_JPM_POINT_MINDIST, rev.ProjectionMode);
        Assert.True(rev.Limit.Valid);
        rev.Limit.Low.Value = 2f; // low above high
        Assert.False(rev.Limit.Valid);
        GC.Collect(); GC.WaitForPendingFinalizers(); // sub-description wrappers do not free their parent's memory
        Assert.Equal(20f, rev.Motor.MaxForce);

        MNxSphericalJointDesc sph = new MNxSphericalJointDesc();
        sph.Actor1 = a; sph.Actor2 = b;
        sph.TwistSpring.Damper = 0.5f;
        // A restitution of 2 makes the swing limit invalid.
        sph.SwingLimit.Restitution = 2f;
        Assert.False(sph.SwingLimit.Valid);
        MNxD6JointDesc d6 = new MNxD6JointDesc();
        d6.Actor1 = a; d6.Actor2 = b;
        // D6 motions default to free; xMotion is switched to limited.
        Assert.Equal(MNxD6JointMotion.NX_D6JOINT_MOTION_FREE, d6.twistMotion);
        d6.xMotion = MNxD6JointMotion.NX_D6JOINT_MOTION_LIMITED;
        d6.LinearLimit.Spring = 4f;
        d6.TwistLimit.High.Damping = 0.25f;
        Assert.Equal(4f, d6.LinearLimit.Spring);
        Assert.Equal(0.25f, d6.TwistLimit.High.Damping);
        MNxDistanceJointDesc dist = new MNxDistanceJointDesc();
        dist.Actor1 = a; dist.Actor2 = b;
        dist.MaxDistance = 3f;
        dist.Spring.TargetValue = 1f;
        MNxPulleyJointDesc pulley = new MNxPulleyJointDesc();
        pulley.Actor1 = a; pulley.Actor2 = b;
        // A pulley joint's ratio defaults to 1.
        Assert.Equal(1f, pulley.Ratio);

        // Each of the five joint kinds must create a non-null joint between a and b, which is then
        // destroyed.
        foreach (MNxJointDesc desc in new MNxJointDesc[] { rev, sph, d6, dist, pulley })
        {
            MNxJoint joint = MNxPhysics.CreateNxJoint(desc);
            Assert.NotNull(joint);
            MNxPhysics.DestroyNxJoint(joint);
        }
    }

    [Fact]
    public void Spring_and_damper_effector()
    {
        MNxActor a = Dynamic(), b = Dynamic();
        MNxSpringAndDamperEffectorDesc desc = new MNxSpringAndDamperEffectorDesc();
        Assert.Null(MNxPhysics.CreateSpringAndDamperEffector(desc)); // needs a body
        // Once both bodies are set, the effector is created.
        desc.Body1 = a; desc.Body2 = b;
        desc.springDistRelaxed = 2f;
        Assert.Equal(2f, desc.springDistRelaxed);
        Assert.NotNull(desc.Body2);
        Assert.NotNull(MNxPhysics.CreateSpringAndDamperEffector(desc));
    }
}
