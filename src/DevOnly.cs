using Microsoft.Xna.Framework.Input;

namespace RolePlaying
{
    public static class DevOnly
    {
        // for debugging
        public static int fireBallCount = 0;

        //Dev test var
        public static float testLayer = 0.1f;

        //Developer Input keys
        public static bool kPressed;
        public static bool gPressed;
    }
}
