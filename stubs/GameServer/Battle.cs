// Stand-in for the game's server (not the real server): a room's match. It puts the players on
// two teams, picks the map, spawn points, targets and models, relays the battle messages with the
// sender's id, keeps hp, kills and the targets' hp, runs the match clock with its map events, and
// ends the match with the result, which it adds to the accounts.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;

namespace GameServer
{
    public class Fighter
    {
        public int Team;
        public float Hp = Server.TankHp;
        public float Kills;
        public bool Dead;
    }

    public class Match
    {
        public readonly Dictionary<Client, Fighter> Fighters = new Dictionary<Client, Fighter>();
        public float RedTarget;
        public float BlueTarget;
        public int SecondsLeft;
        public Timer Clock;
    }

    public partial class Server
    {
        public const float TankHp = 100;
        /// <summary>
        /// Each map has this many spawn groups a team, of four points each, and two positions for
        /// each target, the ammo point and the nuclear pickup, four for the suns, three titles.
        /// </summary>
        const int SpawnGroups = 2;
        const int Positions = 2;
        const int SunPositions = 4;
        const int Titles = 3;

        public int MatchSeconds = 180;
        /// <summary>
        /// The model every player gets (0 to 5), or -1 for the rule below.
        /// </summary>
        public int Model = -1;
        public float TargetHp = 30;
        readonly Dictionary<Room, Match> matches = new Dictionary<Room, Match>();
        readonly Random random = new Random();

        /// <summary>
        /// Seats alternate red and blue; every player gets a model of the six at random, the same
        /// one for everybody when the room is balanced.
        /// </summary>
        void StartMatch(Room room)
        {
            room.Fighting = true;
            var match = new Match { RedTarget = TargetHp, BlueTarget = TargetHp, SecondsLeft = MatchSeconds };
            matches[room] = match;
            int model = Model >= 0 ? Model : random.Next(6);
            var fight = Message("Fight", room.Mode, room.Players.Count, random.Next(4));
            for (int i = 0; i < room.Players.Count; i++)
            {
                Client p = room.Players[i];
                p.Ready = false;
                var f = new Fighter { Team = i % 2 + 1 };
                match.Fighters[p] = f;
                fight.AddString(p.Account.Id);
                fight.AddInt(f.Team);
                fight.AddInt(i / 2 / 4 % SpawnGroups);
                fight.AddInt(i / 2 % 4);
                fight.AddInt(room.Balance == 1 || Model >= 0 ? model : random.Next(6));
            }
            fight.AddFloat(TargetHp);
            fight.AddInt(random.Next(Positions));
            fight.AddInt(random.Next(Positions));
            fight.AddInt(random.Next(Positions));
            if (room.Mode == "Jump")
            {
                fight.AddString(string.Join("+", Enumerable.Range(0, Titles).Select(_ => random.Next(2))));
            }
            ToRoom(room, fight);
            match.Clock = new Timer(_ => Tick(room, match), null, 1000, 1000);
        }

        /// <summary>
        /// Each second: the time left, and at a quarter, a half and three quarters of the match the
        /// party, the suns and the nuclear pickup.
        /// </summary>
        void Tick(Room room, Match match)
        {
            lock (gate)
            {
                if (!matches.ContainsKey(room) || matches[room] != match)
                {
                    return;
                }
                match.SecondsLeft--;
                ToRoom(room, Message("Timer", match.SecondsLeft));
                int elapsed = MatchSeconds - match.SecondsLeft;
                if (elapsed == MatchSeconds / 4)
                {
                    ToRoom(room, Message("Funny"));
                }
                if (elapsed == MatchSeconds / 2)
                {
                    ToRoom(room, Message("Sun", random.Next(SunPositions), random.Next(SunPositions)));
                }
                if (elapsed == MatchSeconds * 3 / 4)
                {
                    ToRoom(room, Message("SpawnNuclear", random.Next(Positions)));
                }
                if (match.SecondsLeft <= 0)
                {
                    int winner = match.RedTarget > match.BlueTarget ? 1 : match.BlueTarget > match.RedTarget ? 2 : 3;
                    EndMatch(room, match, winner, "True");
                }
            }
        }

        /// <summary>
        /// Coins: 10 a game, 10 a kill, 20 more for a win; the accounts count the game.
        /// </summary>
        void EndMatch(Room room, Match match, int winner, string byTime)
        {
            var coins = new List<string>();
            foreach (var pair in match.Fighters)
            {
                bool won = pair.Value.Team == winner;
                float earned = 10 + 10 * pair.Value.Kills + (won ? 20 : 0);
                Account a = pair.Key.Account;
                a.Coins += earned;
                a.Games++;
                a.Wins += won ? 1 : 0;
                coins.Add(a.Id + "-" + earned);
            }
            ToRoom(room, Message("Result", winner, byTime, room.Mode, string.Join("+", coins)));
            Dissolve(room, match);
        }

        void Dissolve(Room room, Match match)
        {
            match.Clock.Dispose();
            matches.Remove(room);
            rooms.Remove(room);
            foreach (Client p in room.Players)
            {
                p.Room = null;
                p.Ready = false;
            }
            room.Players.Clear();
        }

        void HandleInBattle(Client client, Room room, string name, Reader r)
        {
            Match match;
            if (!matches.TryGetValue(room, out match) || !match.Fighters.ContainsKey(client))
            {
                return;
            }
            Fighter me = match.Fighters[client];
            switch (name)
            {
                case "UpdateUnitInfo":
                case "Shooting":
                case "N2Shooting":
                case "N3Shooting":
                case "N4Shooting":
                case "N5Shooting":
                case "N6Shooting":
                case "BigTank":
                case "Sheid":
                case "Nuclear":
                case "Arrow":
                case "Obstancle":
                case "Landmine":
                    var relay = Message(name, client.Account.Id);
                    relay.byte_ = relay.byte_.Concat(r.Rest()).ToArray();
                    ToRoom(room, relay);
                    return;
                case "Hit":
                    string targetId = r.String();
                    float damage = r.Float();
                    var target = match.Fighters.FirstOrDefault(f => f.Key.Account.Id == targetId);
                    if (target.Key == null)
                    {
                        return;
                    }
                    ToRoom(room, Message("Hit", client.Account.Id, targetId, damage));
                    target.Value.Hp -= damage;
                    if (target.Value.Hp <= 0 && !target.Value.Dead)
                    {
                        target.Value.Dead = true;
                        me.Kills += target.Key != client ? 1 : 0;
                    }
                    return;
                case "RedKillBoss":
                case "BlueKillBoss":
                    r.String();
                    float hurt = r.Float();
                    bool red = name == "RedKillBoss";
                    float left = red ? match.RedTarget -= hurt : match.BlueTarget -= hurt;
                    ToRoom(room, Message(name, client.Account.Id, Math.Max(left, 0f)));
                    if (left <= 0)
                    {
                        EndMatch(room, match, red ? 2 : 1, "False");
                    }
                    return;
                case "Respawn":
                    me.Hp = TankHp;
                    me.Dead = false;
                    ToRoom(room, Message("Respawn", client.Account.Id, random.Next(SpawnGroups)));
                    return;
                case "GetPlayer":
                    var list = Message("GetPlayer", match.Fighters.Count);
                    foreach (var pair in match.Fighters)
                    {
                        list.AddString(pair.Key.Account.ShowName);
                        list.AddInt(pair.Value.Team);
                        list.AddFloat(pair.Value.Kills);
                        list.AddInt(pair.Key.Account.Avatar);
                        list.AddString(pair.Value.Dead ? "True" : "False");
                    }
                    Send(client, list);
                    return;
                case "LeaveFromGameToRoom":
                    Send(client, Message("LeaveFromGameToRoom", 0));
                    Leave(client);
                    return;
            }
        }

        /// <summary>
        /// A player who leaves a match; when a whole team has gone, the other team wins by it.
        /// </summary>
        void LeaveMatch(Client client, Room room)
        {
            Match match;
            if (!matches.TryGetValue(room, out match) || !match.Fighters.Remove(client))
            {
                return;
            }
            int[] teams = match.Fighters.Values.Select(f => f.Team).Distinct().ToArray();
            if (teams.Length == 1)
            {
                ToRoom(room, Message("ExitResult", teams[0]));
                room.Players.Remove(client);
                client.Room = null;
                foreach (Client p in match.Fighters.Keys)
                {
                    p.Account.Games++;
                    p.Account.Wins++;
                }
                Dissolve(room, match);
            }
            else if (teams.Length == 0)
            {
                Dissolve(room, match);
            }
        }
    }
}
