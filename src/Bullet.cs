/*
 * A fired projectile that loads its own fireball sounds and animations when constructed, moves a
 * fixed distance per second in one of four directions on each Update, and destroys itself on
 * leaving the level's area or after more than 12 whole seconds of flight. Destroy only raises
 * shallDestroy, queues the impact sound and switches to the explosion animation. isDestroyed
 * follows in the next Draw. OnHit kills the player passed in and then destroys the bullet.
 */
using System;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework;

namespace RolePlaying
{
    public class Bullet
    {
        #region member

        public readonly Color Color = Color.Blue;

        private Vector2 origin;

        private SoundEffect createdSound;

        private SoundEffect impactSound;
        private Animation anim_explode;
        private Animation anim_fly;
        private AnimationPlayer sprite;

        private Animation animation;

        private Vector2 velocity;

        /// <summary>
        /// Set only by Draw, and only once shallDestroy is already true.
        /// </summary>
        public bool isDestroyed = false;
        public bool shallDestroy = false;
        public FaceDirection fireDirection;
        public int attackPoints;

        private int startFlightTime;
        public int flightDuration;
        private int maxFlightTime = 10;

        public bool isLower = false;

        /// <summary>
        /// Pixels per second. Update scales it by the frame time, so at 60 frames per second a
        /// bullet moves 300 / 60 = 5 pixels per frame.
        /// </summary>
        private const float MoveSpeed = 300.00f;

        private Level level;

        public Level Level
        {
            get { return level; }
        }

        Rectangle localBounds;

        public Rectangle BoundingRectangle
        {
            get
            {
                // The corner is the position minus the animation origin, shifted by localBounds.
                // With a 64 by 64 frame, an origin of (32, 32) and Position (100, 100), the box is
                // (68, 68, 64, 64).
                int left = (int)Math.Round(Position.X - sprite.Origin.X) +
                    localBounds.X;
                int top = (int)Math.Round(Position.Y - sprite.Origin.Y) +
                    localBounds.Y;

                return new Rectangle(left, top,
                    localBounds.Width, localBounds.Height);
            }
        }

        public Circle BoundingCircle
        {
            get
            {
                // Centred on Position with a radius of 0.5 * 64 / 3, about 10.67 pixels, whatever
                // the frame size.
                return new Circle(Position, 0.5f * 64 / 3);
            }
        }

        public Vector2 Position;

        #endregion

        #region constructors

        public Bullet(GameTime time, Level level, Vector2 position, NPC sender_npc, Player sender_player, FaceDirection direction)
        {
            // Level must be set before LoadContent runs, because every asset is loaded through
            // Level.Content.
            this.level = level;
            this.Position = position;

            this.fireDirection = direction;
            // Whole seconds of the whole running time, so the difference taken in Update keeps
            // counting across minute boundaries.
            this.startFlightTime = (int)time.TotalGameTime.TotalSeconds;

            LoadContent();

            this.animation = anim_fly;
        }

        #endregion

        #region methods

        public void LoadContent()
        {
            // ContentManager caches by asset name, so later bullets reuse the sounds and textures
            // already loaded.
            createdSound = Level.Content.Load<SoundEffect>("Sounds/FireballFired");
            impactSound = Level.Content.Load<SoundEffect>("Sounds/FireballHit");

            // Explosion frames last 0.2 s and play once; flight frames last 0.1 s and loop.
            anim_explode = new Animation(Level.Content.Load<Texture2D>("Sprites/Bullets/Fireball/explosion"),
                                        0.2f, false);
            anim_fly = new Animation(Level.Content.Load<Texture2D>("Sprites/Bullets/Fireball/fly"),
                                        0.1f, true);
            // The collision box covers the whole fly frame.
            localBounds = new Rectangle(0, 0, anim_fly.FrameWidth, anim_fly.FrameHeight);

            // Queued here, so the firing sound is queued once per constructed bullet and again on
            // any further LoadContent call.
            DialogueMaster.AddSoundToQue(createdSound);
        }

        public void Destroy()
        {
            shallDestroy = true;
            // Queues the impact sound on every call, not only the first.
            DialogueMaster.AddSoundToQue(impactSound);

            sprite.PlayAnimation(anim_explode);
        }

        /// <summary>
        /// Updates the bullet
        /// </summary>
        /// <param name="gameTime"></param>
        public void Update(GameTime gameTime)
        {
            float elapsed = (float)gameTime.ElapsedGameTime.TotalSeconds;

            // Whole seconds since launch. For example, launched at 0:55 and now at 1:03, this
            // gives 8.
            flightDuration = (int)gameTime.TotalGameTime.TotalSeconds-startFlightTime;
            sprite.PlayAnimation(anim_fly);

            // Determine velocity by direction
            switch (fireDirection)
            {
                case FaceDirection.Left:
                    // Velocity here is this frame's displacement, speed times elapsed seconds, not
                    // a rate.
                    velocity = new Vector2(-MoveSpeed * elapsed, 0);
                    break;
                case FaceDirection.Right:
                    velocity = new Vector2(MoveSpeed * elapsed, 0);
                    break;
                case FaceDirection.Up:
                    velocity = new Vector2(0, -MoveSpeed * elapsed);
                    break;
                case FaceDirection.Down:
                    velocity = new Vector2(0, MoveSpeed * elapsed);
                    break;
            }

            // Update position
            Position += velocity;

            // Destroy after bound of world reached or flightDuration is exceeded
            if (Position.X <= 0 ||
               Position.X >= level.lvlInfo.width ||
               Position.Y <= 0 ||
               Position.Y >= level.lvlInfo.height ||
               flightDuration > 12)
            {
                // A position on an edge counts as outside, so X equal to 0 or to lvlInfo.width
                // destroys the bullet. flightDuration holds whole seconds, so the time test first
                // passes at 13.
                Destroy();
            }
        }

        public void OnHit(Player hitPlayer)
        {
            // The player is killed first; the bullet then starts its explosion.
            hitPlayer.OnKilled();
            Destroy();
        }

        /// <summary>
        /// Draws the bullet.
        /// </summary>
        public void Draw(GameTime gameTime, SpriteBatch spriteBatch)
        {
            // Draw the bullet
            SpriteEffects spriteEffects = SpriteEffects.None;

            // Right and Up draw the texture as it is; Left mirrors it horizontally and Down
            // vertically.
            switch (fireDirection)
            {
                case FaceDirection.Right:
                    break;
                case FaceDirection.Left:
                    spriteEffects = SpriteEffects.FlipHorizontally;
                    break;
                case FaceDirection.Up:
                    break;
                case FaceDirection.Down:
                    spriteEffects = SpriteEffects.FlipVertically;
                    break;
            }

            if (sprite.Animation != null)
                sprite.Draw(gameTime, spriteBatch, Position, spriteEffects);

            // The flag is raised only after drawing, so a bullet is drawn at least once more after
            // Destroy before isDestroyed is set.
            if (shallDestroy)
                isDestroyed = true;
        }

        #endregion
    }
}
