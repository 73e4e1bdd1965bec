/*
 * Extends TouchCollection with AnyTouch, which reports whether at least one touch location is
 * Pressed or Moved.
 */
using Microsoft.Xna.Framework.Input.Touch;

namespace RolePlaying
{
    public static class TouchCollectionExtensions
    {
        /// <summary>
        /// True while any touch is pressed or moving.
        /// </summary>
        public static bool AnyTouch(this TouchCollection touchState)
        {
            foreach (TouchLocation location in touchState)
            {
                if (location.State == TouchLocationState.Pressed || location.State == TouchLocationState.Moved)
                    return true;
            }
            // Reached only when no location is down, which includes an empty collection.
            return false;
        }
    }
}
