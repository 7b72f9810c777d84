/*
 * Tests the client network pieces without a scene. Connect's framing runs over a real loopback
 * socket, and MsgDistribution dispatches to its listeners. ProtocoByte encodes and decodes fields.
 * A frame is a 4-byte BitConverter length followed by the encoded message. Received messages reach
 * listeners only when a test calls msd.Update. Parallel test runs are disabled for the whole
 * assembly, so these socket tests and the scene tests run one at a time.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class NetworkTests
{
    /// <summary>
    /// The name is the first field, which GetName returns and dispatch keys on.
    /// </summary>
    static ProtocoByte Message(string name, int number)
    {
        var pb = new ProtocoByte();
        pb.AddString(name);
        pb.AddInt(number);
        return pb;
    }

    static byte[] Frame(ProtocoByte pb)
    {
        // The prefix is the encoded body's byte count in the machine's byte order; for example a
        // 9-byte body gets the 4 bytes of 9 in front.
        return BitConverter.GetBytes(pb.Encode().Length).Concat(pb.Encode()).ToArray();
    }

    /// <summary>
    /// A Connect joined to a loopback listener; returns the server's end.
    /// </summary>
    static Socket Connected(Connect connect)
    {
        // Port 0 lets the system pick a free port; the listener stops after accepting this one
        // connection.
        var listener = new TcpListener(IPAddress.Loopback, 0);
        listener.Start();
        connect.pro = new ProtocoByte();
        Assert.True(connect.Conect("127.0.0.1", ((IPEndPoint)listener.LocalEndpoint).Port));
        Socket server = listener.AcceptSocket();
        listener.Stop();
        return server;
    }

    static List<string> Received(Connect connect, int count)
    {
        var names = new List<string>();
        // GetInt(5) finds the number only because every name here is one character long; a longer
        // name would move it.
        connect.msd.AddLister("A", p => names.Add("A" + ((ProtocoByte)p).GetInt(5)));
        connect.msd.AddLister("B", p => names.Add("B" + ((ProtocoByte)p).GetInt(5)));
        // Polls at most 200 times at 10 ms, about two seconds, and pumps Update each time so that
        // queued messages reach the listeners on this thread.
        for (int i = 0; i < 200 && names.Count < count; i++)
        {
            Thread.Sleep(10);
            connect.msd.Update();
        }
        return names;
    }

    [Fact]
    public void SendsFramesThatAreReadBack()
    {
        var connect = new Connect();
        using Socket server = Connected(connect);
        Assert.True(connect.Send(Message("A", 7)));
        var buffer = new byte[64];
        // The server reads the client's frame and echoes the same bytes back, so the client must
        // decode its own message.
        int read = server.Receive(buffer);
        server.Send(buffer, read, SocketFlags.None);
        Assert.Equal(new[] { "A7" }, Received(connect, 1));
        connect.Close();
    }

    [Fact]
    public void JoinsAFrameSplitOverTwoReadsAndSplitsTwoFramesInOneRead()
    {
        var connect = new Connect();
        using Socket server = Connected(connect);
        byte[] first = Frame(Message("A", 1));
        byte[] two = Frame(Message("B", 2)).Concat(Frame(Message("A", 3))).ToArray();
        // Six bytes are the 4-byte prefix plus two body bytes, so the client has to keep a partial
        // frame. The pause helps it arrive as a read of its own before the rest and the two whole
        // frames follow.
        server.Send(first.Take(6).ToArray());
        Thread.Sleep(50);
        server.Send(first.Skip(6).Concat(two).ToArray());
        Assert.Equal(new[] { "A1", "B2", "A3" }, Received(connect, 3));
        connect.Close();
    }

    [Fact]
    public void AnInvalidLengthDropsTheConnection()
    {
        var connect = new Connect();
        using Socket server = Connected(connect);
        // A 5000 length prefix with no body; within about one second the client must drop to
        // DisableConnect, and Send then returns false.
        server.Send(BitConverter.GetBytes(5000));
        for (int i = 0; i < 100 && connect.stat == Connect.Status.Connected; i++)
        {
            Thread.Sleep(10);
        }
        Assert.Equal(Connect.Status.DisableConnect, connect.stat);
        Assert.False(connect.Send(Message("A", 1)));
    }

    [Fact]
    public void CallsPersistentListenersEveryTimeAndOneShotListenersOnce()
    {
        var msd = new MsgDistribution();
        var calls = new List<string>();
        MsgDistribution.Delegate persistent = p => calls.Add("persistent");
        msd.AddLister("Login", persistent);
        msd.AddOneLister("Login", p => calls.Add("once"));
        // Adding to myList bypasses the socket. The first Login calls the persistent listener,
        // then the one-shot listener. The second Login calls only the persistent one. Other has no
        // listener at all.
        msd.myList.Add(Message("Login", 0));
        msd.myList.Add(Message("Login", 0));
        msd.myList.Add(Message("Other", 0));
        msd.Update();
        Assert.Equal(new[] { "persistent", "once", "persistent" }, calls);
        // With both Login listeners gone, the next Update adds no call and the count stays 3.
        msd.DelLister("Login", persistent);
        msd.myList.Add(Message("Login", 0));
        msd.Update();
        Assert.Equal(3, calls.Count);
    }

    [Fact]
    public void ReadsFieldsBackInOrderAndNothingPastTheEnd()
    {
        var pb = new ProtocoByte();
        pb.AddString("Hit");
        pb.AddString("玩家");
        pb.AddInt(-3);
        pb.AddFloat(2.5f);
        var copy = (ProtocoByte)new ProtocoByte().Decode(pb.Encode(), 0, pb.Encode().Length);
        int at = 0;
        Assert.Equal("Hit", copy.GetName());
        // Passing `at` both as the start and by ref moves it past each field as it is read.
        Assert.Equal("Hit", copy.GetString(at, ref at));
        Assert.Equal("玩家", copy.GetString(at, ref at));
        Assert.Equal(-3, copy.GetInt(at, ref at));
        Assert.Equal(2.5f, copy.GetFloat(at, ref at));
        int end = at;
        // Reads past the end give 0 and an empty string and leave `at` where it was.
        Assert.Equal(0, copy.GetInt(at, ref at));
        Assert.Equal(string.Empty, copy.GetString(at, ref at));
        Assert.Equal(end, at);
    }
}
