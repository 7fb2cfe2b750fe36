/*
 * Geometry helpers. One is a struct holding a rectangle's center, corners and size; the other
 * builds a Unity Bounds from min and max corners.
 */
using UnityEngine;

namespace ButtonsHighlightSystem
{
    public static class Utils
    {
        public struct IntersectingArea
        {
            /// <summary>
            /// Center is the midpoint of the corners, e.g. min (0,0) and max (4,2) give center
            /// (2,1).
            /// </summary>
            public IntersectingArea(Vector2 min, Vector2 max) : this(min + (max - min)/2, min, max) {}

            /// <summary>
            /// The center is stored as given and is not checked against min and max; the size
            /// always comes from max minus min.
            /// </summary>
            public IntersectingArea(Vector2 center, Vector2 min, Vector2 max)
            {
                this.Center = center;
                this.Min = min;
                this.Max = max;
                this._size = new Vector2(max.x - min.x, max.y - min.y);
            }

            public Vector2 Center { get; private set; }

            public Vector2 Min { get; private set; }

            public Vector2 Max { get; private set; }

            public Vector2 Size { get { return _size; } }

            /// <summary>
            /// Width times height, e.g. a size of (4,2) gives 8; the result is negative if max is
            /// below min on one axis.
            /// </summary>
            public float AreaSize { get { return this._size.x * this._size.y; } }

            private Vector2 _size;
        }

        public static Bounds CalculateBoundFromMinMax(Vector3 min, Vector3 max)
        {
            Vector3 sizeVector = new Vector3(max.x - min.x, max.y - min.y, max.z - min.z);
            // For example, min (0,0,0) and max (2,4,6) give size (2,4,6) and center (1,2,3).
            Vector3 centerPoint = new Vector3(min.x + sizeVector.x/2, min.y + sizeVector.y/2, min.z + sizeVector.z/2);
            return new Bounds(centerPoint, sizeVector);
        }
    }
}
