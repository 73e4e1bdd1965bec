/*
 * Plays dialogue lines and sounds one at a time from a static queue and drives the player's choice
 * menu between them. Lines enter through AddDialogueToQue or AddSoundToQue. Update, called each
 * frame, plays the front entry once the previous one plus a half-second pause has elapsed, then
 * either shows the option box or ends the talk. SelectDialogueOption turns the highlighted option
 * into queued player and NPC lines and quest actions. All state is static, so every caller shares
 * one queue and one option list.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;

namespace RolePlaying
{
    public static class DialogueMaster
    {
        /// <summary>
        /// Entries waiting to play; index 0 plays next.
        /// </summary>
        private static List<Dialogue> DialogueQue = new List<Dialogue>();

        /// <summary>
        /// Copied from the isFinalDialogue flag of the last played entry; when it is set and the
        /// queue is empty, Update ends the interaction.
        /// </summary>
        private static bool quitTalk = false;

        /// <summary>
        /// Game time after which the next queued entry may play.
        /// </summary>
        public static TimeSpan nextSoundTime
        {
            get;
            set;
        }

        public static List<DialogueOption> DialogueOptions = new List<DialogueOption>();
        public static int DiaOptionSelectionIndex
        {
            get;
            set;
        }

        public static bool ShowDialogueBox
        {
            get;
            set;
        }

        public static bool ShowSelectionBox
        {
            get;
            set;
        }

        public static string DialogueTextToDisplay
        {
            get;
            set;
        }

        public static bool FirstTalkIsOver
        {
            get;
            set;
        }

        public static TimeSpan WaitTime
        {
            get
            {
                return new TimeSpan(0, 0, 0, 0, 500);
            }
        }

        public static void Update(GameTime gameTime, Player player)
        {
            // Example: an entry with a 2 s sound starts at 10 s, so this check passes again only
            // after 12.5 s.
            if (gameTime.TotalGameTime > nextSoundTime)
            {
                if (DialogueQue.Count > 0)
                {
                    // Plain sounds, such as item pickup effects, play without the text box.
                    if (DialogueQue[0].isSound)
                    {
                        ShowDialogueBox = false;
                    }

                    else
                    {
                        ShowDialogueBox = true;
                    }

                    ShowSelectionBox = false;
                    // Sound duration plus WaitTime sets when the next entry may start.
                    nextSoundTime = gameTime.TotalGameTime + DialogueQue[0].Sound.Duration + WaitTime;
                    DialogueQue[0].Sound.Play(Global.Volume, 0.0f, 0.0f);
                    DialogueTextToDisplay = DialogueQue[0].Text;
                    quitTalk = DialogueQue[0].isFinalDialogue;
                    FirstTalkIsOver = DialogueQue[0].IsFirstTalk;
                    DialogueQue.RemoveAt(0);
                }

                else if (DialogueQue.Count == 0 && quitTalk == true)
                {
                    quitTalk = false;
                    player.StopInteraction();
                }

                else if (DialogueQue.Count == 0 && quitTalk == false)
                {
                    ShowDialogueBox = false;
                    ShowSelectionBox = true;
                }
            }
        }

        public static void AddSoundToQue(Microsoft.Xna.Framework.Audio.SoundEffect sound)
        {
            Dialogue new_dia = new Dialogue
            {
                Sound = sound,
                isSound = true
            };

            AddDialogueToQue(new_dia);
        }

        /// <summary>
        /// Entries without a sound are dropped, and so is one whose sound matches the last queued
        /// entry, so identical effects queued back to back play only once.
        /// </summary>
        public static void AddDialogueToQue(Dialogue dia)
        {
            if (dia.Sound != null)
            {
                if (DialogueQue.Count > 0)
                {
                    int lastIndex = DialogueQue.Count - 1;

                    if (DialogueQue[lastIndex].Sound != dia.Sound)
                    {
                        DialogueQue.Add(dia);
                    }
                }
                else
                {
                    DialogueQue.Add(dia);
                }
            }
        }

        /// <summary>
        /// Wraps past the end: with 3 options, index 2 moves to 0.
        /// </summary>
        public static void SelectNextDialogueOption()
        {
            DiaOptionSelectionIndex++;

            if (DiaOptionSelectionIndex > DialogueOptions.Count - 1)
            {
                DiaOptionSelectionIndex = 0;
            }
        }

        /// <summary>
        /// Wraps before the start: with 3 options, index 0 moves to 2.
        /// </summary>
        public static void SelectLastDialogueOption()
        {
            DiaOptionSelectionIndex--;

            if (DiaOptionSelectionIndex == -1)
            {
                DiaOptionSelectionIndex = DialogueOptions.Count - 1;
            }
        }

        public static void SelectDialogueOption(Player player, NPC actor, GameTime gameTime)
        {
            ShowSelectionBox = false;
            // Read before the option is removed below; the index is reset to 0 afterwards.
            DialogueOption selectedOption = DialogueOptions[DiaOptionSelectionIndex];
            int quest_index = -1;
            actor.IsTalking = true;

            // Only these two kinds have no quest attached; all other kinds read selectedOption.quest.
            if (selectedOption.type != DialOption_Player.NoTopic && selectedOption.type != DialOption_Player.EndTalk)
            {
                quest_index = selectedOption.quest.index;
            }


            // The chosen line is queued first, so it plays before any quest line or NPC answer the
            // switch adds.
            AddDialogueToQue(selectedOption.dialogue);
            DialogueOptions.Remove(selectedOption);
            DiaOptionSelectionIndex = 0;

            // Each quest case queues the quest's player line from a fixed Dialogues_Player slot
            // (task 1, accept 2, deny 3, help 4, later 5, quit 6, finish 8), then the NPC's
            // answer.
            switch (selectedOption.type)
            {
                case DialOption_Player.WhoAreYou:
                    actor.askedForName = true;
                    actor.SayName(gameTime);
                    break;
                case DialOption_Player.WhatsTheTask:
                    AddDialogueToQue(actor.QuestsOfNPC[quest_index].Dialogues_Player[1]);
                    actor.Answer_InfoQuest(gameTime, quest_index);
                    break;
                case DialOption_Player.Accept:
                    AddDialogueToQue(actor.QuestsOfNPC[quest_index].Dialogues_Player[2]);
                    actor.QuestsOfNPC[quest_index].Start(player.Level);
                    actor.Answer_AcceptQuest(gameTime, quest_index);
                    break;
                case DialOption_Player.Denie:
                    AddDialogueToQue(actor.QuestsOfNPC[quest_index].Dialogues_Player[3]);
                    actor.QuestsOfNPC[quest_index].Fail();
                    actor.Answer_DenieQuest(gameTime, quest_index);
                    break;
                case DialOption_Player.NeedHelp:
                    AddDialogueToQue(actor.QuestsOfNPC[quest_index].Dialogues_Player[4]);
                    actor.QuestsOfNPC[quest_index].askedForHelp = true;
                    actor.Answer_HelpQuest(gameTime, quest_index);
                    break;
                case DialOption_Player.ComeBackLater:
                    AddDialogueToQue(actor.QuestsOfNPC[quest_index].Dialogues_Player[5]);
                    actor.Answer_WaitQuest(gameTime, quest_index);
                    break;
                case DialOption_Player.QuitRunning:
                    AddDialogueToQue(actor.QuestsOfNPC[quest_index].Dialogues_Player[6]);
                    actor.QuestsOfNPC[quest_index].Fail();
                    actor.Answer_QuitRunningQuest(gameTime, quest_index);
                    break;
                case DialOption_Player.ReadyToFinish:
                    // Items are removed before Finish runs and before the NPC answers.
                    AddDialogueToQue(actor.QuestsOfNPC[quest_index].Dialogues_Player[8]);
                    player.RemoveItem(actor.QuestsOfNPC[quest_index].ItemToGet, actor.QuestsOfNPC[quest_index].ItemAmountToGet);
                    actor.QuestsOfNPC[quest_index].Finish();
                    actor.Answer_FinishQuest(gameTime, player, quest_index);
                    break;
                case DialOption_Player.EndTalk:
                    player.SayGoodByeTo(actor, gameTime);
                    actor.Answer_Bye(gameTime);
                    break;
            }
        }
        /// <summary>
        /// Options whose dialogue has no text are skipped, e.g. slots a quest left without text.
        /// </summary>
        public static void AddDialogueOption(DialogueOption obj)
        {
            if (obj.dialogue.Text != null)
            {
                DialogueOptions.Add(obj);
            }
        }
    }
}
