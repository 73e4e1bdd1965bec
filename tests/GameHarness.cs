using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Threading;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace RolePlaying.Tests
{
    /// <summary>
    /// Runs the real game on one thread of its own, since its OpenGL context belongs to the thread
    /// that made it, and drives its levels frame by frame.
    /// </summary>
    public static class GameHarness
    {
        private static readonly BlockingCollection<Action> work = new BlockingCollection<Action>();
        private static PlatformerGame game;
        private static TimeSpan clock = TimeSpan.Zero;

        /// <summary>The level the game opened on its first frame.</summary>
        public static Level FirstLevel { get; private set; }

        static GameHarness()
        {
            Directory.SetCurrentDirectory(AppContext.BaseDirectory);
            new Thread(() => { foreach (Action action in work.GetConsumingEnumerable()) action(); }) { IsBackground = true }.Start();
        }

        public static void Run(Action<PlatformerGame> test)
        {
            ExceptionDispatchInfo error = null;
            using (ManualResetEventSlim done = new ManualResetEventSlim())
            {
                work.Add(() =>
                {
                    try
                    {
                        if (game == null)
                        {
                            game = new PlatformerGame();
                            game.RunOneFrame();
                            FirstLevel = Global.currentLevel;
                        }
                        ResetShared();
                        test(game);
                    }
                    catch (Exception e) { error = ExceptionDispatchInfo.Capture(e); }
                    finally { done.Set(); }
                });
                done.Wait();
            }
            error?.Throw();
        }

        private static void ResetShared()
        {
            Queue.Clear();
            DialogueMaster.DialogueOptions.Clear();
            DialogueMaster.DiaOptionSelectionIndex = 0;
            InventoryMaster.DisplaySecondInventory = false;
            InventoryMaster.FrameOnSecondInventory = false;
            InventoryMaster.ResetFramePosition();
        }

        public static List<Dialogue> Queue
        {
            get { return (List<Dialogue>)typeof(DialogueMaster).GetField("DialogueQue", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null); }
        }

        /// <summary>Loads level <paramref name="index"/> the way the game moves to its next level.</summary>
        public static Level Load(PlatformerGame game, int index)
        {
            typeof(PlatformerGame).GetField("levelIndex", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(game, index - 1);
            LoadNextLevel(game);
            return Global.currentLevel;
        }

        /// <summary>What Space does once the level's exit is reached.</summary>
        public static void LoadNextLevel(PlatformerGame game)
        {
            typeof(PlatformerGame).GetMethod("LoadNextLevel", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(game, null);
        }

        public static GameTime NextTime()
        {
            clock += TimeSpan.FromSeconds(1 / 60.0);
            return new GameTime(clock, TimeSpan.FromSeconds(1 / 60.0));
        }

        /// <summary>Updates the level for some frames with the given keys held.</summary>
        public static void Frames(Level level, int count, params Keys[] keys)
        {
            for (int i = 0; i < count; i++)
                level.Update(NextTime(), new KeyboardState(keys), new GamePadState(), new AccelerometerState(), DisplayOrientation.Default);
        }

        /// <summary>Plays every queued line and returns their texts.</summary>
        public static List<string> Drain(Player player)
        {
            List<string> texts = new List<string>();
            while (Queue.Count > 0)
            {
                clock += TimeSpan.FromMinutes(1);
                DialogueMaster.Update(new GameTime(clock, TimeSpan.Zero), player);
                texts.Add(DialogueMaster.DialogueTextToDisplay);
            }
            // One more update with the queue empty: ends the talk after a final line.
            clock += TimeSpan.FromMinutes(1);
            DialogueMaster.Update(new GameTime(clock, TimeSpan.Zero), player);
            return texts;
        }

        /// <summary>What Enter does on the answer with the given text.</summary>
        public static void Choose(Player player, string text)
        {
            DialogueMaster.DiaOptionSelectionIndex = DialogueMaster.DialogueOptions.FindIndex(o => o.dialogue.Text == text);
            Assert.True(DialogueMaster.DiaOptionSelectionIndex >= 0, "no answer " + text);
            DialogueMaster.SelectDialogueOption(player, player.ActingNPC, NextTime());
        }

        public static List<string> Options()
        {
            return DialogueMaster.DialogueOptions.ConvertAll(o => o.dialogue.Text);
        }
    }
}
