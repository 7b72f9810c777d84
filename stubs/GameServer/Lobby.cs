// Stand-in for the game's server (not the real server): the messages of a logged-in player
// outside the login: ranking, server notice, and rooms, whose every change is sent to the room.
using System.Collections.Generic;
using System.Linq;

namespace GameServer
{
    public class Room
    {
        /// <summary>
        /// In seat order; the first is the host.
        /// </summary>
        public readonly List<Client> Players = new List<Client>();
        public string Mode = "Single";
        public int Balance;
        public bool Fighting;
    }

    public partial class Server
    {
        void HandleInGame(Client client, string name, Reader r)
        {
            Room room = client.Room;
            switch (name)
            {
                case "GetRankingList":
                    var best = accounts.Values.OrderByDescending(a => a.Wins).ThenBy(a => a.Games - a.Wins).ToList();
                    var reply = Message("GetRankingList", best.Count);
                    foreach (Account a in best)
                    {
                        reply.AddString(a.ShowName.Length > 0 ? a.ShowName : a.Id);
                        reply.AddInt(a.Wins);
                        reply.AddInt(a.Games - a.Wins);
                    }
                    Send(client, reply);
                    return;
                case "GetServerMessage":
                    Send(client, Message("GetServerMessage", Notice));
                    return;
                case "GetRoomList":
                    var list = Message("GetRoomList", rooms.Count);
                    foreach (Room each in rooms)
                    {
                        list.AddInt(each.Players.Count);
                        list.AddInt(each.Fighting ? 2 : 1);
                        list.AddString(each.Mode);
                    }
                    Send(client, list);
                    return;
                case "CreatRoom":
                    if (room != null)
                    {
                        Send(client, Message("CreatRoom", -1));
                        return;
                    }
                    room = new Room();
                    rooms.Add(room);
                    Join(client, room);
                    Send(client, Message("CreatRoom", 0));
                    return;
                case "EnterRoom":
                    int index = r.Int();
                    int result = room != null || index < 0 || index >= rooms.Count ? -3
                        : rooms[index].Fighting ? -1
                        : rooms[index].Players.Count >= 8 ? -2 : 0;
                    if (result == 0)
                    {
                        Join(client, rooms[index]);
                    }
                    Send(client, Message("EnterRoom", result));
                    if (result == 0)
                    {
                        SendRoomInfo(client.Room);
                    }
                    return;
            }
            if (room == null)
            {
                return;
            }
            bool host = room.Players[0] == client;
            switch (name)
            {
                case "LeaveRoom":
                    Leave(client);
                    Send(client, Message("LeaveRoom", 0));
                    return;
                case "GetRoomInfo":
                    Send(client, RoomInfo(room));
                    return;
                case "Message":
                    ToRoom(room, Message("Message", r.String(), r.String()));
                    return;
                case "Kick":
                    string seat = r.String();
                    Client kicked = room.Players.Skip(1).FirstOrDefault(p => p.Account.ShowName == seat);
                    if (host && kicked != null)
                    {
                        Leave(kicked);
                        Send(kicked, Message("BeKick", 0));
                    }
                    return;
                case "PrepareFight":
                case "NotPrepareFight":
                    client.Ready = name == "PrepareFight";
                    SendRoomInfo(room);
                    return;
                case "GameMode":
                    string mode = r.String();
                    if (host)
                    {
                        room.Mode = mode;
                        ToRoom(room, Message("GameMode", mode));
                    }
                    return;
                case "GetGameMode":
                    Send(client, Message("GetGameMode", room.Mode));
                    return;
                case "BallanceMode":
                    int balance = r.Int();
                    if (host)
                    {
                        room.Balance = balance;
                        ToRoom(room, Message("BallanceMode", balance));
                    }
                    else
                    {
                        Send(client, Message("BallanceMode", room.Balance));
                    }
                    return;
                case "StartFight":
                    int start = !host ? -1
                        : room.Players.Count < 2 ? -3
                        : room.Players.Skip(1).Any(p => !p.Ready) ? -2 : 0;
                    Send(client, Message("StartFight", start));
                    if (start == 0)
                    {
                        room.Balance = r.Int();
                        StartMatch(room);
                    }
                    return;
            }
            HandleInBattle(client, room, name, r);
        }

        void Join(Client client, Room room)
        {
            client.Room = room;
            client.Ready = false;
            room.Players.Add(client);
        }

        /// <summary>
        /// A client that leaves its room, logs out or goes away: the next player becomes host, an
        /// empty room goes, and the others see the change.
        /// </summary>
        void Leave(Client client)
        {
            Room room = client.Room;
            if (room == null)
            {
                return;
            }
            LeaveMatch(client, room);
            if (client.Room == null)
            {
                return;
            }
            room.Players.Remove(client);
            client.Room = null;
            client.Ready = false;
            if (room.Players.Count == 0)
            {
                rooms.Remove(room);
                return;
            }
            SendRoomInfo(room);
        }

        ProtocoByte RoomInfo(Room room)
        {
            var info = Message("GetRoomInfo", room.Players.Count);
            foreach (Client p in room.Players)
            {
                Account a = p.Account;
                info.AddString(a.ShowName);
                info.AddInt(p.Ready ? 1 : 0);
                info.AddInt(a.Wins);
                info.AddInt(a.Games);
                info.AddInt(p == room.Players[0] ? 1 : 0);
                info.AddInt(a.Avatar);
                info.AddInt(p.Ready ? 3 : 0);
            }
            return info;
        }

        void SendRoomInfo(Room room)
        {
            if (!room.Fighting)
            {
                ToRoom(room, RoomInfo(room));
            }
        }

        void ToRoom(Room room, ProtocoByte pb)
        {
            foreach (Client p in room.Players)
            {
                Send(p, pb);
            }
        }
    }
}
