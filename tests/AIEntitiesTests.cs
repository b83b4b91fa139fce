/*
 * Exercises the AI entity layer as a game script uses it. Each test subclasses or builds MKynapse*
 * entities, brains, actions, agents and services, adds them to the AI world and drives
 * MKynapseAI.Update one frame at a time. It then checks positions, states and the order of calls.
 * The static Calls list records which script overrides ran and in what order. The constructor
 * destroys any loaded world and unlocks all point locks, because the world, its registries and the
 * lock manager are reached through statics and would otherwise carry state from one test into the
 * next.
 */
using System;
using System.Collections.Generic;
using ScriptingSystem;
using Xunit;

// AI entities with attributes, brains, actions, agents, path finding, services, teams,
// point locks, entity infos and removal, as a game script uses them; the AI update is MKynapseAI.Update.
public unsafe class AIEntitiesTests
{
    /// <summary>
    /// Every nested override below appends a tag here, so a test can compare the exact order of
    /// callbacks within one update; it is cleared before each test.
    /// </summary>
    public static List<string> Calls = new List<string>();

    class Bot : MKynapseEntity
    {
        /// <summary>
        /// Uses the default character mask, where Entity below passes 0; the GetInput override
        /// marks the entity's input step in Calls.
        /// </summary>
        public Bot(MKynapseEntityDefinition d, MActor a) : base(d, a, MKynapseAI.GetDefaultCharacterMask()) { }
        public override bool GetInput() { Calls.Add("input"); return true; }
    }
    class Brain : MKynapseBrain
    {
        public Brain(MKynapseEntity e) : base(e) { }
        public override bool Think() { Calls.Add("think"); return true; }
    }
    class Act : MKynapseAction
    {
        public MActor Actor;
        public float Applied;
        public Act(MKynapseBrain b) : base(b) { }
        /// <summary>
        /// Keeps the actor it was applied to and the speed on the action at that moment, so a test
        /// can check both after the update.
        /// </summary>
        public override void ApplyEntityAction(MActor actor) { Actor = actor; Applied = Speed.Speed; Calls.Add("apply"); }
    }
    class Runner : MKynapseBrain
    {
        public Runner(MKynapseEntity e) : base(e) { }
        /// <summary>
        /// Sets yaw to a quarter turn and speed 3 on its own action at every think; the movement
        /// test expects this to carry the entity along +x at 3 per update of dt 1.
        /// </summary>
        public override bool Think() { m_action.Rotate.Yaw = (float)(Math.PI / 2); m_action.Speed.Speed = 3f; return true; }
    }
    class Agent : MKynapseAgent
    {
        public Agent(MKynapseBrain b) : base(b) { }
        public override bool Think() { Calls.Add("agent think"); return true; }
        public override void Update() { Calls.Add("agent update"); }
    }
    class Service : MKynapseBrainService
    {
        public Service(MKynapseBrain b) : base(b) { }
        public override void Update() { Calls.Add("brain service"); }
    }
    class WorldService : MKynapseWorldService
    {
        public WorldService() : base("counter") { }
        public override void Update() { Calls.Add("world service"); }
    }
    class Block : MKynapseMyGraphPathObject
    {
        /// <summary>
        /// Starts at uint.MaxValue, so no edge is refused until a test sets an edge id.
        /// </summary>
        public uint Refused = uint.MaxValue;
        public Block(MKynapseEntityDefinition d, MActor a) : base(d, a, 0) { }
        public override bool GetInput() { Calls.Add("block input"); return true; }
        public override bool GetCost(MKynapseEntity bot, MKynapseEdge edge, MKynapseConstraint constraint, ref float cost)
        {
            Calls.Add("cost");
            // Returning false for the refused edge makes A* leave it out; every other edge still
            // gets the base cost, which the path test expects to be the edge length.
            return edge.GetId() != Refused && base.GetCost(bot, edge, constraint, ref cost);
        }
    }

    /// <summary>
    /// xUnit builds a new instance for each test, so every test gets its own definition and world
    /// reference.
    /// </summary>
    MKynapseEntityDefinition m_def = KynapseEntities.Definition("soldier", 1);
    MWorld m_world = Engine.World();

    // the entity's actor (its user data in the AI world)
    MActor Actor() { return StandInEngine.Spawn(m_world, "Mover", "bot"); }

    public AIEntitiesTests()
    {
        // Only a loaded world is destroyed, so each test starts without the world an earlier test
        // left behind.
        if (MKynapseAI.IsWorldLoaded())
            MKynapseAI.DestroyWorld();
        Calls.Clear();
        // The lock manager is reached through a static, so its locks are released here as well.
        KynapseEntities.PointLockManager.UnlockAll();
    }

    MKynapseEntity Entity(float x, float z, int team)
    {
        // Mask 0 and a freshly spawned actor; the position is set as (x, 0, z), so callers pass
        // ground coordinates, and the team side is set before the entity is added.
        MKynapseEntity e = new MKynapseEntity(m_def, Actor(), 0);
        e.Position = new MVector(x, 0, z);
        e.TeamSide.TeamSide = team;
        MKynapseAI.AddEntity(e);
        return e;
    }

    static void Frames(int n, float dt = 1f)
    {
        // dt defaults to 1, so a speed in these tests reads directly as distance per update.
        for (int i = 0; i < n; i++) MKynapseAI.Update(dt);
    }

    static void Near(float x, float y, float z, MVector v)
    {
        // Three decimal places absorb float error from the movement steps.
        Assert.Equal(x, v.m_vector->x, 3); Assert.Equal(y, v.m_vector->y, 3); Assert.Equal(z, v.m_vector->z, 3);
    }

    /// <summary>
    /// Two updates give two full rounds of input, think and apply, in that order. A visibility
    /// distance of -3 and an angle of 10 check that the entity clamps them to 0 and 2π, while
    /// health and max speed keep the values set.
    /// </summary>
    [Fact]
    public void ScriptEntityBrainAndActionOverridesRunEachAIUpdate()
    {
        MActor actor = Actor();
        Bot bot = new Bot(m_def, actor);
        bot.MaxSpeed.MaxSpeed = 5f;
        bot.Health.MaxHealth = 100; bot.Health.Health = 80;
        bot.VisualAcuteness.VisibilityDistance = -3f;
        bot.VisualAcuteness.VisibilityAngle = 10f;
        Brain brain = new Brain(bot);
        Act act = new Act(brain);
        MKynapseAI.AddEntity(bot);
        Frames(2);
        Assert.Equal(new[] { "input", "think", "apply", "input", "think", "apply" }, Calls);
        Assert.Same(actor, act.Actor);
        // Building the Act on the brain is enough to give the entity its action and to make it
        // apply to the entity's host actor.
        Assert.Same(actor, bot.m_host);
        Assert.NotNull(bot.m_Action);
        Assert.Equal(80, bot.Health.Health);
        Assert.Equal(5f, bot.MaxSpeed.MaxSpeed);
        Assert.Equal(0f, bot.VisualAcuteness.VisibilityDistance);       // never negative
        Assert.Equal((float)(2 * Math.PI), bot.VisualAcuteness.VisibilityAngle, 4); // at most a turn
    }

    /// <summary>
    /// The Runner sets speed 3 at yaw π/2 on each think. Two updates of dt 1 move the entity from
    /// (0,0,0) to (6,0,0), and Act sees speed 3 when it is applied.
    /// </summary>
    [Fact]
    public void BrainSetsItsActionInThinkAndTheEntityMovesAtThatSpeed()
    {
        MKynapseEntity e = Entity(0, 0, 1);
        Act act = new Act(new Runner(e));
        Frames(2);
        Near(6, 0, 0, e.Position);
        Assert.Equal(3f, e.Speed);
        Assert.Equal(3f, act.Applied);
    }

    /// <summary>
    /// The destination (3,0,4) is 5 away. At speed 2, one update moves 2 along (0.6, 0.8), reaching
    /// (1.2, 0, 1.6). Two more updates cover the last 3 and stop on the goal instead of passing it.
    /// The update after arrival leaves the speed at 0.
    /// </summary>
    [Fact]
    public void GotoAgentHeadsForTheDestinationAtItsSpeedAndArrives()
    {
        MKynapseEntity e = Entity(0, 0, 0);
        MKynapseGotoAgent go = KynapseEntities.AddGotoAgent(new MKynapseBrain(e), new MVector(3, 0, 4), 1f);
        go.SetSpeed(2f);
        Assert.Equal(2f, go.GetSpeed());
        Frames(1);
        Near(1.2f, 0, 1.6f, e.Position);
        Assert.Equal(2f, e.Speed, 4);
        Frames(2);
        Near(3, 0, 4, e.Position);
        Frames(1);
        Near(3, 0, 4, e.Position);
        Assert.Equal(0f, e.Speed);
    }

    [Fact]
    public void WanderAgentRoamsWithinItsRadiusAndSaysArrived()
    {
        MKynapseEntity e = Entity(10, 10, 0);
        MKynapseWanderAgent w = KynapseEntities.AddWanderAgent(new MKynapseBrain(e), 4f, 100f);
        Frames(1);
        Assert.False(w.HasArrived());              // on its first goal, seen arrived next update
        Frames(1);
        Assert.True(w.HasArrived());
        // Any point from 2 to 4 away from the start (10,10) on the ground plane is accepted.
        Vector p = *e.Position.m_vector;
        float d = (float)Math.Sqrt((p.x - 10) * (p.x - 10) + (p.z - 10) * (p.z - 10));
        Assert.InRange(d, 1.99f, 4.01f);
        // With the speed dropped to 0.001 the agent no longer reaches its goal within one update,
        // so HasArrived turns false again.
        w.SetSpeed(0.001f);
        Frames(1);
        Assert.False(w.HasArrived());
    }

    /// <summary>
    /// The target sits 10 away along z and the shooter sees only 5. Without a target the agent is
    /// Idle. With the unseen target it aims and closes in by 3 per update, reaching z 3. After two
    /// more updates it stands at z 6, 4 from the target and inside its sight, in the Shooting
    /// state. It moved only once in those two updates, so it stopped closing in once the target was
    /// seen.
    /// </summary>
    [Fact]
    public void ShootAgentShootsASeenTargetAndClosesInOnAnUnseenOne()
    {
        MKynapseEntity shooter = Entity(0, 0, 1), target = Entity(0, 10, 2);
        shooter.VisualAcuteness.VisibilityDistance = 5f;
        MKynapseShootAgent s = KynapseEntities.AddShootAgent(new MKynapseBrain(shooter));
        s.SetSpeed(3f);
        Frames(1);
        Assert.Equal(MShooterAgentState.Idle, s.GetState());
        s.SetTargetEntity(target);
        Frames(1);
        Assert.Equal(MShooterAgentState.Aiming, s.GetState());
        Near(0, 0, 3, shooter.Position);
        Frames(1);
        Frames(1);
        Assert.Equal(MShooterAgentState.Shooting, s.GetState());
        Near(0, 0, 6, shooter.Position);
    }

    /// <summary>
    /// Each team gets its own index. With accuracy 0, the entity at the origin turns to yaw π/2,
    /// towards the enemy at (5,0,0); this is the same yaw Runner uses to move along +x. A null
    /// target is accepted and reads back as null.
    /// </summary>
    [Fact]
    public void TeamsAndTheHideShootAgentFollowTheAttackTarget()
    {
        MKynapseEntity a = Entity(0, 0, 1), enemy = Entity(5, 0, 2);
        MKynapseTeam team = new MKynapseTeam("defenders", 4, "blue");
        MKynapseAttackTeam attack = new MKynapseAttackTeam("attack", 4, "red");
        Assert.True(team.IsTeamValid());
        Assert.NotEqual(team.GetIndex(), attack.GetIndex());
        Assert.Null(attack.GetTarget());
        attack.SetTarget(enemy);
        Assert.Same(enemy, attack.GetTarget());
        MKynapseHideShootAgent h = KynapseEntities.AddHideShootAgent(new MKynapseBrain(a));
        h.SetTeam(attack);
        h.SetAccurancy(0f);
        Assert.Equal(attack.GetIndex(), h.GetTeam().GetIndex());
        Frames(1);
        Assert.Equal((float)(Math.PI / 2), a.OriAngles.m_vector->y, 4); // faces the target at +x
        attack.SetTarget(null);
        Assert.Null(attack.GetTarget());
    }

    /// <summary>
    /// Locks are made for 10 and 1.5 at the start of the world, and the first reports 10 as its
    /// expiration date. GetNextLock walks the locks in the order they were made and returns null at
    /// the end; the next call starts over. Two updates of 1 pass 1.5, so b's lock is gone while a's
    /// stays. A lock can be released by its entity or by the object LockPoint returned.
    /// </summary>
    [Fact]
    public void PointsAreLockedUnlockedAndExpire()
    {
        MKynapseEntity a = Entity(0, 0, 1), b = Entity(1, 0, 1);
        MKynapsePointLockManager locks = KynapseEntities.PointLockManager;
        KynapseEntities.LockPoint(a, new MVector(1, 2, 3), 10f);
        KynapseEntities.LockPoint(b, new MVector(4, 5, 6), 1.5f);
        MKynapsePointLock first = locks.GetNextLock();
        Assert.Same(a, first.GetEntity());
        Assert.Equal(10f, first.GetExpirationDate());
        Assert.Same(b, locks.GetNextLock().GetEntity());
        Assert.Null(locks.GetNextLock());
        Frames(2);                                  // b's lock expired
        Assert.Same(a, locks.GetNextLock().GetEntity());
        Assert.Null(locks.GetNextLock());
        locks.Unlock(a);
        Assert.Null(locks.GetNextLock());
        MKynapsePointLock l = KynapseEntities.LockPoint(b, new MVector(0, 0, 0), 5f);
        locks.Unlock(l);
        Assert.Null(locks.GetNextLock());
    }

    /// <summary>
    /// Entity a at (0,0,0) sees 5; friend is 3 away and enemy 8 away along z. Before any update a
    /// date reads -1. Two updates of 0.5 make the dates 1. Sight is true within 5 and false beyond,
    /// and an entity never seen keeps a visibility date of -1.
    /// </summary>
    [Fact]
    public void EntityInfosGiveNearestEnemyVisibilityAndDistance()
    {
        MKynapseEntity a = Entity(0, 0, 1), friend = Entity(0, 3, 1), enemy = Entity(0, 8, 2);
        a.VisualAcuteness.VisibilityDistance = 5f;
        MKynapseDistanceEntityInfo dist = KynapseEntities.EntityInfo<MKynapseDistanceEntityInfo>(1);
        MKynapseSightEntityInfo sight = KynapseEntities.EntityInfo<MKynapseSightEntityInfo>(1);
        MKynapseVisibilityEntityInfo vis = KynapseEntities.EntityInfo<MKynapseVisibilityEntityInfo>(1);
        MKynapseNearestEnemyEntityInfo nearestEnemy = KynapseEntities.EntityInfo<MKynapseNearestEnemyEntityInfo>(1);
        MValidityStatus status = MValidityStatus.Invalid;
        Assert.Equal(-1f, dist.GetDate(a, enemy));
        Frames(2, 0.5f);
        Assert.Equal(8f, dist.GetValue(a, enemy, ref status), 4);
        Assert.Equal(MValidityStatus.Valid, status);
        Assert.Equal(1f, dist.GetDate(a, enemy));
        Assert.True(sight.GetValue(a, friend, ref status));
        Assert.False(sight.GetValue(a, enemy, ref status));
        Assert.Equal(1f, vis.GetDate(a, friend));
        Assert.Equal(-1f, vis.GetDate(a, enemy));
        Assert.True(nearestEnemy.IsManaged(a));
        Assert.Equal(1f, nearestEnemy.GetDate(a));
        nearestEnemy.SetMaxLoopCount(7);
        Assert.Equal(7u, nearestEnemy.GetMaxLoopCount());
        // other uses a different definition and is never added, so the nearest enemy info does not
        // manage it and a distance from it comes back Invalid.
        MKynapseEntity other = new MKynapseEntity(KynapseEntities.Definition("civilian", 2), Actor(), 0);
        Assert.False(nearestEnemy.IsManaged(other));
        dist.GetValue(other, a, ref status);
        Assert.Equal(MValidityStatus.Invalid, status);
        // GetNextEntity walks only the entities, in the order they were added, and skips the Block
        // path object added here.
        MKynapseAI.AddPathObject(new Block(m_def, Actor()));   // not an entity
        MKynapseEntityInfoManager infos = KynapseEntities.EntityInfoManager;
        Assert.Same(a, infos.GetNextEntity());
        Assert.Same(friend, infos.GetNextEntity());
        Assert.Same(enemy, infos.GetNextEntity());
        Assert.Null(infos.GetNextEntity());
    }

    /// <summary>
    /// Within one update the world service runs first, then the brain's think, its service, the
    /// agent's think and update, and last the action. No input tag appears, because this entity is
    /// not a Bot.
    /// </summary>
    [Fact]
    public void ScriptAgentsAndServicesAreCalledAndRemovedWithTheirEntity()
    {
        MKynapseEntity e = Entity(0, 0, 1);
        Brain brain = new Brain(e);
        Act act = new Act(brain);
        Agent agent = new Agent(brain);
        Service service = new Service(brain);
        WorldService ws = new WorldService();
        Frames(1);
        Assert.Equal(new[] { "world service", "think", "brain service", "agent think", "agent update", "apply" }, Calls);
        // The counts are taken before removal. Removing the entity with true also drops its brain,
        // its action, the one agent and the one service from the static registries, and the next
        // update calls nothing at all.
        int agents = MKynapseAgent.s_agents.Count, services = MKynapseBrainService.s_services.Count;
        Assert.True(MKynapseEntity.s_entities.ContainsValue(e));
        MKynapseAI.RemoveEntity(e, true);
        Assert.False(MKynapseEntity.s_entities.ContainsValue(e));
        Assert.False(MKynapseBrain.s_brains.ContainsValue(brain));
        Assert.False(MKynapseAction.s_actions.ContainsValue(act));
        Assert.Equal(agents - 1, MKynapseAgent.s_agents.Count);
        Assert.Equal(services - 1, MKynapseBrainService.s_services.Count);
        Calls.Clear();
        Frames(1);
        Assert.Empty(Calls);
    }

    /// <summary>
    /// Edges run only a→b→c. At speed 4, e reaches b exactly in one update instead of cutting
    /// across to c. The next two updates cover 4 and then stop 0.5 short of c, the maximum distance
    /// to target, leaving e at (5.5, 0, 4). The second finder asks for a path from c to a, gets
    /// none, and leaves stuck where it was.
    /// </summary>
    [Fact]
    public void PathFinderFindsThePathOnTheGraphAndTheEntityFollowsIt()
    {
        MKynapseSpatialGraph g = StandInKynapse.MapBuilder.GetWorkingGraph();
        MKynapseVertex a = StandInKynapse.AddVertex(g, 0, 0, 0), b = StandInKynapse.AddVertex(g, 0, 0, 4), c = StandInKynapse.AddVertex(g, 6, 0, 4);
        g.AddEdge(a, b); g.AddEdge(b, c);
        MKynapseEntity e = Entity(0, 0, 1), stuck = Entity(6, 4, 1);
        MKynapsePathFinder pf = KynapseEntities.AddPathFinder(new MKynapseBrain(e), g, a, c, 4f, 0.5f);
        Assert.Equal(new[] { a.GetId(), b.GetId(), c.GetId() }, Array.ConvertAll(StandInKynapse.PathVertices(pf.GetPath()), v => v.GetId()));
        Assert.Equal(0u, KynapseEntities.AddPathFinder(new MKynapseBrain(stuck), g, c, a, 4f, 0.5f).GetPath().GetCount()); // edges are one way
        Assert.Equal(g.GetVertexCount(), pf.GetGraph().GetVertexCount());
        float min = -1, max = -1;
        pf.GetDistanceToTarget(ref min, ref max);
        Assert.Equal(0.5f, max);
        Assert.Equal(4f, pf.GetTargetSpeed());
        Frames(1);
        Near(0, 0, 4, e.Position);                  // on the way point b, not straight for c
        Frames(2);
        Vector p = *e.Position.m_vector;
        Assert.Equal(0.5f, (float)Math.Sqrt((6 - p.x) * (6 - p.x) + (4 - p.z) * (4 - p.z)), 3);
        Near(6, 0, 4, stuck.Position);              // no path, no move
    }

    [Fact]
    public void PathObjectGetsItsInputAndCostsEdgesByLength()
    {
        // A -> B -> C -> G along x (3), A -> Y -> G round (5); A* asks the path object for each edge
        MKynapseSpatialGraph g = StandInKynapse.MapBuilder.GetWorkingGraph();
        MKynapseVertex a = StandInKynapse.AddVertex(g, 0, 0, 0), b = StandInKynapse.AddVertex(g, 1, 0, 0), c = StandInKynapse.AddVertex(g, 2, 0, 0);
        MKynapseVertex goal = StandInKynapse.AddVertex(g, 3, 0, 0), y = StandInKynapse.AddVertex(g, 1.5f, 0, 2);
        g.AddEdge(a, b); MKynapseEdge bc = g.AddEdge(b, c); g.AddEdge(c, goal); g.AddEdge(a, y); g.AddEdge(y, goal);
        Block block = new Block(m_def, Actor());
        MKynapseAI.AddPathObject(block);
        // Only the Block exists when the world updates, so its input is the only call, and no cost
        // is asked for before A* runs.
        Frames(1);
        Assert.Equal(new[] { "block input" }, Calls);
        Assert.True(block.CanGetInput());
        MKynapsePath path = StandInKynapse.NewPath();
        MKynapseEntity bot = Entity(0, 0, 0);
        // The bot is the entity handed to GetCost. The search takes the straight route of length 3
        // over the round one of 5 (two legs of 2.5).
        Assert.True(g.Astar(path, a, goal, bot));
        Assert.Equal(new[] { a.GetId(), b.GetId(), c.GetId(), goal.GetId() }, Array.ConvertAll(StandInKynapse.PathVertices(path), v => v.GetId()));
        Assert.Contains("cost", Calls);
        block.Refused = bc.GetId();                 // the object refuses B -> C
        Assert.True(g.Astar(path, a, goal, bot));
        Assert.Equal(new[] { a.GetId(), y.GetId(), goal.GetId() }, Array.ConvertAll(StandInKynapse.PathVertices(path), v => v.GetId()));
        block.FeedbackChanges();
        // Removing with true takes the block out of the static path object registry.
        MKynapseAI.RemovePathObject(block, true);
        Assert.False(MKynapsePathObject.s_pathObjects.ContainsValue(block));
    }
}
