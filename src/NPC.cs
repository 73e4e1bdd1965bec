/*
 * Gives non-player characters tile-based movement, collision, teleporting and quest conversations,
 * and defines three concrete characters that differ in content, seed and quests. Each frame,
 * Update runs UpdateQuests and then ApplyPhysics, which moves the NPC by its velocity and calls
 * HandleCollisions. HandleCollisions refreshes the allow_Walk flags, and
 * SelectAnotherWalkDirection and ForceAnotherWalkDirection read those flags to set movement_X/Y,
 * which the next ApplyPhysics turns into velocity. The conversation methods queue lines on
 * DialogueMaster and rebuild its shared option list from each quest's state, fetching quest lines
 * by fixed indices. Subclass constructors must set Level before calling LoadContent, because
 * LoadContent loads the animations and the four dialogue fields through Level.Content.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Audio;

namespace RolePlaying
{
    public abstract class NPC
    {
        /// <summary>
        /// Bounds for the seconds between timed direction changes; Random.Next excludes its upper
        /// bound, so the wait drawn in SelectAnotherWalkDirection is 3 to 6 whole seconds.
        /// </summary>
        public const int maxTimeToCreateNewRandom = 7;
        public const int minTimeToCreateNewRandom = 3;

        /// <summary>
        /// When true, Update never calls SelectAnotherWalkDirection and Draw always shows the idle
        /// animation; a collision in HandleCollisions can still set a walk direction through
        /// ForceAnotherWalkDirection.
        /// </summary>
        public bool StandStill { get; set; }
        public bool DisplayName { get; set; }
        /// <summary>
        /// Set by Update while the player is within 50 pixels and not busy with another character;
        /// it zeroes movement and makes Draw show the idle animation.
        /// </summary>
        public bool WaitForPlayer { get; set; }
        public bool IsInteracting { get; set; }
        public bool DialogueBoxIsVisible { get; set; }
        public bool IsTalking { get; set; }
        /// <summary>
        /// While false, CreateDialogueOptions offers the player's name question.
        /// </summary>
        public bool askedForName { get; set; }
        public bool IsOnTeleport { get; set; }
        /// <summary>
        /// Teleport request: HandleCollisions only teleports while this is true, and TeleportTo
        /// clears it.
        /// </summary>
        public bool ShallInteract { get; set; }
        /// <summary>
        /// Raised when the NPC touches a teleporter tile; nothing in this class lowers it again.
        /// </summary>
        public bool CanInteract { get; set; }
        public bool HasTeleported { get; set; }
        /// <summary>
        /// Whole game second at which Update next picks a direction; it starts at 0, so a walking
        /// NPC picks one on its first Update.
        /// </summary>
        public int timeToChangeView { get; set; }
        /// <summary>
        /// Whole second of the last timed direction change.
        /// </summary>
        public int lastTimeChangedView { get; set; }
        /// <summary>
        /// Length in seconds of the current walk leg, 3 to 6.
        /// </summary>
        public int timeSpanToWalk { get; set; }
        public int lastTimeFireballShot { get; set; }
        /// <summary>
        /// Copied on every collision pass from the tile under Position.
        /// </summary>
        public int GroundLevel { get; set; }
        public int xDirection { get; set; }
        public int yDirection { get; set; }
        /// <summary>
        /// Tile column under Position, by floor division by 64; for example, X=100 gives 1, and
        /// X=-1 gives -1 because Floor rounds down rather than toward zero.
        /// </summary>
        public int TileIndex_X()
        {
            return (int)Math.Floor(Position.X / TileSize);
        }
        public int TileIndex_Y()
        {
            return (int)Math.Floor(Position.Y / TileSize);
        }
        public int effectIndex { get; set; }
        public int RandomSeed { get; set; }
        /// <summary>
        /// The four allow_Walk flags are rewritten on every HandleCollisions call from the tiles
        /// next to the tile under Position, and each is true only for a Passable neighbour; the
        /// direction pickers read them, so they describe the state after the latest physics step.
        /// </summary>
        public bool allow_WalkUp { get; set; }
        public bool allow_WalkDown { get; set; }
        public bool allow_WalkLeft { get; set; }
        public bool allow_WalkRight { get; set; }
        public Item[] Inventory = new Item[Global.INVENTORY_SIZE];
        public string Name { get; set; }
        /// <summary>
        /// Game time after which Update clears IsTalking.
        /// </summary>
        public TimeSpan TimeToDisplayDiaBox { get; set; }

        private const float MaxWaitTime = 0.5f;
        /// <summary>
        /// Edge length of a map tile in pixels; every tile index here comes from dividing a pixel
        /// coordinate by it.
        /// </summary>
        private const float TileSize = 64.0f;

        private int waitTime = 0;

        /// <summary>
        /// Draws the walk directions; made once from RandomSeed.
        /// </summary>
        private Random random;

        /// <summary>
        /// UpdateQuests looks only at index 0, while dialogue options and item checks walk the
        /// whole list, and the Answer_ methods index it with the questIndex they receive.
        /// </summary>
        public List<Quest> QuestsOfNPC = new List<Quest>();
        public AnimationPlayer sprite;
        /// <summary>
        /// Picks the walk animation in Draw and is rewritten whenever a walk direction is chosen or
        /// the NPC teleports.
        /// </summary>
        public FaceDirection viewDirection = FaceDirection.Left;

        public Level Level { get; set; }
        /// <summary>
        /// Used for dialogue options, the debug texture and the InteractingChar check, while the
        /// distance in Update is measured to Level.Player.
        /// </summary>
        public Player player { get; set; }

        public Vector2 Position { get; set; }
        public Vector2 OldPosition { get; set; }
        public Vector2 distanceNPCTile { get; set; }
        /// <summary>
        /// Pixels per second, held as a field so that ApplyPhysics can change its X and Y parts in
        /// place.
        /// </summary>
        private Vector2 velocity;
        public Vector2 Velocity
        {
            get { return velocity; }
            set { velocity = value; }
        }

        public KindOfNPC typeNPC { get; set; }

        public Dialogue Dial_Hello;
        public Dialogue Dial_Bye;
        public Dialogue Dial_Name;
        public Dialogue Dial_Player_Hello;

        // Animations
        public Animation idleAnimation;
        public Animation walk_upAnimation;
        public Animation walk_downAnimation;
        public Animation walk_Animation;

        /// <summary>
        /// Top-left corner of the collision box relative to Position: Position sits 16 pixels right
        /// of the box's left edge and 52 pixels below its top.
        /// </summary>
        private Vector2 BoundingRectanglePosition()
        {
            return Position - new Vector2(16, 52);
        }

        /// <summary>
        /// A 32 by 60 pixel box; with Position (100,200) it spans (84,148) to (116,208), so it
        /// reaches 8 pixels below Position.
        /// </summary>
        public Rectangle BoundingRectangle
        {
            get
            {
                Vector2 pos = BoundingRectanglePosition();
                int left = (int)pos.X;
                int top = (int)pos.Y;
                // detect width of npc and height of npc
                return new Rectangle(left, top, 32, 60);
            }
        }

        /// <summary>
        /// Walk input from -0.5 to 0.5, set by the direction pickers and turned into acceleration
        /// by ApplyPhysics; after any pick, at most one axis is non-zero.
        /// </summary>
        private float movement_X;
        private float movement_Y;

        private float timeToCheckPos = 0;

        /// <summary>
        /// Integrates one frame: movement adds acceleration scaled by elapsed seconds, the drag
        /// factor shrinks velocity, each axis is clamped to plus or minus MaxMoveSpeed, and
        /// Position moves by velocity times elapsed time. Collisions are resolved after the move,
        /// so a blocked NPC is pushed back out within the same frame.
        /// </summary>
        public void ApplyPhysics(GameTime gameTime)
        {
            float elapsedTimeSec = (float)gameTime.ElapsedGameTime.TotalSeconds;

            Vector2 previousPosition = Position;

            // Acceleration
            velocity.X += movement_X * Global.MoveAcceleration * elapsedTimeSec;
            velocity.Y += movement_Y * Global.MoveAcceleration * elapsedTimeSec;
            // Frictions
            velocity.X *= Global.GroundDragFactor;
            velocity.Y *= Global.GroundDragFactor;

            velocity.X = MathHelper.Clamp(velocity.X, -Global.MaxMoveSpeed, Global.MaxMoveSpeed);
            velocity.Y = MathHelper.Clamp(velocity.Y, -Global.MaxMoveSpeed, Global.MaxMoveSpeed);

            Position += velocity * elapsedTimeSec;
            // Rounding keeps Position on whole pixels, so a step of less than half a pixel on an
            // axis leaves that coordinate where it was, and the check below then treats that axis
            // as not moving.
            Position = new Vector2((float)Math.Round(Position.X), (float)Math.Round(Position.Y));

            HandleCollisions(gameTime);

            // An axis that did not change, whether through a collision push or through rounding,
            // has its velocity reset so that speed does not build up against a wall.
            if (Position.X == previousPosition.X)
                velocity.X = 0;

            if (Position.Y == previousPosition.Y)
                velocity.Y = 0;
        }

        /// <summary>
        /// Refreshes the walk permissions and GroundLevel from the tile under Position, then tests
        /// each tile the bounding box touches: a non-passable tile turns the NPC, an Impassable one
        /// also pushes it out, and a teleporter tile may move it.
        /// </summary>
        private void HandleCollisions(GameTime gameTime)
        {
            // Get the npc's bounding rectangle and find neighboring tiles.
            Rectangle bounds = BoundingRectangle;
            // Ceiling on the right and bottom edges, together with the inclusive loops below,
            // covers one extra column and row; for the box (84,148)-(116,208), this checks columns
            // 1 to 2 and rows 2 to 4.
            int leftTile = (int)Math.Floor(bounds.Left / TileSize);
            int rightTile = (int)Math.Ceiling(bounds.Right / TileSize);
            int topTile = (int)Math.Floor(bounds.Top / TileSize);
            int bottomTile = (int)Math.Ceiling(bounds.Bottom / TileSize);

            // Cleared first so that it reflects only the teleporter tiles found in this call.
            IsOnTeleport = false;
            int x = TileIndex_X();
            int y = TileIndex_Y();

            // Neighbours of the tile under Position; for example, Position (100,200) lies on tile
            // (1,3), so up is (1,2), down (1,4), left (0,3) and right (2,3).
            MapObject TempObjectTop = Level.tiles[x, y - 1];
            MapObject TempObjectBottom = Level.tiles[x, y + 1];
            MapObject TempObjectLeft = Level.tiles[x - 1, y];
            MapObject TempObjectRight = Level.tiles[x + 1, y];

            allow_WalkUp = TempObjectTop.Collision == CollisionKind.Passable;
            allow_WalkLeft = TempObjectLeft.Collision == CollisionKind.Passable;
            allow_WalkRight = TempObjectRight.Collision == CollisionKind.Passable;
            allow_WalkDown = TempObjectBottom.Collision == CollisionKind.Passable;

            GroundLevel = Level.tiles[x, y].GroundLevel;

            for (int currentY = topTile; currentY <= bottomTile; ++currentY)
            {
                for (int currentX = leftTile; currentX <= rightTile; ++currentX)
                {
                    CollisionKind collision = Level.GetCollision(currentX, currentY, this);
                    MapObject tempObject = Level.GetKindOfObjectAt(currentX, currentY);
                    //Blocks should be impassable
                    if (collision != CollisionKind.Passable)
                    {
                        Rectangle currentTile = Level.GetBoundsOfObjectAt(currentX, currentY);
                        // Kept in a public property, so the last overlap stays readable after this
                        // call.
                        distanceNPCTile = RectangleExtensions.GetIntersectionDepth(bounds, currentTile);

                        // Any overlap with a non-passable tile makes the NPC walk toward the first
                        // open neighbour, in the order left, right, up, down.
                        if (distanceNPCTile.Length() > 0)
                        {
                            ForceAnotherWalkDirection(gameTime); 
                        }

                        if (distanceNPCTile != Vector2.Zero)
                        {
                            float absDepthX = Math.Abs(distanceNPCTile.X);
                            float absDepthY = Math.Abs(distanceNPCTile.Y);

                            // Pushes out along the axis with the smaller overlap; for example, a
                            // depth of (-10, 3) moves Position 3 pixels in Y. Only Impassable
                            // tiles push, while other non-passable kinds only cause the turn
                            // above.
                            if (absDepthY < absDepthX)
                            {
                                if (collision == CollisionKind.Impassable)
                                {
                                    this.Position = new Vector2(Position.X, Position.Y + distanceNPCTile.Y );
                                    // Bounds are refreshed so that later tiles in the loop are
                                    // tested against the moved box; the tile range itself is not
                                    // recomputed.
                                    bounds = BoundingRectangle;
                                }
                            }
                            else if (absDepthY > absDepthX)
                            {
                                if (collision == CollisionKind.Impassable)
                                {
                                    this.Position = new Vector2(Position.X + distanceNPCTile.X, Position.Y );
                                    bounds = BoundingRectangle;
                                }
                            }
                            else
                            {
                                // Equal overlap depths are resolved along X.
                                if (collision == CollisionKind.Impassable)
                                {
                                    this.Position = new Vector2(Position.X + distanceNPCTile.X , Position.Y );
                                    bounds = BoundingRectangle;
                                }
                            }
                        }
                    }

                    //Handle collisions
                    if (tempObject.Y <= Position.Y / TileSize)
                        switch (tempObject.typeOfObject)
                        {
                            // A tile is checked for teleporting only if its row is at or above
                            // Position.Y/64. A pairs with B, and C pairs with D; each sends the
                            // NPC to its partner's target point on Level, but only while
                            // ShallInteract is already set, and CanInteract is raised either way.
                            case KindOfObject.Teleporter_A:
                                IsOnTeleport = true;
                                CanInteract = true;
                                if (ShallInteract)
                                {
                                    TeleportTo(Level.teleportB, gameTime);
                                }
                                break;
                            case KindOfObject.Teleporter_B:
                                IsOnTeleport = true;
                                CanInteract = true;
                                if (ShallInteract)
                                {
                                    TeleportTo(Level.teleportA, gameTime);
                                }
                                break;
                            case KindOfObject.Teleporter_C:
                                IsOnTeleport = true;
                                CanInteract = true;
                                if (ShallInteract)
                                {
                                    TeleportTo(Level.teleportD, gameTime);
                                }
                                break;
                            case KindOfObject.Teleporter_D:
                                IsOnTeleport = true;
                                CanInteract = true;
                                if (ShallInteract)
                                {
                                    TeleportTo(Level.teleportC, gameTime);
                                }
                                break;
                            default:
                                break;
                        }
                    // Avoid jumping sprites
                    if (Level.ReachedExit)
                        break;
                }
                // Avoid jumping sprites
                if (Level.ReachedExit)
                    return;
            }
        }

        /// <summary>
        /// Leads NPC Position to point of calling
        /// </summary>
        /// <param name="target"></param>
        public void TeleportTo(Vector2 target, GameTime gameTime)
        {
            // Clearing the request first means a later pass over the destination teleporter does
            // nothing until ShallInteract is set again.
            ShallInteract = false;
            HasTeleported = true;
            Position = target;
            // Zeroing velocity stops leftover speed from carrying the NPC off the target point.
            velocity = new Vector2(0, 0);
            viewDirection = FaceDirection.Down;
            effectIndex = 1;
        }

        // To avoid collisions foresee the npc to the colliding direction
        private void TurnAround(GameTime gameTime)
        {
            movement_X = 0;
            movement_Y = 0;

            switch (viewDirection)
            {
                case FaceDirection.Left:
                    movement_X = 0.5f;
                    viewDirection = FaceDirection.Right;
                    break;
                case FaceDirection.Right:
                    movement_X = -0.5f;
                    viewDirection = FaceDirection.Left;
                    break;
                case FaceDirection.Up:
                    movement_Y = 0.5f;
                    viewDirection = FaceDirection.Down;
                    break;
                case FaceDirection.Down:
                    movement_Y = -0.5f;
                    viewDirection = FaceDirection.Up;
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Picks the first walkable neighbour in the fixed order left, right, up, down, and walks
        /// that way with input 0.5. With no walkable neighbour, both movements stay 0 and
        /// viewDirection is unchanged, so the NPC stops.
        /// </summary>
        private void ForceAnotherWalkDirection(GameTime gameTime)
        {
            movement_X = 0;
            movement_Y = 0;
            if (allow_WalkLeft)
            {
                viewDirection = FaceDirection.Left;
                movement_X = -0.5f;
            }
            else if (allow_WalkRight)
            {
                viewDirection = FaceDirection.Right;
                movement_X = 0.5f;
            }
            else if (allow_WalkUp)
            {
                viewDirection = FaceDirection.Up;
                movement_Y = -0.5f;
            }
            else if (allow_WalkDown)
            {
                viewDirection = FaceDirection.Down;
                movement_Y = 0.5f;
            }
        }

        /// <summary>
        /// Resets movement, schedules the next change, then draws a direction. A blocked Left or
        /// Right first falls back to the opposite side, while a blocked Up or Down goes straight to
        /// ForceAnotherWalkDirection.
        /// </summary>
        public void SelectAnotherWalkDirection(GameTime gameTime)
        {
            movement_X = 0;
            movement_Y = 0;
            // One generator per NPC, seeded once from its RandomSeed, so each call draws anew.
            if (random == null)
                random = new Random(this.RandomSeed);
            // The wait length comes from a separate, unseeded generator, so only the sequence of
            // directions depends on RandomSeed.
            Random RandomTime = new Random();
            int currentSeconds = (int)gameTime.TotalGameTime.TotalSeconds;
            // For example, at 10.7 s, currentSeconds is 10; a draw of 4 sets timeToChangeView to
            // 14 and timeSpanToWalk to 4, and Update changes direction again once TotalSeconds
            // reaches 14.
            timeToChangeView = currentSeconds + RandomTime.Next(minTimeToCreateNewRandom,maxTimeToCreateNewRandom);
            timeSpanToWalk = timeToChangeView - currentSeconds;
            lastTimeChangedView = currentSeconds;
            FaceDirection oldDirection = viewDirection;
            // Next(0, 4) returns 0 to 3, so any of the four FaceDirection values can be drawn.
            FaceDirection newDirection = (FaceDirection)random.Next(0, 4);
            switch (newDirection)
            {
                case FaceDirection.Up:
                    if (!allow_WalkUp)
                    {
                        ForceAnotherWalkDirection(gameTime);
                    }
                    else
                    {
                        movement_Y = -0.5f;
                        viewDirection = newDirection;
                    }
                    break;
                case FaceDirection.Down:
                    if (!allow_WalkDown)
                    {
                        ForceAnotherWalkDirection(gameTime);
                    }
                    else
                    {
                        movement_Y = 0.5f;
                        viewDirection = newDirection;
                    }
                    break;
                case FaceDirection.Left:
                    if (!allow_WalkLeft)
                    {
                        // With left blocked, the NPC turns right if that is open; otherwise the
                        // general fallback can only choose up, down or no movement.
                        if (allow_WalkRight)
                        {
                            viewDirection = FaceDirection.Right;
                            movement_X = 0.5f;
                        }
                        else
                        {
                            ForceAnotherWalkDirection(gameTime);
                        }  
                    }
                    else
                    {
                        movement_X = -0.5f;
                        viewDirection = newDirection;
                    }
                    break;
                case FaceDirection.Right:
                    if (!allow_WalkRight)
                    {
                        // With right blocked, the NPC turns left if that is open; otherwise the
                        // fallback can only choose up, down or no movement.
                        if (allow_WalkLeft)
                        {
                            viewDirection = FaceDirection.Left;
                            movement_X = -0.5f;
                        }
                        else
                        {
                            ForceAnotherWalkDirection(gameTime);
                        } 
                    }
                    else
                    {
                        movement_X = 0.5f;
                        viewDirection = newDirection;
                    }
                    break;
                default:
                    break;
            }
        }

        private Vector2 GetDistanceForFireball()
        {
            switch (viewDirection)
            {
                case FaceDirection.Left:
                    return new Vector2(-15f, 0);
                case FaceDirection.Right:
                    return new Vector2(15f, 0);
                case FaceDirection.Up:
                    return new Vector2(0, -15f);
                case FaceDirection.Down:
                    return new Vector2(0, 15f);
                default:
                    return new Vector2(0, 0);
            }
        }

        public abstract void LoadContent(string spriteSet);
        public abstract Dialogue Load_Dial_SayHello();
        public abstract Dialogue Load_Dial_SayGoodBye();
        public abstract Dialogue Load_Dial_SayName();
        public abstract Dialogue Load_Dial_Player_SayName();

        /// <summary>
        /// Runs once per frame: quest promotion, physics and collisions, a timed direction change,
        /// and then the proximity check that decides waiting and name display for Draw and for the
        /// next physics step.
        /// </summary>
        public void Update(GameTime gameTime)
        {
            float timeElapsed = (float)gameTime.TotalGameTime.TotalSeconds;

            UpdateQuests();
            ApplyPhysics(gameTime);
            // This test sees WaitForPlayer as the previous Update left it, because the flag is
            // recomputed below.
            if (!StandStill && !WaitForPlayer)
            {
                if (timeElapsed>=timeToChangeView)
                {
                    SelectAnotherWalkDirection(gameTime);
                }
            }
            // compute distance between player and currentNPC
            Vector2 distance = Level.Player.Position - this.Position;

            // Within 50 pixels, while the player is not interacting with anyone, the NPC stops.
            // Within 70 pixels, or within 50 while the player is busy, its name shows. Farther
            // away, neither happens. While waiting inside 50 pixels, DisplayName keeps its earlier
            // value.
            if (distance.Length() < 50 && player.InteractingChar == null)
            {
                WaitForPlayer = true;
            }
            else if (distance.Length() < 70)
            {
                WaitForPlayer = false;
                DisplayName = true;
            }
            else
            {
                WaitForPlayer = false;
                DisplayName = false; 
            }

            // Zeroing movement lets drag in ApplyPhysics bring velocity down over the following
            // frames; velocity itself is not reset here.
            if (WaitForPlayer)
            {
                movement_X = 0;
                movement_Y = 0;
            }

            // IsTalking ends once the game clock passes TimeToDisplayDiaBox.
            if (IsTalking)
                if (TimeToDisplayDiaBox < gameTime.TotalGameTime)
                {
                    IsTalking = false;
                }
        }

        /// <summary>
        /// Only the first quest is promoted: if it is not Inactive and isReady is true, its state
        /// becomes Ready. Because Update calls this every frame, the state is set again on each
        /// frame while both conditions hold.
        /// </summary>
        public void UpdateQuests()
        {
            if (QuestsOfNPC.Count > 0)
            {
                if (QuestsOfNPC[0].state != QuestState.Inactive)
                    if (QuestsOfNPC[0].isReady == true)
                        QuestsOfNPC[0].state = QuestState.Ready;
            }
        }

        /// <summary>
        /// NPC collects a Item
        /// </summary>
        public void CollectItem()
        {

        }

        /// <summary>
        /// NPC receives a Gift from Player character
        /// </summary>
        /// <param name="i"></param>
        public void GiveItem(Item i,Player p)
        {
        }

        /// <summary>
        /// Rebuilds the shared DialogueMaster option list from scratch: the name question if it has
        /// not been asked yet, options for every quest according to its state, and the goodbye
        /// option last. Each player line comes from a fixed index in the quest's Dialogues_Player,
        /// so that list must hold every index used, up to 8 for GiftReady.
        /// </summary>
        public void CreateDialogueOptions()
        {
            DialogueMaster.DialogueOptions.Clear();

            if (!askedForName)
            {
                player.AddDialogueOption_WhoAreYou();
            }
            
            foreach (var q in QuestsOfNPC)
            {
                switch (q.state)
                {
                    // Index map: Ready uses 1 to ask for the task. Known adds 2 accept, 3 deny, 5
                    // come back later, then 4 need help unless askedForHelp is set. InProgress
                    // adds 4 (unless asked), 5 and 6 quit. GiftReady uses 8 to finish, and Failed
                    // reuses 6 to quit. Other states add nothing.
                    case QuestState.Ready:
                        DialogueOption doAnswer2_1 = new DialogueOption() { dialogue = q.Dialogues_Player[1], type = DialOption_Player.WhatsTheTask, quest = q };
                        DialogueMaster.AddDialogueOption(doAnswer2_1);
                        break;
                    case QuestState.Known:
                        DialogueOption doAnswer2_2 = new DialogueOption() { dialogue = q.Dialogues_Player[2], type = DialOption_Player.Accept, quest = q };
                        DialogueMaster.AddDialogueOption(doAnswer2_2);

                        DialogueOption doAnswer2_3 = new DialogueOption() { dialogue = q.Dialogues_Player[3], type = DialOption_Player.Denie, quest = q };
                        DialogueMaster.AddDialogueOption(doAnswer2_3);

                        DialogueOption doAnswer2_5 = new DialogueOption() { dialogue = q.Dialogues_Player[5], type = DialOption_Player.ComeBackLater, quest = q };
                        DialogueMaster.AddDialogueOption(doAnswer2_5);

                        if (q.askedForHelp == false)
                        {
                            DialogueOption doAnswer2_4 = new DialogueOption() { dialogue = q.Dialogues_Player[4], type = DialOption_Player.NeedHelp, quest = q };
                            DialogueMaster.AddDialogueOption(doAnswer2_4);
                        }
                        break;
                    case QuestState.InProgress:
                        if (q.askedForHelp == false)
                        {
                            DialogueOption doAnswer2_4 = new DialogueOption() { dialogue = q.Dialogues_Player[4], type = DialOption_Player.NeedHelp, quest = q };
                            DialogueMaster.AddDialogueOption(doAnswer2_4);
                        }

                        DialogueOption doAnswer3_5 = new DialogueOption() { dialogue = q.Dialogues_Player[5], type = DialOption_Player.ComeBackLater, quest = q };
                        DialogueMaster.AddDialogueOption(doAnswer3_5);

                        DialogueOption doAnswer2_6 = new DialogueOption() { dialogue = q.Dialogues_Player[6], type = DialOption_Player.QuitRunning, quest = q };
                        DialogueMaster.AddDialogueOption(doAnswer2_6);
                        break;
                    case QuestState.GiftReady:
                        DialogueOption doAnswer2_8 = new DialogueOption() { dialogue = q.Dialogues_Player[8], type = DialOption_Player.ReadyToFinish, quest = q };
                        DialogueMaster.AddDialogueOption(doAnswer2_8);
                        break;
                    case QuestState.Failed:
                        DialogueOption doAnswer2_11 = new DialogueOption() { dialogue = q.Dialogues_Player[6], type = DialOption_Player.QuitRunning, quest = q };
                        DialogueMaster.AddDialogueOption(doAnswer2_11);
                        break;
                    default:
                        break;
                }
                
            }

            
            // The end option carries no quest and is always the last entry.
            DialogueOption doEnd = new DialogueOption() { dialogue = player.Dial_SayGoodBye(), type = DialOption_Player.EndTalk };
            DialogueMaster.AddDialogueOption(doEnd);
        }

        /// <summary>
        /// Queues the name line without rebuilding options, so the options from the last rebuild
        /// stay on offer.
        /// </summary>
        public void SayName(GameTime time)
        {
            IsTalking = true;
            IsInteracting = true;
            DialogueMaster.AddDialogueToQue(Dial_Name);
        }

        /// <summary>
        /// Starts a conversation: marks the NPC as talking and interacting, queues the greeting,
        /// then builds the first option list.
        /// </summary>
        public void SayHello(GameTime time)
        {
            IsTalking = true;
            IsInteracting = true;
            DialogueMaster.AddDialogueToQue(Dial_Hello);
            CreateDialogueOptions();
        }

        /// <summary>
        /// Queues the farewell and leaves IsInteracting as it is.
        /// </summary>
        public void SayGoodBye(GameTime time)
        {
            IsTalking = true;
            DialogueMaster.AddDialogueToQue(Dial_Bye);
        }

        /// <summary>
        /// For each quest that asks for an item check and whose ItemToGet is in the player's
        /// inventory (InvContainsItemAt not -1), NeedsItemToBeReady takes precedence and sets
        /// isReady and Ready; otherwise NeedsItemToFinish sets GiftReady. Quests with neither flag
        /// are left untouched.
        /// </summary>
        public void CheckForQuestItems(Player player)
        {
            // Check if there are required items for quest pending
            foreach (var q in QuestsOfNPC)
            {
                if (q.shallCheckForItem)
                {
                    if (player.InvContainsItemAt(q.ItemToGet) != -1)
                    {
                        if (q.NeedsItemToBeReady)
                        {
                            q.isReady = true;
                            q.state = QuestState.Ready;
                        }
                        else if (q.NeedsItemToFinish)
                        {
                            q.state = QuestState.GiftReady;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// questIndex must be a valid index into QuestsOfNPC. Each Answer_ method queues the NPC
        /// line at a fixed Dialogues_NPC index: info 1, accept 2, deny 3, help 4, wait 5, quit 6,
        /// finish 7. Here the state is set to Known before options are rebuilt, so the accept and
        /// deny choices appear.
        /// </summary>
        public void Answer_InfoQuest(GameTime time,int questIndex)
        {
            QuestsOfNPC[questIndex].state = QuestState.Known;
            DialogueMaster.AddDialogueToQue(QuestsOfNPC[questIndex].Dialogues_NPC[1]);
            CreateDialogueOptions();
        }

        /// <summary>
        /// The quest state is not changed here; the rebuilt options reflect whatever state the
        /// quest already holds.
        /// </summary>
        public void Answer_AcceptQuest(GameTime time, int questIndex)
        {
            DialogueMaster.AddDialogueToQue(QuestsOfNPC[questIndex].Dialogues_NPC[2]);
            CreateDialogueOptions();
        }

        public void Answer_DenieQuest(GameTime time, int questIndex)
        {
            DialogueMaster.AddDialogueToQue(QuestsOfNPC[questIndex].Dialogues_NPC[3]);
            CreateDialogueOptions();
        }

        /// <summary>
        /// Let's NPC answer the wait-question with a last dialogue to push player away and sets that dialogue to the final
        /// dialogue.
        /// </summary>
        public void Answer_WaitQuest(GameTime time, int questIndex)
        {
            // The wait line is flagged as final before it is queued.
            Dialogue diaFinal = QuestsOfNPC[questIndex].Dialogues_NPC[5];
            diaFinal.isFinalDialogue = true;
            DialogueMaster.AddDialogueToQue(diaFinal);

            CreateDialogueOptions();
        }

        public void Answer_QuitRunningQuest(GameTime time, int questIndex)
        {
            DialogueMaster.AddDialogueToQue(QuestsOfNPC[questIndex].Dialogues_NPC[6]);
            CreateDialogueOptions();
        }

        public void Answer_HelpQuest(GameTime time, int questIndex)
        {
            DialogueMaster.AddDialogueToQue(QuestsOfNPC[questIndex].Dialogues_NPC[4]);
            CreateDialogueOptions();
        }

        public void Answer_FinishQuest(GameTime time,Player player, int questIndex)
        {
            DialogueMaster.AddDialogueToQue(QuestsOfNPC[questIndex].Dialogues_NPC[7]);
            // IsDone runs before the rebuild, so the options reflect the quest's state after
            // finishing.
            QuestsOfNPC[questIndex].IsDone(player);
            
            CreateDialogueOptions();
        }

        public void Answer_Bye(GameTime time)
        {
            SayGoodBye(time);
        }

        /// <summary>
        /// Updates the frame according to the last updated animation.
        /// Draws the animation of the npc and its name above the NPC.
        /// </summary>
        /// <param name="gameTime"></param>
        /// <param name="spriteBatch"></param>
        public void Draw(GameTime gameTime, SpriteBatch spriteBatch)
        {
            // Walk animations play only while the player is alive, the level has not been exited,
            // time remains, and the NPC is neither waiting nor standing still; otherwise the idle
            // animation plays. Facing right reuses the left-walking sheet flipped horizontally.
            SpriteEffects spriteEffect = SpriteEffects.None;
            if (Level.Player.IsAlive && !Level.ReachedExit && Level.TimeRemaining != TimeSpan.Zero && waitTime <= 0 && !WaitForPlayer && !StandStill)
            {
                spriteEffect = SpriteEffects.None;
                switch (viewDirection)
                {
                    case FaceDirection.Right:
                        spriteEffect = SpriteEffects.FlipHorizontally;
                        sprite.PlayAnimation(walk_Animation);
                        break;
                    case FaceDirection.Left:
                        sprite.PlayAnimation(walk_Animation);
                        break;
                    case FaceDirection.Up:
                        sprite.PlayAnimation(walk_upAnimation);
                        break;
                    case FaceDirection.Down:
                        sprite.PlayAnimation(walk_downAnimation);
                        break;
                    default:
                        break;
                }
            }
            else
            {
                sprite.PlayAnimation(idleAnimation);
            }

            if (Global.ShowDebugInformation)
            {
                // Debug overlay: the player's rectangle texture, drawn in red at the top-left of
                // this NPC's collision box.
                spriteBatch.Draw(player.recTex_Player, BoundingRectanglePosition(), null, Color.Red, 0f, new Vector2(0, 0), 1.0f, SpriteEffects.None, 0.2f);
            }

            // Drawing the interacting character
            if (sprite.Animation != null)
            {
                sprite.Draw(gameTime, spriteBatch, Position, spriteEffect);

                // The name is centred on Position.X using its measured width and placed 1.05
                // texture heights above Position; for example, a 40-pixel-wide name at X=100
                // starts at X=80.
                float nameLength = Global.debugFont.MeasureString(Name).X;
                Vector2 namePrint = new Vector2(Position.X - nameLength / 2, Position.Y - (sprite.Animation.Texture.Height * 1.05f));
                if (DisplayName)
                {
                    spriteBatch.DrawString(Global.debugFont, Name, namePrint, Color.Red);
                }
            }
        }
    }

    class Girl : NPC
    {
        /// <summary>
        /// Level must be assigned before LoadContent, which loads textures and sounds through
        /// Level.Content; the quest is added after loading.
        /// </summary>
        public Girl(Level level,Player _player, Vector2 position, string spriteSet, string name)
        {
            this.Level = level;
            Position = position;
            Name = name;
            player = _player;
            typeNPC = KindOfNPC.Girl;
            
            // Standing still keeps this NPC out of the timed random walk and on the idle
            // animation.
            StandStill = true;

            // make individual view movement
            RandomSeed = 123;

            LoadContent(spriteSet);
            QuestsOfNPC.Add(new Quest_Leave_Island(0, level.Content, true));
        }
        
        public override Dialogue Load_Dial_SayName()
        {
            Dialogue D = new Dialogue()
            {
                sender = this,
                Sound = Level.Content.Load<SoundEffect>("Sounds/dia/girl/sayName"),
                Text = "Ich bin das Maedchen.",
            };
            return D;
        }
        /// <summary>
        /// Marked as the first talk, just as each farewell is marked final.
        /// </summary>
        public override Dialogue Load_Dial_SayHello()
        {
            Dialogue D = new Dialogue()
            
            {
                IsFirstTalk = true,
                sender = this,
                Sound = Level.Content.Load<SoundEffect>("Sounds/dia/girl/hello"),
                Text = "Hallo!",
                
            };

            return D;
            
        }
        public override Dialogue Load_Dial_SayGoodBye()
        {
            Dialogue D = new Dialogue()
            {
                isFinalDialogue = true,
                sender = this,
                Sound = Level.Content.Load<SoundEffect>("Sounds/dia/girl/bye"),
                Text = "Auf Wiedersehen.",
            };
            return D;
        }
        /// <summary>
        /// Unlike the NPC's own lines, this one has no sender.
        /// </summary>
        public override Dialogue Load_Dial_Player_SayName()
        {
            Dialogue D = new Dialogue()
            {
                Sound = Level.Content.Load<SoundEffect>("Sounds/dia/girl/player_hello"),
               Text = "Hey!",
               
            };
            return D;
        }
      
        // Literal automatic presets of NPC
        public override void LoadContent(string spriteSet)
        {
            // The spriteSet argument is overwritten, so this NPC always loads from its fixed
            // folder.
            spriteSet = "Sprites/NPC/Girl//";
            idleAnimation = new Animation(Level.Content.Load<Texture2D>(spriteSet + "standing"), 0.1f, true);
            walk_Animation = new Animation(Level.Content.Load<Texture2D>(spriteSet + "walk_left"),0.1f, true);
            walk_upAnimation = new Animation(Level.Content.Load<Texture2D>(spriteSet + "walk_up"), 0.1f, true);
            walk_downAnimation = new Animation(Level.Content.Load<Texture2D>(spriteSet + "walk_down"), 0.1f, true);

            // The four dialogue fields are filled here, so they are ready once the constructor
            // returns.
            Dial_Bye = Load_Dial_SayGoodBye();
            Dial_Hello = Load_Dial_SayHello();
            Dial_Name = Load_Dial_SayName();
            Dial_Player_Hello = Load_Dial_Player_SayName();

            sprite.PlayAnimation(idleAnimation);
        }
    }

    class Wizard : NPC
    {
        /// <summary>
        /// Same setup order as Girl, with its own seed, content folder and quest; Level is set
        /// first for LoadContent.
        /// </summary>
        public Wizard(Level level,Player _player, Vector2 position, string spriteSet, string name)
        {
            this.Level = level;
            Position = position;
            Name = name;
            player = _player;
            typeNPC = KindOfNPC.Wizard;
            StandStill = true;
            RandomSeed = 50;
            LoadContent(spriteSet);
            QuestsOfNPC.Add(new Quest_Beer_For_Wizard(0, level.Content, true));
        }

        public override Dialogue Load_Dial_SayName()
        {
            Dialogue D = new Dialogue()
            {
                sender = this,
                Sound = Level.Content.Load<SoundEffect>("Sounds/dia/wizard/sayName"),
                Text = "Ich bin der Zauberer.",
            };
            return D;
        }
        public override Dialogue Load_Dial_SayHello()
        {
            Dialogue D = new Dialogue()
            {
                IsFirstTalk = true,
                sender = this,
                Sound = Level.Content.Load<SoundEffect>("Sounds/dia/wizard/hello"),
                Text = "Ich begruesse dich!",
            };
            return D;
        }
        public override Dialogue Load_Dial_SayGoodBye()
        {
            Dialogue D = new Dialogue()
            {
                isFinalDialogue = true,
                sender = this,
                Sound = Level.Content.Load<SoundEffect>("Sounds/dia/wizard/bye"),
                Text = "Wir sehen uns!",
            };
            return D;
        }
        public override Dialogue Load_Dial_Player_SayName()
        {
            Dialogue D = new Dialogue()
            {
                Sound = Level.Content.Load<SoundEffect>("Sounds/dia/wizard/player_hello"),
                Text = "Was liegt an?",
            };
            return D;
        }
      
        // Literal automatic presets of NPC
        public override void LoadContent(string spriteSet)
        {
            spriteSet = "Sprites/NPC/Wizard//";
            idleAnimation = new Animation(Level.Content.Load<Texture2D>(spriteSet + "standing"), 0.1f, true);
            walk_Animation = new Animation(Level.Content.Load<Texture2D>(spriteSet + "walk_left"), 0.1f, true);
            walk_upAnimation = new Animation(Level.Content.Load<Texture2D>(spriteSet + "walk_up"), 0.1f, true);
            walk_downAnimation = new Animation(Level.Content.Load<Texture2D>(spriteSet + "walk_down"), 0.1f, true);

            Dial_Bye = Load_Dial_SayGoodBye();
            Dial_Hello = Load_Dial_SayHello();
            Dial_Name = Load_Dial_SayName();
            Dial_Player_Hello = Load_Dial_Player_SayName();

            sprite.PlayAnimation(idleAnimation);
            // Set after loading, so the Wizard starts facing down rather than the default Left.
            viewDirection = FaceDirection.Down;
        }
    }

    class Teacher : NPC
    {
        /// <summary>
        /// The Teacher walks, so Update picks directions for it. RandomSeed is never set and stays
        /// 0, and with no quest its options are only the name question and goodbye.
        /// </summary>
        public Teacher(Level level, Player _player, Vector2 position, string spriteSet, string name)
        {
            this.Level = level;
            Position = position;
            Name = name;
            player = _player;
            typeNPC = KindOfNPC.Teacher;
            StandStill = false;

            LoadContent(spriteSet);
        }

        public override Dialogue Load_Dial_SayName()
        {
            Dialogue D = new Dialogue()
            {
                sender = this,
                Sound = Level.Content.Load<SoundEffect>("Sounds/dia/teacher/sayName"),
                Text = "Ich bin der Lehrer.",
            };
            return D;
        }
        public override Dialogue Load_Dial_SayHello()
        {
            Dialogue D = new Dialogue()
            {
                IsFirstTalk = true,
                sender = this,
                Sound = Level.Content.Load<SoundEffect>("Sounds/dia/teacher/hello"),
                Text = "Sei gegruesst!",
            };
            return D;
        }
        public override Dialogue Load_Dial_SayGoodBye()
        {
            Dialogue D = new Dialogue()
            {
                isFinalDialogue = true,
                sender = this,
                Sound = Level.Content.Load<SoundEffect>("Sounds/dia/teacher/bye"),
                Text = "Ich verabschiede mich.",
            };
            return D;
        }
        public override Dialogue Load_Dial_Player_SayName()
        {
            Dialogue D = new Dialogue()
            {
                Sound = Level.Content.Load<SoundEffect>("Sounds/dia/teacher/player_hello"),
                Text = "Warte mal!",
            };
            return D;
        }
      
        // Literal automatic presets of NPC
        public override void LoadContent(string spriteSet)
        {
            // The Teacher's sheets are named left, up and down rather than using the walk_ prefix.
            spriteSet = "Sprites/NPC/Teacher//";
            idleAnimation = new Animation(Level.Content.Load<Texture2D>(spriteSet + "standing"), 0.1f, true);
            walk_Animation = new Animation(Level.Content.Load<Texture2D>(spriteSet + "left"), 0.1f, true);
            walk_upAnimation = new Animation(Level.Content.Load<Texture2D>(spriteSet + "up"), 0.1f, true);
            walk_downAnimation = new Animation(Level.Content.Load<Texture2D>(spriteSet + "down"), 0.1f, true);

            Dial_Bye = Load_Dial_SayGoodBye();
            Dial_Hello = Load_Dial_SayHello();
            Dial_Name = Load_Dial_SayName();
            Dial_Player_Hello = Load_Dial_Player_SayName();

            sprite.PlayAnimation(idleAnimation);
        }
    }
}
