/*
 * Holds four floats x, y, z and w at byte offsets 0, 4, 8 and 12. Public constructors allocate and
 * own a 16-byte block that is zeroed, filled from four arguments or copied from a Vector4 value.
 * The internal pointer constructor only views memory owned elsewhere. The * operator multiplies
 * componentwise into a new owned vector, and an owned block is deleted through Dispose(false) when
 * the finalizer runs.
 */
namespace ScriptingSystem
{
	public class MVector4
	{
		public unsafe Vector4* m_vector;
		internal bool needToDelete;

		public unsafe MVector4(float X, float Y, float Z, float W)
		{
			Vector4* vector = (Vector4*)Module1.@new(16u);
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

		public unsafe MVector4()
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

		public unsafe MVector4(Vector4 vector)
		{
			// The parameter is a local copy, so its address is valid only until the constructor
			// returns. The floats are copied into the new block before then.
			Vector4* source = &vector;
			Vector4* vector2 = (Vector4*)Module1.@new(16u);
			bool flag = false;
			Vector4* ptr;
			try
			{
				if (vector2 != null)
				{
					float xValue = *(float*)source;
					float yValue = *(float*)((byte*)source + 4);
					float zValue = *(float*)((byte*)source + 8);
					float wValue = *(float*)((byte*)source + 12);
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

		/// <summary>
		/// Aliases the given memory without copying it, so writes through x to w change the source,
		/// and the block is never deleted here.
		/// </summary>
		internal unsafe MVector4(Vector4* vector)
		{
			this.m_vector = vector;
			this.needToDelete = false;
		}

		~MVector4()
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

		public unsafe static MVector4 operator *(MVector4 first, MVector4 second)
		{
			Vector4* left = first.m_vector;
			Vector4* right = second.m_vector;
			// Componentwise product: (1, 2, 3, 4) * (2, 2, 2, 2) gives (2, 4, 6, 8).
			return new MVector4(*(float*)left * *(float*)right, *(float*)((int)right + 4) * *(float*)((int)left + 4), *(float*)((int)right + 8) * *(float*)((int)left + 8), *(float*)((int)right + 12) * *(float*)((int)left + 12));
		}

		/// <summary>
		/// Deletes an owned block only when called with false, as the finalizer does.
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
