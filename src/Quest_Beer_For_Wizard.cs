/*
 * Defines the quest in which the player brings one beer to the wizard; finishing it gives the
 * player key 123, which opens the chest. Initialize reads dialogue text and sounds from the quest
 * directory into the NPC and player dialogue slots.
 */
using System.IO;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;

namespace RolePlaying
{
    public class Quest_Beer_For_Wizard : Quest
    {
        #region public override void Initialize()
        public override void Initialize()
        {
            Title = "Bier fuer den Zauberer";
            Directory = "Quests/beer_wizard/";
            state = QuestState.Ready;
            isRepeatable = false;
            isReady = true;
            NeedsItemToFinish = true;
            referenceNPC = KindOfNPC.Wizard;
            ItemToGet = KindOfItem.Beer;
            ItemAmountToGet = 1;

            // Paths are relative to the working directory; npc.txt needs at least 8 lines and
            // player.txt at least 10, since indices up to 7 and 9 are read.
            string[] npcDialogue = File.ReadAllLines("Content/" + Directory + "npc.txt");
            string[] playerDialogue = File.ReadAllLines("Content/" + Directory + "player.txt");

            for (int i = 0; i <= 7; i++)
            {
                Dialogues_NPC[i].Sound = Content.Load<SoundEffect>(Directory + "nsfx/" + i.ToString());
                Dialogues_NPC[i].Text = npcDialogue[i];

            }
            for (int i = 1; i <= 9; i++)
            {
                Dialogues_Player[i].Sound = Content.Load<SoundEffect>(Directory + "psfx/" + (i - 1).ToString());
                Dialogues_Player[i].Text = playerDialogue[i];
            }
        }
        #endregion

        #region public Quest_Beer_For_Wizard(int index, ContentManager content)
        public Quest_Beer_For_Wizard(int index, ContentManager content, bool _hasToBeDone)
        {
            this.index = index;
            this.Content = content;
            HasToBeDone = _hasToBeDone;
            // Index and Content are assigned first because Initialize loads through Content.
            Initialize();
        }

        #endregion

        #region public void IsDone()
        /// <summary>
        /// The IsDone method.
        /// </summary>
        public override void IsDone(Player player)
        {
            // Collecting the key adds it to the player's inventory and queues its pickup sound.
            Key key = new Key(player.Level, new Vector2(0, 0), 1, 123);
            key.OnCollected(player);
        }
        #endregion

        #region public void Start_Individual()
        /// <summary>
        /// The Start_Individual method.
        /// </summary>
        public override void Start_Individual(Level level)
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
