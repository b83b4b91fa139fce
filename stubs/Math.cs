// Stand-in for the Reality engine's math library (the Matrix/Vector members the scripting layer calls),
// the D3DX matrix functions (D3DXMatrixLookAtLH/Inverse/Multiply) and the BBox
// tests. Matrices are row-major with row vectors (v * M), translation in floats 12..14, as in D3DX.
// Where the project's own Module1 helpers hold the computation, these call them.
using System;

internal unsafe partial class Module1
{
    // Matrix::Matrix(): identity
    internal static Matrix* MatrixConstruct(Matrix* m)
    {
        MatrixIdentity(m);
        return m;
    }

    // Matrix::Matrix(const Matrix&): copy
    internal static Matrix* MatrixConstruct(Matrix* m, Matrix* src)
    {
        *m = *src;
        return m;
    }

    // Matrix::Matrix(16 floats): element-wise, row by row
    internal static Matrix* MatrixConstruct(Matrix* m, float m00, float m01, float m02, float m03, float m10, float m11, float m12, float m13,
        float m20, float m21, float m22, float m23, float m30, float m31, float m32, float m33)
    {
        float* f = (float*)m;
        f[0] = m00; f[1] = m01; f[2] = m02; f[3] = m03;
        f[4] = m10; f[5] = m11; f[6] = m12; f[7] = m13;
        f[8] = m20; f[9] = m21; f[10] = m22; f[11] = m23;
        f[12] = m30; f[13] = m31; f[14] = m32; f[15] = m33;
        return m;
    }

    // Matrix * Vector: transforms the point v into result
    internal static Vector* MatrixTransformPoint(Matrix* m, Vector* v, Vector* result)
    {
        Vector tmp;
        TransformPoint(m, v, &tmp);
        *result = tmp;
        return result;
    }

    // Matrix::operator[]: row i as a vector
    internal static Vector* MatrixGetRow(Matrix* m, int i)
    {
        return (Vector*)((float*)m + 4 * i);
    }

    // Matrix::FromNormal: a basis whose up axis (row 1) is the normal; translation kept
    internal static void MatrixFromNormal(Matrix* m, Vector* normal)
    {
        Vector y = *normal, helper, x, z;
        VectorNormalize(&y);
        VectorSet(&helper, 0f, 0f, 1f);
        if (fabs(y.z) > 0.9f)
            VectorSet(&helper, 1f, 0f, 0f);
        CrossNoNorm(&x, &helper, &y);
        VectorNormalize(&x);
        CrossNoNorm(&z, &y, &x);
        *MatrixGetRow(m, 0) = x;
        *MatrixGetRow(m, 1) = y;
        *MatrixGetRow(m, 2) = z;
    }

    // Matrix::SetRotations (x, y, z in radians), rows renormalized
    internal static void MatrixSetRotations(Matrix* m, float x, float y, float z)
    {
        Rotate(m, x, y, z);
        MatrixNormalize(m);
    }

    // Matrix::SetRotationsFast: the same rotation without the renormalization
    internal static void MatrixSetRotationsFast(Matrix* m, float x, float y, float z)
    {
        Rotate(m, x, y, z);
    }

    // Matrix::Orthonormalize (Gram-Schmidt on the three axis rows)
    internal static void MatrixOrthonormalize(Matrix* m)
    {
        Vector* r0 = MatrixGetRow(m, 0);
        Vector* r1 = MatrixGetRow(m, 1);
        Vector* r2 = MatrixGetRow(m, 2);
        Vector part;
        VectorNormalize(r0);
        VectorSubtractInPlace(r1, VectorSetScaled(&part, VectorDot(r1, r0), r0));
        VectorNormalize(r1);
        VectorSubtractInPlace(r2, VectorSetScaled(&part, VectorDot(r2, r0), r0));
        VectorSubtractInPlace(r2, VectorSetScaled(&part, VectorDot(r2, r1), r1));
        VectorNormalize(r2);
    }

    // Distance of p to the line through p0 and p1 (to p0 when they coincide)
    internal static float VectorDistanceToLine(Vector* p, Vector* p0, Vector* p1)
    {
        Vector d, w, c;
        VectorSubtract(p1, &d, p0);
        VectorSubtract(p, &w, p0);
        float len = VectorLength(&d);
        if (len < 1E-06f)
            return VectorLength(&w);
        CrossNoNorm(&c, &w, &d);
        return VectorLength(&c) / len;
    }

    // Angle in degrees between the direction dir and the way from pos to target
    internal static float VectorCalcAngle(Vector* pos, Vector* dir, Vector* target)
    {
        Vector to, d = *dir;
        VectorSubtract(target, &to, pos);
        if (!VectorNormalize(&to) || !VectorNormalize(&d))
            return 0f;
        return acosf(clamp(VectorDot(&to, &d), -1f, 1f)) * 57.2957763671875f;
    }

    // Yaw of a vector in degrees (beside VectorGetPitch and VectorGetRoll)
    internal static double VectorGetYaw(Vector* v)
    {
        return System.Math.Atan2(*((float*)v + 1), *(float*)v) * 57.2957763671875;
    }

    internal static D3DXMATRIX* D3DXMatrixMultiply(D3DXMATRIX* pOut, D3DXMATRIX* pM1, D3DXMATRIX* pM2)
    {
        float* a = (float*)pM1, b = (float*)pM2;
        Matrix r;
        float* o = (float*)&r;
        for (int i = 0; i < 4; i++)
            for (int j = 0; j < 4; j++)
                o[i * 4 + j] = a[i * 4] * b[j] + a[i * 4 + 1] * b[4 + j] + a[i * 4 + 2] * b[8 + j] + a[i * 4 + 3] * b[12 + j];
        *(Matrix*)pOut = r;
        return pOut;
    }

    // General 4x4 inverse by cofactors; null (pOut untouched) when the matrix is singular
    internal static D3DXMATRIX* D3DXMatrixInverse(D3DXMATRIX* pOut, float* pDeterminant, D3DXMATRIX* pM)
    {
        float* m = (float*)pM;
        float* inv = stackalloc float[16];
        inv[0] = m[5] * m[10] * m[15] - m[5] * m[11] * m[14] - m[9] * m[6] * m[15] + m[9] * m[7] * m[14] + m[13] * m[6] * m[11] - m[13] * m[7] * m[10];
        inv[4] = -m[4] * m[10] * m[15] + m[4] * m[11] * m[14] + m[8] * m[6] * m[15] - m[8] * m[7] * m[14] - m[12] * m[6] * m[11] + m[12] * m[7] * m[10];
        inv[8] = m[4] * m[9] * m[15] - m[4] * m[11] * m[13] - m[8] * m[5] * m[15] + m[8] * m[7] * m[13] + m[12] * m[5] * m[11] - m[12] * m[7] * m[9];
        inv[12] = -m[4] * m[9] * m[14] + m[4] * m[10] * m[13] + m[8] * m[5] * m[14] - m[8] * m[6] * m[13] - m[12] * m[5] * m[10] + m[12] * m[6] * m[9];
        inv[1] = -m[1] * m[10] * m[15] + m[1] * m[11] * m[14] + m[9] * m[2] * m[15] - m[9] * m[3] * m[14] - m[13] * m[2] * m[11] + m[13] * m[3] * m[10];
        inv[5] = m[0] * m[10] * m[15] - m[0] * m[11] * m[14] - m[8] * m[2] * m[15] + m[8] * m[3] * m[14] + m[12] * m[2] * m[11] - m[12] * m[3] * m[10];
        inv[9] = -m[0] * m[9] * m[15] + m[0] * m[11] * m[13] + m[8] * m[1] * m[15] - m[8] * m[3] * m[13] - m[12] * m[1] * m[11] + m[12] * m[3] * m[9];
        inv[13] = m[0] * m[9] * m[14] - m[0] * m[10] * m[13] - m[8] * m[1] * m[14] + m[8] * m[2] * m[13] + m[12] * m[1] * m[10] - m[12] * m[2] * m[9];
        inv[2] = m[1] * m[6] * m[15] - m[1] * m[7] * m[14] - m[5] * m[2] * m[15] + m[5] * m[3] * m[14] + m[13] * m[2] * m[7] - m[13] * m[3] * m[6];
        inv[6] = -m[0] * m[6] * m[15] + m[0] * m[7] * m[14] + m[4] * m[2] * m[15] - m[4] * m[3] * m[14] - m[12] * m[2] * m[7] + m[12] * m[3] * m[6];
        inv[10] = m[0] * m[5] * m[15] - m[0] * m[7] * m[13] - m[4] * m[1] * m[15] + m[4] * m[3] * m[13] + m[12] * m[1] * m[7] - m[12] * m[3] * m[5];
        inv[14] = -m[0] * m[5] * m[14] + m[0] * m[6] * m[13] + m[4] * m[1] * m[14] - m[4] * m[2] * m[13] - m[12] * m[1] * m[6] + m[12] * m[2] * m[5];
        inv[3] = -m[1] * m[6] * m[11] + m[1] * m[7] * m[10] + m[5] * m[2] * m[11] - m[5] * m[3] * m[10] - m[9] * m[2] * m[7] + m[9] * m[3] * m[6];
        inv[7] = m[0] * m[6] * m[11] - m[0] * m[7] * m[10] - m[4] * m[2] * m[11] + m[4] * m[3] * m[10] + m[8] * m[2] * m[7] - m[8] * m[3] * m[6];
        inv[11] = -m[0] * m[5] * m[11] + m[0] * m[7] * m[9] + m[4] * m[1] * m[11] - m[4] * m[3] * m[9] - m[8] * m[1] * m[7] + m[8] * m[3] * m[5];
        inv[15] = m[0] * m[5] * m[10] - m[0] * m[6] * m[9] - m[4] * m[1] * m[10] + m[4] * m[2] * m[9] + m[8] * m[1] * m[6] - m[8] * m[2] * m[5];
        float det = m[0] * inv[0] + m[1] * inv[4] + m[2] * inv[8] + m[3] * inv[12];
        if (pDeterminant != null)
            *pDeterminant = det;
        if (det == 0f)
            return null;
        float* o = (float*)pOut;
        for (int i = 0; i < 16; i++)
            o[i] = inv[i] / det;
        return pOut;
    }

    // Left-handed view matrix looking from eye at at, up roughly up
    internal static D3DXMATRIX* D3DXMatrixLookAtLH(D3DXMATRIX* pOut, D3DXVECTOR3* pEye, D3DXVECTOR3* pAt, D3DXVECTOR3* pUp)
    {
        Vector* eye = (Vector*)pEye;
        Vector x, y, z;
        VectorSubtract((Vector*)pAt, &z, eye);
        VectorNormalize(&z);
        CrossNoNorm(&x, &z, (Vector*)pUp);
        VectorNormalize(&x);
        CrossNoNorm(&y, &x, &z);
        MatrixConstruct((Matrix*)pOut, x.x, y.x, z.x, 0f, x.y, y.y, z.y, 0f, x.z, y.z, z.z, 0f,
            -VectorDot(&x, eye), -VectorDot(&y, eye), -VectorDot(&z, eye), 1f);
        return pOut;
    }
}

namespace ScriptingSystem
{
    public static unsafe partial class NativeMethods
    {
        // BBox::Touches: the boxes overlap or share a face
        public static bool BBoxTouches(BBox* a, BBox* b) { return Module1.BBoxIntersects(a, b); }
        public static bool BBox_IsPointInBox(BBox* box, Vector* point) { return Module1.BBoxContainsPoint(box, point); }

        // Two boxes given by their corners overlap
        public static bool Intersects(Vector* min1, Vector* max1, Vector* min2, Vector* max2)
        {
            BBox a, b;
            a.min = *min1; a.max = *max1;
            b.min = *min2; b.max = *max2;
            return Module1.BBoxIntersects(&a, &b);
        }

        // The sphere reaches the box: distance from the centre to the nearest point of the box
        public static bool BBox_IntersectsSphere(BBox* box, float radius, Vector* origin)
        {
            float* mn = (float*)&box->min, mx = (float*)&box->max, o = (float*)origin;
            float d = 0f;
            for (int i = 0; i < 3; i++)
            {
                float c = Module1.clamp(o[i], mn[i], mx[i]) - o[i];
                d += c * c;
            }
            return d <= radius * radius;
        }
    }

    internal static unsafe class FloatColorMethods
    {
        // FloatColor::Clamp01: each channel into [0, 1]
        internal static void Clamp01(ref this FloatColor color)
        {
            fixed (FloatColor* c = &color)
                Module1.ColorClamp(c);
        }
    }
}
