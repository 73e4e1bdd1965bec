using System;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Graphics;

namespace RolePlaying
{
    /// <summary>
    /// Base for every quest; each subclass supplies Initialize, Start_Individual, IsDone and
    /// IsFailed.
    /// </summary>
    public abstract class Quest
    {
        /// <summary>
        /// Backing fields for NeedsItemToBeReady and NeedsItemToFinish, in that order.
        /// </summary>
        private bool _needsItemToBeReady, _needsItemToFinish;
        /// <summary>
        /// Fixed sizes of 9 and 11; every slot stays null until a quest fills it.
        /// </summary>
        public Dialogue[] Dialogues_NPC = new Dialogue[9];
        public Dialogue[] Dialogues_Player = new Dialogue[11];
        public KindOfNPC referenceNPC { get; set; }
         /// <summary>
        /// This is the status of the quest
        /// </summary>
        public QuestState state { get; set; }
        /// <summary>
        /// This is the title of the quest
        /// </summary>
        public string Title { get; set; }
        public string Directory { get; set; }
        /// <summary>
        /// This is the item if any that is needed for the quest
        /// </summary>
        public KindOfItem ItemToGet { get; set; }
        /// <summary>
        /// This is the total amount needed
        /// </summary>
        public int ItemAmountToGet { get; set; }

        public int levelIndex { get; set; }
        /// <summary>
        /// Index of the quest
        /// </summary>
        public int index { get; set; }
        public bool isRepeatable { get; set; }
        public bool isReady { get; set; }
        /// <summary>
        /// should the quest be done
        /// </summary>
        public bool HasToBeDone { get; set; }
        /// <summary>
        /// did the player already talk to the npc and ask for the quest
        /// </summary>
        public bool askedForHelp { get; set; }
        /// <summary>
        /// quest was started so check for needed item
        /// </summary>
        public bool shallCheckForItem { get; set; }
        /// <summary>
        /// Does the player need an item to start the quest
        /// </summary>
        public bool NeedsItemToBeReady { get { return _needsItemToBeReady; } set { _needsItemToBeReady = value; } }
        /// <summary>
        /// Does the player need an item to finish to quest. This need will appear once the quest is ready
        /// </summary>
        public bool NeedsItemToFinish { get { return _needsItemToFinish; } set { _needsItemToFinish = value; } }
        /// <summary>
        /// For all the quests that need the ability to load content.
        /// </summary>
        public ContentManager Content { get; set; }

        public void Start(Level level)
        {
            // Runs before the fields below change, so the override still sees the earlier state
            // and shallCheckForItem.
            Start_Individual(level);
            shallCheckForItem = true;
            // Set only after Start_Individual returns; if it throws, the quest keeps its earlier
            // state.
            state = QuestState.InProgress;
        }
        public void Finish() { shallCheckForItem = false; state = QuestState.Done; }
        /// <summary>
        /// Stops item checks and marks the quest failed.
        /// </summary>
        public void Fail() { shallCheckForItem = false; state = QuestState.Failed; }
        public abstract void Initialize();
        /// <summary>
        /// Overriden in another quest to set individual starting things
        /// </summary>
        public abstract void Start_Individual(Level level);

        /// <summary>
        /// Checks whether the quest is done
        /// </summary>
        public abstract void IsDone(Player player);
        public abstract void IsFailed();


    }
}
