/*
 * Records per-player game statistics for a session and saves them. StatsManager keeps one
 * PlayerSaveData per Player, updated by Kill, Fire, TorpedoDestroyed, RoundOver and MatchOver.
 * Each of these returns early when the device manager reports cancellation or RecordStats is off.
 * Saving goes through a queue of actions that Update runs one at a time, and each action clears
 * CurrentAction so the next can start.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.GamerServices;

namespace IxmeLio.Gravitas
{
    public class PlayerSaveData
    {
        public string Name;
        public int TotalMatches;
        public int TotalRounds;
        public int VsAnonymousPlayerKills;
        public int VsAnonymousPlayerDeaths;
        public int VsAIKills;
        public int VsAIDeaths;
        public int Suicides;
        public int DoubleKills;
        public int TripleKills;
        public int MultiKills;
        public int Shots;
        public int Points;
        public int Warps;
        public int WarpAndFires;
        public int TripleShots;
        public int WarpKills;
        public int WarpDeaths;
        public int WarpSuicides;
        public int Survivals;
        public int FirstShotDeaths;

        /// <summary>
        /// This is a read-only property, so XmlSerializer does not write it; it is recomputed from
        /// the stored counts each time.
        /// </summary>
        public int TotalKills
        {
            get
            {
                return this.VsAIKills
                       + this.VsAnonymousPlayerKills
                       + this.VsPlayerKills.Sum(x => x.Value);
            }
        }

        /// <summary>
        /// Suicides count as deaths: 2 AI deaths plus 1 suicide give 3.
        /// </summary>
        public int TotalDeaths
        {
            get
            {
                return this.VsAIDeaths
                       + this.VsAnonymousPlayerDeaths
                       + this.VsPlayerDeaths.Sum(x => x.Value)
                       + this.Suicides;
            }
        }

        /// <summary>
        /// Returns 0 instead of dividing by zero. Otherwise 5 kills and 2 deaths give 2.5.
        /// </summary>
        public float TotalKillDeathRatio()
        {
            if (this.TotalDeaths == 0)
            {
                return 0f;
            }
            return (float)this.TotalKills / this.TotalDeaths;
        }

        public float VsAIKillDeathRatio()
        {
            if (this.VsAIDeaths == 0)
            {
                return 0f;
            }
            return (float)this.VsAIKills / this.VsAIDeaths;
        }

        /// <summary>
        /// Returns 0 unless both dictionaries hold the name and the death count is non-zero.
        /// Otherwise 4 kills against 2 deaths give 2.
        /// </summary>
        public float VsPlayerKillDeathRatio(string name)
        {
            if (!this.VsPlayerKills.ContainsKey(name))
                return 0f;

            if (!this.VsPlayerDeaths.ContainsKey(name))
                return 0f;

            if (this.VsPlayerDeaths[name] == 0)
                return 0f;

            return (float)this.VsPlayerKills[name] / this.VsPlayerDeaths[name];
        }

        public float MillionsKilled;

        /// <summary>
        /// These counters are keyed by a player's name text. RoundOver and MatchOver also count
        /// each player against its own name.
        /// </summary>
        public SerializableIntValuedDictionary<string> VsPlayerMatches = new SerializableIntValuedDictionary<string>();
        public SerializableIntValuedDictionary<string> VsPlayerRounds = new SerializableIntValuedDictionary<string>();
        public SerializableIntValuedDictionary<string> VsPlayerKills = new SerializableIntValuedDictionary<string>();
        public SerializableIntValuedDictionary<string> VsPlayerDeaths = new SerializableIntValuedDictionary<string>();

        // lobby color
        public int LobbyColorIndex;
    }

    public class StatsManager
    {
        protected const int waitTime = 5;
        public int ErrorCount;

        public Dictionary<Player, PlayerSaveData> HistoricalData = new Dictionary<Player, PlayerSaveData>();
        /// <summary>
        /// FreshData is the record that the event methods update and that saveData writes.
        /// </summary>
        public Dictionary<Player, PlayerSaveData> FreshData = new Dictionary<Player, PlayerSaveData>();

        public List<Player> Players = new List<Player>();

        /// <summary>
        /// Update runs these one at a time. An action must set CurrentAction back to null, or
        /// nothing further is dequeued.
        /// </summary>
        public Queue<Action> Pending = new Queue<Action>();
        public Action CurrentAction;

        protected int retryDelay;
        protected bool retrying;

        /// <summary>
        /// Creates an empty record named after the player, replacing any existing one. p is
        /// dereferenced directly, so the argument must be a Player.
        /// </summary>
        public void AddPlayer(IGravitasPlayer player)
        {
            var p = player as Player;
            PlayerSaveData data = new PlayerSaveData();
            data.Name = p.Name.ToString();

            FreshData[p] = data;
            Players.Add(p);
        }

        /// <summary>
        /// Clearing CurrentAction lets Update start the next pending action even if one was in
        /// progress. The current players are then re-added with empty records.
        /// </summary>
        public void ResetPlayers()
        {
            this.FreshData.Clear();
            this.HistoricalData.Clear();
            this.Players.Clear();
            this.CurrentAction = null;
            CheckLoadAllPlayers();
        }

        public void SetColor(Player player)
        {
        }

        public void Update()
        {
            if (this.CurrentAction == null && this.Pending.Count > 0)
            {
                this.CurrentAction = this.Pending.Dequeue();
                this.CurrentAction();
            }
        }

        public void CheckLoadAllPlayers()
        {
            // Only players not already tracked get a record, so calling this again keeps existing
            // counts.
            foreach (Player player in GravitasGame.PlayerManager.Players)
            {
                if (!this.Players.Contains(player))
                {
                    this.AddPlayer(player);
                }
            }
        }

        /// <summary>
        /// torpedoOwner is credited and shipOwner is charged; a non-Player becomes null after the
        /// cast and counts as the AI. Both players must already have records, because FreshData's
        /// indexer throws for a missing key.
        /// </summary>
        public void Kill(IGravitasPlayer torpedoOwner, IGravitasPlayer shipOwner, int killCount)
        {
            if (GravitasGame.DeviceManager.Cancelled)
                return;

            if (!Arena.GameArena.ArenaSettings.RecordStats)
                return;

            Player a = torpedoOwner as Player;
            Player b = shipOwner as Player;

            if (a != null)
            {
                // The order of these tests matters. A signed-out player's self-kill fails the a !=
                // b test and lands in Suicides, and only two distinct signed-in players reach the
                // per-name counters.
                if (b == null)
                    this.FreshData[a].VsAIKills++;
                else if (!b.SignedIn && a != b)
                    this.FreshData[a].VsAnonymousPlayerKills++;
                else if (a == b)
                {
                    this.FreshData[a].Suicides++;
                    if(a.FireType==FireType.WarpAndFire)
                        this.FreshData[a].WarpSuicides++;
                }
                else
                {
                    FreshData[a].VsPlayerKills.SafeIncrement(b.Name.ToString());
                    FreshData[b].VsPlayerDeaths.SafeIncrement(a.Name.ToString());
                }
                if(a != b && a.FireType==FireType.WarpAndFire)
                    this.FreshData[a].WarpKills++;

                // Example: killCount 3 against another player adds one TripleKills and 3 Points. A
                // suicide still counts double or triple kills but adds no points.
                if(killCount==2)
                    this.FreshData[a].DoubleKills++;
                if(killCount==3)
                    this.FreshData[a].TripleKills++;
                if(killCount>3)
                    this.FreshData[a].MultiKills++;
                if(a != b)
                    this.FreshData[a].Points += killCount;
            }
            else if (b != null)
            {
                    this.FreshData[b].VsAIDeaths++;
            }
            // These apply to the victim whoever the killer was, including in a self-kill.
            if (b != null)
            {
                if (b.FireType == FireType.Warp || b.FireType == FireType.WarpAndFire)
                    this.FreshData[b].WarpDeaths++;

                if(ArenaStatic.ShotsFired <=1)
                    this.FreshData[b].FirstShotDeaths++;
            }
        }

        public void Fire(IGravitasPlayer player)
        {
            if (GravitasGame.DeviceManager.Cancelled)
                return;

            if (!Arena.GameArena.ArenaSettings.RecordStats)
                return;

            Player p = player as Player;
            if (p != null)
            {
                this.FreshData[p].Shots++;
                // WarpAndFire counts as a warp too, so Warps includes every WarpAndFire shot.
                switch(p.FireType)
                {
                    case FireType.WarpAndFire:
                        FreshData[p].WarpAndFires++;
                        FreshData[p].Warps++;
                        break;
                    case FireType.Warp:
                        FreshData[p].Warps++;
                        break;
                    case FireType.TripleShot:
                        FreshData[p].TripleShots++;
                        break;
                }
            }
        }

        public int TorpedoDestroyed(Torpedo torpedo, Planet planet)
        {
            if (GravitasGame.DeviceManager.Cancelled)
                return 0;

            if (!Arena.GameArena.ArenaSettings.RecordStats)
                return 0;

            Player owner = torpedo.OwnerPlayer as Player;
            if (owner != null)
            {
                if (planet.PlanetType == PlanetType.Earth1 || planet.PlanetType == PlanetType.Earth2)
                {
                    // Radius squared over 600, truncated: radius 100 gives 10000 / 600 = 16. Only
                    // Earth planets score, and the same value is returned to the caller.
                    int points = (int)(planet.Radius * planet.Radius / 600f);
                    FreshData[owner].MillionsKilled += points;
                    return points;
                }
            }

            return 0;
        }

        public void RoundOver(IGravitasPlayer survivor)
        {
            if (GravitasGame.DeviceManager.Cancelled)
                return;

            if (!Arena.GameArena.ArenaSettings.RecordStats)
                return;

            Player survivingPlayer = survivor as Player;
            // Only a signed-in survivor gets the survival and its point, but every tracked
            // player's round counts go up.
            if (survivingPlayer != null && survivingPlayer.SignedIn)
            {
                this.FreshData[survivingPlayer].Survivals++;
                this.FreshData[survivingPlayer].Points++;
            }
            foreach (Player x in this.Players)
            {
                FreshData[x].TotalRounds++;
                // Each record gains one increment per tracked player, its own name included, so
                // with 3 players each record gets 3.
                foreach(Player y in this.Players)
                {
                    FreshData[x].VsPlayerRounds.SafeIncrement(y.Name.ToString());
                }
            }
        }
        
        public void MatchOver()
        {
            if (GravitasGame.DeviceManager.Cancelled)
                return;

            if (!Arena.GameArena.ArenaSettings.RecordStats)
                return;

            // Signed-out players get no match counts, but their records are still saved.
            foreach (Player player in Players)
            {
                if (player.SignedIn)
                {
                    this.FreshData[player].TotalMatches++;
                    foreach (Player p in Players)
                    {
                        FreshData[player].VsPlayerMatches.SafeIncrement(p.Name.ToString());
                    }
                }
            }
            Save();
        }

        public void Save()
        {
            if (GravitasGame.DeviceManager.Cancelled)
                return;

            if (!Arena.GameArena.ArenaSettings.RecordStats)
                return;

            // The write is deferred until Update next finds no action running.
            Pending.Enqueue(saveData);
        }

        void saveData()
        {
            EasyStorage.FileAction action = null;
            
            // saving data is awesome.
            var xml = new XmlSerializer(typeof(PlayerSaveData));
            // Each record is saved under "Gravitas" with the player's name as its file name, so
            // two players with the same name write the same file.
            foreach (var playerData in FreshData)
            {
                action = delegate(System.IO.Stream stream)
                {
                    xml.Serialize(stream, playerData.Value);
                };

                GravitasGame.SharedSave.Save("Gravitas", playerData.Key.Name.ToString(), action);
            }

            // Ends this action so that Update can dequeue the next pending one.
            this.CurrentAction = null;
        }
    }
}
