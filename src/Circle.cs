using Microsoft.Xna.Framework;

namespace RolePlaying
{
    /// <summary>
    /// A circle in world space, used for pickups and hits.
    /// </summary>
    public struct Circle
    {
        public Vector2 Center;
        public float Radius;

        public Circle(Vector2 center, float radius)
        {
            Center = center;
            Radius = radius;
        }

        /// <summary>
        /// True when the point of the rectangle nearest the centre lies inside the circle.
        /// </summary>
        public bool Intersects(Rectangle rectangle)
        {
            Vector2 nearest = new Vector2(
                MathHelper.Clamp(Center.X, rectangle.Left, rectangle.Right),
                MathHelper.Clamp(Center.Y, rectangle.Top, rectangle.Bottom));
            return Vector2.DistanceSquared(Center, nearest) < Radius * Radius;
        }
    }
}
