/*
 * Wraps a 64-byte native matrix that the instance either allocates and owns or borrows through a
 * raw pointer. Each constructor builds four MVector views over the 16-byte rows at offsets 0, 16,
 * 32 and 48. These views read and write the matrix memory directly, and they hold this matrix as
 * owner so the block outlives them. The p0..p3 properties reach the last float of each row, and
 * the other methods pass the pointer to native routines. An owned block is freed only through
 * Dispose(false), which the finalizer calls.
 */
using System;

namespace ScriptingSystem
{
	public class MMatrix : MarshalByRefObject
	{
		internal unsafe Matrix* m_matrix;
		internal bool needToDelete;
		// the wrapper whose native block this matrix points into, kept alive while the matrix lives
		internal object m_owner;

		/// <summary>
		/// Row views that share memory with the matrix, so calling Set or Add on m1 changes floats
		/// 4 to 6 of the block.
		/// </summary>
		internal MVector m_m0;
		internal MVector m_m1;
		internal MVector m_m2;
		internal MVector m_m3;

		/// <summary>
		/// Allocates a fresh 64-byte block and builds it from the source through MatrixConstruct,
		/// instead of sharing the source's memory.
		/// </summary>
		public unsafe MMatrix(MMatrix matrix)
		{
			Matrix* matrix2 = (Matrix*)Module1.@new(64u);
			// Stays false only if MatrixConstruct throws. In that case the finally block deletes
			// the allocation before the exception leaves.
			bool flag = false;
			Matrix* matrix3;
			try
			{
				if (matrix2 != null)
				{
					matrix3 = Module1.MatrixConstruct(matrix2, matrix.m_matrix);
					flag = true;
				}
				else
				{
					matrix3 = null;
					flag = true;
				}
			}
			finally
			{
				if (!flag)
				{
					Module1.delete(matrix2);
				}
			}
			this.m_matrix = matrix3;
			m_m0 = new MVector((Vector*)matrix3, this);
			m_m1 = new MVector((Vector*)((int)this.m_matrix + 16), this);
			m_m2 = new MVector((Vector*)((int)this.m_matrix + 32), this);
			m_m3 = new MVector((Vector*)((int)this.m_matrix + 48), this);
			this.needToDelete = true;
		}

		public unsafe MMatrix()
		{
			Matrix* matrix = (Matrix*)Module1.@new(64u);
			bool flag = false;
			Matrix* matrix2;
			try
			{
				if (matrix != null)
				{
					matrix2 = Module1.MatrixConstruct(matrix);
					flag = true;
				}
				else
				{
					matrix2 = null;
					flag = true;
				}
			}
			finally
			{
				if (!flag)
				{
					Module1.delete(matrix);
				}
			}
			this.m_matrix = matrix2;
			m_m0 = new MVector((Vector*)matrix2, this);
			m_m1 = new MVector((Vector*)((int)this.m_matrix + 16), this);
			m_m2 = new MVector((Vector*)((int)this.m_matrix + 32), this);
			m_m3 = new MVector((Vector*)((int)this.m_matrix + 48), this);
			this.needToDelete = true;
		}

		public unsafe MMatrix(Matrix matrix)
		{
			Matrix* matrix2 = (Matrix*)Module1.@new(64u);
			bool flag = false;
			Matrix* matrix3;
			try
			{
				if (matrix2 != null)
				{
					matrix3 = Module1.MatrixConstruct(matrix2, &matrix);
					flag = true;
				}
				else
				{
					matrix3 = null;
					flag = true;
				}
			}
			finally
			{
				if (!flag)
				{
					Module1.delete(matrix2);
				}
			}
			this.m_matrix = matrix3;
			m_m0 = new MVector((Vector*)matrix3, this);
			m_m1 = new MVector((Vector*)((int)this.m_matrix + 16), this);
			m_m2 = new MVector((Vector*)((int)this.m_matrix + 32), this);
			m_m3 = new MVector((Vector*)((int)this.m_matrix + 48), this);
			this.needToDelete = true;
		}

		/// <summary>
		/// Borrows the pointer without copying or owning it. For a null pointer the row views stay
		/// null.
		/// </summary>
		public unsafe MMatrix(Matrix* matrix)
		{
			this.m_matrix = matrix;
			if (matrix != null)
			{
				m_m0 = new MVector((Vector*)matrix, this);
				m_m1 = new MVector((Vector*)((int)this.m_matrix + 16), this);
				m_m2 = new MVector((Vector*)((int)this.m_matrix + 32), this);
				m_m3 = new MVector((Vector*)((int)this.m_matrix + 48), this);
			}
			this.needToDelete = false;
		}

		~MMatrix()
		{
			this.Dispose(false);
		}

		private unsafe void ReleaseNative()
		{
			if (this.needToDelete)
			{
				Matrix* matrix = this.m_matrix;
				if (matrix != null)
				{
					Module1.delete(matrix);
				}
			}
		}

		public MVector m0
		{
			get
			{
				return m_m0;
			}
		}

		public MVector m1
		{
			get
			{
				return m_m1;
			}
		}

		public MVector m2
		{
			get
			{
				return m_m2;
			}
		}

		public MVector m3
		{
			get
			{
				return m_m3;
			}
		}

		public unsafe float p0
		{
			get
			{
				// Offset 12 is the last float of row 0. The properties p1 to p3 use offsets 28, 44
				// and 60, the same slot in rows 1 to 3.
				return *(float*)((int)this.m_matrix + 12);
			}
			set
			{
				*(float*)((int)this.m_matrix + 12) = value;
			}
		}

		public unsafe float p1
		{
			get
			{
				return *(float*)((int)this.m_matrix + 28);
			}
			set
			{
				*(float*)((int)this.m_matrix + 28) = value;
			}
		}

		public unsafe float p2
		{
			get
			{
				return *(float*)((int)this.m_matrix + 44);
			}
			set
			{
				*(float*)((int)this.m_matrix + 44) = value;
			}
		}

		public unsafe float p3
		{
			get
			{
				return *(float*)((int)this.m_matrix + 60);
			}
			set
			{
				*(float*)((int)this.m_matrix + 60) = value;
			}
		}

		/// <summary>
		/// Writes v.x, v.y and v.z into float i of rows 0, 1 and 2. With i = 3 the targets are
		/// offsets 12, 28 and 44, which are the slots p0, p1 and p2 read. Row 3 is left untouched.
		/// </summary>
		public unsafe void SetColumn(uint i, MVector v)
		{
			Matrix* matrix = this.m_matrix;
			Vector* vector = v.m_vector;
			*(float*)((int)i * 4 + (int)matrix) = *(float*)vector;
			*(float*)((int)i * 4 + (int)matrix + 16) = *(float*)((int)vector + 4);
			*(float*)((int)i * 4 + (int)matrix + 32) = *(float*)((int)vector + 8);
		}

		public unsafe void FromNormal(MVector v)
		{
			Module1.MatrixFromNormal(this.m_matrix, v.m_vector);
		}

		public unsafe void SetRotations(float x, float y, float z)
		{
			Module1.MatrixSetRotations(this.m_matrix, x, y, z);
		}

		public unsafe void SetRotationsFast(float x, float y, float z)
		{
			Module1.MatrixSetRotationsFast(this.m_matrix, x, y, z);
		}

		public unsafe void Orthonormalize()
		{
			Module1.MatrixOrthonormalize(this.m_matrix);
		}

		/// <summary>
		/// Copies row 2 into a newly owned vector, so changing the result leaves the matrix as it
		/// was, unlike m2.
		/// </summary>
		public unsafe MVector GetDir()
		{
			return new MVector(*Module1.MatrixGetRow(this.m_matrix, 2));
		}

		/// <summary>
		/// Has D3DX fill a newly constructed matrix with a left-handed look-at matrix. The pointer
		/// casts rely on Matrix and Vector sharing the D3DX float layouts.
		/// </summary>
		public unsafe static MMatrix LookAt(MVector FromPoint, MVector ToPoint, MVector UpVec)
		{
			MMatrix mMatrix = new MMatrix();
			Module1.D3DXMatrixLookAtLH((D3DXMATRIX*)mMatrix.m_matrix, (D3DXVECTOR3*)FromPoint.m_vector, (D3DXVECTOR3*)ToPoint.m_vector, (D3DXVECTOR3*)UpVec.m_vector);
			return mMatrix;
		}

		/// <summary>
		/// Frees the native block only when called with false, as the finalizer does. A call with
		/// true releases nothing.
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
