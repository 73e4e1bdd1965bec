using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace RolePlaying
{
    /// <summary>
    /// Plays an Animation. A struct, so fields of this type work without being created.
    /// </summary>
    public struct AnimationPlayer
    {
        public Animation Animation { get; private set; }

        public int FrameIndex { get; private set; }

        private float time;

        /// <summary>
        /// The bottom centre of a frame, which sits on the drawn position (a feet point).
        /// </summary>
        public Vector2 Origin
        {
            get { return new Vector2(Animation.FrameWidth / 2.0f, Animation.FrameHeight); }
        }

        /// <summary>
        /// Starts the animation from its first frame, unless it is already playing.
        /// </summary>
        public void PlayAnimation(Animation animation)
        {
            if (Animation == animation)
                return;

            Animation = animation;
            FrameIndex = 0;
            time = 0.0f;
        }

        /// <summary>
        /// Advances the time and draws the current frame; draws nothing before an animation plays.
        /// </summary>
        public void Draw(GameTime gameTime, SpriteBatch spriteBatch, Vector2 position, SpriteEffects spriteEffects)
        {
            if (Animation == null)
                return;

            time += (float)gameTime.ElapsedGameTime.TotalSeconds;
            while (time > Animation.FrameTime)
            {
                time -= Animation.FrameTime;
                if (Animation.IsLooping)
                    FrameIndex = (FrameIndex + 1) % Animation.FrameCount;
                else
                    FrameIndex = Math.Min(FrameIndex + 1, Animation.FrameCount - 1);
            }

            Rectangle source = new Rectangle(FrameIndex * Animation.FrameWidth, 0, Animation.FrameWidth, Animation.FrameHeight);
            spriteBatch.Draw(Animation.Texture, position, source, Color.White, 0.0f, Origin, 1.0f, spriteEffects, 0.0f);
        }
    }
}
