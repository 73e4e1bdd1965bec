/*
 * Base class for interactive world objects such as the chest. It holds the texture, sound and
 * bounds that subclasses load and tracks whether the player is near or interacting. It also wraps
 * the subclass hooks StartedInteraction and StoppedInteraction with the matching bookkeeping on
 * the Player. OnEnter and OnLeave mark proximity; StartInteract and StopInteract bracket one
 * interaction.
 */
namespace RolePlaying
{
    using Microsoft.Xna.Framework;
    using Microsoft.Xna.Framework.Content;
    using Microsoft.Xna.Framework.Graphics;
    using Microsoft.Xna.Framework.Input;
    using Microsoft.Xna.Framework.Audio;

    public abstract class GameObject
    {
        public readonly Color        Color      = Color.Blue;
        public readonly int          PointValue = 30;

        public    Texture2D     texture;

        public    SoundEffect   collectedSound;

        public    Rectangle     localBounds;

        public    Vector2       origin;

        public    float         bounce;

        private   Level         _level;

        private   bool          _playerInteracts;

        private   bool          _playerIsNear;

        private   Vector2       basePosition;

        public    GameObjectType type;


        public abstract void LoadContent();

        public abstract void Update(GameTime gameTime);

        public abstract void Draw(SpriteBatch spriteBatch);

        public abstract void StoppedInteraction(Player player, GameTime gameTime);

        public abstract void StartedInteraction(Player player, GameTime gameTime);

        /// <summary>
        /// Radius is the texture width divided by 0.8, i.e. 1.25 widths; a 32-pixel texture gives
        /// 40.
        /// </summary>
        public Circle BoundingCircle
        {
            get
            {
                return new Circle(Position, texture.Width / 0.8f );
            }
        }

        /// <summary>
        /// Top-left corner at Position, full texture width, half the texture height.
        /// </summary>
        public Rectangle BoundingRectangle
        {
            get
            {
                return new Rectangle((int)Position.X, (int)Position.Y, texture.Width, texture.Height / 2);
            }
        }

        public Level Level
        {
            get
            {
                return _level;
            }

            set
            {
                _level = value;
            }
        }

        public bool PlayerInteracts
        {
            get
            {
                return _playerInteracts;
            }

            set
            {
                _playerInteracts = value;
            }
        }

        public bool PlayerIsNear
        {
            get
            {
                return _playerIsNear;
            }

            set
            {
                _playerIsNear = value;
            }
        }

        /// <summary>
        /// Reads include the vertical bounce offset while writes set only the base position, so
        /// setting and then reading can differ by bounce.
        /// </summary>
        public Vector2 Position
        {
            get
            {
                return basePosition + new Vector2(0.0f, bounce);
            }

            set
            {
                basePosition = value;
            }
        }

        /// <summary>
        /// Registers this object as the player's collider and allows interaction; OnLeave undoes
        /// both.
        /// </summary>
        public void OnEnter(Player actor)
        {
            actor.colliderObject = this;
            actor.CanInteract = true;
            PlayerIsNear = true;
        }

        public void OnLeave(Player actor)
        {
            actor.colliderObject= null;
            actor.CanInteract = false;
            PlayerIsNear = false;
        }

        public void StopInteract(Player actor, GameTime gameTime)
        {
            // The subclass hook runs first, while InteractingObject still refers to this object;
            // the player's flags are cleared afterwards and interaction is allowed again.
            StoppedInteraction(actor, gameTime);
            PlayerInteracts = false;
            actor.StopInteract = false;
            actor.IsInteract = false;
            actor.InteractingObject = null;
            actor.CanInteract = true;
        }

        public void StartInteract(Player actor, GameTime gameTime)
        {
            // Flags are set before the hook so that a subclass, like the chest, can call
            // StopInteract from inside StartedInteraction and have them cleared.
            actor.IsInteract = true;
            actor.InteractingObject = this;
            StartedInteraction(actor, gameTime);
        }
    }
}
