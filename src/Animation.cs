using Microsoft.Xna.Framework.Graphics;

namespace RolePlaying
{
    /// <summary>
    /// A horizontal strip of square frames, each as wide as the texture is high.
    /// </summary>
    public class Animation
    {
        public Texture2D Texture { get; private set; }

        /// <summary>
        /// Seconds each frame is shown.
        /// </summary>
        public float FrameTime { get; private set; }

        public bool IsLooping { get; private set; }

        public int FrameCount
        {
            get { return Texture.Width / FrameWidth; }
        }

        public int FrameWidth
        {
            get { return Texture.Height; }
        }

        public int FrameHeight
        {
            get { return Texture.Height; }
        }

        public Animation(Texture2D texture, float frameTime, bool isLooping)
        {
            Texture = texture;
            FrameTime = frameTime;
            IsLooping = isLooping;
        }
    }
}
