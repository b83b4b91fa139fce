/*
 * Does scalar, vector, color, bounding-box and matrix arithmetic through raw pointers. Each Vector
 * is read as three consecutive floats, each FloatColor and Vector4 as four, and each BBox as six,
 * with minimum x, y, z before maximum x, y, z. Each Matrix is read as sixteen floats in rows of
 * four, and its fourth row holds the translation. Most two-operand helpers write into a
 * caller-supplied destination and return that same pointer, so calls can be nested. Helpers that
 * build a new matrix first prepare the destination with MatrixConstruct, then hand the work to
 * other Module1 routines such as MatrixDivideInPlace, MultiplyMatrix or the one-argument
 * MatrixInverse. Nothing here checks pointers or indices, so every pointer must reference storage
 * as large as its type is read.
 */
using System;
using System.Runtime.InteropServices;

    internal partial class Module1 {
/// <summary>
/// Tests each axis against its low and high faces and returns false at the first failed test. The
/// bounds are inclusive, so a point exactly on a face counts as inside. Each test is a negated
/// comparison, so a NaN coordinate passes both tests for its axis. Example: box (0,0,0)-(1,1,1)
/// holds (1,0.5,0) but not (1.01,0.5,0).
/// </summary>
[return: MarshalAs(UnmanagedType.U1)]
internal static unsafe bool BBoxContainsPoint(BBox* a, Vector* pt)
{
	float xHigh;
	float xLow;
	float yHigh;
	float yLow;
	float zHigh;
	float zLow;
	xHigh = *((float*)pt);
	if (!(xHigh > *((float*)a + 3)))
	{
		xLow = *((float*)pt);
		if (!(xLow < *(float*)a))
		{
			yHigh = *((float*)pt + 1);
			if (!(yHigh > *((float*)a + 4)))
			{
				yLow = *((float*)pt + 1);
				if (!(yLow < *((float*)a + 1)))
				{
					zHigh = *((float*)pt + 2);
					if (!(zHigh > *((float*)a + 5)))
					{
						zLow = *((float*)pt + 2);
						if (!(zLow < *((float*)a + 2)))
						{
							return true;
						}
						return false;
					}
					return false;
				}
				return false;
			}
			return false;
		}
		return false;
	}
	return false;
}

/// <summary>
/// Reads the float at offset i from the start of the vector. i is not checked, so only 0, 1 and 2
/// stay inside a Vector.
/// </summary>
internal static unsafe float VectorGetComponent(Vector* a, int i)
{
	return *((float*)a + i);
}

/// <summary>
/// Returns a pointer into the vector itself, so a write through it changes the vector.
/// </summary>
internal static unsafe float* VectorComponentPtr(Vector* a, int i)
{
	return (float*)a + i;
}

/// <summary>
/// The boxes overlap when, on every axis, each one's maximum reaches the other's minimum.
/// Comparisons are inclusive, so boxes that only share a face count as intersecting:
/// (0,0,0)-(1,1,1) and (1,0,0)-(2,1,1) return true.
/// </summary>
[return: MarshalAs(UnmanagedType.U1)]
internal static unsafe bool BBoxIntersects(BBox* a, BBox* other)
{
	if (*((float*)a + 3) >= *(float*)other && *(float*)a <= *((float*)other + 3) && *((float*)a + 4) >= *((float*)other + 1) && *((float*)a + 1) <= *((float*)other + 4) && *((float*)a + 5) >= *((float*)other + 2) && *((float*)a + 2) <= *((float*)other + 5))
	{
		return true;
	}
	return false;
}

/// <summary>
/// Scales all four channels of a by n, alpha included, into b. Each channel reads only its own
/// slot, so b may be a itself.
/// </summary>
internal static unsafe FloatColor* ColorMultiply(FloatColor* a, FloatColor* b, float n)
{
	*(float*)b = *(float*)a * n;
	*((float*)b + 1) = *((float*)a + 1) * n;
	*((float*)b + 2) = *((float*)a + 2) * n;
	*((float*)b + 3) = *((float*)a + 3) * n;
	return b;
}

internal static unsafe FloatColor* ColorMultiply(FloatColor* a, FloatColor* b, FloatColor* n)
{
	*(float*)b = *(float*)n * *(float*)a;
	*((float*)b + 1) = *((float*)n + 1) * *((float*)a + 1);
	*((float*)b + 2) = *((float*)n + 2) * *((float*)a + 2);
	*((float*)b + 3) = *((float*)n + 3) * *((float*)a + 3);
	return b;
}

/// <summary>
/// b = a - n per channel with no clamping, so channels can drop below zero until ColorClamp runs.
/// </summary>
internal static unsafe FloatColor* ColorSubtract(FloatColor* a, FloatColor* b, FloatColor* n)
{
	*(float*)b = *(float*)a - *(float*)n;
	*((float*)b + 1) = *((float*)a + 1) - *((float*)n + 1);
	*((float*)b + 2) = *((float*)a + 2) - *((float*)n + 2);
	*((float*)b + 3) = *((float*)a + 3) - *((float*)n + 3);
	return b;
}

/// <summary>
/// The per-channel sum can exceed 1; pair it with ColorClamp when channels must stay in range.
/// </summary>
internal static unsafe FloatColor* ColorAdd(FloatColor* a, FloatColor* b, FloatColor* n)
{
	*(float*)b = *(float*)n + *(float*)a;
	*((float*)b + 1) = *((float*)n + 1) + *((float*)a + 1);
	*((float*)b + 2) = *((float*)n + 2) + *((float*)a + 2);
	*((float*)b + 3) = *((float*)n + 3) + *((float*)a + 3);
	return b;
}

/// <summary>
/// Passes each of the four channels, alpha included, through clamp with bounds 0 and 1, in place.
/// </summary>
internal static unsafe void ColorClamp(FloatColor* a)
{
	*(float*)a = clamp(*(float*)a, 0f, 1f);
	*((float*)a + 1) = clamp(*((float*)a + 1), 0f, 1f);
	*((float*)a + 2) = clamp(*((float*)a + 2), 0f, 1f);
	*((float*)a + 3) = clamp(*((float*)a + 3), 0f, 1f);
}

/// <summary>
/// Zeroes all four channels, so alpha ends at 0 as well.
/// </summary>
internal static unsafe FloatColor* ColorSet(FloatColor* a)
{
	*(float*)a = 0f;
	*((float*)a + 1) = 0f;
	*((float*)a + 2) = 0f;
	*((float*)a + 3) = 0f;
	return a;
}

internal static unsafe FloatColor* ColorSet(FloatColor* a, float R, float G, float B, float A)
{
	*(float*)a = R;
	*((float*)a + 1) = G;
	*((float*)a + 2) = B;
	*((float*)a + 3) = A;
	return a;
}

internal static unsafe Vector4* Vector4Set(Vector4* a, float nx, float ny, float nz, float nw)
{
	*(float*)a = nx;
	*((float*)a + 1) = ny;
	*((float*)a + 2) = nz;
	*((float*)a + 3) = nw;
	return a;
}

/// <summary>
/// Zeroes b before passing a, v and b to MatrixTransformPoint. Because b is cleared first, passing
/// the same vector as v and b clears the input before it is read.
/// </summary>
internal static unsafe Vector* MatrixMultiply(Matrix* a, Vector* b, Vector* v)
{
	*(float*)b = 0f;
	*((float*)b + 1) = 0f;
	*((float*)b + 2) = 0f;
	MatrixTransformPoint(a, v, b);
	return b;
}

/// <summary>
/// Writes a copy of a into b through MatrixConstruct and scales that copy; this method does not
/// write to a.
/// </summary>
internal static unsafe Matrix* MatrixDivide(Matrix* a, Matrix* b, float s)
{
	MatrixConstruct(b, a);
	MatrixDivideInPlace(b, s);
	return b;
}

/// <summary>
/// Multiplies by the reciprocal 1/s, touching only the first three entries of each of the four
/// rows, so offsets 3, 7, 11 and 15 keep their values. With s = 2, a translation of (4,6,8) becomes
/// (2,3,4). An s of 0 makes the factor infinite, so nonzero entries become infinities and zero
/// entries become NaN.
/// </summary>
internal static unsafe Matrix* MatrixDivideInPlace(Matrix* a, float s)
{
	*(float*)a *= 1f / s;
	*((float*)a + 1) *= 1f / s;
	*((float*)a + 2) *= 1f / s;
	*((float*)a + 4) *= 1f / s;
	*((float*)a + 4 + 1) *= 1f / s;
	*((float*)a + 4 + 2) *= 1f / s;
	*((float*)a + 8) *= 1f / s;
	*((float*)a + 8 + 1) *= 1f / s;
	*((float*)a + 8 + 2) *= 1f / s;
	*((float*)a + 12) *= 1f / s;
	*((float*)a + 12 + 1) *= 1f / s;
	*((float*)a + 12 + 2) *= 1f / s;
	return a;
}

internal static unsafe void VectorMultiplyInPlace(Vector* a, float Scale)
{
	*(float*)a *= Scale;
	*((float*)a + 1) *= Scale;
	*((float*)a + 2) *= Scale;
}

/// <summary>
/// Copies a into b, then scales the same twelve entries of b that MatrixMultiplyInPlace touches.
/// </summary>
internal static unsafe Matrix* MatrixMultiply(Matrix* a, Matrix* b, float s)
{
	MatrixConstruct(b, a);
	MatrixMultiplyInPlace(b, s);
	return b;
}

/// <summary>
/// Scales the same twelve entries as MatrixDivideInPlace, translation row included, and leaves the
/// fourth column alone.
/// </summary>
internal static unsafe Matrix* MatrixMultiplyInPlace(Matrix* a, float s)
{
	*(float*)a *= s;
	*((float*)a + 1) *= s;
	*((float*)a + 2) *= s;
	*((float*)a + 4) *= s;
	*((float*)a + 4 + 1) *= s;
	*((float*)a + 4 + 2) *= s;
	*((float*)a + 8) *= s;
	*((float*)a + 8 + 1) *= s;
	*((float*)a + 8 + 2) *= s;
	*((float*)a + 12) *= s;
	*((float*)a + 12 + 1) *= s;
	*((float*)a + 12 + 2) *= s;
	return a;
}

/// <summary>
/// Adds a and mat over the first three entries of each row. The fourth entry of each row comes from
/// a alone, so mat's values there are ignored. All sixteen arguments are evaluated before
/// MatrixConstruct writes b, so b may be a or mat.
/// </summary>
internal static unsafe Matrix* MatrixAdd(Matrix* a, Matrix* b, Matrix* mat)
{
	MatrixConstruct(b, *(float*)mat + *(float*)a, *((float*)mat + 1) + *((float*)a + 1), *((float*)mat + 2) + *((float*)a + 2), *((float*)a + 3), *((float*)mat + 4) + *((float*)a + 4), *((float*)mat + 4 + 1) + *((float*)a + 4 + 1), *((float*)mat + 4 + 2) + *((float*)a + 4 + 2), *((float*)a + 4 + 3), *((float*)mat + 8) + *((float*)a + 8), *((float*)mat + 8 + 1) + *((float*)a + 8 + 1), *((float*)mat + 8 + 2) + *((float*)a + 8 + 2), *((float*)a + 8 + 3), *((float*)mat + 12) + *((float*)a + 12), *((float*)mat + 12 + 1) + *((float*)a + 12 + 1), *((float*)mat + 12 + 2) + *((float*)a + 12 + 2), *((float*)a + 12 + 3));
	return b;
}

/// <summary>
/// Like MatrixAdd but computes a minus mat on the twelve entries; the fourth entry of each row is
/// copied from a.
/// </summary>
internal static unsafe Matrix* MatrixSubtract(Matrix* a, Matrix* b, Matrix* mat)
{
	MatrixConstruct(b, *(float*)a - *(float*)mat, *((float*)a + 1) - *((float*)mat + 1), *((float*)a + 2) - *((float*)mat + 2), *((float*)a + 3), *((float*)a + 4) - *((float*)mat + 4), *((float*)a + 4 + 1) - *((float*)mat + 4 + 1), *((float*)a + 4 + 2) - *((float*)mat + 4 + 2), *((float*)a + 4 + 3), *((float*)a + 8) - *((float*)mat + 8), *((float*)a + 8 + 1) - *((float*)mat + 8 + 1), *((float*)a + 8 + 2) - *((float*)mat + 8 + 2), *((float*)a + 8 + 3), *((float*)a + 12) - *((float*)mat + 12), *((float*)a + 12 + 1) - *((float*)mat + 12 + 1), *((float*)a + 12 + 2) - *((float*)mat + 12 + 2), *((float*)a + 12 + 3));
	return b;
}

/// <summary>
/// Prepares b with the argument-less MatrixConstruct, then passes a, n and b to MultiplyMatrix.
/// </summary>
internal static unsafe Matrix* MatrixMultiply(Matrix* a, Matrix* b, Matrix* n)
{
	MatrixConstruct(b);
	MultiplyMatrix(a, n, b);
	return b;
}

/// <summary>
/// Copies a into b and inverts the copy with the one-argument overload, so this method leaves a
/// unwritten.
/// </summary>
internal static unsafe Matrix* MatrixInverse(Matrix* a, Matrix* b)
{
	MatrixConstruct(b, a);
	MatrixInverse(b);
	return b;
}

/// <summary>
/// Writes v into column i of the first three rows (offsets i, i+4, i+8). The fourth row is
/// untouched, and i is not checked.
/// </summary>
internal static unsafe void MatrixSetColumn(Matrix* a, uint i, Vector* v)
{
	*((float*)a + i) = *(float*)v;
	*((float*)a + i + 4) = *((float*)v + 1);
	*((float*)a + i + 8) = *((float*)v + 2);
}

/// <summary>
/// Reads column i of rows 0 to 2 into v, the reverse of MatrixSetColumn.
/// </summary>
internal static unsafe void MatrixGetColumn(Matrix* a, uint i, Vector* v)
{
	*(float*)v = *((float*)a + i);
	*((float*)v + 1) = *((float*)a + i + 4);
	*((float*)v + 2) = *((float*)a + i + 8);
}

/// <summary>
/// The midpoint of a and dest lands in b, the second argument, and b is returned. Example: a =
/// (0,0,0) and dest = (2,4,6) give b = (1,2,3).
/// </summary>
internal static unsafe Vector* VectorMidpoint(Vector* a, Vector* b, Vector* dest)
{
	*(float*)b = (*(float*)dest + *(float*)a) * 0.5f;
	*((float*)b + 1) = (*((float*)dest + 1) + *((float*)a + 1)) * 0.5f;
	*((float*)b + 2) = (*((float*)dest + 2) + *((float*)a + 2)) * 0.5f;
	return b;
}

/// <summary>
/// Multiplies the component sum by a constant just under one third instead of dividing by 3, so
/// (3,3,3) gives about 2.9999969.
/// </summary>
internal static unsafe float VectorAverage(Vector* a)
{
	return (float)(((double)*((float*)a + 1) + *(float*)a + *((float*)a + 2)) * 0.33333298563957214);
}

/// <summary>
/// Computes d = 2(n·a) before any write, so b may be a, then sets b = d·n − a. The result mirrors a
/// about n only when n has unit length. Example: a = (1,1,0), n = (0,1,0) gives d = 2 and b =
/// (−1,1,0).
/// </summary>
internal static unsafe Vector* VectorReflect(Vector* a, Vector* b, Vector* n)
{
	float d = (*(float*)n * *(float*)a + *((float*)n + 1) * *((float*)a + 1) + *((float*)n + 2) * *((float*)a + 2)) * 2f;
	*(float*)b = *(float*)n * d - *(float*)a;
	*((float*)b + 1) = d * *((float*)n + 1) - *((float*)a + 1);
	*((float*)b + 2) = *((float*)n + 2) * d - *((float*)a + 2);
	return b;
}

/// <summary>
/// Plain dot product; VectorDotProduct computes the same sum.
/// </summary>
internal static unsafe float VectorDot(Vector* a, Vector* v1)
{
	return *((float*)v1 + 1) * *((float*)a + 1) + *(float*)v1 * *(float*)a + *((float*)v1 + 2) * *((float*)a + 2);
}

/// <summary>
/// n = (a·v1)/|v1|², with the squared length summed in double, and b = v1·n. Example: a = (2,3,0),
/// v1 = (2,0,0) gives n = 4/4 = 1 and b = (2,0,0). A zero v1 makes n 0/0, so b becomes NaN.
/// </summary>
internal static unsafe Vector* VectorProject(Vector* a, Vector* b, Vector* v1)
{
	float n;
	n = (*((float*)a + 1) * *((float*)v1 + 1) + *(float*)v1 * *(float*)a + *((float*)a + 2) * *((float*)v1 + 2)) / (float)((double)*(float*)v1 * (double)*(float*)v1 + (double)*((float*)v1 + 1) * (double)*((float*)v1 + 1) + (double)*((float*)v1 + 2) * (double)*((float*)v1 + 2));
	*(float*)b = *(float*)v1 * n;
	*((float*)b + 1) = n * *((float*)v1 + 1);
	*((float*)b + 2) = *((float*)v1 + 2) * n;
	return b;
}

/// <summary>
/// Signed length of a along v1, (a·v1)/|v1|; it is negative when they point apart, and a zero v1
/// divides by zero. Example: a = (3,4,0), v1 = (0,2,0) gives 8/2 = 4.
/// </summary>
internal static unsafe float VectorProjectLength(Vector* a, Vector* v1)
{
	float n;
	n = (float)Math.Sqrt((double)(*((float*)v1 + 1) * *((float*)v1 + 1) + *(float*)v1 * *(float*)v1 + *((float*)v1 + 2) * *((float*)v1 + 2)));
	return (*((float*)a + 1) * *((float*)v1 + 1) + *(float*)v1 * *(float*)a + *((float*)a + 2) * *((float*)v1 + 2)) / n;
}

internal static unsafe float VectorLengthSquared(Vector* a)
{
	return (float)((double)*(float*)a * (double)*(float*)a + (double)*((float*)a + 1) * (double)*((float*)a + 1) + (double)*((float*)a + 2) * (double)*((float*)a + 2));
}

internal static unsafe void VectorZero(Vector* a)
{
	*((float*)a + 2) = 0f;
	*((float*)a + 1) = 0f;
	*(float*)a = 0f;
}

/// <summary>
/// b = a + V per component; b may be either input.
/// </summary>
internal static unsafe Vector* VectorAdd(Vector* a, Vector* b, Vector* V)
{
	*(float*)b = *(float*)V + *(float*)a;
	*((float*)b + 1) = *((float*)V + 1) + *((float*)a + 1);
	*((float*)b + 2) = *((float*)V + 2) + *((float*)a + 2);
	return b;
}

internal static unsafe float VectorDotProduct(Vector* a, Vector* v)
{
	return *((float*)v + 1) * *((float*)a + 1) + *(float*)v * *(float*)a + *((float*)v + 2) * *((float*)a + 2);
}

/// <summary>
/// b = a − V, so operand order matters here, unlike in VectorAdd.
/// </summary>
internal static unsafe Vector* VectorSubtract(Vector* a, Vector* b, Vector* V)
{
	*(float*)b = *(float*)a - *(float*)V;
	*((float*)b + 1) = *((float*)a + 1) - *((float*)V + 1);
	*((float*)b + 2) = *((float*)a + 2) - *((float*)V + 2);
	return b;
}

/// <summary>
/// Per-component product in place: a.x *= V.x, and likewise for y and z.
/// </summary>
internal static unsafe void VectorMultiplyInPlace(Vector* a, Vector* V)
{
	*(float*)a *= *(float*)V;
	*((float*)a + 1) *= *((float*)V + 1);
	*((float*)a + 2) *= *((float*)V + 2);
}

/// <summary>
/// The destination is the first argument: a receives V scaled by Scale, the opposite layout from
/// VectorScale.
/// </summary>
internal static unsafe Vector* VectorSetScaled(Vector* a, float Scale, Vector* V)
{
	*(float*)a = *(float*)V * Scale;
	*((float*)a + 1) = *((float*)V + 1) * Scale;
	*((float*)a + 2) = *((float*)V + 2) * Scale;
	return a;
}

internal static unsafe void VectorSubtractInPlace(Vector* a, Vector* V)
{
	*(float*)a -= *(float*)V;
	*((float*)a + 1) -= *((float*)V + 1);
	*((float*)a + 2) -= *((float*)V + 2);
}

/// <summary>
/// Compares the squared length with 1e-8, a length of about 1e-4. Below that it returns false and
/// leaves a unchanged; otherwise it scales by the reciprocal square root. Example: (3,4,0) has
/// squared length 25, so the factor is 1/5 and the result is (0.6,0.8,0).
/// </summary>
[return: MarshalAs(UnmanagedType.U1)]
internal static unsafe bool VectorNormalize(Vector* a)
{
	float result;
	if ((result = *(float*)a * *(float*)a + *((float*)a + 1) * *((float*)a + 1) + *((float*)a + 2) * *((float*)a + 2)) >= 1E-08f)
	{
		result = 1f / (float)Math.Sqrt((double)result);
		*(float*)a *= result;
		*((float*)a + 1) *= result;
		*((float*)a + 2) *= result;
		return true;
	}
	return false;
}

internal static float sqrtf(float _X)
{
	return (float)Math.Sqrt((double)_X);
}

/// <summary>
/// Exact comparison with zero: −0 counts as zero, and any NaN component makes the result false.
/// </summary>
[return: MarshalAs(UnmanagedType.U1)]
internal static unsafe bool VectorIsZero(Vector* a)
{
	int result;
	if (*(float*)a == 0f && *((float*)a + 1) == 0f && *((float*)a + 2) == 0f)
	{
		result = 1;
	}
	else
	{
		result = 0;
	}
	return result != 0;
}

/// <summary>
/// Returns 1 or 0 as an int. Every component must be strictly below about 1e-4 in absolute value,
/// so a component of exactly that bound fails.
/// </summary>
internal static unsafe int VectorIsNearlyZero(Vector* a)
{
	if ((float)Math.Abs((double)*(float*)a) < 9.999999747378752E-05)
	{
		if ((float)Math.Abs((double)*((float*)a + 1)) < 9.999999747378752E-05)
		{
			if ((float)Math.Abs((double)*((float*)a + 2)) < 9.999999747378752E-05)
			{
				return 1;
			}
			return 0;
		}
		return 0;
	}
	return 0;
}

internal static float fabs(float _X)
{
	return (float)Math.Abs((double)_X);
}

/// <summary>
/// Sums the squares in double, rounds the sum to float, then takes the square root.
/// </summary>
internal static unsafe float VectorLength(Vector* a)
{
	return (float)Math.Sqrt((double)(float)(*(float*)a * (double)*(float*)a + (double)*((float*)a + 1) * (double)*((float*)a + 1) + (double)*((float*)a + 2) * (double)*((float*)a + 2)));
}

/// <summary>
/// Takes the arc cosine of the raw dot product without dividing by the lengths, so the radians are
/// right only for unit vectors. A dot outside [−1, 1] makes Math.Acos return NaN.
/// </summary>
internal static unsafe float VectorAngle(Vector* a, Vector* v1)
{
	return (float)Math.Acos((double)(float)((double)*((float*)v1 + 1) * (double)*((float*)a + 1) + (double)*(float*)v1 * (double)*(float*)a + (double)*((float*)v1 + 2) * (double)*((float*)a + 2)));
}

internal static float acosf(float _X)
{
	return (float)Math.Acos((double)_X);
}

/// <summary>
/// The first argument goes to Math.Atan2 as y and the second as x, so atan2(1, 0) is π/2; atan2f
/// passes its arguments in the same order.
/// </summary>
internal static float atan2(float _Y, float _X)
{
	return (float)Math.Atan2((double)_Y, (double)_X);
}

internal static float atan2f(float _X, float _Y)
{
	return (float)Math.Atan2((double)_X, (double)_Y);
}

/// <summary>
/// Exact per-component comparison; a NaN component makes the vectors unequal, so this returns true.
/// </summary>
[return: MarshalAs(UnmanagedType.U1)]
internal static unsafe bool VectorNotEquals(Vector* a, Vector* V)
{
	int result;
	if (*(float*)a == *(float*)V && *((float*)a + 1) == *((float*)V + 1) && *((float*)a + 2) == *((float*)V + 2))
	{
		result = 0;
	}
	else
	{
		result = 1;
	}
	return result != 0;
}

[return: MarshalAs(UnmanagedType.U1)]
internal static unsafe bool VectorEquals(Vector* a, Vector* V)
{
	int result;
	if (*(float*)a == *(float*)V && *((float*)a + 1) == *((float*)V + 1) && *((float*)a + 2) == *((float*)V + 2))
	{
		result = 1;
	}
	else
	{
		result = 0;
	}
	return result != 0;
}

internal static unsafe Vector* VectorSet(Vector* a, float InX, float InY, float InZ)
{
	*(float*)a = InX;
	*((float*)a + 1) = InY;
	*((float*)a + 2) = InZ;
	return a;
}

/// <summary>
/// b = a × Scale, and b is returned.
/// </summary>
internal static unsafe Vector* VectorScale(Vector* a, Vector* b, float Scale)
{
	*(float*)b = *(float*)a * Scale;
	*((float*)b + 1) = *((float*)a + 1) * Scale;
	*((float*)b + 2) = *((float*)a + 2) * Scale;
	return b;
}

internal static unsafe void VectorAddInPlace(Vector* a, Vector* V)
{
	*(float*)a += *(float*)V;
	*((float*)a + 1) += *((float*)V + 1);
	*((float*)a + 2) += *((float*)V + 2);
}

/// <summary>
/// Puts three angles into b's x, y and z, and w ends at 0. length is the hypotenuse of the first
/// components of the vectors MatrixGetRow gives for indices 0 and 1. Above a small threshold the
/// general formulas apply. Otherwise z is fixed at 0 and x is taken from the index-1 vector.
/// Example: with those vectors (1,0,0), (0,1,0) and (0,0,1), length is 1 and all three angles come
/// out 0.
/// </summary>
internal static unsafe Vector4* MatrixGetEulerAngles(Matrix* a, Vector4* b)
{
	float length;
	float row1X;
	float row0X;
	*(float*)b = 0f;
	*((float*)b + 1) = 0f;
	*((float*)b + 2) = 0f;
	*((float*)b + 3) = 0f;
	Vector* row1 = MatrixGetRow(a, 1);
	Vector* row0 = MatrixGetRow(a, 0);
	row1X = *VectorComponentPtr(row1, 0);
	row0X = *VectorComponentPtr(row0, 0);
	if ((length = (float)Math.Sqrt((double)(float)((double)row0X * (double)row0X + (double)row1X * (double)row1X))) > 1.9073486328125E-06)
	{
		Vector* row2 = MatrixGetRow(a, 2);
		*(float*)b = atan2(*VectorComponentPtr(row2, 1), *VectorComponentPtr(row2, 2));
		*((float*)b + 1) = atan2(-*VectorComponentPtr(row2, 0), length);
		*((float*)b + 2) = atan2(row1X, row0X);
	}
	else
	{
		*(float*)b = atan2(-*VectorComponentPtr(row1, 2), *VectorComponentPtr(row1, 1));
		*((float*)b + 1) = atan2(-*VectorComponentPtr(MatrixGetRow(a, 2), 0), length);
		*((float*)b + 2) = 0f;
	}
	*((float*)b + 3) = 0f;
	return b;
}

/// <summary>
/// Writes x, y and z as the first three columns of the upper 3×3 block (x goes to offsets 0, 4, 8).
/// The fourth column and the translation row keep their values.
/// </summary>
internal static unsafe void MatrixSetAxes(Matrix* a, Vector* x, Vector* y, Vector* z)
{
	*(float*)a = *(float*)x;
	*((float*)a + 1) = *(float*)y;
	*((float*)a + 2) = *(float*)z;
	*((float*)a + 4) = *((float*)x + 1);
	*((float*)a + 4 + 1) = *((float*)y + 1);
	*((float*)a + 4 + 2) = *((float*)z + 1);
	*((float*)a + 8) = *((float*)x + 2);
	*((float*)a + 8 + 1) = *((float*)y + 2);
	*((float*)a + 8 + 2) = *((float*)z + 2);
}

/// <summary>
/// The translation sits in the fourth row at offsets 12, 13 and 14; this setter and the next two
/// each write one of them.
/// </summary>
internal static unsafe void MatrixSetTranslationX(Matrix* a, float t)
{
	*((float*)a + 4 * 3) = t;
}

internal static unsafe void MatrixSetTranslationY(Matrix* a, float t)
{
	*((float*)a + 4 * 3 + 1) = t;
}

internal static unsafe void MatrixSetTranslationZ(Matrix* a, float t)
{
	*((float*)a + 4 * 3 + 2) = t;
}

internal static unsafe void MatrixGetTranslation(Matrix* a, float* x, float* y, float* z)
{
	*x = *((float*)a + 4 * 3);
	*y = *((float*)a + 4 * 3 + 1);
	*z = *((float*)a + 4 * 3 + 2);
}

/// <summary>
/// Writes only the diagonal offsets 0, 5 and 10. Off-diagonal entries keep their values, so on a
/// rotated matrix this overwrites part of the rotation.
/// </summary>
internal static unsafe void MatrixSetUniformScale(Matrix* a, float d)
{
	*((float*)a + 4 * 2 + 2) = d;
	*((float*)a + 4 + 1) = d;
	*(float*)a = d;
}

internal static unsafe void MatrixSetScaleX(Matrix* a, float s)
{
	*(float*)a = s;
}

internal static unsafe void MatrixSetScaleY(Matrix* a, float s)
{
	*((float*)a + 4 + 1) = s;
}

internal static unsafe void MatrixSetScaleZ(Matrix* a, float s)
{
	*((float*)a + 4 * 2 + 2) = s;
}

internal static unsafe void MatrixSetScale(Matrix* a, float x, float y, float z)
{
	*(float*)a = x;
	*((float*)a + 4 + 1) = y;
	*((float*)a + 4 * 2 + 2) = z;
}

/// <summary>
/// Each scale is the length of the first three entries of one of the first three rows, so any
/// rotation in that row is included. A row (0,3,4) gives 5.
/// </summary>
internal static unsafe void MatrixGetScale(Matrix* a, float* x, float* y, float* z)
{
	*x = (float)Math.Sqrt((double)(float)((double)*(float*)a * (double)*(float*)a + (double)*((float*)a + 1) * (double)*((float*)a + 1) + (double)*((float*)a + 2) * (double)*((float*)a + 2)));
	*y = (float)Math.Sqrt((double)(float)((double)*((float*)a + 4) * (double)*((float*)a + 4) + (double)*((float*)a + 4 + 1) * (double)*((float*)a + 4 + 1) + (double)*((float*)a + 4 + 2) * (double)*((float*)a + 4 + 2)));
	*z = (float)Math.Sqrt((double)(float)((double)*((float*)a + 8) * (double)*((float*)a + 8) + (double)*((float*)a + 8 + 1) * (double)*((float*)a + 8 + 1) + (double)*((float*)a + 8 + 2) * (double)*((float*)a + 8 + 2)));
}

/// <summary>
/// Builds b with a's three row lengths on the diagonal, the values MatrixGetScale reports; other
/// entries are whatever MatrixConstruct(b) leaves.
/// </summary>
internal static unsafe Matrix* MatrixGetScaleMatrix(Matrix* a, Matrix* b)
{
	MatrixConstruct(b);
	*(float*)b = (float)Math.Sqrt((double)(float)((double)*(float*)a * (double)*(float*)a + (double)*((float*)a + 1) * (double)*((float*)a + 1) + (double)*((float*)a + 2) * (double)*((float*)a + 2)));
	*((float*)b + 4 + 1) = (float)Math.Sqrt((double)(float)((double)*((float*)a + 4) * (double)*((float*)a + 4) + (double)*((float*)a + 4 + 1) * (double)*((float*)a + 4 + 1) + (double)*((float*)a + 4 + 2) * (double)*((float*)a + 4 + 2)));
	*((float*)b + 8 + 2) = (float)Math.Sqrt((double)(float)((double)*((float*)a + 8) * (double)*((float*)a + 8) + (double)*((float*)a + 8 + 1) * (double)*((float*)a + 8 + 1) + (double)*((float*)a + 8 + 2) * (double)*((float*)a + 8 + 2)));
	return b;
}

/// <summary>
/// Writes only the y–z block, with c holding the sine and s the cosine: offsets 5 and 10 get cos, 6
/// gets sin, and 9 gets −sin. Every other entry is left as it was. For angle π/2, offset 6 becomes
/// 1 and offset 9 becomes −1.
/// </summary>
internal static unsafe void MatrixSetRotationX(Matrix* a, float angle)
{
	float c;
	float s;
	c = (float)Math.Sin((double)angle);
	*((float*)a + 4 + 1) = s = (float)Math.Cos((double)angle);
	*((float*)a + 8 + 1) = -c;
	*((float*)a + 4 + 2) = c;
	*((float*)a + 8 + 2) = s;
}

/// <summary>
/// Writes the x–z block: offsets 0 and 10 get cos, 8 gets sin, and 2 gets −sin. The sine sits below
/// the diagonal, whereas the X and Z setters put it above.
/// </summary>
internal static unsafe void MatrixSetRotationY(Matrix* a, float angle)
{
	float c;
	float s;
	c = (float)Math.Sin((double)angle);
	*(float*)a = s = (float)Math.Cos((double)angle);
	*((float*)a + 8) = c;
	*((float*)a + 2) = -c;
	*((float*)a + 8 + 2) = s;
}

/// <summary>
/// Writes the x–y block: offsets 0 and 5 get cos, 1 gets sin, and 4 gets −sin. Calling several
/// rotation setters in turn does not combine them, because later calls overwrite shared slots such
/// as offset 0.
/// </summary>
internal static unsafe void MatrixSetRotationZ(Matrix* a, float angle)
{
	float c;
	float s;
	c = (float)Math.Sin((double)angle);
	*(float*)a = s = (float)Math.Cos((double)angle);
	*((float*)a + 4) = -c;
	*((float*)a + 1) = c;
	*((float*)a + 4 + 1) = s;
}}
