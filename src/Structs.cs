/*
 * Shared data shapes and enums: plain structs for chests, map cells, items and dialogue, a path
 * constant, and enums for directions, collision kinds, dialogue options, item and object kinds,
 * quest states, teleport routes and draw layers. These structs are copied on assignment, but List
 * and SoundEffect members are references, so copies share those objects. Many enums end in
 * LAST_INDEX, whose value equals the number of members before it, which makes it usable as an
 * array size or loop bound.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Graphics;

namespace RolePlaying
{
    #region object
    /// <summary>
    /// Copying a ChestItem shares its content list, so an item added through one copy also shows in
    /// the other.
    /// </summary>
    public struct ChestItem
    {
        public String name;
        public int invTableCode;
        public bool isLocked;
        public int keyIndex;
        public NPC owner;
        public List<GameObject> content;
    }

    /// <summary>
    /// One cell of a level's grid. A value type, so a cell can be read before it is filled.
    /// </summary>
    public struct MapObject
    {
        public CollisionKind Collision;
        public KindOfObject typeOfObject;
        public int X;
        public int Y;
        public Rectangle rectange;
        public int GroundLevel;
    }

    public struct TriggerObject
    {
        public String name;
    }
    #endregion

    #region item
    public struct InvItem
    {
        public String name;
        public ItemType type;
        public int amount;
        public int healPoints;
        public int manaPoints;
        public int attackPoints;
        public int defensePoints;
    }

    public struct WeaponItem
    {
        public String name;
        public ItemType type;
        public int durability;
        public int attackPoints;
    }
    #endregion

    #region dialogue
    public struct Dialogue
    {
        public bool IsFirstTalk;
        public bool isFinalDialogue;
        public bool isSound;

        public int Index;

        public DialOption_NPC type_NPC;
        public DialOption_Player type_Player;

        public System.TimeSpan TimeToDisappear;

        public String Text;

        public SoundEffect Sound;

        public NPC sender;
    }

    public struct DialogueOption
    {
        public Dialogue dialogue;
        public DialOption_Player type;
        public Quest quest;
    }
    #endregion

    #region path
    public static class Paths
    {
        /// <summary>
        /// Matches the folder that Technicals scans for levels.
        /// </summary>
        public const String levels = "Content/Levels";
    }
    #endregion

    #region enums
    public enum CollisionKind
    {
        /// <summary>
        /// The values are explicit, so an int from 0 to 4 casts straight to a kind. Other ints also
        /// cast without error but match no name.
        /// </summary>
        Passable = 0,
        Impassable = 1,
        CliffLeft = 2,
        CliffRight = 3,
        None = 4
    }

    public enum DialOption_NPC
    {
        MyNameIs,
        InfoQuest,
        AcceptQuest,
        DenieQuest,
        HelpQuest,
        WaitQuest,
        QuitQuestWithoutGift,
        FinishQuest,
        EndDialogue,
        /// <summary>
        /// LAST_INDEX is 9, the count of NPC options.
        /// </summary>
        LAST_INDEX
    }

    public enum DialOption_Player
    {
        WhoAreYou,
        /// <summary>
        /// The option that carries no quest: "Wer bist du?".
        /// </summary>
        NoTopic = WhoAreYou,
        /// <summary>
        /// Follows WhoAreYou, not NoTopic, so the alias leaves the numbering unchanged:
        /// WhatsTheTask is 1.
        /// </summary>
        WhatsTheTask,
        Accept,
        Denie,
        NeedHelp,
        ComeBackLater,
        QuitRunning,
        FailedTask,
        ReadyToFinish,
        DoneThankYou,
        EndTalk,
        LAST_INDEX
    }

    public enum FaceDirection
    {
        Left,
        Right,
        Up,
        Down
    }

    public enum GameObjectType
    {
        Chest,
        LAST_INDEX
    }

    public enum HintIndex
    {
        /// <summary>
        /// Order matches the five entries of Global.Hints, so (int)HintIndex can index it directly.
        /// </summary>
        NONE,
        TELEPORT,
        TELEPORT_BACK,
        INTERACT_NPC,
        LEAVE_LEVEL,
        LAST_INDEX
    }

    public enum ItemType
    {
        GoldCoin,
        Rock,
        Knife,
        Gem
    }

    public enum KindOfBorder
    {
        Full,
        Left,
        Right,
        Top,
        Bottom,
        Center,
        Split,
        Top_Left,
        Top_Right,
        BBottom_Left,
        Bottom_Right
    }

    public enum KindOfItem
    {
        Gem,
        Key,
        Beer,
        Coin,
        ManaPoison,
        HealPoison,
        Hair,
        LAST_INDEX
    }

    public enum KindOfNPC
    {
        Teacher,
        OrcFighter,
        Wizard,
        Girl,
        Orc,
        Boy,
        LAST_INDEX
    }

    public enum KindOfObject
    {
        Footpath,
        Border,
        Chest,
        Enemy,
        Door,
        Item,
        Exit,
        Start,
        Grass,
        Teleporter_A,
        Teleporter_B,
        Teleporter_C,
        Teleporter_D,
        Stair,
        Stone,
        Wood,
        LAST_INDEX
    }

    public enum QuestState
    {
        Ready,
        Known,
        Started,
        InProgress,
        GiftReady,
        Done,
        Failed,
        Inactive,
        LAST_INDEX
    }

    public enum TeleportIndex
    {
        /// <summary>
        /// Each route is followed by its reverse, so even values go forward and odd values go back.
        /// </summary>
        A_To_B,
        B_To_A,
        C_To_D,
        D_To_C,
        LAST_INDEX
    }

    public enum TexLayer
    {
        Background,
        GroundTexture,
        Items,
        Player,
        HideTexture,
        ItemsTop,
        HUD,
        /// <summary>
        /// LAST_INDEX is 7, equal to Global.textLayerCount.
        /// </summary>
        LAST_INDEX
    }
    #endregion
}
