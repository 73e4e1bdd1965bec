// Stand-in for the phone's tilt sensor: a desktop has no such device, so it always reports no
// tilt. The README names it.
using Microsoft.Xna.Framework;

namespace RolePlaying
{
    public struct AccelerometerState
    {
        public Vector3 Acceleration { get; set; }
    }

    public static class Accelerometer
    {
        public static void Initialize()
        {
        }

        public static AccelerometerState GetState()
        {
            return new AccelerometerState();
        }
    }
}
