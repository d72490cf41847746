/*
 * Runs the built game as a process of its own, with a sound driver that does not exist so that its
 * start throws, and looks on the test's display (with xdotool) for the crash window, which is
 * titled with the exception's message.
 */
namespace IxmeLio.Gravitas.Tests
{
    using System;
    using System.Diagnostics;
    using System.Threading;
    using Xunit;

    [Collection("Game")]
    public class CrashTests
    {
        [Fact]
        public void AnExceptionInTheStartShowsTheCrashWindow()
        {
            ProcessStartInfo start = new ProcessStartInfo("dotnet", "Gravitas.dll") { WorkingDirectory = AppContext.BaseDirectory };
            start.Environment["ALSOFT_DRIVERS"] = "none-such";
            using (Process game = Process.Start(start))
            {
                try
                {
                    bool shown = false;
                    for (int i = 0; i < 120 && !shown; i++)
                    {
                        Thread.Sleep(250);
                        using (Process search = Process.Start("xdotool", new[] { "search", "--name", "OpenAL device could not be initialized" }))
                        {
                            search.WaitForExit();
                            shown = search.ExitCode == 0;
                        }
                    }
                    Assert.True(shown);
                    Assert.False(game.WaitForExit(1000));
                }
                finally
                {
                    game.Kill();
                }
            }
        }
    }
}
