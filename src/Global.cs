/*
 * Shared state and fixed tables, read and written from anywhere through static members. It holds
 * the current level and game time, screen and map sizes, fonts and sounds, debug switches, the
 * level list filled by Technicals.GetLevels, and the inventory slot coordinates used by
 * InventoryMaster. Reference fields such as fonts, sounds and layers are null until assigned.
 * Hints is ordered to match HintIndex, so Hints[(int)HintIndex.TELEPORT] is its second entry.
 * NPC_Colors has entries for only four NPC kinds, so indexing it with any other kind throws
 * KeyNotFoundException.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;


namespace RolePlaying
{
    public static class Global
    {
        // Level
        public static Level currentLevel;

        /// <summary>
        /// Only as current as the last assignment; nothing here updates it.
        /// </summary>
        public static GameTime globalGameTime;

        // Physics constants...
        public const float MoveAcceleration = 13000.0f;
        public const float MaxMoveSpeed = 1750.0f;
        public const float GroundDragFactor = 0.48f;

        public static Texture2D[] layers;

        // Layer constants
        public static readonly int textLayerCount = 7;

        // General constants
        public static readonly int SpriteWidth = 64;
        public static readonly int SpriteHeight = 64;

        // General global attributes
        public static int screenWidth = 0;
        /// <summary>
        /// Both are 0 until something assigns them.
        /// </summary>
        public static int screenHeight = 0;

        /// <summary>
        /// Unassigned, so both default to 0.
        /// </summary>
        public static int MapWidth;
        public static int MapHeight;

        public const int INVENTORY_SIZE = 10;

        /// <summary>
        /// X coordinates of the four slot columns, left to right. InventoryMaster indexes it with
        /// Frame_X - 1.
        /// </summary>
        public static readonly int[] Inventory_X_Self = new int[4] { 170, 248, 327, 405 };
        /// <summary>
        /// Y coordinates of the six slot rows, top to bottom, indexed with Frame_Y - 1.
        /// </summary>
        public static readonly int[] Inventory_Y_Self = new int[6] { 77, 153, 229, 306, 382, 458 };

        /// <summary>
        /// All 24 slots in row-major order, four per row. Entry k uses column k % 4 and row k / 4,
        /// so entry 5 is (248, 153). This is the same order as InventoryMaster.FrameIndex() - 1.
        /// </summary>
        public static readonly Vector2[] InventoryPositions_Self = new Vector2[24]{new Vector2(Inventory_X_Self[0],Inventory_Y_Self[0]), 
                                                                            new Vector2(Inventory_X_Self[1],Inventory_Y_Self[0]), 
                                                                            new Vector2(Inventory_X_Self[2],Inventory_Y_Self[0]), 
                                                                            new Vector2(Inventory_X_Self[3],Inventory_Y_Self[0]), 
                                                                            new Vector2(Inventory_X_Self[0],Inventory_Y_Self[1]), 
                                                                            new Vector2(Inventory_X_Self[1],Inventory_Y_Self[1]), 
                                                                            new Vector2(Inventory_X_Self[2],Inventory_Y_Self[1]), 
                                                                            new Vector2(Inventory_X_Self[3],Inventory_Y_Self[1]), 
                                                                            new Vector2(Inventory_X_Self[0],Inventory_Y_Self[2]), 
                                                                            new Vector2(Inventory_X_Self[1],Inventory_Y_Self[2]), 
                                                                            new Vector2(Inventory_X_Self[2],Inventory_Y_Self[2]), 
                                                                            new Vector2(Inventory_X_Self[3],Inventory_Y_Self[2]), 
                                                                            new Vector2(Inventory_X_Self[0],Inventory_Y_Self[3]), 
                                                                            new Vector2(Inventory_X_Self[1],Inventory_Y_Self[3]), 
                                                                            new Vector2(Inventory_X_Self[2],Inventory_Y_Self[3]), 
                                                                            new Vector2(Inventory_X_Self[3],Inventory_Y_Self[3]), 
                                                                            new Vector2(Inventory_X_Self[0],Inventory_Y_Self[4]), 
                                                                            new Vector2(Inventory_X_Self[1],Inventory_Y_Self[4]), 
                                                                            new Vector2(Inventory_X_Self[2],Inventory_Y_Self[4]), 
                                                                            new Vector2(Inventory_X_Self[3],Inventory_Y_Self[4]), 
                                                                            new Vector2(Inventory_X_Self[0],Inventory_Y_Self[5]), 
                                                                            new Vector2(Inventory_X_Self[1],Inventory_Y_Self[5]), 
                                                                            new Vector2(Inventory_X_Self[2],Inventory_Y_Self[5]), 
                                                                            new Vector2(Inventory_X_Self[3],Inventory_Y_Self[5])};

        // Fonts
        public static SpriteFont debugFont;
        public static SpriteFont hudFont;
        public static SpriteFont endFont;

        // Sound
        public static float Volume = 0.25f;
        /// <summary>
        /// These stay null until loaded. Volume starts at 0.25.
        /// </summary>
        public static SoundEffect Sound_AddHeal;
        public static SoundEffect Sound_AddMana;
        public static SoundEffect Sound_LevelFinished;

        #region booleans
        // Show debug bounding boxes
        public static bool ShowDebugInformation;
        /// <summary>
        /// Both switches default to false.
        /// </summary>
        public static bool HideLevelImage;
        #endregion

        // Control Constans
        public static TimeSpan WaitTime
        {
            // Builds a new 400-millisecond span on every read. The five-argument constructor takes
            // days, hours, minutes, seconds and milliseconds.
            get { return new TimeSpan(0, 0, 0, 0, 400); }
        }

        #region levels
        /// <summary>
        /// Empty until Technicals.GetLevels appends one entry for each level folder it accepts.
        /// Nothing here clears it.
        /// </summary>
        public static List<LevelInfo> Levels = new List<LevelInfo>();

        /// <summary>
        /// A fixed list of four names, kept apart from Levels and not checked against the folders
        /// found on disk.
        /// </summary>
        public static List<string> levelNames = new List<string> {
            "forest",
            "city",
            "dungeon",
            "debug"
        };
        #endregion

        // NPC
        #region NPC data
        public static Dictionary<KindOfNPC, Color> NPC_Colors = new Dictionary<KindOfNPC, Color>{
            {KindOfNPC.Teacher, Color.White},
            {KindOfNPC.Girl, Color.White},
            {KindOfNPC.Wizard, Color.White},
            {KindOfNPC.OrcFighter, Color.White},
                                                                    };
        #endregion

        // Hints
        #region hints
        public static String[] Hints = new String[] { 
            "NICHTS",
            "Teleportieren",
            "Zurueck teleportieren",
            "Interagieren",
            "Naechste Insel betreten"
        };
        #endregion

        public static float rot = 0.0f;
    }
}
