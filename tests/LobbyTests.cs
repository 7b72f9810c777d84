/*
 * Drives the client's login, registration and lobby screens against a test server, and in two
 * cases against a bare TCP listener that stands in for one. Tip holds the path prefix of the tip
 * text in the screen dump. The listener helpers start the client pointed at a free loopback port,
 * accept its connection and decode one length-prefixed message at a time. This lets the tests
 * watch what the client sends and cut the link from the server's side.
 */
using System;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class LobbyTests
{
    const string Tip = "Canvas/Tips/TipPanel/Text: Text ";

    static Sprite Avatar()
    {
        // The avatar is read from the override sprite on the lobby's Head image.
        return GameObject.Find("Canvas/Panel/RoomLabPanel/Head").GetComponent<Image>().overrideSprite;
    }

    [Fact]
    public void RegisteringKeepsTheAvatarAndRefusesATakenId()
    {
        var server = Play.Online();
        // Choosing the Head3 toggle at registration ends up as the sprite named Head2 in the
        // lobby.
        Play.Do("click REBth", "type IDInput alice1", "type PWInput secret123", "type \"PWInput (1)\" secret123", "toggle Head3 on", "click LOBth");
        Assert.Contains(Tip + "\"注册成功\"", Play.WaitFor("注册成功"));
        Assert.Contains("LoginPanel/LOBth", Play.Screen);
        // A second registration with the same ID is refused; each wait 3.1 comes before the next
        // attempt's tip is read.
        Play.Do("wait 3.1", "click REBth", "type IDInput alice1", "type PWInput secret123", "type \"PWInput (1)\" secret123", "click LOBth");
        Assert.Contains(Tip + "\"用户名已经被注册\"", Play.WaitFor("用户名已经被注册"));
        // This round, typed without the repeated password, ends at the name panel, and the lobby
        // opens after the name is given.
        Play.Do("wait 3.1", "click REBth", "type IDInput alice1", "type PWInput secret123", "click LOBth");
        Play.WaitFor("NamePanel");
        Play.Do("type IDInput Alice", "click LOBth");
        Play.WaitFor("wintext");
        Assert.Equal("Head2", Avatar().name);
        server.Stop();
    }

    [Fact]
    public void LoginRefusesAWrongPasswordAndKeepsOrForgetsTheRememberedOne()
    {
        var server = Play.Online();
        Play.Account("alice1", "secret123", "Alice");
        Play.Do("click close");
        Play.WaitFor("LoginPanel");
        Play.Do("wait 0.5", "type PWInput wrongpass1", "click LOBth");
        Assert.Contains(Tip + "\"用户名和密码不匹配\"", Play.WaitFor("不匹配"));
        // With remember turned on, the password is stored under the PlayerPrefs key PM; turning it
        // off deletes the key.
        Play.Do("wait 3.1", "type PWInput secret123", "toggle RMPasswordToggle on", "click LOBth");
        Assert.Contains("用户名:Alice", Play.WaitFor("用户名:"));
        Assert.Equal("secret123", PlayerPrefs.GetString("PM"));
        Play.Do("click close");
        Play.WaitFor("LoginPanel");
        Assert.Contains("RMPasswordToggle: Toggle on", Play.Screen);
        Play.Do("wait 0.5", "toggle RMPasswordToggle off", "click LOBth");
        Play.WaitFor("用户名:");
        Assert.False(PlayerPrefs.HasKey("PM"));
        server.Stop();
    }

    [Fact]
    public void AnOlderClientIsToldToUpgrade()
    {
        var server = Play.Online();
        // Setting the required version one above the client's makes the server ask for an upgrade.
        server.RequiredVersion = GameInfo.GetInstance().GetVersion + 1;
        Play.Do("type IDInput alice1", "type PWInput secret123", "click LOBth");
        Assert.Contains(Tip + "\"游戏版本过低，请升级到最新版\"", Play.WaitFor("游戏版本过低"));
        server.Stop();
    }

    [Fact]
    public void TheNamePanelChecksTheNameInOrderThenCreatesIt()
    {
        var server = Play.Online();
        Play.Account("alice1", "secret123", null);
        // The checks run in order: characters that are not letters or digits, then length, where 3
        // is too short and 13 too long.
        Play.Do("type IDInput a!", "click LOBth");
        Assert.Contains(Tip + "\"用户名不能出现非英文和数字的字符\"", Play.Screen);
        Play.Do("wait 3.1", "type IDInput abc", "click LOBth");
        Assert.Contains(Tip + "\"名字长度太短\"", Play.Screen);
        Play.Do("wait 3.1", "type IDInput abcdefghijklm", "click LOBth");
        Assert.Contains(Tip + "\"名字长度太长\"", Play.Screen);
        Play.Do("wait 3.1", "type IDInput Alice", "click LOBth");
        Assert.Contains("用户名:Alice", Play.WaitFor("用户名:"));
        server.Stop();
    }

    [Fact]
    public void TheLobbyShowsTheStatsAndItsButtonsWork()
    {
        var server = Play.Online();
        Play.Account("alice1", "secret123", "Alice");
        string screen = Play.WaitFor("在线人数");
        Assert.Contains("winImage/wintext: Text \"胜率:0.00\"", screen);
        Assert.Contains("winImage/moneytext: Text \"金币:0\"", screen);
        Assert.Contains("PlayerNumText: Text \"当前在线人数：1\"", screen);
        Assert.Contains("Canvas/Tips/FirstPanel/OKBth", screen);
        Play.Do("click OKBth", "click Store_Bth");
        // The first-login panel shows only on the first login and is gone after logging in again.
        Assert.DoesNotContain("FirstPanel", Play.Screen);
        Assert.Contains(Tip + "\"商店功能下个版本解锁\"", Play.Screen);
        Play.Do("wait 3.1", "click Task_Bth");
        Assert.Contains(Tip + "\"任务功能下个版本解锁\"", Play.Screen);
        Play.Do("click close");
        Assert.Contains("LoginPanel/LOBth", Play.WaitFor("LoginPanel"));
        Play.Do("wait 0.5", "type PWInput secret123", "click LOBth");
        Play.WaitFor("用户名:");
        Assert.DoesNotContain("FirstPanel", Play.Screen);
        Play.Do("wait 3.1");
        // Stopping the server runs on another task while the client waits for the disconnect tip
        // and returns to login; no disconnected notice appears afterwards.
        var stopping = System.Threading.Tasks.Task.Run(server.Stop);
        Assert.Contains(Tip + "\"服务器断开连接·\"", Play.WaitFor("服务器断开连接"));
        Assert.Contains("LoginPanel/LOBth", Play.Screen);
        stopping.Wait();
        Play.Do("wait 0.5");
        Assert.DoesNotContain("DisablePanel", Play.Screen);
    }

    [Fact]
    public void AFullServerSaysSo()
    {
        var server = Play.Online();
        // A raw TcpClient takes the only slot, and the 100 ms sleep gives the server time to count
        // it before the client logs in.
        server.MaxPlayers = 1;
        using var first = new TcpClient("127.0.0.1", server.Port);
        Thread.Sleep(100);
        Play.Do("type IDInput alice1", "type PWInput secret123", "click LOBth");
        Assert.Contains(Tip + "\"服务器爆满\"", Play.WaitFor("服务器爆满"));
        server.Stop();
    }

    /// <summary>
    /// A bare listener in the server's place: the client logs in to it, and the test reads what the
    /// client sends and drops the connection.
    /// </summary>
    static Socket LoggedInToBareServer()
    {
        // Port 0 lets the operating system pick a free port, which is read back and passed to the
        // client as ServerPort.
        var listener = new TcpListener(IPAddress.Loopback, 0);
        listener.Start();
        Play.Start("Game", "ServerHost=127.0.0.1", "ServerPort=" + ((IPEndPoint)listener.LocalEndpoint).Port);
        Play.Do("type IDInput alice1", "type PWInput secret123", "click LOBth");
        // AcceptSocket blocks until the client connects, and stopping the listener afterwards
        // leaves the accepted socket open.
        Socket socket = listener.AcceptSocket();
        listener.Stop();
        return socket;
    }

    static string NextMessage(Socket socket)
    {
        // Each message starts with a 4-byte length read with BitConverter.ToInt32, followed by
        // that many bytes, whose protocol name is returned.
        var header = new byte[4];
        socket.Receive(header, 4, SocketFlags.None);
        var body = new byte[BitConverter.ToInt32(header, 0)];
        socket.Receive(body, body.Length, SocketFlags.None);
        return new ProtocoByte { byte_ = body }.GetName();
    }

    [Fact]
    public void AHeartbeatGoesOutEveryThirtySeconds()
    {
        using Socket socket = LoggedInToBareServer();
        // The first message the client sends is its login.
        Assert.Equal("Login", NextMessage(socket));
        // The clock goes on from the tests before, so the first heartbeat may come at any time in
        // the first 30 seconds: it is awaited a second at a time.
        for (int i = 0; i < 32 && socket.Available == 0; i++)
        {
            // The game clock runs simulated, while the socket is real: each Thread.Sleep(50) lets
            // the bytes arrive before Available is read.
            Play.Do("wait 1");
            Thread.Sleep(50);
        }
        // Any heartbeats already waiting are drained so that the timing below starts at the latest
        // one.
        while (socket.Available > 0)
        {
            Assert.Equal("Heat", NextMessage(socket));
        }
        // Nothing comes in the next 29 s, and a heartbeat comes within 2 s after that, which puts
        // the interval at 30 s.
        Play.Do("wait 29");
        Assert.Equal(0, socket.Available);
        Play.Do("wait 2");
        Thread.Sleep(50);
        Assert.Equal("Heat", NextMessage(socket));
        NetMgr.connection.Close();
    }

    [Fact]
    public void ALostConnectionOpensTheDisconnectedNotice()
    {
        Socket socket = LoggedInToBareServer();
        // Closing the socket from the server's side opens the disconnected notice, not the login
        // panel, and its OK button leads back to login.
        socket.Close();
        Assert.Contains("Canvas/Tips/DisablePanel/OKBth", Play.WaitFor("DisablePanel"));
        Assert.DoesNotContain("LoginPanel", Play.Screen);
        Play.Do("click OKBth");
        Assert.Contains("LoginPanel/LOBth", Play.Screen);
    }
}
