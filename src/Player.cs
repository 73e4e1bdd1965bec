#region Using Statements
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
#endregion

namespace RolePlaying
{
    /// <summary>
    /// Our fearless adventurer!
    /// </summary>
    public class Player
    {
        #region Properties

        public Level Level
        {
            get { return level; }
        }

        // Whether the player is standing on a teleporter
        public Boolean IsOnTeleport{ get; set; }

        /// <summary>
        /// Gets whether or not the player is alive. When the player is killed, they stay dead
        /// for the remainder of the game.
        /// </summary>
        public bool IsAlive { get; private set; }

        /// <summary>
        /// The perspective of the player
        /// </summary>
        public FaceDirection viewDir = FaceDirection.Down;

        // The current game state is important for the animation as 
        // we can't move while interacting with stuff in the game
        public bool InventoryIsOpen { get; set; }

        /// <summary>
        /// Order of imlumentation is that the user shall recieve feedback about the current effect.
        /// So that this state will be hold on unsustingly until the animation is finished.
        /// When the animation has ended the effect shall be considered as OVER and will be removed.
        /// </summary>
        public bool showEffect { get; set; }

        /// <summary>
        /// will show a little hint in the game telling about some action to take before the interaction
        /// </summary>
        public bool ShallShowHint { get; set; }

        /// <summary>
        /// Will be set in context with the interaction, it will be set true to pass
        /// trigger an event within the game know its time to take an item away.
        /// </summary>
        public Boolean ShallTakeItem { get; set; }

        /// <summary>
        /// Whether or not the player can interact with an object
        /// </summary>
        public Boolean CanInteract { get; set; }

        // HasTeleportedShall be triggered to TRUE right after the execution 
        // the teleportation logic at the end of the map, so the player 
        // will not be teleported again getting stuck into an infinite loop.
        public Boolean HasTeleported { get; set; }
        /// <summary>
        /// IsPoisoned will always evoce the IsPoisonedEffect which will be evoced every
        /// tick to deduct players health.
        /// </summary>
        public Boolean IsPoisoned { get; set; }

        /// <summary>
        /// Current user HP
        /// </summary>
        private int _HP;

        /// <summary>
        /// Current user health points setter, prevent the health to be above 100HP
        /// </summary>
        public int HP
        {
            get
            {
                return _HP;
            }
            set
            {
                // The raw value is stored first and then clamped, so a reader inside this setter
                // could briefly see an out-of-range value.
                _HP = value;
                if (_HP < 0)
                {
                    // Assigning through the property re-enters this setter with 0, so a negative
                    // value ends up stored as 0 and HP stays within 0 to 100. Update treats
                    // exactly 0 as death.
                    HP = 0;
                }
                if (_HP > 100)
                {
                    _HP = 100;
                }
            }
        }

        /// <summary>
        /// Current user MP
        /// </summary>
        public int MP { get; set; }

        public TimeSpan PoisonTime { get; set; }

        /// <summary>
        /// Figure who's the dude i interact?! 
        /// </summary>
        public NPC InteractingChar { get; set; }
        /// <summary>
        /// Figure what's the deal with the game object we're interacting with
        /// </summary>
        public GameObject InteractingObject { get; set; }
        /// <summary>
        /// Figure what hint to use
        /// </summary>
        public HintIndex HintIdx { get; set; }
        /// <summary>
        /// Index of the effect animation to show on the player
        /// </summary>
        public int effectIndex { get; set;}

        #endregion

        #region Animation fields

        public Animation idleAnimation;
        private Animation runAnimation;
        private Animation jumpAnimation;
        private Animation celebrateAnimation;
        private Animation dieAnimation;
        private Animation walk_upAnimation;
        private Animation walk_downAnimation;
        private Animation attackAnimation;
        private Animation teleportAnimation;
        private Animation noneAnimation;
        private Animation effectAnimation;
        public Texture2D debugTex;
        public Texture2D arrowTex;
        public Texture2D recTex;
        public Texture2D recTex_Top;
        public Texture2D recTex_Bot;
        public Texture2D recTex_Left;
        public Texture2D recTex_Right;
        public Texture2D recTex_Top_Left;
        public Texture2D recTex_Top_Right;
        public Texture2D recTex_Bottom_Left;
        public Texture2D recTex_Bottom_Right;
        public Texture2D recTex_Player;
        private Animation weapon_Left;
        private Animation weapon_Up;
        private Animation weapon_Down;
        private Animation weapon_Right;
        private Animation weapon_idle;

        // Sounds
        public SoundEffect Speak_WhoAreYou;
        public SoundEffect Speak_MissingItem;
        public SoundEffect Speak_Hey;
        public SoundEffect Speak_HeyWait;
        public SoundEffect Speak_HeyWhat;
        public SoundEffect Speak_Bye;
        public SoundEffect Speak_Fail;

        public SoundEffect Sound_Swallow;

        // The NPC the player is interacting with.
        public NPC ActingNPC;

        /// <summary>
        /// The current player animation.
        /// </summary>
        private AnimationPlayer sprite;
        private AnimationPlayer weaponSprite;
        private AnimationPlayer effectSprite;

        #endregion
        #region State
        /// <summary>
        /// Shall Player interact
        /// </summary>
        private Boolean _isInteract;

        /// <summary>
        /// Setting this to true also clears ShallInteract and CanInteract. A started interaction
        /// therefore cannot be toggled again with E until the tile logic grants CanInteract once
        /// more.
        /// </summary>
        public Boolean IsInteract
        {
            get { return _isInteract; }
            set {
                _isInteract = value;
                if (value == true) {
                    ShallInteract = false;
                    CanInteract = false;
                }
            }
        }
        /// <summary>
        /// Shall Player stop interacting
        /// </summary>
        public Boolean StopInteract { get; set; }
        /// <summary>
        /// Conditional Wait state true:run false:pause for using with inventory
        /// </summary>
        public Boolean ShallUseInventoryItem { get; set; }
        /// <summary>
        /// Conditional Wait state true:run false:pause
        /// </summary>
        private Boolean _shallinteract;

        /// <summary>
        /// Setting this to false always resets the interaction state, even when it was already
        /// false.
        /// </summary>
        public Boolean ShallInteract
        {
            get { return _shallinteract; }
            set {
                _shallinteract = value;
                // Clearing the E latch here stops a release from the same key press from
                // immediately toggling the interaction again.
                if (value == false)
                {
                    ResetInteractState();
                }
            }
        }

        #endregion

        #region position vars

        /// <summary>
        /// Level index of the player, 0 where there is no level, only ground and therefore no collisions
        /// otherwise 1 ? to X regarding the level height. In this level it can be only zero or one
        /// </summary>
        public int GroundLevel { get; set; }

        /// <summary>
        /// Tiles are 64 px square. Floor keeps negative coordinates in the correct tile, where a
        /// plain cast would round toward zero.
        /// </summary>
        public int TileIndex_X()
        {
            return (int)Math.Floor(Position.X / 64f);
        }

        public int TileIndex_Y()
        {
            return (int)Math.Floor(Position.Y / 64f);
        }

        Vector2 velocity;

        public Vector2 Velocity
        {
            get { return velocity; }
            set { velocity = value; }
        }

        #endregion

        #region inventory

        /// <summary>
        /// The player items
        /// </summary>
        public List<Item> Inventory = new List<Item>();

        /// <summary>
        /// Determine the amount of items in inventory
        /// </summary>
        /// <returns></returns>
        public Int32 ItemsInInvCount()
        {
            return Inventory.Count;
        }

        /// <summary>
        /// Removes all items from the inventory
        /// </summary>
        public void ClearInventory()
        {
            Inventory.Clear();
        }

        /// <summary>
        /// Determine whether or not the player has a key 
        /// </summary>
        /// <returns></returns>
        public Boolean HasKey(int check)
        {
            foreach (Item item in Inventory)
            {
                if (item.type == KindOfItem.Key)
                {
                    if (item.KeyID == check)
                    {
                        return true;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Determines whether or not the item is in inventory
        /// </summary>
        /// <returns></returns>
        public int InvContainsItemAt(KindOfItem check)
        {
            // Returns the index of the first entry of this kind, or -1 if there is none. The
            // inventory holds one stack per kind, and per id for keys.
            for (int i = 0; i <= Inventory.Count - 1; i++)
            {
                if (Inventory[i].type == check)
                {
                    return i;
                }
            }

            return -1;
        }

        /// <summary>
        /// Remove item from inv
        /// </summary>
        public void RemoveItem(KindOfItem type, int amount)
        {
            // Every entry of this type loses the amount. Removing an entry shifts the later ones
            // down, so the entry right after a removed one is skipped in this pass.
            for (int i = 0; i <= Inventory.Count - 1; i++)
            {
                if (Inventory[i].type == type)
                {
                    Inventory[i].Count -= amount;
                    if (Inventory[i].Count < 1)
                    {
                        Inventory.RemoveAt(i);
                    }
                }
            }
        }

        /// <summary>
        /// This adds an item to the inventory while checking whether the registry is already in place.
        /// If it already exits then the counter will be increased otherwise the item will be added.
        /// </summary>
        /// <param name="itemToAdd"></param>
        /// <param name="count"></param>
        public Boolean AddToInventory(Item itemToAdd, int count)
        {
            // A new kind, or a key with a new id, adds the passed instance itself. An existing
            // stack only adds to its count. The count parameter is not used; the amount comes
            // from itemToAdd.Count. Returns true only when a new stack was created.
            int contains = Inventory.FindIndex(item => item.type == itemToAdd.type && item.KeyID == itemToAdd.KeyID);
            if (contains == -1)
            {
                Inventory.Add(itemToAdd);
                return true;
            }
            else
            {
                Inventory[contains].Count += itemToAdd.Count;
                return false;
            }
        }
        #endregion

        public Rectangle BoundingRectangle
        {
            get
            {
                Vector2 bboxPos = BoundingRectanglePosition();

                int left = (int)bboxPos.X;
                int top = (int)bboxPos.Y;

                return new Rectangle(left, top, Width, Height);
            }
        }

        public Vector2 Position { get; set; }

        private Vector2 BoundingRectanglePosition()
        {
            // Position is the feet anchor. The 32x60 box is centred horizontally and starts 52 px
            // above it, so it extends 8 px below the anchor.
            return Position - new Vector2(Width / 2, 52);
        }

        private Dialogue Dial_WhoAreYou()
        {
            Dialogue dialogue = new Dialogue
            {
                Sound = Speak_WhoAreYou,
                Text = "Wer bist du?"
            };

            return dialogue;
        }

        public Dialogue Dial_SayGoodBye()
        {
            Dialogue dialogue = new Dialogue
            {
                Sound = Speak_Bye,
                Text = "Bis spaeter! [ENDE]"
            };

            return dialogue;
        }
        

        public Dialogue Dial_Fail()
        {
            Dialogue dialogue = new Dialogue
            {
                Sound = Speak_Fail,
                Text = "Das wird nix!"
            };

            return dialogue;
        }

        const int Width = 32;
        const int Height = 60;

        private SpriteEffects flip = SpriteEffects.None;

        public float depth = 0f;

        // The current level that the player is playing
        Level level;

        public Vector2 distancePlayerTile;

        private Rectangle TextureRectangle;

        #region GO Collider

        public GameObject colliderObject;

        #endregion
        #region key states

        private bool pressed_Key_I;
        private bool pressed_Key_E;
        private bool pressed_Key_F3;
        private bool pressed_Key_F4;
        private bool pressed_Key_Up;
        private bool pressed_Key_Down;
        private bool pressed_Key_Left;
        private bool pressed_Key_Right;
        private bool pressed_Key_Enter;
        private bool pressed_Key_Backspace;
        #endregion

        #region initialize
        /// <summary>
        /// Keep movement vars stored here
        /// </summary>
        private float movement_X;
        private float movement_Y;
        /// <summary>
        /// Constructors a new player.
        /// </summary>
        public Player(Level level, Vector2 position)
        {
            this.level = level;
            // Content must be loaded before Reset, because Reset plays idleAnimation.
            LoadContent();
            Reset(position);
        }

        /// <summary>
        /// Loads the player sprite sheet and sounds.
        /// </summary>
        public void LoadContent()
        {
            // Load animated textures.

            #region Texture loading

            idleAnimation = new Animation(Level.Content.Load<Texture2D>("Sprites/Player/standing"), 0.1f, true);
            runAnimation = new Animation(Level.Content.Load<Texture2D>("Sprites/Player/walk_left"), 0.1f, true);
            walk_upAnimation = new Animation(Level.Content.Load<Texture2D>("Sprites/Player/walk_up"), 0.1f, true);
            walk_downAnimation = new Animation(Level.Content.Load<Texture2D>("Sprites/Player/walk_down"), 0.1f, true);
            jumpAnimation = new Animation(Level.Content.Load<Texture2D>("Sprites/Player/Jump"), 0.1f, false);
            celebrateAnimation = new Animation(Level.Content.Load<Texture2D>("Sprites/Player/Celebrate"), 0.1f, false);
            dieAnimation = new Animation(Level.Content.Load<Texture2D>("Sprites/Player/Die"), 0.1f, false);
            attackAnimation = new Animation(Level.Content.Load<Texture2D>("Sprites/Player/attacke"), 0.05f, false);
            teleportAnimation = new Animation(Level.Content.Load<Texture2D>("Sprites/teleport"), 0.05f, false);
            noneAnimation = new Animation(Level.Content.Load<Texture2D>("Sprites/none"), 0.05f, true);

            //Collider icons
            debugTex = Level.Content.Load<Texture2D>("Tiles/circle");
            arrowTex = Level.Content.Load<Texture2D>("Tiles/arrow");
            recTex = Level.Content.Load<Texture2D>("Tiles/rectangle");

            recTex_Top = Level.Content.Load<Texture2D>("Tiles/rect_16_top");
            recTex_Bot = Level.Content.Load<Texture2D>("Tiles/rect_16_bottom");
            recTex_Left = Level.Content.Load<Texture2D>("Tiles/rect_16_left");
            recTex_Right = Level.Content.Load<Texture2D>("Tiles/rect_16_right");
            recTex_Top_Left = Level.Content.Load<Texture2D>("Tiles/rect_16_top_left");
            recTex_Top_Right = Level.Content.Load<Texture2D>("Tiles/rect_16_top_right");
            recTex_Bottom_Left = Level.Content.Load<Texture2D>("Tiles/rect_16_bottom_left");
            recTex_Bottom_Right = Level.Content.Load<Texture2D>("Tiles/rect_16_bottom_right");
            recTex_Player = Level.Content.Load<Texture2D>("Tiles/player_rect");


            #region weapon loading 

            //Weapons Player:Dagger
            weapon_Up = new Animation(Level.Content.Load<Texture2D>("Sprites/Weapons/Dagger/up"), 0.1f, true);
            weapon_Left = new Animation(Level.Content.Load<Texture2D>("Sprites/Weapons/Dagger/left"), 0.1f, true);
            weapon_Right = new Animation(Level.Content.Load<Texture2D>("Sprites/Weapons/Dagger/right"), 0.1f, true);
            weapon_Down = new Animation(Level.Content.Load<Texture2D>("Sprites/Weapons/Dagger/down"), 0.1f, true);
            weapon_idle = new Animation(Level.Content.Load<Texture2D>("Sprites/Weapons/Dagger/stand"), 0.1f, true);
            #endregion

            #endregion
            // Calculate bounds within texture size.

            #region bounds 
            int width = idleAnimation.FrameWidth;
            // Width is the full frame width, so left is always 0. Height is taken from the frame
            // width, so the rectangle is square and sits at the bottom of the frame.
            int left = (idleAnimation.FrameWidth - width);
            int height = idleAnimation.FrameWidth;
            int top = idleAnimation.FrameHeight - height;
            TextureRectangle = new Rectangle(left, top, width, height);
            #endregion
            #region sound files

            #region NPC SOUNDS
            Speak_MissingItem = Level.Content.Load<SoundEffect>("Sounds/dia/player/missing_key");
            Speak_WhoAreYou = Level.Content.Load<SoundEffect>("Sounds/dia/player/who_are_you");
            Speak_Hey = Level.Content.Load<SoundEffect>("Sounds/dia/player/hello");
            Speak_HeyWait = Level.Content.Load<SoundEffect>("Sounds/dia/player/hey_wait");
            Speak_HeyWhat = Level.Content.Load<SoundEffect>("Sounds/dia/player/hello_what");
            Speak_Bye = Level.Content.Load<SoundEffect>("Sounds/dia/player/bye");
            Speak_Fail = Level.Content.Load<SoundEffect>("Sounds/dia/player/fail");

            Sound_Swallow = Level.Content.Load<SoundEffect>("Sounds/sfx/swallow");
            #endregion
            #endregion
            #region HEROS STATISTICS
            // These are the starting stats. Because HP goes through its setter, values above 100
            // would be clamped.
            this.HP = 65;
            this.MP = 45;
            #endregion

            #region DEV 
            Key i = new Key(this.Level, new Vector2(0, 0), 1, 123);
            #endregion
        }

        /// <summary>
        /// Resets the player to life.
        /// </summary>
        /// <param name="position">The position to come to life at.</param>
        public void Reset(Vector2 position)
        {
            Position = position;
            Velocity = Vector2.Zero;
            IsAlive = true;
            sprite.PlayAnimation(idleAnimation);
        }

        #endregion

        #region Update

        /// <summary>
        /// Handles input, performs physics, and animates the player sprite.
        /// </summary>
        /// <remarks>
        /// We pass in all of the input states so that our game is only polling the hardware
        /// once per frame. We also pass the game's orientation because when using the accelerometer,
        /// we need to reverse our motion when the orientation is in the LandscapeRight orientation.
        /// </remarks>
        public void Update(
            GameTime gameTime,
            KeyboardState keyboardState,
            GamePadState gamePadState,
            AccelerometerState accelState,
            DisplayOrientation orientation)
        {
            // Input runs before physics so this frame's keys affect this frame's movement. The
            // movement values are cleared at the end of Update, so input must be read again each
            // frame.
            GetInput(keyboardState, gamePadState, accelState, orientation, gameTime);
            ApplyPhysics(gameTime);

            if (IsAlive)
            {
                // Death is checked once per update while alive. OnKilled clears IsAlive, so the
                // die animation starts only once, and no walk or idle animation replaces it.
                if (HP == 0)
                {
                    OnKilled();
                }
                // A dead zone of 0.02 px/s keeps leftover damped velocity from showing the walk
                // animation. Horizontal movement takes priority over vertical for the animation.
                else if (Math.Abs(Velocity.X) - 0.02f > 0)
                {
                    sprite.PlayAnimation(runAnimation);
                    if (Velocity.X > 0)
                    {
                        this.weaponSprite.PlayAnimation(this.weapon_Right);
                        viewDir = FaceDirection.Right;
                    }
                    else if (Velocity.X < 0)
                    {
                        this.weaponSprite.PlayAnimation(this.weapon_Left);
                        viewDir = FaceDirection.Left;
                    }
                }
                else if (Math.Abs(Velocity.Y) - 0.02f > 0)
                {
                    // The walk direction comes from this frame's input, not from the velocity, so
                    // the vertical animation changes only while a key is held.
                    if (this.movement_Y == -1)
                    {
                        this.weaponSprite.PlayAnimation(this.weapon_Up);
                        sprite.PlayAnimation(walk_upAnimation);
                        viewDir = FaceDirection.Up;
                    }
                    if (this.movement_Y == 1)
                    {
                        this.weaponSprite.PlayAnimation(this.weapon_Down);
                        sprite.PlayAnimation(walk_downAnimation);
                        viewDir = FaceDirection.Down;
                    }
                }
                else
                {
                    if (effectIndex == 0)
                    {
                        this.effectAnimation = this.noneAnimation;
                    }
                    else
                    {
                        this.effectAnimation = this.teleportAnimation;
                    }
                    this.effectSprite.PlayAnimation(this.effectAnimation);
                    this.weaponSprite.PlayAnimation(this.weapon_idle);
                    sprite.PlayAnimation(idleAnimation);
                    viewDir = FaceDirection.Down;
                }
                if (colliderObject != null) { 
                    // Interact with game object if its in range
                    if (ShallInteract && !colliderObject.PlayerInteracts)
                    {
                        colliderObject.StartInteract(this, gameTime);
                    }
                    else if (!ShallInteract && colliderObject.PlayerInteracts)
                    {
                        colliderObject.StopInteract(this, gameTime);
                    }
                }
            }
            movement_X = 0f;
            movement_Y = 0f;
        }

        /// <summary>
        /// Gets player movement and action commands from input.
        /// </summary>
        private void GetInput(
            KeyboardState keyboardState,
            GamePadState gamePadState,
            AccelerometerState accelState,
            DisplayOrientation orientation, GameTime gameTime)
        {

            // The movement values are cleared at the end of every Update, so on entry here they
            // are already 0 and this threshold has no effect.
            if (Math.Abs(movement_X) < 0.5f)
                movement_X = 0.0f;
            if (Math.Abs(movement_Y) < 0.5f)
                movement_Y = 0.0f;

            if (Math.Abs(accelState.Acceleration.Y) > 0.1f)
            {
                // If the device is rotated, correct the acceleration.
                if (orientation == DisplayOrientation.LandscapeRight)
                    movement_X = -movement_X;
            }
            // The keyboard is polled directly here, while movement below uses the keyboardState
            // that was passed in. Both are read in the same frame.
            KeyboardState currentKeyboardState = Keyboard.GetState();
            
            if (currentKeyboardState.IsKeyDown(Keys.I)) { pressed_Key_I = true; }
            // Actions fire when the key is released after a press was recorded. This gives one
            // action per press, however long the key is held.
            if (currentKeyboardState.IsKeyUp(Keys.I) && pressed_Key_I == true)
            {
                // The inventory cannot be toggled during an interaction. The latch is still
                // cleared, so the press is dropped rather than delayed.
                if (IsInteract == false)
                {
                    if (InventoryIsOpen == false)
                    {
                        OpenInventory();
                    }
                    else
                    {
                        CloseInventory();
                    }
                }
                pressed_Key_I = false;
            }

            // Handle closing chest on keyboard hit
            if (currentKeyboardState.IsKeyDown(Keys.Back)) { pressed_Key_Backspace = true; }
            if (currentKeyboardState.IsKeyUp(Keys.Back) && pressed_Key_Backspace == true)
            {
                // InteractingObject is read only when IsInteract is true. The latch is cleared
                // either way, so a press outside a chest is dropped rather than delayed.
                if (IsInteract == true
                    && InteractingObject.type == GameObjectType.Chest)
                {
                    InteractingObject.StopInteract(this, gameTime);
                }
                pressed_Key_Backspace = false;
                
            }

            // Use an inventory item, or toggle the interaction
            if (currentKeyboardState.IsKeyDown(Keys.E)) { pressed_Key_E = true; }
            if (currentKeyboardState.IsKeyUp(Keys.E) && pressed_Key_E == true)
            {
                pressed_Key_E = false;
                if (this.InventoryIsOpen == true)
                {
                    this.ShallUseInventoryItem = true;
                }
                else
                {
                    // E has three uses, in this order: use an item while the inventory is open,
                    // toggle the interaction where one is available, or ask an ongoing interaction
                    // to stop.
                    if (this.CanInteract == true)
                    {
                        this.ShallInteract = !this.ShallInteract;
                    }
                    else
                    {
                        if (this.IsInteract == true)
                        {
                            this.StopInteract = true;
                        }
                    }
                }
            }

            if (currentKeyboardState.IsKeyDown(Keys.F3)) { pressed_Key_F3 = true; }
            if (currentKeyboardState.IsKeyUp(Keys.F3))
            {
                if (pressed_Key_F3 == true)
                {
                    Global.ShowDebugInformation = (!Global.ShowDebugInformation);
                    pressed_Key_F3 = false;
                }
            }
            if (currentKeyboardState.IsKeyDown(Keys.F4)) { pressed_Key_F4 = true; }
            if (currentKeyboardState.IsKeyUp(Keys.F4))
            {
                if (pressed_Key_F4 == true)
                {
                    Global.HideLevelImage = (!Global.HideLevelImage);
                    pressed_Key_F4 = false;
                }
            }

            #region navigation
            if (currentKeyboardState.IsKeyDown(Keys.Up))
            {
                pressed_Key_Up = true;
            }
            if (currentKeyboardState.IsKeyUp(Keys.Up))
            {
                if (pressed_Key_Up == true)
                {
                    if (this.InventoryIsOpen == true)
                    {
                        InventoryMaster.MoveInventoryFrame(FaceDirection.Up, this);
                    }
                    else
                    {
                        if (this.IsInteract == true)
                        {
                            DialogueMaster.SelectLastDialogueOption();
                        }
                    }
                    pressed_Key_Up = false;
                }
            }

            if (currentKeyboardState.IsKeyDown(Keys.Down))
            {
                pressed_Key_Down = true;
            }
            if (currentKeyboardState.IsKeyUp(Keys.Down))
            {
                if (pressed_Key_Down == true)
                {
                    if (this.InventoryIsOpen == true)
                    {
                        InventoryMaster.MoveInventoryFrame(FaceDirection.Down, this);
                    }
                    else
                    {
                        if (this.IsInteract == true)
                        {
                            DialogueMaster.SelectNextDialogueOption();
                        }
                    }
                    pressed_Key_Down = false;
                }
            }
            if (currentKeyboardState.IsKeyDown(Keys.Left))
            {
                pressed_Key_Left = true;
            }
            if (currentKeyboardState.IsKeyUp(Keys.Left))
            {
                if (pressed_Key_Left == true)
                {
                    if (this.InventoryIsOpen == true)
                    {
                        InventoryMaster.MoveInventoryFrame(FaceDirection.Left, this);
                    }
                    pressed_Key_Left = false;
                }
            }
            if (currentKeyboardState.IsKeyDown(Keys.Right))
            {
                pressed_Key_Right = true;
            }
            if (currentKeyboardState.IsKeyUp(Keys.Right))
            {
                if (pressed_Key_Right == true)
                {
                    if (this.InventoryIsOpen == true)
                    {
                        InventoryMaster.MoveInventoryFrame(FaceDirection.Right, this);
                    }
                    pressed_Key_Right = false;
                }
            }
            if (currentKeyboardState.IsKeyDown(Keys.Enter))
            {
                pressed_Key_Enter = true;
            }
            if (currentKeyboardState.IsKeyUp(Keys.Enter))
            {
                if (pressed_Key_Enter == true)
                {
                    if (this.InventoryIsOpen == true)
                    {
                        this.ShallTakeItem = true;
                    }
                    else
                    {
                        if (this.IsInteract == true)
                        {
                            DialogueMaster.SelectDialogueOption(this, this.ActingNPC, gameTime);
                        }
                    }

                    pressed_Key_Enter = false;
                }
            }
            #endregion

            // Movement should only be possible if the player isn't in any in game interaction
            if (IsInteract == false)
            {
                if (keyboardState.IsKeyDown(Keys.A) ||
                keyboardState.IsKeyDown(Keys.D))
                {
                    if (!this.InventoryIsOpen)
                    {
                        if (keyboardState.IsKeyDown(Keys.A))
                        {
                            movement_X = -1.0f;
                        }
                        else if (keyboardState.IsKeyDown(Keys.D))
                        {
                            movement_X = 1.0f;
                        }
                    }
                }

                if (keyboardState.IsKeyDown(Keys.W) ||
                    keyboardState.IsKeyDown(Keys.S))
                {
                    if (!this.InventoryIsOpen)
                    {
                        if (keyboardState.IsKeyDown(Keys.W))
                        {
                            movement_Y = -1.0f;
                        }
                        else if (keyboardState.IsKeyDown(Keys.S))
                        {
                            movement_Y = +1.0f;
                        }
                    }
                }
            }

        }

        public void OpenInventory()
        {
            InventoryMaster.ResetFramePosition();
            InventoryMaster.FrameOnSecondInventory = false;

            InventoryIsOpen = true;
        }

        public void CloseInventory()
        {
            InventoryIsOpen = false;
        }

        /// <summary>
        /// Updates the player's velocity and position based on input and collisions.
        /// </summary>
        public void ApplyPhysics(GameTime gameTime)
        {
            float elapsedTime = (float)gameTime.ElapsedGameTime.TotalSeconds;

            Vector2 previousPosition = Position;

            // Input scaled by elapsed time is added to the velocity, and the velocity is then
            // multiplied by 0.48 every frame as damping. At 60 fps with a key held, one frame adds
            // about 13000 / 60 ≈ 217. The velocity settles near 217 * 0.48 / (1 - 0.48) ≈ 200
            // px/s, well below the clamp.
            velocity.X += movement_X * Global.MoveAcceleration * elapsedTime;
            velocity.Y += movement_Y * Global.MoveAcceleration * elapsedTime;
            // The damping is applied per frame, not per second, so how quickly the player stops
            // depends on the frame rate.
            velocity.X *= Global.GroundDragFactor;
            velocity.Y *= Global.GroundDragFactor;

            // Make some limits...
            velocity.X = MathHelper.Clamp(velocity.X, -Global.MaxMoveSpeed, Global.MaxMoveSpeed);
            velocity.Y = MathHelper.Clamp(velocity.Y, -Global.MaxMoveSpeed, Global.MaxMoveSpeed);

            Position += velocity * elapsedTime;
            // The position is rounded to whole pixels before collisions run. This keeps the
            // bounding rectangle, which uses int coordinates, in line with Position, and it lets
            // the equality checks below detect a blocked axis.
            Position = new Vector2((float)Math.Round(Position.X), (float)Math.Round(Position.Y));

            // Collisions may push Position back. Comparing it with previousPosition afterwards
            // tells whether an axis actually moved.
            HandleCollisions(gameTime);

            // If the collision stopped us from moving, reset the velocity to zero.
            if (Position.X == previousPosition.X)
                velocity.X = 0;

            if (Position.Y == previousPosition.Y)
                velocity.Y = 0;
        }

        private void HandleCollisions(GameTime gameTime)
        {
            // Get the player's bounding rectangle and find neighboring tiles.
            Rectangle bounds = BoundingRectangle;
            // The bounding rectangle is converted to a range of 64-px tiles. Right and Bottom use
            // Ceiling, so the loops also check one extra tile past the edge. A 32-px-wide box at
            // x=64 gives tiles 1 to 2.
            int leftTile = (int)Math.Floor(bounds.Left / 64f);
            int rightTile = (int)Math.Ceiling(bounds.Right / 64f);
            int topTile = (int)Math.Floor(bounds.Top / 64f);
            int bottomTile = (int)Math.Ceiling(bounds.Bottom / 64f);

            // The hint, the teleporter flag and the ground level are set again on every pass. They
            // stay set only while a tile below the player keeps asserting them.
            HintIdx = HintIndex.NONE;

            // reset
            this.IsOnTeleport = false;

            // Update Level index regarding ground level of that particular tile
            int pX = this.TileIndex_X();
            int pY = this.TileIndex_Y();

            // The ground level comes from the tile under Position, which is the feet point, not
            // from the bounding box. GetCollision receives this and may read the value.
            this.GroundLevel = level.tiles[pX, pY].GroundLevel;

            // For each potentially colliding tile,
            for (int y = topTile; y <= bottomTile; ++y)
            {
                for (int x = leftTile; x <= rightTile; ++x)
                {
                    // if tile is Vertical || Horizontal Passable
                    CollisionKind collision = Level.GetCollision(x, y, this);

                    MapObject mapObject = Level.GetKindOfObjectAt(x, y);

                    #region Collision

                    if (collision != CollisionKind.None)
                    {
                        // Determine collision depth (with direction) and magnitude.
                        Rectangle tileBounds = Level.GetBoundsOfObjectAt(x, y);
                        distancePlayerTile = bounds.GetIntersectionDepth(tileBounds);
                        if (distancePlayerTile != Vector2.Zero)
                        {
                            float absDepthX = Math.Abs(distancePlayerTile.X);
                            float absDepthY = Math.Abs(distancePlayerTile.Y);

                            // Resolve the collision along the shallow axis.
                            if (absDepthY < absDepthX)
                            {
                                if (collision == CollisionKind.Impassable)
                                {
                                    Position = new Vector2(Position.X, Position.Y + distancePlayerTile.Y);
                                    // The bounds are recalculated after each push so that later
                                    // tiles in the loop test against the corrected position.
                                    // Without this, one collision could be resolved twice.
                                    bounds = BoundingRectangle;
                                }
                            }
                            else if (absDepthY > absDepthX)
                            {
                                if (collision == CollisionKind.Impassable)
                                {
                                    Position = new Vector2(Position.X + distancePlayerTile.X, Position.Y);
                                    bounds = BoundingRectangle;
                                }
                            }
                            else
                            {
                                if (collision == CollisionKind.Impassable)
                                {
                                    Position = new Vector2(Position.X + distancePlayerTile.X, Position.Y);
                                    bounds = BoundingRectangle;
                                }
                            }
                        }

                    }
                    #endregion
                    #region GameObject

                    // An object counts only if its tile row is at or above the player's feet row.
                    // This stops objects under the lower half of the box from firing.
                    if (mapObject.Y <= this.Position.Y / 64f)
                    {
                        switch (mapObject.typeOfObject)
                        {
                            case KindOfObject.Chest:
                                break;
                            case KindOfObject.Exit:
                                OnReachedExit();
                                break;
                            case KindOfObject.Teleporter_A:
                                this.IsOnTeleport = true;
                                this.CanInteract = true;
                                this.HintIdx = HintIndex.TELEPORT;
                                // Teleporting here sets ShallInteract back to false through
                                // TeleportTo, so the player is not bounced straight back from the
                                // destination pad on the next frame.
                                if (this.ShallInteract)
                                {
                                    this.TeleportTo(level.teleportB, gameTime);
                                }
                                break;
                            case KindOfObject.Teleporter_B:
                                this.IsOnTeleport = true;
                                this.CanInteract = true;
                                this.HintIdx = HintIndex.TELEPORT_BACK;
                                if (this.ShallInteract)
                                {
                                    this.TeleportTo(level.teleportA, gameTime);
                                }
                                break;
                            case KindOfObject.Teleporter_C:
                                this.IsOnTeleport = true;
                                this.CanInteract = true;
                                this.HintIdx = HintIndex.TELEPORT;
                                if (this.ShallInteract)
                                {
                                    this.TeleportTo(level.teleportD, gameTime);
                                }
                                break;
                            case KindOfObject.Teleporter_D:
                                this.IsOnTeleport = true;
                                this.CanInteract = true;
                                this.HintIdx = HintIndex.TELEPORT_BACK;
                                if (this.ShallInteract)
                                {
                                    this.TeleportTo(level.teleportC, gameTime);
                                }
                                break;
                        }
                        // A teleport moves the player, so later tiles test the new bounds.
                        bounds = BoundingRectangle;
                    }
                    #endregion

                    // After the exit is reached, scanning stops so the remaining tiles cannot fire
                    // exit or teleport logic again in the same frame.
                    if (level.ReachedExit == true)
                    {
                        break;
                    }
                }
                if (level.ReachedExit == true)
                {
                    break;
                }
            }
        }

        #endregion

        #region Interaction / Animation Triggers

        #region DialogueHandling

        public void SayGoodByeTo(NPC actor, GameTime gameTime)
        {
            Dialogue say_goodbye = new Dialogue
            {
                Sound = Speak_Bye, 
                Text = "Bis spaeter!"
            };

            // The goodbye line is queued and the remaining dialogue options are removed, so the
            // player has nothing left to choose from.
            DialogueMaster.AddDialogueToQue(say_goodbye);
            DialogueMaster.DialogueOptions.Clear();
        }

        #endregion
        public void TeleportTo(Vector2 target, GameTime gameTime)
        {
            // This must run before Position changes. Setting it to false also resets the E key
            // latch and the dialogue selection through ResetInteractState.
            ShallInteract = false;//stuck problem reason
            HasTeleported = true;
            Position = target;
            velocity = new Vector2(0,0);
            viewDir = FaceDirection.Down;
            // A nonzero effectIndex makes Update play the teleport animation while standing. Draw
            // sets it back to 0 after frame 6.
            effectIndex = 1;
            
        }

        public void ResetInteractState()
        {
            this.pressed_Key_E = false;
            DialogueMaster.DiaOptionSelectionIndex = 0;
        }

        public void StopInteraction()
        {
            if (ActingNPC != null)
            {
                ActingNPC.IsInteracting = false;
                ActingNPC.IsTalking = false;
            }
            // Setting IsInteract to false does not touch ShallInteract or CanInteract. Only
            // setting it to true clears them.
            IsInteract = false;
        }

        public void StartInteractionWith(NPC actor, GameTime gameTime)
        {
            this.ActingNPC = actor;
            // Setting IsInteract to true clears ShallInteract, and through its setter that also
            // resets the E latch and the dialogue selection.
            IsInteract = true;
            DialogueMaster.AddDialogueToQue(actor.Dial_Player_Hello);
        }

        public void AddDialogueOption_WhoAreYou()
        {
            DialogueOption diaAskWho = new DialogueOption
            {
                dialogue = Dial_WhoAreYou(),
                type = DialOption_Player.WhoAreYou
            };

            DialogueMaster.AddDialogueOption(diaAskWho);
        }

        #endregion

        /// <summary>
        /// Called when the player has been killed.
        /// </summary>
        public void OnKilled()
        {
            IsAlive = false;
            sprite.PlayAnimation(dieAnimation);
        }

        /// <summary>
        /// Called when this player reaches the level's exit.
        /// </summary>
        public void OnReachedExit()
        {
            sprite.PlayAnimation(idleAnimation);
        }

        public void Say_ItemNeeded()
        {
            Dialogue say_needItem = new Dialogue
            {
                Sound = Speak_MissingItem, 
                Text = "Ohne den richtigen Schluessel krieg ich das nie auf!",
                isFinalDialogue = true
            };

            DialogueMaster.AddDialogueToQue(say_needItem);
        }

        /// <summary>
        /// Draws the animated player.
        /// </summary>
        public void Draw(
            GameTime gameTime,
            SpriteBatch spriteBatch,
            Vector2 globalReference)
        {
            // Flip the sprite to face the way we are moving.
            if (Velocity.X > 0f)
            {
                flip = SpriteEffects.FlipHorizontally;
            }
            else if (Velocity.X < 0f)
            {
                flip = SpriteEffects.None;
            }

            // Add affec overlay onto player
            effectSprite.Draw(gameTime, spriteBatch, Position, flip);

            // The effect is cleared in Draw, based on the frame that is showing, so the teleport
            // animation plays up to frame 6 before it is dropped.
            if (effectIndex != 0 && effectSprite.FrameIndex > 6)
            {
                effectIndex = 0;
            }

            // Draw hint on top of character if there are any to display
            if (HintIdx != HintIndex.NONE)
            {
                float hintWidth = Global.debugFont.MeasureString(Global.Hints[(int)HintIdx]).X;

                // The hint is centred over Position and placed 5% of the sprite texture height
                // above it.
                Vector2 hintPos = new Vector2(this.Position.X - hintWidth / 2, this.Position.Y - sprite.Animation.Texture.Height * 1.05F);

                spriteBatch.DrawString(Global.debugFont, Global.Hints[(int)HintIdx], hintPos, Color.Red);
            }

            if (Global.ShowDebugInformation)
            {
                spriteBatch.Draw(recTex_Player, BoundingRectanglePosition(), null, Color.Red, 0F, new Vector2(
                    0, 0), 1F, SpriteEffects.None, 0.2F);
            }

            // The weapon is drawn before the body, so the body sprite is drawn over the weapon.
            weaponSprite.Draw(gameTime, spriteBatch, Position, SpriteEffects.None);
            sprite.Draw(gameTime, spriteBatch, Position, flip);
        }

    }
}
