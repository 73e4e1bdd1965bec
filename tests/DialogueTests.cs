/*
 * Conversation tests that run inside GameHarness.Run on the game's thread and load a level by
 * index first. TalkTo opens a talk the way the player would. Drain then plays the queued lines and
 * returns their text, Options lists the offered answers and Choose selects one, so each step
 * checks text rather than drawing. Quests are moved on by adding an item to the inventory and
 * interacting again.
 */
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Xunit;
using static RolePlaying.Tests.GameHarness;

namespace RolePlaying.Tests
{
    public class DialogueTests
    {
        /// <summary>Stands the player at an NPC and presses E.</summary>
        private static NPC TalkTo(Level level, KindOfNPC kind)
        {
            // Single needs exactly one NPC of this kind in the level and throws otherwise.
            NPC npc = level.charactersInlevel.Single(c => c.typeNPC == kind);
            // Puts the player 8 units below the NPC, close enough for the assert below to find
            // that NPC as the one being acted with.
            level.Player.Position = npc.Position + new Vector2(0, 8);
            // The move gets a frame of its own, so the interact request in the next frame starts
            // from the new position.
            Frames(level, 1);
            level.Player.ShallInteract = true;
            Frames(level, 1);
            Assert.Same(npc, level.Player.ActingNPC);
            return npc;
        }

        [Fact]
        public void TalkingGreetsNamesAndSaysGoodbye()
        {
            Run(game =>
            {
                Level level = Load(game, 0);
                Player player = level.Player;
                TalkTo(level, KindOfNPC.Wizard);
                Assert.True(player.IsInteract);
                // Opening the talk queues two lines, which Drain returns in play order.
                Assert.Equal(new[] { "Was liegt an?", "Ich begruesse dich!" }, Drain(player));
                Assert.Equal(new[] { "Wer bist du?", "Kann ich dir irgendwie helfen?", "Bis spaeter! [ENDE]" }, Options());
                Choose(player, "Wer bist du?");
                // The chosen answer is queued first, ahead of the NPC's reply.
                Assert.Equal(new[] { "Wer bist du?", "Ich bin der Zauberer." }, Drain(player));
                // A question that has been asked drops out of the answers.
                Assert.DoesNotContain("Wer bist du?", Options());
                Choose(player, "Bis spaeter! [ENDE]");
                // "Bis spaeter!" shares the clip queued just before it, so it is skipped.
                Assert.Equal(new[] { "Bis spaeter! [ENDE]", "Wir sehen uns!" }, Drain(player));
                Assert.False(player.IsInteract);
            });
        }

        [Fact]
        public void WizardTakesTheBeerAndGivesKey123()
        {
            Run(game =>
            {
                Level level = Load(game, 0);
                Player player = level.Player;
                NPC wizard = TalkTo(level, KindOfNPC.Wizard);
                Quest quest = wizard.QuestsOfNPC[0];
                Choose(player, "Kann ich dir irgendwie helfen?");
                Assert.Contains("Meine Kehle ist trocken. Bring mir ein Bier, dann helfe ich dir!", Drain(player));
                Choose(player, "Klar, ich besorge dir ein Bier.");
                // Accepting arms the item check that the next interaction runs against the
                // inventory.
                Assert.True(quest.shallCheckForItem);

                // The player still stands at the wizard, so ShallInteract and one frame are enough
                // to reopen the talk.
                player.AddToInventory(new Beer(level, Vector2.Zero, 1), 1);
                player.ShallInteract = true;
                Frames(level, 1);
                Assert.Equal(QuestState.GiftReady, quest.state);
                Choose(player, "Hier ist dein Bier!");
                // -1 means no beer slot is left: the hand-over took the only beer.
                Assert.Equal(-1, player.InvContainsItemAt(KindOfItem.Beer));
                Assert.True(player.HasKey(123));
                Assert.Equal(QuestState.Done, quest.state);
                Assert.DoesNotContain(DialogueMaster.DialogueOptions, o => o.type == DialOption_Player.QuitRunning);
            });
        }

        [Fact]
        public void GirlsQuestNeedsACoinAndEndsTheLevel()
        {
            Run(game =>
            {
                Level level = Load(game, 0);
                Player player = level.Player;
                TalkTo(level, KindOfNPC.Girl);
                // Without a coin, the question to the girl is not offered.
                Assert.DoesNotContain("Wie komme ich von dieser Insel weg?", Options());
                Choose(player, "Bis spaeter! [ENDE]");
                // Draining runs the extra update that ends the talk, so the next interaction opens
                // a new one.
                Drain(player);

                player.AddToInventory(new Coin(level, Vector2.Zero, 1), 1);
                player.ShallInteract = true;
                Frames(level, 1);
                // With a coin in the inventory the girl's quest is Ready and her question appears.
                Assert.Equal(QuestState.Ready, player.ActingNPC.QuestsOfNPC[0].state);
                Choose(player, "Wie komme ich von dieser Insel weg?");
                Assert.Contains("Gib mir eine Muenze und ich zeige dir den Weg von der Insel.", Drain(player));
                Choose(player, "Abgemacht, hier ist die Muenze.");
                // ReachedExit turns true one frame after the deal.
                Frames(level, 1);
                Assert.True(level.ReachedExit);
            });
        }

        [Fact]
        public void WanderingNpcsDrawEveryDirection()
        {
            Run(game =>
            {
                NPC orc = Load(game, 2).charactersInlevel.Single(c => c.typeNPC == KindOfNPC.Orc);
                HashSet<FaceDirection> seen = new HashSet<FaceDirection>();
                for (int i = 0; i < 40; i++)
                {
                    // All four walk flags are reopened before each pick, so an earlier pick cannot
                    // exclude a direction.
                    orc.allow_WalkUp = orc.allow_WalkDown = orc.allow_WalkLeft = orc.allow_WalkRight = true;
                    orc.SelectAnotherWalkDirection(NextTime());
                    seen.Add(orc.viewDirection);
                }
                Assert.Equal(4, seen.Count);
            });
        }
    }
}
