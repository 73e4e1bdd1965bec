using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Input.Touch;

namespace RolePlaying
{
    /// <summary>
    /// On-screen arrows for touch screens: touches on the arrows act as DPad left and right, any
    /// other touch as button A.
    /// </summary>
    public class VirtualGamePad
    {
        private readonly Vector2 baseScreenSize;
        /// <summary>
        /// Maps touch positions from the screen back to the base screen size.
        /// </summary>
        private readonly Matrix inverseTransformation;
        private readonly Texture2D arrow;

        /// <summary>
        /// Seconds since the player last moved; the arrows fade while the player walks.
        /// </summary>
        private float secondsSinceLastMove;

        public VirtualGamePad(Vector2 baseScreenSize, Matrix globalTransformation, Texture2D arrow)
        {
            this.baseScreenSize = baseScreenSize;
            inverseTransformation = Matrix.Invert(globalTransformation);
            this.arrow = arrow;
        }

        private Rectangle LeftArrowBounds
        {
            get { return new Rectangle(0, (int)baseScreenSize.Y - arrow.Height, arrow.Width, arrow.Height); }
        }

        private Rectangle RightArrowBounds
        {
            get { return new Rectangle(arrow.Width, (int)baseScreenSize.Y - arrow.Height, arrow.Width, arrow.Height); }
        }

        public void NotifyPlayerIsMoving()
        {
            secondsSinceLastMove = 0;
        }

        public void Update(GameTime gameTime)
        {
            secondsSinceLastMove += (float)gameTime.ElapsedGameTime.TotalSeconds;
        }

        /// <summary>
        /// The real pad's state with the touches added as buttons.
        /// </summary>
        public GamePadState GetState(TouchCollection touchState, GamePadState gamePadState)
        {
            Buttons buttons = 0;
            foreach (TouchLocation touch in touchState)
            {
                if (touch.State != TouchLocationState.Pressed && touch.State != TouchLocationState.Moved)
                    continue;

                Vector2 position = Vector2.Transform(touch.Position, inverseTransformation);
                Point point = new Point((int)position.X, (int)position.Y);
                if (LeftArrowBounds.Contains(point))
                    buttons |= Buttons.DPadLeft;
                else if (RightArrowBounds.Contains(point))
                    buttons |= Buttons.DPadRight;
                else
                    buttons |= Buttons.A;
            }

            foreach (Buttons button in Enum.GetValues(typeof(Buttons)))
            {
                if (gamePadState.IsButtonDown(button))
                    buttons |= button;
            }

            return new GamePadState(gamePadState.ThumbSticks, gamePadState.Triggers, new GamePadButtons(buttons), gamePadState.DPad);
        }

        public void Draw(SpriteBatch spriteBatch)
        {
            float alpha = MathHelper.Clamp(secondsSinceLastMove, 0.5f, 1.0f);
            spriteBatch.Draw(arrow, LeftArrowBounds, null, Color.White * alpha, 0, Vector2.Zero, SpriteEffects.None, 0);
            spriteBatch.Draw(arrow, RightArrowBounds, null, Color.White * alpha, 0, Vector2.Zero, SpriteEffects.FlipHorizontally, 0);
        }
    }
}
