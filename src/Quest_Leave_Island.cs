/*
 * Defines the quest to leave the island, tied to the girl NPC and to coins; starting it sets the
 * level's exit flag. Initialize loads only NPC slot 1 and player slots 1 to 3. DialogueMaster's
 * other fixed slots stay as the base class leaves them.
 */
using System.IO;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;

namespace RolePlaying
{
    public class Quest_Leave_Island : Quest
    {
        #region public override void Initialize()
        public override void Initialize()
        {
            Title = "Diese Insel verlassen";
            Directory = "Quests/leave_island/";
            // Starts as Failed and not ready; the item flags mark coins as what the quest checks
            // for.
            state = QuestState.Failed;
            isRepeatable = false;
            isReady = false;
            referenceNPC = KindOfNPC.Girl;
            ItemToGet = KindOfItem.Coin;
            shallCheckForItem = true;
            NeedsItemToBeReady = true;

            string[] npcDialogue = File.ReadAllLines("Content/" + Directory + "npc.txt");
            string[] playerDialogue = File.ReadAllLines("Content/" + Directory + "player.txt");

            Dialogues_NPC[1].Sound = Content.Load<SoundEffect>(Directory + "nsfx/" + "1");
            Dialogues_NPC[1].Text = npcDialogue[2];

            // Player slot n takes sound n and text line n, unlike the wizard quest's n-1 sound
            // offset.
            Dialogues_Player[1].Sound = Content.Load<SoundEffect>(Directory + "psfx/" + "1");
            Dialogues_Player[1].Text = playerDialogue[1];

            Dialogues_Player[2].Sound = Content.Load<SoundEffect>(Directory + "psfx/" + "2");
            Dialogues_Player[2].Text = playerDialogue[2];

            Dialogues_Player[3].Sound = Content.Load<SoundEffect>(Directory + "psfx/" + "3");
            Dialogues_Player[3].Text = playerDialogue[3];
        }
        #endregion

        #region public Quest_Leave_Island(int index, ContentManager content)
        public Quest_Leave_Island(int index, ContentManager content, bool _hasToBeDone)
        {
            // Index and Content are assigned first because Initialize loads through Content.
            this.index = index;
            this.Content = content;
            HasToBeDone = _hasToBeDone;
            Initialize();
        }

        #endregion

        #region public void Start_Individual()
        /// <summary>
        /// The Start_Individual method.
        /// </summary>
        public override void Start_Individual(Level level)
        {
            level.ShallExitLevel = true;
        }
        #endregion

        #region public void IsDone()
        /// <summary>
        /// The IsDone method.
        /// </summary>
        public override void IsDone(Player player)
        {
        }
        #endregion

        #region public void IsFailed()
        /// <summary>
        /// The IsFailed method.
        /// </summary>
        public override void IsFailed()
        {
        }
        #endregion
    }
}
