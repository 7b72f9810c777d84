// Stand-in for the game's server (not the real server): a TCP program on loopback that speaks the
// client's framing (a 4-byte length in machine byte order, then a ProtocoByte body) and answers
// its messages from state kept in memory: accounts, who is online, rooms and matches.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;

namespace GameServer
{
    public class Account
    {
        public string Id;
        public string Password;
        public int Avatar;
        public string ShowName = string.Empty;
        public int Wins;
        public int Games;
        public float Coins;
    }

    /// <summary>
    /// One connected client.
    /// </summary>
    public class Client
    {
        public Socket Socket;
        public Account Account;
        public bool Refused;
        public Room Room;
        public bool Ready;
    }

    public partial class Server
    {
        public int Port = 1597;
        /// <summary>
        /// Clients older than this are refused at login.
        /// </summary>
        public int RequiredVersion = 17;
        /// <summary>
        /// Connections past this many are answered "Server" "Full".
        /// </summary>
        public int MaxPlayers = 50;
        public string Notice = "欢迎来到坦克大战";

        readonly object gate = new object();
        readonly Dictionary<string, Account> accounts = new Dictionary<string, Account>();
        readonly List<Client> clients = new List<Client>();
        readonly List<Room> rooms = new List<Room>();
        TcpListener listener;

        public void Start()
        {
            listener = new TcpListener(IPAddress.Loopback, Port);
            listener.Start();
            Port = ((IPEndPoint)listener.LocalEndpoint).Port;
            new Thread(AcceptLoop) { IsBackground = true }.Start();
        }

        /// <summary>
        /// Tells every client to quit, gives them a moment to leave on their own, then closes.
        /// </summary>
        public void Stop()
        {
            listener.Stop();
            Client[] all;
            lock (gate)
            {
                all = clients.ToArray();
                foreach (Client c in all)
                {
                    Send(c, Message("quit"));
                }
            }
            for (int i = 0; i < 40 && all.Any(c => c.Socket.Connected); i++)
            {
                Thread.Sleep(50);
            }
            foreach (Client c in all)
            {
                c.Socket.Close();
            }
        }

        void AcceptLoop()
        {
            while (true)
            {
                Socket socket;
                try
                {
                    socket = listener.AcceptSocket();
                }
                catch (Exception)
                {
                    return;
                }
                var client = new Client { Socket = socket };
                lock (gate)
                {
                    if (clients.Count(c => !c.Refused) >= MaxPlayers)
                    {
                        client.Refused = true;
                        Send(client, Message("Server", "Full"));
                    }
                    clients.Add(client);
                }
                new Thread(() => ReadLoop(client)) { IsBackground = true }.Start();
            }
        }

        void ReadLoop(Client client)
        {
            var header = new byte[4];
            try
            {
                while (ReadExactly(client.Socket, header))
                {
                    var body = new byte[BitConverter.ToInt32(header, 0)];
                    if (!ReadExactly(client.Socket, body))
                    {
                        break;
                    }
                    var pb = new ProtocoByte { byte_ = body };
                    lock (gate)
                    {
                        client.Refused = client.Refused && clients.Count(c => !c.Refused) >= MaxPlayers;
                        if (!client.Refused)
                        {
                            Handle(client, new Reader(pb));
                        }
                        else
                        {
                            Refuse(client, new Reader(pb).String());
                        }
                    }
                }
            }
            catch (SocketException)
            {
            }
            catch (ObjectDisposedException)
            {
            }
            lock (gate)
            {
                Leave(client);
                clients.Remove(client);
            }
            client.Socket.Close();
        }

        /// <summary>
        /// Tells a refused client's login or register again that the server is full, and fails it so
        /// that the callback it waits on is answered. Its heartbeat, as anyone's, gets no reply.
        /// </summary>
        static void Refuse(Client client, string request)
        {
            if (request == "Login" || request == "Resiget")
            {
                Send(client, Message("Server", "Full"));
                Send(client, request == "Login" ? Message("Login", -3, string.Empty) : Message("Resiget", -3));
            }
        }

        static bool ReadExactly(Socket socket, byte[] buffer)
        {
            int read = 0;
            while (read < buffer.Length)
            {
                int n = socket.Receive(buffer, read, buffer.Length - read, SocketFlags.None);
                if (n == 0)
                {
                    return false;
                }
                read += n;
            }
            return true;
        }

        /// <summary>
        /// A message of fields: strings, ints and floats as given.
        /// </summary>
        public static ProtocoByte Message(params object[] fields)
        {
            var pb = new ProtocoByte();
            foreach (object field in fields)
            {
                if (field is int i)
                {
                    pb.AddInt(i);
                }
                else if (field is float f)
                {
                    pb.AddFloat(f);
                }
                else
                {
                    pb.AddString(Convert.ToString(field));
                }
            }
            return pb;
        }

        static void Send(Client client, ProtocoByte pb)
        {
            byte[] body = pb.Encode();
            try
            {
                client.Socket.Send(BitConverter.GetBytes(body.Length).Concat(body).ToArray());
            }
            catch (SocketException)
            {
            }
            catch (ObjectDisposedException)
            {
            }
        }

        int Online
        {
            get { return clients.Count(c => c.Account != null); }
        }

        void Handle(Client client, Reader r)
        {
            string name = r.String();
            switch (name)
            {
                case "Heat":
                    return;
                case "Login":
                    Login(client, r.String(), r.String(), r.Int());
                    return;
                case "Resiget":
                    Register(client, r.String(), r.String(), r.Int());
                    return;
                case "CreatShowName":
                    CreateShowName(client, r.String(), r.String());
                    return;
                case "Logout":
                    Leave(client);
                    client.Account = null;
                    Send(client, Message("Logout"));
                    return;
                case "GetAchive":
                    Account a = client.Account;
                    Send(client, Message("GetAchive", a.Wins, a.Games, a.Avatar, a.Coins, Online));
                    return;
            }
            if (client.Account != null)
            {
                HandleInGame(client, name, r);
            }
        }

        void Login(Client client, string id, string password, int version)
        {
            Account account;
            if (version < RequiredVersion)
            {
                Send(client, Message("Login", -2, string.Empty));
            }
            else if (!accounts.TryGetValue(id, out account) || account.Password != password)
            {
                Send(client, Message("Login", -1, string.Empty));
            }
            else
            {
                client.Account = account;
                Send(client, Message("Login", 0, account.ShowName));
            }
        }

        void Register(Client client, string id, string password, int avatar)
        {
            if (id.Length == 0 || !id.All(char.IsLetterOrDigit) || !password.All(char.IsLetterOrDigit))
            {
                Send(client, Message("Resiget", -1));
            }
            else if (accounts.ContainsKey(id))
            {
                Send(client, Message("Resiget", -2));
            }
            else
            {
                accounts[id] = new Account { Id = id, Password = password, Avatar = avatar };
                Send(client, Message("Resiget", 0));
            }
        }

        void CreateShowName(Client client, string id, string showName)
        {
            bool taken = accounts.Values.Any(a => a.ShowName == showName);
            if (client.Account == null || client.Account.Id != id || taken)
            {
                Send(client, Message("CreatShowName", -1));
                return;
            }
            client.Account.ShowName = showName;
            Send(client, Message("CreatShowName", 0));
        }
    }

    /// <summary>
    /// Reads a message's fields in order.
    /// </summary>
    public class Reader
    {
        readonly ProtocoByte pb;
        int at;

        public Reader(ProtocoByte pb)
        {
            this.pb = pb;
        }

        public string String()
        {
            return pb.GetString(at, ref at);
        }

        public int Int()
        {
            return pb.GetInt(at, ref at);
        }

        public float Float()
        {
            return pb.GetFloat(at, ref at);
        }

        /// <summary>
        /// The fields not read yet, as they came.
        /// </summary>
        public byte[] Rest()
        {
            return pb.byte_.Skip(at).ToArray();
        }
    }
}
