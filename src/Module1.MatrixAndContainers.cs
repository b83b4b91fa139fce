/*
 * Low-level helpers that work on raw memory through pointers and fixed byte offsets. The matrix
 * code treats a Matrix as 16 floats in rows m[0..3] to m[12..15]. It multiplies row vectors by the
 * matrix, with the three axis rows first and the translation in m[12..14]. It also builds and
 * takes apart XYZ rotations and turns four spline control values into cubic coefficients. The
 * container helpers read and write the fields of an int list, a float-to-int tree map, their
 * iterators and a vector of client pointers directly, storing every address as a 32-bit int, so
 * all offsets assume 4-byte pointers. The remaining methods give grid index math for CDijkstra and
 * field access for Kaim vectors, bool tables and entity components.
 */
using System;

internal partial class Module1
{
    //==========================================================================================================================================================================================
    // Matrix::Rotate
    //==========================================================================================================================================================================================
    internal static unsafe void Rotate(Matrix* X, float xAngle, float yAngle, float zAngle)
    {
        // Builds the rotation part of X from three angles in radians, read as a row-vector matrix:
        // TransformVector computes dst[j] as the sum of src[i]*m[i*4+j], so m[0..2], m[4..6] and
        // m[8..10] are the images of the x, y and z axes. Only the upper 3x3 and the fourth column
        // are written; m[12], m[13] and m[14] keep whatever X already held.
        float cosXangle = (float)Math.Cos(xAngle);
        float sinXangle = (float)Math.Sin(xAngle);
        float cosYangle = (float)Math.Cos(yAngle);
        float sinYangle = (float)Math.Sin(yAngle);
        float cosZangle = (float)Math.Cos(zAngle);
        float sinZangle = (float)Math.Sin(zAngle);

        // Products shared by the second and third rows. With all three angles zero they are 0, and
        // the rows below come out as 1,0,0 then 0,1,0 then 0,0,1.
        float sinYcosX = (float)((double)sinYangle * cosXangle);
        float sinYsinX = (float)((double)sinYangle * sinXangle);

        float* m = (float*)X;

        m[0] = (float)((double)cosZangle * cosYangle);
        m[1] = (float)((double)(-cosYangle) * sinZangle);
        m[2] = sinYangle;

        m[4] = (float)((double)sinYsinX * cosZangle + (double)sinZangle * cosXangle);
        m[5] = (float)((double)cosZangle * cosXangle - (double)sinYsinX * sinZangle);
        m[6] = (float)((double)(-sinXangle) * cosYangle);

        m[8] = (float)((double)sinZangle * sinXangle - (double)sinYcosX * cosZangle);
        m[9] = (float)((double)sinYcosX * sinZangle + (double)cosZangle * sinXangle);
        m[10] = (float)((double)cosYangle * cosXangle);

        // The fourth column becomes 0,0,0,1 so the matrix stays affine; the translation row is
        // left as it was.
        m[3] = 0f;
        m[7] = 0f;
        m[11] = 0f;
        m[15] = 1f;
    }

    //==========================================================================================================================================================================================
    // Matrix::GetRotation
    //==========================================================================================================================================================================================
    internal static unsafe void GetRotation(Matrix* X, float* x, float* y, float* z)
    {
        float* m = (float*)X;

        // Inverts Rotate: m[2] is sinY, so asin gives y, but only within [-pi/2, pi/2]. A y of 2.0
        // written by Rotate reads back as about 1.14 (pi minus 2), with x and z shifted to an
        // equivalent triple.
        float angleY = (float)Math.Asin(m[2]);

        *y = angleY;

        // Rotate stores m[6] = -sinX*cosY and m[10] = cosX*cosY, so dividing by cosY leaves sinX
        // and cosX for atan2; m[1] and m[0] give sinZ and cosZ the same way.
        float cosYangle = (float)Math.Cos(angleY);
        // At or below 0.005, y is near plus or minus pi/2 and x and z can't be separated, and
        // dividing by cosY would blow up. x is fixed to 0, which makes Rotate's m[4] equal sinZ
        // and m[5] equal cosZ, so atan2(m[4], m[5]) still recovers z.
        if ((float)Math.Abs(cosYangle) > 0.005)
        {
            *x = (float)Math.Atan2((float)(-m[6] / (double)cosYangle), (float)(m[10] / (double)cosYangle));

            *z = (float)Math.Atan2((float)(-m[1] / (double)cosYangle), (float)(m[0] / (double)cosYangle));
        }
        else
        {
            *x = 0f;

            *z = (float)Math.Atan2(m[4], m[5]);
        }
    }

    //==========================================================================================================================================================================================
    // Matrix::MatrixNormalize
    //==========================================================================================================================================================================================
    internal static unsafe Matrix* MatrixNormalize(Matrix* X)
    {
        // Rescales each of the first three rows, the axis rows, to unit length in place and
        // returns X for chaining. The fourth column and the translation row m[12..15] are not
        // touched. Example: a row 3,4,0 has length 5 and becomes 0.6,0.8,0.
        float* rows = (float*)X;

        for (int row = 0; row < 3; row++)
        {
            float* axis = rows + row * 4;

            double x = axis[0];
            double y = axis[1];
            double z = axis[2];

            // A row of all zeros gives a square root of 0 and an infinite ScaleInverse, which
            // turns that row into NaN, so every axis row must have nonzero length.
            float ScaleInverse = (float)(1.0 / (float)Math.Sqrt((float)(x * x + y * y + z * z)));

            axis[0] = (float)(axis[0] * (double)ScaleInverse);
            axis[1] = (float)(axis[1] * (double)ScaleInverse);
            axis[2] = (float)(axis[2] * (double)ScaleInverse);
        }

        return X;
    }

    //==========================================================================================================================================================================================
    // MatrixInverse
    //==========================================================================================================================================================================================
    internal static unsafe void MatrixInverse(Matrix* X)
    {
        // Inverts X in place by passing it as both destination and source; the determinant
        // out-parameter is null because the value isn't needed.
        D3DXMatrixInverse((D3DXMATRIX*)X, null, (D3DXMATRIX*)X);
    }

    //==========================================================================================================================================================================================
    // Matrix::TransformVector2
    //==========================================================================================================================================================================================
    internal static unsafe void TransformVector2(Matrix* X, Vector2* v, Vector2* mv)
    {
        // Applies only the upper-left 2x2 of X to the x and y of v, ignoring translation. mv must
        // not be v, because dst[0] is written before src[0] is read again for dst[1].
        float* m = (float*)X;
        float* src = (float*)v;
        float* dst = (float*)mv;

        dst[0] = (float)((double)m[4] * src[1] + (double)src[0] * m[0]);

        dst[1] = (float)((double)m[1] * src[0] + (double)m[5] * src[1]);
    }

    //==========================================================================================================================================================================================
    // Matrix::TransformPoint2
    //==========================================================================================================================================================================================
    internal static unsafe void TransformPoint2(Matrix* X, Vector2* v, Vector2* mv)
    {
        // Same as TransformVector2 plus the translation m[12] and m[13], so it moves a point
        // rather than a direction. Example: identity axes with m[12]=5 and m[13]=-2 map 1,1 to
        // 6,-1.
        float* m = (float*)X;
        float* src = (float*)v;
        float* dst = (float*)mv;

        dst[0] = (float)((double)m[4] * src[1] + (double)src[0] * m[0] + m[12]);
        dst[1] = (float)((double)m[1] * src[0] + (double)m[5] * src[1] + m[13]);
    }

    //==========================================================================================================================================================================================
    // Matrix::TransformVector
    //==========================================================================================================================================================================================
    internal static unsafe void TransformVector(Matrix* X, Vector* v, Vector* pOut)
    {
        // Row vector times the upper 3x3 with translation left out, so only directions change.
        // pOut must differ from v, since dst[0] overwrites a value that dst[1] and dst[2] still
        // read.
        float* m = (float*)X;
        float* src = (float*)v;
        float* dst = (float*)pOut;

        dst[0] = (float)((double)m[4] * src[1] + (double)src[0] * m[0] + (double)m[8] * src[2]);

        dst[1] = (float)((double)m[1] * src[0] + (double)m[5] * src[1] + (double)m[9] * src[2]);

        dst[2] = (float)((double)m[2] * src[0] + (double)m[6] * src[1] + (double)m[10] * src[2]);
    }

    //==========================================================================================================================================================================================
    // Matrix::TransformPoint
    //==========================================================================================================================================================================================
    internal static unsafe void TransformPoint(Matrix* X, Vector* v, Vector* pOut)
    {
        // Like TransformVector with the translation row m[12..14] added, the usual w = 1 point
        // transform. No division by a w term is done.
        float* m = (float*)X;
        float* src = (float*)v;
        float* dst = (float*)pOut;

        dst[0] = (float)((double)m[4] * src[1] + (double)src[0] * m[0] + (double)m[8] * src[2] + m[12]);

        dst[1] = (float)((double)m[1] * src[0] + (double)m[5] * src[1] + (double)m[9] * src[2] + m[13]);

        dst[2] = (float)((double)m[2] * src[0] + (double)m[6] * src[1] + (double)m[10] * src[2] + m[14]);
    }

    //==========================================================================================================================================================================================
    // Matrix::TransformNormal
    //==========================================================================================================================================================================================
    internal static unsafe void TransformNormal(Matrix* X, Vector* v, Vector* pOut)
    {
        // Computes exactly what TransformVector computes. The result is not renormalized, so if X
        // scales its axes, the normal's length is scaled too.
        float* m = (float*)X;
        float* src = (float*)v;
        float* dst = (float*)pOut;

        dst[0] = (float)((double)m[4] * src[1] + (double)src[0] * m[0] + (double)m[8] * src[2]);

        dst[1] = (float)((double)m[1] * src[0] + (double)m[5] * src[1] + (double)m[9] * src[2]);

        dst[2] = (float)((double)m[2] * src[0] + (double)m[6] * src[1] + (double)m[10] * src[2]);
    }

    //==========================================================================================================================================================================================
    // Matrix::TransformZComponent
    //==========================================================================================================================================================================================
    internal static unsafe float TransformZComponent(Matrix* X, Vector* v)
    {
        // Returns only the z output of TransformVector, the dot product with column 2 of the upper
        // 3x3, without computing x and y.
        float* m = (float*)X;
        float* src = (float*)v;

        return (float)((double)m[6] * src[1] + (double)m[2] * src[0] + (double)m[10] * src[2]);
    }

    //==========================================================================================================================================================================================
    // Matrix::TransformZPositionComponent
    //==========================================================================================================================================================================================

    internal static unsafe float TransformZPositionComponent(Matrix* X, Vector* v)
    {
        // Returns only the z output of TransformPoint, adding the translation m[14].
        float* m = (float*)X;
        float* src = (float*)v;

        return (float)((double)m[6] * src[1] + (double)m[2] * src[0] + (double)m[10] * src[2] + m[14]);
    }

    //==========================================================================================================================================================================================
    // Matrix::MultiplyMatrix
    //==========================================================================================================================================================================================
    internal static unsafe void MultiplyMatrix(Matrix* X, Matrix* m2, Matrix* pOut)
    {
        // Stores X times m2 in pOut through D3DX. With the row-vector convention used here,
        // transforming by the product equals transforming by X first and then by m2.
        D3DXMatrixMultiply((D3DXMATRIX*)pOut, (D3DXMATRIX*)X, (D3DXMATRIX*)m2);
    }

    //==========================================================================================================================================================================================
    // MatrixGeometryVector::toMatrixHermite
    //==========================================================================================================================================================================================
    internal static unsafe void MatrixGeometryVectorHermiteMatrix(Vector4* X, Vector4* mv)
    {
        // Turns Hermite geometry into cubic coefficients a, b, c, d for a*t^3 + b*t^2 + c*t + d.
        // The inputs are the value at t=0, the value at t=1, the tangent at t=0 and the tangent at
        // t=1. The result equals src[1] at t=1 and has slope src[3] there. Example: 0, 1, 0, 0
        // gives a=-2, b=3, c=0, d=0, the curve 3t^2 - 2t^3.
        float* src = (float*)X;
        float* dst = (float*)mv;

        dst[0] = (float)(((double)src[0] - src[1]) * 2.0 + src[2] + src[3]);

        dst[1] = (float)(-(((double)src[0] - src[1]) * 3.0 + src[2] * 2.0 + src[3]));

        dst[2] = src[2];

        dst[3] = src[0];
    }

    //==========================================================================================================================================================================================
    // MatrixGeometryVector::toMatrixBezier
    //==========================================================================================================================================================================================
    internal static unsafe void MatrixGeometryVectorBezierMatrix(Vector4* X, Vector4* mv)
    {
        float* src = (float*)X;
        float* dst = (float*)mv;

        dst[0] = (float)(((double)src[1] - src[2]) * 3.0 - src[0] + src[3]);

        dst[1] = (float)((src[0] - src[1] * 2.0 + src[2]) * 3.0);

        dst[2] = (float)(((double)src[1] - src[0]) * 3.0);

        dst[3] = src[0];
    }

    //==========================================================================================================================================================================================
    // MatrixGeometryVector::toMatrixCatmullRom
    //==========================================================================================================================================================================================    
    internal static unsafe void MatrixGeometryVectorCatmullRomMatrix(Vector4* X, Vector4* mv)
    {
        float* src = (float*)X;
        float* dst = (float*)mv;

        dst[0] = (float)(((double)src[3] - src[0]) * 0.5 + ((double)src[1] - src[2]) * 1.5);

        dst[1] = (float)(src[0] - src[1] * 2.5 + src[2] * 2.0 - src[3] * 0.5);

        dst[2] = (float)(((double)src[2] - src[0]) * 0.5);

        dst[3] = src[1];
    }

    //------------------------------------------------------------------------------------------------------------------------------------------------------------------------------------------
    // MathTools
    //------------------------------------------------------------------------------------------------------------------------------------------------------------------------------------------
    internal static float Max(float a, float b)
    {
        float v;

        // Strict comparison: on a tie b is returned, and any NaN makes the test false, so Max(NaN,
        // 1) is 1 while Max(1, NaN) is NaN.
        if (a > b)
            v = a;
        else
            v = b;

        return v;
    }

    //==========================================================================================================================================================================================
    // Matrix::MatrixFastNormalizeWithTranslation
    //==========================================================================================================================================================================================
    internal static unsafe Matrix* MatrixFastNormalizeWithTranslation(Matrix* X, Matrix* m)
    {
        // Builds m from X with MatrixConstruct and then normalizes m's three axis rows. Only m is
        // passed to MatrixNormalize, and m is returned for chaining.
        MatrixConstruct(m, X);
        MatrixNormalize(m);
        return m;
    }

    //==========================================================================================================================================================================================
    // Matrix::MatrixNormalizeWithTranslation
    //==========================================================================================================================================================================================
    internal static unsafe Matrix* MatrixNormalizeWithTranslation(Matrix* X, Matrix* m)
    {
        // The same two steps as MatrixFastNormalizeWithTranslation, so both give the same result.
        // The translation row of m is whatever MatrixConstruct put there, since MatrixNormalize
        // never touches it.
        MatrixConstruct(m, X);
        MatrixNormalize(m);
        return m;
    }

    /// <summary>
    /// Float wrappers over the double Math functions: the argument is widened and the result
    /// narrowed back. Math.Asin gives NaN outside [-1, 1] and Math.Sqrt gives NaN for negatives,
    /// and the wrappers pass that NaN on.
    /// </summary>
    internal static float asin(float _X)
    {
        return (float)Math.Asin(_X);
    }

    internal static float asinf(float _X)
    {
        return (float)Math.Asin(_X);
    }

    internal static float sin(float _X)
    {
        return (float)Math.Sin(_X);
    }

    internal static float cos(float _X)
    {
        return (float)Math.Cos(_X);
    }

    /// <summary>
    /// cosf and sinf return exactly what cos and sin return, as do asinf and asin.
    /// </summary>
    internal static float cosf(float _X)
    {
        return (float)Math.Cos(_X);
    }

    internal static float sinf(float _X)
    {
        return (float)Math.Sin(_X);
    }

    internal static float sqrt(float _X)
    {
        return (float)Math.Sqrt(_X);
    }

    //==========================================================================================================================================================================================
    // CDijkstra::toNodeIndex
    //==========================================================================================================================================================================================
    internal static unsafe int toNodeIndex(CDijkstra* X, int i, int j, int j_size)
    {
        // Flattens grid coordinates row by row, with j_size columns per row. Example: i=2, j=3,
        // j_size=5 gives 13, and toNodeICoord and toNodeJCoord turn 13 back into 2 and 3.
        return i * j_size + j;
    }
    //==========================================================================================================================================================================================
    // CDijkstra::toNodeICoord
    //==========================================================================================================================================================================================
    internal static unsafe int toNodeICoord(CDijkstra* X, int index, int j_size)
    {
        // Integer division truncates toward zero, and a j_size of 0 throws DivideByZeroException.
        return index / j_size;
    }
    //==========================================================================================================================================================================================
    // CDijkstra::toNodeJCoord
    //==========================================================================================================================================================================================
    internal static unsafe int toNodeJCoord(CDijkstra* X, int index, int j_size)
    {
        // The index minus the truncated quotient times j_size, the same value as index % j_size:
        // 13 - 2*5 = 3.
        return index - index / j_size * j_size;
    }
    //==========================================================================================================================================================================================
    // CDijkstra::setSize
    //==========================================================================================================================================================================================
    internal static unsafe void setSize(CDijkstra* X, int i_size, int j_size)
    {
        // Treats the object as ints: i_size at offset 0, j_size at 4 and the cell count at 16,
        // leaving the ints at 8 and 12 alone. The product is not range-checked, so in an unchecked
        // context a very large grid wraps.
        int* fields = (int*)X;
        fields[0] = i_size;
        fields[1] = j_size;
        fields[4] = i_size * j_size;
    }

    //------------------------------------------------------------------------------------------------------------------------------------------------------------------------------------------
    // List of int
    //------------------------------------------------------------------------------------------------------------------------------------------------------------------------------------------
    internal static unsafe std.IntList* ListConstruct(std.IntList* list)
    {
        *(int*)((byte*)list + 4) = (int)IntListBuyNode(list);
        *(int*)((byte*)list + 8) = 0;
        // The list keeps its sentinel head node address at offset 4 and its element count at
        // offset 8. Construction takes the head from IntListBuyNode and starts the count at 0, and
        // ListEnd reads the same head slot.
        return list;
    }

    internal static unsafe void ListDestroy(std.IntList* list)
    {
        // All teardown of the nodes and head is left to IntListTidy.
        IntListTidy(list);
    }

    internal static unsafe std.IntList.iterator* ListEnd(std.IntList* list, std.IntList.iterator* result)
    {
        *(int*)((byte*)result + 4) = *(int*)((byte*)list + 4);
        *(int*)result = (int)list;
        // Iterators are two ints: the container address at offset 0 and the node address at 4. The
        // end iterator points at the sentinel head rather than at an element.
        return result;
    }

    internal static unsafe std.IntListNod._Node** ListNodeNext(std.IntListNod._Node* _Pnode)
    {
        // Node layout: next pointer at 0, previous at 4, int value at 8. These accessors return
        // field addresses so callers can read or relink them.
        return (std.IntListNod._Node**)_Pnode;
    }

    internal static unsafe std.IntListNod._Node** ListNodePrev(std.IntListNod._Node* _Pnode)
    {
        return (std.IntListNod._Node**)((byte*)_Pnode + 4);
    }

    internal static unsafe int* ListNodeValue(std.IntListNod._Node* _Pnode)
    {
        return (int*)((byte*)_Pnode + 8);
    }

    internal static unsafe void ListNodeDeallocate(std.IntListNodeAllocator* allocator, std.IntListNod._Node* _Ptr, uint count)
    {
        // Frees _Ptr with delete. ListNodeDestroy runs nothing because an int element needs no
        // teardown.
        delete(_Ptr);
    }

    internal static unsafe void ListNodeDestroy(std.IntListNodeAllocator* allocator, std.IntListNod._Node* _Ptr)
    {
    }

    internal static unsafe uint ListMaxSize(std.IntList* list)
    {
        // A fixed bound that doesn't depend on the list's contents.
        return 1073741823u;
    }

    internal static unsafe std.IntList.iterator* ListIteratorConstruct(std.IntList.iterator* it, std.IntListNod._Node* _Pnode, std.IntList* _Plist)
    {
        *(int*)it = 0;
        *(int*)((byte*)it + 4) = (int)_Pnode;
        // The node slot is filled first, and the container slot stays 0 until after a null list
        // has been reported through _invalid_parameter_noinfo; only then is _Plist stored.
        if (_Plist == null)
        {
            _invalid_parameter_noinfo();
        }
        *(int*)it = (int)_Plist;
        return it;
    }

    internal static unsafe std.IntList.const_iterator* ListConstIteratorConstruct(std.IntList.const_iterator* it, std.IntListNod._Node* _Pnode, std.IntList* _Plist)
    {
        *(int*)it = 0;
        *(int*)((byte*)it + 4) = (int)_Pnode;
        // Same layout and order of writes as ListIteratorConstruct.
        if (_Plist == null)
        {
            _invalid_parameter_noinfo();
        }
        *(int*)it = (int)_Plist;
        return it;
    }

    internal static unsafe std.IntListNod._Node* ListConstIteratorNode(std.IntList.const_iterator* it)
    {
        // Reads the node address from offset 4, where it is held as an int.
        return (std.IntListNod._Node*)(*(int*)((byte*)it + 4));
    }

    internal static unsafe bool ListConstIteratorEqual(std.IntList.const_iterator* it, std.IntList.const_iterator* _Right)
    {
        uint container = *(uint*)it;
        // Comparing a singular iterator (container 0), or iterators of two different lists, is
        // reported through _invalid_parameter_noinfo. After that check the result is just whether
        // both point at the same node.
        if (container == 0u || container != *(uint*)_Right)
        {
            _invalid_parameter_noinfo();
        }
        return *(int*)((byte*)it + 4) == *(int*)((byte*)_Right + 4);
    }

    //------------------------------------------------------------------------------------------------------------------------------------------------------------------------------------------
    // Map of float to int
    //------------------------------------------------------------------------------------------------------------------------------------------------------------------------------------------
    internal static unsafe std.FloatIntMap.iterator* MapEnd(std.FloatIntMap* map, std.FloatIntMap.iterator* result)
    {
        *(int*)((byte*)result + 4) = *(int*)((byte*)map + 4);
        *(int*)result = (int)map;
        // The map has the same shape as the list: head sentinel at offset 4, size at offset 8, and
        // end() is an iterator on that head.
        return result;
    }

    internal static unsafe bool MapEmpty(std.FloatIntMap* map)
    {
        // Empty means the size field at offset 8 is 0; the tree itself isn't inspected.
        return *(int*)((byte*)map + 8) == 0;
    }

    internal static unsafe uint MapSize(std.FloatIntMap* map)
    {
        return (uint)(*(int*)((byte*)map + 8));
    }

    internal static unsafe uint MapMaxSize(std.FloatIntMap* map)
    {
        return 536870911u;
    }

    internal static unsafe std.FloatIntTreeNod._Node** MapLeftmost(std.FloatIntMap* map)
    {
        // The head node doubles as bookkeeping: its left field (offset 0) holds the leftmost node,
        // its parent field (offset 4) the root, and its right field (offset 8) the rightmost node.
        // These three accessors return addresses inside the head.
        return (std.FloatIntTreeNod._Node**)(*(int*)((byte*)map + 4));
    }

    internal static unsafe std.FloatIntTreeNod._Node** MapRightmost(std.FloatIntMap* map)
    {
        return (std.FloatIntTreeNod._Node**)(*(int*)((byte*)map + 4) + 8);
    }

    internal static unsafe std.FloatIntTreeNod._Node** MapRoot(std.FloatIntMap* map)
    {
        return (std.FloatIntTreeNod._Node**)(*(int*)((byte*)map + 4) + 4);
    }

    internal static unsafe void MapEraseSubtree(std.FloatIntMap* map, std.FloatIntTreeNod._Node* _Rootnode)
    {
        // Frees every node under _Rootnode. The loop walks left children, and recursion is entered
        // only for each right subtree; the nil sentinel, with its flag byte nonzero, stops both.
        // Both children are read before delete, so no freed node is read. Size and the head's
        // leftmost, root and rightmost links are not changed here.
        std.FloatIntTreeNod._Node* node = _Rootnode;
        while (*TreeNodeIsNil(node) == 0)
        {
            MapEraseSubtree(map, *TreeNodeRight(node));
            node = *TreeNodeLeft(node);
            delete(_Rootnode);
            _Rootnode = node;
        }
    }

    internal static unsafe sbyte* TreeNodeColor(std.FloatIntTreeNod._Node* _Pnode)
    {
        // Node layout: left at 0, parent at 4, right at 8, the pair from 12 (float key at 12, int
        // value at 16), color byte at 20 and nil flag byte at 21.
        return (sbyte*)((byte*)_Pnode + 20);
    }

    internal static unsafe sbyte* TreeNodeIsNil(std.FloatIntTreeNod._Node* _Pnode)
    {
        return (sbyte*)((byte*)_Pnode + 21);
    }

    internal static unsafe std.FloatIntTreeNod._Node** TreeNodeLeft(std.FloatIntTreeNod._Node* _Pnode)
    {
        return (std.FloatIntTreeNod._Node**)_Pnode;
    }

    internal static unsafe std.FloatIntTreeNod._Node** TreeNodeParent(std.FloatIntTreeNod._Node* _Pnode)
    {
        return (std.FloatIntTreeNod._Node**)((byte*)_Pnode + 4);
    }

    internal static unsafe std.FloatIntTreeNod._Node** TreeNodeRight(std.FloatIntTreeNod._Node* _Pnode)
    {
        return (std.FloatIntTreeNod._Node**)((byte*)_Pnode + 8);
    }

    internal static unsafe float* TreeNodeKey(std.FloatIntTreeNod._Node* _Pnode)
    {
        return (float*)((byte*)_Pnode + 12);
    }

    internal static unsafe std.ConstFloatIntPair* TreeNodeValue(std.FloatIntTreeNod._Node* _Pnode)
    {
        // Value and key share offset 12 because the pair starts with its key, which is also what
        // PairKey relies on.
        return (std.ConstFloatIntPair*)((byte*)_Pnode + 12);
    }

    internal static unsafe void TreeNodeDeallocate(std.FloatIntTreeNodeAllocator* allocator, std.FloatIntTreeNod._Node* _Ptr, uint count)
    {
        // Frees _Ptr with delete. TreeNodeDestroy has nothing to run for a float and int pair.
        delete(_Ptr);
    }

    internal static unsafe void TreeNodeDestroy(std.FloatIntTreeNodeAllocator* allocator, std.FloatIntTreeNod._Node* _Ptr)
    {
    }

    internal static unsafe std.FloatIntMap.iterator* MapIteratorConstruct(std.FloatIntMap.iterator* it)
    {
        *(int*)it = 0;
        *(int*)((byte*)it + 4) = 0;
        // A default iterator with both slots zero. It is singular, so comparing it through
        // MapConstIteratorEqual or NotEqual is reported as an invalid parameter.
        return it;
    }

    internal static unsafe std.FloatIntMap.iterator* MapIteratorConstruct(std.FloatIntMap.iterator* it, std.FloatIntTreeNod._Node* _Pnode, std.FloatIntMap* _Plist)
    {
        *(int*)it = 0;
        *(int*)((byte*)it + 4) = (int)_Pnode;
        // Same order as ListIteratorConstruct: the node slot is written first and the container
        // after the null check.
        if (_Plist == null)
        {
            _invalid_parameter_noinfo();
        }
        *(int*)it = (int)_Plist;
        return it;
    }

    internal static unsafe std.FloatIntMap.iterator* MapIteratorIncrement(std.FloatIntMap.iterator* it)
    {
        // Forwards to the const iterator's stepping by reinterpreting the pointer, which depends
        // on both iterator types sharing the container and node layout.
        MapConstIteratorInc((std.FloatIntMap.const_iterator*)it);
        return it;
    }

    internal static unsafe std.FloatIntMap.iterator* MapIteratorDecrement(std.FloatIntMap.iterator* it)
    {
        MapConstIteratorDec((std.FloatIntMap.const_iterator*)it);
        return it;
    }

    internal static unsafe std.FloatIntMap.const_iterator* MapConstIteratorConstruct(std.FloatIntMap.const_iterator* it)
    {
        *(int*)it = 0;
        *(int*)((byte*)it + 4) = 0;
        return it;
    }

    internal static unsafe std.FloatIntMap.const_iterator* MapConstIteratorConstruct(std.FloatIntMap.const_iterator* it, std.FloatIntTreeNod._Node* _Pnode, std.FloatIntMap* _Plist)
    {
        *(int*)it = 0;
        *(int*)((byte*)it + 4) = (int)_Pnode;
        if (_Plist == null)
        {
            _invalid_parameter_noinfo();
        }
        *(int*)it = (int)_Plist;
        return it;
    }

    internal static unsafe std.FloatIntMap.const_iterator* MapConstIteratorIncrement(std.FloatIntMap.const_iterator* it)
    {
        MapConstIteratorInc(it);
        return it;
    }

    internal static unsafe std.FloatIntMap.const_iterator* MapConstIteratorDecrement(std.FloatIntMap.const_iterator* it)
    {
        MapConstIteratorDec(it);
        return it;
    }

    internal static unsafe bool MapConstIteratorEqual(std.FloatIntMap.const_iterator* it, std.FloatIntMap.const_iterator* _Right)
    {
        uint container = *(uint*)it;
        // Same container check as ListConstIteratorEqual: a zero or mismatched container is
        // reported before the node addresses are compared.
        if (container == 0u || container != *(uint*)_Right)
        {
            _invalid_parameter_noinfo();
        }
        return *(int*)((byte*)it + 4) == *(int*)((byte*)_Right + 4);
    }

    internal static unsafe bool MapConstIteratorNotEqual(std.FloatIntMap.const_iterator* it, std.FloatIntMap.const_iterator* _Right)
    {
        uint container = *(uint*)it;
        // Same checks as MapConstIteratorEqual, with the node comparison negated.
        if (container == 0u || container != *(uint*)_Right)
        {
            _invalid_parameter_noinfo();
        }
        return *(int*)((byte*)it + 4) != *(int*)((byte*)_Right + 4);
    }

    internal static unsafe std.FloatIntTreeNod._Node* MapConstIteratorNode(std.FloatIntMap.const_iterator* it)
    {
        return (std.FloatIntTreeNod._Node*)(*(int*)((byte*)it + 4));
    }

    internal static unsafe bool FloatLess(std.FloatLess* comparator, float* _Left, float* _Right)
    {
        // Strict less-than on floats: equal keys compare false both ways, and NaN compares false
        // against everything, itself included.
        return *_Left < *_Right;
    }

    internal static unsafe float* PairKey(std.ConstFloatIntPair* _Val)
    {
        // The key is the pair's first field, so the pair's address is also the key's address.
        return (float*)_Val;
    }

    internal static unsafe std.FloatIntPair* FloatIntPairConstruct(std.FloatIntPair* pair, float* _Val1, int* _Val2)
    {
        *(float*)pair = *_Val1;
        *(int*)((byte*)pair + 4) = *_Val2;
        // Pairs are 8 bytes: the float key at 0 and the int value at 4.
        return pair;
    }

    internal static unsafe std.ConstFloatIntPair* KeyValuePairConstruct(std.ConstFloatIntPair* pair, std.FloatIntPair* _Right)
    {
        *(float*)pair = *(float*)_Right;
        *(int*)((byte*)pair + 4) = *(int*)((byte*)_Right + 4);
        // Copies both fields from the mutable pair into the const-keyed pair, whose layout is the
        // same.
        return pair;
    }

    //------------------------------------------------------------------------------------------------------------------------------------------------------------------------------------------
    // Allocators and construction helpers
    //------------------------------------------------------------------------------------------------------------------------------------------------------------------------------------------
    internal static unsafe std.IntAllocator* IntAllocatorConstruct(std.IntAllocator* allocator)
    {
        // These allocators carry no state. Constructing one, or copying one from another, writes
        // nothing and returns the same pointer.
        return allocator;
    }

    internal static unsafe std.IntAllocator* IntAllocatorConstruct(std.IntAllocator* allocator, std.IntAllocator* other)
    {
        return allocator;
    }

    internal static unsafe uint IntAllocatorMaxSize(std.IntAllocator* allocator)
    {
        return 1073741823u;
    }

    internal static unsafe std.ConstFloatIntPairAllocator* TreeAllocatorConstruct(std.ConstFloatIntPairAllocator* allocator)
    {
        return allocator;
    }

    internal static unsafe std.ConstFloatIntPairAllocator* TreeAllocatorConstruct(std.ConstFloatIntPairAllocator* allocator, std.ConstFloatIntPairAllocator* other)
    {
        return allocator;
    }

    internal static unsafe uint TreeAllocatorMaxSize(std.ConstFloatIntPairAllocator* allocator)
    {
        return 536870911u;
    }

    internal static unsafe std.mt* ConstructWithAllocator(std.mt* target, std.IntAllocator* _Al)
    {
        // The allocator- and comparator-taking constructors here write nothing and return target
        // unchanged, so any fields it has keep their earlier contents.
        return target;
    }

    internal static unsafe std.ng* ConstructWithAllocator(std.ng* target, std.IntAllocator* _Al)
    {
        return target;
    }

    internal static unsafe std.IntListNod* ConstructWithAllocator(std.IntListNod* target, std.IntAllocator* _Al)
    {
        return target;
    }

    internal static unsafe std.IntListNodePointerAllocator* ConstructWithAllocator(std.IntListNodePointerAllocator* target, std.IntAllocator* _Al)
    {
        return target;
    }

    internal static unsafe std.IntListNodeAllocator* ConstructWithAllocator(std.IntListNodeAllocator* target, std.IntAllocator* _Al)
    {
        return target;
    }

    internal static unsafe std.FloatIntTreeNodePointerAllocator* ConstructWithAllocator(std.FloatIntTreeNodePointerAllocator* target, std.ConstFloatIntPairAllocator* _Al)
    {
        return target;
    }

    internal static unsafe std.FloatIntTreeNodeAllocator* ConstructWithAllocator(std.FloatIntTreeNodeAllocator* target, std.ConstFloatIntPairAllocator* _Al)
    {
        return target;
    }

    internal static unsafe std.ni* ConstructWithComparator(std.ni* target, std.FloatLess* _Parg, std.ConstFloatIntPairAllocator* _Al)
    {
        return target;
    }

    internal static unsafe std.nl* ConstructWithComparator(std.nl* target, std.FloatLess* _Parg, std.ConstFloatIntPairAllocator* _Al)
    {
        return target;
    }

    internal static unsafe std.FloatIntTreeNod* ConstructWithComparator(std.FloatIntTreeNod* target, std.FloatLess* _Parg, std.ConstFloatIntPairAllocator* _Al)
    {
        return target;
    }

    internal static unsafe std.FloatIntMapTraits* ConstructWithComparator(std.FloatIntMapTraits* target, std.FloatLess _Parg)
    {
        return target;
    }

    internal static unsafe std.nf* ConstructEmpty(std.nf* target)
    {
        *(int*)target = 0;
        // Only the first int is cleared; anything after it is left as it was.
        return target;
    }

    internal static unsafe std.nm* ConstructEmpty(std.nm* target)
    {
        *(int*)target = 0;
        return target;
    }

    internal static unsafe void NodePointerConstruct(std.IntListNodePointerAllocator* allocator, std.IntListNod._Node** _Ptr, std.IntListNod._Node** _Val)
    {
        // Copies the pointer value into *_Ptr. A null _Ptr is skipped without reading _Val.
        if (_Ptr != null)
        {
            *_Ptr = *_Val;
        }
    }

    internal static unsafe void NodePointerDestroy(std.IntListNodePointerAllocator* allocator, std.IntListNod._Node** _Ptr)
    {
    }

    internal static unsafe void NodePointerConstruct(std.FloatIntTreeNodePointerAllocator* allocator, std.FloatIntTreeNod._Node** _Ptr, std.FloatIntTreeNod._Node** _Val)
    {
        if (_Ptr != null)
        {
            *_Ptr = *_Val;
        }
    }

    internal static unsafe void NodePointerDestroy(std.FloatIntTreeNodePointerAllocator* allocator, std.FloatIntTreeNod._Node** _Ptr)
    {
    }

    internal static unsafe void IntConstruct(std.IntAllocator* allocator, int* _Ptr, int* _Val)
    {
        if (_Ptr != null)
        {
            *_Ptr = *_Val;
        }
    }

    internal static unsafe void Swap(sbyte* _Left, sbyte* _Right)
    {
        // A plain three-step byte exchange. Passing the same address twice leaves the byte
        // unchanged.
        sbyte temp = *_Left;
        *_Left = *_Right;
        *_Right = temp;
    }

    /// <summary>
    /// List and tree nodes hold only ints, floats and addresses, so these destroy overloads have
    /// nothing to do.
    /// </summary>
    internal static unsafe void Destroy(std.IntListNod._Node* _Ptr)
    {
    }

    internal static unsafe void Destroy(std.FloatIntTreeNod._Node* _Ptr)
    {
    }

    internal static unsafe void Construct(std.IntListNod._Node** _Ptr, std.IntListNod._Node** _Val)
    {
        // The same null-skipping copy as NodePointerConstruct.
        if (_Ptr != null)
        {
            *_Ptr = *_Val;
        }
    }

    internal static unsafe void Destroy(std.IntListNod._Node** _Ptr)
    {
    }

    internal static unsafe void Destroy(std.FloatIntTreeNod._Node** _Ptr)
    {
    }

    internal static unsafe void Construct(int* _Ptr, int* _Val)
    {
        // Copies the int only when the destination pointer is non-null.
        if (_Ptr != null)
        {
            *_Ptr = *_Val;
        }
    }

    internal static unsafe void Construct(std.FloatIntTreeNod._Node** _Ptr, std.FloatIntTreeNod._Node** _Val)
    {
        if (_Ptr != null)
        {
            *_Ptr = *_Val;
        }
    }

    //------------------------------------------------------------------------------------------------------------------------------------------------------------------------------------------
    // Network actor packets and clients
    //------------------------------------------------------------------------------------------------------------------------------------------------------------------------------------------
    internal static unsafe void* NetworkActorPacketsDeletingDestructor(NetworkActorPackets* X, uint flags)
    {
        // Always runs NetworkActorPacketsDestroy, and frees the memory with delete only when bit 0
        // of flags is set. Flags of 1 free it, while 0 or 2 only destroy it. The returned address
        // is X in both cases, so after a free it must not be dereferenced.
        NetworkActorPacketsDestroy(X);
        if ((flags & 1u) != 0u)
        {
            delete(X);
        }
        return X;
    }

    internal static unsafe uint ClientVectorSize(std.NetworkClientPointerVector* vec)
    {
        // The vector stores its first element address at offset 4 and its last at offset 8. A null
        // first means no storage and size 0.
        int first = *(int*)((byte*)vec + 4);
        if (first == 0)
        {
            return 0u;
        }
        // Elements are 4-byte pointers, so the byte span shifted right by 2 is the count: first
        // 4096 and last 4108 give 12 bytes and 3 clients.
        return (uint)((*(int*)((byte*)vec + 8) - first) >> 2);
    }

    internal static unsafe NetworkClient** ClientVectorAt(std.NetworkClientPointerVector* vec, uint _Pos)
    {
        int first = *(int*)((byte*)vec + 4);
        // A missing buffer or a position at or past the count is reported through
        // _invalid_parameter_noinfo. The address first + 4*_Pos is still computed and returned
        // afterwards.
        if (first == 0 || _Pos >= (uint)((*(int*)((byte*)vec + 8) - first) >> 2))
        {
            _invalid_parameter_noinfo();
        }
        return (NetworkClient**)((int)(_Pos * 4u) + first);
    }

    internal static byte AlwaysTrue()
    {
        // The constant 1 as a byte.
        return 1;
    }

    //------------------------------------------------------------------------------------------------------------------------------------------------------------------------------------------
    // CActionAttribute 
    //------------------------------------------------------------------------------------------------------------------------------------------------------------------------------------------
    internal static unsafe byte GetActionAttributeType(Kaim.CActionAttribute* X)
    {
        // The type is the byte at offset 4. SetIsButtonHolded writes 1 into this same byte.
        return *((byte*)X + 4);
    }

    internal static unsafe void SetIsButtonHolded(Kaim.CActionAttribute* X)
    {
        (*(sbyte*)((byte*)X + 4)) = 1;
    }

    //------------------------------------------------------------------------------------------------------------------------------------------------------------------------------------------
    // Bool property table
    //------------------------------------------------------------------------------------------------------------------------------------------------------------------------------------------
    internal static unsafe Kaim.BoolTable.CBoolReference* BoolReferenceCopy(Kaim.BoolTable.CBoolReference* X, Kaim.BoolTable.CBoolReference* r)
    {
        // Assignment delegates to BoolReferenceConstruct and returns X so assignments can chain.
        BoolReferenceConstruct(X, r);
        return X;
    }

    internal static unsafe uint BoolTableGetCount(Kaim.BoolTable* X)
    {
        // The count is the int at offset 12. BoolTableReset zeros it along with the ints at 16 and
        // 20, leaving offsets 0 to 11 as they were.
        return (uint)(*(int*)((byte*)X + 12));
    }

    internal static unsafe void BoolTableReset(Kaim.BoolTable* X)
    {
        *(int*)((byte*)X + 12) = 0;
        *(int*)((byte*)X + 16) = 0;
        *(int*)((byte*)X + 20) = 0;
    }

    //------------------------------------------------------------------------------------------------------------------------------------------------------------------------------------------
    // CVector
    //------------------------------------------------------------------------------------------------------------------------------------------------------------------------------------------
    internal static unsafe Kaim.CVector* VectorConstruct(Kaim.CVector* X)
    {
        // CVector is three packed floats, x, y and z, at offsets 0, 4 and 8; the default
        // constructor zeros them.
        float* c = (float*)X;
        c[0] = 0f;
        c[1] = 0f;
        c[2] = 0f;
        return X;
    }

    internal static unsafe Kaim.CVector* VectorConstruct(Kaim.CVector* X, Kaim.CVector* v)
    {
        // The copy constructor and VectorAssign make the same field-by-field copy, which also
        // works when X and v are the same vector.
        float* c = (float*)X;
        float* src = (float*)v;
        c[0] = src[0];
        c[1] = src[1];
        c[2] = src[2];
        return X;
    }

    internal static unsafe Kaim.CVector* VectorAssign(Kaim.CVector* X, Kaim.CVector* v)
    {
        float* c = (float*)X;
        float* src = (float*)v;
        c[0] = src[0];
        c[1] = src[1];
        c[2] = src[2];
        return X;
    }

    internal static unsafe float VectorGetX(Kaim.CVector* X)
    {
        return ((float*)X)[0];
    }

    internal static unsafe float VectorGetY(Kaim.CVector* X)
    {
        return ((float*)X)[1];
    }

    internal static unsafe float VectorGetZ(Kaim.CVector* X)
    {
        return ((float*)X)[2];
    }

    internal static unsafe float* VectorXRef(Kaim.CVector* X)
    {
        // These return addresses into the vector, so writes through them change X directly. The
        // pointer stays valid only as long as X does.
        return (float*)X;
    }

    internal static unsafe float* VectorYRef(Kaim.CVector* X)
    {
        return (float*)((byte*)X + 4);
    }

    internal static unsafe float* VectorZRef(Kaim.CVector* X)
    {
        return (float*)((byte*)X + 8);
    }

    //------------------------------------------------------------------------------------------------------------------------------------------------------------------------------------------
    // Entity eye, head and gun
    //------------------------------------------------------------------------------------------------------------------------------------------------------------------------------------------
    internal static unsafe void SetEyePosition(Kaim.CEntityEyePosition* X, Kaim.CVector* eyePosition)
    {
        // The eye, head and gun components all keep their CVector at offset 4. Each setter copies
        // the three floats in, and each getter copies them out into the caller's result and
        // returns it, so no caller ends up holding a pointer into the component.
        float* dst = (float*)((byte*)X + 4);
        float* src = (float*)eyePosition;
        dst[0] = src[0];
        dst[1] = src[1];
        dst[2] = src[2];
    }

    internal static unsafe Kaim.CVector* GetEyePosition(Kaim.CEntityEyePosition* X, Kaim.CVector* result)
    {
        float* src = (float*)((byte*)X + 4);
        float* dst = (float*)result;
        dst[0] = src[0];
        dst[1] = src[1];
        dst[2] = src[2];
        return result;
    }

    internal static unsafe void SetHeadDirection(Kaim.CEntityHeadDirection* X, Kaim.CVector* headDirection)
    {
        // The direction is stored exactly as given; nothing here normalizes it.
        float* dst = (float*)((byte*)X + 4);
        float* src = (float*)headDirection;
        dst[0] = src[0];
        dst[1] = src[1];
        dst[2] = src[2];
    }

    internal static unsafe Kaim.CVector* GetHeadDirection(Kaim.CEntityHeadDirection* X, Kaim.CVector* result)
    {
        float* src = (float*)((byte*)X + 4);
        float* dst = (float*)result;
        dst[0] = src[0];
        dst[1] = src[1];
        dst[2] = src[2];
        return result;
    }

    internal static unsafe void SetGunPosition(Kaim.CEntityGunPosition* X, Kaim.CVector* gunPosition)
    {
        // The same offset-4 copy as SetEyePosition.
        float* dst = (float*)((byte*)X + 4);
        float* src = (float*)gunPosition;
        dst[0] = src[0];
        dst[1] = src[1];
        dst[2] = src[2];
    }

    internal static unsafe Kaim.CVector* GetGunPosition(Kaim.CEntityGunPosition* X, Kaim.CVector* result)
    {
        float* src = (float*)((byte*)X + 4);
        float* dst = (float*)result;
        dst[0] = src[0];
        dst[1] = src[1];
        dst[2] = src[2];
        return result;
    }
}
