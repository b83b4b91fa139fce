/*
 * Wraps three floats x, y and z at byte offsets 0, 4 and 8 of a native block. Public constructors
 * allocate and own a 12-byte block. Internal ones either copy a Vector into a new owned block or
 * view memory owned by another object, such as an MMatrix row, so in-place methods like Set, Add
 * or Zero write straight into that owner. Arithmetic operators and FromString return newly owned
 * vectors. Comparisons, angles and normalization either read the floats here or hand the pointer
 * to native routines.
 */
using System;
using System.Globalization;

namespace ScriptingSystem
{
	public class MVector
	{
		public unsafe Vector* m_vector;
		/// <summary>
		/// True for owned blocks. Views leave it false, so only the allocating object deletes the
		/// memory.
		/// </summary>
		internal bool needToDelete;
		// the wrapper whose native block this vector points into, kept alive while the vector lives
		internal object m_owner;

		public unsafe MVector(float X, float Y, float Z)
		{
			Vector* vector = (Vector*)Module1.@new(12u);
			// Stays false only if a step in the try throws, so the finally block deletes the
			// allocation before the exception propagates.
			bool flag = false;
			Vector* ptr;
			try
			{
				if (vector != null)
				{
					*(float*)vector = X;
					*(float*)((int)vector + 4) = Y;
					*(float*)((int)vector + 8) = Z;
					ptr = vector;
					flag = true;
				}
				else
				{
					ptr = null;
					flag = true;
				}
			}
			finally
			{
				if (!flag)
				{
					Module1.delete(vector);
				}
			}
			this.m_vector = ptr;
			this.needToDelete = true;
		}

		public unsafe MVector()
		{
			Vector* vector = (Vector*)Module1.@new(12u);
			bool flag = false;
			Vector* ptr;
			try
			{
				if (vector != null)
				{
					*(float*)vector = 0f;
					*(float*)((int)vector + 4) = 0f;
					*(float*)((int)vector + 8) = 0f;
					ptr = vector;
					flag = true;
				}
				else
				{
					ptr = null;
					flag = true;
				}
			}
			finally
			{
				if (!flag)
				{
					Module1.delete(vector);
				}
			}
			this.m_vector = ptr;
			this.needToDelete = true;
		}

		internal unsafe MVector(Vector vector)
		{
			Vector* copy = (Vector*)Module1.@new(12u);
			*copy = vector;
			this.m_vector = copy;
			this.needToDelete = true;
		}

		/// <summary>
		/// Non-owning view whose memory must outlive this object, which is why the next overload
		/// also keeps a reference to the owner.
		/// </summary>
		internal unsafe MVector(Vector* vector)
		{
			this.m_vector = vector;
			this.needToDelete = false;
		}

		internal unsafe MVector(Vector* vector, object owner) : this(vector)
		{
			this.m_owner = owner;
		}

		~MVector()
		{
			this.Dispose(false);
		}

		/// <summary>
		/// Sets m_vector to null after the delete, so a second call finds null and deletes nothing.
		/// </summary>
		private unsafe void ReleaseNative()
		{
			if (this.needToDelete)
			{
				Vector* vector = this.m_vector;
				if (vector != null)
				{
					Module1.delete(vector);
					this.m_vector = null;
				}
			}
		}

		public unsafe float x
		{
			get
			{
				return *(float*)this.m_vector;
			}
			set
			{
				*(float*)this.m_vector = value;
			}
		}

		public unsafe float y
		{
			get
			{
				return *(float*)((int)this.m_vector + 4);
			}
			set
			{
				*(float*)((int)this.m_vector + 4) = value;
			}
		}

		public unsafe float z
		{
			get
			{
				return *(float*)((int)this.m_vector + 8);
			}
			set
			{
				*(float*)((int)this.m_vector + 8) = value;
			}
		}

		public unsafe static MVector operator +(MVector first, MVector second)
		{
			Vector* left = first.m_vector;
			Vector* right = second.m_vector;
			// Componentwise sum. The y and z terms add right to left, which gives the same float
			// result.
			return new MVector(*(float*)left + *(float*)right, *(float*)((int)right + 4) + *(float*)((int)left + 4), *(float*)((int)right + 8) + *(float*)((int)left + 8));
		}

		public unsafe static MVector operator -(MVector first)
		{
			Vector* vector = first.m_vector;
			return new MVector(-(*(float*)vector), -(*(float*)((int)vector + 4)), -(*(float*)((int)vector + 8)));
		}

		public unsafe static MVector operator -(MVector first, MVector second)
		{
			Vector* left = first.m_vector;
			Vector* right = second.m_vector;
			return new MVector(*(float*)left - *(float*)right, *(float*)((int)left + 4) - *(float*)((int)right + 4), *(float*)((int)left + 8) - *(float*)((int)right + 8));
		}

		/// <summary>
		/// Componentwise product, not a dot or cross product: (1, 2, 3) * (4, 5, 6) gives (4, 10,
		/// 18).
		/// </summary>
		public unsafe static MVector operator *(MVector first, MVector second)
		{
			Vector* left = first.m_vector;
			Vector* right = second.m_vector;
			return new MVector(*(float*)left * *(float*)right, *(float*)((int)right + 4) * *(float*)((int)left + 4), *(float*)((int)right + 8) * *(float*)((int)left + 8));
		}

		public unsafe static MVector operator *(float second, MVector first)
		{
			Vector* vector = first.m_vector;
			return new MVector(*(float*)vector * second, *(float*)((int)vector + 4) * second, *(float*)((int)vector + 8) * second);
		}

		public unsafe static MVector operator *(MVector first, float second)
		{
			Vector* vector = first.m_vector;
			return new MVector(*(float*)vector * second, *(float*)((int)vector + 4) * second, *(float*)((int)vector + 8) * second);
		}

		/// <summary>
		/// Float division does not throw. Dividing by 0 gives infinities, or NaN for zero
		/// components.
		/// </summary>
		public unsafe static MVector operator /(MVector first, float second)
		{
			Vector* vector = first.m_vector;
			return new MVector(*(float*)vector / second, *(float*)((int)vector + 4) / second, *(float*)((int)vector + 8) / second);
		}

		public unsafe static bool operator ==(MVector first, MVector second)
		{
			// Two null references compare equal and a single null compares unequal. Only two
			// non-null vectors reach the native comparison.
			if (object.ReferenceEquals(first, null) && object.ReferenceEquals(second, null))
			{
				return true;
			}
			if (!object.ReferenceEquals(first, null) && object.ReferenceEquals(second, null))
			{
				return false;
			}
			if (object.ReferenceEquals(first, null) && !object.ReferenceEquals(second, null))
			{
				return false;
			}
			return Module1.VectorEquals(first.m_vector, second.m_vector);
		}

		public unsafe static bool operator !=(MVector first, MVector second)
		{
			if (object.ReferenceEquals(first, null) && object.ReferenceEquals(second, null))
			{
				return false;
			}
			if (!object.ReferenceEquals(first, null) && object.ReferenceEquals(second, null))
			{
				return true;
			}
			if (object.ReferenceEquals(first, null) && !object.ReferenceEquals(second, null))
			{
				return true;
			}
			return Module1.VectorNotEquals(first.m_vector, second.m_vector);
		}

		/// <summary>
		/// Yaw is atan2(z, -x) in degrees minus 90, where 57.2957... converts radians to degrees.
		/// Pitch is 90 minus the angle in degrees between the vector and (0, -1, 0). For (0, 0, 1),
		/// yaw is 90 - 90 = 0. For (0, 1, 0), acos(-1) = 180°, so pitch is -90. Pitch assumes unit
		/// length, since a y outside [-1, 1] makes Acos return NaN.
		/// </summary>
		public unsafe void GetAngles(ref float Yaw, ref float Pitch)
		{
			Vector* vector = this.m_vector;
			float forward = *(float*)((int)vector + 8);
			float side = -(*(float*)vector);
			Yaw = (float)((float)Math.Atan2((double)forward, (double)side) * 57.29577791868205 - 90.0);
			Pitch = (float)(-((float)Math.Acos((double)(float)(*(float*)vector * 0.0 - *(float*)((int)vector + 4) * 1.0 + *(float*)((int)vector + 8) * 0.0)) * 57.29577791868205 - 90.0));
		}

		public unsafe float Length()
		{
			Vector* vector = this.m_vector;
			double y = *(float*)((int)vector + 4);
			double x = *(float*)vector;
			double z = *(float*)((int)vector + 8);
			// Sums the squares in double, rounds the sum to float, then takes the square root, so
			// (3, 4, 0) gives 5.
			return (float)Math.Sqrt((double)(float)(x * x + y * y + z * z));
		}

		public unsafe bool IsNearlyZero()
		{
			byte value;
			if (Module1.VectorIsNearlyZero(this.m_vector) == 0)
			{
				value = 0;
			}
			else
			{
				value = 1;
			}
			return value != 0;
		}

		public unsafe bool IsZero()
		{
			Vector* vector = this.m_vector;
			int result;
			// Exact comparison, so any tiny nonzero component makes this false, while -0 compares
			// equal to 0. IsNearlyZero leaves its tolerance to the native routine.
			if (*(float*)vector == 0f && *(float*)((int)vector + 4) == 0f && *(float*)((int)vector + 8) == 0f)
			{
				result = 1;
			}
			else
			{
				result = 0;
			}
			return result != 0;
		}

		public unsafe bool Normalize()
		{
			return Module1.VectorNormalize(this.m_vector);
		}

		public unsafe void Set(float x, float y, float z)
		{
			Vector* vector = this.m_vector;
			*(float*)vector = x;
			*(float*)((int)vector + 4) = y;
			*(float*)((int)vector + 8) = z;
		}

		/// <summary>
		/// Add, Sub and Mul change this vector in place, one component at a time. Passing the
		/// vector itself as v therefore doubles it, clears it or squares each component.
		/// </summary>
		public unsafe void Add(MVector v)
		{
			Vector* vector = v.m_vector;
			Vector* target = this.m_vector;
			*(float*)target += *(float*)vector;
			*(float*)((int)target + 4) += *(float*)((int)vector + 4);
			*(float*)((int)target + 8) += *(float*)((int)vector + 8);
		}

		public unsafe void Sub(MVector v)
		{
			Vector* vector = v.m_vector;
			Vector* target = this.m_vector;
			*(float*)target -= *(float*)vector;
			*(float*)((int)target + 4) -= *(float*)((int)vector + 4);
			*(float*)((int)target + 8) -= *(float*)((int)vector + 8);
		}

		public unsafe void Mul(MVector v)
		{
			Vector* vector = v.m_vector;
			Vector* target = this.m_vector;
			*(float*)target *= *(float*)vector;
			*(float*)((int)target + 4) *= *(float*)((int)vector + 4);
			*(float*)((int)target + 8) *= *(float*)((int)vector + 8);
		}

		public unsafe bool Cmp(MVector v)
		{
			Vector* vector = v.m_vector;
			Vector* vector2 = this.m_vector;
			int result;
			// Exact float equality on every component, the same test Equals applies.
			if ((double)(*(float*)vector2) == (double)(*(float*)vector) && (double)(*(float*)((int)vector2 + 4)) == (double)(*(float*)((int)vector + 4)) && (double)(*(float*)((int)vector2 + 8)) == (double)(*(float*)((int)vector + 8)))
			{
				result = 1;
			}
			else
			{
				result = 0;
			}
			return result != 0;
		}

		public unsafe double Yaw()
		{
			return Module1.VectorGetYaw(this.m_vector);
		}

		public unsafe double Pitch()
		{
			return Module1.VectorGetPitch(this.m_vector);
		}

		public unsafe double Roll()
		{
			return Module1.VectorGetRoll(this.m_vector);
		}

		public unsafe void Zero()
		{
			Vector* vector = this.m_vector;
			*(float*)((int)vector + 8) = 0f;
			*(float*)((int)vector + 4) = 0f;
			*(float*)vector = 0f;
		}

		public unsafe float DotSelf()
		{
			Vector* vector = this.m_vector;
			double y = *(float*)((int)vector + 4);
			double x = *(float*)vector;
			double z = *(float*)((int)vector + 8);
			return (float)(x * x + y * y + z * z);
		}

		public unsafe float Dot(MVector v)
		{
			Vector* vector = v.m_vector;
			Vector* vector2 = this.m_vector;
			return (float)((double)(*(float*)((int)vector + 4)) * (double)(*(float*)((int)vector2 + 4)) + (double)(*(float*)vector) * (double)(*(float*)vector2) + (double)(*(float*)((int)vector + 8)) * (double)(*(float*)((int)vector2 + 8)));
		}

		public unsafe float ScalarProjectionOntoVector(MVector v)
		{
			return Module1.VectorProjectLength(this.m_vector, v.m_vector);
		}

		public unsafe float RadAngle(MVector v1)
		{
			Vector* vector = v1.m_vector;
			Vector* vector2 = this.m_vector;
			// Acos of the plain dot product, so the result is the angle in radians only for unit
			// vectors. A dot outside [-1, 1] gives NaN.
			return (float)Math.Acos((double)(float)((double)(*(float*)((int)vector + 4)) * (double)(*(float*)((int)vector2 + 4)) + (double)(*(float*)vector) * (double)(*(float*)vector2) + (double)(*(float*)((int)vector + 8)) * (double)(*(float*)((int)vector2 + 8))));
		}

		public unsafe float CosAngle(MVector v1)
		{
			Vector* vector = v1.m_vector;
			Vector* vector2 = this.m_vector;
			// Returns the dot product, which equals the cosine only when both vectors have length
			// 1.
			return (float)((double)(*(float*)((int)vector + 4)) * (double)(*(float*)((int)vector2 + 4)) + (double)(*(float*)vector) * (double)(*(float*)vector2) + (double)(*(float*)((int)vector + 8)) * (double)(*(float*)((int)vector2 + 8)));
		}

		public unsafe float DistanceToLine(MVector p0, MVector p1)
		{
			return Module1.VectorDistanceToLine(this.m_vector, p0.m_vector, p1.m_vector);
		}

		public unsafe float Average()
		{
			Vector* vector = this.m_vector;
			// Multiplies the sum by 0.33333298563957214 instead of dividing by 3, so (3, 3, 3)
			// gives about 2.9999969, just under 3.
			return (float)(((double)(*(float*)((int)vector + 4)) + (double)(*(float*)vector) + (double)(*(float*)((int)vector + 8))) * 0.33333298563957214);
		}

		public unsafe float CalcAngle(MVector dir, MVector target)
		{
			return Module1.VectorCalcAngle(this.m_vector, dir.m_vector, target.m_vector);
		}

		public override unsafe bool Equals(object obj)
		{
			// Any obj that is not an MVector, null included, gives false. Otherwise the components
			// are compared exactly.
			if (!(obj is MVector))
			{
				return false;
			}
			MVector mVector = (MVector)obj;
			Vector* vector = this.m_vector;
			Vector* vector2 = mVector.m_vector;
			if ((double)(*(float*)vector) == (double)(*(float*)vector2) && (double)(*(float*)((int)vector + 4)) == (double)(*(float*)((int)vector2 + 4)) && (double)(*(float*)((int)vector + 8)) == (double)(*(float*)((int)vector2 + 8)))
			{
				return true;
			}
			return false;
		}

		/// <summary>
		/// Formats as "x, y, z" in invariant culture, so (1, 2.5, -3) becomes "1, 2.5, -3", which
		/// FromString reads back.
		/// </summary>
		public override unsafe string ToString()
		{
			Vector* vector = this.m_vector;
			float xValue = *(float*)vector;
			float yValue = *(float*)((int)vector + 4);
			float zValue = *(float*)((int)vector + 8);
			return string.Concat(new object[]
			{
				string.Concat(new object[]
				{
					xValue.ToString(CultureInfo.InvariantCulture),
					", ",
					yValue.ToString(CultureInfo.InvariantCulture)
				}),
				", ",
				zValue.ToString(CultureInfo.InvariantCulture)
			});
		}

		public unsafe static MVector FromString(string theString)
		{
			// Every 'f' is removed first, so "1f,2f,3f" parses as 1, 2, 3. Empty pieces from
			// doubled commas are dropped.
			string[] array = theString.Replace("f", "").Split(new string[]
			{
				","
			}, StringSplitOptions.RemoveEmptyEntries);
			MVector mVector = new MVector();
			if (array.Length < 3)
			{
				return mVector;
			}
			Vector* vector = mVector.m_vector;
			*(float*)vector = (float)Convert.ToDouble(array[0], CultureInfo.InvariantCulture);
			*(float*)((int)vector + 4) = (float)Convert.ToDouble(array[1], CultureInfo.InvariantCulture);
			*(float*)((int)vector + 8) = (float)Convert.ToDouble(array[2], CultureInfo.InvariantCulture);
			return mVector;
		}

		/// <summary>
		/// Frees an owned block only on the finalizer path, where disposing is false.
		/// </summary>
		protected virtual void Dispose(bool disposing)
		{
			if (!disposing)
			{
				this.ReleaseNative();
			}
		}
	}
}
