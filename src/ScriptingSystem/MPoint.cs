/*
 * Small value types: an integer point compared field by field, a float point and a float
 * rectangle. The rectangle puts Bottom at Y and Top at Y plus Height, so Y grows upward.
 */
namespace ScriptingSystem
{
    public struct MPoint
    {
        public int X;
        public int Y;

        public MPoint(int x, int y)
        {
            this.X = x;
            this.Y = y;
        }

        public bool IsPointEqual(MPoint p)
        {
            return ((X == p.X && Y == p.Y) ? true : false);
        }
    }

    public struct MPointF
    {
        public float X;
        public float Y;

        public MPointF(float x, float y)
        {
            this.X = x;
            this.Y = y;
        }
    }

    public struct MRectangleF
    {
        public float X;
        public float Y;
        public float Width;
        public float Height;

        public MRectangleF(float x, float y, float width, float height)
        {
            this.X = x;
            this.Y = y;
            this.Width = width;
            this.Height = height;
        }

        public float Left
        {
            get
            {
                return X;
            }
        }
        public float Right
        {
            get
            {
                return Width + X;
            }
        }
        /// <summary>
        /// For the rectangle (2, 3, 4, 5), Left is 2, Right 6, Bottom 3 and Top 8.
        /// </summary>
        public float Top
        {
            get
            {
                return Height + Y;
            }
        }
        public float Bottom
        {
            get
            {
                return Y;
            }
        }
    }
}
