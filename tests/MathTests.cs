/*
 * Exercises the scripting layer's math and scene wrappers with xUnit. It runs a scripted actor for
 * several frames and reads back its computed results, its camera move and its model's animation,
 * then checks vector, matrix, color, box and frustum math, the static camera handler, animation
 * playback and a model's frame hierarchy with its materials. Two helpers compare floats within a
 * tolerance and spawn an actor with a loaded model. Time passes at 1/30 s per frame, so most
 * expected values are worked from that rate. Tests in the same xUnit collection don't run in
 * parallel, so they don't overlap on the engine and camera state reached through static calls.
 */
using System;
using ScriptingSystem;
using Xunit;

// Math and scene values, the camera and models: a script actor computing, moving the camera
// and animating its model through the stand-in engine; then the math rules and the wrappers' branches.
[Collection("LogicCore")]
public unsafe class MathTests
{
    /// <summary>
    /// Default tolerance for Near. Checks on values that come out of per-frame interpolation loosen
    /// it to 1e-3.
    /// </summary>
    const float Eps = 1e-4f;

    /// <summary>
    /// Assert.InRange includes both ends, so an error of exactly eps still passes.
    /// </summary>
    static void Near(float expected, float actual, float eps = Eps) { Assert.InRange(actual, expected - eps, expected + eps); }
    static void Near(float x, float y, float z, MVector v, float eps = Eps) { Near(x, v.x, eps); Near(y, v.y, eps); Near(z, v.z, eps); }

    /// <summary>
    /// Spawns an actor of the named script class under the name "g" and loads a four-frame model
    /// into it. Each frame's parent follows its slash-separated path: spine and arm sit under root,
    /// and head sits under spine.
    /// </summary>
    static MActor WithModel(string className, out Material* mat)
    {
        MActor actor = StandInEngine.Spawn(Engine.World(), className, "g");
        // The material is returned to callers so they can read its reference count. Later checks
        // read the 0.7 back as Friction.
        mat = StandInModels.NewMaterial(0.7f, 0.1f);
        // The array {2, 1} goes with the two animations the tests count, and animation 0 reports a
        // duration of 2.
        StandInModels.Load(actor, mat, new[] { 2f, 1f }, "root", "root/spine", "root/spine/head", "root/arm");
        return actor;
    }

    [Fact]
    public void ScriptComputesMovesTheCameraAndAnimatesItsModel()
    {
        Material* mat;
        MActor g = WithModel("Geometer", out mat);
        StandInEngine.RunFrames(1);
        // The results are fields of the script's runtime class, not of MActor, so they are read by
        // reflection on the actual type.
        Type t = g.GetType();
        Near((float)Math.PI / 2, (float)t.GetField("Angle").GetValue(g));
        Near(2, 2, -0.5f, (MVector)t.GetField("Sum").GetValue(g));
        Near(2f, (float)t.GetField("Projection").GetValue(g));
        Near(3f, (float)t.GetField("Distance").GetValue(g));
        Near(0, 1, 0, (MVector)t.GetField("Rotated").GetValue(g));
        Assert.True((bool)t.GetField("CameraMoving").GetValue(g));

        StandInEngine.RunFrames(14); // 15 frames of 1/30 s: half the camera move
        // The camera is halfway to the z = 30 it reaches at the end of the move.
        Near(0, 0, 15, (MVector)t.GetField("CameraAt").GetValue(g), 1e-3f);
        MModel model = g.GetMyModel();
        Assert.Equal(1, model.GetCurrentAnimation());
        Near(0.5f, model.GetAnimPosition(0), 1e-3f);
        // Twenty more frames bring the total to 35, past the 30-frame move, so the camera has
        // stopped at its destination.
        StandInEngine.RunFrames(20);
        Assert.False((bool)t.GetField("CameraMoving").GetValue(g));
        Near(0, 0, 30, MCameraHandler.GetCameraLocation());
        Near(1, 0, 0, MCameraHandler.GetCameraDirection());
        Near(60f, MCameraHandler.GetCamera().Fov);
        Assert.False(model.IsPlaying(0)); // faded out over the transition
        Assert.True(model.IsPlaying(1));
    }

    [Fact]
    public void NormalizeNearlyZeroAndEquality()
    {
        MVector zero = new MVector();
        // Normalizing a zero vector reports false and leaves the vector at zero.
        Assert.False(zero.Normalize());
        Assert.True(zero.IsZero());
        Near(0, 0, 0, zero);
        // 1e-5 counts as nearly zero but 1e-3 does not, so the threshold lies between them. IsZero
        // is stricter and rejects 1e-5.
        MVector tiny = new MVector(1e-5f, -1e-5f, 0);
        Assert.True(tiny.IsNearlyZero());
        Assert.False(tiny.IsZero());
        Assert.False(new MVector(1e-3f, 0, 0).IsNearlyZero());
        MVector v = new MVector(3, 4, 0);
        // (3, 4, 0) has length 5, so each component is divided by 5, giving (0.6, 0.8, 0).
        Assert.True(v.Normalize());
        Near(0.6f, 0.8f, 0, v);
        Near(1f, v.Length());

        MVector a = new MVector(1, 2, 3), b = new MVector(1, 2, 3);
        Assert.True(a == b);
        Assert.False(a != b);
        Assert.True(a.Equals(b) && a.Cmp(b));
        // A change of 0.001 in one component already breaks ==.
        b.z = 3.001f;
        Assert.True(a != b);
        // The operators accept null on either side: a vector never equals null, and two nulls
        // compare equal.
        Assert.False(a == null);
        Assert.True((MVector)null == null);
        Assert.True(a != null);
    }

    [Fact]
    public void VectorOperatorsAndMethods()
    {
        MVector a = new MVector(1, 2, 3), b = new MVector(4, 5, 6);
        Near(5, 7, 9, a + b);
        Near(-3, -3, -3, a - b);
        // Multiplying two vectors works componentwise: (1·4, 2·5, 3·6).
        Near(4, 10, 18, a * b);
        Near(2, 4, 6, 2f * a);
        Near(-1, -2, -3, -a);
        // Dot is 4 + 10 + 18 = 32, DotSelf is 1 + 4 + 9 = 14, and Average is (1 + 2 + 3) / 3 = 2.
        Near(32f, a.Dot(b));
        Near(14f, a.DotSelf());
        Near(2f, a.Average());
        a.Add(b); Near(5, 7, 9, a);
        // Subtracting b brings a back to (1, 2, 3), and multiplying then gives (4, 10, 18).
        a.Sub(b); a.Mul(b); Near(4, 10, 18, a);
        a.Zero(); Assert.True(a.IsZero());
        Near(1, 2, 3, MVector.FromString(new MVector(1, 2, 3).ToString()));
        System.Globalization.CultureInfo culture = System.Threading.Thread.CurrentThread.CurrentCulture;
        // de-DE writes decimals with a comma, so this round trip passes only if formatting and
        // parsing agree under that culture. The finally block restores the thread's culture.
        System.Threading.Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("de-DE");
        try { Near(1.5f, -2.25f, 3, MVector.FromString(new MVector(1.5f, -2.25f, 3).ToString())); }
        finally { System.Threading.Thread.CurrentThread.CurrentCulture = culture; }
        // The angle at the origin between (1,0,0) and (0,5,0) is 90 whatever the arm lengths, and
        // it comes back in degrees.
        Near(90f, new MVector(0, 0, 0).CalcAngle(new MVector(1, 0, 0), new MVector(0, 5, 0)));
        Near(90f, (float)new MVector(0, 1, 0).Yaw());
        Near(0f, new MVector(1, 0, 0).CosAngle(new MVector(0, 0, 1)));
        // Both line arguments are the same point (5, 3, 0). The expected 2 is the distance from
        // (5, 5, 0) to that point.
        Near(2f, new MVector(5, 5, 0).DistanceToLine(new MVector(5, 3, 0), new MVector(5, 3, 0)));

        // (1·2, 2·2, 3·2, 4·0.5) = (2, 4, 6, 2).
        MVector4 c = new MVector4(new Vector4 { x = 1, y = 2, z = 3, w = 4 }) * new MVector4(2, 2, 2, 0.5f);
        Assert.Equal(new[] { 2f, 4f, 6f, 2f }, new[] { c.x, c.y, c.z, c.w });
        Vector4 stack = new Vector4 { x = 1, y = 2, z = 3, w = 4 };
        MQuaterion q = new MQuaterion(&stack);
        Assert.Equal(new[] { 1f, 2f, 3f, 4f }, new[] { q.x, q.y, q.z, q.w });
    }

    [Fact]
    public void RotationsInverseAndLookAt()
    {
        MMatrix m = new MMatrix();
        m.SetRotations(0, 0, (float)Math.PI / 2);
        Vector r, x = new Vector(1, 0, 0);
        // MatrixMultiply takes the matrix, then the output, then the input. The quarter turn maps
        // (1,0,0) to (0,-1,0).
        Module1.MatrixMultiply(m.m_matrix, &r, &x);
        Near(0, -1, 0, new MVector(r));

        m.SetRotationsFast(0.3f, 0.5f, 0.7f);
        // The translation means the inverse must undo both the rotation and the move for the
        // product to be the identity.
        m.m3.Set(5, -2, 7);
        Matrix inv, prod;
        Module1.MatrixInverse(m.m_matrix, &inv);
        Module1.MatrixMultiply(&inv, &prod, m.m_matrix);
        // Among the 16 floats, indices 0, 5, 10 and 15 (i % 5 == 0) are the diagonal and must be
        // 1. Every other entry must be 0.
        for (int i = 0; i < 16; i++)
            Near(i % 5 == 0 ? 1f : 0f, ((float*)&prod)[i]);

        // Looking from the origin toward (10,0,0) maps that target to (0,0,10), ten units along
        // the view's z. The view's first column is (0,0,-1).
        MMatrix view = MMatrix.LookAt(new MVector(0, 0, 0), new MVector(10, 0, 0), new MVector(0, 1, 0));
        Vector p = new Vector(10, 0, 0), q;
        Module1.MatrixMultiply(view.m_matrix, &q, &p);
        Near(0, 0, 10, new MVector(q));
        Near(0, 0, -1, new MVector(view.m0.x, view.m1.x, view.m2.x));
        MMatrix back = MMatrix.LookAt(new MVector(0, 0, -10), new MVector(0, 0, 0), new MVector(0, 1, 0));
        Near(0, 0, 10, back.m3);
    }

    [Fact]
    public void MatrixBasisOrthonormalizeAndCopies()
    {
        MMatrix m = new MMatrix();
        // The normal (0,0,2) becomes the unit row m1 (0,0,1). The checks require the other rows to
        // be perpendicular to it and m0 to have length 1.
        m.FromNormal(new MVector(0, 0, 2));
        Near(0, 0, 1, m.m1);
        Near(0f, m.m0.Dot(m.m1)); Near(0f, m.m2.Dot(m.m1)); Near(1f, m.m0.Length());
        m.SetRotations(0, (float)Math.PI / 2, 0);
        Near(-1, 0, 0, m.GetDir());

        MMatrix skew = new MMatrix();
        skew.m1.Set(1, 1, 0);
        skew.m2.Set(0, 1, 3);
        // The expected rows match removing from each row its parts along the earlier rows and then
        // normalizing. (1,1,0) loses its x to become (0,1,0), and (0,1,3) loses x and y to become
        // (0,0,3), then (0,0,1).
        skew.Orthonormalize();
        Near(0, 1, 0, skew.m1);
        Near(0, 0, 1, skew.m2);

        MMatrix copy = new MMatrix(skew);
        // SetColumn writes the x of m0, m1 and m2. Because skew's m0.x still reads 1, the copy
        // does not share skew's values.
        copy.SetColumn(0, new MVector(7, 8, 9));
        Near(7, 8, 9, new MVector(copy.m0.x, copy.m1.x, copy.m2.x));
        Near(1f, skew.m0.x);
        copy.p3 = 2;
        Assert.Equal(2f, copy.p3);

        GC.Collect(); GC.WaitForPendingFinalizers(); // earlier garbage first: the blocks freed next are taken again below
        // Each helper returns a vector taken from an object that is unreachable once the helper
        // returns. The asserts require those vectors to keep their values after their owners are
        // collected and finalized.
        MVector at = LocationOfDroppedCamera(), row = RowOfDroppedMatrix(), root = RootOfDroppedModel();
        GC.Collect(); GC.WaitForPendingFinalizers();
        new MMatrix(); new MModel(); new MCamera(); // would take the freed blocks
        Near(4, 5, 6, row); Near(7, 8, 9, root); Near(1, 2, 3, at);
    }

    /// <summary>
    /// The owners live in separate methods so that no local of the test still references them when
    /// the collection runs.
    /// </summary>
    static MVector RowOfDroppedMatrix() { MMatrix m = new MMatrix(); m.m1.Set(4, 5, 6); return m.m1; }
    static MVector RootOfDroppedModel() { MModel m = new MModel(); m.RootTransform.m3.Set(7, 8, 9); return m.RootTransform.m3; }
    static MVector LocationOfDroppedCamera() { MCamera c = new MCamera(); c.Location.Set(1, 2, 3); return c.Location; }

    [Fact]
    public void ColorsBoxesAndCollisionInfo()
    {
        // The asserts read the top byte as alpha and the next byte as red: 0x80 gives 128/255 and
        // 0xFF gives 1.
        MFloatColor c = new MFloatColor(0x80FF0000u);
        Near(1f, c.r); Near(0f, c.g); Near(128f / 255f, c.a);
        c.Set(2f, -1f, 0.5f, 1f);
        // 2 becomes 1 and -1 becomes 0, so each channel is kept within 0 to 1.
        c.Clamp();
        Near(1, 0, 0.5f, c.ToVector3());

        // a's min is never written, and the checks treat a as the unit box from the origin.
        BBox* a = (BBox*)NativeHeap.New((uint)sizeof(BBox)), b = (BBox*)NativeHeap.New((uint)sizeof(BBox));
        a->max = new Vector(1, 1, 1);
        b->min = new Vector(1, 0, 0); b->max = new Vector(2, 1, 1);
        MBBox ba = new MBBox(a), bb = new MBBox(b);
        // The boxes meet only on the face x = 1, and that contact counts as both touching and
        // intersecting. Moving bb's min to 1.5 opens a gap.
        Assert.True(ba.Touches(bb) && ba.IntersectsOtherBox(bb));
        bb.Min.x = 1.5f;
        Assert.False(ba.IntersectsOtherBox(bb));
        Assert.True(ba.IsPointInBox(new MVector(0.5f, 0.5f, 0.5f)));
        Assert.False(ba.IsPointInBox(new MVector(0.5f, 1.5f, 0.5f)));
        // The box point nearest (2, 0.5, 0.5) is 1 away, inside radius 1.01. From (2, 2, 2) the
        // nearest point (1, 1, 1) is about 1.73 away.
        Assert.True(ba.IntersectsSphere(new MVector(2, 0.5f, 0.5f), 1.01f));
        Assert.False(ba.IntersectsSphere(new MVector(2, 2, 2), 1f));

        MActor g = StandInEngine.Spawn(Engine.World(), "Mover", "toucher");
        // A touch with no other actor must appear in the actor's call log as "Touched world 1".
        StandInEngine.Touch(g, null, new MVector(0, 0, 1), new MVector(1, 2, 3), 0.5);
        Assert.Contains("Touched world 1", Engine.Calls(g));
    }

    [Fact]
    public void CameraSetMoveFovAndFrustum()
    {
        MMatrix rot = new MMatrix();
        // With an identity rotation the camera looks along +z, and setToView places it at once.
        MCameraHandler.setToView(new MVector(1, 2, 3), rot, 0, 90);
        Assert.False(MCameraHandler.IsMoving());
        Near(1, 2, 3, MCameraHandler.GetCameraLocation());
        Near(0, 0, 1, MCameraHandler.GetCameraDirection());

        MCameraHandler.moveToFOV(0.5f, 30);
        Assert.True(MCameraHandler.IsMoving());
        // The 0.5 s FOV move is 15 ticks of 1/30 s, so the sixteenth tick makes sure it has ended.
        // The location is left unchanged.
        for (int i = 0; i < 16; i++) MCameraHandler.Tick();
        Assert.False(MCameraHandler.IsMoving());
        Near(30f, MCameraHandler.GetCamera().Fov);
        Near(1, 2, 3, MCameraHandler.GetCameraLocation());

        MCameraHandler.moveToView(1f, new MVector(0, 0, 0), rot);
        // The new destination replaces the one given to moveToView but keeps the 1 s length. After
        // 15 ticks x is halfway: 1 + 0.5 × 9 = 5.5.
        MCameraHandler.UpdateDestView(new MVector(10, 2, 3), rot, 0, 30);
        for (int i = 0; i < 15; i++) MCameraHandler.Tick();
        Near(5.5f, 2, 3, MCameraHandler.GetCameraLocation(), 1e-3f);

        MCamera cam = new MCamera();
        cam.Location.Set(0, 0, 0);
        cam.Direction.Set(0, 0, 1);
        cam.FarClip = 100;
        cam.Update();
        BBox* box = (BBox*)NativeHeap.New((uint)sizeof(BBox));
        // The camera looks along +z with a far clip of 100. The box is first in view, then placed
        // behind the camera, then far to the side, then beyond the far clip.
        box->min = new Vector(-1, -1, 10); box->max = new Vector(1, 1, 12);
        Assert.True(cam.IsInFrustum(new MBBox(box)));
        box->min.z = -12; box->max.z = -10;
        Assert.False(cam.IsInFrustum(new MBBox(box)));
        box->min = new Vector(50, -1, 10); box->max = new Vector(52, 1, 12);
        Assert.False(cam.IsInFrustum(new MBBox(box)));
        box->min = new Vector(-1, -1, 200); box->max = new Vector(1, 1, 210);
        Assert.False(cam.IsInFrustum(new MBBox(box)));
        cam.Dispose();
        // After Dispose, reading Fov or anything through Location throws.
        Assert.Throws<NullReferenceException>(() => cam.Fov);
        Assert.Throws<NullReferenceException>(() => cam.Location.x);
    }

    [Fact]
    public void AnimationPlayPauseSeekAndTransition()
    {
        Material* mat;
        MModel model = WithModel("Mover", out mat).GetMyModel();
        Assert.True(model.IsLoaded());
        Assert.Equal(2, model.GetNumAnimations());
        Assert.Equal(-1, model.GetCurrentAnimation());
        Assert.False(model.IsPlaying());
        // Animation 0 starts at 0.25 with speed 2. Three frames are 0.1 s, so the position becomes
        // 0.25 + 0.1 × 2 = 0.45.
        model.TransitionToAnimation(0, 0f, 1f, 0.25f, 2f);
        Assert.True(model.IsPlaying(0));
        StandInEngine.RunFrames(3); // 0.1 s at speed 2
        Near(0.45f, model.GetAnimPosition(0), 1e-3f);
        model.Pause();
        StandInEngine.RunFrames(30);
        Assert.False(model.IsPlaying());
        Near(0.45f, model.GetAnimPosition(0), 1e-3f);
        model.Unpause();
        model.SetAnimPosition(0, 1.5f);
        // Of a duration of 2, a position of 1.5 leaves 0.5.
        Near(0.5f, model.GetRemaining(0));
        Near(2f, model.GetDuration(0));
        StandInEngine.RunFrames(15); // loops: 1.5 + 1.0 wraps to 0.5
        Near(0.5f, model.GetAnimPosition(0), 1e-3f);
        Assert.True(model.IsLooping(0));

        model.SetAnimationSpeed(0, 1f);
        // The new animation is current at once. Animation 0 is still playing at 0.2 s and stopped
        // at 0.6 s, which brackets the 0.5 passed here.
        model.TransitionToAnimationPlaySpeed(1, 0.5f, 1f, 0f);
        Assert.Equal(1, model.GetCurrentAnimation());
        StandInEngine.RunFrames(6);
        Assert.True(model.IsPlaying(0)); // still fading out
        StandInEngine.RunFrames(12);
        Assert.False(model.IsPlaying(0));
        Assert.True(model.IsPlaying(1));

        MModel other = new MModel();
        Assert.False(other.IsLoaded());
        // The unloaded model gets the same two animations, but none of them is playing.
        other.CloneAnimations(model);
        Assert.Equal(2, other.GetNumAnimations());
        Assert.False(other.IsPlaying());
        other.Dispose();
    }

    [Fact]
    public void FramesWalkMatricesAndMaterials()
    {
        Material* mat;
        MActor actor = WithModel("Mover", out mat);
        MModel model = actor.GetMyModel();
        MModelFrame root = model.GetRootFrame();
        // Frame names drop their path prefixes, and children keep their load order.
        Assert.Equal("root", root.Name);
        MModelFrame spine = root.FrameFirstChild;
        Assert.Equal("spine", spine.Name);
        Assert.Equal("arm", spine.FrameSibling.Name);
        Assert.Null(spine.FrameSibling.FrameSibling);
        MModelFrame head = spine.FrameFirstChild;
        Assert.Equal("head", head.Name);
        Assert.Null(head.FrameFirstChild);

        model.RootTransform.m3.Set(10, 0, 0);
        // Head's combined translation already includes the root's move to x = 10 after this call.
        model.UpdateWorldBBox();
        Near(10, 2, 0, head.CombinedTransformationMatrix.m3);
        Assert.Equal("head", model.GetFrameNearestToPoint(new MVector(10, 2.2f, 0)).Name);
        // Replacing spine's translation with (0,0,4) and updating from the root moves head from
        // (10, 2, 0) to (10, 1, 4).
        spine.TransformationMatrix.m3.Set(0, 0, 4);
        root.UpdateChildrenMatrices();
        Near(10, 1, 4, head.CombinedTransformationMatrix.m3);
        Near(0.5f, head.GetLocalBBoxMax().x);

        MMatrix lift = new MMatrix();
        lift.m3.Set(0, 6, 0);
        // A lift of 6 in y at weight 0.5 adds 3 to head's y, taking it from 1 to 4.
        model.SetFrameInfluence(head, lift, 0.5f);
        Near(10, 4, 4, head.CombinedTransformationMatrix.m3);

        Assert.True(head.HasMesh());
        head.IsHidden = true;
        Assert.True(head.IsHidden);
        Near(0.7f, head.GetMaterial(0).Friction);
        Material* stone = StandInModels.NewMaterial(0.9f, 0.3f);
        int types = MMaterialManager.NumMaterialTypes;
        head.SetMaterial(0, new MMaterial(stone));
        Near(0.3f, head.GetMaterial(0).Restitution);
        // stone is held by the caller and head's slot. mat falls from five references to four
        // because head's slot let go of it.
        Assert.Equal(2, stone->m_RefCount);
        Assert.Equal(4, mat->m_RefCount); // caller + the three other frames
        // Copies mat's values into stone.
        new MMaterial(mat).CloneTo(new MMaterial(stone));
        Near(0.7f, stone->Friction);
        new MMaterial(stone).Release();
        head.SetMaterial(0, new MMaterial(stone)); // the slot holds the only reference
        Assert.Equal(1, stone->m_RefCount);
        // Assigning and releasing materials leaves the count of material types unchanged.
        Assert.Equal(types, MMaterialManager.NumMaterialTypes);
        new MMaterial(StandInModels.NewMaterial(0, 0)).Release();
        Assert.Equal(types, MMaterialManager.NumMaterialTypes);
    }
}
