/*
 * Runs the real game once for the whole test run, on a thread of its own, since MonoGame's
 * graphics context belongs to the thread that made it; tests hand their work to that thread.
 * Frames are stepped with a fixed 1/60 s, and keys reach Keyboard.GetState through MonoGame's
 * own key list, as SDL's key events fill it.
 */
namespace IxmeLio.Gravitas.Tests
{
    using System;
    using System.Collections.Concurrent;
    using System.Collections.Generic;
    using System.Reflection;
    using System.Runtime.ExceptionServices;
    using System.Threading;
    using Microsoft.Xna.Framework;
    using Microsoft.Xna.Framework.Input;
    using Xunit;

    [CollectionDefinition("Game", DisableParallelization = true)]
    public class GameCollection
    {
    }

    public static class TestGame
    {
        public static GravitasGame Game;
        public static ScreenManager Screens { get { return GravitasGame.ScreenManager; } }
        public static Screen Screen { get { return Run(() => Screens.Screen); } }

        static readonly BlockingCollection<Action> work = new BlockingCollection<Action>();
        static readonly MethodInfo update = typeof(Game).GetMethod("Update", BindingFlags.Instance | BindingFlags.NonPublic);
        static readonly MethodInfo draw = typeof(Game).GetMethod("Draw", BindingFlags.Instance | BindingFlags.NonPublic);
        static readonly FieldInfo keyList = typeof(Keyboard).GetField("_keys", BindingFlags.Static | BindingFlags.NonPublic);
        static TimeSpan total;

        static Thread thread;
        public static readonly string StorageRoot = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "gravitas-tests-" + Environment.ProcessId);

        /// <summary>Runs the action on the game's thread and rethrows what it throws.</summary>
        public static void Run(Action action)
        {
            lock (work)
            {
                if (thread == null)
                {
                    thread = new Thread(() => { foreach (Action a in work.GetConsumingEnumerable()) a(); });
                    thread.IsBackground = true;
                    thread.Start();
                    // The settings: a gamer signed in on pad One, and saves in a folder of the run's own.
                    Environment.SetEnvironmentVariable("GRAVITAS_GAMERTAGS", "Tester");
                    Environment.SetEnvironmentVariable("GRAVITAS_STORAGE_ROOT", StorageRoot);
                    Run(() =>
                    {
                        Game = new GravitasGame();
                        Game.RunOneFrame();
                    });
                }
            }
            run(action);
        }

        static void run(Action action)
        {
            Exception error = null;
            using (ManualResetEventSlim done = new ManualResetEventSlim())
            {
                work.Add(() =>
                {
                    try { action(); }
                    catch (Exception e) { error = e; }
                    done.Set();
                });
                done.Wait();
            }
            if (error != null)
                ExceptionDispatchInfo.Capture(error).Throw();
        }

        public static T Run<T>(Func<T> func)
        {
            T result = default(T);
            Run(() => { result = func(); });
            return result;
        }

        /// <summary>Runs frames with these keys held, drawing every tenth frame and the last.</summary>
        public static void Frames(int count, params Keys[] held)
        {
            Run(() =>
            {
                List<Keys> keys = (List<Keys>)keyList.GetValue(null);
                keys.Clear();
                keys.AddRange(held);
                for (int i = 1; i <= count; i++)
                {
                    GameTime time = new GameTime(total += TimeSpan.FromSeconds(1 / 60.0), TimeSpan.FromSeconds(1 / 60.0));
                    update.Invoke(Game, new object[] { time });
                    if (i % 10 == 0 || i == count)
                        draw.Invoke(Game, new object[] { time });
                }
                keys.Clear();
            });
        }

        /// <summary>Holds the keys for a frame, then lets them go for a frame.</summary>
        public static void Press(params Keys[] held)
        {
            Frames(1, held);
            Frames(1);
        }

        /// <summary>Runs frames ten at a time until the condition holds, failing past the limit.</summary>
        public static void Until(Func<bool> condition, int limit, params Keys[] held)
        {
            for (int i = 0; !Run(condition); i += 10)
            {
                Assert.True(i < limit, "condition not met in " + limit + " frames");
                Frames(10, held);
            }
        }

        /// <summary>Takes the game back to the title screen with nobody joined.</summary>
        public static void ToTitle()
        {
            Run(() =>
            {
                foreach (IPlayer player in GravitasGame.PlayerManager.Players.ToArray())
                    GravitasGame.PlayerManager.RemovePlayer(player);
                GravitasGame.PlayerManager.Update();
                Screens.NextScreen = Screen.Title;
            });
            Frames(2);
            Assert.Equal(Screen.Title, Screen);
        }
    }
}
