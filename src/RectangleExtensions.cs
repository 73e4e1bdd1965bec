using System;
using Microsoft.Xna.Framework;

namespace RolePlaying
{
    public static class RectangleExtensions
    {
        /// <summary>
        /// The signed overlap of two rectangles: moving the first by it pushes it out of the
        /// second along each axis. Zero when they do not overlap.
        /// </summary>
        public static Vector2 GetIntersectionDepth(this Rectangle rectA, Rectangle rectB)
        {
            Vector2 halfA = new Vector2(rectA.Width / 2.0f, rectA.Height / 2.0f);
            Vector2 halfB = new Vector2(rectB.Width / 2.0f, rectB.Height / 2.0f);
            Vector2 distance = new Vector2(rectA.Left, rectA.Top) + halfA - (new Vector2(rectB.Left, rectB.Top) + halfB);
            Vector2 minDistance = halfA + halfB;

            if (Math.Abs(distance.X) >= minDistance.X || Math.Abs(distance.Y) >= minDistance.Y)
                return Vector2.Zero;

            float depthX = distance.X > 0 ? minDistance.X - distance.X : -minDistance.X - distance.X;
            float depthY = distance.Y > 0 ? minDistance.Y - distance.Y : -minDistance.Y - distance.Y;
            return new Vector2(depthX, depthY);
        }

        public static Vector2 GetBottomCenter(this Rectangle rect)
        {
            return new Vector2(rect.X + rect.Width / 2.0f, rect.Bottom);
        }
    }
}
