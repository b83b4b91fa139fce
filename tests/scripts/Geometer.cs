// A game actor that computes with the math types, drives the camera and animates its model each tick
using System.Collections.Generic;
using ScriptingSystem;

public class Geometer : MActor
{
    public List<string> Calls = new List<string>();
    public float Angle, Projection, Distance;
    public MVector Sum, Rotated, CameraAt;
    public MMatrix Product;
    public bool CameraMoving;
    public int Ticks;

    public override void Tick()
    {
        Ticks++;
        // The math checks and the start of the camera move happen only on the first tick; every
        // tick after that just advances the camera and samples it.
        if (Ticks == 1)
        {
            MVector x = new MVector(1, 0, 0), y = new MVector(0, 1, 0);
            Angle = x.RadAngle(y);
            // Traced: x + y is (1,1,0), doubled to (2,2,0), and subtracting (0,0,0.5) leaves
            // (2,2,-0.5).
            Sum = (x + y) * 2f - new MVector(0, 0, 1) / 2f;
            Projection = Sum.ScalarProjectionOntoVector(x);
            Distance = new MVector(0, 3, 0).DistanceToLine(new MVector(-1, 0, 0), x);
            MQuaterion q = new MQuaterion();
            q.SetAngleAxis((float)System.Math.PI / 2, 0, 0, 1);
            // Multiplying by q and then by its conjugate rotates the pure quaternion (1,0,0) by q,
            // a quarter turn about z.
            MQuaterion v = q * new MQuaterion(1, 0, 0, 0) * new MQuaterion(-q.x, -q.y, -q.z, q.w);
            Rotated = new MVector(v.x, v.y, v.z);
            MMatrix m = new MMatrix();
            m.SetRotations(0.2f, 0.4f, 0.6f);
            m.m3.Set(1, 2, 3);
            Product = m;
            // The camera is snapped to the origin first, so the one-second move below always
            // starts from a known pose.
            MCameraHandler.setToView(new MVector(0, 0, 0), new MMatrix());
            MMatrix turn = new MMatrix();
            turn.SetRotations(0, -(float)System.Math.PI / 2, 0);
            MCameraHandler.moveToView(1f, new MVector(0, 0, 30), turn, 0, 60);
            MModel model = GetMyModel();
            model.TransitionToAnimation(0, 0f);
        }
        // The handler is advanced on every tick, so CameraMoving and CameraAt reflect the state
        // after this tick's step.
        MCameraHandler.Tick();
        CameraMoving = MCameraHandler.IsMoving();
        CameraAt = MCameraHandler.GetCameraLocation();
        // On tick 15 the model switches to animation 1 over 0.5, fourteen ticks after animation 0
        // began.
        if (Ticks == 15)
            GetMyModel().TransitionToAnimation(1, 0.5f);
        Calls.Add("Tick");
    }
}
