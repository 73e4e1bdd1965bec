using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Input.Touch;
#if !WINDOWS
using Microsoft.Xna.Framework.Media;
#endif
using System.IO;
using System.Diagnostics;

namespace RolePlaying
{
    /// <summary>
    /// This is the main type for your game
    /// </summary>
    public class PlatformerGame : Microsoft.Xna.Framework.Game
    {
        public GraphicsDeviceManager graphics;
        SpriteBatch backBatch;
        SpriteBatch playerBatch;
        SpriteBatch hideBatch;
        SpriteBatch hudBatch;
        public string versionString = "GeraWorld preRelease 0.1.4 - 09 MRZ 2021";

        // we just need a separate matrix to transform our scaling.
        // we can pass this separately to our sprite batch using the transformMatrix
        Matrix globalTransformation;

        // track the backbuffer dimensions so we know when they change outside of Draw
        int backbufferWidth, backbufferHeight;
        Camera _camera;

        public Vector2 mousePos;
        Vector2 baseScreenSize = new Vector2(1920, 1080);
        public Vector2 mapSize;

        Texture2D winOverlay;
        Texture2D loseOverlay;
        Texture2D diedOverlay;
        Texture2D inventoryOverlay;
        Texture2D questFrame;
        public string questText = "Das ist ein Questtext. Lorem epsum! ABC 1234!";
        Texture2D itemFrame;
        public Vector2 nullVector = new Vector2(0, 0);
        public Vector2 statusPosition = new Vector2(0, 0);

        Texture2D heartIcon;

        Texture2D heart_red_tex;
        Texture2D heart_green_tex;
        Texture2D heart_grey_tex;
        Texture2D heart_lila_tex;

        Texture2D HUD_overlay;

        Texture2D cursorTex;
        
        // Meta-level game state.
        int levelIndex = -1;

        Level level;
        bool wasContinuePressed;
        public bool DisplayFinalMessage = false;

        // We store our input states so that we only poll once per frame, 
        // then we use the same input state wherever needed
        private GamePadState gamePadState;
        private KeyboardState keyboardState;
        private TouchCollection touchState;
        private AccelerometerState accelerometerState;

        private VirtualGamePad virtualGamePad;

        int numberOfLevels;

        private bool invIsDisplayed;
        //boolean to handle whether the inventory is to be displayed or not
        public bool shallDisplayInventory { get => invIsDisplayed; set => invIsDisplayed = value; }



        private static readonly TimeSpan WarningTime = TimeSpan.FromSeconds(30.0);

        public PlatformerGame()
        {
            graphics = new GraphicsDeviceManager(this);

            graphics.PreferredBackBufferWidth = 800;
            graphics.PreferredBackBufferHeight = 480;


            Content.RootDirectory = "Content";

            graphics.SupportedOrientations = DisplayOrientation.LandscapeLeft | DisplayOrientation.LandscapeRight;
        }

        /// <summary>
        /// Allows the game to perform any initialization it needs to before starting to run.
        /// This is where it can query for any required services and load content.
        /// </summary>
        
        protected override void Initialize()
        {

            if (System.IO.File.Exists("4k.txt"))
            {
                baseScreenSize = new Vector2(3840, 2160);
            }
            else
            {
                baseScreenSize = new Vector2(1920, 1080);
            }

            IsMouseVisible = true;

#if (!SILVERLIGHT)
            base.Initialize();
#endif

            Accelerometer.Initialize();

            // Start game variables

            this.graphics.IsFullScreen = true;
            this.graphics.ApplyChanges();
            Global.screenHeight = (int)this.baseScreenSize.Y;
            Global.screenWidth = (int)this.baseScreenSize.X;

        }


        /// <summary>
        /// LoadContent will be called once per game and is the place to load
        /// all of your content.
        /// </summary>
        protected override void LoadContent()
        {
            //Render HUD for Score, Health, Mana, ...
            backBatch = new SpriteBatch(GraphicsDevice);
            hudBatch = new SpriteBatch(GraphicsDevice);
            playerBatch = new SpriteBatch(GraphicsDevice);
            hideBatch = new SpriteBatch(GraphicsDevice);

            Global.hudFont = Content.Load<SpriteFont>("Fonts/Hud");
            Global.debugFont = Content.Load<SpriteFont>("Fonts/debug");
            Global.endFont = Content.Load<SpriteFont>("Fonts/ende");

            //Load Cursor
            this.cursorTex = Content.Load<Texture2D>("Overlays/cursor");


            // Load overlay textures.
            winOverlay = Content.Load<Texture2D>("Overlays/you_win");
            loseOverlay = Content.Load<Texture2D>("Overlays/you_lose");
            diedOverlay = Content.Load<Texture2D>("Overlays/you_died");
            inventoryOverlay = Content.Load<Texture2D>("Overlays/new_inventory");
            questFrame = Content.Load<Texture2D>("Quests/questFrame");
            itemFrame = Content.Load<Texture2D>("Overlays/item_frage");

            //load Icons
            heartIcon = Content.Load<Texture2D>("Sprites/HUD/heart_grey");
            heart_red_tex = Content.Load<Texture2D>("Tiles/HUD/heart_tex");
            heart_green_tex = Content.Load<Texture2D>("Tiles/HUD/heart_poison");
            heart_grey_tex = Content.Load<Texture2D>("Tiles/HUD/heart_grey");
            heart_lila_tex = Content.Load<Texture2D>("Tiles/HUD/mana_heart");

            //Load Sounds
            Global.Sound_AddHeal = Content.Load<SoundEffect>("Sounds/sfx/heal_add");
            Global.Sound_AddMana = Content.Load<SoundEffect>("Sounds/sfx/mana_add");
            Global.Sound_LevelFinished = Content.Load<SoundEffect>("Sounds/sfx/level_done");

            // Load HUD overlay
            HUD_overlay = Content.Load<Texture2D>("Tiles/HUD/hud_health");

            ScalePresentationArea();
            virtualGamePad = new VirtualGamePad(baseScreenSize, globalTransformation, Content.Load<Texture2D>("Sprites/VirtualControlArrow"));

            Technicals.GetLevels();

            _camera = new Camera(graphics.GraphicsDevice.Viewport) {Zoom = 1.5f };

            LoadNextLevel();

        }

        //Handling for the scaling of the screen

        public void ScalePresentationArea()
        {
            //Work out how much we need to scale our graphics to fill the screen
            backbufferWidth = GraphicsDevice.PresentationParameters.BackBufferWidth;
            backbufferHeight = GraphicsDevice.PresentationParameters.BackBufferHeight;

            float horScaling = backbufferWidth / baseScreenSize.X;
            float verScaling = backbufferHeight / baseScreenSize.Y;
            Vector3 screenScalingFactor = new Vector3(horScaling, verScaling, 1);
            globalTransformation = Matrix.CreateScale(screenScalingFactor);
            System.Diagnostics.Debug.WriteLine("Screen Size - Width[" + GraphicsDevice.PresentationParameters.BackBufferWidth + "] Height [" + GraphicsDevice.PresentationParameters.BackBufferHeight + "]");
        }

        /// <summary>
        /// Allows the game to run logic such as updating the world,
        /// checking for collisions, gathering input, and playing audio.
        /// </summary>
        /// <param name="gameTime">Provides a snapshot of timing values.</param>
        /// 
        protected override void Update(GameTime gameTime)
        {
            var mouseState = Mouse.GetState();
            mousePos = new Vector2(mouseState.X, mouseState.Y);
            // Check for bounce.
            if (backbufferHeight != GraphicsDevice.PresentationParameters.BackBufferHeight || (backbufferWidth !=
                GraphicsDevice.PresentationParameters.BackBufferWidth))
            {
                this.ScalePresentationArea();
            }



            // Handle polling for our input and handling high-level input
            HandleInput(gameTime);

            // update our level, passing down the GameTime along with all of our input states
            level.Update(gameTime, keyboardState, gamePadState, accelerometerState,
                         Window.CurrentOrientation);

            if (level.Player.Velocity != Vector2.Zero) virtualGamePad.NotifyPlayerIsMoving();

            _camera.UpdateCamera(graphics.GraphicsDevice.Viewport, level.Player);

            base.Update(gameTime);
            
            DialogueMaster.Update(gameTime, this.level.Player);
            
        }

        private void HandleInput(GameTime gameTime)
        {
            // get all of our input states
            keyboardState = Keyboard.GetState();
            touchState = TouchPanel.GetState();
            gamePadState = virtualGamePad.GetState(touchState, GamePad.GetState(PlayerIndex.One));
            accelerometerState = Accelerometer.GetState();

            bool continuePressed =
                keyboardState.IsKeyDown(Keys.Space) ||
                gamePadState.IsButtonDown(Buttons.A) ||
                touchState.AnyTouch();


            if (keyboardState.IsKeyDown(Keys.K))
            {
                DevOnly.kPressed = true;
            }

            if (DevOnly.kPressed)
            {
                if (keyboardState.IsKeyUp(Keys.K))
                {
                    DevOnly.kPressed = false;
                    DevOnly.testLayer += 0.1f;
                }
            }
            
            
            if (keyboardState.IsKeyDown(Keys.G))
            {
                DevOnly.gPressed = true;
            }
            if (DevOnly.gPressed)
            {
                if (keyboardState.IsKeyUp(Keys.G))
                {
                    DevOnly.gPressed = false;
                    DevOnly.testLayer -= 0.1f;
                }
            }

            // Perform the appropriate action to advance the game and
            // to get the player back to playing.
            if (!wasContinuePressed && continuePressed)
            {
                if (!level.Player.IsAlive)
                {
                    level.StartNewLife();
                }
                else if (level.ReachedExit)
                {
                    LoadNextLevel();
                }

            }

            wasContinuePressed = continuePressed;

            // Update the VirtualGamePad.
            virtualGamePad.Update(gameTime);
        }



        /// <summary>
        /// Loads the next level
        /// </summary>

        private void LoadNextLevel()
        {
            // move to the next level
            levelIndex++;

            // The last level stays loaded behind the final message, since Update and Draw keep
            // using it; only a level that is replaced is disposed.
            if (levelIndex >= Global.levelNames.Count)
            {
                DisplayFinalMessage = true;
            }
            else
            {
                if (level != null)
                    level.Dispose();

                var path = string.Format("Content/Levels/{0}", Global.levelNames[levelIndex]);

                using System.IO.Stream heightStream = TitleContainer.OpenStream(path + "/height.ldf");
                using (Stream tileStream = TitleContainer.OpenStream(path + "/tiles.ldf"))
                {
                    level = new Level(Services, tileStream, heightStream, Global.levelNames[levelIndex], levelIndex, this._camera);
                }



                Global.currentLevel = this.level;
            }
        }

        private void ReloadCurrentLevel()
        {
            --levelIndex;
            LoadNextLevel();
        }

        protected override void Draw(GameTime gameTime)
        {
            graphics.GraphicsDevice.Clear(Color.Black);

            backBatch.Begin(SpriteSortMode.FrontToBack, null, null, null,
                 null, null, _camera.Transform);


            level.DrawBackGroundAndGroundTexture(gameTime, backBatch);
            DrawScreen();

            backBatch.End();

            playerBatch.Begin(SpriteSortMode.BackToFront, null, null, null,
                null, null, _camera.Transform);

            level.DrawPlayer(gameTime, playerBatch);
            level.DrawLowerObjects(gameTime, playerBatch);



            playerBatch.End();

            hideBatch.Begin(SpriteSortMode.FrontToBack, null, null, null,
                null, null, _camera.Transform);

            level.DrawHideTexture(gameTime, hideBatch);

            hideBatch.End();

            hudBatch.Begin(transformMatrix: globalTransformation);

            DrawHud(gameTime);

            hudBatch.End();

            base.Draw(gameTime);
        }

        private void DrawScreen()
        {
            // Draw game state.
            Texture2D status = null;

            if (level.TimeRemaining == TimeSpan.Zero)
            {
                if (level.ReachedExit)
                {
                    status = winOverlay;
                }
                else
                {
                    status = loseOverlay;
                }
            }
            else if (!level.Player.IsAlive)
            {
                status = diedOverlay;
            }

            if (status != null)
            {
                if (statusPosition == nullVector)
                {

                    Vector2 statusSize = new Vector2(status.Width, status.Height);

                    statusPosition = level.Player.Position - statusSize / 2;
                    statusPosition.Y = statusPosition.Y + 120;
                }

                // Draw status message.

                backBatch.Draw(status, this.statusPosition, Color.White);
            }
            else if (status == null && statusPosition != nullVector)
            {
                statusPosition = nullVector;
            }
        }

        private void DrawHud(GameTime gameTime)
        {

            base.IsMouseVisible = false;

            Vector2 screenMiddle = new Vector2(this.baseScreenSize.X / 2, this.baseScreenSize.Y / 2);
            Vector2 zoomVector = new Vector2(this._camera.Transform.M11, this._camera.Transform.M12);

            DrawHealthPoints(level.Player);
            DrawManaPoints(level.Player);
            float questTextWidth = Global.hudFont.MeasureString(questText).X;
            float lineHeight = Global.hudFont.MeasureString(versionString).Y;

            if (Global.ShowDebugInformation)
            {
                DrawShadowedString(Global.debugFont, versionString, zoomVector + new Vector2(0, lineHeight * 1), Color.Yellow);
                DrawShadowedString(Global.debugFont, "Raw pos: " + (int)level.Player.Position.X / 64 + " Y: " + (int)level.Player.Position.Y / 64, zoomVector + new Vector2(0, lineHeight * 2), Color.Yellow);


                DrawShadowedString(Global.debugFont, "Zoom: " + this._camera.Zoom.ToString(), zoomVector + new Vector2(0, lineHeight * 3), Color.Yellow);

                DrawShadowedString(Global.debugFont, "CamPos: X:" + this._camera.Position.X + " Y: " + this._camera.Position.Y, zoomVector + new Vector2(0, lineHeight * 4), Color.Yellow);
                DrawShadowedString(Global.debugFont, "Level: " + this.level.lvlInfo.displayString, zoomVector + new Vector2(0, lineHeight * 5), Color.Yellow);
                DrawShadowedString(Global.debugFont, "ShallInteract: " + this.level.Player.ShallInteract, zoomVector + new Vector2(0, lineHeight * 6), Color.Orange);
                DrawShadowedString(Global.debugFont, "CanInteract: " + this.level.Player.CanInteract, zoomVector + new Vector2(0, lineHeight * 7), Color.Orange);
                DrawShadowedString(Global.debugFont, "IsInteract: " + this.level.Player.IsInteract, zoomVector + new Vector2(0, lineHeight * 8), Color.Orange);
                DrawShadowedString(Global.debugFont, "TotalGameTime: " + gameTime.TotalGameTime, zoomVector + new Vector2(0, lineHeight * 9), Color.SkyBlue);
                DrawShadowedString(Global.debugFont, "ElapsedGameTime: " + gameTime.ElapsedGameTime, zoomVector + new Vector2(0, lineHeight * 10), Color.SkyBlue);
                DrawShadowedString(Global.debugFont, "Inventory X: " + InventoryMaster.Frame_X, zoomVector + new Vector2(0, lineHeight * 11), Color.Green);
                DrawShadowedString(Global.debugFont, "Inventory Y: " + InventoryMaster.Frame_Y, zoomVector + new Vector2(0, lineHeight * 12), Color.Green);
                DrawShadowedString(Global.debugFont, "Inventory Index: " + InventoryMaster.FrameIndex(), zoomVector + new Vector2(0, lineHeight * 13), Color.Green);
                DrawShadowedString(Global.debugFont, "Height Index: " + this.level.Player.GroundLevel.ToString(), zoomVector + new Vector2(0, lineHeight * 14), Color.Wheat);
                DrawShadowedString(Global.debugFont, "Allow Down: " + this.level.charactersInlevel[0].allow_WalkDown, zoomVector + new Vector2(0, lineHeight * 15), Color.Wheat);
                DrawShadowedString(Global.debugFont, "Allow Up: " + this.level.charactersInlevel[0].allow_WalkUp, zoomVector + new Vector2(0, lineHeight * 16), Color.Wheat);
                DrawShadowedString(Global.debugFont, "Allow Right: " + this.level.charactersInlevel[0].allow_WalkRight, zoomVector + new Vector2(0, lineHeight * 17), Color.Wheat);
                DrawShadowedString(Global.debugFont, "Allow Left: " + this.level.charactersInlevel[0].allow_WalkLeft, zoomVector + new Vector2(0, lineHeight * 18), Color.Wheat);
                DrawShadowedString(Global.debugFont, "Time to walk: " + this.level.charactersInlevel[0].timeSpanToWalk, zoomVector + new Vector2(0, lineHeight * 19), Color.Wheat);
                DrawShadowedString(Global.debugFont, "Distance To Tile: " + this.level.charactersInlevel[0].distanceNPCTile, zoomVector + new Vector2(0, lineHeight * 20), Color.Wheat);
            }

            Vector2 dialogBoxPosition = new Vector2(screenMiddle.X, screenMiddle.Y - baseScreenSize.Y / 2.2f);
            Vector2 selectionBoxPosition = new Vector2(screenMiddle.X, screenMiddle.Y + (baseScreenSize.Y ) / 3);
            
            // Print text for interaction with NPC

            if (level.Player.IsInteract && level.Player.InteractingObject == null)
            {
                if(DialogueMaster.ShowSelectionBox)
                {
                    hudBatch.Draw(questFrame, selectionBoxPosition - new Vector2(questFrame.Width / 2, 0), Color.Yellow);
                    selectionBoxPosition = selectionBoxPosition - new Vector2(questTextWidth / 2, 0);
                    int i = 0;
                    foreach (DialogueOption diaOption in DialogueMaster.DialogueOptions)
                    {
                        Color optionColor = Color.Wheat;
                        if (i == DialogueMaster.DiaOptionSelectionIndex)
                        {
                            optionColor = Color.Crimson;
                        }
                        DrawShadowedString(Global.hudFont, diaOption.dialogue.Text, selectionBoxPosition + new Vector2(5, i * lineHeight + 5), optionColor);
                        i++;
                    }

                }
            }

            if (DialogueMaster.ShowDialogueBox)
            {
                hudBatch.Draw(questFrame, dialogBoxPosition - new Vector2(questFrame.Width / 2, 0), Color.White);
                dialogBoxPosition = dialogBoxPosition - new Vector2(questTextWidth / 2, 0);
                DrawShadowedString(Global.hudFont, DialogueMaster.DialogueTextToDisplay, dialogBoxPosition + new Vector2(5, lineHeight + 5), Color.Wheat);

            }

            if (DisplayFinalMessage)
            {
                DrawShadowedString(Global.endFont, "Danke fuers Spielen! --> ALT + F4 :)", this.baseScreenSize / 2, Color.Red);
            }


            foreach (NPC character in this.level.charactersInlevel)
            {
                if (character.WaitForPlayer)
                {
                    DialogueMaster.ShowDialogueBox = true;
                }
            }

            if (level.Player.InventoryIsOpen)
            {
                Vector2 itemScale = new Vector2(1.5F, 1.5F);
                Vector2 itemTextureScale = new Vector2(3, 3);
                Vector2 invOverlaySize = new Vector2(inventoryOverlay.Width, inventoryOverlay.Height);
                float invOverlayY = screenMiddle.Y - baseScreenSize.Y / 2 + invOverlaySize.Y;
                float leftInvOverlayX = screenMiddle.X - baseScreenSize.X / 5;
                float rightInvOverlayX = screenMiddle.X + baseScreenSize.X / 5;
                
                Vector2 leftInvOverlayPos = new Vector2(leftInvOverlayX, invOverlayY) - invOverlaySize / 2;
                Vector2 rightInvOverlayPos = new Vector2(rightInvOverlayX, invOverlayY) - invOverlaySize / 2;

                Vector2 leftFramePosition = leftInvOverlayPos - new Vector2(questTextWidth / 2, 0) + new Vector2(320, 25) * itemScale;
                Vector2 leftOverlayText = leftInvOverlayPos + new Vector2(199, 823);

                hudBatch.Draw(inventoryOverlay, leftInvOverlayPos, null, Color.White, 0f, new Vector2(0, 0), itemScale, SpriteEffects.None, 0f);
                DrawShadowedString(Global.endFont, "Spieler", leftFramePosition, Color.Red);

                for (int i = 0; i <= level.Player.ItemsInInvCount() - 1; i++)
                {
                    Vector2 posLeftItem = leftInvOverlayPos + Global.InventoryPositions_Self[i] * itemScale;
                    hudBatch.Draw(level.Player.Inventory[i].texture, posLeftItem, null, Color.White, 0f, new Vector2(0, 0), itemTextureScale, SpriteEffects.None, 0f);
                    DrawShadowedString(Global.endFont, level.Player.Inventory[i].Count.ToString(), posLeftItem, Color.Red);
                }

                if (InventoryMaster.DisplaySecondInventory)
                {
                    Vector2 rightFramePosition = rightInvOverlayPos - new Vector2(questTextWidth / 2, 0) + new Vector2(320, 25) * itemScale;
                    hudBatch.Draw(inventoryOverlay, rightInvOverlayPos, null, Color.White, 0f, new Vector2(0, 0), itemScale, SpriteEffects.None, 0f);
                    DrawShadowedString(Global.endFont, "Kiste", rightFramePosition, Color.Red);
                    for (int i = 0; i <= InventoryMaster.SecondInventory.Count - 1; i++)
                    {
                        Vector2 posRightItem = rightInvOverlayPos + Global.InventoryPositions_Self[i] * itemScale;
                        hudBatch.Draw(InventoryMaster.SecondInventory[i].texture, posRightItem, null, Color.White, 0f, new Vector2(0, 0), itemTextureScale, SpriteEffects.None, 0f);
                    }
                }
                Vector2 frameDrawPosition;

                if (!InventoryMaster.FrameOnSecondInventory)
                {
                    frameDrawPosition = leftInvOverlayPos + InventoryMaster.FramePosition() * itemScale - new Vector2(6, 4);
                }
                else
                {
                    frameDrawPosition = rightInvOverlayPos + InventoryMaster.FramePosition() * itemScale - new Vector2(6, 4);
                }
                hudBatch.Draw(itemFrame, frameDrawPosition, null, Color.BlueViolet, 0f, new Vector2(0, 0), itemScale, SpriteEffects.None, 0f);
                
                List<Item> frameInventory = InventoryMaster.FrameOnSecondInventory ? InventoryMaster.SecondInventory : level.Player.Inventory;
                if(InventoryMaster.FrameIndex()-1 < frameInventory.Count)
                {
                    DrawShadowedString(Global.endFont, frameInventory[InventoryMaster.FrameIndex() - 1].Name, leftOverlayText, Color.Red);
                }
                
            }

            // Draw touch joystick
            if (this.touchState.IsConnected) virtualGamePad.Draw(hudBatch);
        }

        private void DrawHealthPoints(Player player)
        {
            Vector2 startPosition = new Vector2(baseScreenSize.X - 600, 0);
            Vector2 heartPosition = new Vector2(20, 35);
            Vector2 distToNextHeart = new Vector2(52, 0);

            // Drawing the Overlay and the Icons

            hudBatch.Draw(HUD_overlay, startPosition, null, Color.White, 0f, new Vector2(0, 0), 1f, SpriteEffects.None, 0.2f);

            Texture2D heart;

            if (player.IsPoisoned)
            {
                heart = heart_green_tex;
            }
            else
            {
                heart = heart_red_tex;
            }


            int index = 0;
            for (int healthpoints = 0; healthpoints <= 90; healthpoints += 10)
            {
                Vector2 position = startPosition + heartPosition + distToNextHeart * index;
                if (player.HP > healthpoints)
                {
                    if (player.HP < healthpoints + 10)
                    {
                        // Drawing an unfilled Icon first, so that the item is only partially colored in.
                        hudBatch.Draw(this.heart_grey_tex, position, null, Color.White, 0f, new Vector2(0, 0), 1f, SpriteEffects.None, 0.2f);
                        hudBatch.Draw(heart, position + new Vector2(11, 11), null, Color.White, 0f, new Vector2(0, 0), 0.5f, SpriteEffects.None, 0.2f);
                    }
                    else hudBatch.Draw(heart, position, null, Color.White, 0f, new Vector2(0, 0), 1f, SpriteEffects.None, 0.2f);

                }
                else
                {
                    if (player.HP <= healthpoints) hudBatch.Draw(this.heart_grey_tex, position, null, Color.White, 0f, new Vector2(0, 0), 1f, SpriteEffects.None, 0.2f);
                }
                index++;
            }

        }

        private void DrawManaPoints(Player player)
        {
            Vector2 startPosition = new Vector2(baseScreenSize.X - 600, 0);
            Vector2 heartPosition = new Vector2(20, 93);
            Vector2 distToNextHeart = new Vector2(52, 0);

            int index = 0;
            for (int manapoints = 0; manapoints <= 90; manapoints += 10)
            {
                Vector2 position = startPosition + heartPosition + distToNextHeart * index;
                if (player.MP > manapoints)
                {
                    if (player.MP < manapoints + 10)
                    {
                        // Drawing an unfilled Icon first, so that the item is only partially colored in.
                        hudBatch.Draw(this.heart_grey_tex, position, null, Color.White, 0f, new Vector2(0, 0), 1f, SpriteEffects.None, 0.2f);
                        hudBatch.Draw(this.heart_lila_tex, position + new Vector2(11, 11), null, Color.White, 0f, new Vector2(0, 0), 0.5f, SpriteEffects.None, 0.2f);
                    }
                    else hudBatch.Draw(heart_lila_tex, position, null, Color.White, 0f, new Vector2(0, 0), 1f, SpriteEffects.None, 0.2f);

                }
                else
                {
                    if (player.MP <= manapoints) hudBatch.Draw(this.heart_grey_tex, position, null, Color.White, 0f, new Vector2(0, 0), 1f, SpriteEffects.None, 0.2f);
                }
                index++;
            }

        }

        /// <summary>
        /// Draws a string with a simple shadow around it.
        /// </summary>
        /// <param name="font">The font to use</param>
        /// <param name="value">The text to render</param>
        /// <param name="position">The position to render the text at</param>
        /// <param name="color">Color the text should be</param>
        private void DrawShadowedString(SpriteFont font, string value, Vector2 position, Color color)
        {
            if (value == null)
            {
                return;
            }
            // DISPLAYS THE SHADOW
            hudBatch.DrawString(font, value, position + new Vector2(1.0f, 1.0f), Color.Black, 0.0f, new Vector2(0, 0), 1.0f, SpriteEffects.None, 1.0f);
            hudBatch.DrawString(font, value, position, color, 0.0f, new Vector2(0, 0), 1.0f, SpriteEffects.None, 1.0f);
        }
    }
}
