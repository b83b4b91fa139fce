// Stand-in for the engine's (Reality engine / D3DX) basic value types: vectors, matrices, colours, boxes.
// Layouts are the native ones, since the wrappers read them by raw offset.
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential)]
public struct Vector2
{
    public float x, y;
}

[StructLayout(LayoutKind.Sequential)]
public struct Vector
{
    public float x, y, z;
    public Vector(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
}

[StructLayout(LayoutKind.Sequential)]
public struct Vector4
{
    public float x, y, z, w;
}

// 4x4 row-major; the translation is in floats 12..14
[StructLayout(LayoutKind.Sequential, Size = 64)]
public unsafe struct Matrix
{
    public fixed float m[16];
}

[StructLayout(LayoutKind.Sequential)]
public struct FloatColor
{
    public float r, g, b, a;
}

[StructLayout(LayoutKind.Sequential)]
public struct BBox
{
    public Vector min, max;
}
