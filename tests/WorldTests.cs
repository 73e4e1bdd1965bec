/*
 * Integration tests for the running game: level loading, the HUD under a scaled base size,
 * collision, pickups, the inventory grid, the chest, teleporters, the exit, the final screen,
 * damaged level files, the camera, touch input and dying. Each test runs its body through
 * GameHarness.Run on the game thread. It loads a level by index with Load and steps it with
 * Frames, which holds the given keys over a count of 1/60 s updates. Private members of
 * PlatformerGame and Player are reached by reflection.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Input.Touch;
using Xunit;
using static RolePlaying.Tests.GameHarness;

namespace RolePlaying.Tests
{
    public class WorldTests
    {
        [Fact]
        public void GameStartsOnForestWithPlayerOnStartTileAndHud()
        {
            Run(game =>
            {
                // FirstLevel is the level that was open after the harness's first frame, before
                // any test loaded another.
                Assert.Equal("forest", FirstLevel.lvlInfo.folderName);
                // The start tile 1111 is cell (5, 6); the player stands on its bottom centre.
                Assert.Equal(new Vector2(352, 448), FirstLevel.Player.Position);
                Assert.NotNull(Global.hudFont);
                Assert.NotNull(Global.debugFont);
                Assert.NotNull(Global.endFont);
                Assert.NotNull(Global.Sound_LevelFinished);
                // One full game-loop frame on the opened level, before the draw check.
                game.RunOneFrame();

                // With the 4K base size the HUD is scaled onto the back buffer: the top left corner
                // of its overlay, 600 base pixels from the right edge, shows its dark grey.
                FieldInfo baseSize = typeof(PlatformerGame).GetField("baseScreenSize", BindingFlags.NonPublic | BindingFlags.Instance);
                // baseScreenSize is private, so reflection sets it, and ScalePresentationArea then
                // rebuilds the scaling from it.
                baseSize.SetValue(game, new Vector2(3840, 2160));
                game.ScalePresentationArea();
                // Draw is called directly so the back buffer holds this frame when it is read
                // below.
                typeof(PlatformerGame).GetMethod("Draw", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(game, new object[] { NextTime() });
                Color[] pixel = new Color[1];
                // Maps base x 3240, which is 3840 minus 600, onto the back buffer; a buffer 1920
                // wide gives 1620.
                int x = game.GraphicsDevice.PresentationParameters.BackBufferWidth * 3240 / 3840;
                // Reads one pixel 2 to the right of and 2 below the overlay's corner, so it lies
                // inside the overlay.
                game.GraphicsDevice.GetBackBufferData(new Rectangle(x + 2, 2, 1, 1), pixel, 0, 1);
                // The 1920 by 1080 base size is put back before the asserts, so a failure does not
                // leave later tests drawing at 4K.
                baseSize.SetValue(game, new Vector2(1920, 1080));
                game.ScalePresentationArea();
                // The overlay is grey 30 at alpha 200, so whatever lies below, each channel ends
                // between 23 and 79.
                foreach (byte channel in new[] { pixel[0].R, pixel[0].G, pixel[0].B })
                    Assert.InRange(channel, 23, 79);
            });
        }

        [Fact]
        public void BordersHeightsAndMapEdgesStopThePlayer()
        {
            Run(game =>
            {
                Level level = Load(game, 0);
                Player player = level.Player;
                // Two seconds of A walks the player left until the edge stops them at x 80.
                Frames(level, 120, Keys.A);
                Assert.Equal(80, player.Position.X);
                // Into the bottom border, whose row the tile range reaches one past.
                Frames(level, 120, Keys.S);
                Assert.Equal(504, player.Position.Y);
                // Column -1, outside the map, reports Impassable.
                Assert.Equal(CollisionKind.Impassable, level.GetCollision(-1, 0, player));
                Assert.Equal(CollisionKind.Impassable, level.GetCollision(0, level.lvlInfo.tileCountY, player));
                Assert.Equal(KindOfObject.Border, level.GetKindOfObjectAt(3, level.lvlInfo.tileCountY).typeOfObject);

                // Level 3 has raised ground; the new level brings its own Player.
                level = Load(game, 3);
                player = level.Player;
                // Ground level 1 beside level 2 in row 2: the raised area blocks.
                player.Position = new Vector2(480, 168);
                Frames(level, 60, Keys.D);
                // The player stops at x 496, short of the raised ground.
                Assert.Equal(496, player.Position.X);
                // The stairs (level 0) in row 5 join them.
                player.Position = new Vector2(480, 360);
                Frames(level, 60, Keys.D);
                // Crossing the stairs leaves the player on ground level 2.
                Assert.Equal(2, player.GroundLevel);
                Frames(level, 60, Keys.W);
                Frames(level, 60, Keys.A);
                // Walking left from the raised area stops at x 528, so its edge blocks from this
                // side as well.
                Assert.Equal(528, player.Position.X);
            });
        }

        [Fact]
        public void WalkingOverItemsFillsTheInventory()
        {
            Run(game =>
            {
                Level level = Load(game, 0);
                Player player = level.Player;
                // Level 0 has a beer lying at this spot, and one frame picks it up.
                player.Position = new Vector2(160, 300);
                Frames(level, 1);
                Assert.Equal(KindOfItem.Beer, Assert.Single(player.Inventory).type);
                // A second beer of count 2, 12 units higher, stacks into the same slot; a total of
                // 3 leaves 1 for the first beer.
                level.itemsInThisLevel.Add(new Beer(level, new Vector2(160, 288), 2));
                Frames(level, 1);
                Assert.Equal(3, Assert.Single(player.Inventory).Count);
            });
        }

        [Fact]
        public void InventoryUsesItemsAndMovesItsFrame()
        {
            Run(game =>
            {
                Level level = Load(game, 0);
                Player player = level.Player;
                player.AddToInventory(new Beer(level, Vector2.Zero, 1), 1);
                player.AddToInventory(new Gem(level, Vector2.Zero, 1), 1);
                player.OpenInventory();
                // Using the item under the frame consumes the beer, which is expected to leave HP
                // at 85 and MP at 55.
                player.ShallUseInventoryItem = true;
                Frames(level, 1);
                Assert.Equal(85, player.HP);
                Assert.Equal(55, player.MP);
                Assert.Equal(KindOfItem.Gem, Assert.Single(player.Inventory).type);
                player.ShallUseInventoryItem = true;
                Frames(level, 1);
                // Using the gem leaves it in place and queues the line asserted here.
                Assert.Equal("Das wird nix!", Queue[Queue.Count - 1].Text);
                Assert.Single(player.Inventory);

                // Eight steps right and eight down, with the second inventory hidden, are expected
                // to end on frame index 24.
                for (int i = 0; i < 8; i++)
                {
                    InventoryMaster.MoveInventoryFrame(FaceDirection.Right, player);
                    InventoryMaster.MoveInventoryFrame(FaceDirection.Down, player);
                }
                Assert.Equal(24, InventoryMaster.FrameIndex());
                Assert.False(InventoryMaster.FrameOnSecondInventory);
                InventoryMaster.DisplaySecondInventory = true;
                // Once the second inventory is shown, moving right reaches it at Frame_X 1, and
                // moving left returns to Frame_X 4.
                InventoryMaster.MoveInventoryFrame(FaceDirection.Right, player);
                Assert.True(InventoryMaster.FrameOnSecondInventory);
                Assert.Equal(1, InventoryMaster.Frame_X);
                InventoryMaster.MoveInventoryFrame(FaceDirection.Left, player);
                Assert.False(InventoryMaster.FrameOnSecondInventory);
                Assert.Equal(4, InventoryMaster.Frame_X);
            });
        }

        [Fact]
        public void ChestOpensOnlyWithKey123AndGivesItsCoin()
        {
            Run(game =>
            {
                Level level = Load(game, 0);
                Player player = level.Player;
                // Stands by the chest; one frame lets the level mark it as something to interact
                // with.
                player.Position = new Vector2(608, 440);
                Frames(level, 1);
                Assert.True(player.CanInteract);
                player.ShallInteract = true;
                Frames(level, 1);
                // Without key 123 the chest stays shut: no talk starts, no inventory opens, and
                // one line is queued.
                Assert.False(player.IsInteract);
                Assert.False(player.InventoryIsOpen);
                Assert.Equal("Ohne den richtigen Schluessel krieg ich das nie auf!", Assert.Single(Queue).Text);

                // A second key with another id keeps its own id.
                player.AddToInventory(new Beer(level, Vector2.Zero, 1), 1);
                player.AddToInventory(new Key(level, Vector2.Zero, 1, 7), 1);
                player.AddToInventory(new Key(level, Vector2.Zero, 1, 123), 1);
                player.ShallInteract = true;
                Frames(level, 1);
                // With key 123 held, interacting opens both inventories, and the chest's inventory
                // holds one coin.
                Assert.True(player.InventoryIsOpen);
                Assert.True(InventoryMaster.DisplaySecondInventory);
                Assert.Equal(KindOfItem.Coin, Assert.Single(InventoryMaster.SecondInventory).type);
                // Four steps right bring the frame onto the chest's coin.
                for (int i = 0; i < 4; i++)
                    InventoryMaster.MoveInventoryFrame(FaceDirection.Right, player);
                player.ShallTakeItem = true;
                Frames(level, 1);
                Assert.Empty(InventoryMaster.SecondInventory);
                Assert.NotEqual(-1, player.InvContainsItemAt(KindOfItem.Coin));
                // Use with the frame on the chest leaves the player's beer in slot 1 alone.
                player.ShallUseInventoryItem = true;
                Frames(level, 1);
                Assert.Equal(KindOfItem.Beer, player.Inventory[0].type);
            });
        }

        [Fact]
        public void TeleportersSendThePlayerToTheirPartner()
        {
            Run(game =>
            {
                // Levels 1 and 2 place their teleporter pair at the same spots.
                foreach (int index in new[] { 1, 2 })
                {
                    Level level = Load(game, index);
                    Player player = level.Player;
                    player.Position = new Vector2(160, 188);
                    Frames(level, 1);
                    player.ShallInteract = true;
                    Frames(level, 1);
                    // The first jump lands at (608, 220) from a start at y 188; the jump back
                    // lands at (160, 220).
                    Assert.Equal(new Vector2(608, 220), player.Position);
                    player.ShallInteract = true;
                    Frames(level, 1);
                    Assert.Equal(new Vector2(160, 220), player.Position);
                }
            });
        }

        [Fact]
        public void ExitEndsTheLevelAndEveryLevelLoads()
        {
            Run(game =>
            {
                // Every listed level loads under its own folder name.
                for (int index = 0; index < Global.levelNames.Count; index++)
                    Assert.Equal(Global.levelNames[index], Load(game, index).lvlInfo.folderName);
                Level level = Load(game, 1);
                Frames(level, 1);
                Assert.False(level.ReachedExit);
                // Standing at (672, 440) for one frame reaches level 1's exit.
                level.Player.Position = new Vector2(672, 440);
                Frames(level, 1);
                Assert.True(level.ReachedExit);
            });
        }

        [Fact]
        public void FinalScreenStaysAfterTheLastLevel()
        {
            Run(game =>
            {
                Level last = Load(game, Global.levelNames.Count - 1);
                LoadNextLevel(game);
                Assert.True(game.DisplayFinalMessage);
                // The last level's player textures are still usable after moving past the end.
                Assert.False(last.Player.idleAnimation.Texture.IsDisposed);
                // A further call keeps the final screen.
                LoadNextLevel(game);
                Assert.True(game.DisplayFinalMessage);
            });
        }

        /// <summary>
        /// Each first row gets its codes plus ten GRAS. Three codes make a row 13 wide, which is
        /// rejected as damaged; the other cases give 12 codes with no start, two starts, or an
        /// unknown code at column 1.
        /// </summary>
        [Theory]
        [InlineData("1111 GRAS GRAS", "The tiles file of the level Wald is damaged.")]
        [InlineData("GRAS GRAS", "A level must have a starting point.")]
        [InlineData("1111 1111", "A level may only have one starting point.")]
        [InlineData("1111 ABCD", "Unsupported tile type character 'ABCD' at position 1, 0.")]
        public void DamagedLevelFilesFailWithTheGamesMessage(string firstTiles, string message)
        {
            Run(game =>
            {
                // Forest's grid is 12 by 9: the first row starts with the given codes.
                string rest = string.Concat(Enumerable.Repeat(" GRAS", 10));
                string grid = firstTiles + rest + "\n";
                for (int y = 1; y < 9; y++)
                    grid += "GRAS GRAS" + rest + "\n";
                // The tiles stream comes first and an empty stream second; ThrowsAny accepts any
                // exception type, so only the message is compared.
                Exception e = Assert.ThrowsAny<Exception>(() => new Level(game.Services, Stream(grid), Stream(""), "forest", 0, null));
                Assert.Equal(message, e.Message);
            });
        }

        [Fact]
        public void LevelInfoWithoutDisplayNameIsRejected()
        {
            Run(game =>
            {
                Directory.CreateDirectory("Content/Levels/broken");
                // An info file with width, height and index but no display-name line.
                File.WriteAllText("Content/Levels/broken/broken.ldf", "Width:64\nHeight:64\nIndex:9\n");
                // The try-finally removes the directory even when an assert fails.
                try
                {
                    Exception e = Assert.ThrowsAny<Exception>(() => Technicals.GetLevelInformation("broken"));
                    Assert.Equal("Invalid level information file detected! broken", e.Message);
                }
                finally { Directory.Delete("Content/Levels/broken", true); }
            });
        }

        private static Stream Stream(string text)
        {
            // Wraps the text's UTF-8 bytes in a readable memory stream.
            return new MemoryStream(Encoding.UTF8.GetBytes(text));
        }

        [Fact]
        public void CameraZoomStaysInRangeAndTouchesBecomeButtons()
        {
            Run(game =>
            {
                Camera camera = new Camera(game.GraphicsDevice.Viewport);
                // A step of +1 is expected to leave the zoom at 2.0, and -1 after it at 1.5.
                camera.AdjustZoom(1f);
                Assert.Equal(2.0f, camera.Zoom);
                camera.AdjustZoom(-1f);
                Assert.Equal(1.5f, camera.Zoom);

                // With the identity matrix, touches stay in base coordinates. A 100 by 100 arrow
                // puts the left arrow at (0, 980, 100, 100) and the right one at (100, 980, 100,
                // 100).
                VirtualGamePad pad = new VirtualGamePad(new Vector2(1920, 1080), Matrix.Identity, new Microsoft.Xna.Framework.Graphics.Texture2D(game.GraphicsDevice, 100, 100));
                TouchCollection touches = new TouchCollection(new[] {
                    new TouchLocation(1, TouchLocationState.Pressed, new Vector2(50, 1030)),
                    new TouchLocation(2, TouchLocationState.Moved, new Vector2(960, 540)) });
                // The touch at (50, 1030) lies in the left arrow and gives DPadLeft; (960, 540) is
                // outside both arrows and gives A; no touch lands on the right arrow.
                GamePadState state = pad.GetState(touches, new GamePadState());
                Assert.True(state.IsButtonDown(Buttons.DPadLeft));
                Assert.True(state.IsButtonDown(Buttons.A));
                Assert.False(state.IsButtonDown(Buttons.DPadRight));
                // Both touches are Pressed or Moved, so AnyTouch is true.
                Assert.True(touches.AnyTouch());
            });
        }

        [Fact]
        public void BulletKillsThePlayerAndANewLifeStartsOnTheStartTile()
        {
            Run(game =>
            {
                Level level = Load(game, 0);
                Player player = level.Player;
                Vector2 start = player.Position;
                player.Position = new Vector2(200, 300);
                // A bullet 20 units above the player, heading left, hits within one frame.
                level.bulletsInThisLevel.Add(new Bullet(NextTime(), level, player.Position - new Vector2(0, 20), null, null, FaceDirection.Left));
                Frames(level, 1);
                Assert.False(player.IsAlive);
                // StartNewLife revives the player at the start position saved above.
                level.StartNewLife();
                Assert.True(player.IsAlive);
                Assert.Equal(start, player.Position);

                // HP at 0 kills too, and the die animation is not replaced in the same frame.
                player.HP = 0;
                Frames(level, 1);
                Assert.False(player.IsAlive);
                // sprite is private; reflection returns a copy of the AnimationPlayer struct,
                // which is enough to read its animation.
                AnimationPlayer sprite = (AnimationPlayer)typeof(Player).GetField("sprite", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(player);
                Assert.Equal("Sprites/Player/Die", sprite.Animation.Texture.Name);

                // A bullet fired at 0:55 is out of time at 1:10.
                Bullet late = new Bullet(new GameTime(TimeSpan.FromSeconds(55), TimeSpan.Zero), level, new Vector2(200, 200), null, null, FaceDirection.Left);
                late.Update(new GameTime(TimeSpan.FromSeconds(70), TimeSpan.Zero));
                Assert.True(late.shallDestroy);
            });
        }
    }
}
