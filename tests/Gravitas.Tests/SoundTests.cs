/*
 * Sound requests are gathered and played at most once per 100 ms window. What plays is read from
 * MonoGame's list of playing sound instances.
 */
namespace IxmeLio.Gravitas.Tests
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Reflection;
    using Microsoft.Xna.Framework;
    using Microsoft.Xna.Framework.Audio;
    using Xunit;

    [Collection("Game")]
    public class SoundTests
    {
        [Fact]
        public void RequestsWithinAWindowPlayOnceAtTheLoudestVolume()
        {
            Battle.Start(1, 1, 0);
            TestGame.Run(() =>
            {
                Battle.Place(Battle.Ship(0), 0, 0, 0);
                SoundEffect warp = GravitasGame.Instance.Content.Load<SoundEffect>("SFX/warp");
                var pool = (List<SoundEffectInstance>)typeof(SoundEffect).Assembly.GetType("Microsoft.Xna.Framework.Audio.SoundEffectInstancePool")
                    .GetField("_playingInstances", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
                FieldInfo effect = typeof(SoundEffectInstance).GetField("_effect", BindingFlags.NonPublic | BindingFlags.Instance);
                Func<SoundEffectInstance[]> playing = () => pool.Where(i => effect.GetValue(i) == warp).ToArray();
                // As the game loop does each frame: finished sounds go back to MonoGame's pool.
                FrameworkDispatcher.Update();
                int before = playing().Length;

                SoundManager sounds = new SoundManager();
                sounds.Initialize();
                // The volume falls as 400 over the distance from the player's ship.
                sounds.Play(Sound.Warp, new Vector2(1600, 0));
                sounds.Update(new GameTime(TimeSpan.Zero, TimeSpan.FromMilliseconds(60)));
                sounds.Play(Sound.Warp, new Vector2(800, 0));
                sounds.Play(Sound.Warp, new Vector2(0, 1600));
                Assert.Equal(before, playing().Length);
                sounds.Update(new GameTime(TimeSpan.Zero, TimeSpan.FromMilliseconds(50)));
                sounds.Update(new GameTime(TimeSpan.Zero, TimeSpan.FromMilliseconds(200)));
                Assert.Equal(before + 1, playing().Length);
                Assert.Equal(0.5f, playing().Last().Volume);
            });
        }
    }
}
