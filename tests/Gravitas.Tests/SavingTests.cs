/*
 * A queued save runs on the stats manager's next update and writes each player's data as XML
 * through the save device, into the harness's storage folder; reading it back checks the
 * dictionaries' XML form too.
 */
namespace IxmeLio.Gravitas.Tests
{
    using System.IO;
    using System.Xml.Serialization;
    using Xunit;

    [Collection("Game")]
    public class SavingTests
    {
        [Fact]
        public void AQueuedSaveIsWrittenOnTheNextUpdate()
        {
            TestGame.ToTitle();
            string file = Path.Combine(TestGame.StorageRoot, "Gravitas", "Saver");
            PlayerSaveData data = new PlayerSaveData { Name = "Saver", Shots = 7 };
            data.VsPlayerKills.AddOrUpdate("Ada", 2);
            data.VsPlayerKills.AddOrUpdate("Bob", 1);
            Player player = new Player();
            player.Name.Clear().Append("Saver");
            try
            {
                TestGame.Run(() =>
                {
                    Arena.GameArena.Clear();
                    GravitasGame.StatsManager.FreshData[player] = data;
                    GravitasGame.StatsManager.Save();
                });
                Assert.False(File.Exists(file));
                TestGame.Frames(1);
            }
            finally
            {
                TestGame.Run(() => GravitasGame.StatsManager.FreshData.Remove(player));
            }
            PlayerSaveData read;
            using (FileStream stream = File.OpenRead(file))
                read = (PlayerSaveData)new XmlSerializer(typeof(PlayerSaveData)).Deserialize(stream);
            Assert.Equal(7, read.Shots);
            Assert.Equal(data.VsPlayerKills, read.VsPlayerKills);
            Assert.Empty(read.VsPlayerDeaths);
        }
    }
}
