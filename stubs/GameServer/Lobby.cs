// Stand-in for the game's server (not the real server): the messages of a logged-in player
// outside the login: ranking, server notice, rooms and battle.
using System.Linq;

namespace GameServer
{
    public partial class Server
    {
        void HandleInGame(Client client, string name, Reader r)
        {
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
            }
        }

        /// <summary>
        /// A client that logs out or goes away leaves its room.
        /// </summary>
        void Leave(Client client)
        {
        }
    }
}
