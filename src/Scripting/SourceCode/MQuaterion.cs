/*
 * Holds a quaternion as four floats x, y, z and w in a 16-byte native block that each instance
 * allocates and owns. Callers set the floats directly, copy them from a Vector4, or derive them
 * with SetAngleAxis. The * operator combines two quaternions into a new owned one. The block is
 * freed through Dispose(false) when the finalizer runs.
 */
using System;

namespace ScriptingSystem
{
	public class MQuaterion
	{
		/// <summary>
		/// Byte offsets 0, 4, 8 and 12 hold x, y, z and w.
		/// </summary>
		public unsafe Vector4* m_vector;
		internal bool needToDelete;

		public unsafe MQuaterion(float X, float Y, float Z, float W)
		{
			Vector4* vector = (Vector4*)Module1.@new(16u);
			// Stays false only when a step inside the try throws, so the finally block deletes the
			// half-built allocation. A null allocation leaves m_vector null.
			bool flag = false;
			Vector4* ptr;
			try
			{
				if (vector != null)
				{
					*(float*)vector = X;
					*(float*)((int)vector + 4) = Y;
					*(float*)((int)vector + 8) = Z;
					*(float*)((int)vector + 12) = W;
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

		public unsafe MQuaterion()
		{
			Vector4* vector = (Vector4*)Module1.@new(16u);
			bool flag = false;
			Vector4* ptr;
			try
			{
				if (vector != null)
				{
					*(float*)vector = 0f;
					*(float*)((int)vector + 4) = 0f;
					*(float*)((int)vector + 8) = 0f;
					*(float*)((int)vector + 12) = 0f;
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

		/// <summary>
		/// Copies the four floats out of the pointed-to value, so the new quaternion never aliases
		/// its source.
		/// </summary>
		public unsafe MQuaterion(Vector4* vector)
		{
			Vector4* vector2 = (Vector4*)Module1.@new(16u);
			bool flag = false;
			Vector4* ptr;
			try
			{
				if (vector2 != null)
				{
					float xValue = *(float*)vector;
					float yValue = *(float*)((byte*)vector + 4);
					float zValue = *(float*)((byte*)vector + 8);
					float wValue = *(float*)((byte*)vector + 12);
					*(float*)vector2 = xValue;
					*(float*)((int)vector2 + 4) = yValue;
					*(float*)((int)vector2 + 8) = zValue;
					*(float*)((int)vector2 + 12) = wValue;
					ptr = vector2;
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
					Module1.delete(vector2);
				}
			}
			this.m_vector = ptr;
			this.needToDelete = true;
		}

		~MQuaterion()
		{
			this.Dispose(false);
		}

		private unsafe void ReleaseNative()
		{
			if (this.needToDelete)
			{
				Vector4* vector = this.m_vector;
				if (vector != null)
				{
					Module1.delete(vector);
				}
			}
		}

		/// <summary>
		/// Sets a rotation of angle radians about the axis (x, y, z), with w = cos(angle/2) and x,
		/// y, z equal to the axis scaled by sin(angle/2). The axis is used as given, so only a unit
		/// axis gives a unit quaternion. For example, angle = π about (0, 0, 1) gives about (0, 0,
		/// 1, 0).
		/// </summary>
		public unsafe void SetAngleAxis(float angle, float x, float y, float z)
		{
			float halfAngle = angle * 0.5f;
			float sinHalf = (float)Math.Sin(halfAngle);
			*(float*)((int)this.m_vector + 12) = (float)Math.Cos(halfAngle);
			Vector4* vector = this.m_vector;
			*(float*)vector = (float)((double)sinHalf * (double)x);
			*(float*)((int)vector + 4) = (float)((double)sinHalf * (double)y);
			*(float*)((int)this.m_vector + 8) = (float)((double)sinHalf * (double)z);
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

		public unsafe float w
		{
			get
			{
				return *(float*)((int)this.m_vector + 12);
			}
			set
			{
				*(float*)((int)this.m_vector + 12) = value;
			}
		}

		/// <summary>
		/// Hamilton product left * right, computed in double and stored as float, with all eight
		/// inputs read before any write. Order matters: with i = (1, 0, 0, 0) and j = (0, 1, 0, 0),
		/// i * j gives z = 1, while j * i gives z = -1.
		/// </summary>
		public unsafe static MQuaterion operator *(MQuaterion left, MQuaterion right)
		{
			MQuaterion mQuaterion = new MQuaterion();
			Vector4* leftVector = left.m_vector;
			Vector4* rightVector = right.m_vector;
			Vector4* product = mQuaterion.m_vector;
			float leftX = *(float*)leftVector;
			float leftY = *(float*)((int)leftVector + 4);
			float leftZ = *(float*)((int)leftVector + 8);
			float leftW = *(float*)((int)leftVector + 12);
			float rightX = *(float*)rightVector;
			float rightY = *(float*)((int)rightVector + 4);
			float rightZ = *(float*)((int)rightVector + 8);
			float rightW = *(float*)((int)rightVector + 12);
			*(float*)((int)product + 12) = (float)((double)rightW * (double)leftW - (double)rightX * (double)leftX - (double)rightY * (double)leftY - (double)rightZ * (double)leftZ);
			*(float*)product = (float)((double)rightW * (double)leftX + (double)leftW * (double)rightX + (double)rightZ * (double)leftY - (double)rightY * (double)leftZ);
			*(float*)((int)product + 4) = (float)((double)rightW * (double)leftY + (double)leftW * (double)rightY + (double)rightX * (double)leftZ - (double)rightZ * (double)leftX);
			*(float*)((int)product + 8) = (float)((double)rightW * (double)leftZ + (double)leftW * (double)rightZ + (double)rightY * (double)leftX - (double)rightX * (double)leftY);
			return mQuaterion;
		}

		/// <summary>
		/// Releases the block only on the finalizer path, where disposing is false.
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
