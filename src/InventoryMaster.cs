/*
 * Tracks a selection frame over a 4-column by 6-row inventory grid, using 1-based Frame_X and
 * Frame_Y, and moves it between the player's own slots and a second item list shown beside them.
 * MoveInventoryFrame changes the coordinates. FrameIndex and FramePosition turn them into a list
 * index and screen coordinates. Update carries out the player's take and use requests on whichever
 * inventory the frame is on. All state is static, so there is a single frame for the whole game.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework;

namespace RolePlaying
{
    public static class InventoryMaster
    {
        // Inventory mode on player
        public static int Frame_X = 1;
        public static int Frame_Y = 1;

        public static int Old_Frame_X = 1;
        public static int Old_Frame_Y = 1;

        public static bool DisplaySecondInventory { get; set; }
        public static bool FrameOnSecondInventory { get; set; }

        public static List<Item> SecondInventory = new List<Item>();

        public static void MoveInventoryFrame(FaceDirection direction, Player player)
        {
            switch (direction)
            {
                case FaceDirection.Left:
                    Old_Frame_X = Frame_X;

                    if (Frame_X > 1)
                    {
                        Frame_X--;
                    }
                    else if (Frame_X == 1 && FrameOnSecondInventory)
                    {
                        // Leaving the second inventory to the left lands on column 4 of the
                        // player's grid, in the same row.
                        Frame_X = 4;
                        FrameOnSecondInventory = false;
                    }

                    break;
                case FaceDirection.Right:
                    Old_Frame_X = Frame_X;

                    if (Frame_X < 4)
                    {
                        Frame_X++;
                    }
                    else if (Frame_X == 4 && DisplaySecondInventory && !FrameOnSecondInventory)
                    {
                        // Crossing right from column 4 needs the second inventory to be shown;
                        // otherwise the frame stays on column 4.
                        FrameOnSecondInventory = true;
                        Frame_X = 1;
                    }
                    break;
                case FaceDirection.Up:
                    Old_Frame_Y = Frame_Y;

                    // Rows are limited to 1 through 6 and never wrap.
                    if (Frame_Y > 1)
                    {
                        Frame_Y--;
                    }
                    break;
                case FaceDirection.Down:
                    Old_Frame_Y = Frame_Y;

                    if (Frame_Y < 6)
                    {
                        Frame_Y++;
                    }
                    break;
            }
        }

        /// <summary>
        /// FrameOnSecondInventory and the Old_ values are left as they are.
        /// </summary>
        public static void ResetFramePosition()
        {
            Frame_X = 1;
            Frame_Y = 1;
        }

        /// <summary>
        /// Calculates the index of the frame from its position
        /// </summary>
        /// <returns>new PosIndex</returns>
        public static int FrameIndex()
        {
            // Gives a 1-based row-major index. Column 3 in row 2 gives 3 + 4 = 7, which is list
            // index 6.
            return Frame_X + ((Frame_Y - 1) * 4);
        }

        public static Vector2 FramePosition()
        {
            // The result is the same whether or not the frame is on the second inventory.
            Vector2 result = new Vector2(Global.Inventory_X_Self[Frame_X - 1], Global.Inventory_Y_Self[Frame_Y - 1]);
            return result;
        }

        public static void Update(Player player, GameTime gameTime)
        {
            if (player.ShallTakeItem)
            {
                // The flag is cleared before the check, so a request on an empty slot is dropped,
                // not retried.
                player.ShallTakeItem = false;
                if (FrameOnSecondInventory && FrameIndex() <= SecondInventory.Count)
                {
                    player.AddToInventory(SecondInventory[FrameIndex() - 1], SecondInventory[FrameIndex() - 1].Count);
                    // RemoveAt moves each later item one slot forward, so the item that followed
                    // the taken one now sits under the frame.
                    SecondInventory.RemoveAt(FrameIndex() - 1);
                }
            }
            if (player.ShallUseInventoryItem)
            {
                player.ShallUseInventoryItem = false;
                // Only the player's own slots are used; empty ones beyond the item count are ignored.
                if (!FrameOnSecondInventory && FrameIndex() <= player.Inventory.Count)
                {
                    player.Inventory[FrameIndex() - 1].Use(gameTime, player, 1);
                }
            }
        }
    }
}
